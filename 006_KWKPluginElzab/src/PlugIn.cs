/*
 * Adapts the ALNOVIAKasiarz plugin calls to a fiscal printer driven through static CElzab
 * functions: a port is opened by its number, then a receipt is built as begin, item lines,
 * payments and end, while reports, clock and drawer requests are passed straight through. Many
 * driver calls return an int code that Blad stores as LastError and turns into a Polish message in
 * DataReceivedError. Zero counts as success except in the report and drawer calls, which test for
 * 1. Money and quantities reach the driver as ints in hundredths. Helpers at the end convert hex
 * strings, compute an XOR check value and reduce Polish text to ASCII.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace KWKPluginElzab
{

    public partial class PlugIn : KWKasiarzPlugin.ALNOVIAKasiarz
    {
		/// <summary>
		/// Parallel to charUtf8: the letter at index i here replaces charUtf8[i] in polishToAscii,
		/// so both arrays must keep the same length and order (18 entries each).
		/// </summary>
		private char[] charAscii = new char[] { 'e', 'o', 'a', 's', 'l', 'z', 'x', 'c', 'n', 'E', 'O', 'A', 'S', 'L', 'Z', 'X', 'C', 'N' };
		private char[] charUtf8 = new char[] { 'ę', 'ó', 'ą', 'ś', 'ł', 'ż', 'ź', 'ć', 'ń', 'Ę', 'Ó', 'Ą', 'Ś', 'Ł', 'Ż', 'Ź', 'Ć', 'Ń' };
        public int _Type = 99;
        bool disposed = false;

		#region Kontstruktor/Destruktor
		public PlugIn()
        {
        }
        /// <summary>
        /// Marks the object disposed and suppresses finalization; the driver connection is not
        /// closed here, PortClose does that.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only flips the disposed flag, so repeated calls do nothing more; the disposing argument
        /// is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
                this.disposed = true;
        }
        ~PlugIn()
        {
            Dispose(true);
        }
		#endregion
		/// <summary>
		/// Holds the exception message when PortOpen fails; PortOpen clears it to empty on each
		/// attempt that gets past parsing.
		/// </summary>
		public string _dataReceived;
		public string DataReceived { get { return _dataReceived; } set { _dataReceived = value; } }
		/// <summary>
		/// Set by Blad for nonzero codes and by the catch blocks of the clock and info methods; a
		/// later success doesn't clear it, so read it only after a call returned false.
		/// </summary>
		string _dataReceivedError = string.Empty;
		public string DataReceivedError { get { return _dataReceivedError; } set { _dataReceivedError = value; } }
		#region ALNOVIAKasiarz Members
		public string Name { get { return "Elzab 32"; } }

        string nrTerm = "";
        public string NrTerm
        {
            set
            {
                nrTerm = value;
            }
        }

        /// <summary>
        /// Last code passed to Blad, including 0 on success; methods that don't call Blad leave it
        /// unchanged.
        /// </summary>
        int errorID;
        public int LastError
        {
            get { return errorID; }
        }

        public bool ShowErrorDialogBox
        {
            get;
            set;
        }

        string strLog = "";
        public string StrLog
        {
            get { return strLog; }
        }
		#region  Funkcje ogólne
		/// <summary>
		/// Shared by all instances and only tested for null: every driver call is static, so it
		/// marks that PortOpen got past parsing the port name.
		/// </summary>
		public static CElzab port;

		/// <summary>
		/// The number is taken after the last 'M', so "COM3" gives 3; a name without 'M' is parsed
		/// whole, and a non-numeric tail throws into the catch. Only that number and BaudRate reach
		/// CommunicationInit; DataBits, Parity, StopBits and Handshake are not passed on.
		/// </summary>
		public bool PortOpen(string PortName, int BaudRate, int DataBits, Parity Parity, StopBits StopBits, Handshake Handshake)
		{
			try
			{
				int f_Port = Convert.ToInt32(PortName.Substring(PortName.LastIndexOf("M") + 1));
				_dataReceived = "";
				if (port == null)
				{ port = new CElzab(); }

				// A return of 0 means open; other codes give false without going through Blad, so
				// LastError and DataReceivedError are not updated.
				int ret = CElzab.CommunicationInit(f_Port, BaudRate, 5);
				if (ret == 0) { _isOpen = true; return true; }
				return false;
			}
			catch (Exception r)
			{ _dataReceived = r.Message; return false; }
		}

		public bool PortClose()
		{
			// IsOpen is cleared even when port is null; an exception from CommunicationEnd returns
			// false and leaves IsOpen as it was.
			try { if (port != null) { CElzab.CommunicationEnd(); } _isOpen = false; return true; }
			catch { return false; }
		}
		private bool _isOpen;
		public bool IsOpen { get { return _isOpen; } }

		/// <summary>
		/// Both status checks call ReceiptConditions and report only success or failure; the ref
		/// string is left unchanged and the reason goes to DataReceivedError through Blad.
		/// </summary>
		public bool SprawdzStatusMechanizmu(ref string wynik)
		{
			int ret = CElzab.ReceiptConditions();
			Blad(ret);
			if (ret == 0) { return true; }
			return false;
		}

		public bool SprawdzStatusDrukarki(ref string status)
		{
			int ret = CElzab.ReceiptConditions();
			Blad(ret);
			if (ret == 0) { return true; }
			else return false;
		}

		/// <summary>
		/// Returns seven rates as whole-number strings, or null after Blad on a nonzero code.
		/// </summary>
		public string[] GetPTU()
		{
			int A = new int();
			int B = new int();
			int C = new int();
			int D = new int();
			int E = new int();
			int F = new int();
			int G = new int();
			int H = new int();


			int ret;
			unsafe
			{
				// ReadVAT writes eight ints through the pointers; the first one is not used in the
				// result.
				ret = CElzab.ReadVAT(&A, &B, &C, &D, &E, &F, &G, &H);
			}
			if (ret == 0)
			{
				// Values arrive in hundredths and integer division truncates: 2300 gives "23", 850
				// gives "8", so fractional rates lose their decimals.
				string[] wynik = new string[] {(B / 100).ToString(), (C / 100).ToString(), (D / 100).ToString(), (E / 100).ToString(),
            (F / 100).ToString(), (G / 100).ToString(), (H / 100).ToString()};
				return wynik;
			}
			Blad(ret); return null;
		}
		#endregion

		#region Drukowanie nagłówka

		/// <summary>
		/// Reports success without reading anything; naglowek and wynik are not written.
		/// </summary>
		public bool OdczytNaglowka(ref string naglowek, ref int wynik)
		{
			return true;
		}

		public bool ProgramowanieNaglowka(string naglowek, string nrkasy, string kasjer, ref int wynik)
		{
			return false;
		}

		private bool LBSERM(int Pss)
		{
			return true;
		}
		#endregion

		/// <summary>
		/// Returns false without calling the driver.
		/// </summary>
		public bool WysuwPapieru(byte Pn) { return false; }
        #region Pobranie godziny z kasy
        public DateTime GetDateTime()
        {
            try
            {
                // The preset string only sizes the buffer with 14 characters; pReadClock writes
                // the device clock into it.
                DateTime indata = DateTime.Now;
                string s_date = indata.ToString("yy.MM.dd;HH:mm");
                System.Text.StringBuilder dtTime = new System.Text.StringBuilder(s_date);
                int ret = CElzab.pReadClock(dtTime);
                // A driver error yields a DateTime of 0 ticks (DateTime.MinValue) without calling
                // Blad.
                if (ret != 0) { return new DateTime(0); }
                // Keeps the first 17 characters, the exact length of yy.MM.dd;HH:mm:ss; a shorter
                // or differently shaped reply throws and ends in the catch.
                s_date = dtTime.ToString().Remove(17);
                indata = DateTime.ParseExact(s_date, "yy.MM.dd;HH:mm:ss", null);
                return indata;
            }
            catch (Exception e)
            {
                _dataReceivedError = e.ToString();
                return new DateTime(0);
            }
        }
		#endregion
		#region Ustawienie czasu w kasie
		/// <summary>
		/// Only hour and minute are sent, so the device date and seconds are not set here; false
		/// comes only from an exception, as ChangeTime's return value is not examined.
		/// </summary>
		public bool ZmienGodzine(DateTime date, string kasjer, string nrkasy)
        {
            try { CElzab.ChangeTime(date.Hour, date.Minute); }
            catch (Exception e)
            {
                _dataReceivedError = e.ToString();
                return false;
            }
            return true;
        }
        #endregion

        public bool SygnalDzwiekowy() { return true; }

        public bool PrzerwanieRozkazu() { return true; }
        #region Informacje kasowe
        /// <summary>
        /// Only nrParagonu is filled; dtGodz, nrFaktury and nrUnikatowy keep the caller's values.
        /// On an exception it becomes -3.
        /// </summary>
        public bool InformacjeKasowe(ref DateTime dtGodz, ref int nrParagonu, ref int nrFaktury, ref string nrUnikatowy)
        {
            try
            {


                int nrparagonu = 0;
                unsafe
                {
                    int* paragon = &nrparagonu;
                    // ReceiptNumber's return code isn't checked, so nrParagonu stays 0 if the
                    // driver writes nothing.
                    CElzab.ReceiptNumber(paragon);
                }
                nrParagonu = nrparagonu;

                return true;
            }
            catch (Exception e) { _dataReceivedError = e.ToString(); nrParagonu = -3; return false; }
        }
		#endregion
		#region Transacja fiskalna

		/// <summary>
		/// Lines and payments are erased before ReceiptBegin so nothing queued by an earlier
		/// receipt is carried in; nrSys is not sent.
		/// </summary>
		public bool TransactionStart(string nrSys)
        {
            CElzab.EraseLines();
            CElzab.ErasePayments();
            int ret = CElzab.ReceiptBegin();
            Blad(ret);
            if (ret == 0)
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Maps rate letters A to F onto 1 to 6; any other letter, lowercase included, also gives
        /// 6.
        /// </summary>
        public bool TransactionLine(byte line, string name, double quantity, string unit, char vat, decimal price, decimal gross, KWKasiarzPlugin.TypRabatu typ, decimal discount)
        {

            byte val = 0x00;
            if (vat == 'A')
            {
                val = 0x01;
            }
            else if (vat == 'B')
            {
                val = 0x02;
            }
            else if (vat == 'C')
            {
                val = 0x03;
            }
            else if (vat == 'D')
            {
                val = 0x04;
            }
            else if (vat == 'E')
            {
                val = 0x05;
            }
            else if (vat == 'F') { val = 0x06; }
            else { val = 0x06; }
            // Names over 28 characters are cut to 28; Remove(28) would throw on a shorter string,
            // hence the length check.
            if (name.Length > 28) { name = name.Remove(28); }
            // Quantity and price go in hundredths, rounded by Convert.ToInt32: 1.5 units at 12.99
            // are sent as 150 and 1299. gross, typ and discount are not sent, so a discount needs
            // TransactionLineRabat. Values beyond int range throw OverflowException, not caught
            // here.
            int ret = CElzab.pReceiptItemEx(0x01, name, val, 0, Convert.ToInt32(quantity * 100), 0x02, unit, Convert.ToInt32(price * 100));
            Blad(ret);
            if (ret == 0)
            { return true; }
            else return false;
        }
        public bool TransactionLineRabat(char vat, string name, decimal total, KWKasiarzPlugin.TypRabatu typ, decimal discount)
        {
            // A discount off the sales of one tax rate: a percentage of total, or an amount
            // (sent as 1.00 x the amount in hundredths). Rates map as in TransactionLine.
            decimal kwota = typ == KWKasiarzPlugin.TypRabatu.RabatProcentowy ? Math.Round(total * discount / 100, 2) : Math.Abs(discount);
            // 'C' gives 3, while 'a' or 'G' gives 6, matching TransactionLine.
            int val = (vat >= 'A' && vat <= 'F') ? vat - 'A' + 1 : 0x06;
            if (name.Length > 28) { name = name.Remove(28); }
            int ret = CElzab.pReceiptItemEx(0x02, name, val, 0, 100, 0x02, "", Convert.ToInt32(kwota * 100));
            Blad(ret);
            return ret == 0;
        }
        public bool TransactionExtraLine(byte typ, string opis)
        {
            return true;
        }

        /// <summary>
        /// Pays everything in cash in slot 1: 100.00 paid on 87.50 gives change 12.50, sent as
        /// 10000 and 1250. Underpayment gives change 0. line1 to line3 are not printed.
        /// </summary>
        public bool TransactionEnd(decimal wplata, decimal total, string line1, string line2, string line3)
        {

            decimal reszta = 0;
            if (wplata > total)
            {
                reszta = wplata - total;
            }

                CElzab.pFillPayment(0x01, "Gotówka", Convert.ToInt32(wplata * 100), Convert.ToInt32(reszta * 100));
            // pFillPayment's return is not checked; only ReceiptEnd's code decides the result.
            int ret = CElzab.ReceiptEnd(0);
            Blad(ret);
            if (ret == 0) { return true; }
            else return false;
        }
        /// <summary>
        /// Payment slots are numbered in the order card, transfer, cash, skipping zero amounts, so
        /// cash alone takes slot 1 and card plus cash take slots 1 and 2.
        /// </summary>
        public bool TransactionEnd(decimal gotowka, decimal karta, decimal przelew, decimal total, KWKasiarzPlugin.TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {
            decimal reszta = 0;

            if ((karta + gotowka + przelew) > total)
            {
                // A margin-type discount lowers total only for the change: total 100, discount 10,
                // 100 paid in cash gives change 10. Change is computed only when payments exceed
                // the original total.
                if (discount > 0 && typ == KWKasiarzPlugin.TypRabatu.marza) { total -= total * discount / 100; }
                reszta = karta + gotowka + przelew - total;
            }
            int ii = 0x01;
            if (karta > 0)
            {
                CElzab.pFillPayment(ii, "Karta", Convert.ToInt32(karta * 100), 0);
                ii++;
            }
            if (przelew > 0)
            {
                CElzab.pFillPayment(ii, "Przelew", Convert.ToInt32(przelew * 100), 0);
                ii++;
            }
            if (gotowka > 0)
            {
                // Change rides only on the cash payment; with no cash, no change is sent.
                CElzab.pFillPayment(ii, "Gotówka", Convert.ToInt32(gotowka * 100), Convert.ToInt32(reszta * 100));
                ii++;
            }

            int ret;
            // ReceiptEnd gets discount rounded to an int in both branches, with banker's rounding:
            // 7.5 becomes 8 and 8.5 also becomes 8.
            if (typ == KWKasiarzPlugin.TypRabatu.marza) { ret = CElzab.ReceiptEnd(Convert.ToInt32(discount)); }
            else ret = CElzab.ReceiptEnd(Convert.ToInt32(discount));
            Blad(ret);
            if (ret == 0) { return true; }
            else return false;
        }
        /// <summary>
        /// Amounts are summed per kind: gotowka and karta into their own totals, any other
        /// TypPlatnosci into the slot printed as Przelew. platnosc must be at least as long as
        /// kwota, or indexing throws.
        /// </summary>
        public bool TransactionEnd(decimal[] kwota, KWKasiarzPlugin.TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, KWKasiarzPlugin.TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {
            decimal suma = 0;
            decimal reszta = 0;

            int ii = 0x01;

            decimal gotowka = 0;
            decimal karta = 0;
            decimal zwrot = 0;
            for (int i = 0; i < kwota.Length; i++)
            {
                if (platnosc[i] == KWKasiarzPlugin.TypPlatnosci.gotowka) { gotowka += kwota[i]; }
                else if (platnosc[i] == KWKasiarzPlugin.TypPlatnosci.karta) { karta += kwota[i]; }
                else { zwrot += kwota[i]; }
                suma += kwota[i];
            }

            // Same change rule as the overload above, applied to the sum of all amounts.
            if (suma > total)
            {
                if (discount > 0 && typ == KWKasiarzPlugin.TypRabatu.marza) { total -= total * discount / 100; }
                reszta = suma - total;
            }
            if (karta > 0)
            {
                CElzab.pFillPayment(ii, "Karta", Convert.ToInt32(karta * 100), 0);
                ii++;
            }
            if (zwrot > 0)
            {
                CElzab.pFillPayment(ii, "Przelew", Convert.ToInt32(zwrot * 100), 0);
                ii++;
            }
            if (gotowka > 0)
            {
                CElzab.pFillPayment(ii, "Gotówka", Convert.ToInt32(gotowka * 100), Convert.ToInt32(reszta * 100));
                ii++;
            }

            int ret;
            if (typ == KWKasiarzPlugin.TypRabatu.marza) { ret = CElzab.ReceiptEnd(Convert.ToInt32(discount)); }
            else ret = CElzab.ReceiptEnd(Convert.ToInt32(discount));
            Blad(ret);
            if (ret == 0)
            { return true; }
            else return false;
        }
        /// <summary>
        /// Returns true whatever ReceiptCancel reports.
        /// </summary>
        public bool TransactionCancel()
        {
            CElzab.ReceiptCancel();
            return true;
        }
		#endregion
		#region Transakcje fakturowe
		// The driver functions used here have no invoice header, so an invoice goes through the
		// receipt calls: its lines and payments are printed, the buyer's data is not.
		public bool TransactionStartF(string numer, string odbiorca1, string odbiorca2, string odbiorca3, string nip, DateTime termPlatnosci, string formaPlatnosci)
		{ return TransactionStart(numer); }

		public bool TransactionLineF(byte line, string name, double quantity, string unit, char vat, decimal price, decimal gross, KWKasiarzPlugin.TypRabatu typ, decimal discount)
		{ return TransactionLine(line, name, quantity, unit, vat, price, gross, typ, discount); }

		/// <summary>
		/// Pays exactly total in cash, so the change is 0.
		/// </summary>
		public bool TransactionEndF(decimal total)
		{ return TransactionEnd(total, total, "", "", ""); }
		
        /// <summary>
        /// Buyer and seller fields are dropped; the receipt TransactionEnd does the work.
        /// </summary>
        public bool TransactionEndF(decimal[] kwota, KWKasiarzPlugin.TypPlatnosci[] platnosc, string[] opisPlatnosci,
             decimal total, KWKasiarzPlugin.TypRabatu typ, decimal discount, string line1, string line2, string line3,
             string zaplacono, string nazwa_kupującego, string nazwa_sprzedającego)
        { return TransactionEnd(kwota, platnosc, opisPlatnosci, total, typ, discount, line1, line2, line3); }

		#endregion

        #region Raporty

        /// <summary>
        /// No date prints the daily report; a date prints a period report from that day to itself,
        /// with the year as four digits. Success is a return of 1, and Blad is not called, so
        /// LastError is not updated.
        /// </summary>
        public bool RaportDobowy(DateTime? dt)
        {
            int ret = 0;
            if (!dt.HasValue)
            {
                ret = CElzab.DailyReport(0x01);
            }
            else
            {
                ret = CElzab.PeriodReport(0x01, dt.Value.Year, dt.Value.Month, dt.Value.Day, dt.Value.Year, dt.Value.Month, dt.Value.Day);
            }
            if (ret == 0x01)
            { return true; }
            else return false;
        }

		/// <summary>
		/// Year, month and day are each parsed from two-digit strings, so a year ending in 07 is
		/// sent as 7. opcja, nr_kasy and kasjer are not sent.
		/// </summary>
		public bool RaportOkresowy(byte opcja, DateTime str, DateTime end, string nr_kasy, string kasjer)
		{
			int ret = CElzab.PeriodReport(0x01,
				 Convert.ToInt32(str.ToString("yy")), Convert.ToInt32(str.ToString("MM")), Convert.ToInt32(str.ToString("dd")),
				 Convert.ToInt32(end.ToString("yy")), Convert.ToInt32(end.ToString("MM")), Convert.ToInt32(end.ToString("dd")));
			Blad(ret);
			// Success here is a return of 1, even though Blad has already run on the code.
			if (ret == 0x01)
			{ return true; }
			else return false;
		}

        public bool RaportOkresowy(byte opcja, int str, int end, string nr_kasy, string kasjer)
        {
            return false;
        }

        /// <summary>
        /// Covers the first through the last day of the month; AddMonths(1).AddDays(-1) handles
        /// months of 28 to 31 days. As RaportOkresowy doesn't send opcja, this and
        /// RaportMiesieczny2 issue the same driver call.
        /// </summary>
        public bool RaportMiesieczny(DateTime month, string kasjer, string nr_kasy)
        {
            DateTime s = new DateTime(month.Year, month.Month, 1);
            DateTime e = s.AddMonths(1).AddDays(-1);
            return RaportOkresowy(0x06, s, e, kasjer, nr_kasy);
        }
        public bool RaportMiesieczny2(DateTime month, string kasjer, string nr_kasy)
        {
            DateTime s= new DateTime(month.Year, month.Month, 1);
            DateTime e = s.AddMonths(1).AddDays(-1);
            return RaportOkresowy(7, s, e, kasjer, nr_kasy);
        }

        public bool RaportZmianowy(string nazwaZmiany, string kasjer, string nr_kasy, bool czyZerujący)
        {
            return false;
        }

        public bool Loguj(string kasjer, string nr_kasy)
        {
            return false;
        }

        public bool Wyloguj(string kasjer, string nr_kasy)
        {
            return false;
        }
        #endregion

        public bool OtworzSzuflade()
        {
            // Success is a return of 1; Blad isn't called.
            int ret = CElzab.OpenDrawer(0x01);
            if (ret == 0x01) { return true; }
            else return false;
        }
        #endregion
        #region Obsługa błędów
        /// <summary>
        /// Records every code as LastError; for 0 it returns at once, leaving DataReceivedError
        /// with the text of the last failure. Unlisted codes get "N: Błąd numer N".
        /// </summary>
        private void Blad(int nrBledu)
        {
            errorID = nrBledu;
            if (nrBledu == 0) { return; }
            switch (nrBledu)
            {
                case 0: DataReceivedError = "OK"; break;
                case 2: DataReceivedError = "2 -Nie można otworzyć portu szeregowego (brak portu w systemie lub port używany przez inną aplikację)"; break;

                case 20: DataReceivedError = "20 -Należy sprawdzić połączenie drukarka - komputer"; break;
                case 21: DataReceivedError = "21 -Należy sprawdzić połączenie drukarka – komputer i zgodność szybkości transmisji"; break;
                case 23: DataReceivedError = "23 -Należy sprawdzić połączenie drukarka – komputer i zgodność szybkości transmisji"; break;
                case 24: DataReceivedError = "24 -E_NEGATIVE_ACK"; break;
                case 99: DataReceivedError = "99 -Błąd inicjowania portu szeregowego"; break;
                case 100: DataReceivedError = "100 -Należy wezwać serwis"; break;
                case 101: DataReceivedError = "101 -Należy wezwać serwis aby przestawić zworę serwisową w pozycję normalną"; break;
                case 102: DataReceivedError = "102 -Należy wezwać serwis"; break;
                case 103: DataReceivedError = "103 -Należy wezwać serwis"; break;
                case 104: DataReceivedError = "104 -Należy ustawić dane użytkownika programem serwisowym"; break;
                case 105: DataReceivedError = "105 -Należy wezwać serwis"; break;
                case 106: DataReceivedError = "106 -Należy sprawdzić podłączenie wyświetlacza"; break;
                case 107: DataReceivedError = "107 -Należy ustawić zegar programem serwisowym"; break;
                case 108: DataReceivedError = "108 -Należy wykonać raport dobowy"; break;
                case 109: DataReceivedError = "109 -Należy uzupełnić papier w drukarce i jeśli wydruk został zatrzymany wznowić go"; break;
                case 110: DataReceivedError = "110 -Należy zaczekać na koniec wydruku."; break;
                case 111: DataReceivedError = "111 -Należy zaczekać na koniec wydruku."; break;
                case 112: DataReceivedError = "112 -Należy wznowić wydruk"; break;
                case 113: DataReceivedError = "113 -Należy ustawić stawki podatkowe programem serwisowym"; break;
                case 114: DataReceivedError = "114 -Należy otworzyć port szeregowy o właściwym numerze."; break;

                case 150: DataReceivedError = "150 -Usługa o podanym identyfikatorze nie jest uruchomiona"; break;

                case 200: DataReceivedError = "200 -Funkcja niemożliwa do wykonania w czasie otwartego paragonu."; break;
                case 201: DataReceivedError = "201 -Funkcja niemożliwa do wykonania poza paragonem."; break;
                case 202: DataReceivedError = "202 -Należy zmienić (wydłużyć) nazwę towaru"; break;
                case 203: DataReceivedError = "203 -Nieprawidłowa cyfra kontrolna nazwy towaru lub braku automatyki poddziałowej"; break;
                case 204: DataReceivedError = "204 -Funkcja niemożliwa do wykonania, należy zacząć paragon od początku."; break;
                case 205: DataReceivedError = "205 -Należy sprawdzić stan bazy struktury towarów"; break;
                case 206: DataReceivedError = "206 -Niedopasowana stawka podatkowa"; break;
                case 207: DataReceivedError = "207 -Niewłaściwa lub niezaprogramowana stawka podatku"; break;
                case 208: DataReceivedError = "208 -Błędna postać kwoty lub procentu"; break;
                case 209: DataReceivedError = "209 -Niedopuszczalny kod waluty"; break;
                case 210: DataReceivedError = "210 -Należy sprawdzić przyczynę unieważnienia"; break;
                case 211: DataReceivedError = "211 -Niedopuszczalny numer"; break;
                case 212: DataReceivedError = "212 -Niedopuszczalny kod kategorii numeru towaru"; break;
                case 213: DataReceivedError = "213 -Blokada kasy po wyczerpaniu limitu ceny lub ilości na numerze towaru"; break;
                case 214: DataReceivedError = "214 -Niedopuszczalny numer kasjera lub kasjer niezalogowany"; break;
                case 215: DataReceivedError = "215 -Niedopuszczalne hasło kasjera"; break;
                case 216: DataReceivedError = "216 -Niedopuszczalny rodzaj zapłaty"; break;
                case 217: DataReceivedError = "217 -Nie zakończono transakcji całkowitej płatności"; break;
                case 218: DataReceivedError = "218 -Niedopuszczalny kod towaru"; break;
                case 219: DataReceivedError = "219 -Blokada kasy po wyczerpaniu miejsca na zapisy dobowe lub w rejestrze wołowym"; break;
                case 220: DataReceivedError = "220 -Wyczerpano miejsce w buforze KB na uwagi"; break;
                case 221: DataReceivedError = "221 -Wyczerpano miejsce w buforze KB na sprzedaż"; break;
                case 222: DataReceivedError = "222 -Należy kontynuować wydruk zanim wykona się drugi lub kolejny raport wołowy"; break;
                case 223: DataReceivedError = "223 -Brak papieru KB"; break;
                case 224: DataReceivedError = "224 -Blokada kasy po błędzie pamięci"; break;
                case 225: DataReceivedError = "225 -Należy zaalokować pamięć na dane zwracane przez funkcję."; break;
                case 226: DataReceivedError = "226 -Brak miejsca w pamięci na nową jednostkę miary"; break;
                case 227: DataReceivedError = "227 -Niezdefiniowana stawka A"; break;
                case 228: DataReceivedError = "228 -Niezdefiniowana stawka B"; break;
                case 229: DataReceivedError = "229 -Niezdefiniowana stawka C"; break;
                case 230: DataReceivedError = "230 -Niezdefiniowana stawka D"; break;
                case 231: DataReceivedError = "231 -Niezdefiniowana stawka E"; break;
                case 232: DataReceivedError = "232 -Niezdefiniowana stawka F"; break;
                case 233: DataReceivedError = "233 -Niezdefiniowana stawka G"; break;
                case 234: DataReceivedError = "234 -Niezdefiniowana stawka H"; break;
                case 235: DataReceivedError = "235 -Niezdefiniowana stawka I"; break;
                case 236: DataReceivedError = "236 -Niezdefiniowana stawka J"; break;
                case 237: DataReceivedError = "237 -Niezdefiniowana stawka K"; break;
                case 238: DataReceivedError = "238 -Zbyt dużo sprzedanych opakowań"; break;

                	case 999: DataReceivedError = "999"; break;
				default: DataReceivedError = nrBledu + ": Błąd numer " + nrBledu; break;
			}
        }
		#endregion
		#region Funkcje sterownika
		/// <summary>
		/// Each two characters become one byte: "0A1f" gives 0x0A, 0x1F. Any non-hex pair makes the
		/// whole result null.
		/// </summary>
		public static byte[] HexToBytes(string hexString)
        {
            // pobiera string reprezentujący liczby w postaci hex i zwraca tablice bajtów

            // sprawdź czy wartość nie jest nullem
            if (hexString == null)
                return null;
            // zwraca null jeżeli liczba znaków jest nieparzysta
            int charcnt = hexString.Length;
            if ((charcnt % 2) == 1)
                return null;
            int numBytes = charcnt / 2;
            byte[] bytes = new byte[numBytes];
            try
            {
                for (int i = 0; i != numBytes; ++i)
                {
                    bytes[i] = (byte)int.Parse(hexString.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return bytes;
        }
        /// <summary>
        /// Each char becomes its UTF-16 code in lowercase hex, padded to two digits: "A1" gives
        /// "4131". A char above 0xFF gives three or four digits, so the output then no longer
        /// splits into byte pairs.
        /// </summary>
        public static string StrToHex(string asciiString)
        {
            string hex = "";
            char digit;
            int numVal;
            foreach (char temp in asciiString)
            {

                digit = temp;
                numVal = digit;
                hex += String.Format("{0:x2}", Convert.ToUInt32(numVal.ToString()));
            }
            return hex;
        }

        /// <summary>
        /// The cast to byte keeps only the low 8 bits; the BitArray has 8 bits, index 0 being the
        /// least significant.
        /// </summary>
        public static BitArray CharToBit(char ch)
        {
            byte[] bytes;
            byte[] bytes1 = new byte[1];
            bytes1[0] = (byte)ch;
            bytes = bytes1;
            return new BitArray(bytes);
        }
        /// <summary>
        /// XORs each byte pair of StrToHex's output into a start value of 0xFF: "A" (0x41) gives
        /// 0xBE, returned as "BE". The result is uppercase hex without a leading zero, so 0x0F
        /// comes back as "F".
        /// </summary>
        private static string SumaKontrolna(string str)
		{
			string conv = StrToHex(str);
			int bcc = 0xFF;
			int length = conv.Length;

			for (int i = 0; i < length; i = i + 2)
			{
				bcc ^= System.Int32.Parse(conv.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
			}

			return bcc.ToString("X");
		}
        /// <summary>
        /// Replaces each Polish letter by its charAscii partner at the same index, so "Żółw"
        /// becomes "Zolw" and 'ź' becomes 'x'; then stringToAscii turns other non-ASCII chars into
        /// '?' and cuts to len. Here len only sets the builder's starting capacity.
        /// </summary>
        private string polishToAscii(string utf8String, int len)
        {
            StringBuilder sb = new StringBuilder(utf8String, len);
            for (int i = 0; i < utf8String.Length; i++)
            {

                for (int j = 0; j < charUtf8.Length; j++)
                {
                    if (utf8String[i] == charUtf8[j])
                    {
                        sb[i] = charAscii[j];
                    }
                }
            }
            utf8String = stringToAscii(sb.ToString(), len);
            return utf8String;
        } // polishToAscii
        protected string stringToAscii(string utf8String, int len)
        {

            Encoding ascii = Encoding.ASCII;
            Encoding utf8 = Encoding.UTF8;

            // ASCII encoding replaces each non-ASCII char with '?', so the bytes are pure ASCII
            // and the UTF-8 to ASCII conversion after it leaves them as they are.
            byte[] utfBytes = ascii.GetBytes(utf8String);
            byte[] isoBytes = Encoding.Convert(utf8, ascii, utfBytes);
            char[] asciiChars = new char[ascii.GetCharCount(isoBytes, 0, isoBytes.Length)];
            ascii.GetChars(isoBytes, 0, isoBytes.Length, asciiChars, 0);
            string result = new string(asciiChars);
            // Truncates to len; a len at or above the length keeps the whole string, a negative
            // len makes Remove throw.
            if (result.Length > len)
            {
                result = result.Remove(len);
            }
            return result;
        } // stringToAscii	
        #endregion
    }
}
