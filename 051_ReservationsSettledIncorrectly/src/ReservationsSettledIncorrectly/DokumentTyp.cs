/*
 * Names document kinds with fixed numeric codes; codes such as 1, 3 and 23 also appear as dok_typ
 * values in the report's document filtering.
 */
namespace ReservationsSettledIncorrectly
{
    /// <summary>
    /// Wyliczenie rodzajów dokumentów
    /// </summary>
    public enum DokumentTyp
    {
        Paragon = 1,
        Faktura = 2,
        FakturaZal = 22,
        FakturaKor = 62,
        Rachunek = 3,
        RachunekZal = 23
    }
}
