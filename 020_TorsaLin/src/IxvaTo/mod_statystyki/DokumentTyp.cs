/*
 * Enumerates document kinds with fixed, non-sequential integer codes, so existing code values must
 * stay unchanged.
 */
namespace IxvaTo.mod_statystyki
{
    public enum DokumentTyp 
    {
        Paragon = 1,        
        Faktura = 2,
        FakturaZal = 22,
        FakturaKor = 62,
        Rachunek = 3,
        RachunekZal = 23,
        Proforma = 4,
        ProformaZal = 24,        
    }
}
