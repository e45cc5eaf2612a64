using System;
using System.Globalization;
using System.Windows.Forms;
using KWKasiarz2;

namespace Start
{
    /// <summary>
    /// The fiscal printer as the hotel program drives it: a Kasiarz (settings in KWKasiarz2.ini
    /// beside Start.exe, whose Option.Model names the plug-in DLL) given the sale's lines.
    /// </summary>
    static class Fiscal
    {
        /// <summary>
        /// Prints a receipt of "name;qty;unit;vat;price" lines (a blank vat and a negative price
        /// is a discount on the whole receipt); cash pays up to the total, a card the rest.
        /// </summary>
        public static string Receipt(string[] items, decimal? cash)
        {
            Kasiarz kasiarz = new Kasiarz(1);
            decimal total = 0;
            foreach (string item in items)
            {
                string[] f = item.Split(';');
                double quantity = double.Parse(f[1], CultureInfo.InvariantCulture);
                decimal price = decimal.Parse(f[4], CultureInfo.InvariantCulture);
                decimal gross = Math.Round((decimal)quantity * price, 2);
                kasiarz.AddTransactionLine(f[0], quantity, f[2], f[3].Trim() == "" ? ' ' : f[3].Trim()[0], price, gross, 0, 0);
                total += gross;
            }
            decimal gotowka = cash ?? total;
            decimal karta = Math.Max(0, total - gotowka);
            if (kasiarz.TransactionEnd(gotowka, karta, 0, 0, 0, false, 2, ""))
                return "Receipt " + kasiarz.NrParagonu + ": " + total.ToString("F2", CultureInfo.InvariantCulture) + " (cash " + gotowka.ToString("F2", CultureInfo.InvariantCulture) + ", card " + karta.ToString("F2", CultureInfo.InvariantCulture) + ")";
            return "Error " + kasiarz.ErrorInt + ": " + kasiarz.ErrorString;
        }

        /// <summary>The daily report, with the printer-clock check.</summary>
        public static string DailyReport()
        {
            return new Kasiarz(1).DaportDobowy(true) ? "Daily report printed" : "Daily report not printed";
        }

        /// <summary>The main window's Fiscal printer menu.</summary>
        public static ToolStripMenuItem Menu()
        {
            var menu = new ToolStripMenuItem("Fiscal printer");
            menu.DropDownItems.Add("Receipt...", null, (s, e) => ReceiptDialog());
            menu.DropDownItems.Add("Daily report", null, (s, e) => MessageBox.Show(DailyReport(), "Fiscal printer"));
            return menu;
        }

        static void ReceiptDialog()
        {
            using (var form = new Form { Text = "Receipt", Width = 420, Height = 300 })
            {
                var lines = new TextBox { Multiline = true, Dock = DockStyle.Fill };
                var cash = new TextBox { Dock = DockStyle.Bottom, Text = "" };
                var print = new Button { Text = "Print", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.Add(lines);
                form.Controls.Add(new Label { Text = "One line each: name;qty;unit;vat;price", Dock = DockStyle.Top });
                form.Controls.Add(new Label { Text = "Cash (empty: all)", Dock = DockStyle.Bottom });
                form.Controls.Add(cash);
                form.Controls.Add(print);
                if (form.ShowDialog() != DialogResult.OK) return;
                string[] items = Array.FindAll(lines.Lines, l => l.Split(';').Length == 5);
                decimal? paid = cash.Text.Trim() == "" ? (decimal?)null : decimal.Parse(cash.Text, CultureInfo.InvariantCulture);
                MessageBox.Show(Receipt(items, paid), "Fiscal printer");
            }
        }
    }
}
