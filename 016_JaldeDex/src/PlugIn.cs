/*
 * Adapts a fiscal printer, driven through the static innovax.printer object, to the ALNOVIAKasiarz
 * cash-register interface. PortOpen creates and opens that shared object, and most other methods
 * then call it with no null check, so PortOpen has to succeed first. A receipt runs
 * TransactionStart, then TransactionLine or TransactionLineRabat per item, then a TransactionEnd
 * overload, and the F methods follow the same pattern for invoices. After most device calls the
 * printer's error number is read with LBERNRQ and passed to Blad, which sets LastError and a
 * Polish message in DataReceivedError. Several interface members are fixed-result stubs, and
 * static helpers convert text to hex, bits, checksums and plain ASCII.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KWKasiarzPlugin;
using System.Collections;

using System.IO.Ports;

namespace JaldeDex
{
    public class PlugIn : ALNOVIAKasiarz
    {
        /// <summary>
        /// Static, so every PlugIn instance shares one printer object and one connection; opening
        /// or closing it through one instance affects the others.
        /// </summary>
        public static innovax.printer port;
        private bool disposed = false;
        /// <summary>
        /// Holds the exception message when PortOpen fails; PortOpen resets it to an empty string
        /// on each call.
        /// </summary>
        public String _dataReceived;
        /// <summary>
        /// Set by Blad and by the catch blocks in GetDateTime and InformacjeKasowe; Blad does not
        /// clear it on success, so it keeps the last error until it is overwritten.
        /// </summary>
        private string _dataReceivedError = String.Empty;
        /// <summary>
        /// Last code passed to Blad, exposed as LastError; 0 means the printer reported no error.
        /// </summary>
        private int errorID;
        /// <summary>
        /// Tracks only this instance's view of the shared port: PortOpen sets it after a successful
        /// open and PortClose clears it.
        /// </summary>
        private bool _isOpen;
        private string nrTerm = "";

        private string strLog = "";

        /// <summary>
        /// Parallel to charUtf8: the Polish letter at index j is replaced by the plain letter at
        /// the same index, for example 'ł' at index 4 becomes 'l'.
        /// </summary>
        private char[] charAscii = { 'e', 'o', 'a', 's', 'l', 'z', 'x', 'c', 'n', 'E', 'O', 'A', 'S', 'L', 'Z', 'X', 'C', 'N' };
        private char[] charUtf8 =  { 'ę', 'ó', 'ą', 'ś', 'ł', 'ż', 'ź', 'ć', 'ń', 'Ę', 'Ó', 'Ą', 'Ś', 'Ł', 'Ż', 'Ź', 'Ć', 'Ń' };

        public PlugIn()
        {

        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag and releases nothing, so calling it again does nothing; the printer
        /// connection is closed only by PortClose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        /// <summary>
        /// The finalizer passes true, the same as Dispose(), so both paths take the same branch.
        /// </summary>
        ~PlugIn()
        {
            Dispose(true);
        }

        #endregion IDisposable Members

        #region ALNOVIAKasiarz Members

        /// <summary>
        /// Writable from outside as well; inside this class it is set only by PortOpen.
        /// </summary>
        public String DataReceived
        {
            get { return _dataReceived; }
            set { _dataReceived = value; }
        }

        /// <summary>
        /// Filled by Blad with a message matching the printer's error code, or with exception text
        /// when reading the clock or receipt counter fails.
        /// </summary>
        public String DataReceivedError
        {
            get { return _dataReceivedError; }
            set { _dataReceivedError = value; }
        }


        public String Name
        {
            get { return "Innova ACTIVEX"; }
        }

        /// <summary>
        /// Write-only; the stored value is not read anywhere in this class.
        /// </summary>
        public String NrTerm
        {
            set { nrTerm = value; }
        }

        /// <summary>
        /// Reflects only the last call that passed through Blad; the report, drawer and clock
        /// methods do not update it.
        /// </summary>
        public int LastError
        {
            get { return errorID; }
        }

        public bool ShowErrorDialogBox { get; set; }

        #region Log System

        public string StrLog
        {
            get
            {
                return strLog;
            }
        }

        #endregion

        #region Obsługa portu
        /// <summary>
        /// Applies only the port name and baud rate to the printer object and ignores the other
        /// serial settings. It returns true once OpenPort succeeds, and false when OpenPort fails
        /// or any call throws.
        /// </summary>
        public bool PortOpen(string PortName, int BaudRate, int DataBits, Parity Parity, StopBits StopBits, Handshake Handshake)
        {
            try
            {
                _dataReceived = "";
                // Created on first use and then reused by all instances, because the field is
                // static.
                if (port == null)
                {
                    port = new innovax.printer();
                }
                // The shared port is closed before its name and speed are set, so a repeated call
                // starts from a closed port.
                port.Close();
                port.ComPort = PortName;
                // The printer object takes the speed as text, so 9600 is passed as "9600".
                port.BaudRate = BaudRate.ToString();
           
                if (port.OpenPort(true))
                {
                    // Issued only after a successful open and before _isOpen is set; its return
                    // value is ignored.
                    port.LBSERM(1);
                    _isOpen = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception text goes to DataReceived, not DataReceivedError, so callers
                // checking only the error property will not see it.
                _dataReceived = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true even when no printer object was ever created; it returns false only if
        /// Close throws, and in that case _isOpen stays unchanged.
        /// </summary>
        public bool PortClose()
        {
            try
            {
                if (port != null)
                {
                    port.Close();
                }
                _isOpen = false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
        }
        #endregion

        /// <summary>
        /// Reads one status byte with DLEread and describes its three low bits in Polish in wynik.
        /// It returns true in every case, so the caller cannot tell from the result whether the
        /// byte was understood.
        /// </summary>
        public bool SprawdzStatusMechanizmu(ref string wynik)
        {

            byte status = (byte)port.DLEread();
            // Only bytes 112 to 119 are decoded, where the high bits are fixed and bits 0 to 2
            // vary; for any other byte wynik keeps whatever the caller passed in.
            if (status >= 112 && status <= 119)
            {
                // BitArray index 0 is the least significant bit. Example: 118 is 0111 0110 in
                // binary, so bit 2 is set (On-Line), bit 1 is set (no paper / battery) and bit 0
                // is clear (no mechanism error).
                BitArray ba = CharToBit(System.Convert.ToChar(status));
                wynik = ba[2] ? "On-Line\r\n" : "";
                wynik = wynik + (ba[1] ? "Brak Papieru / rozladowany akumulator\r\n" : "Jest papier\r\n");
                wynik = wynik + (ba[0] ? "Błąd mechanizmu/ sterownika." : "\r\nBrak błędu mechanizmu i sterownika");
                    


            }
            // Returns true even when the byte was outside the decoded range.
            return true;
        }

        /// <summary>
        /// Same scheme as SprawdzStatusMechanizmu, but it reads the byte with ENQread and describes
        /// bits 0 to 3. status is assigned only when the byte is in 112 to 119, and the method
        /// always returns true.
        /// </summary>
        public bool SprawdzStatusDrukarki(ref string status)
        {
            byte statusdrukarki = (byte)port.ENQread();
            if (statusdrukarki >= 112 && statusdrukarki <= 119)
            {
                // Example: 117 is 0111 0101 in binary, so bit 2 gives "executed correctly", bit 1
                // clear gives "not in transaction mode" and bit 0 gives "finalised correctly".
                BitArray ba = CharToBit(System.Convert.ToChar(statusdrukarki));
                string opis = ba[3] ? "Drukarka jest w trybie fiskalnym\r\n" : "Drukarka jest w trybie szkoleniowym\r\n";
                opis += ba[2] ? "Ostatni rozkaz został wykonany poprawnie\r\n" : "Ostatni rozkaz został wykonany nie poprawnie\r\n";
                opis += ba[1] ? "Drukarka jest w trybie transakcji\r\n" : "Drukarka nie jest w trybie transakcji\r\n";
                opis += ba[0] ? "Ostatnia transakcja została sfinalizowana poprawnie." : "Ostatnia transakcja nie została sfinalizowana poprawnie.";
                status = opis;
            }
            return true;
        }

        public String[] GetPTU()
        {
            return null; // nie obsługiwane
        }

        /// <summary>
        /// Leaves both ref parameters as the caller passed them and still reports success.
        /// </summary>
        public bool OdczytNaglowka(ref string naglowek, ref int wynik)
        {
            return true;
        }

        public bool ProgramowanieNaglowka(string naglowek, string nrkasy, string kasjer, ref int wynik)
        {
            return false; // nie obsługiwane
        }

        /// <summary>
        /// Private wrapper that is not called within this class; PortOpen calls port.LBSERM
        /// directly.
        /// </summary>
        private bool LBSERM(int Pss)
        {
            port.LBSERM(Pss);
            return true;
        }

        public bool WysuwPapieru(byte Pn)
        {
            return false;
        }

        /// <summary>
        /// Reads the printer clock as text and splits it into at least five numeric parts: year,
        /// month, day, hour and minute, with seconds always set to 0. An empty reply, a reply with
        /// too few parts or a non-numeric part yields new DateTime(0), which is tick zero, so
        /// callers must treat that value as "no time".
        /// </summary>
        public DateTime GetDateTime()
        {
            try
            {
                string czas = port.LBSENDCK();
                // An empty reply returns early without setting DataReceivedError, unlike the
                // parse-failure path below.
                if (czas == "")
                    return new DateTime(0);
                char[] separator = new char[] { '-', ' ', ':' };
                // Splitting on dash, space and colon turns a reply shaped "YYYY-MM-DD hh:mm" into
                // five parts; any part after the fifth is ignored.
                string[] linia = czas.Split(separator);
                // A missing part throws IndexOutOfRangeException, and an invalid value such as
                // month 13 throws from the DateTime constructor; both are caught below.
                return new DateTime(int.Parse(linia[0]), int.Parse(linia[1]), int.Parse(linia[2]), int.Parse(linia[3]), int.Parse(linia[4]), 0);
            }
            catch (Exception ex)
            {
                _dataReceivedError = ex.ToString();
                return new DateTime(0);
            }
        }

        /// <summary>
        /// Sends the date as "yyyy-MM-dd HH:mm:ss" on a 24-hour clock and returns true without
        /// reading the printer's error code. kasjer and nrkasy are not sent.
        /// </summary>
        public bool ZmienGodzine(DateTime date, string kasjer, string nrkasy)
        {
            port.LBSETCKstring(date.ToString("yyyy-MM-dd HH:mm:ss"));

            return true;
        }

        public bool SygnalDzwiekowy()
        {
            port.BEL();
            return true;
        }

        public bool PrzerwanieRozkazu()
        {
            return true;
        }

        /// <summary>
        /// Fills only nrParagonu; dtGodz, nrFaktury and nrUnikatowy keep the values the caller
        /// passed in.
        /// </summary>
        public bool InformacjeKasowe(ref DateTime dtGodz, ref int nrParagonu, ref int nrFaktury, ref string nrUnikatowy)
        {
            try
            {
                // Adds one to the device's receipt counter, so a reply of 41 gives 42, which is
                // taken as the number of the next receipt.
                nrParagonu = port.LBFSTRQpar() + 1;
                return true;
            }
            catch (Exception ex)
            {
                _dataReceivedError = ex.ToString();
                // -3 marks a failed read and is distinct from any counter value plus one.
                nrParagonu = -3;
                return false;
            }
        }

        /// <summary>
        /// Clears the printer object's pending transaction data, opens a receipt header and, when
        /// nrSys is not empty, attaches it as the system number. Success needs both a header result
        /// of 1 and an error code of exactly 0.
        /// </summary>
        public bool TransactionStart(string nrSys)
        {
            port.TRclear();
            int pr1 = port.LBTRSHDR(0);
            // An empty nrSys skips the system number entirely rather than sending an empty one.
            if (nrSys != "")
            {
                port.TRsystemNumber(0, nrSys);
            }
            // The error number is requested twice and only the second reply is kept and passed to
            // Blad; every transaction method below does the same.
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            // Unlike the line and end methods, which accept any code of 0 or less, a negative code
            // such as -997 makes the start fail.
            if (pr1 == 1 && lberr1 == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Sends one receipt line. line is passed as the line number, typ is cast to its integer
        /// value, and the VAT letter is mapped to a rate number. Success needs a result of 1 and an
        /// error code of 0 or less. unit and gross are not sent.
        /// </summary>
        public bool TransactionLine(byte line, string name, double quantity, string unit, char vat, decimal price, decimal gross, TypRabatu typ, decimal discount)
        {
            int jakiParagon = line;
            // The enum's numeric value is what the printer receives, so reordering TypRabatu would
            // change what is sent.
            int dodaj_odejmij = (int)typ;

            byte PTU;
            // Receipt rates are numbered from 1: 'A' is 1 through 'F' is 6, and any other letter,
            // lowercase included, also becomes 6.
            if (vat == 'A')
                PTU = 1;
            else if (vat == 'B')
                PTU = 2;
            else if (vat == 'C')
                PTU = 3;
            else if (vat == 'D')
                PTU = 4;
            else if (vat == 'E')
                PTU = 5;
            else if (vat == 'F')
                PTU = 6;
            else PTU = 6;

            // Names longer than 40 characters are cut to the first 40 before sending; shorter
            // names are sent unchanged.
            if (name.Length > 40)
            {
                name = name.Remove(40);
            }
            int pr1 = port.LBTRSLN(jakiParagon, dodaj_odejmij, name, quantity, PTU, (double)price, (double)discount);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);


            // Codes of 0 or less pass, so -997 and -998, for which Blad leaves the message
            // untouched, still count as success.
            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;
        }

        public bool TransactionLineRabat(char vat, string name, decimal total,  TypRabatu typ, decimal discount)
        {
            // A discount off the sales of one rate, sent with the end call's discount calls: kind 3
            // an amount, 1 a percentage; rates are numbered as in TransactionLine.
            byte PTU = (vat >= 'A' && vat <= 'F') ? (byte)(vat - 'A' + 1) : (byte)6;
            // Example of the rate mapping above: 'C' gives 'C' - 'A' + 1 = 3, and a letter outside
            // A to F gives 6.
            if (name.Length > 40)
            {
                name = name.Remove(40);
            }
            // Math.Abs drops the sign, so a discount of -5 and one of 5 send the same value. The
            // result of the call is not checked; only the error number read afterwards decides the
            // return value.
            port.TRpx(typ == TypRabatu.RabatProcentowy ? 1 : 3, (double)Math.Abs(discount), name);
            port.TRpxs(PTU, name);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            return lberr1 <= 0;
        }

        public bool TransactionExtraLine(byte typ, string opis)
        {
            return true;
        }

        /// <summary>
        /// Closes the receipt with only the total; wplata and the three footer lines are not sent.
        /// </summary>
        public bool TransactionEnd(decimal wplata, decimal total, string line1, string line2, string line3)
        {
            int pr1 = port.LBTREXIT((double)total);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Queues the cash and card payments, the change and an optional whole-receipt discount,
        /// and then closes the receipt with LBTRXEND1. The payment and discount calls go out before
        /// the close, and the footer calls after it. przelew is not sent.
        /// </summary>
        public bool TransactionEnd(decimal gotowka, decimal karta, decimal przelew, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {

            // Zero or negative amounts are skipped, so a cash-only sale sends no card payment.
            if (gotowka > 0)
            {
                port.TRpayIn(1, (double)gotowka, "");
            }
            if (karta > 0)
            {
                port.TRpfn(0, 1, 1, (double)karta, " ");
            }
            // Change is what was paid beyond the total. Example: 50.00 cash, no card and a total
            // of 42.30 send 7.70 as change.
            if (karta + gotowka > total)
            {
                port.TRrest(1, (double)(karta + gotowka - total), " ");
            }

            // With an amount discount the closing total is raised by the discount. Example: a
            // total of 90 with a discount of 10 closes with 100, on the reading that total was
            // already net of the discount. A percentage discount leaves the total as given.
            if (typ == TypRabatu.RabatKwotowy)
            {
                port.TRpx(3, (double)discount, " ");
                port.TRpxs(1, " ");
                // Change above is computed from the total before this addition, because that step
                // runs first.
                total = total + discount;
            }
            else if (typ == TypRabatu.RabatProcentowy)
            {
                port.TRpx(1, (double)discount, " ");
                port.TRpxs(1, " ");
            }

            // The error code is read right after the close, so footer calls made later do not
            // affect the return value.
            int pr1 = port.LBTRXEND1((double)total);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            // Footer calls are made only when at least one line has text; empty ones are replaced
            // with a single space first.
            if (line1 != "" || line2 != "" || line3 != "")
            {
                if (line1 == "") line1 = " ";
                if (line2 == "") line2 = " ";
                if (line3 == "") line3 = " ";

                // The first two calls carry line1 and line2 with the printer codes 20 and 4, then
                // 20 and 0; the third sends code 28 with empty text.
                port.LBFOOTLIN(20, 4, line1);
                port.LBFOOTLIN(20, 0, line2);
                port.LBFOOTLIN(28, 0, string.Empty);
            }

            // The footer calls' results are ignored; success depends only on the close result and
            // the error number read before them.
            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;
        }


        /// <summary>
        /// Same close as the overload above, but payments come as parallel arrays: platnosc and
        /// opisPlatnosci are indexed by the position in kwota, so they must be at least as long as
        /// kwota or the loop throws. typ and discount are not sent here.
        /// </summary>
        public bool TransactionEnd(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {
            decimal suma = 0;
            // Cash goes through TRpayIn. Card goes through TRpfn with a blank description, and any
            // other payment type goes through TRpfn with its own opisPlatnosci text.
            for (int i = 0; i < kwota.Length; i++)
            {
                if (platnosc[i] == TypPlatnosci.Gotowka)
                    port.TRpayIn(1, (double)kwota[i], "");
                else if (platnosc[i] == TypPlatnosci.Karta)
                    port.TRpfn(0, 1, 1, (double)kwota[i], " ");
                else
                    port.TRpfn(0, 1, 1, (double)kwota[i], opisPlatnosci[i]);
                suma += kwota[i];
            }
            // Change is the sum of all entries minus the total. Example: entries of 20 and 30
            // against a total of 45 send 5.
            if (suma > total)
            {
                port.TRrest(1, (double)(suma - total), " ");
            }



            int pr1 = port.LBTRXEND1((double)total);

            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            // Same footer handling as in the other overload: it runs only when some line is
            // non-empty, and its results do not affect the return value.
            if (line1 != "" || line2 != "" || line3 != "")
            {
                if (line1 == "") line1 = " ";
                if (line2 == "") line2 = " ";
                if (line3 == "") line3 = " ";

                port.LBFOOTLIN(20, 4, line1);
                port.LBFOOTLIN(20, 0, line2);
                port.LBFOOTLIN(28, 0, string.Empty);
            }

            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Returns true without reading the printer's error code, so a cancel the device rejected
        /// is not reported.
        /// </summary>
        public bool TransactionCancel()
        {
            port.CANCELTR();
            return true;
        }

        /// <summary>
        /// termPlatnosci and formaPlatnosci are not sent; only the number, the recipient text and
        /// nip reach the invoice header.
        /// </summary>
        public bool TransactionStartF(string numer, string odbiorca1, string odbiorca2, string odbiorca3, string nip,DateTime termPlatnosci, string formaPlatnosci)
        {
            // The three recipient lines are joined with CRLF into one argument. Example: "A", "B"
            // and "" become "A\r\nB\r\n".
            int pr1 = port.LBFVHDR(0, numer, odbiorca1 + "\r\n" + odbiorca2 + "\r\n" + odbiorca3,nip);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;

        }

        /// <summary>
        /// Invoice counterpart of TransactionLine, with the line number, unit, name, quantity, rate
        /// and price sent through LBFVLN. The name is not truncated here.
        /// </summary>
        public bool TransactionLineF(byte line, string name, double quantity, string unit, char vat, decimal price, decimal gross, TypRabatu typ, decimal discount)
        {
            byte PTU;
            // Invoice rates are numbered from 0: 'A' is 0 through 'F' is 5, and any other letter
            // gives 6. This is one lower than the receipt numbering in TransactionLine.
            if (vat == 'A')
                PTU = 0;
            else if (vat == 'B')
                PTU = 1;
            else if (vat == 'C')
                PTU = 2;
            else if (vat == 'D')
                PTU = 3;
            else if (vat == 'E')
                PTU = 4;
            else if (vat == 'F')
                PTU = 5;
            else PTU = 6;

            int pr1 = port.LBFVLN(line, unit, name, quantity, PTU, (double)price);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Closes an invoice with fixed options and blank text fields, passing the total in two
        /// positions.
        /// </summary>
        public bool TransactionEndF(decimal total)
        {
            // The leading 0 differs from the 1 used by the other TransactionEndF overload, which
            // fills the paid text and the two names.
            int pr1 = port.LBFVTREXIT(0, 2, 2, " ", (double)total, " ", " ", " ", (double)total);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;
        }


        /// <summary>
        /// Closes an invoice with the paid text and the buyer and seller names. The payment arrays,
        /// discount and footer lines are not sent.
        /// </summary>
        public bool TransactionEndF(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3, string zaplacono, string nazwa_kupującego, string nazwa_sprzedającego)
        {
            // Empty names become a single space before they are sent.
            if (nazwa_kupującego == "") nazwa_kupującego = " ";
            if (nazwa_sprzedającego == "") nazwa_sprzedającego = " ";
            // Trim throws NullReferenceException when zaplacono is null, before anything is sent
            // to the printer.
            zaplacono = zaplacono.Trim();
            int pr1 = port.LBFVTREXIT(1, 2, 2, " \r\n \r\n ", (double)total, zaplacono, nazwa_kupującego, nazwa_sprzedającego, (double)total);
            int lberr1 = port.LBERNRQ();
            lberr1 = port.LBERNRQ();
            Blad(lberr1);
            if (pr1 == 1 && lberr1 <= 0)
                return true;

            return false;
        }

        /// <summary>
        /// With a date it sends mode 1 and that date; with null it sends mode 0 and today's date,
        /// both as "yyyy-MM-dd". The error code is not read, so LastError and DataReceivedError are
        /// unchanged.
        /// </summary>
        public bool RaportDobowy(DateTime? dt)
        {
            int result = 0;

            if (dt != null)
            {
                result = port.LBDAYREP(1, ((DateTime)dt).ToString("yyyy-MM-dd"));
            }
            else
            {
                result = port.LBDAYREP(0, DateTime.Today.ToString("yyyy-MM-dd"));
            }


            // Only a result of exactly 1 counts as success.
            if (result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// The option byte is passed straight through, and both dates are sent as "yyyy-MM-dd".
        /// nr_kasy and kasjer are not sent, and the error code is not read.
        /// </summary>
        public bool RaportOkresowy(byte opcja, DateTime str, DateTime end, string nr_kasy, string kasjer)
        {
            int result = port.LBFSKREP(str.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"),opcja);

            if (result == 1)
                return true;

            return false;
        }

        public bool RaportOkresowy(byte opcja, int str, int end, string nr_kasy, string kasjer)
        {
            return false;
        }

        /// <summary>
        /// Prints the period report with option 6 for the whole calendar month containing month;
        /// the day and time of month are ignored.
        /// </summary>
        public bool RaportMiesieczny(DateTime month, string kasjer, string nr_kasy)
        {
            DateTime pierwszyMiesiaca = new DateTime(month.Year, month.Month, 1);
            // The last day is the first day of the next month minus one day, which handles month
            // lengths and leap years. Example: any day in February of a leap year gives the 1st to
            // the 29th.
            DateTime ostatniMiesiaca = pierwszyMiesiaca.AddMonths(1).AddDays(-1);
            return RaportOkresowy(6, pierwszyMiesiaca, ostatniMiesiaca, kasjer, nr_kasy);
        }

        /// <summary>
        /// Same month range as RaportMiesieczny, but it passes option 7 to the period report.
        /// </summary>
        public bool RaportMiesieczny2(DateTime month, string kasjer, string nr_kasy)
        {
            DateTime pierwszyMiesiaca = new DateTime(month.Year, month.Month, 1);
            DateTime ostatniMiesiaca = pierwszyMiesiaca.AddMonths(1).AddDays(-1);
            return RaportOkresowy(7, pierwszyMiesiaca, ostatniMiesiaca, kasjer, nr_kasy);
            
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

        /// <summary>
        /// Returns true only when the drawer call returns exactly 1.
        /// </summary>
        public bool OtworzSzuflade()
        {
            int result = port.LBDSPdrawer();
            if (result == 1) {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Turns a string of hex digit pairs into bytes, for example "0A1F" into { 0x0A, 0x1F }. It
        /// returns null for null input, an odd length or any pair that does not parse, and an empty
        /// string gives an empty array.
        /// </summary>
        public static byte[] HexToBytes(string hexString)
        {
            if (hexString == null)
                return null;
            int numbersOfChars = hexString.Length;

            // An odd length cannot form whole pairs, so the whole input is rejected rather than
            // dropping the last digit.
            if (numbersOfChars % 2 == 1)
                return null;
            int newArraySize = numbersOfChars / 2;
            byte[] bytes = new byte[newArraySize];

            try
            {
                for (int i = 0; i != newArraySize; i++)
                {
                    // Each two-character slice at offset i * 2 is parsed as base 16; a bad slice
                    // throws, which the catch turns into null.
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
        /// Writes each character's code as lowercase hex, at least two digits wide. Example: "A"
        /// gives "41". A character above 0xFF gives more digits, so 'ł' (U+0142) gives "142". A
        /// null string throws.
        /// </summary>
        public static String StrToHex(String asciiString)
        {
            String hex = "";
            foreach (char c in asciiString)
            {
                int tmp = c;
                // The code is turned into text and parsed back to an unsigned number before
                // formatting; the net result is the character code itself.
                hex += String.Format("{0:x2}", (uint)System.Convert.ToUInt32(tmp.ToString()));
            }
            return hex;
        }

        /// <summary>
        /// Returns the eight bits of the character's low byte, with index 0 as the least
        /// significant bit. Example: 112 (0x70) has bits 4, 5 and 6 set.
        /// </summary>
        public static BitArray CharToBit(char ch)
        {
            byte[] bytArray;
            bytArray = new byte[1] { (byte)ch };
            // Wrapping the one byte in an array makes the BitArray exactly eight bits long.
            return new BitArray(bytArray);
        }

        /// <summary>
        /// XORs every character code, taken two hex digits at a time from StrToHex, into a starting
        /// value of 0xFF and returns the result in uppercase hex. Example: "AB" is 0x41 and 0x42;
        /// 0xFF ^ 0x41 = 0xBE and 0xBE ^ 0x42 = 0xFC, giving "FC".
        /// </summary>
        static String SumaKontrolna(String str)
        {
            String stringba = StrToHex(str);
            int suma = 0xFF;
            for (int i = 0; i < stringba.Length; i += 2)
            {
                suma = suma ^ int.Parse(stringba.Substring(i, 2),
                    System.Globalization.NumberStyles.HexNumber);
            }
            // "X" does not pad, so a result below 0x10 comes out as one digit, for example "A"
            // rather than "0A".
            return suma.ToString("X");
        }

        /// <summary>
        /// Replaces Polish letters with their plain forms using the two parallel arrays, then
        /// passes the result to stringToAscii, which removes any remaining non-ASCII characters and
        /// cuts it to len characters. Example: "Żółw" with len 3 becomes "Zolw" and then "Zol".
        /// </summary>
        private String polishToAscii(String utf8String, int len)
        {
            // The builder starts as a full copy of the input, so the positions written in the loop
            // below match the input string one to one; len here only sets the starting capacity.
            StringBuilder buf = new StringBuilder(utf8String, len);

            for (int i = 0; i < utf8String.Length; i++)
            {
                for (int j = 0; j < this.charUtf8.Length; j++)
                {
                    if (utf8String[i] == this.charUtf8[j])
                    {
                        // There is no break after a match; each character matches at most one
                        // entry, so the result is the same either way.
                        buf[i] = this.charAscii[j];
                    }
                }
            }
            utf8String = this.stringToAscii(buf.ToString(), len);
            return utf8String;
        }

        /// <summary>
        /// ASCII encoding turns every character outside 0 to 127 into '?'. The UTF-8 to ASCII
        /// conversion then leaves those bytes unchanged, because ASCII bytes are the same in both
        /// encodings. The text is finally cut to len characters.
        /// </summary>
        protected String stringToAscii(String utf8String, int len)
        {
            // Convert the string into a byte array.
            System.Text.Encoding ascii = System.Text.Encoding.ASCII;
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            // This is the step where non-ASCII characters become '?', so callers wanting readable
            // Polish text go through polishToAscii first.
            byte[] bytes = ascii.GetBytes(utf8String);

            // Perform the conversion from one encoding to the other.
            byte[] asciiBytes = System.Text.Encoding.Convert(utf8, ascii, bytes);

            // Convert the new byte[] into a char[] and then into a string.
            char[] asciiChars = new char[ascii.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
            ascii.GetChars(asciiBytes, 0, asciiBytes.Length, asciiChars, 0);

            string asciiString = new string(asciiChars);
            // Text of len characters or fewer is returned whole; longer text keeps only its first
            // len characters.
            if (asciiString.Length > len)
            {
                asciiString = asciiString.Remove(len);
            }

            return asciiString;
        }


        #region Błędy ACTIVE_X Innovax
        /// <summary>
        /// Records the code in errorID for every call and maps non-zero codes to a Polish message
        /// in DataReceivedError. Every transaction method calls it after its second LBERNRQ read.
        /// </summary>
        private void Blad(int nrBledu)
        {
            errorID = nrBledu;
            // Code 0 returns before the switch, so case 0 is never reached and DataReceivedError
            // keeps the previous error text after a success.
            if (nrBledu == 0)
                return;

            switch (nrBledu)
            {
                case 0:
                    DataReceivedError = "OK";
                    break;
                case 255:
                    DataReceivedError = "255 -Nierozpoznana komenda";
                    break;
                case 1:
                    DataReceivedError = "1 -Nie zainicjalizowany zegar RTC";
                    break;
                case 2:
                    DataReceivedError = "2 -Błąd bajtu kontrolnego";
                    break;
                case 3:
                    DataReceivedError = "3 -Zła ilość parametrów";
                    break;
                case 4:
                    DataReceivedError = "4 -Błąd danych";
                    break;
                case 5:
                    DataReceivedError = "5 -Błąd wykonania (zapisu) do zegara RTC lub błąd odczytu zegara RTC";
                    break;
                case 6:
                    DataReceivedError = "6 -Błąd odczytu totalizerów,\r\n-Błąd operacji z pamięcią fiskalną,\r\n-Przekroczona liczba zmian stawek (30),\r\n-Przekroczona liczba zmian waluty ewidencyjnej (400)";
                    break;
                case 7:
                    DataReceivedError = "7 -Data wcześniejsza od daty ostatniego zapisu w pamięci fiskalnej\r\n(wykonanie raportu dobowego lub programowanie stawek PTU niemożliwe !)";
                    break;
                case 8:
                    DataReceivedError = "8 -Błąd operacji - niezerowe totalizery !";
                    break;
                case 9:
                    DataReceivedError = "9 -Błąd operacji I/O (np. nie usunięta zwora serwisowa)\r\n-Błąd operacji I/O (nie przesłana baza towarowa z aplikacji)";
                    break;
                case 10:
                    DataReceivedError = "10 -próba niedozwolonego ustawienia zegara w trybie fiskalnym:\r\n* więcej niż o jedną godzinę,\r\n* drugi raz od ostatniego raportu dobowego)";
                    break;
                case 11:
                    DataReceivedError = "11 -Błąd programowania stawek PTU (zła liczba stawek, lub niepoprawne\r\nwartości stawek).";
                    break;
                case 12:
                    DataReceivedError = "12 -Błędny nagłówek, zbyt długi lub pusty (zawiera np. same spacje).\r\n-Brak nagłówka przy programowaniu stawek PTU";
                    break;
                case 13:
                    DataReceivedError = "13 -Próba fiskalizacji urządzenia w trybie fiskalnym";
                    break;
                case 16:
                    DataReceivedError = "16 -Błędna nazwa (pusta lub za długa)";
                    break;
                case 17:
                    DataReceivedError = "17 -Błędne oznaczenie ilości (puste lub za długie)";
                    break;
                case 18:
                    DataReceivedError = "18 -Błędne oznaczenie stawki PTU (lub brak), próba sprzedaży w stawce nieaktywnej lub próba sprzedaży towaru zablokowanego";
                    break;
                case 19:
                    DataReceivedError = "19 -Błąd wartości CENA (syntaktyka, zakres, brak lub zakończenie transakcji z rabatem/ narzutem przekraczającym sprzedaż minimalną/ maksymalną)";
                    break;
                case 20:
                    DataReceivedError = "20 -Błąd wartości BRUTTO lub RABAT (syntaktyka, zakres lub brak),\r\n-Błąd niespełnienia warunku ilość x cena = brutto\r\n-Przy rabacie kwotowym uwzględnienie rabatu nie może prowadzić do ujemnego\r\nwyniku, niespełnienie powyższego daje błąd #20";
                    break;
                case 22:
                    DataReceivedError = "22 -Błąd operacji STORNO (w wyniku wykonania tej operacji suma w danej grupie podatkowej wychodzi ujemna) lub błąd operacji z rabatem np. wartość towaru po uwzględnieniu rabatu wychodzi ujemna. Występuje również przy storno opakowania";
                    break;
                case 23:
                    DataReceivedError = "23 -zakończenie transakcji bez sprzedaży";
                    break;
                case 24:
                    DataReceivedError = "21 -Sekwencja odebrana przez drukarkę przy wyłączonym trybie transakcji lub przy obrocie opakowaniami,";
                    break;
                case 25:
                    DataReceivedError = "25 -Błędny kod terminala/ kasjera (zła długość lub format) lub błędna treść\r\ndodatkowych linii";
                    break;
                case 26:
                    DataReceivedError = "26 -Błąd kwoty 'WPŁATA' (syntaktyka; jeżeli różnica WPŁATA-TOTAL <0 to napisy\r\n'gotówka', 'reszta' nie będą drukowane !), 'PRZYJĘCIE' przesłana w\r\nLBTRXEND nie jest zgodna z sumą wartości otrzymanych w sekwencjach\r\nLBDSPDEP\r\n-Błąd pola kwota_PLN w obsłudze form płatności";
                    break;
                case 27:
                    DataReceivedError = "27 -Błędna suma całkowita TOTAL lub błędna kwota RABAT";
                    break;
                case 28:
                    DataReceivedError = "28 -Przepełnienie totalizera (max. 99 999 999,99 dla jednej grupy\r\npodatkowej)";
                    break;
                case 29:
                    DataReceivedError = "29 -Żądanie zakończenia (pozytywnego !) trybu transakcji, w momencie kiedy\r\nnie został on jeszcze włączony";
                    break;
                case 30:
                    DataReceivedError = "30 -Błąd kwoty WPŁATA lub WYPŁATA (syntaktyka)";
                    break;
                case 33:
                    DataReceivedError = "33 -Błąd napisu <zmiana> lub <kasjer> lub <numer> lub <kaucja> (np. za długi\r\nlub zawierający błędne znaki)";
                    break;
                case 34:
                    DataReceivedError = "34 -Błąd jednej z kwot lub pozostałych napisów";
                    break;
                case 35:
                    DataReceivedError = "35 -Zerowy stan totalizerów";
                    break;
                case 36:
                    DataReceivedError = "36 -Już istnieje zapis o tej dacie";
                    break;
                case 37:
                    DataReceivedError = "37 -Operacja przerwana z klawiatury (przed rozpoczęciem drukowania)";
                    break;
                case 38:
                    DataReceivedError = "38 -Błąd nazwy";
                    break;
                case 39:
                    DataReceivedError = "39 -Błąd oznaczenia PTU";
                    break;
                case 40:
                    DataReceivedError = "40 -Brak nagłówka w pamięci RAM\r\n-Ten błąd pojawia się także w przypadku wystąpienia błędu blokującego tryb\r\nfiskalny";
                    break;
                case 41:
                    DataReceivedError = "41 -Błąd napisu <numer_kasy> (za długi lub zawierający błędne znaki)";
                    break;
                case 42:
                    DataReceivedError = "42 -Błąd napisu <numer_kasjera>";
                    break;
                case 43:
                    DataReceivedError = "43 -Błąd napisu <numer_par>";
                    break;
                case 44:
                    DataReceivedError = "44 -Błąd napisu <kontrahent>";
                    break;
                case 45:
                    DataReceivedError = "45 -Błąd napisu <terminal>";
                    break;
                case 46:
                    DataReceivedError = "46 -Błąd napisu <nazwa_karty>";
                    break;
                case 47:
                    DataReceivedError = "47 -Błąd napisu <numer_karty>";
                    break;
                case 48:
                    DataReceivedError = "48 -Błąd napisu <data_m>";
                    break;
                case 49:
                    DataReceivedError = "49 -Błąd napisu <data_r>";
                    break;
                case 50:
                    DataReceivedError = "50 -Błąd napisu <kod_autoryz>";
                    break;
                case 51:
                    DataReceivedError = "51 -Błąd wartości <kwota>";
                    break;
                case 82:
                    DataReceivedError = "82 -Przekroczona liczba programowania kodów autoryzacyjnych przez RS\r\n-Niedozwolony rozkaz w bieżącym stanie urządzenia\r\n-Minął czas pracy kasy, sprzedaż zablokowana";
                    break;
                case 83:
                    DataReceivedError = "83 -Zła wartość kaucji przesłanej w $z";
                    break;
                case 84:
                    DataReceivedError = "84 -Przekroczona liczba wysłanych napisów na wyświetlacz\r\n-Przekroczony limit wystawionych faktur VAT";
                    break;
                case 85:
                    DataReceivedError = "85 -Nie zaprogramowano stawek VAT";
                    break;
                case 90:
                    DataReceivedError = "90 -Operacja tylko z kaucjami - nie można wysłać towarów";
                    break;
                case 91:
                    DataReceivedError = "91 -Była wysłana forma płatności - nie można wysłać towarów\r\n-Błąd w zakończeniu transakcji związany z formami płatności";
                    break;
                case 92:
                    DataReceivedError = "92 -Przepełnienie bazy towarowej";
                    break;
                case 93:
                    DataReceivedError = "93 -Błąd anulowania formy płatności";
                    break;
                case 94:
                    DataReceivedError = "94 -Przekroczenie maksymalnej kwoty sprzedaży";
                    break;
                case 95:
                    DataReceivedError = "95 -Próba ponownego rozpoczęcia transakcji (drukarka w trybie transakcji)";
                    break;
                case 96:
                    DataReceivedError = "96 -Przekroczony limit czasu na wydruk paragonu (20 minut)";
                    break;
                case 97:
                    DataReceivedError = "97 -Blokada sprzedaży z powodu słabego akumulatora";
                    break;
                case 98:
                    DataReceivedError = "98 -Blokada sprzedaży z powodu założonej zwory serwisowej";
                    break;
                case 99:
                    DataReceivedError = "99 -Niedozwolony rozkaz w trakcie wystawiania faktury lub rozkaz związany z\r\nfakturą w trybie paragonu.";
                    break;
                case 110:
                    DataReceivedError = "110 -Brak miejsca w pamięci podręcznej kopii elektronicznej";
                    break;
                case 111:
                    DataReceivedError = "111 -Dane z pamięci podręcznej kopii nieprzeniesione na nośnik";
                    break;
                case 112:
                    DataReceivedError = "112 -Drukarka nie jest gotowa, spróbuj ponownie";
                    break;
                case 113:
                    DataReceivedError = "113 -Waluta ewidencyjna była już zmieniona po ostatnim raporcie dobowym,\r\n-Blokada sprzedaży z powodu nieudanej próby automatycznej zmiany waluty";
                    break;
                case 150:
                    DataReceivedError = "150 -Usługa o podanym identyfikatorze nie jest uruchomiona";
                    break;
                // -997 and -998 change LastError but leave the previous message in place.
                case -997:
                case -998:
                    break;
                // -999 gets a message about the printer not responding and asks for the connection
                // to be checked.
                case -999:
                    DataReceivedError = "Brak odpowiedzi drukarki fiskalnej. Sprawdz połączenie z drukarką.";
                    break;
                // Any code without its own case gets a generic message, for example 14 becomes
                // "14: Błąd numer 14".
                default:
                    DataReceivedError = nrBledu.ToString() + ": Błąd numer " + nrBledu.ToString();
                    break;
            }
        }

        #endregion
    }
}
