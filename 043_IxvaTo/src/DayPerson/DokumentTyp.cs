/*
 * Named document kinds with explicit, non-contiguous integer codes; integer casts depend on these
 * exact numbers.
 */
namespace DayPerson
{
    public enum DokumentTyp
    {
        Paragon = 1,
        Faktura = 2,
        FakturaZal = 22,
        FakturaKor = 62,
        Rachunek = 3,
        RachunekZal = 23,
    }
}
