// Stand-in for the Innova fiscal-printer ActiveX object "innovax.printer" (COM does not run
// here). It is not a printer: it keeps a document the way the driver's calls build it and
// appends what a printer would print to a file, the file named by ComPort; the day's sales per
// rate, until the daily report, are kept beside it in that name with ".day" added.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace innovax
{
    /// <summary>
    /// OpenPort binds the object to the file named by ComPort and zeroes the counters and day
    /// totals when that name changes. It then recovers the last receipt number from the printout
    /// and the day totals from the .day file. Begin, called through LBTRSHDR or LBFVHDR, opens a
    /// document, and Item adds lines to per-rate sums. TRpx sets a discount that TRpxs takes off
    /// one rate, and TRpayIn, TRpfn and TRrest gather payments. End, through LBTREXIT, LBTRXEND1 or
    /// LBFVTREXIT, checks the total, prints, saves the day totals and calls TRclear. Failures go
    /// through Fail, which keeps the code for LBERNRQ and returns 0; document calls that succeed
    /// return 1.
    /// </summary>
    public class printer
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] Rates = { "23.00", "8.00", "5.00", "0.00", "zw", "100" };

        string file;
        bool open, inTransaction, invoice;
        int error, receiptNo, invoiceNo, reportNo;
        TimeSpan clockOffset = TimeSpan.Zero;
        readonly List<string> body = new List<string>(), payments = new List<string>();
        readonly decimal[] perRate = new decimal[7], daily = new decimal[7];
        decimal paid, change, discount;
        int discountKind;

        string DayFile { get { return file + ".day"; } }

        public string ComPort { get; set; }
        public string BaudRate { get; set; }

        // Another port is another printer, with its own counters.
        public bool OpenPort(bool wait)
        {
            if (file != ComPort)
            {
                receiptNo = invoiceNo = reportNo = 0;
                Array.Clear(daily, 0, 7);
                inTransaction = false;
            }
            file = ComPort;
            open = !string.IsNullOrEmpty(file);
            if (open && File.Exists(file))
                foreach (string l in File.ReadAllLines(file))
                    if (l.StartsWith("PARAGON FISKALNY nr ")) receiptNo = int.Parse(l.Substring(20));
            if (open && File.Exists(DayFile))
            {
                string[] day = File.ReadAllText(DayFile).Split(' ');
                for (int r = 0; r < 7; r++) daily[r] = decimal.Parse(day[r], Inv);
            }
            return open;
        }

        public void Close() { open = false; }
        public void LBSERM(int mode) { }
        public int LBERNRQ() { return error; }
        public int DLEread() { return 0x70 | 4; }
        public int ENQread() { return 0x60 | 8 | (error == 0 ? 4 : 0) | (inTransaction ? 2 : 0) | 1; }
        public void BEL() { }
        public int LBFSTRQpar() { return receiptNo; }
        public string LBSENDCK() { return (DateTime.Now + clockOffset).ToString("yyyy-MM-dd HH:mm", Inv); }

        public void LBSETCKstring(string dateTime)
        {
            DateTime set = DateTime.ParseExact(dateTime, "yyyy-MM-dd HH:mm:ss", Inv);
            clockOffset = set - DateTime.Now;
            Print("ZMIANA ZEGARA " + dateTime);
        }

        public void TRclear()
        {
            payments.Clear();
            paid = change = discount = 0;
            discountKind = 0;
        }

        public int LBTRSHDR(int lines)
        {
            return Begin(false, "PARAGON FISKALNY nr " + (receiptNo + 1));
        }

        public void TRsystemNumber(int mode, string number) { if (inTransaction) body.Add("Nr systemowy " + number); }

        // typ: 0 no discount, 1 an amount, 2 a percentage; ptu 1..6 are the rates A..F.
        public int LBTRSLN(int line, int typ, string name, double quantity, byte ptu, double price, double discount)
        {
            return Item(name, "", quantity, ptu - 1, price, typ, discount);
        }

        public int LBFVHDR(int mode, string number, string buyer, string nip)
        {
            int r = Begin(true, "FAKTURA VAT nr " + number);
            if (r == 1) body.Add("Nabywca: " + buyer.Replace("\r\n", " ").Trim() + " NIP " + nip);
            return r;
        }

        // ptu 0..5 are the rates A..F.
        public int LBFVLN(byte line, string unit, string name, double quantity, byte ptu, double price)
        {
            return Item(name, unit, quantity, ptu, price, 0, 0);
        }

        public void TRpayIn(int form, double amount, string name) { Pay("Gotowka", amount); }
        public void TRpfn(int mode, int form, int count, double amount, string name) { Pay(name.Trim() == "" ? "Karta" : name.Trim(), amount); }

        void Pay(string name, double amount)
        {
            if (amount == 0) return;
            payments.Add(name + " " + Money((decimal)amount));
            paid += (decimal)amount;
        }
        public void TRrest(int form, double amount, string name) { change = (decimal)amount; }
        // kind 3 is an amount, 1 a percentage; TRpxs takes it off the sales of one rate, 1..6 for A..F.
        public void TRpx(int kind, double value, string name) { discountKind = kind; discount = (decimal)value; }

        public void TRpxs(int rate, string name)
        {
            if (!inTransaction) { Fail(21); return; }
            if (rate < 1 || rate > 6) { Fail(18); return; }
            decimal off = discountKind == 3 ? discount : discountKind == 1 ? Math.Round(perRate[rate - 1] * discount / 100, 2) : 0;
            if (off > perRate[rate - 1]) { Fail(20); return; }
            perRate[rate - 1] -= off;
            body.Add("RABAT " + (char)('A' + rate - 1) + " -" + Money(off));
            error = 0;
        }

        public int LBTREXIT(double total) { return End((decimal)total, false); }
        public int LBTRXEND1(double total) { return End((decimal)total, true); }
        public int LBFVTREXIT(int mode, int a, int b, string lines, double total, string paidText, string buyer, string seller, double amount) { return End((decimal)total, false); }

        public void LBFOOTLIN(int code, int attr, string text) { if (text != "") Print(text); }

        public void CANCELTR()
        {
            if (inTransaction) Print("PARAGON ANULOWANY", "");
            inTransaction = false;
            error = 0;
        }

        public int LBDAYREP(int mode, string date)
        {
            if (!open || inTransaction) return Fail(95);
            reportNo++;
            var lines = new List<string> { "RAPORT DOBOWY nr " + reportNo, date };
            for (int r = 0; r < 7; r++)
                if (daily[r] != 0) lines.Add("SPRZEDAZ " + (char)('A' + r) + " " + Rates[r] + " " + Money(daily[r]));
            lines.Add("SUMA " + Money(daily.Sum()));
            lines.Add("");
            Print(lines.ToArray());
            Array.Clear(daily, 0, 7);
            File.Delete(DayFile);
            return 1;
        }

        public int LBFSKREP(string from, string to, byte option)
        {
            if (!open) return Fail(1);
            Print("RAPORT OKRESOWY " + from + " - " + to + " opcja " + option, "");
            return 1;
        }

        public int LBDSPdrawer()
        {
            if (!open) return Fail(1);
            Print("SZUFLADA OTWARTA");
            return 1;
        }

        int Fail(int code) { error = code; return 0; }
        static string Money(decimal d) { return d.ToString("F2", Inv); }

        int Begin(bool isInvoice, string title)
        {
            if (!open) return Fail(1);
            if (inTransaction) return Fail(95);
            body.Clear();
            body.Add(title);
            Array.Clear(perRate, 0, 7);
            invoice = isInvoice;
            inTransaction = true;
            error = 0;
            return 1;
        }

        int Item(string name, string unit, double quantity, int rate, double price, int typ, double discountValue)
        {
            if (!inTransaction) return Fail(21);
            if (rate < 0 || rate > 5) return Fail(18);
            decimal gross = Math.Round((decimal)quantity * (decimal)price, 2), off = 0;
            if (typ == 1) off = (decimal)discountValue;
            else if (typ == 2) off = Math.Round(gross * (decimal)discountValue / 100, 2);
            if (off > gross) return Fail(20);
            body.Add(name + " " + ((decimal)quantity).ToString(Inv) + (unit != "" ? " " + unit : "") + " x " + Money((decimal)price) + " = " + Money(gross) + " " + (char)('A' + rate));
            if (off != 0) body.Add("  rabat -" + Money(off));
            perRate[rate] += gross - off;
            error = 0;
            return 1;
        }

        // total is the sum of the lines less the rates' discounts.
        int End(decimal total, bool forms)
        {
            if (!inTransaction) return Fail(29);
            decimal sum = perRate.Sum();
            if (sum == 0) return Fail(23);
            if (total != sum) return Fail(27);
            var lines = new List<string>(body);
            lines.Insert(1, (DateTime.Now + clockOffset).ToString("yyyy-MM-dd HH:mm", Inv));
            for (int r = 0; r < 7; r++)
                if (perRate[r] != 0) lines.Add("SPRZEDAZ OPODATK. " + (char)('A' + r) + " " + Money(perRate[r]) + "  PTU " + Rates[r] + (Rates[r] == "zw" ? "" : "%"));
            lines.Add("SUMA PLN " + Money(sum));
            if (forms) lines.AddRange(payments);
            else lines.Add("Gotowka " + Money(sum));
            if (forms && change > 0) lines.Add("Reszta " + Money(change));
            lines.Add(invoice ? "KONIEC FAKTURY" : "KONIEC PARAGONU");
            lines.Add("");
            Print(lines.ToArray());
            if (invoice) invoiceNo++; else receiptNo++;
            for (int r = 0; r < 7; r++) daily[r] += perRate[r];
            File.WriteAllText(DayFile, string.Join(" ", daily.Select(d => d.ToString(Inv))));
            inTransaction = false;
            TRclear();
            error = 0;
            return 1;
        }

        void Print(params string[] lines)
        {
            File.AppendAllText(file, string.Join(Environment.NewLine, lines) + Environment.NewLine, new UTF8Encoding(false));
        }
    }
}
