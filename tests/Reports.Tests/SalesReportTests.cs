/*
 * Drives the sales register through its Windows Forms controls, reached by reflection, and checks
 * filtering, totals and column choice over two documents made for the test. OpenRegister takes
 * SalesReport from ReportManager and lets Generate open the period dialog. It then fills and
 * submits that dialog and returns the newest open ReportForm. The test seeds a uniquely named
 * payment form and one line per document, filters the grid by the unique tag and reads the total
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    public class SalesReportTests
    {
        /// <summary>
        /// Reads a private instance field of the form; for a name no field has, GetField returns
        /// null and the call throws NullReferenceException.
        /// </summary>
        static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// The menu click opens the period dialog; Generate with issue dates opens the register of
        /// the hotel's documents issued in 2031-02.
        /// </summary>
        static Form OpenRegister(CAbstractDataBase context)
        {
            var parameters = new List<KeyValuePair<string, object>>();
            // The same list, still empty, is handed to the report after the lookup; Single throws
            // unless exactly one report is named SalesReport.
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == "SalesReport");
            report.Parameters = parameters;
            report.Generate(context);
            // Application.OpenForms keeps opening order, so Last takes the most recently opened
            // ConfigForm.
            Form config = Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == "ConfigForm");
            Field<DateTimePicker>(config, "dateTimePicker1").Value = new DateTime(2031, 2, 1);
            Field<DateTimePicker>(config, "dateTimePicker2").Value = new DateTime(2031, 2, 28);
            Field<RadioButton>(config, "rbWystawienia").Checked = true;
            Field<Button>(config, "btnGenerate").PerformClick();
            config.Close();
            // btnGenerate has opened the register, so the newest ReportForm is looked up once the
            // dialog is closed.
            return Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == "ReportForm");
        }

        [Fact]
        public void RegisterFiltersAndTotalsTheDocumentLines()
        {
            CAbstractDataBase context = Db.Connect();
            // Eight hex characters of a new GUID tag the payment form name and both document
            // numbers, so filtering by the tag finds only this run's documents.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            context.ExecuteNonQuery("INSERT INTO FormyPlatnosci (Nazwa) VALUES ('Cash" + tag + "')");
            object cash = context.ExecuteScalar("SELECT FormyPlatnosciID FROM FormyPlatnosci WHERE Nazwa = 'Cash" + tag + "'");
            // A type 2 and a type 1 document with one 23 % line each: nets 100 and 50, grosses 123
            // and 54.
            foreach (var doc in new[] { new { Number = "F/" + tag, Type = 2, Net = "100.00", Gross = "123.00" }, new { Number = "P/" + tag, Type = 1, Net = "50.00", Gross = "54.00" } })
            {
                context.ExecuteNonQuery(string.Format("INSERT INTO dok_dokument (dok_typ, dok_nrpelny, dok_datawyst, dok_datasprz, dok_dataplat, dok_platnosc1_id, dok_hotel_id) VALUES ({0}, '{1}', '2031-02-10', '2031-02-10', '2031-02-11', {2}, 1)", doc.Type, doc.Number, cash));
                // dok_nrpelny holds the tag, so this lookup returns the document just inserted.
                object id = context.ExecuteScalar("SELECT dok_id FROM dok_dokument WHERE dok_nrpelny = '" + doc.Number + "'");
                context.ExecuteNonQuery(string.Format("INSERT INTO dok_pozycja (dpoz_dok_id, dpoz_nazwa, dpoz_vat, dpoz_wnetto, dpoz_wbrutto) VALUES ({0}, 'Night', 23, {1}, {2})", id, doc.Net, doc.Gross));
            }

            Form register = OpenRegister(context);
            try
            {
                DataGridView grid = Field<DataGridView>(register, "dgv");
                Field<TextBox>(register, "tbNumerDok").Text = tag;
                // Setting the tag filters the grid at once; the net total field then holds 100 +
                // 50 = 150.
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(150m, Field<NumericUpDown>(register, "nudNetto").Value);
                // A lower net bound of 60 keeps only the 100 document, and setting it back to 0
                // restores both.
                Field<NumericUpDown>(register, "nudNettoOd").Value = 60;
                Assert.Equal(1, grid.Rows.Count);
                Field<NumericUpDown>(register, "nudNettoOd").Value = 0;
                Assert.Equal("Cash" + tag, ((System.Data.DataRowView)grid.Rows[1].DataBoundItem)["FormaPlatnosci"]);

                // Choosing the second entry of the document kind list leaves the type 2 document:
                // gross 123 and VAT 123 - 100 = 23.
                Field<ComboBox>(register, "cbRodzajDok").SelectedIndex = 1; // Faktura
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal(123m, Field<NumericUpDown>(register, "nudBrutto").Value);
                Assert.Equal(23m, Field<NumericUpDown>(register, "nudVat").Value);

                CheckedListBox columns = Field<CheckedListBox>(register, "cbKolumny");
                // Finds the column list item whose Nazwa is Pokoj; unchecking it removes that grid
                // column and checking it adds the column back.
                int room = Enumerable.Range(0, columns.Items.Count).Single(i => (string)((System.Data.DataRowView)columns.Items[i])["Nazwa"] == "Pokoj");
                columns.SetItemChecked(room, false);
                Assert.False(grid.Columns.Contains("Pokoj"));
                columns.SetItemChecked(room, true);
                Assert.True(grid.Columns.Contains("Pokoj"));
            }
            finally
            {
                // Runs even after a failed assertion, so the register window is closed and the
                // tagged payment form is removed.
                register.Close();
                context.ExecuteNonQuery("DELETE FROM FormyPlatnosci WHERE Nazwa = 'Cash" + tag + "'");
            }
        }
    }
}
