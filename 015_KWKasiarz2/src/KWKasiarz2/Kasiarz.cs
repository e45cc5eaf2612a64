/*
 * Drives a fiscal receipt printer that is loaded at run time as a plugin implementing
 * ALNOVIAKasiarz, and prints receipts, invoices and the daily report through it. Settings are read
 * in the constructor and supply the plugin file name, the serial port parameters and the option
 * flags that every later call checks. Callers fill the pending line list with ClearTransactionLine
 * and AddTransactionLine, then call TransactionEnd or TransactionEndF. These load the printer on
 * first use, open the port, and send start, lines, discounts and end in that order. Failures are
 * recorded in ErrorInt and ErrorString rather than thrown, progress text goes out through
 * EventStatus, and when logging is on the printer's StrLog is appended to a per-day file.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO.Ports;
using System.Windows.Forms;
using KWKasiarzPlugin;

namespace KWKasiarz2
{
    /// <summary>
    /// Holds at most one loaded printer and one pending line list at a time, so a single instance
    /// serves one printer number and one transaction after another, never several at once.
    /// </summary>
    public class Kasiarz
    {
        #region Metody i Parametry
        //Parametry
        private ALNOVIAKasiarz drukarka;
        /// <summary>
        /// Created and read in the constructor for the printer number given there; it supplies the
        /// model file, port parameters and flags such as BezZamykania, DrukPlatnosc, TrybTestowy
        /// and Logi.
        /// </summary>
        private _Settings settings;
        /// <summary>
        /// Passed to _Settings in the constructor and stored here.
        /// </summary>
        private byte nrWieleDrukarek = 1;

        //Metody
        public ALNOVIAKasiarz Drukarka
        {
            get { return drukarka; }
            set { drukarka = value; }
        }
        /// <summary>
        /// Replacing the settings takes effect on the next InitializeDrukarki or PortOpen call; an
        /// already loaded printer keeps the port it opened.
        /// </summary>
        public _Settings Settings
        {
            get { return this.settings; }
            set { this.settings = value; }
        }
        #endregion

        public object port;

        //Zdarzenia
        public delegate void EventHandle(string status);
        /// <summary>
        /// Invoked only through StatusOK, which swallows any exception, so leaving it unassigned
        /// does not break a transaction.
        /// </summary>
        public EventHandle EventStatus;

        /// <summary>
        /// Together with errorInt, set only by StatusError and never reset, so they hold the most
        /// recent recorded error, which may come from an earlier call.
        /// </summary>
        private string errorString = "";
        private int errorInt = 0;
        public string ErrorString { get { return errorString; } }
        public int ErrorInt { get { return errorInt; } }

        /// <summary>
        /// Pending lines for the next receipt or invoice. Neither TransactionEnd nor
        /// TransactionEndF clears it, and both rewrite Guantity and Gross in place while rounding,
        /// so the caller clears it with ClearTransactionLine before building the next document.
        /// </summary>
        private List<TransactionLine> line;

        /// <summary>
        /// Only reads settings and prepares an empty line list; no plugin is loaded and no port is
        /// opened until InitializeDrukarki runs, directly or from a transaction method.
        /// </summary>
        public Kasiarz(byte nrWieleDrukarek)
        {
            this.settings = new _Settings(nrWieleDrukarek);
            this.settings.Read();
            this.nrWieleDrukarek = nrWieleDrukarek;
            this.line = new List<TransactionLine>();
        }

        /// <summary>
        /// Expects Drukarka to be loaded already; an open port returns true at once, otherwise the
        /// result of the plugin's PortOpen with the configured parameters is returned.
        /// </summary>
        public bool PortOpen()
        {
            return drukarka.IsOpen ? true : drukarka.PortOpen(Settings.Port.PortName, Settings.Port.BaudRate, Settings.Port.DataBits, Settings.Port.Parity, Settings.Port.StopBits, Settings.Port.Handshake);
        }

        /// <summary>
        /// Any open port is closed first. Then the first exported type in the chosen assembly that
        /// implements ALNOVIAKasiarz is created and its port is opened. Drukarka is kept only if the
        /// port is open; otherwise the next matching type is tried. Any load failure leaves
        /// Drukarka null.
        /// </summary>
        public void InitializeDrukarki()
        {
            // The next plugin instance opens the same configured port, so an open one is closed
            // first; any failure while closing is ignored.
            try { if (Drukarka != null && Drukarka.IsOpen) Drukarka.PortClose(); }
            catch { }

            //ładowanie modelu
            if (Settings.Option.Model == "")
            {
                // With no model configured the user is told so and Drukarka is left null, which
                // later makes the transaction methods record the "not configured" error.
                MessageBox.Show("Brak wybranego modelu drukarki fiskalnej");
                drukarka = null;
                return;
            }
            try
            {
                // Model is a file name resolved against Application.StartupPath; a missing or
                // unloadable file throws, which the empty catch below absorbs before Drukarka is
                // set to null.
                Assembly dllToLoad = Assembly.LoadFrom(System.IO.Path.Combine(Application.StartupPath, Settings.Option.Model));
                foreach (var single in dllToLoad.GetExportedTypes())
                {
                    // The interface is matched by its simple name only, so any exported type
                    // implementing an interface with that name is taken, whatever its namespace.
                    if (single.GetInterface(typeof(ALNOVIAKasiarz).Name) != null)
                    {
                        drukarka = (ALNOVIAKasiarz)Activator.CreateInstance(single);
                        
                        // The return value of PortOpen is not used; IsOpen is checked below to
                        // decide whether this instance is kept.
                        if (!drukarka.IsOpen)
                            drukarka.PortOpen(Settings.Port.PortName, Settings.Port.BaudRate, Settings.Port.DataBits, Settings.Port.Parity, Settings.Port.StopBits, Settings.Port.Handshake);

                        // The terminal number is set on every candidate instance, including one
                        // that is discarded afterwards.
                        drukarka.NrTerm = Settings.Option.Numer;

                        // An open port ends the search whether or not LastError reports Cancel;
                        // the transaction methods check for Cancel themselves after opening and
                        // fail then.
                        if (drukarka.IsOpen && drukarka.LastError == (int)ErrEnum.Cancel)																	   
                            return;
                        else if (drukarka.IsOpen)
                            return;
                        else
                            Drukarka = null;
                    }
                }
            }
            catch { }
            // Reached when no exported type had an open port or when loading threw, for example an
            // assembly with no implementing type, so Drukarka ends null.
            Drukarka = null;
        }




        /// <summary>
        /// The list persists across transactions, so this is the only way to start a new document
        /// with no lines.
        /// </summary>
        public void ClearTransactionLine()
        {
            this.line.Clear();
        }

        /// <summary>
        /// Lines equal in name, unit, VAT letter, price, type and discount are merged: adding a
        /// 2.50 item with gross 2.50 twice gives one line with quantity 2 and gross 5.00. The
        /// merged line keeps a single Discount value, which the transaction methods apply once to
        /// the summed Gross. Discount lines with negative Gross merge by the same keys.
        /// </summary>
        public void AddTransactionLine(string name, double quantity, string unit, char vat, decimal price, decimal gross, byte typ, decimal discount)
        {
            foreach (TransactionLine test in this.line)
            {
                if (test.Name == name && test.Unit == unit && test.Vat == vat && test.Price == price && test.Typ == typ && test.Discount == discount)
                {
                    test.Guantity += quantity;
                    test.Gross += gross;
                    return;
                }
            }
            this.line.Add(new TransactionLine(name, quantity, unit, vat, price, gross, typ, discount));
        }

        /// <summary>
        /// Maps the four amounts to fixed payment slots in the order cash, card, transfer, other,
        /// each with an empty description, and forwards to the array overload.
        /// </summary>
        public bool TransactionEnd(decimal gotowka, decimal karta, decimal przelew, decimal inne, decimal rabat, bool otworzKase, byte zaakraglajIlosc, string NrTranzakcji)
        {
            decimal[] kwota = { gotowka, karta, przelew, inne };

            TypPlatnosci[] platnosc = { TypPlatnosci.gotowka, TypPlatnosci.karta, TypPlatnosci.przelew, TypPlatnosci.inne };

            string[] opisPlatnosci = { "", "", "", "" };

            return TransactionEnd(kwota, platnosc, opisPlatnosci, rabat, otworzKase, zaakraglajIlosc, NrTranzakcji);
        }

        /// <summary>
        /// Filled by InformacjeKasowe after a printed receipt, with both counter ref slots pointing
        /// at this one field; test mode resets it to 0 on success, and TransactionEndF never
        /// changes it.
        /// </summary>
        int nrParagonu = 0;
        public int NrParagonu { get { return nrParagonu; } }

        /// <summary>
        /// Prints the pending lines as a receipt: rounds, loads and opens the printer, optionally
        /// opens the drawer, starts the transaction, sends item lines, spreads whole-receipt
        /// discounts over VAT rates, then ends with or without payments. Returns true when the end
        /// call succeeded; every false return leaves the reason in ErrorInt and ErrorString.
        /// </summary>
        public bool TransactionEnd(decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, decimal rabat, bool otworzKase, byte zaakraglajIlosc, string NrTranzakcji)
        {
            try
            {
                #region Zaokraglenie wartosci opowiednio do tego na ile miejsc zaokraglac ilosc i obliczanie wartosci towaru
                // Quantity is rounded to zaakraglajIlosc decimals by formatting and parsing back
                // in the current culture, and Gross is recomputed as quantity times Price to two
                // decimals, replacing whatever Gross was added. Example: quantity 0.3333 with 2
                // decimals becomes 0.33, and at price 3.00 Gross becomes 0.99. After this the sign
                // of Gross is the sign of quantity times Price, which decides which of the two
                // loops below handles the line.
                for (int i = 0; i < line.Count; i++)
                {
                    line[i].Guantity = double.Parse(line[i].Guantity.ToString("F" + zaakraglajIlosc));
                    line[i].Gross = decimal.Parse((((decimal)line[i].Guantity) * line[i].Price).ToString("F2"));
                }
                #endregion

                #region Inicjalizacja drukarki
                // The first transaction loads the plugin lazily; if loading fails Drukarka stays
                // null and the method falls through to the "not configured" error.
                if (Drukarka == null) InitializeDrukarki();

                if (Drukarka != null)
                {
                    StatusOK("Otwieranie portu");
                    // The port can be open already when BezZamykania left it open after the
                    // previous transaction.
                    if (!Drukarka.IsOpen)
                        Drukarka.PortOpen(Settings.Port.PortName, Settings.Port.BaudRate, Settings.Port.DataBits, Settings.Port.Parity, Settings.Port.StopBits, Settings.Port.Handshake);
                    // DataReceivedError is read before PortClose, so the recorded text comes from
                    // the failing open rather than from the close.
                    if (!Drukarka.IsOpen)
                    {
                        string err = Drukarka.DataReceivedError;
                        Drukarka.PortClose();
                        StatusError(Drukarka.LastError, err);
                        return false;
                    }
                    else if ((ErrEnum)Drukarka.LastError == ErrEnum.Cancel)
                    {
                        string err = Drukarka.DataReceivedError;
                        Drukarka.PortClose();
                        StatusError(Drukarka.LastError, err);
                        return false;
                    }
                    #endregion

                    #region Otwieranie szuflady
                    // The drawer command is sent twice with a 50 ms pause, and both results are
                    // ignored, so a drawer failure never stops the receipt.
                    if (otworzKase)
                    {
                        StatusOK("Otwarcie kasy");
                        Drukarka.OtworzSzuflade();
                        System.Threading.Thread.Sleep(50);
                        Drukarka.OtworzSzuflade();
                    }
                    #endregion



                    // Test mode prints no lines: it reads the cash register info three times with
                    // pauses of 50, 100 and 150 ms and fails as soon as one read leaves the
                    // receipt number at 0. On success the number is reset to 0 and true is
                    // returned; the finally block still logs and closes the port.
                    if (Settings.Option.TrybTestowy)
                    {
                        string stat = "";

                        StatusOK("Tryb testowy");
                        DateTime dt = DateTime.Now;
                        nrParagonu = 0;
                        System.Threading.Thread.Sleep(50);
                        Drukarka.InformacjeKasowe(ref dt, ref nrParagonu, ref nrParagonu, ref stat);
                        if (nrParagonu == 0) return false;
                        System.Threading.Thread.Sleep(100);
                        Drukarka.InformacjeKasowe(ref dt, ref nrParagonu, ref nrParagonu, ref stat);
                        if (nrParagonu == 0) return false;
                        System.Threading.Thread.Sleep(150);
                        Drukarka.InformacjeKasowe(ref dt, ref nrParagonu, ref nrParagonu, ref stat);
                        if (nrParagonu == 0) return false;

                        nrParagonu = 0;
                        return true;
                    }
                    #region Start Transakcji
                    // Starting the transaction with the caller's transaction number must succeed
                    // before any line is sent; on failure the started transaction is cancelled and
                    // the port is closed regardless of BezZamykania.
                    StatusOK("Transaction Start");
                    if (!Drukarka.TransactionStart(NrTranzakcji))
                    {
                        string err = Drukarka.DataReceivedError;
                        Drukarka.TransactionCancel();
                        Drukarka.PortClose();
                        StatusError(Drukarka.LastError, err);
                        return false;
                    }
                    #endregion

                    #region Zliczenia podatków i uzyskiwanie wartości
                    // countGross becomes the total sent at the end; the seven per-letter sums
                    // collect net item values and later serve as the bases for whole-receipt
                    // discounts.
                    decimal countGross = 0;
                    // A byte, so after 255 sent lines it wraps to 0 because C# arithmetic is
                    // unchecked by default.
                    byte counter = 1;
                    decimal valueVatATo89 = 0;
                    decimal valueVatBTo22 = 0;
                    decimal valueVatCTo7 = 0;
                    decimal valueVatDTo5 = 0;
                    decimal valueVatETo3 = 0;
                    decimal valueVatFTo0 = 0;
                    decimal valueVatGTo100 = 0;

                    foreach (TransactionLine test in line)
                    {
                        // Items come first; a line with Gross exactly 0 passes this test and also
                        // the Gross <= 0 test of the discount loop, so it is handled twice.
                        if (test.Gross >= 0)
                        {
                            StatusOK("Transaction Line " + counter);

                            // The net value is used only for the totals; the printer receives the
                            // original Gross with the discount type and amount. Type 1 subtracts
                            // the discount as an amount, type 2 as a percentage: Gross 10.00 with
                            // 15 gives 1.50 off and a net of 8.50. Other types, or a discount of 0
                            // or less, keep Gross.
                            decimal obliczenia = test.Gross;
                            //obliczam jeszcze raz wartość w przypadku jeśli jest to rabat procentowy
                            if (test.Typ == 1 && test.Discount > 0)
                            {
                                obliczenia = test.Gross - test.Discount;
                            }
                            else if (test.Typ == 2 && test.Discount > 0)
                            {
                                decimal value = Convert.ToDecimal((test.Gross * (test.Discount / 100)).ToString("F2"));

                                obliczenia = test.Gross - value;
                            }

                            countGross += obliczenia;
                            // On a rejected line the message gets the line name appended, the
                            // transaction is cancelled, and the port is closed unless BezZamykania
                            // is set.
                            if (!Drukarka.TransactionLine(counter, test.Name, test.Guantity, test.Unit, test.Vat, test.Price, test.Gross, (TypRabatu)test.Typ, test.Discount))
                            {
                                string err = Drukarka.DataReceivedError + "\r\n" + test.Name;
                                Drukarka.TransactionCancel();
                                if (!Settings.Option.BezZamykania) Drukarka.PortClose();
                                StatusError(Drukarka.LastError, err);
                                return false;
                            }
                            else counter++;

                            // A VAT letter outside A to G still adds to countGross but to no rate
                            // total, so a whole-receipt discount cannot be spread onto it.
                            if (test.Vat == 'A') valueVatATo89 += obliczenia;
                            else if (test.Vat == 'B') valueVatBTo22 += obliczenia;
                            else if (test.Vat == 'C') valueVatCTo7 += obliczenia;
                            else if (test.Vat == 'D') valueVatDTo5 += obliczenia;
                            else if (test.Vat == 'E') valueVatETo3 += obliczenia;
                            else if (test.Vat == 'F') valueVatFTo0 += obliczenia;
                            else if (test.Vat == 'G') valueVatGTo100 += obliczenia;
                        }
                    }
                    // Sum of discounts applied at the end: positive shares from lines with a blank
                    // VAT letter and negative Gross values from lines with a letter, so the two
                    // kinds can offset each other. Its sign decides the discount type passed in
                    // payment mode.
                    decimal saveRabatTransakcyjny = 0;
                    #endregion

                    #region Rabaty na koncu w transakcji
                    // Second pass over the same list, now handling only discount lines; item
                    // totals are complete at this point.
                    foreach (TransactionLine test in line)
                    {
                        if (test.Gross <= 0)
                        {

                            if (test.Vat == ' ')
                            {
                                bool error = false;
                                // The discount amount is made positive so it can be compared with
                                // the per-rate totals.
                                decimal value = test.Gross * -1;       // wartość rabatu
                                decimal valueVatAFrom89 = 0;        // wartość rabatu dzielona przy podatku A
                                decimal valueVatBFrom22 = 0;        // wartość rabatu dzielona przy podatku B
                                decimal valueVatCFrom7 = 0;         // wartość rabatu dzielona przy podatku C
                                decimal valueVatDFrom5 = 0;         // wartość rabatu dzielona przy podatku D
                                decimal valueVatEFrom3 = 0;         // wartość rabatu dzielona przy podatku E
                                decimal valueVatFFrom0 = 0;         // wartość rabatu dzielona przy podatku F
                                decimal valueVatGFrom100 = 0;       // wartość rabatu dzielona przy podatku G

                                #region rabat na poszczególne podatki
                                // The whole-receipt discount is filled rate by rate in the fixed
                                // order A, B, C, D, E, F, G. A rate whose total is 0 passes
                                // neither test and takes no share of the discount.
                                if ((value > 0) && (value <= valueVatATo89)) { valueVatAFrom89 = value; value -= valueVatAFrom89; }
                                // When the remaining discount is at least the rate's total, that
                                // rate takes its total less 0.01. Example: A total 10.00, B total
                                // 20.00, discount 15.00: A takes 9.99 and leaves 5.01, which fits
                                // B, so B takes 5.01. A discount exactly equal to A's total is
                                // taken whole by the first test and stops there. Any amount still
                                // left after G is neither sent nor subtracted from countGross.
                                if ((value) > 0 && valueVatATo89 > 0 && (value >= valueVatATo89)) { valueVatAFrom89 = valueVatATo89 - 0.01M; value -= valueVatAFrom89; }

                                if (((value) > 0) && (value <= valueVatBTo22)) { valueVatBFrom22 = value; value -= valueVatBFrom22; }
                                if (((value) > 0) && valueVatBTo22 > 0 && (value >= valueVatBTo22)) { valueVatBFrom22 = valueVatBTo22 - 0.01M; value -= valueVatBFrom22; }

                                if (((value) > 0) && (value <= valueVatCTo7)) { valueVatCFrom7 = value; value -= valueVatCFrom7; }
                                if (((value) > 0) && valueVatCTo7 > 0 && (value >= valueVatCTo7)) { valueVatCFrom7 = valueVatCTo7 - 0.01M; value -= valueVatCFrom7; }

                                if (((value) > 0) && (value <= valueVatDTo5)) { valueVatDFrom5 = value; value -= valueVatDFrom5; }
                                if (((value) > 0) && valueVatDTo5 > 0 && (value >= valueVatDTo5)) { valueVatDFrom5 = valueVatDTo5 - 0.01M; value -= valueVatDFrom5; }

                                if (((value) > 0) && (value <= valueVatETo3)) { valueVatEFrom3 = value; value -= valueVatEFrom3; }
                                if (((value) > 0) && valueVatETo3 > 0 && (value >= valueVatETo3)) { valueVatEFrom3 = valueVatETo3 - 0.01M; value -= valueVatEFrom3; }

                                if (((value) > 0) && (value <= valueVatFTo0)) { valueVatFFrom0 = value; value -= valueVatFFrom0; }
                                if (((value) > 0) && valueVatFTo0 > 0 && (value >= valueVatFTo0)) { valueVatFFrom0 = valueVatFTo0 - 0.01M; value -= valueVatFFrom0; }

                                if (((value) > 0) && (value <= valueVatGTo100)) { valueVatGFrom100 = value; value -= valueVatGFrom100; }
                                if (((value) > 0) && valueVatGTo100 > 0 && (value >= valueVatGTo100)) { valueVatGFrom100 = valueVatGTo100 - 0.01M; value -= valueVatGFrom100; }
                                #endregion

                                #region rabat 
                                // Each non-zero share is sent as its own discount line with the
                                // rate's total as base; counter only numbers the status text. A
                                // failure sets error and the remaining rates are still sent before
                                // error is checked.
                                if (valueVatAFrom89 > 0)
                                {
                                    StatusOK("Transaction Line " + counter++);
                                    if (!Drukarka.TransactionLineRabat('A', test.Name, valueVatATo89, TypRabatu.procentowy, valueVatAFrom89)) error = true;
                                }
                                if (valueVatBFrom22 > 0)
                                {
                                    StatusOK("Transaction Line " + counter++);
                                    if (!Drukarka.TransactionLineRabat('B', test.Name, valueVatBTo22, TypRabatu.procentowy, valueVatBFrom22)) error = true;
                                }
                                if (valueVatCFrom7 > 0)
                                {
                                    StatusOK("Transaction Line " + counter++);
                                    if (!Drukarka.TransactionLineRabat('C', test.Name, valueVatCTo7, TypRabatu.procentowy, valueVatCFrom7)) error = true;
                                }
                                if (valueVatDFrom5 > 0)
                                {
                                    StatusOK("Transaction Line " + counter++);
                                    if (!Drukarka.TransactionLineRabat('D', test.Name, valueVatDTo5, TypRabatu.procentowy, valueVatDFrom5)) error = true;
                                }
                                if (valueVatEFrom3 > 0)
                                {
                                    StatusOK("Transaction Line " + counter++);
                                    if (!Drukarka.TransactionLineRabat('E', test.Name, valueVatETo3, TypRabatu.procentowy, valueVatEFrom3)) error = true;
                                }
                                if (valueVatFFrom0 > 0)
                                {
                                    StatusOK("Transaction Line " + counter++);
                                    if (!Drukarka.TransactionLineRabat('F', test.Name, valueVatFTo0, TypRabatu.procentowy, valueVatFFrom0)) error = true;
                                }
                                if (valueVatGFrom100 > 0)
                                {
                                    StatusOK("Transaction Line " + counter++);
                                    if (!Drukarka.TransactionLineRabat('G', test.Name, valueVatGTo100, TypRabatu.procentowy, valueVatGFrom100)) error = true;
                                }
                                #endregion

                                #region ifError
                                // Any rejected share cancels the whole transaction, so no
                                // partially discounted receipt is ended.
                                if (error)
                                {
                                    string err = Drukarka.DataReceivedError;
                                    Drukarka.TransactionCancel();
                                    if (!Settings.Option.BezZamykania) Drukarka.PortClose();
 

                                    StatusError(Drukarka.LastError, err);
                                    return false;
                                }
                                #endregion

                                // Both totals move by the sum of the shares actually sent; with
                                // the 15.00 example above, countGross drops by 15.00. The rate
                                // totals are not reduced, so a second blank-letter discount line
                                // is spread again over the same bases.
                                saveRabatTransakcyjny += valueVatAFrom89 + valueVatBFrom22 + valueVatCFrom7 + valueVatDFrom5 + valueVatEFrom3 + valueVatFFrom0 + valueVatGFrom100;
                                countGross -= valueVatAFrom89 + valueVatBFrom22 + valueVatCFrom7 + valueVatDFrom5 + valueVatEFrom3 + valueVatFFrom0 + valueVatGFrom100;
                            }
                            else
                            {

                                bool error = false;

                                // A discount line carrying its own VAT letter is applied only to
                                // that rate. It is passed as the negative Gross. It is then
                                // added to countGross, which lowers countGross, and added
                                // to saveRabatTransakcyjny, which lowers it.
                                if (test.Vat == 'A' && !Drukarka.TransactionLineRabat('A', test.Name, valueVatATo89, TypRabatu.procentowy, test.Gross)) error = true;
                                if (test.Vat == 'B' && !Drukarka.TransactionLineRabat('B', test.Name, valueVatBTo22, TypRabatu.procentowy, test.Gross)) error = true;
                                if (test.Vat == 'C' && !Drukarka.TransactionLineRabat('C', test.Name, valueVatCTo7, TypRabatu.procentowy, test.Gross)) error = true;
                                if (test.Vat == 'D' && !Drukarka.TransactionLineRabat('D', test.Name, valueVatDTo5, TypRabatu.procentowy, test.Gross)) error = true;
                                if (test.Vat == 'E' && !Drukarka.TransactionLineRabat('E', test.Name, valueVatETo3, TypRabatu.procentowy, test.Gross)) error = true;
                                if (test.Vat == 'F' && !Drukarka.TransactionLineRabat('F', test.Name, valueVatFTo0, TypRabatu.procentowy, test.Gross)) error = true;
                                if (test.Vat == 'G' && !Drukarka.TransactionLineRabat('G', test.Name, valueVatGTo100, TypRabatu.procentowy, test.Gross)) error = true;

                                #region ifError
                                if (error)
                                {
                                    string err = Drukarka.DataReceivedError;
                                    Drukarka.TransactionCancel();
                                    if (!Settings.Option.BezZamykania) Drukarka.PortClose();
                                    StatusError(Drukarka.LastError, err);
                                    return false;
                                }
                                #endregion

                                // A letter outside A to G sends nothing but still lowers both
                                // totals; for example, Gross -2.00 cuts countGross by 2.00.
                                countGross += test.Gross;
                                saveRabatTransakcyjny += test.Gross;
                            }
                        }
                    }
                    #endregion

                    #region koniec drukowania paragonu

                    // DrukPlatnosc selects between ending with only the total and ending with the
                    // payment breakdown and discount data.
                    StatusOK("Transaction Finish");

                    if (!Settings.Option.DrukPlatnosc)
                    {
                        // The total is passed for both amount arguments. After a successful end
                        // the receipt number is read; a number of 0 or less records an error while
                        // the method still returns true.
                        if (Drukarka.TransactionEnd(countGross, countGross, "", "", ""))
                        {
                            string stat = "";
                            DateTime dt = DateTime.Now;
                            Drukarka.InformacjeKasowe(ref dt, ref nrParagonu, ref nrParagonu, ref stat);
                            string error0 = Drukarka.DataReceivedError;

                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            if (nrParagonu <= 0) StatusError(Drukarka.LastError, error0);

                            return true;
                        }
                        else
                        {
                            string error = Drukarka.DataReceivedError;
                            Drukarka.TransactionCancel();
                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            StatusError(Drukarka.LastError, error);
                            return false;
                        }
                    }
                    else
                    {
                        // Discount type is percentage only when the summed end-of-receipt
                        // discounts are positive; the rabat argument is passed through unchanged
                        // and is not part of countGross.
                        TypRabatu typRabatu = TypRabatu.brak;
                        if (saveRabatTransakcyjny > 0) typRabatu = TypRabatu.procentowy;

                        if (Drukarka.TransactionEnd(kwota, platnosc, opisPlatnosci, countGross, typRabatu, rabat, "", "", ""))
                        {
                            string stat = "";
                            DateTime dt = DateTime.Now;
                            Drukarka.InformacjeKasowe(ref dt, ref nrParagonu, ref nrParagonu, ref stat);
                            string error0 = Drukarka.DataReceivedError;

                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            if (nrParagonu <= 0) StatusError(Drukarka.LastError, error0);
                            return true;
                        }
                        else
                        {
                            string error = Drukarka.DataReceivedError;
                            // LastError is captured before TransactionCancel, so the recorded code
                            // belongs to the failed end call.
                            int err = Drukarka.LastError;
                            Drukarka.TransactionCancel();
                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            StatusError(err, error);
                            return false;
                        }
                    }
                    #endregion
                }

                // Reached only when no printer could be loaded; -1 marks this case in ErrorInt.
                if ((Drukarka != null) && (!Settings.Option.BezZamykania)) Drukarka.PortClose();
                StatusError(-1, "Druk. fisk. nie skonfigurowana");

                return false;
            }
            catch (Exception e)
            {
                // The exception's full text, including the stack trace, becomes ErrorString.
                Drukarka.PortClose();
                StatusError(Drukarka.LastError, e.ToString());
                return false;
            }
            finally
            {
                // Runs on every path, test mode and early returns included. The log file name
                // combines the terminal number and the current short date; the line appended is a
                // timestamp followed by StrLog. Any failure while logging is swallowed so it
                // cannot change the return value.
                try
                {
                    if (Settings.Option.Logi)
                    {
                        if (!System.IO.Directory.Exists(Application.StartupPath + "\\logi"))
                            System.IO.Directory.CreateDirectory(Application.StartupPath + "\\logi");
                        if (!System.IO.File.Exists(Application.StartupPath + "\\logi\\" + "KWKasiarz" + settings.Option.Numer + "_" + DateTime.Now.ToShortDateString() + ".log"))
                            System.IO.File.Create(Application.StartupPath + "\\logi\\" + "KWKasiarz" + settings.Option.Numer + "_" + DateTime.Now.ToShortDateString() + ".log").Close();

                        System.IO.File.AppendAllText(Application.StartupPath + "\\logi\\" + "KWKasiarz" + settings.Option.Numer + "_" + DateTime.Now.ToShortDateString() + ".log", Environment.NewLine + DateTime.Now.ToString() + Drukarka.StrLog + Environment.NewLine);
                    }
                }
                catch { }
                // With BezZamykania set the port stays open for the next transaction, which then
                // skips PortOpen.
                if ((Drukarka != null) && (!Settings.Option.BezZamykania)) Drukarka.PortClose();
            }
        }

        /// <summary>
        /// Maps three amounts to cash, card and transfer slots, with konto going to the transfer
        /// slot and no "other" slot, then forwards to the array overload; the upper-case locals are
        /// plain copies.
        /// </summary>
        public bool TransactionEndF(string numer, string odbiorca1, string odbiorca2, string odbiorca3, string nip, DateTime termin_platnosci, bool odroczona_platnosc,
            decimal gotowka, decimal karta, decimal konto, bool otworzKase, byte zaakraglajIlosc)
        {
            string NUMER = numer;
            string ODBIORCA1 = odbiorca1;
            string ODBIORCA2 = odbiorca2;
            string ODBIORCA3 = odbiorca3;
            string NIP = nip;
            DateTime TERMIN_PLATNOSCI = termin_platnosci;
            bool ODROCZONA_PLATNOSC = odroczona_platnosc;

            decimal[] kwota = { gotowka, karta, konto };

            TypPlatnosci[] platnosc = { TypPlatnosci.gotowka, TypPlatnosci.karta, TypPlatnosci.przelew};

            string[] opisPlatnosci = { "", "", "" };

            return TransactionEndF(NUMER, ODBIORCA1, ODBIORCA2, ODBIORCA3, NIP, TERMIN_PLATNOSCI, ODROCZONA_PLATNOSC, kwota, platnosc, opisPlatnosci, otworzKase,
                zaakraglajIlosc);
        }

        /// <summary>
        /// Prints the pending lines as an invoice. Unlike TransactionEnd, it keeps the caller's
        /// Gross and only rounds it, opens the drawer once and can fail on it, builds a payment
        /// text for the printer, sends every line as an item without spreading discounts over VAT
        /// rates, and never reads back a receipt number.
        /// </summary>
        public bool TransactionEndF(string numer, string odbiorca1, string odbiorca2, string odbiorca3, string nip, DateTime termin_platnosci, bool odroczona_platnosc,
            decimal[] kwota, TypPlatnosci[] platnosc, string[] opisPlatnosci, bool otworzKase, byte zaakraglajIlosc)
        {
            try
            {
                #region Zaokraglenie wartosci opowiednio do tego na ile miejsc zaokraglac ilosc i obliczanie wartosci towaru
                for (int i = 0; i < line.Count; i++)
                {
                    line[i].Guantity = double.Parse(line[i].Guantity.ToString("F" + zaakraglajIlosc));
                    // Gross is only rounded to two decimals here, for example 12.3456 becomes
                    // 12.35, so quantity and price are not used to recompute it.
                    line[i].Gross = decimal.Parse(line[i].Gross.ToString("F2"));
                }
                #endregion

                #region Inicjalizacja drukarki
                if (Drukarka == null) InitializeDrukarki();

                if (Drukarka != null)
                {
                    StatusOK("Otwieranie portu");
                    if (!Drukarka.IsOpen)
                        Drukarka.PortOpen(Settings.Port.PortName, Settings.Port.BaudRate, Settings.Port.DataBits, Settings.Port.Parity, Settings.Port.StopBits, Settings.Port.Handshake);
                    if (!Drukarka.IsOpen)
                    {
                        string err = Drukarka.DataReceivedError;
                        Drukarka.PortClose();
                        StatusError(Drukarka.LastError, err);
                        return false;
                    }
                    else if ((ErrEnum)Drukarka.LastError == ErrEnum.Cancel)
                    {
                        string err = Drukarka.DataReceivedError;
                        Drukarka.PortClose();
                        StatusError(Drukarka.LastError, err);
                        return false;
                    }
                    #endregion

                    #region Otwieranie szuflady
                    if (otworzKase)
                    {
                        StatusOK("Otwarcie kasy");
                        // A false result from the drawer command is tolerated when LastError still
                        // reports NoError; any other error aborts before the transaction starts.
                        if (!Drukarka.OtworzSzuflade() && (ErrEnum)Drukarka.LastError != ErrEnum.NoError)
                        {
                            string err = Drukarka.DataReceivedError;
                            Drukarka.PortClose();
                            StatusError(Drukarka.LastError, err);
                            return false;
                        }
                    }
                    #endregion

                    #region Start Transakcji
                    StatusOK("Transaction Start");
                    // Payment description text; it goes to TransactionStartF and again to
                    // TransactionEndF in payment mode.
                    string SUMA_PLATNOSCI = "";
                    //a tu działania szczególnie dla POSNETA bo on jako jednego z parametrów w transakcji potrzebuje sumę wszystkich płatności
                    if (Drukarka.Name == "Protokół POSNET")
                    {
                        
                            //trzeba zebrać wszystkie typy płatności i zamienić je na string, ponieważ w tej drukarce jest to parametr wymagany w wystawianiu paragonu
                            for (int i=0;i<kwota.Length;i++)
                            {
                                // For the printer whose Name matches the string checked above,
                                // slots with a positive amount are joined with "; ", and only the
                                // first slot also gets its amount. Example: amounts 50.00, 0,
                                // 20.00 give "gotówką 50.00 PLN; przelewem". The separator depends
                                // only on the index, so amounts 0 and 30.00 give "; kartą". The
                                // deferred-payment flag is not used in this branch.
                                if( (kwota[i]>0)&&(platnosc!=null) )
                                {
                                    if(i>0) SUMA_PLATNOSCI+= "; ";
                                    if(opisPlatnosci[i]!="") SUMA_PLATNOSCI += opisPlatnosci[i];
                                    else if(platnosc[i]==TypPlatnosci.gotowka) SUMA_PLATNOSCI+= "gotówką";
                                    else if(platnosc[i]==TypPlatnosci.karta) SUMA_PLATNOSCI+= "kartą";
                                    else if(platnosc[i]==TypPlatnosci.przelew) SUMA_PLATNOSCI+= "przelewem";
                                    else SUMA_PLATNOSCI+= "inne"; 
                                    
                                    if(i==0 && kwota.Length>1)
                                        SUMA_PLATNOSCI+= " "+kwota[0]+" PLN";
                                }
                            }    
                    }
                    else
                    {
                        // For other printers, deferred payment replaces the list with the due date
                        // text; otherwise the names are concatenated, each with a trailing space
                        // and no amounts, so 50.00, 0, 20.00 give "gotówką przelewem ".
                        if (odroczona_platnosc) SUMA_PLATNOSCI = "odroczono do dnia " + termin_platnosci.ToShortDateString();
                        else for (int i = 0; i < kwota.Length; i++)
                            {
                                if ((kwota[i] > 0) && (platnosc != null))
                                {
                                    if (opisPlatnosci[i] != "") SUMA_PLATNOSCI += opisPlatnosci[i];
                                    else if (platnosc[i] == TypPlatnosci.gotowka) SUMA_PLATNOSCI += "gotówką ";
                                    else if (platnosc[i] == TypPlatnosci.karta) SUMA_PLATNOSCI += "kartą ";
                                    else if (platnosc[i] == TypPlatnosci.przelew) SUMA_PLATNOSCI += "przelewem ";
                                    else SUMA_PLATNOSCI += "inne ";
                                }
                            }
                    }
    

                    // The invoice date sent is the current time; the payment deadline reaches the
                    // printer only inside the deferred-payment text built above.
                    if (!Drukarka.TransactionStartF(numer, odbiorca1, odbiorca2, odbiorca3, nip, DateTime.Now, SUMA_PLATNOSCI))
                    {
                        string err = Drukarka.DataReceivedError;
                        Drukarka.TransactionCancel();
                        if (!Settings.Option.BezZamykania) Drukarka.PortClose();
                        StatusError(Drukarka.LastError, err);
                        return false;
                    }
                    #endregion

                    #region Zliczenia podatków i uzyskiwanie wartości
                    // Here countGross sums the net value of every line, discount lines included,
                    // since there is no separate discount pass.
                    decimal countGross = 0;
                    byte counter = 1;
                    foreach (TransactionLine test in line)
                    {
                        StatusOK("Transaction Line " + counter);

                        decimal value = test.Gross;
                        //obliczam jeszcze raz wartość w przypadku jeśli jest to rabat procentowy
                        if (test.Typ == 1 && test.Discount > 0)
                        {
                            value = test.Gross - test.Discount;
                        }
                        else if (test.Typ == 2 && test.Discount > 0)
                        {
                            decimal value1 = Convert.ToDecimal((test.Gross * (test.Discount / 100)).ToString("F2"));

                            value = test.Gross - value1;
                        }

                        countGross += value;
                        // The net value is sent in the gross slot together with the discount type
                        // and amount, unlike TransactionEnd, which sends the original Gross.
                        if (!Drukarka.TransactionLine(counter, test.Name, test.Guantity, test.Unit, test.Vat, test.Price, value, (TypRabatu)test.Typ, test.Discount))
                        {
                            string err = Drukarka.DataReceivedError;

                            Drukarka.TransactionCancel();
                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();
                            StatusError(Drukarka.LastError, err);
                            return false;
                        }
                        else counter++;
                    }
                    #endregion

                    #region koniec drukowania faktury
                    StatusOK("Transaction Finish");
                    if (!Settings.Option.DrukPlatnosc)
                    {
                        // NrParagonu is changed only by TransactionEnd, so the check below sees
                        // the value that method or test mode left, and records an error while the
                        // return stays true when it is not positive.
                        if (Drukarka.TransactionEndF(countGross))
                        {
                            string error = Drukarka.DataReceivedError;

                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            if (nrParagonu <= 0) StatusError(Drukarka.LastError, error);
                            return true;
                        }
                        else
                        {
                            string error = Drukarka.DataReceivedError;
                            Drukarka.TransactionCancel();
                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            StatusError(Drukarka.LastError, error);
                            return false;
                        }
                    }
                    else
                    {

                        // Payment mode always passes no discount type and a zero discount, and
                        // repeats the payment text built before the start.
                        if (Drukarka.TransactionEndF(kwota, platnosc, opisPlatnosci, countGross, TypRabatu.brak, 0, "", "", "", SUMA_PLATNOSCI, "", ""))
                        {
                            string error = Drukarka.DataReceivedError;

                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            if (nrParagonu <= 0) StatusError(Drukarka.LastError, error);
                            return true;
                        }
                        else
                        {
                            string error = Drukarka.DataReceivedError;
                            int err = Drukarka.LastError;
                            Drukarka.TransactionCancel();
                            if (!Settings.Option.BezZamykania) Drukarka.PortClose();

                            StatusError(err, error);
                            return false;
                        }
                    }
                    #endregion
                }

                // Reached only when no printer could be loaded, with the same -1 code as
                // TransactionEnd.
                if (Drukarka != null && !Settings.Option.BezZamykania) Drukarka.PortClose();
                StatusError(-1, "Druk. fisk. nie skonfigurowana");

                return false;
            }
            catch (Exception e)
            {
                Drukarka.PortClose();
                StatusError(Drukarka.LastError, e.ToString());
                return false;
            }
            finally
            {
                try
                {
                    if (Settings.Option.Logi)
                    {
                        if (!System.IO.Directory.Exists(Application.StartupPath + "\\logi"))
                            System.IO.Directory.CreateDirectory(Application.StartupPath + "\\logi");
                        if (!System.IO.File.Exists(Application.StartupPath + "\\logi\\" + "KWKasiarz" + settings.Option.Numer + "_" + DateTime.Now.ToShortDateString() + ".log"))
                            System.IO.File.Create(Application.StartupPath + "\\logi\\" + "KWKasiarz" + settings.Option.Numer + "_" + DateTime.Now.ToShortDateString() + ".log").Close();

                        // Same log file as TransactionEnd, but the entry is StrLog first and the
                        // timestamp after it.
                        System.IO.File.AppendAllText(Application.StartupPath + "\\logi\\" + "KWKasiarz" + settings.Option.Numer + "_" + DateTime.Now.ToShortDateString() + ".log", Drukarka.StrLog + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine);
                    }
                }
                catch { }
                if (Drukarka != null && !Settings.Option.BezZamykania) Drukarka.PortClose();
            }
        }

        /// <summary>
        /// Forwards progress text to EventStatus; an unassigned event or a throwing subscriber is
        /// ignored.
        /// </summary>
        void StatusOK(string stat)
        {
            try
            {
                this.EventStatus(stat);
            }
            catch { }
        }

        /// <summary>
        /// Only stores the code and text; it raises no event and does not stop the caller, which
        /// must return itself.
        /// </summary>
        void StatusError(int err, string stat)
        {
            errorInt = err;
            errorString = stat;
        }

        /// <summary>
        /// Prints the daily report for today's date and, when asked, compares the printer clock
        /// with the computer's. With no printer loaded the block is skipped and true is returned; a
        /// port that will not open returns false without recording an error. The port is closed in
        /// finally even when BezZamykania is set.
        /// </summary>
        public bool DaportDobowy(bool sprawdzDaty)
        {
            try
            {
                #region Inicjalizacja
                if (Drukarka == null) InitializeDrukarki();
                #endregion

                if (Drukarka != null)
                {
                    #region Otwieranie portu
                    if (!Drukarka.IsOpen)
                        Drukarka.PortOpen(Settings.Port.PortName, Settings.Port.BaudRate, Settings.Port.DataBits, Settings.Port.Parity, Settings.Port.StopBits, Settings.Port.Handshake);
                    if (!Drukarka.IsOpen)
                    {
                        string err = Drukarka.DataReceivedError;
                        Drukarka.PortClose();
                        return false;
                    }
                    #endregion

                    #region Raport Dobowy
                    // If the dated report is refused, the user may retry without a date by
                    // choosing Yes; No or Cancel returns false, as does a failed retry.
                    if (!Drukarka.RaportDobowy(DateTime.Today))
                    {
                        if (MessageBox.Show(Drukarka.DataReceivedError + "\r\nCzy mimo to chcesz spróbować wydrukować raport dobowy z błędną datą?", "Błąd wydruku raportu dobowego", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            if (!Drukarka.RaportDobowy(null)) return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    if (sprawdzDaty)
                    {
                        DateTime dtDrukarka = Drukarka.GetDateTime();
                        DateTime dtSystem = DateTime.Now;

                        // The clocks may differ by up to 120 seconds either way: PC 12:05:00
                        // against printer 12:02:30 differs by 150 s and prompts, while 12:04:00
                        // differs by 90 s and does not.
                        if (dtSystem > dtDrukarka.AddSeconds(120) || dtSystem < dtDrukarka.AddSeconds(-120))
                        {
                            if (MessageBox.Show("Ustawiona data i godzina na komputerze to " + dtSystem + ".\r\n" +
                            "Data i godzina ustawiona na drukarce fiskalnej to " + dtDrukarka + ".\r\n" +
                            "Wybierz 'Tat' aby poprawić datę i godzinę zapisaną na drukarce fiskalnej\r\n" +
                            "lub jeśli nie jesteś pewien czy data na komputerze jest prawidłowo ustawiona wybierz 'Nie'", "Godzina systemowa jest różna od godziny na drukarce fiskalnej", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                // The printer clock is set to the current PC time with the literal
                                // arguments shown; a failure only shows the printer's message, and
                                // the method still returns true.
                                if (!Drukarka.ZmienGodzine(DateTime.Now, "001", "kierownik")) MessageBox.Show(Drukarka.DataReceivedError, "Błąd");
                            }
                        }
                    }
                    #endregion
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception, including one from a dialog or the clock call, returns false; the
                // port is still closed in finally.
                return false;
            }
            finally
            {
                // Unlike the transaction methods, this always closes the port, so the next
                // transaction reopens it.
                if (Drukarka != null) Drukarka.PortClose();
            }
        }
    }
}
