/*
 * Drives a fiscal receipt printer over a serial port and exposes it through the ALNOVIAKasiarz
 * contract, mostly as methods that return true on success. Framed commands follow one path: an
 * LB-prefixed helper builds the parameters and payload, CommPortSend wraps them between ESC P and
 * ESC backslash with an optional XOR checksum and writes one byte per character, and
 * CommPortReceived polls for the reply, takes the numeric reply code and splits out the fields. A
 * nonzero code goes to BladDodajOpis, which stores it for LastError, sets DataReceivedError and
 * can show a dialog, and Wynik turns the code into a bool. PortOpen must succeed first, because
 * every write goes through SendPort, which refuses to send on a closed port. All methods share one
 * SerialPort and the status strings. A few status queries skip framing and send single control
 * bytes such as ENQ, DLE, CAN and BEL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Collections;
using KWKasiarzPlugin;
using System.Windows.Forms;

namespace KWKPluginThermal
{
    public class CThermal : ALNOVIAKasiarz
    {
        /// <summary>
        /// Created once and reused: PortOpen reconfigures and reopens this same instance, and
        /// CommPort hands it to callers, who then share its timeouts and buffers with every command
        /// here.
        /// </summary>
        protected readonly SerialPort _serialPort = new SerialPort();
        /// <summary>
        /// Holds a readable port state, written by PortOpen and PortClose and exposed through
        /// StatusChanged.
        /// </summary>
        private string _statusChanged = string.Empty;
        /// <summary>
        /// Exposed both as a public field and through DataReceived. ReadPort and CommPortReceived
        /// overwrite it with each reply, so it only ever holds the last read.
        /// </summary>
        public string _dataReceived;
        /// <summary>
        /// Holds the latest error description, written by PortOpen, LBDSPLINE and BladDodajOpis.
        /// Successful replies handled by CommPortReceived and Wynik do not clear it.
        /// </summary>
        private string _dataReceivedError = string.Empty;

        public CThermal()
        {
            // Dialogs are on by default, so BladDodajOpis shows a message box for every nonzero
            // reply code unless a caller sets ShowErrorDialogBox to false.
            ShowErrorDialogBox = true;
        }

        /// <summary>
        /// The finalizer closes the shared port. PortClose catches any exception, so a failed close
        /// cannot throw from here.
        /// </summary>
        ~CThermal()
        {
            PortClose();
        }

        #region Interface ALNOVIAKsiegowosc

        #region Funkcje Drukarki

        private string nrTerm="";

        /// <summary>
        /// Returns false only when SendENQ reports a reply byte outside its expected range. The
        /// no-reply text CommPortReceivedNull and the decoded status lines both come back through
        /// status with true.
        /// </summary>
        public bool SprawdzStatusDrukarki(ref string status)
        {
            string str = SendENQ();

            if (str == "CommPortReceivedError1")
                return false;
            else
            {
                status = str;
                return true;
            }
        }
        /// <summary>
        /// Works like SprawdzStatusDrukarki but uses the DLE query. Only the out-of-range text
        /// gives false; any other text, including the no-reply one, is returned as status.
        /// </summary>
        public bool SprawdzStatusMechanizmu(ref string status)
        {
            string str = SendDLE();

            if (str == "CommPortReceivedError1")
                return false;
            else
            {
                status = str;
                return true;
            }
        }

        public bool OdczytNaglowka(ref string naglowek, ref int wynik)
        {
            naglowek = "funkcja nie zaimplementowana";
            wynik = 0;
            return false;
        }

        public bool ProgramowanieNaglowka(string naglowek, string nrkasy, string kasjer, ref int wynik)
        {
            return false;
        }

        public bool ZmienGodzine(DateTime date, string kasjer, string nrkasy)
        {
            return false;
        }

        /// <summary>
        /// Sends a single BEL byte without framing and reads no reply, so the result is true even
        /// when SendPort refused a closed port and showed its message box.
        /// </summary>
        public bool SygnalDzwiekowy()
        {
            Bell();
            return true;
        }

        /// <summary>
        /// Writes one unframed CAN byte and reads nothing back. Like SygnalDzwiekowy, it returns
        /// true whatever happened on the wire.
        /// </summary>
        public bool PrzerwanieRozkazu()
        {
            SendCAN();
            return true;
        }

        /// <summary>
        /// Does not query the device. It fills the outputs with today's local date, -1 for both
        /// document numbers and a fixed text, then reports success.
        /// </summary>
        public bool InformacjeKasowe(ref DateTime dtGodz, ref int nrParagonu, ref int nrFaktury, ref string nrUnikatowy)
        {
            dtGodz = DateTime.Today;
            nrParagonu = nrFaktury = -1;
            nrUnikatowy = "brak" ;
            return true;
        }

        /// <summary>
        /// Returns the computer's local clock, not a time read from the printer.
        /// </summary>
        public DateTime GetDateTime()
        {
            return DateTime.Now;
        }

        #endregion

        #region Dokument

        /// <summary>
        /// Only the Brak and Upust discount types are forwarded; any other TypRabatu returns false
        /// without sending anything. The double quantity is cast to decimal and total becomes the
        /// gross value. A discount of zero picks the plain line command and any other value picks
        /// the discounted form.
        /// </summary>
        public bool TransactionLine(byte line, string name, double quantity, string unit, char vat, decimal price, decimal total, TypRabatu typ, decimal discount)
        {
            if (typ == TypRabatu.Brak || typ == TypRabatu.Upust)
                return TransactionLine(line, name, (decimal)quantity, unit, vat, price, total, discount);
            else
                return false;
        }

        public bool TransactionLineRabat(char vat, string name, decimal total, TypRabatu typ, decimal discount)
        {
            return false;
        }

        /// <summary>
        /// Single cash payment: wplata is the amount tendered and total the receipt sum. The three
        /// text lines are not sent.
        /// </summary>
        public bool TransactionEnd(decimal wplata, decimal total, string line1, string line2, string line3)
        {
            return TransactionFinish(wplata, total);
        }

        /// <summary>
        /// Maps three tenders onto the multi-payment finish. Cash stays cash, karta fills the card
        /// slot and przelew fills the other-tender slot under the label 'przelew'. The discount and
        /// the extra lines are not sent.
        /// </summary>
        public bool TransactionEnd(decimal gotowka, decimal karta, decimal przelew, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {
            return TransactionFinish(gotowka, karta, przelew, total, "", "przelew");
        }

        /// <summary>
        /// Groups the parallel arrays by tender. Gotowka amounts add up to cash, Przelew amounts go
        /// to the card position of TransactionFinish, and every other type adds to the other-tender
        /// amount, labelled with the space-joined descriptions. platnosc must be at least as long
        /// as kwota, and so must opisPlatnosci wherever a non-cash, non-transfer entry occurs, or
        /// indexing throws.
        /// </summary>
        public bool TransactionEnd(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3)
        {
            string others = "";
            decimal suma = 0, gotowka = 0, przelew = 0, platno = 0, totalPlus = 0;

            for( int i=0; i<kwota.Length; i++ )
            {
                if (platnosc[i] == TypPlatnosci.Gotowka)
                    gotowka += kwota[i];
                else if (platnosc[i] == TypPlatnosci.Przelew)
                    przelew += kwota[i];
                else
                {
                    platno += kwota[i];
                    others = others + opisPlatnosci[i] + " ";
                }
                suma+=kwota[i];
            }

            // Cuts the label to 12 characters. For example, 'Voucher' and 'Kredyt' give 'Voucher
            // Kredyt ' (15 characters), which is sent as 'Voucher Kred'. Shorter labels keep their
            // trailing space.
            if (others.Length > 12)
                others = others.Remove(12);

            // Argument order matters here. Transfers land in the karta position and get form code
            // 1; the other types land in the inne position and get code 4.
            return TransactionFinish(gotowka, przelew, platno, total, "", others);
        }

        #endregion

        #region Faktura

        public bool TransactionStartF(string numer, string odbiorca1, string odbiorca2, string odbiorca3, string nip, DateTime termPlatnosci, string formaPlatnosci)
        {
            return false;
        }

        public bool TransactionEndF(decimal total)
        {
            return false;
        }

        public bool TransactionEndF(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal total, TypRabatu typ, decimal discount, string line1, string line2, string line3, string formaPlatnosci, string nazwa_kupującego, string nazwa_sprzedającego)
        {
            return false;
        }

        #endregion

        #region Raporty

        public bool WysuwPapieru(byte Pn)
        {
            return Wynik(LBFEED(Pn));
        }

        /// <summary>
        /// A null date means today. LBDAYREP then sends no date parameters; any other day is sent
        /// as year, month and day.
        /// </summary>
        public bool RaportDobowy(DateTime? dt)
        {
            if (dt.HasValue)
                return ReportDay(dt.Value, "", "");
            else
                return ReportDay(DateTime.Today, "", "");
        }

        /// <summary>
        /// opcja is ignored and option 0 (date range) is always requested. ReportFs names its last
        /// two parameters the other way round, but values pass by position, so LBFSKREP still
        /// receives this method's nr_kasy first.
        /// </summary>
        public bool RaportOkresowy(byte opcja, DateTime str, DateTime end, string nr_kasy, string kasjer)
        {
            return ReportFs(str, end, nr_kasy, kasjer);
        }
        /// <summary>
        /// opcja is ignored here too; option 16 is requested and the two numbers travel in the
        /// payload as 'str/end/'.
        /// </summary>
        public bool RaportOkresowy(byte opcja, int str, int end, string nr_kasy, string kasjer)
        {
            return ReportFs(str, end, nr_kasy, kasjer);
        }

        /// <summary>
        /// Requests option 6 for the whole calendar month that contains month. RaportMiesieczny2
        /// below differs only in using option 7.
        /// </summary>
        public bool RaportMiesieczny(DateTime month, string kasjer, string nr_kasy)
        {
            return ReportFs(month,kasjer,nr_kasy);
        }
        public bool RaportMiesieczny2(DateTime month, string kasjer, string nr_kasy)
        {
            return Report(month, kasjer, nr_kasy);
        }
        
        /// <summary>
        /// Shift report. The name is cut to 8 characters and the cashier to 32 before framing. The
        /// single parameter is '0' when czyZerujący is true and '23' otherwise. The body is that
        /// parameter, '#k', the name and CR, then nr_kasy CR kasjer CR (only when both are
        /// non-empty), then the checksum.
        /// </summary>
        public bool RaportZmianowy(string nazwaZmiany, string kasjer, string nr_kasy, bool czyZerujący)
        {
            if (nazwaZmiany.Length > 8)
                nazwaZmiany = nazwaZmiany.Remove(8);

            if (kasjer.Length > 32)
                kasjer = kasjer.Remove(32);

            string s = czyZerujący ? "0" : "23";
            string[] param1 = { s };
            string param2 = nazwaZmiany + '\r';
            CommPortSend(param1, "#k", param2, nr_kasy, kasjer, true);
            return Wynik(CommPortReceived());
        }


        /// <summary>
        /// Login payload order is kasjer then nr_kasy, the reverse of the nr_kasy-then-kasjer
        /// suffix that CommPortSend appends for other commands.
        /// </summary>
        public bool Loguj(string kasjer, string nr_kasy)
        {
            return Wynik(LBLOGIN(kasjer, nr_kasy));
        }

        public bool Wyloguj(string kasjer, string nr_kasy)
        {
            return Wynik(LBLOGOUT(kasjer, nr_kasy));
        }


        #endregion

        #region Szufladka

        /// <summary>
        /// Goes through LBDSP with ps = 1, which sends '1$d' without a checksum and waits for the
        /// reply with a short window of 10 polls.
        /// </summary>
        public bool OtworzSzuflade()
        {
            return Wynik(OtworzKase());
        }

        #endregion

        #region Port

        public bool PortOpen(string PortName, int BaudRate, int DataBits, Parity Parity, StopBits StopBits, Handshake Handshake)
        {
            // Any earlier connection is closed first, so calling PortOpen again simply
            // reconfigures and reopens the same SerialPort.
            PortClose();

            try
            {
                //ustawianie parametrów transmisji
                _serialPort.PortName = PortName;
                _serialPort.BaudRate = BaudRate;
                _serialPort.Parity = Parity;
                _serialPort.DataBits = DataBits;
                _serialPort.StopBits = StopBits;
                _serialPort.Handshake = Handshake;
                //Set some timeouts
                _serialPort.ReadTimeout = 50;
                _serialPort.WriteTimeout = 50;
                _serialPort.Open();             //otwarcie portu

                // Right after opening, a fixed hex-encoded frame is written and up to 40 polls of
                // reply are read. The reply is not checked. An exception thrown here lands in the
                // catch blocks below, just like a failed Open.
                SendPort("1B5033236538411B5C");
                ReadPort(20);
            }
            catch (System.IO.IOException)
            {
                _statusChanged = string.Format("{0} does not exist", (string)PortName);
                _dataReceivedError = string.Format("{0} does not exist", (string)PortName);
            }
            catch (UnauthorizedAccessException)
            {
                _statusChanged = string.Format("{0} already in use", (string)PortName);
                _dataReceivedError = string.Format("{0} already in use", (string)PortName);
            }
            catch (Exception ex)
            {
                _statusChanged = string.Format("{0}", ex.ToString());
                _dataReceivedError = string.Format("{0}", ex.ToString());
            }

            if (_serialPort.IsOpen)
            {
                // Example: port COM1 at 9600 bps with 8 data bits, Parity.None, StopBits.One and
                // Handshake.None gives 'COM1: 9600 bps, 8N1, no handshake'. The parity letter is
                // the first letter of the enum name, and the stop bits are shown as the enum's
                // integer value.
                string par = _serialPort.Parity.ToString().Substring(0, 1);   //Get the first letter for the Parity
                string han = _serialPort.Handshake.ToString();
                if (_serialPort.Handshake == Handshake.None)
                {
                    han = "no handshake";
                }
                _statusChanged = string.Format("{0}: {1} bps, {2}{3}{4}, {5}",
                        _serialPort.PortName, _serialPort.BaudRate, _serialPort.DataBits, par, (int)_serialPort.StopBits, han);
                return true;
            }
            else
            {
                // When the port is not open, StatusChanged is overwritten with the in-use text
                // whatever the cause, while DataReceivedError keeps the message from the catch
                // block.
                _statusChanged = string.Format("{0} already in use", (string)PortName);
                return false;
            }
        }

        public bool PortClose()
        {
            // Exceptions from SerialPort.Close are reported only as false. StatusChanged changes
            // only when Close succeeds.
            try
            {
                _serialPort.Close();
                _statusChanged = "connection closed";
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
                return _serialPort.IsOpen;
            }
        }

        public SerialPort CommPort
        {
            get
            {
                return _serialPort;
            }
        }

        private string[] GetAvailablePorts()
        {
            return SerialPort.GetPortNames();
        }
        
        //Property to hold the status that is returned     
        public string StatusChanged
        {
            get
            {
                return _statusChanged;
            }
            set
            {
                _statusChanged = value;
            }
        }

        //Property to hold the data that was received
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

        //Property to hold the data that was received error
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

        /// <summary>
        /// In ASCII mode each character is sent as one byte. Codes above 0xFF are sent as '?'.
        /// </summary>
        private bool SendPort(string data, bool ascii)
        {
            if (IsOpen)
            {
                // The write timeout grows with the text: two milliseconds per character, never
                // below 50 ms. For example, 40 characters give 80 ms.
                if ((data.Length * 2) > 50)
                    _serialPort.WriteTimeout = data.Length * 2;
                else
                    _serialPort.WriteTimeout = 50;

                // ASCII mode turns the text into hex and back, so each character becomes exactly
                // one byte. This keeps characters 0x80 to 0xFF, such as those produced by
                // polishToMazowia, as raw bytes. The other branch writes through
                // SerialPort.Write(string) and the port's configured encoding.
                if (ascii)
                {
                    data = StrToHex(data);
                    byte[] bytesToSend = HexToBytes(data);
                    _serialPort.Write(bytesToSend, 0, bytesToSend.Length);
                }
                else
                {
                    _serialPort.Write(data);
                }
                return true;
            }
            else
            {
                // A closed port is reported with a blocking message box and false. Callers that
                // ignore the result still go on to read, and their reads come back empty.
                MessageBox.Show("Comm Port Is No Open");
                return false;
            }
        }

        private bool SendPort(string hex)
        {
            // Takes hex text such as '05'. The timeout is the hex length plus 50 ms once the text
            // passes 50 hex digits. The text must have an even length for HexToBytes to decode it.
            if (IsOpen)
            {
                if (hex.Length > 50)
                    _serialPort.WriteTimeout = hex.Length + 50;
                else
                    _serialPort.WriteTimeout = 50;
                byte[] bytesToSend = HexToBytes(hex);
                _serialPort.Write(bytesToSend, 0, bytesToSend.Length);
                return true;
            }
            else
            {
                MessageBox.Show("Comm Port Is No Open");
                return false;
            }
        }

        private string ReadPort(int czasNasluchiwania, bool HexOutput)
        {
            // The loop runs twice czasNasluchiwania polls. Each Read blocks until data arrives or
            // the 50 ms ReadTimeout expires. Data is appended, and the first timeout after
            // anything has arrived returns the collected text, so a reply ends when the line goes
            // quiet for one timeout. For example, ReadPort(5) makes 10 polls, about 0.5 s with no
            // data.
            czasNasluchiwania *= 2; //urządzenie szkolenowe wymaga 0.5s start

            string checkData = "";
            for (int i = 0; i < czasNasluchiwania; ++i)
            {
                if (_serialPort.IsOpen)
                {
                    // A fresh buffer is allocated for every poll, and Read is limited to
                    // ReadBufferSize bytes.
                    byte[] data = new byte[_serialPort.ReadBufferSize + 1];
                    try
                    {
                        int count = _serialPort.Read(data, 0, _serialPort.ReadBufferSize);

                        if (HexOutput)
                        {
                            for (int j = 0; j < count; j++)
                            {
                                checkData += String.Format("{0:X2}", data[j]);
                            }
                        }
                        else
                        {
                            // ASCII decoding turns any byte above 0x7F into '?'. Replies that need
                            // those bytes must be read with HexOutput.
                            checkData += ASCIIEncoding.ASCII.GetString(data, 0, count);
                        }
                    }
                    catch (TimeoutException)
                    {
                        // A timeout before any data has arrived is ignored, and the next poll
                        // follows.
                        if (checkData.Length > 0)
                        {
                            try
                            {
                                DataReceived = checkData;
                                return checkData;

                            }
                            catch
                            { }
                        }
                    }
                }
                else
                {
                    // With the port closed, each poll only sleeps 25 ms. The loop therefore
                    // returns empty after about czasNasluchiwania times 50 ms.
                    TimeSpan waitTime = new TimeSpan(0, 0, 0, 0, 25);
                    System.Threading.Thread.Sleep(waitTime);
                }
            }
            // Empty is also returned when the poll budget runs out while data is still arriving,
            // because only a timeout returns the collected text.
            return string.Empty;
        }

        private string ReadPort(int czasNasluchiwania)
        {
            return ReadPort(czasNasluchiwania, false);
        } 

        protected char GetChar(string StringOu)
        {
            try
            {
                ASCIIEncoding ASCII = new ASCIIEncoding();
                ASCII a = (ASCII)Enum.Parse(typeof(ASCII), StringOu);
                byte[] byteArray = new byte[(int)a];
                char[] charArray = ASCIIEncoding.ASCII.GetString(byteArray).ToCharArray();
                return charArray[0];
            }
            catch
            {
                return (char)0x00;
            }
        }
        /// <summary>
        /// Writes each character as two lowercase hex digits; codes above 0xFF are written as '?'.
        /// "AB" becomes "4142".
        /// </summary>
        private static string StrToHex(String asciiString)
        {
            string hex = "";
            foreach (char c in asciiString)
            {
                // Characters 0x80 to 0xFF keep their own code, so the 'ÿ' that LBSETHDR appends is
                // written as 'ff'.
                int tmp = c > 0xFF ? '?' : c;
                hex += String.Format("{0:x2}", Convert.ToUInt32(tmp.ToString()));
            }

            return hex;
        }

        private static string HexToStr(string hex)
        {
            // Strips '-' separators, then maps each byte to the character with the same code, so
            // '41-42' becomes 'AB'. An odd trailing digit is ignored because the byte count is
            // length divided by two.
            hex = hex.Replace("-", "");
            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            string data = "";
            foreach (byte d in raw)
            {
                data += (char)d;
            }
            return data;
        }
        
        private static byte[] HexToBytes(string hexString)
        {
            // Returns null for null or odd-length input. It also returns null when any pair is not
            // hex, after showing the exception in a message box. 'A5' gives the byte 0xA5.
            if (hexString == null) return null;
            int len = hexString.Length;
            if (len % 2 == 1) return null;
            int bytesCount = len / 2;
            byte[] bytes = new byte[bytesCount];
            try
            {
                for (int i = 0; i != bytesCount; i++)
                {
                    bytes[i] = (byte)int.Parse(hexString.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception : " + ex.Message);
                return null;
            }
            return bytes;
        }
        private static byte[] FromHex(string hex)
        {
            // Decodes like HexToStr but returns the bytes. Invalid digits throw to the caller
            // instead of being reported.
            hex = hex.Replace("-", "");
            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }

            return raw;
        }

        private static BitArray CharToBit(char ch)
        {
            byte[] myBytes;
            Byte[] Byte_Array = new Byte[1];
            // Only the low eight bits of ch are kept, and index 0 of the BitArray is the least
            // significant bit. For example, 'm' (0x6D) gives true at indexes 0, 2, 3, 5 and 6.
            Byte_Array[0] = (byte)ch;
            myBytes = Byte_Array;
            return new BitArray(myBytes);
        }

        #endregion

        #region Metody wspomagające

        protected string AsciiToUtf8(string asciiString)
        {
            Encoding ascii = Encoding.ASCII;
            Encoding utf8 = Encoding.UTF8;
            // Encoding to ASCII first already turns every non-ASCII character into '?', so the
            // result of the UTF-8 round trip contains only characters below 0x80.
            byte[] ascii_bytes = ascii.GetBytes(asciiString);
            byte[] utf8_bytes = Encoding.Convert(ascii, utf8, ascii_bytes);
            char[] utf8_chars = new char[utf8.GetCharCount(utf8_bytes, 0, utf8_bytes.Length)];
            utf8.GetChars(utf8_bytes, 0, utf8_bytes.Length, utf8_chars, 0);
            String utf8_string = new String(utf8_chars);
            return utf8_string;
        }

        protected string stringToAscii(string utf8String, int len)
        {
            Encoding ascii = Encoding.ASCII;
            Encoding utf8 = Encoding.UTF8;
            // The bytes come from the ASCII encoder, so non-ASCII characters become '?' before the
            // conversion. The result is then cut to len characters: 'Zażółć' with len 4 gives
            // 'Za??'.
            byte[] utf8_bytes = ascii.GetBytes(utf8String);
            byte[] ascii_bytes = Encoding.Convert(utf8, ascii, utf8_bytes);
            char[] ascii_chars = new char[ascii.GetCharCount(ascii_bytes, 0, ascii_bytes.Length)];
            ascii.GetChars(ascii_bytes, 0, ascii_bytes.Length, ascii_chars, 0);
            String ascii_string = new String(ascii_chars);

            if (ascii_string.Length > len)
                ascii_string = ascii_string.Remove(len);
            return ascii_string;
        }

        /// <summary>
        /// charAscii, charUtf8 and charMazovia are parallel tables of 18 entries each. The
        /// character at index j of charUtf8 is replaced by entry j of one of the other two.
        /// </summary>
        private char[] charAscii = { 'e', 'o', 'a', 's', 'l', 'z', 'x', 'c', 'n', 'E', 'O', 'A', 'S', 'L', 'Z', 'X', 'C', 'N' };
        private char[] charUtf8 = { 'ę', 'ó', 'ą', 'ś', 'ł', 'ż', 'ź', 'ć', 'ń', 'Ę', 'Ó', 'Ą', 'Ś', 'Ł', 'Ż', 'Ź', 'Ć', 'Ń' };
        private byte[] charMazovia = { 145, 162, 134, 158, 146, 167, 166, 141, 164, 144, 163, 143, 152, 156, 161, 160, 149, 165 };

        protected string Utf8ToMazovia(string asciiString)
        {
            Encoding utf8 = Encoding.UTF8;
            // The text is encoded with the code page named CP790 and decoded again with the same
            // code page, so the result is a string, not bytes. Encoding.GetEncoding throws if that
            // code page is not available on the machine.
            Encoding mazovia = Encoding.GetEncoding("CP790");
            byte[] utf8_bytes = utf8.GetBytes(asciiString);
            byte[] mazovia_bytes = Encoding.Convert(utf8, mazovia, utf8_bytes);
            char[] mazovia_chars = new char[mazovia.GetCharCount(mazovia_bytes, 0, mazovia_bytes.Length)];
            mazovia.GetChars(mazovia_bytes, 0, mazovia_bytes.Length, mazovia_chars, 0);

            String mazovia_string = new String(mazovia_chars);
            return mazovia_string;
        }

        #endregion
        #endregion

        #region Właściwości


        public string Name
        {
            get
            {
                return "Protokół Thermal 2.02";
            }
        }

        public string NrTerm
        {
            set
            {
                nrTerm = value;
            }
        }

        public int LastError
        {
            get
            {
                // Holds the most recent nonzero reply code. Every call to BladDodajOpis in this
                // class passes a nonzero value, so a later success does not reset it to 0.
                return errorID;
            }
        }

        /// <summary>
        /// Controls only the error dialog in BladDodajOpis. The other message boxes here (closed
        /// port, unresponsive device, payment-form fallback, header query) appear regardless.
        /// </summary>
        public bool ShowErrorDialogBox
        {
            get;
            set;
        }

        #endregion

        private string strLog = "";
        private int errorID;
        public string StrLog
        {
            get
            {
                return strLog;
            }
        }
        #region funkcje drukarek


        //
        //funkcje pomocnicze dodatkowe
        //
        private void CommPortSend(string[] Ps, string komenda, string inne, string nr_kasy, string kasjer, bool check)
        {
            string tmp = "";
            // Parameters are joined with ';', skipping empty and null entries, and the trailing
            // separator is then removed. A non-empty array therefore needs at least one non-empty
            // entry. For example, {"1","0"} gives '1;0'.
            if (Ps != null)
            {
                foreach (string p in Ps)
                {
                    if (p != string.Empty && p != null)
                        tmp += p + ";";
                }
                if (Ps.Length > 0)
                    tmp = tmp.Remove(tmp.Length - 1);
            }
            // The frame body is parameters, then the command tag, then the payload, then nr_kasy
            // CR kasjer CR, but only when both of those are non-empty.
            tmp = tmp + komenda + inne;
            if (nr_kasy != "" && kasjer != "")
                tmp += nr_kasy + '\r' + kasjer + '\r';
            // The checksum covers the whole body built so far, including the cashier block, and is
            // appended as two uppercase hex digits.
            if (check)
                tmp += SumaKontrolna(tmp);

            string x ;
            // The body is wrapped between ESC P and ESC backslash and written in ASCII mode, one
            // byte per character.
            x = (char)0x1B + "P" + tmp + (char)0x1B + "\\";
            SendPort(x ,true);
            return;
        }
        private void CommPortSend(string[] Ps, string komenda, bool check)
        {
            CommPortSend(Ps, komenda, "", "", "", check);
        }
        private int CommPortReceived(ref string[] param1, ref string[] param2, bool check, int czasCzytania)
        {
            // The reply is read in stages: one read of czasCzytania, then one of 16, then more
            // reads of 16 for as long as the reply stays empty and the user answers No to the
            // not-responding prompt. Each read of 16 waits up to 32 polls, about 1.6 s.
            string checkData = ReadPort(czasCzytania);
            DataReceived = checkData;
            if (checkData == "")
            {
                checkData = ReadPort(16);
                DataReceived = checkData;
            }
            if (checkData == "")
            do
            {
                 checkData = ReadPort(16);
                 DataReceived = checkData;
            }
            while( checkData=="" && MessageBox.Show("Urządzenie nie odpowiada.\r\nPrzerwać nasłuchiwanie.", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No );

            // 0x11 characters are removed from the end before the empty check, so a reply made
            // only of 0x11 bytes counts as no reply and gives -999.
            checkData = checkData.TrimEnd((char)17);
            if (checkData == string.Empty)
            {
                BladDodajOpis(-999);
                return -999;
            }

            // A reply that is a single NUL character counts as success and skips all field
            // parsing.
            if (checkData.Length == 1 && checkData[0] == 0)
                return 0;

            string[] separators = { (char)0x1B + "P", (char)0x1B + "\\" };
            // Only result[0] is used. If the reply holds several frames, the later ones are
            // ignored.
            string[] result = checkData.Split(separators,StringSplitOptions.RemoveEmptyEntries);
            if (result.Length == 0)
            {
                MessageBox.Show("CommPortReceivedError1");
                BladDodajOpis(-998);
                return -998;
            }

            string str = result[0];
            char[] separatorsStar = { '$', '#' };
            string[] res = str.Split(separatorsStar);
            int BladCode=0;
            // The reply code is the text before the first '$' or '#'. For example, '0#u…' gives 0
            // and '12$e' gives 12, while a frame with neither separator, or with a non-numeric
            // prefix, gives -998.
            if (res.Length >= 2 )
                if( int.TryParse(res[0].ToString(), out BladCode) )
                    BladCode = int.Parse(res[0].ToString());
                else
                    BladCode = -998; // Nie prawidłowy format raportu
            else
                BladCode = -998; // Nie prawidłowy format raportu

            // The code is stored and described before field parsing, so LastError and
            // DataReceivedError are set even if the parsing below fails.
            if( BladCode != 0 )
                BladDodajOpis(BladCode);
            // Parsing drops the first three characters of the frame, and with check also the last
            // two, which hold the checksum. Text before the first '/' is split by ';' into param1;
            // text after it, minus its last character, is split by '/' into param2. For example,
            // '0#X1;2/ab/cd/' without check gives param1 {1, 2} and param2 {ab, cd}. Any exception
            // leaves whatever was assigned so far.
            try
            {
                string str2 = str.Substring(1,2);
                if (check)
                {
                    str = str.Substring(3, str.Length - 5);
                }
                else
                {
                    str = str.Substring(3, str.Length - 3);
                }
                int indx = str.IndexOf('/');
                if (indx == -1)
                {
                    param1 = str.Split(';');
                }
                else
                {
                    param1 = str.Remove(indx).Split(';');
                    param2 = str.Substring(indx + 1, str.Length - indx - 2).Split('/');
                }
            }
            catch { }
            return BladCode;
        }

        private int CommPortReceived(ref string[] param1, ref string[] param2, bool check)
        {
            // These convenience overloads use a 30-count read (60 polls, about 3 s with no data)
            // and no checksum stripping, except where check is passed in. Fields are discarded
            // wherever the caller does not keep them.
            return CommPortReceived(ref param1, ref param2, check, 30);
        }

        private int CommPortReceived(ref string[] param1, bool check)
        {
            string[] param2 = null;
            return CommPortReceived(ref param1, ref param2, check, 30);
        }

        private int CommPortReceived(ref string[] param1)
        {
            string[] param2 = null;
            return CommPortReceived(ref param1, ref param2, false, 30);
        }

        private int CommPortReceived()
        {
            string[] param1 = null;
            string[] param2 = null;
            return CommPortReceived(ref param1, ref param2, false, 30);
        }

        private int CommPortReceived(int czasCzytania)
        {
            string[] param1 = null;
            string[] param2 = null;
            return CommPortReceived(ref param1, ref param2, false, czasCzytania);
        }

        private static string SumaKontrolna(string str)
        {
            // XORs every character code into a start value of 0xFF and prints the result as two
            // uppercase hex digits. The result cannot exceed 0xFF, because every operand fits in a
            // byte. Example: '1#l' gives 0xFF ^ 0x31 ^ 0x23 ^ 0x6C = 0x81, so '81' is appended.
            string strH = StrToHex(str);

            int c = 0xFF;

            for (int i = 0; i < strH.Length; i += 2)
                c = c ^ Int32.Parse(strH.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);

            string suma = (c).ToString("X");

            if (suma.Length == 1)
                suma = "0" + suma;

            return suma;
        }

        private void BladDodajOpis(int nrBledu)
        {
            // Stores nrBledu for LastError and returns at once for 0. Otherwise it picks a text:
            // -999 and -998 get fixed internal texts, listed device codes get their description,
            // and any other code becomes 'N: Błąd numer N'.
            errorID = nrBledu;
            if (nrBledu == 0)
                return;
            switch (nrBledu)
            {
                case -999:
                    DataReceivedError = "CommPortReceivedNull";
                    break;
                case -998:
                    DataReceivedError = "CommPortReceivedError1";
                    break;
                case 001:
                    DataReceivedError = "1 -Nie zainicjalizowany zegar RTC";
                    break;
                case 002:
                    DataReceivedError = "2 -Błąd bajtu kontrolnego";
                    break;
                case 003:
                    DataReceivedError = "3 -Zła ilość parametrów";
                    break;
                case 004:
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
                    DataReceivedError = "18 -Błędne oznaczenie stawki PTU (lub brak), próba sprzedaży\r\nw stawce nieaktywnej lub próba sprzedaży towaru zablokowanego";
                    break;
                case 19:
                    DataReceivedError = "19 -Błąd wartości CENA (syntaktyka, zakres, brak lub zakończenie transakcji z\r\nrabatem/ narzutem przekraczającym sprzedaż minimalną/ maksymalną)";
                    break;
                case 20:
                    DataReceivedError = "20 -Błąd wartości BRUTTO lub RABAT (syntaktyka, zakres lub brak),\r\n-Błąd niespełnienia warunku ilość x cena = brutto\r\n-Przy rabacie kwotowym uwzględnienie rabatu nie może prowadzić do ujemnego\r\nwyniku, niespełnienie powyższego daje błąd #20";
                    break;
                case 22:
                    DataReceivedError = "22 -Błąd operacji STORNO (w wyniku wykonania tej operacji suma w danej grupie\r\npodatkowej wychodzi ujemna) lub błąd operacji z rabatem np. wartość towaru\r\npo uwzględnieniu rabatu wychodzi ujemna. Występuje również przy storno\r\nopakowania";
                    break;
                case 23:
                    DataReceivedError = "23 -zakończenie transakcji bez sprzedaży";
                    break;
                case 24:
                    DataReceivedError = "21 -Sekwencja odebrana przez drukarkę przy wyłączonym trybie transakcji lub\r\nprzy obrocie opakowaniami,";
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
                case 255:
                    DataReceivedError = "255 -Nierozpoznana komenda";
                    break;


                default:
                    DataReceivedError = nrBledu.ToString()+": Błąd numer "+nrBledu.ToString();
                    break;
            }
            // The dialog shows the code in brackets followed by the text from its first space, so
            // the number is not printed twice. Code 3 shows '(3)  -Zła ilość parametrów', code
            // 1234 shows '(1234)  Błąd numer 1234', and -999, whose text has no space, shows the
            // whole text.
            int p = DataReceivedError.IndexOf(' ');
            if( p<0) p=0;

            if (ShowErrorDialogBox)
            {
                MessageBox.Show(string.Format("({0}) {1}", nrBledu, DataReceivedError.Substring(p)), "Drukarka fiskalna", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private string SendENQ()
        {
            // Sends one unframed ENQ byte and reads for 10 polls. The first reply character must
            // lie between '`' and 'o' (0x60 to 0x6F); its low four bits are then read as flags,
            // bit 3 first. For example, 'm' (0x6D) sets bits 3, 2 and 0, which picks the first
            // text of the first, second and fourth pairs and the second text of the third pair.
            SendPort("05");
            string str = ReadPort(5);
            if (str == string.Empty)
            {
                return "CommPortReceivedNull";
            }
            char ch = str[0];
            if ((ch < '`') || (ch > 'o'))
            {
                return "CommPortReceivedError1";
            }
            BitArray array = CharToBit(ch);
            string message;
            if (array[3])
            {
                message = "drukarka jest w trybie fiskalnym\r\n";
            }
            else
            {
                message = "drukarka jest w trybie szkoleniowym\r\n";
            }
            if (array[2])
            {
                message = message + "ostatni rozkaz został wykonany poprawnie\r\n";
            }
            else
            {
                message = message + "ostatni rozkaz został wykonany nie poprawnie\r\n";
            }
            if (array[1])
            {
                message = message + "drukarka jest w trybie transakcji\r\n";
            }
            else
            {
                message = message + "drukarka nie jest w trybie transakcji\r\n";
            }
            if (array[0])
            {
                message = message + "ostatnia transakcja została sfinalizowana poprawnie.";
                return message;
            }
            return (message + "ostatnia transakcja nie została sfinalizowana poprawnie.");
        }

        private void SendBEL()
        {
            // BEL and CAN below are single control bytes written without framing or checksum, and
            // no reply is read for either.
            SendPort("07");
            return;
        }

        private void SendCAN()
        {
            SendPort("18");
            return;
        }

        private string SendDLE()
        {
            string str;
            // Sends DLE (0x10) unframed and reads for 10 polls. The first character must be
            // between 'p' and 'w' (0x70 to 0x77), leaving three flag bits. For example, 'q'
            // (0x71): bit 2 clear adds nothing, bit 1 clear adds 'Jest papier', and bit 0 set adds
            // the mechanism-error line.
            SendPort("10");
            str = ReadPort(5);
            if (str == string.Empty)
            {
                return str = "CommPortReceivedNull";
            }
            char ch = str[0];
            if ((ch < 'p') || (ch > 'w'))
            {
                return "CommPortReceivedError1";
            }
            BitArray array = CharToBit(ch);
            string message = array[2] ? "On-Line\r\n" : "";
            message += array[1] ? "Brak Papieru / rozladowany akumulator\r\n" : "Jest papier\r\n";
            message += array[0] ? "Błąd mechanizmu/ sterownika." : "\r\nBrak błędu mechanizmu i sterownika";
            return message;
        }

        //czas
        private bool LBSETCK(DateTime dataCzas)
        {
            // The year is sent as two digits and the other fields without zero padding. For
            // example, 9:05:07 on day 3 of month 4 gives '<yy>;4;3;9;5;7$c' plus the checksum.
            // Only reply code 0 yields true.
            string[] param1 = { 
                dataCzas.ToString("yy"), 
                dataCzas.Month.ToString(), 
                dataCzas.Day.ToString(), 
                dataCzas.Hour.ToString(), 
                dataCzas.Minute.ToString(), 
                dataCzas.Second.ToString() 
            };
            CommPortSend(param1, "$c", true);
            string[] param2 = null;
            string[] param3 = null;
            int num = CommPortReceived(ref param2, ref param3, false);
            if (num == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // wpłata, wypłata, szufladka
        private int LBDSP(short ps, bool pn, string opis)
        {
            // Command '$d'. With ps 2, opis is appended and no checksum is added. With ps 3, pn is
            // added as '1' or '0' and a checksum follows. Any other ps sends just the number
            // without a checksum. The unused second slot stays null, and CommPortSend skips it.
            // The reply is read with a short window of 10 polls.
            string[] param1 = new string[2];
            param1[0] = ps.ToString();
            if (ps == 2)
            {
                CommPortSend(param1, "$d", opis, "", "", false);
            }
            else if (ps == 3)
            {
                param1[1] = pn ? "1" : "0";
                CommPortSend(param1, "$d", true);
            }
            else
            {
                CommPortSend(param1, "$d", false);
            }
            string[] param2 = null;
            string[] param3 = null;
            return CommPortReceived(ref param2, ref param3, false, 5);
        }

        //zmiany linii w wyswietlaczu
        private int LBDSPLINE(short Pi, string opis)
        {
            string[] param1 = new string[1];
            if ((Pi != 101) && (Pi != 102))
            {
                DataReceivedError = "Błąd danych";
                return 4;
            }
            param1[0] = Pi.ToString();
            CommPortSend(param1, "$d", opis, "", "", true);
            string[] param2 = null;
            string[] param3 = null;
            return CommPortReceived(ref param2, ref param3, false, 5);
        }

        private int LBSETPTU(short Ps, DateTime data, string[] PTU, string nr_kasy, string kasjer)
        {
            // Command '$p' takes Ps as its only parameter and carries the rates in the payload,
            // each followed by '/'.
            string[] param1 = { Ps.ToString() };
            string param2 = "";
            foreach (string pTU in PTU)
            {
                param2 = param2 + pTU + "/";
            }
            if (nr_kasy != "")
            {
                param2 += nr_kasy;
                if (nr_kasy != "")
                {
                    param2 += nr_kasy;
                }
            }
            CommPortSend(param1, "$p", param2, nr_kasy, kasjer, true);
            string[] param3 = null;
            string[] param4 = null;
            return CommPortReceived(ref param3, ref param4, false, 5);
        }

        private int LBSETAUTOPTU(short Ps, DateTime data, short Pa, string[] PTU, string nr_kasy, string kasjer)
        {
            // Checks that the device answers an ENQ before building anything. Returns 999 when it
            // does not, and 998 (0x3e6) when PTU does not hold exactly seven rates.
            if (!IsReceived())
            {
                MessageBox.Show("Brak odpowiedzi z drukarki");
                return 999;
            }
            string[] param1 = { Ps.ToString(), data.ToString("yy"), data.Month.ToString(), data.Day.ToString(), data.Hour.ToString(), data.Minute.ToString(), data.Second.ToString(), Pa.ToString() };
            if (PTU.Length != 7)
            {
                MessageBox.Show("Nalerzy podać wszystkie 7 stawki VAT");
                return 0x3e6;
            }
            // The rates are rewritten in the caller's own array: an empty entry becomes '101' and
            // 'zw' becomes '100'. Other texts are sent as given.
            for (int i = 0; i < 7; i++)
            {
                if (PTU[i] == "")
                {
                    PTU[i] = "101";
                }
                else if (PTU[i] == "zw")
                {
                    PTU[i] = "100";
                }
            }
            string param2 = "";
            foreach (string str in PTU)
            {
                param2 = param2 + str + "/";
            }
            if (nr_kasy != "")
            {
                param2 += nr_kasy;
                if (nr_kasy != "")
                {
                    param2 += nr_kasy;
                }
            }
            CommPortSend(param1, "$P", param2, nr_kasy, kasjer, true);
            string[] param3 = null;
            string[] param4 = null;
            return CommPortReceived(ref param3, ref param4, false);
        }

        private int LBGETAUTOPTU()
        {
            string[] param2 = null;
            // Sends '$R' with no parameters, then shows the last error text and the raw reply in a
            // message box, whatever the result.
            CommPortSend(param2, "$R", true);
            string[] param1 = null;
            string[] param3 = null;
            int num = CommPortReceived(ref param1, ref param3, false);
            MessageBox.Show(this.DataReceivedError + "\r\n" + this.DataReceived);
            return num;
        }

        private int LBSETHDR(string naglowek, string nr_kasy, string kasjer)
        {
            int e;

            // Appends 'ÿ' (U+00FF), which StrToHex turns into the single byte 0xFF. The frame is
            // then '0$f', the header, and the checksum; nr_kasy and kasjer are not sent.
            naglowek += 'ÿ'; 

            string[] firstArray = { "0" };
            CommPortSend(firstArray, "$f", naglowek, "", "", true);
            string[] txt2 = null;
            string[] param2 = null;
            e = CommPortReceived(ref txt2, ref param2, false);
            return e;
        }

        private int LBGETHDR(ref string naglowek)
        {
            CommPortSend(null, "#u", true);
            string[] param2 = null;
            string[] param3 = null;
            // Reads with a longer window of 100 polls and strips the two checksum characters. Only
            // when the reply code is 1 is the header taken from the first ';' field before any
            // '/'.
            int num = CommPortReceived(ref param2, ref param3, true, 0x32);
            if (num == 1)
            {
                naglowek = param2[0];
            }
            return num;
        }

        private int LBFEED(int i)
        {
            // Paper feed sends Pn followed by '#l' and the checksum. For example, i = 3 gives 0xFF
            // ^ 0x33 ^ 0x23 ^ 0x6C = 0x83, so the body is '3#l83'. The reply fields are discarded.
            string[] param1 = { i.ToString() };
            CommPortSend(param1, "#l", true);
            string[] param2 = null;
            return CommPortReceived(ref param2);
        }

        private int LBTRSHDR(byte Pl, byte Pn, string linia123)
        {
            // Command '$h' takes Pl and Pn as parameters and linia123 as the payload.
            // TransactionStart passes 0, 0 and '#' plus nrSys, which gives for example '0;0$h#42'
            // plus the checksum.
            string[] param1 = { Pl.ToString(), Pn.ToString() };
            CommPortSend(param1, "$h", linia123, "", "", true);
            string[] param2 = null;
            return CommPortReceived(ref param2);
        }

        private int LBTRSLN(byte lp, string nazwa, decimal ilosc, string jedn, char ptu, decimal cena, decimal brutto)
        {
            // The payload is the name (after polishToMazowia) and CR, then the quantity with three
            // decimals with the unit attached and CR, then rate/price/gross/. ToString follows the
            // current culture, so commas are replaced with dots. For example, 'Chleb', 1.5, 'szt',
            // 'A', 3.20 and 4.80 give 'Chleb' CR '1.500szt' CR 'A/3.20/4.80/'.
            string[] param1 = { lp.ToString() };
            
            nazwa = polishToMazowia(nazwa, 40);
            jedn = polishToMazowia(jedn, 16);

            string param2 = nazwa + '\r' + ilosc.ToString("F3").Replace(',', '.') + jedn + '\r' + ptu + "/" + cena.ToString("F2").Replace(',', '.') + "/" + brutto.ToString("F2").Replace(',', '.') + "/";
            CommPortSend(param1, "$l", param2, "", "", true);
            string[] param3 = null;
            return CommPortReceived(ref param3);
        }

        private int LBTRSLN(byte lp, string nazwa, decimal ilosc, string jedn, char ptu, decimal cena, decimal brutto, decimal rabat)
        {
            // The discounted form adds a second parameter '2' and appends the discount as a fourth
            // '/'-terminated field, for example '…/4.80/0.50/'.
            string[] param1 = { lp.ToString(), "2" };
            nazwa = polishToMazowia(nazwa, 40);
            jedn = polishToMazowia(jedn, 16);

            string param2 = nazwa + '\r' + ilosc.ToString("F3").Replace(',', '.') + jedn + '\r' + ptu + "/" + cena.ToString("F2").Replace(',', '.') + "/" + brutto.ToString("F2").Replace(',', '.') + "/" + rabat.ToString("F2").Replace(',', '.') + "/";
            CommPortSend(param1, "$l", param2, "", "", true);
            string[] param3 = null;
            return CommPortReceived(ref param3);
        }

        private int LBTREXITCAN(byte Pc, byte Pns, string nr_kasy, string kasjer, string nr_systemowy)
        {
            // Command '$e' with parameters 0, Pc and Pns. A system number is folded into kasjer,
            // so CommPortSend appends nr_kasy CR kasjer CR nr_systemowy CR, but only when nr_kasy
            // is non-empty too. TransactionCancel passes only empty texts and so sends '0;0;0$e'
            // plus the checksum.
            string[] param1 = { "0", Pc.ToString(), Pns.ToString() };
            if ((kasjer != "") && (nr_systemowy != ""))
            {
                kasjer = kasjer + '\r' + nr_systemowy + '\r';
            }
            CommPortSend(param1, "$e", "", nr_kasy, kasjer, true);
            string[] param2 = null;
            return CommPortReceived(ref param2);
        }

        private int LBTREXIT(byte[] P, string kod, decimal wplata, decimal total, decimal rabat)
        {
            // Each byte of P becomes a parameter, followed by kod and CR, then tendered/total/,
            // and the discount field only when it is positive. For example, paying 50 for 42.50
            // through TransactionFinish sends '1;0$e000' CR '50.00/42.50/' plus the checksum.
            string[] param1 = new string[P.Length];
            for (int i = 0; i < P.Length; i++)
            {
                param1[i] = P[i].ToString();
            }
            string param2 = kod + '\r' + wplata.ToString("F2").Replace(',', '.') + "/" + total.ToString("F2").Replace(',', '.') + "/";
            if (rabat > 0M)
            {
                param2 = param2 + rabat.ToString("F2").Replace(',', '.') + "/";
            }
            CommPortSend(param1, "$e", param2, "", "", true);
            string[] param3 = null;
            return CommPortReceived(ref param3);
        }

        private int LBTRXEND(byte[] P, string kod, decimal gotowka, decimal karta, decimal total, decimal rabat, string nazwa_karta)
        {
            // Command '$x': P becomes the parameter list. Then come kod, the card name and two
            // fixed texts, each ended by CR, and then total, a zero field, cash, card and five
            // more zero fields, each ending with '/'.
            string[] param1 = new string[P.Length];
            for (int i = 0; i < P.Length; i++)
            {
                param1[i] = P[i].ToString();
            }
            string param2 = kod + '\r' + nazwa_karta + '\r' + "nazwa_czeku" + '\r' + "nazwa_bonu" + '\r' + total.ToString("F2").Replace(',', '.') + "/0.00/" + gotowka.ToString("F2").Replace(',', '.') + "/" + karta.ToString("F2").Replace(',', '.') + "/0.00/0.00/0.00/0.00/0.00/";
            CommPortSend(param1, "$x", param2, "", "", true);
            string[] param3 = null;
            return CommPortReceived(ref param3);
        }

        private int LBTRXEND1(byte[] P, string nr_kasy, string kasjer, string numer_systemowy, string[] linia, string[] nazwa_form_plat, decimal total, decimal gotowka, decimal[] wplaty)
        {
            // Command '$y'. The three header texts and every non-empty extra line and form name
            // each end with CR. Then come total / (total minus the sum of wplaty) / 0.00 / gotowka
            // / each wplaty entry / 0.00/. For example, total 100, gotowka 80 and wplaty {20} give
            // '100.00/80.00/0.00/80.00/20.00/0.00/'. Null or empty names and lines are skipped,
            // but every amount in wplaty is sent.
            string[] param1 = new string[P.Length];
            for (int i = 0; i < P.Length; i++)
            {
                param1[i] = P[i].ToString();
            }
            string param2 = nr_kasy + "\r" + kasjer + "\r" + numer_systemowy + "\r";
            int index = 0;
            while (index < linia.Length)
            {
                if ((linia[index] != null) && (linia[index] != ""))
                {
                    param2 = param2 + linia[index] + "\r";
                }
                index++;
            }
            for (index = 0; index < nazwa_form_plat.Length; index++)
            {
                if ((nazwa_form_plat[index] != null) && (nazwa_form_plat[index] != ""))
                {
                    param2 = param2 + nazwa_form_plat[index] + "\r";
                }
            }
            decimal num3 = 0M;
            for (index = 0; index < wplaty.Length; index++)
            {
                num3 += wplaty[index];
            }
            decimal num4 = total - num3;
            param2 = param2 + total.ToString("F2").Replace(',', '.') + "/" + num4.ToString("F2").Replace(',', '.') + "/0.00/" + gotowka.ToString("F2").Replace(',', '.') + "/";
            for (index = 0; index < wplaty.Length; index++)
            {
                param2 = param2 + wplaty[index].ToString("F2").Replace(',', '.') + "/";
            }
            param2 += "0.00/";
            CommPortSend(param1, "$y", param2, "", "", true);
            string[] param3 = null;
            return CommPortReceived(ref param3);
        }

        private int LBLOGIN(string kasjer, string nr_kasy)
        {
            if (kasjer.Length > 32)
                kasjer = kasjer.Remove(31);

            if (nr_kasy.Length > 8)
                nr_kasy = nr_kasy.Remove(7);

            // Command '#p' with parameter 0 and payload kasjer CR nr_kasy CR. Over-long texts are
            // shortened before they are framed.
            string[] param1 = { "0" };
            string param2 = kasjer + '\r' + nr_kasy + '\r';
            CommPortSend(param1, "#p", param2, "", "", true);
            return CommPortReceived();
        }

        private int LBLOGOUT(string kasjer, string nr_kasy)
        {
            if (kasjer.Length > 32)
                kasjer = kasjer.Remove(31);

            if (nr_kasy.Length > 8)
                nr_kasy = nr_kasy.Remove(7);

            string[] param1 = { "0" };
            string param2 = kasjer + '\r' + nr_kasy + '\r';
            CommPortSend(param1, "#q", param2, "", "", true);
            return CommPortReceived();
        }
        private int LBFSKREP(byte opcja, DateTime str, DateTime end, string nr_kasy, string kasjer)
        {
            // Report by dates, command '#o'. Both dates go out as two-digit year, month and day
            // without padding, and opcja comes last.
            string[] param1 = { str.ToString("yy"), str.Month.ToString(), str.Day.ToString(), end.ToString("yy"), end.Month.ToString(), end.Day.ToString(), opcja.ToString() };
            CommPortSend(param1, "#o", "", nr_kasy, kasjer, true);
            return CommPortReceived();
        }
        private int LBFSKREP(byte opcja, int str, int end, string nr_kasy, string kasjer)
        {
            // Report by numbers: opcja is the only parameter and the range goes into the payload.
            // For example, option 16 with 5 and 9 gives '16#o5/9/' before the cashier block and
            // the checksum.
            string[] param1 = { opcja.ToString() };
            string param2 = str.ToString() + "/" + end.ToString() + "/";
            CommPortSend(param1, "#o", param2, nr_kasy, kasjer, true);
            return CommPortReceived();
        }

        private int LBDAYREP(DateTime data, string nr_kasy, string kasjer)
        {
            string[] param1 = { data.ToString("yy"), data.Month.ToString(), data.Day.ToString(), "1" };
            // The same-day test compares short date strings in the current culture. For today no
            // parameters are sent; otherwise yy;M;d;1 come before '#r'.
            if (data.ToShortDateString() != DateTime.Today.ToShortDateString())
            {
                CommPortSend(param1, "#r", "", nr_kasy, kasjer, true);
            }
            else
            {
                CommPortSend(null, "#r", "", nr_kasy, kasjer, true);
            }
            return CommPortReceived();
        }

        private int LBFSTRQ(ref string[] TPU)
        {
            return 0;
        }




        /*
        finalne komendy
        */
        public string[] GetPTU()
        {
            // Requests '1#s' and parses the reply with the checksum stripped. The '/'-separated
            // fields after the first '/' are returned when the code is zero or negative. For -999,
            // and for a reply with no frame, CommPortReceived returns before parsing, so the
            // result is null; any positive code also returns null.
            string[] param2 = { "1" };
            CommPortSend(param2, "#s", true);
            string[] param = null;
            string[] param3 = null;
            int num = CommPortReceived(ref param, ref param3, true);
            if (num <= 0)
                return param3;
            else
                return null;
        }
        //dźwięk
        private void Bell()
        {
            SendBEL();
        }

        //ustawianie stawek VaT
        private bool SetPTU(string[] TPU, string nr_kasy, string kasjer)
        {
            // Requires an answering device, then rewrites the first seven rates in the caller's
            // array, so TPU needs at least seven entries. A positive reply code shows
            // DataReceivedError and returns false; zero and negative codes return true.
            if (!IsReceived())
            {
                MessageBox.Show("Brak odpowiedzi z drukarki");
                return false;
            }
            for (int i = 0; i < 7; i++)
            {
                if (TPU[i] == "")
                {
                    TPU[i] = "101";
                }
                else if (TPU[i] == "zw")
                {
                    TPU[i] = "100";
                }
            }
            int num = this.LBSETPTU(7, DateTime.Today, TPU, nr_kasy, kasjer);
            if (num > 0)
            {
                MessageBox.Show(DataReceivedError);
                return false;
            }
            string[] param2 = null;
            this.LBFSTRQ(ref param2);
            return true;
        }

        public bool TransactionStart(string nrSys)
        {
            // A non-empty system number gets a '#' prefix before it goes into the header payload.
            // An empty one sends just '0;0$h' and the checksum.
            if (nrSys != "")
            {
                nrSys = "#" + nrSys;
            }
            int num = LBTRSHDR(0, 0, nrSys);
            return Wynik(num);
        }

        private bool TransactionLine(byte lp, string nazwa, decimal ilosc, string jedn, char ptu, decimal cena, decimal brutto, decimal rabat)
        {
            int num = 0;
            // A discount of exactly zero picks the plain line format. Any other value, negative
            // ones included, uses the discounted format with its extra field.
            if (rabat == 0M)
            {
                num = LBTRSLN(lp, nazwa, ilosc, jedn, ptu, cena, brutto);
            }
            else
            {
                num = LBTRSLN(lp, nazwa, ilosc, jedn, ptu, cena, brutto, rabat);
            }
            return Wynik(num);
        }

        public bool TransactionCancel()
        {
            int num = LBTREXITCAN(0, 0, "", "", "");
            return Wynik(num);
        }

        /// <summary>
        /// Sends the extra line as '$z' with the code of typ (1 packaging 20, 2 PHU card 22, 3 fees
        /// 21) and 1, ended with CR.
        /// </summary>
        public bool TransactionExtraLine(byte typ, string opis)
        {
            string kod = typ == 2 ? "22" : (typ == 3 ? "21" : "20");
            string[] param1 = { kod, "1" };
            CommPortSend(param1, "$z", opis+((char)13), "", "", true);
            string[] param2 = null;
            // The code is checked directly rather than through Wynik, so a nonzero reply is
            // described once, inside CommPortReceived, and false is returned.
            int num = CommPortReceived(ref param2);
            if (num == 0)
            {
                return true;
            }
            return false;
        }

        //utwierdzanie transakcji jedna płatność
        private bool TransactionFinish(decimal wplata, decimal total)
        {
            // P {1, 0} and kod '000' select the single-payment form. A positive reply code
            // triggers TransactionCancel before the result is reported; -999 and -998 do not
            // trigger a cancel.
            byte[] P = { 1, 0 }; // gotówka

            int num = LBTREXIT(P, "000", wplata, total, 0);
            if (num > 0)
            {
                TransactionCancel();
            }
            return Wynik(num);
        }

        // wydruk paragonu z dwiema formami płatności
        private bool TransactionFinish(decimal gotowka, decimal karta, decimal total, string nazwa_karty)
        {
            // The cash and card flags go in positions 4 and 5 of an 11-entry parameter list.
            // Position 10 is always 0 here.
            byte PKtotowka = 0, PKkarta = 0, PKczek = 0;

            if (gotowka > 0)
                PKtotowka = 1;

            if (karta > 0)
                PKkarta = 1;

            byte[] P = { 0, 0, 0, 0, PKtotowka, PKkarta, 0, 0, 0, 0, PKczek };
            int num = LBTRXEND(P, "000", gotowka, karta, total, 0, nazwa_karty);
            // On reply code 26 with a Yes answer, the finish is retried as a single cash payment
            // of gotowka plus karta with an empty kod. The retry's code replaces the first one.
            if (num == 26 && MessageBox.Show("Drukarka najprawdopodobniej nie obsługuje form płatności.\r\n","Uwaga",MessageBoxButtons.YesNo)==DialogResult.Yes)
            {
                P = new byte[]{ 1, 0 }; //gotówka

                num = LBTREXIT(P, "", gotowka + karta, total, 0);
            }

            if (num > 0)
            {
                TransactionCancel();
            }

            return Wynik(num);
        }

        private bool TransactionFinish(decimal gotowka, decimal karta, decimal inne, decimal total, string nazwa_karty, string nazwa_inne)
        {
            // Builds a parameter list of 12 to 14 entries. Positions 0–7 and 9 are zero, position
            // 8 counts the non-cash forms (0 to 2), and position 10 flags cash. Then comes one
            // code per form (1 for karta, 4 for inne) and a closing 0. For example, karta 20 with
            // inne 0 gives ilosc 13 and P = 0,0,0,0,0,0,0,0,1,0,c,1,0, where c is the cash flag.
            int ilosc = 14;
            if (karta <= 0)
            {
                ilosc--;
            }
            if (inne <= 0)
            {
                ilosc--;
            }
            byte[] P = new byte[ilosc];

            P[0] = 0;

            P[1] = P[2] = P[3] = P[4] = P[5] = P[6] = P[7] = P[9] = 0;

            P[8] = (byte)(ilosc-12);
            if( gotowka > 0 )
                P[10] = 1;
            else
                P[10] = 0;

            int j = 11;
            if (karta > 0)
            {
                P[j++] = 1;
            }
            if (inne > 0)
            {
                P[j++] = 4; //czek
            }
            P[j++] = 0;
            string[] array2 = new string[0];
            // Names and amounts follow the same order as the form codes in P, karta before inne.
            // An empty name is replaced by a single space.
            string[] nazwa_form_plat = new string[ilosc -12];
            decimal[] wplata = new decimal[ilosc - 12];
            j = 0;
            if (karta > 0)
            {
                if (nazwa_karty == "") nazwa_karty = " ";
                nazwa_form_plat[j] = nazwa_karty;
                wplata[j++] = karta;
            }
            if (inne > 0)
            {
                if (nazwa_inne == "") nazwa_inne = " ";
                nazwa_form_plat[j] = nazwa_inne;
                wplata[j++] = inne;
            }
            // The device is probed with CAN and ENQ only after all parameters are prepared. If
            // nothing answers, the method returns false without cancelling.
            if (!IsReceived())
            {
                MessageBox.Show("Brak odpowiedzi z drukarki");
                return false;
            }

            // '000' fills the nr_kasy slot of LBTRXEND1, single spaces fill the cashier and system
            // number, and no extra lines are sent.
            j = LBTRXEND1(P, "000", " ", " ", array2, nazwa_form_plat, total, gotowka, wplata);
            if (j > 0)
            {
                TransactionCancel();
            }
            return Wynik(j);
        }

        //logowanie
        private bool LOGIN(string kasjer, string nr_kasy)
        {
            int num = LBLOGIN(kasjer, nr_kasy);
            return Wynik(num);
        }

        //wylogowanie
        private bool LOGOUT(string kasjer, string nr_kasy)
        {
            int num = LBLOGOUT(kasjer, nr_kasy);
            return Wynik(num);
        }

        //raporty fiskalne
        private bool ReportFs(DateTime str, DateTime end, string kasjer, string nr_kasy)
        {
            int num = LBFSKREP(0, str, end, kasjer, nr_kasy);
            return Wynik(num);
        }
        private bool Report(DateTime str, DateTime end, string kasjer, string nr_kasy)
        {
            int num = LBFSKREP(1, str, end, kasjer, nr_kasy);
            return Wynik(num);
        }

        private bool ReportFs(DateTime month, string kasjer, string nr_kasy)
        {
            // Builds the first and last day of the calendar month: str is day 1 and end is one
            // month later minus one day, so any day of a leap-year February gives days 1 to 29.
            // This method sends option 6; Report below does the same with option 7.
            DateTime str = new DateTime(month.Year, month.Month, 1);
            DateTime end = str.AddMonths(1).AddDays(-1);
            int num = LBFSKREP(6, str, end, nr_kasy, kasjer);
            return Wynik(num);
        }
        private bool Report(DateTime month, string kasjer, string nr_kasy)
        {
            DateTime str = new DateTime(month.Year, month.Month, 1);
            DateTime end = str.AddMonths(1).AddDays(-1);
            int num = LBFSKREP(7, str, end, nr_kasy, kasjer);
            return Wynik(num);
        }

        private bool ReportFs(int str, int end, string kasjer, string nr_kasy)
        {
            int num = LBFSKREP(16, str, end, kasjer, nr_kasy);
            return Wynik(num);
        }
        private bool Report(int str, int end, string kasjer, string nr_kasy)
        {
            int num = LBFSKREP(17, str, end, kasjer, nr_kasy);
            return Wynik(num);
        }

        private bool ReportDay(DateTime dat, string kasjer, string nr_kasy)
        {
            int num = LBDAYREP(dat, kasjer, nr_kasy);
            return Wynik(num);
        }

        private bool Wynik(int i)
        {
            // Turns a reply code into a bool. Zero means success. Anything else, whether a device
            // code, -998, -999 or a local code such as the 4 from LBDSPLINE, is described through
            // BladDodajOpis and yields false.
            if (i == 0)
            {
                return true;
            }
            else
            {
                BladDodajOpis(i);
                return false;
            }
        }

        private int OtworzKase()
        {
            return LBDSP(1, false, "");
        }

        private bool Test()
        {
            DataReceivedError = "";
            LBTRSHDR(0, 0, "");
            DataReceivedError = "";
            TransactionLine((byte)1, "karta", (decimal)1.0," ", 'A', (decimal)2.0, (decimal)2.0, (decimal)0.0);
            MessageBox.Show(DataReceivedError);
            byte[] P = new byte[13];
            P[0] = (byte)0;
            P[1] = (byte)0;
            P[2] = (byte)0;
            P[3] = (byte)0;
            P[4] = (byte)0;
            P[5] = (byte)0;
            P[6] = (byte)0;
            P[7] = (byte)0;
            P[8] = (byte)1;
            P[9] = (byte)0;
            P[10] = (byte)1;
            P[11] = (byte)6;
            P[12] = (byte)0;

            string[] param0 = new string[0];
            string[] nazwa_form_plat = new string[] { "przelew" };
            decimal[] wplaty = new decimal[] { 1 };

            int i = this.LBTRXEND1(P, "1", "kasjer", "numer_systemowy", param0, nazwa_form_plat, (decimal)2, (decimal)1,  wplaty);
            if (i > 0)
            {
                MessageBox.Show( DataReceivedError );
            }
            this.TransactionCancel();
            return true;
        }

        //sprawdzanie czy drukarka dziła
        private bool IsReceived()
        {
            // Probes the device. It sends CAN and discards up to 6 polls of reply, then sends ENQ
            // and reads up to 40 polls. 0x11 characters are trimmed from both ends, and the device
            // counts as present only if the first remaining character is in the 0x60 to 0x6F range
            // that SendENQ also accepts. A silent device costs about 2.3 s per call.
            SendCAN();
            ReadPort(3);
            SendPort("05");
            string str = ReadPort(20);
            str = str.TrimStart((char)17);
            str = str.TrimEnd((char)17);
            if (str == string.Empty)
            {
                return false;
            }
            char ch = str[0];
            if ((ch >= 96) && (ch <= 111))
            {
                return true;
            }
            return false;
        }


        #region niewykorzystane
        private DateTime LBSENDCK()
        {
            return new DateTime(0);
        }

        private string polishToMazowia(string utf8String, int len)
        {
            // Each character found in charUtf8 is replaced by the character whose code is the
            // charMazovia byte at the same index; other characters are kept. Since those codes are
            // below 256, ASCII-mode SendPort writes each one as a single raw byte.
            if (utf8String.Length > 40)
                utf8String = utf8String.Remove(len);
            System.Text.StringBuilder sb = new System.Text.StringBuilder(utf8String, len);
            for (int i = 0; i < utf8String.Length; ++i)
            {
                for (int j = 0; j < charUtf8.Length; ++j)
                {
                    if (utf8String[i] == charUtf8[j])
                    {
                        sb[i] = (char)charMazovia[j];

                    }
                }
            }
            return sb.ToString();
        }
        private string polishToAscii2(string utf8String, int len)
        {
            // Replaces the characters of charUtf8 with the plain letters at the same index in
            // charAscii. stringToAscii then turns any remaining non-ASCII character into '?' and
            // cuts the text to len. For example, 'Gęś' becomes 'Ges'.
            if( utf8String.Length > 40 )
                utf8String = utf8String.Remove(len);
            System.Text.StringBuilder sb = new System.Text.StringBuilder(utf8String, len);
            for (int i = 0; i < utf8String.Length; ++i)
            {
                for (int j = 0; j < charUtf8.Length; ++j)
                {
                    if (utf8String[i] == charUtf8[j])
                    {
                        sb[i] = charAscii[j];

                    }
                }
            }
            utf8String = stringToAscii(sb.ToString(), len);
            return utf8String;
        }

        #endregion
        #endregion

        #region ASCII Declaration

        /// <summary>
        /// Member values follow declaration order, so each equals its ASCII code: NUL is 0, ENQ 5,
        /// DLE 16, CAN 24, ESC 27 and Space 32.
        /// </summary>
        private enum ASCII
        {
            /// <summary>
            /// Null
            /// </summary>
            /// <comments>Used to pad a byte, usually ignored,
            /// also used as a C string null terminator,
            /// 00000000
            /// </comments>
            NUL,
            /// <summary>
            /// Start of Heading
            /// </summary>
            /// <comments>First char of a message header,
            /// 00000001
            /// </comments>
            SOH,
            /// <summary>
            /// Start of Text
            /// </summary>
            /// <comments>Often signals the end of a header,
            /// and the start of text, 
            /// 00000010
            /// </comments>
            STX,
            /// <summary>
            /// End of Text
            /// </summary>
            /// <comments>Often signals the end of a message,
            /// 00000011
            /// </comments>
            ETX,
            /// <summary>
            /// End of Transmission
            /// </summary>
            /// <comments>
            /// 00000100
            /// </comments>
            EOT,
            /// <summary>
            /// Enquiry
            /// </summary>
            /// <comments>Signals to a terminal a request 
            /// to identify itself,//polecenie identyfikacji
            /// 00000101
            /// </comments>
            ENQ,
            /// <summary>
            /// Acknowledgement
            /// </summary>
            /// <comments>Signals acceptance of a message,
            /// 00000110
            /// </comments>
            ACK,
            /// <summary>
            /// Bell
            /// </summary>
            /// <comments>Terminal alert on older devices,
            /// 00000111
            /// </comments>
            BEL,
            /// <summary>
            /// Backspace
            /// </summary>
            /// <comments>
            /// 00001000
            /// </comments>
            BS,
            /// <summary>
            /// Horizontal Tab
            /// </summary>
            /// <comments>
            /// 00001001
            /// </comments>
            TAB,
            /// <summary>
            /// Line Feed
            /// </summary>
            /// <comments>
            /// 00001010
            /// </comments>
            LF,
            /// <summary>
            /// Vertical Tab
            /// </summary>
            /// <comments>
            /// 00001011
            /// </comments>
            VT,
            /// <summary>
            /// Form Feed
            /// </summary>
            /// <comments>
            /// 00001100
            /// </comments>
            FF,
            /// <summary>
            /// Carriage Return
            /// </summary>
            /// <comments>
            /// 00001101
            /// </comments>
            CR,
            /// <summary>
            /// Shift Out
            /// </summary>
            /// <comments>
            /// 00001110
            /// </comments>
            SO,
            /// <summary>
            /// Shift In
            /// </summary>
            /// <comments>
            /// 00001111
            /// </comments>
            SI,
            /// <summary>
            /// Data Link Escape
            /// </summary>
            /// <comments>
            /// 00010000
            /// </comments>
            DLE,
            /// <summary>
            /// Device Control 1
            /// </summary>
            /// <comments>
            /// 00010001
            /// </comments>
            DC1,
            /// <summary>
            /// Device Control 2
            /// </summary>
            /// <comments>
            /// 00010010
            /// </comments>
            DC2,
            /// <summary>
            /// Device Control 3
            /// </summary>
            /// <comments>
            /// 00010011
            /// </comments>
            DC3,
            /// <summary>
            /// Device Control 4
            /// </summary>
            /// <comments>
            /// 00010100
            /// </comments>
            DC4,
            /// <summary>
            /// Negative Acknowledgement
            /// </summary>
            /// <comments>
            /// 00010101
            /// </comments>
            NAK,
            /// <summary>
            /// Synchronous Idle
            /// </summary>
            /// <comments>
            /// 00010110
            /// </comments>
            SYN,
            /// <summary>
            /// End of Transmitt Black
            /// </summary>
            /// <comments>
            /// 00010111
            /// </comments>
            ETB,
            /// <summary>
            /// Cancel 
            /// </summary>
            /// <comments>
            /// 00011000
            /// </comments>
            CAN,
            /// <summary>
            /// End of Medium
            /// </summary>
            /// <comments>
            /// 00011001
            /// </comments>
            EM,
            /// <summary>
            /// Substitute 
            /// </summary>
            /// <comments>
            /// 00011010
            /// </comments>
            SUB,
            /// <summary>
            /// Escape 
            /// </summary>
            /// <comments>
            /// 00011011
            /// </comments>
            ESC,
            /// <summary>
            /// File Separator
            /// </summary>
            /// <comments>
            /// 00011100
            /// </comments>
            FS,
            /// <summary>
            /// Group Separator 
            /// </summary>
            /// <comments>
            /// 00011101
            /// </comments>
            GS,
            /// <summary>
            /// Record Separator
            /// </summary>
            /// <comments>
            /// 00011110
            /// </comments>
            RS,
            /// <summary>
            /// Unit SeparatorGS
            /// </summary>
            /// <comments>
            /// 00011111
            /// </comments>
            US,
            /// <summary>
            /// Space 
            /// </summary>
            /// <comments>
            /// 00100000
            /// </comments>
            Space
        }
        #endregion
    }
}
