/*
 * Seeds one hotel's receipts and invoices with their line items, then opens two reports that share
 * one grid window. Dialogs.Run opens the window for a period and hands the form to an action that
 * reads or saves the rows. Documents returns the new hotel id, which Report passes as the hotel_id
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    /// <summary>The cash report (003) and the settled advances report (053), which share its window.</summary>
    public class CashReportTests
    {
        /// <summary>Documents of the hotel in March 2030; returns the hotel id.</summary>
        internal static int Documents(CAbstractDataBase context)
        {
            int hotel = Db.NewHotelId();
            context.ExecuteNonQuery("INSERT INTO Klienci (Nazwisko, NIP) VALUES ('Kowalski', '111-22-33')");
            // MAX(KlientID) is taken as the client just inserted.
            object client = context.ExecuteScalar("SELECT MAX(KlientID) FROM Klienci");
            // Payment form ids are looked up by name; MIN picks one when names repeat. forms[0..3]
            // fill placeholders {2} to {5}.
            object[] forms = new[] { "Gotówka", "Karta płatnicza", "Przelew", "Inne" }.Select(n => context.ExecuteScalar("SELECT MIN(FormyPlatnosciID) FROM FormyPlatnosci WHERE Nazwa = '" + n + "'")).ToArray();
            // P/1 splits 100 cash and 50 card, P/2 is a 200 transfer late on the last day, F/1
            // (type 21) is 30 other, PF/1 is type 3, and P/3 falls after the period.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO dok_dokument (dok_typ, dok_nrpelny, dok_datawyst, dok_datautw, dok_klient_id, dok_platnosc1_id, dok_wbrutto1, dok_platnosc2_id, dok_wbrutto2, dok_rez_id, dok_hotel_id, dok_user_id) VALUES
                (1, 'P/1', '2030-03-02 10:00', '2030-03-02', {0}, {2}, 100, {3}, 50, 7, {1}, 1),
                (1, 'P/2', '2030-03-05 23:00', '2030-03-05', {0}, {4}, 200, NULL, 0, 8, {1}, 2),
                (21, 'F/1', '2030-03-03', '2030-03-03', {0}, {5}, 30, NULL, 0, 9, {1}, 1),
                (3, 'PF/1', '2030-03-03', '2030-03-03', {0}, {2}, 999, NULL, 0, 9, {1}, 1),
                (1, 'P/3', '2030-03-06', '2030-03-06', {0}, {2}, 500, NULL, 0, 9, {1}, 1)", client, hotel, forms[0], forms[1], forms[2], forms[3]));
            // Every document gets a Room item; P/2 and P/3 also get an advance deduction, and P/1
            // a breakfast.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO dok_pozycja (dpoz_dok_id, dpoz_nazwa, dpoz_netto, dpoz_vat, dpoz_brutto)
                SELECT dok_id, 'Room', 100, '8', 108 FROM dok_dokument WHERE dok_hotel_id = {0} UNION ALL
                SELECT dok_id, 'Advance F/0', -40, '8', -43.2 FROM dok_dokument WHERE dok_hotel_id = {0} AND dok_nrpelny IN ('P/2', 'P/3') UNION ALL
                SELECT dok_id, 'Breakfast', 20, '8', 21.6 FROM dok_dokument WHERE dok_hotel_id = {0} AND dok_nrpelny = 'P/1'", hotel));
            return hotel;
        }

        internal static IReport Report(CAbstractDataBase context, string name, int hotel)
        {
            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("hotel_id", hotel) };
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == name);
            // The parameters are also set on the report after GetReports returns it.
            report.Parameters = parameters;
            return report;
        }

        [Fact]
        public void ListsTheDocumentsOfThePeriodSplitByPaymentForm()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Documents(context);
            List<string> rows = null;
            Dialogs.Run(() => Report(context, "CashReportBasedOnInvoicesAndReceiptsReport", hotel).Generate(context),
                new DateTime(2030, 3, 1), new DateTime(2030, 3, 5), form => rows = Dialogs.Rows(form));

            // Three rows remain: P/1, P/2 and F/1. PF/1 and P/3 are out.
            Assert.Equal(3, rows.Count);
            // Items are joined with "; ", followed by the cash, card, transfer and other amounts.
            Assert.Contains(rows, r => r.EndsWith("|Kowalski|P/1|Room; Breakfast|100.00|50.00|0.00|0.00"));
            Assert.Contains(rows, r => r.EndsWith("|Kowalski|P/2|Room; Advance F/0|0.00|0.00|200.00|0.00"));
            Assert.Contains(rows, r => r.EndsWith("|Kowalski|F/1|Room|0.00|0.00|0.00|30.00"));
        }

        [Fact]
        public void SettledAdvancesListsTheDeductedAdvancesOfThePeriodOnly()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Documents(context);
            List<string> rows = null;
            Dialogs.Run(() => Report(context, "Settled advances report", hotel).Generate(context),
                new DateTime(2030, 3, 1), new DateTime(2030, 3, 5), form => rows = Dialogs.Rows(form));

            // P/3 of 6 March, the day after the period, stays out.
            Assert.Equal(new[] { "8|" }, rows.Select(r => r.Substring(0, 2)));
            // P/2's deducted advance, net −40.
            Assert.Contains("|P/2|Kowalski|Advance F/0|-40.00|", rows[0]);
            // The row ends with the item's gross −43.20 and the document's 200.
            Assert.EndsWith("|-43.20|200.00", rows[0]);
        }
    
        [Fact]
        public void ExportWritesTheGridAsTabSeparatedUnicodeText()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Documents(context);
            // A unique temporary file for the export.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            Dialogs.Run(() => Report(context, "CashReportBasedOnInvoicesAndReceiptsReport", hotel).Generate(context),
                new DateTime(2030, 3, 1), new DateTime(2030, 3, 5), form =>
                {
                    // Uses SaveAs when it returns true; otherwise clicks the first toolStrip item.
                    if (!Dialogs.SaveAs(form, file))
                        ((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items[0].PerformClick();
                });

            // The export is read as UTF-16, which is what Encoding.Unicode means.
            string[] lines = System.IO.File.ReadAllLines(file, System.Text.Encoding.Unicode);
            System.IO.File.Delete(file);
            // The first line shows the period, the second is blank, and the third is the quoted
            // header with a trailing tab.
            Assert.Equal(new DateTime(2030, 3, 1).ToShortDateString() + " - " + new DateTime(2030, 3, 5).ToShortDateString(), lines[0]);
            Assert.Equal("", lines[1]);
            Assert.Equal("\"Reservation\"\t\"Group\"\t\"Created\"\t\"Issued\"\t\"Customer\"\t\"Document\"\t\"Items\"\t\"Cash\"\t\"Card\"\t\"Transfer\"\t\"Other\"\t", lines[2]);
            Assert.StartsWith("\"7\"\t\"\"\t\"", lines[3]);
            Assert.EndsWith("\"P/1\"\t\"Room; Breakfast\"\t\"100.00\"\t\"50.00\"\t\"0\"\t\"0\"\t", lines[3]);
            // Six lines: period, blank, header and the three document rows.
            Assert.Equal(6, lines.Length);
        }
    }
}
