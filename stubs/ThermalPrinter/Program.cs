// Stand-in for a fiscal printer speaking the ESC P protocol (Thermal 2.02 and Innova DF1).
// It is not a printer: it reads frames on stdin, answers on stdout (socat joins both to a pty
// that the plug-in opens as its serial port) and appends what a printer would print to a file.
// Usage: ThermalPrinter.exe <printout file> [thermal|df1]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Main recovers the last receipt number and the invoice count from an existing printout, then
/// reads stdin byte by byte. Outside a frame, ENQ (0x05) and DLE (0x10) get a one-character status,
/// ENQ's built from lastOk, inTransaction and lastError; ESC P opens a frame, CAN (0x18) drops it,
/// and ESC \ passes it to Handle, with Mazovia bytes already turned to Polish letters. Handle keeps
/// a run command's error code for the next ENQ. $h opens a transaction that $l and $L fill per VAT
/// rate and $e, $x or $y end; a printed one is added to the day's totals, which #r prints and
/// clears.
/// </summary>
class Program
{
    const char ESC = (char)27;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    // Mazovia codes of the Polish letters the plug-ins send, in the plug-ins' order.
    static readonly byte[] Mazovia = { 145, 162, 134, 158, 146, 167, 166, 141, 164, 144, 163, 143, 152, 156, 161, 160, 149, 165 };
    const string Polish = "ęóąśłżźćńĘÓĄŚŁŻŹĆŃ";
    static readonly string[] Rates = { "23.00", "8.00", "5.00", "0.00", "zw", "100", "101" };

    static string printout;
    static bool df1;
    static Stream output;
    static TimeSpan clockOffset = TimeSpan.Zero;
    static int receiptNo, invoiceNo, reportNo, lastError;
    static bool inTransaction, invoice, lastOk = true;
    static readonly List<string> body = new List<string>();
    static readonly decimal[] perRate = new decimal[7];
    static readonly decimal[] daily = new decimal[7];
    static int dailyReceipts;

    static void Main(string[] args)
    {
        printout = args[0];
        df1 = args.Length > 1 && args[1] == "df1";
        if (File.Exists(printout))
            foreach (string l in File.ReadAllLines(printout))
            {
                if (l.StartsWith("PARAGON FISKALNY nr ")) receiptNo = int.Parse(l.Substring(20));
                if (l.StartsWith("FAKTURA VAT nr ")) invoiceNo++;
            }
        Stream input = Console.OpenStandardInput();
        output = Console.OpenStandardOutput();
        StringBuilder frame = null;
        int prev = -1, b;
        while ((b = input.ReadByte()) >= 0)
        {
            if (frame == null)
            {
                if (b == 0x05) Reply(((char)(0x60 | 8 | (lastOk ? 4 : 0) | (inTransaction ? 2 : 0) | (lastError == 0 ? 1 : 0))).ToString());
                else if (b == 0x10) Reply(((char)(0x70 | 4)).ToString());
                else if (b == 'P' && prev == 27) frame = new StringBuilder();
            }
            else if (b == 0x18) frame = null;
            else if (b == '\\' && prev == 27)
            {
                string text = frame.ToString(0, frame.Length - 1);
                frame = null;
                Handle(text);
            }
            else frame.Append(Decode((byte)b));
            prev = b;
        }
    }

    static char Decode(byte b)
    {
        int i = Array.IndexOf(Mazovia, b);
        return i >= 0 ? Polish[i] : (char)b;
    }

    static void Reply(string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        output.Write(bytes, 0, bytes.Length);
        output.Flush();
    }

    static string Checksum(string s)
    {
        int x = 0xFF;
        foreach (char c in s) x ^= c < 256 ? c : Mazovia[Polish.IndexOf(c)];
        return x.ToString("X2");
    }

    static void Print(params string[] lines)
    {
        File.AppendAllText(printout, string.Join(Environment.NewLine, lines) + Environment.NewLine, new UTF8Encoding(false));
    }

    static decimal Amount(string s) { return decimal.Parse(s.Trim(), Inv); }
    static string Money(decimal d) { return d.ToString("F2", Inv); }
    static DateTime Now { get { return DateTime.Now + clockOffset; } }

    // A frame: parameters separated by ';', a two-character command ('$' or '#' and a letter),
    // then the command's text, ending with a checksum where the sender adds one.
    static void Handle(string frame)
    {
        int c = frame.IndexOfAny(new[] { '$', '#' });
        if (c < 0 || c + 1 >= frame.Length) { Answer(1, 'E', ""); return; }
        string[] ps = c == 0 ? new string[0] : frame.Substring(0, c).Split(';');
        string cmd = frame.Substring(c, 2), text = frame.Substring(c + 2);
        if (text.Length >= 2 && Checksum(frame.Substring(0, frame.Length - 2)) == text.Substring(text.Length - 2))
            text = text.Substring(0, text.Length - 2);
        int err = 0;
        string data = "";
        bool sum = false;
        try
        {
            switch (cmd)
            {
                case "#e": break;
                case "#c":
                    DateTime n = Now;
                    data = string.Join(";", n.ToString("yy"), n.Month, n.Day, n.Hour, n.Minute, n.Second);
                    break;
                case "$c":
                    DateTime set = new DateTime(2000 + int.Parse(ps[0]), int.Parse(ps[1]), int.Parse(ps[2]), int.Parse(ps[3]), int.Parse(ps[4]), int.Parse(ps[5]));
                    clockOffset = set - DateTime.Now;
                    Print("ZMIANA ZEGARA " + set.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
                case "#s":
                    if (ps.Length > 0 && ps[0] == "1") { data = "1;7/" + string.Join("/", Rates) + "/"; sum = true; }
                    else data = Now.ToString("yy;MM;dd") + "/" + reportNo + "/" + invoiceNo + "/" + Money(daily.Sum()) + "/" + dailyReceipts + "/" + receiptNo + "/";
                    break;
                case "#u": data = "STAND-IN PRINTER"; sum = true; break;
                case "$h": err = Start(ps, text); break;
                case "$l": err = Line(ps, text); break;
                case "$L": err = RateDiscount(ps, text); break;
                case "$z": if (!inTransaction) err = 21; else body.Add(text.TrimEnd('\r')); break;
                case "$e": err = ps.Length > 0 && ps[0] == "0" ? Cancel() : End(text, false); break;
                case "$x": case "$y": err = End(text, true); break;
                case "$d": Print("SZUFLADA OTWARTA"); break;
                case "#r": err = DailyReport(); break;
                case "#o": case "#k": Print("RAPORT " + cmd + " " + string.Join(";", ps) + " " + text.Replace('\r', ' ')); break;
                case "#p": Print("LOGOWANIE " + text.Replace('\r', ' ')); break;
                case "#q": Print("WYLOGOWANIE " + text.Replace('\r', ' ')); break;
                case "#l": Print(""); break;
                default: err = 1; break;
            }
        }
        catch (Exception) { err = err == 0 ? 1 : err; }
        lastOk = err == 0;
        lastError = err;
        Answer(err, char.ToUpper(cmd[1]), data, sum);
    }

    static void Answer(int err, char letter, string data, bool sum = false)
    {
        string reply = err + "#" + letter + data;
        Reply(ESC + "P" + reply + (sum ? Checksum(reply) : "") + ESC + "\\");
    }

    static int Start(string[] ps, string text)
    {
        if (inTransaction) return 95;
        body.Clear();
        Array.Clear(perRate, 0, 7);
        inTransaction = true;
        invoice = ps.Length >= 6;
        string[] t = text.Split('\r');
        if (invoice)
        {
            body.Add("FAKTURA VAT nr " + t[0]);
            body.Add("Nabywca: " + string.Join(" ", t.Skip(1).Take(3).Where(s => s.Trim() != "")) + " NIP " + t[4].Trim());
        }
        else if (text.Trim() != "") body.Add("Nr systemowy " + text.Trim().TrimStart('#'));
        return 0;
    }

    // name CR quantity+unit CR vat/price/gross/[discount/]
    static int Line(string[] ps, string text)
    {
        if (!inTransaction) return 21;
        string[] t = text.Split('\r');
        string q = t[1];
        int d = 0;
        while (d < q.Length && (char.IsDigit(q[d]) || q[d] == '.')) d++;
        decimal qty = Amount(q.Substring(0, d));
        string[] v = t[2].Split('/');
        int rate = v[0][0] - 'A';
        if (rate < 0 || rate > 6) return 18;
        decimal price = Amount(v[1]), gross = Amount(v[2]);
        if (Math.Abs(Math.Round(qty * price, 2) - gross) > 0.01m) return 20;
        decimal value = gross, discount = 0;
        string kind = ps.Length > 1 ? ps[1] : "0";
        if (v.Length > 4 && v[3] != "")
        {
            bool percent = df1 && kind == "2";
            discount = percent ? Math.Round(gross * Amount(v[3]) / 100, 2) : Amount(v[3]);
            if (discount > gross) return 20;
            value = gross - discount;
        }
        body.Add(t[0] + " " + q.Substring(0, d) + (q.Length > d ? " " + q.Substring(d) : "") + " x " + Money(price) + " = " + Money(gross) + " " + v[0][0]);
        if (discount != 0) body.Add("  rabat -" + Money(discount));
        perRate[rate] += value;
        return 0;
    }

    // Innova DF1: discount on one VAT rate's total; kind 3 is an amount, 1 a percentage.
    static int RateDiscount(string[] ps, string text)
    {
        if (!inTransaction) return 21;
        int rate = int.Parse(ps[0]);
        string[] v = text.Split('/');
        decimal total = Amount(v[0]);
        decimal discount = ps[1] == "3" ? Math.Abs(Amount(v[1])) : Math.Round(total * Amount(v[1]) / 100, 2);
        if (discount > perRate[rate]) return 20;
        perRate[rate] -= discount;
        body.Add("RABAT " + (char)('A' + rate) + " -" + Money(discount));
        return 0;
    }

    static int Cancel()
    {
        if (inTransaction) Print("PARAGON ANULOWANY", "");
        inTransaction = false;
        body.Clear();
        return 0;
    }

    // The amounts come after the last CR; the first is TOTAL. With payment forms ($x, $y) the
    // names of the non-cash forms come in the CR-separated text before it.
    static int End(string text, bool forms)
    {
        if (!inTransaction) return 29;
        string[] t = text.Split('\r');
        string[] a = t[t.Length - 1].Split('/');
        decimal total = perRate.Sum();
        if (total == 0) return 23;
        if (Amount(forms ? a[0] : a[1]) != total) return 27;
        var lines = new List<string>();
        lines.Add(invoice ? body[0] : "PARAGON FISKALNY nr " + (receiptNo + 1));
        lines.Add(Now.ToString("yyyy-MM-dd HH:mm"));
        lines.AddRange(invoice ? body.Skip(1) : body);
        for (int r = 0; r < 7; r++)
            if (perRate[r] != 0)
            {
                decimal pct = Rates[r] == "zw" || Rates[r].Length == 3 ? 0 : Amount(Rates[r]);
                lines.Add("SPRZEDAZ OPODATK. " + (char)('A' + r) + " " + Money(perRate[r]) + "  PTU " + (Rates[r] == "zw" ? "zw" : Rates[r] + "%") + " " + Money(Math.Round(perRate[r] * pct / (100 + pct), 2)));
            }
        lines.Add("SUMA PLN " + Money(total));
        decimal paid;
        if (!forms)
        {
            paid = Amount(a[0]);
            lines.Add("Gotowka " + Money(paid));
        }
        else if (t.Length > 9)
        {   // Innova DF1 $x: total/0/cash/card/0/0/0/0/change/, the card name in the 7th text
            paid = Amount(a[2]) + Amount(a[3]);
            if (Amount(a[2]) > 0) lines.Add("Gotowka " + Money(Amount(a[2])));
            if (Amount(a[3]) > 0) lines.Add("Karta" + t[6].TrimEnd() + " " + Money(Amount(a[3])));
        }
        else
        {   // Thermal $y: total/total-forms/0/cash/form.../0/, the form names after the 3 heads
            paid = Amount(a[3]);
            if (paid > 0) lines.Add("Gotowka " + Money(paid));
            for (int i = 4; i < a.Length - 2; i++)
            {
                paid += Amount(a[i]);
                string name = t.Length > i ? t[i - 1].Trim() : "";
                lines.Add((name == "" ? "Inna forma" : name) + " " + Money(Amount(a[i])));
            }
        }
        if (paid > total) lines.Add("Reszta " + Money(paid - total));
        lines.Add(invoice ? "KONIEC FAKTURY" : "KONIEC PARAGONU");
        lines.Add("");
        Print(lines.ToArray());
        if (invoice) invoiceNo++; else receiptNo++;
        for (int r = 0; r < 7; r++) daily[r] += perRate[r];
        dailyReceipts++;
        inTransaction = false;
        return 0;
    }

    static int DailyReport()
    {
        if (inTransaction) return 95;
        reportNo++;
        var lines = new List<string> { "RAPORT DOBOWY nr " + reportNo, Now.ToString("yyyy-MM-dd HH:mm") };
        for (int r = 0; r < 7; r++)
            if (daily[r] != 0) lines.Add("SPRZEDAZ " + (char)('A' + r) + " " + Rates[r] + " " + Money(daily[r]));
        lines.Add("LICZBA PARAGONOW " + dailyReceipts);
        lines.Add("SUMA " + Money(daily.Sum()));
        lines.Add("");
        Print(lines.ToArray());
        Array.Clear(daily, 0, 7);
        dailyReceipts = 0;
        return 0;
    }
}
