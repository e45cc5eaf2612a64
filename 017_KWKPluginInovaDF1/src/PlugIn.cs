/*
 * Drives a fiscal printer over a serial port by turning each operation into a text frame, writing
 * it, and parsing the reply. Public operations build a parameter list, a command code and a
 * payload, then hand them to TworzRamke. TworzRamke joins them, maps Polish letters through
 * charMazovia, appends a SumaKontrolna checksum, wraps the result in ESC P … ESC \ and writes it
 * with SendAscii. Odczyt collects the answer through Read, takes its leading number as the status
 * and splits the remaining fields. Nonzero statuses go to Blad, which sets LastError and
 * DataReceivedError. PortOpen must create and open the port before any frame reaches the printer.
 */
using KWKasiarzPlugin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;

namespace KWKPluginInovaDF1
{
    /// <summary>
    /// Derives from ALNOVIAKasiarz and adds IDisposable. Most public operations return a bool and
    /// leave the detailed outcome in LastError and DataReceivedError, so callers should read those
    /// after a false result.
    /// </summary>
    public class PlugIn : ALNOVIAKasiarz, IDisposable
    {
        
        /// <summary>
        /// Set once by Dispose(bool). Disposal does not touch the static port, so PortClose remains
        /// the only way shown here to close the connection.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Calls the protected overload first and then suppresses finalization, so ~PlugIn does not
        /// run for an object that was already disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed guard turns repeated calls into no-ops. The disposing argument is not read,
        /// so both the explicit path and the finalizer path do the same thing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                
                this.disposed = true;
            }
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~PlugIn()
        {
            Dispose(true);
        }

        /// <summary>
        /// A property defined variable.
        /// It is used for storing a message from the fiscal printer.
        /// </summary>
        public string DataReceived
        {
            get
            {
                return _dataReceived;
            }
            set
            {
                _dataReceived = value;
            }
        }

        /// <summary>
        /// Backing field for DataReceived, and also public itself. It stays null until Read first
        /// returns a reply that is long enough, and it then keeps the last such reply.
        /// </summary>
        public string _dataReceived = null;
        /// <summary>
        /// Null until the first PortOpen call. IsOpen and PortClose check for null. Send and
        /// SendAscii instead catch the exception a null port raises and report it as a write
        /// failure.
        /// </summary>
        public static System.IO.Ports.SerialPort port;

        /// <summary>
        /// Holds human-readable text for the last failure. It is filled by Blad from a status code,
        /// or by the port methods with exception text. Blad(0) returns early and leaves this text
        /// alone, so after a later success it can still hold an old message; check LastError first.
        /// </summary>
        public string DataReceivedError
        {
            get
            {
                return _dataReceivedError;
            }
            set
            {
                _dataReceivedError = value;
            }
        }
        #region [ Metody Pomocnicze ]
        /// <summary>
        /// Starts empty rather than null, so callers can concatenate or display it before any error
        /// has occurred.
        /// </summary>
        private string _dataReceivedError = string.Empty;
        /// <summary>
        /// Last status: 0 means success. Positive values are the printer's own numbers parsed by
        /// Odczyt. The local codes are -999 (no reply or write failure), -998 (reply that cannot be
        /// parsed) and -997 (exception while opening the port or in Send).
        /// </summary>
        private int errorID = 0;
        /// <summary>
        /// Grows with every frame sent by SendAscii (prefixed "&lt;- ") and every reply read by
        /// Odczyt (prefixed "-&gt; "). It is never trimmed for the lifetime of the instance.
        /// </summary>
        private string strLog = "";
        /// <summary>
        /// Zmienna przechowujaca informacje o logowaniu na drukarce
        /// </summary>
        public string StrLog { get { return strLog; } }
        /// <summary>
        /// Terminal code written at the start of every ending payload. The TransactionEnd methods
        /// replace an empty value with "001" and store it back, so the default then persists for
        /// later calls.
        /// </summary>
        string nrTerm = "";

        /// <summary>
        /// Polskie znaki w tablicy caracter
        /// </summary>
        private char[] charAscii = new char[] { 'e', 'o', 'a', 's', 'l', 'z', 'x', 'c', 'n', 'E', 'O', 'A', 'S', 'L', 'Z', 'X', 'C', 'N' };

        /// <summary>
        /// Polskie znaki w tablicy Mazowia
        /// </summary>
        private byte[] charMazovia = new byte[] { 145, 162, 134, 158, 146, 167, 166, 141, 164, 144, 163, 143, 152, 156, 161, 160, 149, 165 };
        /// <summary>
        /// Polskie znaki w tablicy Utf8
        /// </summary>
        private char[] charUtf8 = new char[] { 'ę', 'ó', 'ą', 'ś', 'ł', 'ż', 'ź', 'ć', 'ń', 'Ę', 'Ó', 'Ą', 'Ś', 'Ł', 'Ż', 'Ź', 'Ć', 'Ń' };

        #endregion

        #region informacje o urządzeniu

        /// <summary>
        /// Nazwa sterownika
        /// </summary>
        public string Name { get { return "Innova InsProgDF1_FV_206"; } }

        /// <summary>
        /// Kod kasjera na drukarce
        /// </summary>
        public string NrTerm { set { nrTerm = value; } }

        /// <summary>
        /// Status ostatniej operacji; domyslnie 0
        /// </summary>
        public int LastError { get { return errorID; } }

        /// <summary>
        /// Pytanie, czy ma wyswietlic informacje o bledzie na formatce.
        /// </summary>
        public bool ShowErrorDialogBox { get; set; }

        #endregion

        #region operacje portu
        /// <summary>
        /// Otwieranie portu
        /// </summary>
        /// <param name="PortName"></param>
        /// <param name="BaudRate"></param>
        /// <param name="DataBits"></param>
        /// <param name="Parity"></param>
        /// <param name="StopBits"></param>
        /// <param name="Handshake"></param>
        /// <returns></returns>
        public bool PortOpen(string PortName, int BaudRate, int DataBits, Parity Parity, StopBits StopBits, Handshake Handshake)
        {
            // The port is static, so all PlugIn instances share one connection and only the first
            // call creates it. The port is opened below, together with the cancel byte and
            // LBSERM(3).
            if(port == null)
            {
                // The object is created once and then reused. PortClose closes it but keeps it,
                // which is why the open branch below sets the properties again.
                port = new SerialPort();
                port.PortName = PortName;
                port.BaudRate = BaudRate;
                port.Parity = Parity;
                port.DataBits = DataBits;
                port.StopBits = StopBits;
                port.Handshake = Handshake;
                // The 50 ms read timeout drives Read's loop. Each port.Read that finds no new byte
                // within 50 ms throws TimeoutException, and Read treats that as the end of a
                // reply.
                port.ReadTimeout = 50;
                port.WriteTimeout = 50;
                // The later assignment is the one that takes effect, so a write may block for up
                // to 5000 ms before throwing.
                port.WriteTimeout = 5000;
            }

            // A closed port reaches this point on the first call, or after PortClose, which keeps
            // the object. Settings are applied again because the caller may pass different ones.
            if (port.IsOpen == false)
                try
                {
                    // Cleared before the attempt, so a failure from an earlier call does not
                    // linger once the port opens.
                    errorID = 0;
                    port.PortName = PortName;
                    port.BaudRate = BaudRate;
                    port.Parity = Parity;
                    port.DataBits = DataBits;
                    port.StopBits = StopBits;
                    port.Handshake = Handshake;
                    port.ReadTimeout = 50;
                    port.WriteTimeout = 50;
                    port.WriteTimeout = 5000;

                    // Open throws if the port name does not exist or the port is already in use.
                    // That lands in the catch, which returns false with -997.
                    port.Open();
                    // Drops any bytes still queued for output before the first command is sent.
                    port.DiscardOutBuffer();

                    // The order is open, then the single raw byte from PrzerwanieRozkazu, then
                    // LBSERM(3), the first framed command, which waits for a reply. Neither result
                    // is checked, so PortOpen returns true even when the printer does not answer;
                    // only IsOpen-level success is reported.
                    PrzerwanieRozkazu();
                    LBSERM(3);

                    return true;
                }
                catch (Exception ex)
                {
                    // Records -997 with the message and stack trace but does not call Blad, so the
                    // text set here is what DataReceivedError keeps.
                    errorID = -997;
                    DataReceivedError = ex.Message + "\r\n" + ex.StackTrace;
                    return false;
                }
            else
                return true;

        }

        /// <summary>
        /// Zamkniecie portu, dostepny nie od rozkazu drukarki
        /// </summary>
        /// <returns></returns>
        public bool PortClose()
        {
            #region anulowanie rozkazu
            // anulowanie rozkazu
            try
            {
                // The interrupt byte is sent first so the printer is not left in the middle of a
                // command. Any failure here is swallowed, so closing is still attempted below.
                if (port != null)
                    if (port.IsOpen)
                    {
                        port.DiscardOutBuffer();
                        PrzerwanieRozkazu();
                    }

            }
            catch { }
            #endregion

            try
            {
                // Returns true when the port is null, already closed or closed successfully. It
                // returns false only if Close throws.
                if (port != null)
                    if (port.IsOpen)
                        port.Close();
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Metoda sprawdza czy port kasy jest otwarty
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // Safe to call before PortOpen: a port that was never created reports false
                // instead of throwing.
                if (port == null)
                    return false;
                else
                    return port.IsOpen;
            }
        }
        #endregion

        #region odczyt i zapis portu

        /// <summary>
        /// Wyczyszczenie bufora wyjsciowego i wyslanie rozkazu/ ramki.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SendAscii(string data)
        {
            try
            {
                // The logged text is the finished frame. TworzRamke has already applied the
                // Polish-letter mapping and the checksum before calling here.
                strLog += "<- " + data + "\r\n";
                port.DiscardOutBuffer();
                // Converts text to hex and back to bytes. StrToHex writes each character code as
                // at least two hex digits, and HexToBytes turns pairs back into bytes: "P#"
                // becomes "5023" and then {0x50, 0x23}. A character above 0xFF produces more than
                // two digits and shifts the pairing. If the total is odd, HexToBytes returns null,
                // Write throws and the catch below runs.
                data = StrToHex(data);
                byte[] bytes = HexToBytes(data);
                port.Write(bytes, 0, bytes.Length);
                return true;
            }
            catch (Exception ex)
            {
                // Uses -999, the same code as "no reply". Blad(-999) then sets its own no-reply
                // message, so that message is what DataReceivedError holds afterwards.
                errorID = -999;
                DataReceivedError = "999 -Port.Write: " + ex.ToString();
                Blad(-999);
                return false;
            }
        }

        /// <summary>
        /// Wyczyszczenie bufora wyjsciowego i wyslanie rozkazu/ ramki. W formacie HEX.
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public bool Send(string hex)
        {
            try
            {
                // Takes hex digits directly and writes them with no frame, checksum or log entry.
                // It is used for the single-byte commands "10", "05", "07" and "18".
                port.DiscardOutBuffer();
                byte[] bytes = HexToBytes(hex);
                port.Write(bytes, 0, bytes.Length);
                return true;
            }
            catch (Exception ex)
            {
                // Records -997 without calling Blad, so the exception text remains in
                // DataReceivedError.
                errorID = -997;
                DataReceivedError = "Port.Write: " + ex.ToString();
                return false;
            }
        }


        /// <summary>
        /// Odczyt z bufora odczytu portu COMx
        /// </summary>
        /// <param name="czasNasluchiwania">Czas nasluchiwania w ms</param>
        /// <param name="HexOutput">true -> GetHex | false -> GetAscii</param>
        /// <param name="minZnakow">Liczba znakow na transmisje</param>
        /// <returns>Zwraca dane przesłane przez drukarkę  - w przypadku niepowodzenia zwraca pusty string</returns>
        private string Read(int czasNasluchiwania, bool HexOutput)
        {
            // Shorthand that requires at least 5 received characters before a reply is accepted.
            return Read(czasNasluchiwania, HexOutput, 5);
        }

        private string Read(int czasNasluchiwania, bool HexOutput, int minZnakow)
        {
            // With 160 passes and the 50 ms read timeout set in PortOpen, silence on an open port
            // ends the loop after roughly 160 × 50 ms = 8 seconds. A closed port also sleeps 50 ms
            // per pass.
            czasNasluchiwania = 160;
            string outputText = "";

            // wymagany bufor textowy...
            // na końcu w tym buforze ma być odczyt.
            for (int i = 0; i < czasNasluchiwania; i++)
            {
                if (port.IsOpen)
                {
                    // One slot larger than the read count, so the array is never filled
                    // completely.
                    byte[] inputBuffer = new byte[port.ReadBufferSize + 1];
                    try
                    {
                        if (!port.IsOpen)
                            port.Open();
                        // Returns whatever bytes are waiting, which may be only part of a reply.
                        // Pieces are appended to outputText across passes until a timeout shows
                        // the line has gone quiet.
                        int actualNrReadBytes = port.Read(inputBuffer, 0, port.ReadBufferSize);
                        // odczyt bufora input do bufora output...
                        if (HexOutput)
                        {
                            // Hex mode writes each byte as two uppercase digits, so minZnakow
                            // counts hex digits here rather than bytes.
                            for (int k = 0; k < actualNrReadBytes; k++)
                            {
                                outputText += string.Format("{0:X2}", (int)inputBuffer[k]);
                            }
                        }
                        else
                        {
                            // Encoding.ASCII turns every byte above 127 into '?', so Mazovia-coded
                            // letters in a reply do not come back as the original characters.
                            outputText += System.Text.Encoding.ASCII.GetString(inputBuffer, 0, actualNrReadBytes);
                        }

                    }
                    catch (TimeoutException)
                    {
                        // A timeout counts as the end of the reply only once enough characters
                        // have arrived. Example with minZnakow 5: three bytes followed by 50 ms of
                        // silence are discarded, and listening continues for a longer answer.
                        if (outputText.Length >= minZnakow)
                        {
                            try
                            {
                                // Characters with code 0x11 at the end are removed before the
                                // reply is stored and returned.
                                outputText = outputText.TrimEnd((char)0x11);
                               
                                // DataReceived changes only here, so it always holds the last
                                // reply that was accepted.
                                DataReceived = outputText;
                                return outputText;

                            }
                            catch { }
                        }
                        else
                        {
                            // A short fragment is thrown away rather than kept, so a later reply
                            // starts from an empty buffer.
                            outputText = "";
                        }
                    }
                }
                else
                {
                    TimeSpan waitTime = new TimeSpan(0, 0, 0, 0, 50);
                    System.Threading.Thread.Sleep(waitTime);
                }
            }
            // An empty string is how callers detect that no reply arrived; Odczyt turns it into
            // -999.
            return string.Empty;
        }


        /// <summary>
        /// Odczyt portu z domyślną konwersją na ASCII lub HEX
        /// </summary>
        /// <param name="czasNasluchiwania">Czas nasluchiwania w ms</param>
        /// <returns></returns>
        public string Read(int czasNasluchiwania)
        {
            // Decodes as ASCII and requires at least 5 characters, which is the form Odczyt uses
            // for framed replies.
            return Read(czasNasluchiwania, false);
        }

        #endregion

        #region [ TworzRamke ]

        /// <summary>
        /// Shorthand with no payload and no register or cashier fields.
        /// </summary>
        private bool TworzRamke(string[] Ps, string komenda, bool check)
        {
            return TworzRamke(Ps, komenda, "", "", "", check);
        }
        /// <summary>
        /// Builds and sends one framed command without reading the reply. Example: LBSERM(3) passes
        /// Ps {"3"} and komenda "#e", which gives "3#e". The checksum 8A (worked in SumaKontrolna)
        /// is appended, and the frame sent is ESC "P3#e8A" ESC "\". The return value only says
        /// whether the write succeeded.
        /// </summary>
        private bool TworzRamke(string[] Ps, string komenda, string inne, string nr_kasy, string kasjer, bool check)
        {
            string str_ps = "";

            //tworzymy string zawierajacy paramerty, rozdziele srednikiem
            if (Ps != null)
                foreach (string s in Ps)
                    if (s != string.Empty && s != null)
                        str_ps = str_ps + s + ";";


            // If Ps has entries but all of them are null or empty, str_ps is still empty here and
            // Remove(-1) throws out of this method, so callers must pass at least one non-empty
            // parameter.
            if (Ps != null)
                if (Ps.Length > 0)
                    str_ps = str_ps.Remove(str_ps.Length - 1); //skasowanie ostatniego srednika, jezeli istnieja parametry

            // The command code follows the parameters with no separator, and the payload follows
            // the code directly: "0;1" + "$h" + "#123\r" gives "0;1$h#123\r".
            str_ps = str_ps + komenda + inne;
           
            // Both values are appended, each ended by a carriage return, only when both are
            // non-empty; if either is empty, neither is sent.
            if (nr_kasy != "" && kasjer != "")
                str_ps = str_ps + nr_kasy + '\r' + kasjer + '\r';

            //tworzenie znaków bez polskich czcionek
            str_ps = polishToMazowia(str_ps, str_ps.Length);

            //wylicz i dodaj do polecenia sume kontrolna
            if (check)
                str_ps = str_ps + SumaKontrolna(str_ps);

            //wyslij rozkaz
            string tmp = (char)27 + "P" + str_ps + (char)27 + "\\";
            return SendAscii(tmp);
        }
        /// <summary>
        /// Reads one reply, stores its status in errorID and returns it. It fills param1 with the
        /// semicolon fields and, when the reply contains '/', fills param2 with the slash fields.
        /// On no reply, or a reply that cannot be parsed, the arrays are left as they were passed
        /// in.
        /// </summary>
        private int Odczyt(ref string[] param1, ref string[] param2, bool check, int czasCzytania)
        {
            string dane = Read(czasCzytania);
            strLog += "-> " + dane + "\r\n";
            // Reset before parsing, so the returned value reflects this reply only.
            errorID = 0;
            if (dane == string.Empty || dane=="")
            {
                Blad(-999);
                return -999;
            }
            string[] s, p;
            // Splits on the same ESC P and ESC \ markers that TworzRamke puts around requests.
            // RemoveEmptyEntries drops the empty piece before the opening marker, so s[0] is the
            // frame content.
            s = dane.Split(new string[] { ((char)27).ToString() + "P", ((char)27).ToString() + "\\" }, StringSplitOptions.RemoveEmptyEntries);

            //Wynik nie podzielil rozkazu
            if (s.Length <= 0)
            {
                Blad(-998);
                return -998;
            }

            string dane2 = s[0];
            // The text before the first '$' or '#' is taken as the status number: content "12#…"
            // gives 12. With no such character, p has one element and the status becomes -998.
            p = dane2.Split(new char[] { '$', '#' });
            if (p.Length >= 2)
                if (int.TryParse(p[0].ToString(), out errorID))
                    errorID = int.Parse(p[0].ToString());
                else
                    errorID = -998;
            else
                errorID = -998;

            // Every nonzero status, including the local -998, goes to Blad so that
            // DataReceivedError gets a matching message.
            if (errorID != 0)
                Blad(errorID);

            try
            {
                if (check)
                    dane2 = dane2.Substring(3, dane2.Length - 5);
                else
                    dane2 = dane2.Substring(3, dane2.Length - 3);



                // A '/' separates the two lists. Example: "1;2/A/B/" gives x = 3, param1 {"1",
                // "2"}, and Substring(4, 8 - 3 - 2) = "A/B", so param2 is {"A", "B"}. The final
                // character, here the trailing '/', is left out of param2.
                int x = dane2.IndexOf('/');
                if (x == -1)
                {
                    param1 = (dane2.Split(';'));
                }
                else
                {
                    param1 = (dane2.Remove(x).Split(';'));
                    param2 = (dane2.Substring(x + 1, dane2.Length - x - 2).Split('/'));
                }
            }
            catch
            {

            }

            // Returns the parsed status even when field parsing failed, so a zero result does not
            // guarantee that param1 was filled.
            return errorID;

        }
        /// <summary>
        /// Convenience overloads that default to check false, a read time of 100 and a discarded
        /// second list. None of them validates a checksum at the end of the reply.
        /// </summary>
        private int Odczyt(ref string[] param1, ref string[] param2, bool check)
        {
            return Odczyt(ref param1, ref param2, check, 100);
        }
        private int Odczyt(ref string[] param1, bool check)
        {
            string[] param2 = null;
            return Odczyt(ref param1, ref param2, check, 100);
        }
        private int Odczyt(ref string[] param1)
        {
            string[] param2 = null;
            return Odczyt(ref param1, ref param2, false, 100);
        }
        private int Odczyt()
        {
            string[] param1 = null;
            string[] param2 = null;
            return Odczyt(ref param1, ref param2, false, 100);
        }

        #endregion 

        #region [ informacje o kasie fiskalnej ]

        /// <summary>
        /// Metoda służaca do zapytania o status mechaniki. Czy się otworzyła. Czy zabrakło prądu. Itp.
        /// </summary>
        /// <param name="wynik">O tym informuje nas drukarka</param>
        /// <returns>Zwraca true jeżeli otrzymano poprawny status kasy</returns>
        public bool SprawdzStatusMechanizmu(ref string wynik)
        {
            // Writes the raw byte with no frame, so the answer is a single status character rather
            // than an ESC P frame. The one-character minimum passed to Read lets that answer
            // through.
            if (!Send("10")) return false;

            // odczyt oczekiwany jednego bajtu, dlatego szybki odczyt
            string odp = this.Read(5, false, 1);

            if (odp.Length == 0)
            {
                wynik = "Brak odpowiedzi drukarki fiskalnej";
                return false;
            }

            // Only the first character is examined; any further characters in the reply are
            // ignored.
            char stat = odp[0];
            // The accepted range 'p'..'w' (0x70..0x77) differs only in its low three bits, which
            // BitArray exposes as ba[0]..ba[2]. Example: 'r' = 0x72 sets only bit 1, which gives
            // "Brak Papieru…" with no On-Line line and no mechanism error. A character outside the
            // range leaves wynik unchanged, but the method still returns true.
            if (stat >= 'p' && stat <= 'w')
            // https://www.tablicaznakow.pl/ascii-2/
            {
                // BitArray built from a byte puts the least significant bit at index 0.
                BitArray ba = CharToBit(stat);
                wynik = ba[2] ? "On-Line\r\n" : "";
                wynik = wynik + (ba[1] ? "Brak Papieru / rozladowany akumulator\r\n" : "Jest papier\r\n");
                wynik = wynik + (ba[0] ? "Błąd mechanizmu/ sterownika." : "\r\nBrak błędu mechanizmu i sterownika");
            }
            return true;
        }

        /// <summary>
        /// Metoda służaca do zapytania o status drukarki. Czy poprawne zakończenie. Czy tryb szkolniony. Itp.
        /// </summary>
        /// <param name="status">O tym informuje nas drukarka</param>
        /// <returns>Zwraca true jeżeli otrzymano poprawny status drukarki</returns>
        public bool SprawdzStatusDrukarki(ref string status)
        {
            // Same single-byte exchange as SprawdzStatusMechanizmu, with a different request byte.
            if (!Send("05")) return false;
            //http://www.ascii-code.com/
            // odczyt oczekiwany jednego bajtu, dlatego szybki odczyt
            string odp = this.Read(5, false, 1);
            // Local text only; the caller's status is assigned only inside the range branch and
            // otherwise keeps its previous value.
            string wynik;
            if (odp.Length == 0)
            {
                wynik = "Brak odpowiedzi drukarki fiskalnej";
                return false;
            }

            char stat = odp[0];
            // '`'..'o' covers 0x60..0x6F, whose low four bits are read as flags. Example: 'm' =
            // 0x6D sets bits 0, 2 and 3, which means fiscal mode, last command correct, not in a
            // transaction, and last transaction finalized correctly.
            if (stat >= '`' && stat <= 'o')
            {
                // https://www.tablicaznakow.pl/ascii-table/#p
                BitArray ba = CharToBit(stat);
                wynik = ba[3] == true ? "Drukarka jest w trybie fiskalnym\r\n" : "Drukarka jest w trybie szkoleniowym\r\n";
                wynik += (ba[2] ? "Ostatni rozkaz został wykonany poprawnie\r\n" : "Ostatni rozkaz został wykonany nie poprawnie\r\n");
                wynik += (ba[1] ? "Drukarka jest w trybie transakcji\r\n" : "Drukarka nie jest w trybie transakcji\r\n");
                wynik += (ba[0] ? "Ostatnia transakcja została sfinalizowana poprawnie." : "Ostatnia transakcja nie została sfinalizowana poprawnie.");
                status = wynik;

            }
            return true;
        }

        /// <summary>
        /// Metoda służąca do odczytu stawek PTU.
        /// </summary>
        /// <returns>Zwraca tablicę stringów</returns>
        public string[] GetPTU()
        {
            return null;
        }

        #endregion

        #region [ krok 1 ]
        /// <summary>
        /// Metoda do odczytania nagłówka wydruku
        /// </summary>
        /// <param name="naglowek">Referencja; Odczytajny nagłowek</param>
        /// <param name="wynik">Referencja; Odczytany kod błędu</param>
        /// <returns>Wartość true, jeżeli odczyt się udał. Wartość false, jeżeli odczyt się nie udał.</returns>
        public bool OdczytNaglowka(ref string naglowek, ref int wynik)
        {
            // Sent with a checksum and read with check true, so Odczyt strips the reply's last two
            // characters as the checksum before splitting.
            TworzRamke(null, "#u", true);
            string[] param1, param2;
            param1 = null;
            param2 = null;
            // Uses a read time of 50 instead of the usual 100.
            int result = Odczyt(ref param1, ref param2, true, 50);
            if (param1 != null && param1.Length > 0)
                naglowek = param1[0];
            // The status is reported only through wynik; the return value is true in every case.
            wynik = result;
            return true;

        }

        /// <summary>
        /// Metoda do ustawiania nagłówka wydruku.
        /// </summary>
        /// <param name="naglowek"></param>
        /// <param name="wynik"></param>
        /// <returns></returns>
        public bool ProgramowanieNaglowka(string naglowek, string nrkasy, string kasjer, ref int wynik)
        {
            // Sets the display level with the same value PortOpen uses, before the header frame is
            // sent.
            LBSERM(3);

            string[] Ps = new string[1] { "0" };
            string NAGLOWEK_PROG = naglowek;
            // 'ÿ' (code 255) goes after the header text. The register number and cashier are then
            // appended with no separator, and either one is left out when empty.
            NAGLOWEK_PROG = NAGLOWEK_PROG + 'ÿ'; 
            if (nrkasy != "")  
                NAGLOWEK_PROG = NAGLOWEK_PROG + nrkasy;
            if (kasjer != "")
                NAGLOWEK_PROG = NAGLOWEK_PROG + kasjer;

            // The header travels as the payload after "$f", behind the single parameter "0", and
            // the frame carries a checksum.
            TworzRamke(Ps, "$f", NAGLOWEK_PROG, "", "", true);
            string[] param1, param2;
            param1 = null;
            param2 = null;
           
            // The reply is read without checksum stripping, and its status goes only to wynik; the
            // method itself returns true in every case.
            wynik = Odczyt(ref param1, ref param2, false);
            
            return true;
        }

        #endregion

        #region [ krok 2 ]

        /// <summary>
        /// Poziom niepublicznych informacji wyswietlanych na wyświetlaczu.
        /// </summary>
        /// <param name="Pss">0,1,2 lub 3</param>
        /// <returns></returns>
        private bool LBSERM(int Pss)
        {
            // Sends "#e" with one parameter. It returns false when the write fails or no reply
            // arrives (-999). Any other status, including a printer error, counts as success here,
            // although Odczyt has already passed that error to Blad.
            int wynik = 0;
            string[] Ps = new string[1] { Pss.ToString() };
            bool ret = TworzRamke(Ps, "#e", true);
            string[] param1, param2;
            param1 = null;
            param2 = null;
            if (ret)
            {
                wynik = Odczyt(ref param1, ref param2, false);
                if (wynik == -999) // brak drukarki
                {
                    ret = true;
                    Blad(LastError);
                    return false;
                }
                else
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Wysuwanie papieru
        /// </summary>
        /// <param name="Pn">liniowość wysuwu: dwie wartości - 0 - zaprogramowane linie podawania papieru/ 255 - ciągłe wysuwanie papieru do zaprogramowanej</param>
        public bool WysuwPapieru(byte Pn)
        {
            // The byte travels as its decimal text, so 255 is sent as "255".
            string[] Ps = new string[1] { Pn.ToString() };
            bool ret = TworzRamke(Ps, "#l", true);
            string[] param1 = null;
            
            if (ret)
            {
                // The reply is read but its status is not used for the result: true means only
                // that the frame was written.
                Odczyt(ref param1);
                return true;
            }
            return false;
        }

        #endregion

        #region [ krok 3 ]

        /// <summary>
        /// Metoda pobiera od drukarki aktualną datę i czas
        /// </summary>
        /// <returns></returns>
        public DateTime GetDateTime()
        {
            try
            {
                string[] param1, Ps;

                // Asks with "#c" and a single "0" parameter.
                Ps = new string[1] { "0" };
                bool ret = TworzRamke(Ps, "#c", true);
                param1 = null;
                string[] param2 = null;
                if (ret)
                {
                    int wynik = Odczyt(ref param1, ref param2, false);
                    // Needs exactly six fields in the order year, month, day, hour, minute,
                    // second; a first field of n gives year 2000 + n. When no reply arrives,
                    // Odczyt returns before touching param1, so param1.Length throws on null and
                    // the catch returns the local clock.
                    if (param1.Length == 6)
                    {
                        return new DateTime(2000 + int.Parse(param1[0]), 
                            int.Parse(param1[1]), 
                            int.Parse(param1[2]),
                            int.Parse(param1[3]), 
                            int.Parse(param1[4]), 
                            int.Parse(param1[5]));
                    }   
                }
                // Any other field count falls back to the local clock, so the returned value alone
                // does not show whether the printer answered.
                return DateTime.Now;
            }
            catch (Exception ex)
            {
                // Only the text is stored; errorID keeps whatever Odczyt set.
                _dataReceivedError = ex.ToString();
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Metoda służąca do ustawienia daty, czasu w drukarce.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="kasjer"></param>
        /// <param name="nrkasy"></param>
        /// <returns></returns>
        public bool ZmienGodzine(DateTime date, string kasjer, string nrkasy)
        {
            // "yy" gives a two-digit year, while the other fields are unpadded numbers, so 5 is
            // sent as "5" and not "05".
            string[] param = new string[6] {
                date.ToString("yy"),
                date.Month.ToString(),
                date.Day.ToString(),
                date.Hour.ToString(),
                date.Minute.ToString(),
                date.Second.ToString()};

            TworzRamke(param, "$c", true);
            string[] param1, param2;
            param1 = null;
            param2 = null;

            int wynik = Odczyt(ref param1, ref param2, false);
            // Blad is called for every status. For 0 it only resets errorID, so LastError always
            // matches this reply.
            Blad(wynik);
            if (wynik == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Wyzwolenie sygnału dźwiękowego.
        /// </summary>
        /// <returns></returns>
        public bool SygnalDzwiekowy()
        {
            // Raw byte, no frame and no reply read; true means only that the write succeeded.
            if (!Send("07"))
                return false;
            return true;
        }
        /// <summary>
        /// Przerwanie wykonywania rozkazu.
        /// </summary>
        /// <returns></returns>
        public bool PrzerwanieRozkazu()
        {
            // Raw byte with no reply read. PortOpen, PortClose and TransactionCancel send it in
            // addition to any public caller.
            if (!Send("18"))
                return false;
            return true;
        }
        #endregion

        #region [ krok 3.5 ] informacja kasowe

        /// <summary>
        /// Informacje o przebiegu sprzedaży.
        /// </summary>
        public bool InformacjeKasowe(ref DateTime dtGodz, ref int nrParagonu, ref int nrFaktury, ref string nrUnikatowy)
        {
            // A result of -2 means the reply had fewer than five slash fields, so the query is
            // repeated once and the second outcome is returned. Only nrParagonu is filled by this
            // path.
            bool test = InformacjeKasowe2(ref dtGodz, ref nrParagonu);
            if (nrParagonu == -2)
                return InformacjeKasowe2(ref dtGodz, ref nrParagonu);
            return test;
        }
        /// <summary>
        /// Reports through nrParagonu: -1 means the frame could not be written, -2 means too few
        /// fields, and -3 means an exception. Any other value is the parsed number, or 0 if that
        /// field is not an integer.
        /// </summary>
        private bool InformacjeKasowe2(ref DateTime dtGodz, ref int nrParagonu)
        {
            try
            {
                int wynik = 0;
                string[] Ps = new string[1] { "0" };    // Ps1 = 0           
                bool ret = TworzRamke(Ps, "#s", true);
                string[] param1 = null;
                string[] param2 = null;
                if (ret)
                {
                    wynik = Odczyt(ref param1, ref param2, false);
                    if (wynik == -999) // brak drukarki
                    {
                        // On -999 it reads once more without resending, which gives a slow reply a
                        // second listening window.
                        wynik = Odczyt(ref param1, ref param2, false);
                    }

                    int tmp = 0;
                    if (param2 != null && param2.Length >= 5)
                    {
                        // A 16-field reply carries the number at index 6; any other length of five
                        // or more uses index 4.
                        if (param2.Length == 16)
                            int.TryParse(param2[6], out tmp);
                        else
                            int.TryParse(param2[4], out tmp);

                        nrParagonu = tmp;
                        return true;
                    }

                    nrParagonu = -2;
                    return false;
                }

                nrParagonu = -1;
                return false;
            }
            catch (Exception ex)
            {
                _dataReceivedError = ex.ToString();
                nrParagonu = -3;
                return false;
            }
        }
        #endregion

        #region [ krok 4 ] fiskalny wydruk paragonu
        /// <summary>
        /// Rozpoczecie wydruku
        /// </summary>
        /// <param name="nrSys"></param>
        /// <returns></returns>
        public bool TransactionStart(string nrSys)
        {

            // $h<s>{numer systemowy}'\r'
            if (nrSys != "")
            {
                // With a number, the parameters are "0;1" and the payload is '#', the number and a
                // carriage return: "123" produces "0;1$h#123\r" before the checksum. Without one,
                // only "0" is sent.
                nrSys = '#' + nrSys + '\r';
                string[] param1 = new string[2] { "0", "1" };
                TworzRamke(param1, "$h", nrSys, "", "", true);
            }
            else
            {
                string[] param2 = new string[1] { "0" };
                TworzRamke(param2, "$h", "","","", true);
            }

            string[] param0 = null;
            // Only a printer status of 0 counts as started.
            int wynik = Odczyt(ref param0);

            if (wynik == 0)
                return true;
            else
                return false;

        }

        public bool TransactionLine(byte line, string name, double quantity, string unit, char vat, decimal price, decimal gross, TypRabatu typ, decimal discount)
        {
            string[] param1, param2;
            string str_data;

            // tworzenie string'a opisu w drukarce

            if (typ == KWKasiarzPlugin.TypRabatu.imBrak || discount == 0)
                param1 = new string[] { line.ToString(), "0" };
            else
                if (typ == KWKasiarzPlugin.TypRabatu.imKwotowo)
                    param1 = new string[] { line.ToString(), "1" };
                else 
                    param1 = new string[] { line.ToString(), "2" };

            // Names longer than 40 characters are cut to their first 40.
            if (name.Length > 40)
                name = name.Remove(40);

            // Layout: name CR quantity+unit CR vat/price/gross/. Commas are replaced by dots, so a
            // comma-decimal culture still sends dots. Example: "Chleb", 1.5, "szt", 'A', 3.20,
            // 4.80 gives "Chleb\r1.5szt\rA/3.20/4.80/".
            str_data = name + (char)13 + quantity.ToString().Replace(',', '.') + unit + (char)13 + vat + "/" + price.ToString("F2").Replace(',', '.') + "/" + gross.ToString("F2").Replace(',', '.') + "/";
            // Amount discounts keep two decimals, while percentage discounts are rounded by "F0"
            // to a whole number. Other types add no field even when the discount is nonzero.
            if (discount != 0)
            {
                if(typ == TypRabatu.imKwotowo)
                    str_data = str_data + discount.ToString("F2").Replace(',', '.') + "/";
                else if (typ == TypRabatu.imProcentowo)
                    str_data = str_data + discount.ToString("F0") + "/";
            }
            
            TworzRamke(param1, "$l", str_data, "", "", true);
            param2 = null;
            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        public bool TransactionLineRabat(char vat, string name, decimal total, TypRabatu typ, decimal discount)
        {
            // Maps letters 'A'..'F' to 0..5; any other character, lowercase included, becomes 6.
            byte vatt;
            if (vat == 'A')
                vatt = 0;
            else if (vat == 'B')
                vatt = 1;
            else if (vat == 'C')
                vatt = 2;
            else if (vat == 'D')
                vatt = 3;
            else if (vat == 'E')
                vatt = 4;
            else if (vat == 'F')
                vatt = 5;
            else
                vatt = 6;

            string[] param1;
            // Amount discounts use "3" as the second parameter; every other type uses "1".
            if (typ == TypRabatu.imKwotowo)
                param1 = new string[] { vatt.ToString(), "3" };
            else
                param1 = new string[] { vatt.ToString(), "1" };

            if (name.Length > 20)
                name = name.Remove(20);

            // Payload is total/discount/, with the discount in two decimals for amounts or as a
            // whole number otherwise.
            string text_line3 = total.ToString("F2").Replace(',', '.') + "/";
            if (typ == TypRabatu.imKwotowo)
                text_line3 = text_line3 + discount.ToString("F2").Replace(',', '.') + "/";
            else
                text_line3 = text_line3 + discount.ToString("F0") + "/";
            TworzRamke(param1, "$L", text_line3, "", "", true);
            string[] param2 = null;

            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        // rejestracja: opakowań, karty PHU, opłaty
        public bool TransactionExtraLine(byte typ, string opis)
        {
            // 1. Opakowania -> 20
            // 2. Karta PHU -> 22
            // 3. Opłaty -> 21
            string kod = typ == 2 ? "22" : (typ == 3 ? "21" : "20");
            // The selector chooses the first parameter: 2 → "22", 3 → "21", anything else → "20".
            // The description follows as the payload, ended by a carriage return.
            string[] param1 = new string[2] { kod, "1" };
            TworzRamke(param1, "$z", opis + '\r',"","", true);
            string[] param2 = null;

            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        public bool TransactionEnd(decimal wplata, decimal total, string line1, string line2, string line3)
        {
            string[] param1;

            // Four parameters are used when at least one extra line is given; with all three lines
            // empty, only two are sent.
            if (line1 == "" && line2 == "" && line3 == "") param1 = new string[2] { "1", "0" }; // bez dodatkowych linii, z duozia czesania
            else param1 = new string[4] { "1", "0", "3", "0" };     // z dodatkowymi liniami i z duzą czcionka

            if (this.nrTerm == "") this.nrTerm = "001";
            string tmp;
            // With all three lines empty, only the terminal code is sent. Otherwise all three
            // lines are sent, including any empty ones, each ended by a carriage return.
            if (line1 == "" && line2 == "" & line3 == "")
                tmp = this.nrTerm + (char)13;
            else
                tmp = this.nrTerm + (char)13 + line1 + (char)13 + line2 + (char)13 + line3 + (char)13;

            // Example: terminal "001", no extra lines, payment 50, total 42.30 gives
            // "001\r50.00/42.30/".
            tmp = tmp + wplata.ToString("F2").Replace(',', '.') + "/" + total.ToString("F2").Replace(',', '.') + "/";

            TworzRamke(param1, "$e", tmp, "", "", true);
            string[] param2 = null;

            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }
        public bool TransactionEnd(decimal gotowka, decimal karta, decimal przelew, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {
            //wypłacona gotówka w formie "0.00"
            //1 - pełny wydruk na końcu paragonu (rabaty, cała zawartość), 0 - skrócony wydruk
            //3 - pełny wydruk fiskalny na końcu paragonu (z podsumowaniem form płatności), 2 - skrócony wydruk fiskalny
            //1/0 - gotówkowa płatność, 1 - za fakturę, 0 - bez faktury
            //1/0 - karta płatnicza, 1 - za fakturę, 0 - bez faktury
            //1/0 - zapłata czekiem, 1 - za fakturę, 0 - bez faktury
            //1/0 - płatność kredytem, 1 - za fakturę, 0 - bez faktury
            //1/0 - płatność inna 1, 1 - za fakturę, 0 - bez faktury
            //1/0 - płatność inna 2, 1 - za fakturę, 0 - bez faktury
            //1/0 - płatność inna 3, 1 - za fakturę, 0 - bez faktury

            byte wyplata = 0;
            // These eleven values become the "$x" parameters. Only the cash and card flags depend
            // on the arguments, set when the amount is above zero; the last flag is always 1.
            byte skrocony = 0;
            byte wydrukFiskalny = 0;
            byte opcjaDodatkowa = 0;
            byte plaGotowka = 0;
            if (gotowka > 0)
                plaGotowka = 1;
            byte plaKarta = 0;
            if (karta > 0)
                plaKarta = 1;
            byte plaCzek = 0;
            byte plaKredyt = 0;
            byte plaInna1 = 0;
            byte plaInna2 = 0;
            byte plaInna3 = 1;

            if (this.nrTerm == "") this.nrTerm = "001";

            string cus = "";
            // The label " przelew" is added whenever przelew is above zero, whatever the card
            // amount.
            if (karta == 0 && przelew > 0) cus = " przelew";
            if (karta > 0 && przelew > 0) cus = " przelew";

            string tmp;
            string[] param1 = new string[11] { wyplata.ToString(), skrocony.ToString(), wydrukFiskalny.ToString(), opcjaDodatkowa.ToString(), plaGotowka.ToString(), plaKarta.ToString(), plaCzek.ToString(), plaKredyt.ToString(), plaInna1.ToString(), plaInna2.ToString(), plaInna3.ToString() };

            // Layout: terminal, three lines, two single-space fields, the label, two more
            // single-space fields (each ended by CR), then
            // total/0.00/cash/card+transfer/0.00/0.00/0.00/0.00/change/. Example: cash 50, total
            // 42.30 gives change 7.70; a payment below the total sends a negative change.
            tmp = nrTerm + (char)13 + line1 + (char)13 + line2 + (char)13 + line3 + (char)13 + " " + (char)13 + " " + (char)13 + cus + (char)13 + " " + (char)13 + " " + (char)13 + total.ToString("F2").Replace(',', '.') + "/0.00/" + gotowka.ToString("F2").Replace(',', '.') + "/" + (karta + przelew).ToString("F2").Replace(',', '.') + "/0.00/0.00/0.00/0.00/" + (gotowka + karta + przelew - total).ToString("F2").Replace(',', '.') + "/";

            TworzRamke(param1, "$x", tmp, "", "", true);
            string[] param2 = null;

            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sums the amounts by type: cash, card, and everything else as the third amount for the
        /// "$x" ending. The platnosc array must be at least as long as kwota, or indexing throws.
        /// </summary>
        public bool TransactionEnd(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {
            decimal sp_razem = 0;
            decimal sp_gotowka = 0;
            decimal sp_karta = 0;
            decimal sp_inneOd = 0;
            for (int i = 0; i < kwota.Length; i++)
            {
                if (platnosc[i] == TypPlatnosci.ipGotowka)
                    sp_gotowka = sp_gotowka + kwota[i];
                else if (platnosc[i] == TypPlatnosci.ipKarta)
                    sp_karta = sp_karta + kwota[i];
                else
                    sp_inneOd = sp_inneOd + kwota[i];
                
                sp_razem = sp_razem + kwota[i];
            }

            return TransactionEnd(sp_gotowka, sp_karta, sp_inneOd, total, typ, discount, line1, line2, line3);
        }

        public bool TransactionCancel()
        {
            // Sends "$e" with one parameter and no payload. It reads the reply without using its
            // status, then sends the raw interrupt byte, and it returns true in every case.
            string[] param2 = new string[1] { "0" };
            TworzRamke(param2, "$e", "","","", true);
            string[] param1 = null;
            Odczyt(ref param1);

            Send("18");

            return true;
        }

        #endregion

        #region [ krok 5 ] Fiskalny wydruk faktury

        public bool TransactionStartF(string numer, string odbiorca1, string odbiorca2, string odbiorca3, string nip, DateTime termPlatnosci, string formaPlatnosci)
        {
            // // $h<s>0<s>NR_FAKTURY ('\r')ODBIORCA1 ('\r')ODBIORCA2 ('\r')ODBIORCA3 ('\r')NIP ('\r')
            // { FISKALIZACJA FAKTURY}

            string iloscedukcji = "0";
            string typfaktury = "2"; // 2 - faktura tworzona przez sklep, 1 - faktura na odwrót
            string drukslipdebit = "1";

            
            // Six fixed parameters, two of them taken from the locals above; only the payload
            // varies with the arguments.
            string[] param1 = new string[6] { "0", "0", "1", typfaktury ,iloscedukcji, drukslipdebit };

            // An empty tax number is replaced by 13 spaces, so its field still carries text.
            if (nip == "")
                nip = "             ";

            string str_data = "";
            // Five fields, each ended by a carriage return, in the order invoice number, three
            // recipient lines, tax number.
            str_data = str_data + numer + '\r' + odbiorca1 + '\r' + odbiorca2 + '\r' + odbiorca3 + '\r' + nip + '\r';
            TworzRamke(param1, "$h", str_data, "", "", true);
            string[] param2 = null;
            int wynik = this.Odczyt(ref param2);
            if (wynik == 0)
                return true;
            else
                return false;
        }

        public bool TransactionLineF(byte line, string name, double quantity, string unit, char vat, decimal price, decimal gross, TypRabatu typ, decimal discount)
        {
            // Invoice lines use the same "$l" frame as receipt lines.
            return TransactionLine(line, name, quantity, unit, vat, price, gross, typ, discount);
        }

        public bool TransactionEndF(decimal total)
        {
            string[] param1 = new string[2] { "1", "0" };

            if (this.nrTerm == "") this.nrTerm = "001";
            string tmp;
            tmp = this.nrTerm + (char)13;

            // Total is sent as both the payment and the total, so no change is computed: 42.30
            // gives "001\r42.30/42.30/".
            tmp = tmp + total.ToString("F2").Replace(',', '.') + "/" + total.ToString("F2").Replace(',', '.') + "/";

            TworzRamke(param1, "$e", tmp, "", "", true);
            string[] param2 = null;

            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Zakończenie wydruku faktury
        /// </summary>
        /// <param name="kwota"></param>
        /// <param name="platnosc"></param>
        /// <param name="opisPlatnosci"></param>
        /// <param name="total"></param>
        /// <param name="typ"></param>
        /// <param name="discount"></param>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="line3"></param>
        /// <param name="zaplacono"></param>
        /// <param name="nazwa_kupującego"></param>
        /// <param name="nazwa_sprzedającego"></param>
        /// <returns></returns>
        public bool TransactionEndF(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3, string zaplacono, string nazwa_kupującego, string nazwa_sprzedającego)
        {
            string wydrukFiskalny = "3";   // podsumowaniem dokumentu
            string plaGotowka = "1";
            string plaInna2 = "2";
            string plaInna3 = "2";

            // The nine parameters are fixed values; only the payload below varies with the
            // arguments.
            string[] param1 = new string[9] { "1", "0", wydrukFiskalny, "0", "0", "0", plaGotowka, plaInna2, plaInna3 };

            if (this.nrTerm == "") this.nrTerm = "001";
            // Empty lines become a single space, so every carriage-return-separated field carries
            // at least one character.
            if (line1 == "") { line1 = " "; }
            if (line2 == "") { line2 = " "; }
            if (line3 == "") { line3 = " "; }

            // The paid-amount text is cut to its first 29 characters.
            if (zaplacono.Length > 29)
                zaplacono=zaplacono.Remove(29);
            if (nazwa_kupującego=="") { nazwa_kupującego=" "; }
            if (nazwa_sprzedającego=="") { nazwa_sprzedającego=" "; }

            string tmp;
            // Layout: terminal, three lines and the paid text, each ended by a carriage return,
            // followed by total/total/.
            tmp = this.nrTerm + (char)13 + line1 + (char)13 + line2 + (char)13 + line3 + '\r' + zaplacono + (char)13 ;

            tmp = tmp + total.ToString("F2").Replace(',', '.') + "/" + total.ToString("F2").Replace(',', '.') + "/";

            TworzRamke(param1, "$e", tmp, "", "", true);
            string[] param2 = null;

            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        #endregion

        #region [ krok 6 ] raporty [ zmiana RS i wykonanie raportu na dany dzień ]

        public bool RaportDobowy(DateTime? dt)
        {
            // '#r00'CR      ... domyslny (wykonanie raportu za dzisiaj)
            // '#r1'RRMMDD'CR' ... raport na dany dzien

            if (dt != null)
                TworzRamke(new string[] { "1", dt.Value.ToString("yy"), dt.Value.ToString("MM"), dt.Value.ToString("dd") }, "#r", "", "", "", true);
            else
                TworzRamke(new string[] { "0", DateTime.Today.ToString("yy"), DateTime.Today.ToString("MM"), DateTime.Today.ToString("dd") }, "#r", "", "", "", true);

            string[] param1 = null;
            int wynik = this.Odczyt(ref param1);
            // Called for every status so that LastError matches this report even on success.
            Blad(wynik);
            if (wynik == 0)
                return true;
            else
                return false;

        }

        public bool RaportOkresowy(byte opcja, DateTime str, DateTime end, string nr_kasy, string kasjer)
        {
            // opcja - 0|1
            // ramka: PAR<bajt_len>OIIIIIIDDDDDDOOII'\r'
            // param = Pss string
            // Pss - zawiera dane wejściowe w zależności od wartości {opcja}
            // Format: [n...n{/n..n} ['/'{[0|1]}]]
            // '/' - znak podziału zakresu i opcji szczegółowej. n..n - zakres "od-do" dla wybranej opcji raportu:
            // n..n {/n..n} - od/do 
            /* opcja = '0' – raport zerujący z wydrukiem, od/do 
             * opcja = '1' – raport od/do, 
             * opcja = '2' – raport zerujący bez wydruku, od/do, 
             * opcja = '3' – raport PTU z wydrukiem, od/do, 
             * opcja = '4' – raport PTU bez wydruku, od/do, 
             * opcja = '5' – raport PTU z wydrukiem i z periodem dobowym, od/do, 
             * opcja = '6' – raport miesięczny z wydrukiem, od/do,
             * opcja = '7' – raport miesięczny bez wydruku od/do,
             * opcja = '8' – pełny raport zerujący z wydrukiem, od/do
             */


            TworzRamke(new string[] { str.ToString("yy"), str.Month.ToString(), str.Day.ToString(), end.ToString("yy"), end.Month.ToString(), end.Day.ToString(), opcja.ToString() }, "#o", "", nr_kasy, kasjer, true);

            string[] param1 = null;
            int wynik = this.Odczyt(ref param1);
            Blad(wynik);
            // Returns true whatever the printer answered; the outcome is available only through
            // LastError.
            return true;
        }

        public bool RaportOkresowy(byte opcja, int str, int end, string nr_kasy, string kasjer)
        {
            //param <b> - opcja wydruku raportu
            //param <s> {n...n} '/' {n...n} '/' - numery raportów dobowych, od/do

            TworzRamke(new string[] { opcja.ToString() }, "#o", str.ToString()+"/"+end.ToString()+"/", nr_kasy, kasjer, true);

            string[] param1 = null;
            int wynik = this.Odczyt(ref param1);
            Blad(wynik);
            return true;
        }

        /// <summary>
        /// Metoda wykonuje miesieczny raport finansowy bez zerowania
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        public bool RaportMiesieczny(DateTime month, string kasjer, string nr_kasy)
        {
            // 6 opcja wydruku raportu
            DateTime t1 = new DateTime(month.Year, month.Month, 1);
            // First day plus one month minus one day gives the last day of the month: a 30-day
            // month yields day 30, and February in a leap year yields 29.
            DateTime t2 = t1.AddMonths(1).AddDays(-1);

            // Passes option 6 and reorders the arguments to match RaportOkresowy's parameter
            // order.
            return RaportOkresowy(6, t1, t2, nr_kasy, kasjer);
        }

        public bool RaportMiesieczny2(DateTime month, string kasjer, string nr_kasy)
        {
            // 7 opcja wydruku raportu
            DateTime t1 = new DateTime(month.Year, month.Month, 1);
            DateTime t2 = t1.AddMonths(1).AddDays(-1);

            // Same range as RaportMiesieczny, with option 7.
            return RaportOkresowy(7, t1, t2, nr_kasy, kasjer);
        }

        public bool RaportZmianowy(string nazwaZmiany, string kasjer, string nr_kasy, bool czyZerujący)
        {
            string tmp;
            // Shift name is limited to 8 characters and cashier to 32.
            if (nazwaZmiany.Length > 8)
                nazwaZmiany = nazwaZmiany.Remove(8);
            if (kasjer.Length > 32)
                kasjer = kasjer.Remove(32);

            // "0" selects a zeroing report; any other request sends "23".
            if (czyZerujący)
                tmp = "0";
            else
                tmp = "23";

            // The cashier goes into TworzRamke's nr_kasy slot and the register number into its
            // kasjer slot, so the frame carries the cashier first. Both are dropped if either one
            // is empty.
            TworzRamke(new string[] { tmp }, "#k", nazwaZmiany + '\r', kasjer, nr_kasy, true);
            string[] param1 = null;
            int wynik = this.Odczyt(ref param1);
            Blad(wynik);
            if (wynik == 0)
                return true;
            else
                return false;
        }

        #endregion

        #region [ krok 7 ] wykonanie operacji lub zaprogramowanie parametrów
        /// <summary>
        /// Metoda służąca do zalogowania się pracownika na kasie  
        /// </summary>
        /// <param name="kasjer">Tekst długości 32</param>
        /// <param name="nr_kasy">Tekst długości 8</param>
        /// <returns></returns>
        public bool Loguj(string kasjer, string nr_kasy)
        {
            if (kasjer.Length > 32)
                kasjer = kasjer.Remove(31);
            if (nr_kasy.Length > 8)
                nr_kasy = nr_kasy.Remove(7);

            string[] param1 = new string[1] { "0" };
            // Cashier and register number travel as the payload after "#p", each ended by a
            // carriage return.
            string str_data = kasjer + '\r' + nr_kasy + '\r';
            TworzRamke(param1, "#p", str_data, "", "", true);
            string[] param2 = null;
            int wynik = this.Odczyt(ref param2);
            Blad(wynik);
            if (wynik == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Metoda służąca to wylogowania się sprzedawcy.
        /// </summary>
        /// <param name="kasjer">Tekst długości 32</param>
        /// <param name="nr_kasy">Tekst długości 8</param>
        /// <returns></returns>
        public bool Wyloguj(string kasjer, string nr_kasy)
        {
            if (kasjer.Length > 32)
                kasjer = kasjer.Remove(31);
            if (nr_kasy.Length > 8)
                nr_kasy = nr_kasy.Remove(7);


            string[] param1 = new string[1] { "0" };
            string str_data = kasjer + '\r' + nr_kasy + '\r';

            // Same payload as Loguj with "#q". Blad is not called directly, but Odczyt still
            // passes any nonzero status to it.
            TworzRamke(param1, "#q", str_data, "", "", true);
            string[] param2 = null;

            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Metoda służąca do otworzenia szufladki
        /// </summary>
        /// <returns></returns>
        public bool OtworzSzuflade()
        {
            string[] param1 = new string[1] { "1" };
            // Built with check false, so no checksum is appended, and the reply is read without
            // checksum stripping.
            TworzRamke(param1, "$d", false);
            string[] param2 = null;
            int wynik = this.Odczyt(ref param2);

            if (wynik == 0)
                return true;
            else
                return false;
        }

        #endregion

        #region [ statyczne - pomocnicze ]

        /// <summary>
        /// This method converts a HEX string to an array of bytes
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] HexToBytes(string hexString)
        {
            // Returns null for null input, an odd number of digits, or any pair that is not valid
            // hex, so callers see one failure value for all three cases.
            if (hexString == null)
            {
                return null;
            }

            int digitCount = hexString.Length;

            // Hexadecimal representation of a number is always even
            if (digitCount % 2 == 1)
            {
                return null;
            }

            // Two digits need one byte
            int byteCount = digitCount / 2;
            byte[] luteBytes = new byte[byteCount];

            try
            {
                for (int i = 0; i != byteCount; ++i)
                {
                    // Each pair of digits becomes one byte: "0510" gives {0x05, 0x10}.
                    luteBytes[i] = (byte)int.Parse(hexString.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return luteBytes;

        }

        public static string StrToHex(string asciiString)
        {
            string str = "";
            foreach (var ch in asciiString)
            {
                int tmp = (int)ch;
                // The code is printed to decimal text and parsed back, then written with at least
                // two lowercase hex digits. Codes above 0xFF give three or four digits.
                str = str + string.Format("{0:x2}", System.Convert.ToUInt32(tmp.ToString()));
            }
            return str;
        }

        public static BitArray CharToBit(char ch)
        {
            // The cast keeps only the low 8 bits of the character. BitArray puts the least
            // significant bit at index 0.
            byte[] b = new byte[] { (byte)ch };
            return new BitArray(b);
        }


        /// <summary>
        /// Metoda służąca do wyliczania sumy kontrolnej. Po przekonwertowaniu stringa do hex'a
        /// </summary>
        /// <param name="str"></param>
        /// <returns>Zwraca wyliczoną sume kontrolna, bez preambuły i postambuły</returns>
        private static string SumaKontrolna(string str)
        {
            // XORs 0xFF with every byte of the text. For "3#e": 0xFF ^ 0x33 = 0xCC, 0xCC ^ 0x23 =
            // 0xEF, 0xEF ^ 0x65 = 0x8A, giving "8A".
            string hex_str = StrToHex(str);
            int dl = hex_str.Length;
            int xor = 0xff;

            for (int i = 0; i < hex_str.Length; i += 2)
                xor = xor ^ int.Parse(hex_str.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);

            // "X" gives uppercase hex with no padding, so a single digit gets a leading zero to
            // keep the checksum two characters long.
            string tmp = xor.ToString("X");
            if (tmp.Length == 1)
                tmp = "0" + tmp;
            return tmp;
        }


        /// <summary>
        /// Metoda konwertowania polskich znaków z UTF8 do zestawu czcionek MAZOVIA
        /// </summary>
        /// <param name="utf8string"></param>
        /// <returns></returns>
        private string polishToMazowia(string utf8String, int len)
        {
            // TworzRamke passes the string's own length, so nothing is cut there; a shorter len
            // would truncate first.
            if (utf8String.Length > len)
                utf8String = utf8String.Remove(len);

            StringBuilder result = new StringBuilder(utf8String, len);

            // Replaces each character found in charUtf8 with charMazovia at the same index, cast
            // to a char. Characters not in the table are kept.
            for (int i = 0; i < utf8String.Length; ++i)
                for (int j = 0; j < charUtf8.Length; ++j)
                    if (utf8String[i] == charUtf8[j])
                        result[i] = (char)charMazovia[j];

            return result.ToString();
        }

        /// <summary>
        /// Konwertowanie z UTF8 na znaki ASCII
        /// </summary>
        /// <param name="utf8String"></param>
        /// <returns></returns>
        private string polishToAscii2(string utf8String, int len)
        {
            // Maps Polish letters to plain letters by index, then passes the result through
            // stringToAscii, which also applies the length limit.
            if (utf8String.Length > len)
                utf8String = utf8String.Remove(len);

            StringBuilder result = new StringBuilder(utf8String, len);

            for (int i = 0; i < utf8String.Length; ++i)
                for (int j = 0; j < charUtf8.Length; ++j)
                    if (utf8String[i] == charUtf8[j])
                        result[i] = charAscii[j];

            utf8String = stringToAscii(result.ToString(), len);
            return utf8String;
        }

        /// <summary>
        /// Konwertowanie z UTF8 na ASCII
        /// </summary>
        /// <param name="utf8String"></param>
        /// <returns></returns>
        protected string stringToAscii(string utf8String, int len)
        {
            System.Text.Encoding asciiEncoding = System.Text.Encoding.ASCII;
            System.Text.Encoding unicodeEncoding = System.Text.Encoding.UTF8;

            // Encoding.ASCII.GetBytes already turns every non-ASCII character into '?'. The UTF-8
            // to ASCII conversion that follows therefore only receives ASCII bytes and leaves them
            // as they are.
            byte[] unicodeBytes = asciiEncoding.GetBytes(utf8String);
            byte[] asciiBytes = System.Text.Encoding.Convert(unicodeEncoding, asciiEncoding, unicodeBytes);

            char[] asciiChars = new char[asciiEncoding.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
            asciiEncoding.GetChars(asciiBytes, 0, asciiBytes.Length, asciiChars, 0);
            string asciiString = new string(asciiChars);
            if (asciiString.Length > len)
                asciiString = asciiString.Remove(len);
            return asciiString;
        }

        /// <summary>
        /// Metoda służąca do prezentowania i interpretowania błędów z odebranej ramki
        /// </summary>
        /// <param name="nrBledu"></param>
        /// <returns></returns>
        private void Blad(int nrBledu)
        {
            // errorID is set before anything else, so LastError follows every call. For zero the
            // method returns before the switch and leaves DataReceivedError unchanged.
            errorID = nrBledu;
            if (nrBledu == 0)
                return;

            switch (nrBledu)
            {
                ///////////////////// BŁĘDY DLA METOD POMOCNICZYCH
                #region Błędy dla metod pomocniczych
                case -999:
                    { DataReceivedError = "Brak odpowiedzi drukarki fiskalnej. Sprawdz połączenie z drukarką.";  break; }
                // For these two codes the text already set by the calling port method is kept.
                case -998:
                case -997:
                    { break; }
                #endregion
                ///////////////////// BŁĘDY
                #region wszystkie błędy

                case 0:
                    { DataReceivedError = "OK"; break; }

                // Codes from 1 up are the printer's status numbers parsed by Odczyt. Each case
                // only sets DataReceivedError and changes nothing else.
                case 1:
                    { DataReceivedError = "1 -Nie zainicjalizowany zegar RTC"; break; }

                case 2:
                    { DataReceivedError = "2 -Błąd bajtu kontrolnego"; break; }

                case 3:
                    { DataReceivedError = "3 -Zła ilość parametrów"; break; }

                case 4:
                    { DataReceivedError = "4 -Błąd danych"; break; }

                case 5:
                    { DataReceivedError = "5 -Błąd wykonania (zapisu) do zegara RTC lub błąd odczytu zegara RTC"; break; }

                case 6:
                    { DataReceivedError = "6 -Błąd odczytu totalizerów,\r\n-Błąd operacji z pamięcią fiskalną,\r\n-Przekroczona liczba zmian stawek (30),\r\n-Przekroczona liczba zmian waluty ewidencyjnej (400)"; break; }

                case 7:
                    { DataReceivedError = "7 -Data wcześniejsza od daty ostatniego zapisu w pamięci fiskalnej\r\n(wykonanie raportu dobowego lub programowanie stawek PTU niemożliwe !)"; break; }

                case 8:
                    { DataReceivedError = "8 -Błąd operacji - niezerowe totalizery !"; break; }

                case 9:
                    { DataReceivedError = "9 -Błąd operacji I/O (np. nie usunięta zwora serwisowa)\r\n-Błąd operacji I/O (nie przesłana baza towarowa z aplikacji)"; break; }

                case 10:
                    { DataReceivedError = "10 -próba niedozwolonego ustawienia zegara w trybie fiskalnym:\r\n* więcej niż o jedną godzinę,\r\n* drugi raz od ostatniego raportu dobowego)"; break; }

                case 11:
                    { DataReceivedError = "11 -Błąd programowania stawek PTU (zła liczba stawek, lub niepoprawne\r\nwartości stawek)."; break; }

                case 12:
                    { DataReceivedError = "12 -Błędny nagłówek, zbyt długi lub pusty (zawiera np. same spacje).\r\n-Brak nagłówka przy programowaniu stawek PTU"; break; }

                case 13:
                    { DataReceivedError = "13 -Próba fiskalizacji urządzenia w trybie fiskalnym"; break; }

                case 15:
                    { DataReceivedError = "15 -Błędnie wprowadzone dane adresowe klienta"; break; }

                case 16:
                    { DataReceivedError = "16 -Błędna nazwa (pusta lub za długa)"; break; }

                case 17:
                    { DataReceivedError = "17 -Błędne oznaczenie ilości (puste lub za długie)"; break; }

                case 18:
                    { DataReceivedError = "18 -Błędne oznaczenie stawki PTU (lub brak), próba sprzedaży\r\nw stawce nieaktywnej lub próba sprzedaży towaru zablokowanego"; break; }

                case 19:
                    { DataReceivedError = "19 -Błąd wartości CENA (syntaktyka, zakres, brak lub zakończenie transakcji z\r\nrabatem/ narzutem przekraczającym sprzedaż minimalną/ maksymalną)"; break; }

                case 20:
                    { DataReceivedError = "20 -Błąd wartości BRUTTO lub RABAT (syntaktyka, zakres lub brak),\r\n-Błąd niespełnienia warunku ilość x cena = brutto\r\n-Przy rabacie kwotowym uwzględnienie rabatu nie może prowadzić do ujemnego\r\nwyniku, niespełnienie powyższego daje błąd #20"; break; }

                case 22:
                    { DataReceivedError = "22 -Błąd operacji STORNO (w wyniku wykonania tej operacji suma w danej grupie\r\npodatkowej wychodzi ujemna) lub błąd operacji z rabatem np. wartość towaru\r\npo uwzględnieniu rabatu wychodzi ujemna. Występuje również przy storno\r\nopakowania"; break; }

                case 23:
                    { DataReceivedError = "23 -zakończenie transakcji bez sprzedaży"; break; }

                case 24:
                    { DataReceivedError = "21 -Sekwencja odebrana przez drukarkę przy wyłączonym trybie transakcji lub\r\nprzy obrocie opakowaniami,"; break; }

                case 25:
                    { DataReceivedError = "25 -Błędny kod terminala/ kasjera (zła długość lub format) lub błędna treść\r\ndodatkowych linii"; break; }

                case 26:
                    { DataReceivedError = "26 -Błąd kwoty 'WPŁATA' (syntaktyka; jeżeli różnica WPŁATA-TOTAL <0 to napisy\r\n'gotówka', 'reszta' nie będą drukowane !), 'PRZYJĘCIE' przesłana w\r\nLBTRXEND nie jest zgodna z sumą wartości otrzymanych w sekwencjach\r\nLBDSPDEP\r\n-Błąd pola kwota_PLN w obsłudze form płatności"; break; }

                case 27:
                    { DataReceivedError = "27 -Błędna suma całkowita TOTAL lub błędna kwota RABAT"; break; }

                case 28:
                    { DataReceivedError = "28 -Przepełnienie totalizera (max. 99 999 999,99 dla jednej grupy\r\npodatkowej)"; break; }

                case 29:
                    { DataReceivedError = "29 -Żądanie zakończenia (pozytywnego !) trybu transakcji, w momencie kiedy\r\nnie został on jeszcze włączony"; break; }

                case 30:
                    { DataReceivedError = "30 -Błąd kwoty WPŁATA lub WYPŁATA (syntaktyka)"; break; }

                case 33:
                    { DataReceivedError = "33 -Błąd napisu <zmiana> lub <kasjer> lub <numer> lub <kaucja> (np. za długi\r\nlub zawierający błędne znaki)"; break; }

                case 34:
                    { DataReceivedError = "34 -Błąd jednej z kwot lub pozostałych napisów"; break; }

                case 35:
                    { DataReceivedError = "35 -Zerowy stan totalizerów"; break; }

                case 36:
                    { DataReceivedError = "36 -Już istnieje zapis o tej dacie"; break; }

                case 37:
                    { DataReceivedError = "37 -Operacja przerwana z klawiatury (przed rozpoczęciem drukowania)"; break; }

                case 38:
                    { DataReceivedError = "38 -Błąd nazwy"; break; }

                case 39:
                    { DataReceivedError = "39 -Błąd oznaczenia PTU"; break; }

                case 40:
                    { DataReceivedError = "40 -Brak nagłówka w pamięci RAM\r\n-Ten błąd pojawia się także w przypadku wystąpienia błędu blokującego tryb\r\nfiskalny"; break; }

                case 41:
                    { DataReceivedError = "41 -Błąd napisu <numer_kasy> (za długi lub zawierający błędne znaki)"; break; }

                case 42:
                    { DataReceivedError = "42 -Błąd napisu <numer_kasjera>"; break; }

                case 43:
                    { DataReceivedError = "43 -Błąd napisu <numer_par>"; break; }

                case 44:
                    { DataReceivedError = "44 -Błąd napisu <kontrahent>"; break; }

                case 45:
                    { DataReceivedError = "45 -Błąd napisu <terminal>"; break; }

                case 46:
                    { DataReceivedError = "46 -Błąd napisu <nazwa_karty>"; break; }

                case 47:
                    { DataReceivedError = "47 -Błąd napisu <numer_karty>"; break; }

                case 48:
                    { DataReceivedError = "48 -Błąd napisu <data_m>"; break; }

                case 49:
                    { DataReceivedError = "49 -Błąd napisu <data_r>"; break; }

                case 50:
                    { DataReceivedError = "50 -Błąd napisu <kod_autoryz>"; break; }

                case 51:
                    { DataReceivedError = "51 -Błąd wartości <kwota>"; break; }

                case 82:
                    { DataReceivedError = "82 -Przekroczona liczba programowania kodów autoryzacyjnych przez RS\r\n-Niedozwolony rozkaz w bieżącym stanie urządzenia\r\n-Minął czas pracy kasy, sprzedaż zablokowana"; break; }

                case 83:
                    { DataReceivedError = "83 -Zła wartość kaucji przesłanej w $z"; break; }

                case 84:
                    { DataReceivedError = "84 -Przekroczona liczba wysłanych napisów na wyświetlacz\r\n-Przekroczony limit wystawionych faktur VAT"; break; }

                case 85:
                    { DataReceivedError = "85 -Nie zaprogramowano stawek VAT"; break; }

                case 90:
                    { DataReceivedError = "90 -Operacja tylko z kaucjami - nie można wysłać towarów"; break; }

                case 91:
                    { DataReceivedError = "91 -Była wysłana forma płatności - nie można wysłać towarów\r\n-Błąd w zakończeniu transakcji związany z formami płatności"; break; }

                case 92:
                    { DataReceivedError = "92 -Przepełnienie bazy towarowej"; break; }

                case 93:
                    { DataReceivedError = "93 -Błąd anulowania formy płatności"; break; }

                case 94:
                    { DataReceivedError = "94 -Przekroczenie maksymalnej kwoty sprzedaży"; break; }

                case 95:
                    { DataReceivedError = "95 -Próba ponownego rozpoczęcia transakcji (drukarka w trybie transakcji)"; break; }

                case 96:
                    { DataReceivedError = "96 -Przekroczony limit czasu na wydruk paragonu (20 minut)"; break; }

                case 97:
                    { DataReceivedError = "97 -Blokada sprzedaży z powodu słabego akumulatora"; break; }

                case 98:
                    { DataReceivedError = "98 -Blokada sprzedaży z powodu założonej zwory serwisowej"; break; }

                case 99:
                    { DataReceivedError = "99 -Niedozwolony rozkaz w trakcie wystawiania faktury lub rozkaz związany z\r\nfakturą w trybie paragonu."; break; }

                case 110:
                    { DataReceivedError = "110 -Brak miejsca w pamięci podręcznej kopii elektronicznej"; break; }

                case 111:
                    { DataReceivedError = "111 -Dane z pamięci podręcznej kopii nieprzeniesione na nośnik"; break; }

                case 112:
                    { DataReceivedError = "112 -Drukarka nie jest gotowa, spróbuj ponownie"; break; }

                case 113:
                    { DataReceivedError = "113 -Waluta ewidencyjna była już zmieniona po ostatnim raporcie dobowym,\r\n-Blokada sprzedaży z powodu nieudanej próby automatycznej zmiany waluty"; break; }

                case 150:
                    { DataReceivedError = "150 -Usługa o podanym identyfikatorze nie jest uruchomiona"; break; }

                case 255:
                    { DataReceivedError = "255 -Nierozpoznana komenda"; break; }

                // Any code without its own case gets a generic message that includes the number.
                default:
                    { DataReceivedError = nrBledu.ToString() + ": Błąd numer " + nrBledu.ToString(); break; }

                    #endregion
            }
        }
        #endregion
    }
}
