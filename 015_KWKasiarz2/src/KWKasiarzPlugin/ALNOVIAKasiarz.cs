using System;
using System.IO.Ports;

namespace KWKasiarzPlugin
{
    /// <summary>
    /// The fiscal-printer plug-in contract: KWKasiarz2.Kasiarz loads a plug-in DLL and drives the
    /// printer through it. It holds the members every plug-in implements; TransactionLineF and
    /// Dispose stay outside because the Thermal plug-in has neither.
    /// </summary>
    public interface ALNOVIAKasiarz
    {
        string DataReceived { get; set; }
        string DataReceivedError { get; set; }
        string Name { get; }
        string NrTerm { set; }
        int LastError { get; }
        bool ShowErrorDialogBox { get; set; }
        string StrLog { get; }
        bool IsOpen { get; }

        bool PortOpen(string PortName, int BaudRate, int DataBits, Parity Parity, StopBits StopBits, Handshake Handshake);
        bool PortClose();
        bool SprawdzStatusMechanizmu(ref string wynik);
        bool SprawdzStatusDrukarki(ref string status);
        string[] GetPTU();
        bool OdczytNaglowka(ref string naglowek, ref int wynik);
        bool ProgramowanieNaglowka(string naglowek, string nrkasy, string kasjer, ref int wynik);
        bool WysuwPapieru(byte Pn);
        DateTime GetDateTime();
        bool ZmienGodzine(DateTime date, string kasjer, string nrkasy);
        bool SygnalDzwiekowy();
        bool PrzerwanieRozkazu();
        bool InformacjeKasowe(ref DateTime dtGodz, ref int nrParagonu, ref int nrFaktury, ref string nrUnikatowy);

        bool TransactionStart(string nrSys);
        bool TransactionLine(byte line, string name, double quantity, string unit, char vat, decimal price, decimal gross, TypRabatu typ, decimal discount);
        bool TransactionLineRabat(char vat, string name, decimal total, TypRabatu typ, decimal discount);
        bool TransactionExtraLine(byte typ, string opis);
        bool TransactionEnd(decimal wplata, decimal total, string line1, string line2, string line3);
        bool TransactionEnd(decimal gotowka, decimal karta, decimal przelew, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3);
        bool TransactionEnd(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3);
        bool TransactionCancel();

        bool TransactionStartF(string numer, string odbiorca1, string odbiorca2, string odbiorca3, string nip, DateTime termPlatnosci, string formaPlatnosci);
        bool TransactionEndF(decimal total);
        bool TransactionEndF(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3, string zaplacono, string nazwa_kupującego, string nazwa_sprzedającego);

        bool RaportDobowy(DateTime? dt);
        bool RaportOkresowy(byte opcja, DateTime str, DateTime end, string nr_kasy, string kasjer);
        bool RaportOkresowy(byte opcja, int str, int end, string nr_kasy, string kasjer);
        bool RaportMiesieczny(DateTime month, string kasjer, string nr_kasy);
        bool RaportMiesieczny2(DateTime month, string kasjer, string nr_kasy);
        bool RaportZmianowy(string nazwaZmiany, string kasjer, string nr_kasy, bool czyZerujący);
        bool Loguj(string kasjer, string nr_kasy);
        bool Wyloguj(string kasjer, string nr_kasy);
        bool OtworzSzuflade();
    }

    /// <summary>
    /// Discount kind. The parts spell the members differently; equal values are the same kind.
    /// Kasiarz casts its line type byte to this enum: 1 is an amount, 2 a percentage. Kasiarz
    /// hands the per-rate discount amounts it computed under <c>procentowy</c>, so that name is
    /// the amount kind.
    /// </summary>
    public enum TypRabatu
    {
        brak = 0, Brak = 0, imBrak = 0,
        procentowy = 1, RabatKwotowy = 1, imKwotowo = 1, Upust = 1,
        RabatProcentowy = 2, imProcentowo = 2,
        marza = 3
    }

    /// <summary>
    /// Payment form, in the order Kasiarz lists its amounts: cash, card, transfer, other.
    /// </summary>
    public enum TypPlatnosci
    {
        gotowka = 0, Gotowka = 0, ipGotowka = 0,
        karta = 1, Karta = 1, ipKarta = 1,
        przelew = 2, Przelew = 2,
        inne = 3
    }

    /// <summary>
    /// Broker-level results compared with a plug-in's LastError: 0 is success, Cancel a printer
    /// operation the operator broke off (no printer code is negative one).
    /// </summary>
    public enum ErrEnum
    {
        NoError = 0,
        Cancel = -1
    }
}
