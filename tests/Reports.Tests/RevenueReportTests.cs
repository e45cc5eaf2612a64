/*
 * Checks the revenue report and its net variant against one reservation shown over a three-day
 * window. Stay creates a fresh hotel with three rooms, one flagged WidocznyStat, and a reservation
 * on A1. Run opens the named report for 1 to 3 March and passes the rows of the room grid and the
 * totals grid to a check. The export test drives the same report into a temporary file and reads
 * it back as UTF-16 text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    /// <summary>The revenue report (060) and its net variant (061).</summary>
    public class RevenueReportTests
    {
        /// <summary>Two rooms, one of them let for 1-2 March 2030 to two people; returns the hotel id.</summary>
        static int Stay(CAbstractDataBase context)
        {
            int hotel = Db.NewHotelId();
            // C1 carries WidocznyStat 1 and is expected to stay out of the report; the reservation
            // takes A1's PokojID by selecting it within this hotel.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO Pokoje (Symbol, Opis, hotel_id, Active, WidocznyStat) VALUES ('A1', 'Double', {0}, 1, 0), ('B1', 'Single', {0}, 1, 0), ('C1', 'Hidden', {0}, 1, 1);
                INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Cena, cena_noc, wplata_dof, Osob) SELECT PokojID, '2030-03-01', '2030-03-02', 200, 226, 10, 2 FROM Pokoje WHERE hotel_id = {0} AND Symbol = 'A1'", hotel));
            return hotel;
        }

        static void Run(string report, Action<List<string>, List<string>> check)
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Stay(context);
            List<string> rooms = null, totals = null;
            // The window runs to 3 March, a day after DataDo, so each grid gets a third day with
            // nothing let.
            Dialogs.Run(() => CashReportTests.Report(context, report, hotel).Generate(context),
                new DateTime(2030, 3, 1), new DateTime(2030, 3, 3), form => { rooms = Dialogs.Rows(form, "dgvPokoje"); totals = Dialogs.Rows(form, "dgvTotal"); });
            check(rooms, totals);
        }

        [Fact]
        public void SpreadsTheGrossPriceOverTheDaysOfTheStay()
        {
            // 200 over the two days of the stay; RevPAR over both rooms; the hidden room is left out.
            Run("RevenueReport", (rooms, totals) =>
            {
                // B1 keeps a row with empty day cells. Each stay day has 1 room sold and 1 of 2
                // available, so RevPAR is 100 / 2 = 50 and occupancy 50 %. On 3 March revenue is 0
                // and 2 rooms are available.
                Assert.Equal(new[] { "A1|Double|100.00|100.00|", "B1|Single|||" }, rooms);
                Assert.Equal(new[] { "Revenue|100.00|100.00|0", "ADR|100.00|100.00|0", "RevPAR|50.00|50.00|0", "Occupancy|50%|50%|0%", "Residents|2|2|0", "Available rooms|1|1|2", "Sold rooms|1|1|0" }, totals);
            });
        }

        [Fact]
        public void SpreadsTheNetPriceOverTheDaysOfTheStay()
        {
            // (226 - 10 paid on top) / 1.08 VAT = 200 over the two days; per room its sum, occupancy
            // and RevPAR over the period.
            Run("RevenueReportNetto", (rooms, totals) =>
            {
                // The A1 row ends with its period figures: 100 + 100 = 200, occupancy on 2 of 3
                // days = 66.7 % and 200 / 3 = 66.67. B1 shows zeros there.
                Assert.Equal(new[] { "A1|Double|100|100||200.00|66.7 %|66.67", "B1|Single||||0.00|0.0 %|0.00" }, rooms);
                Assert.Equal(new[] { "Revenue|100|100|0", "ADR|100|100|0", "RevPAR|50|50|0", "Occupancy|50.0%|50.0%|0.0%", "Residents|2|2|0", "Available rooms|1|1|2", "Sold rooms|1|1|0" }, totals);
            });
        }
    
        [Fact]
        public void ExportWritesTheTotalsAsTabSeparatedUnicodeText()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Stay(context);
            // A unique name in the temp folder; the file is deleted once it has been read.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            Dialogs.Run(() => CashReportTests.Report(context, "RevenueReport", hotel).Generate(context),
                new DateTime(2030, 3, 1), new DateTime(2030, 3, 3), form =>
                {
                    // When Dialogs.SaveAs returns false, the btnExport2 button is clicked to start
                    // the export.
                    if (!Dialogs.SaveAs(form, file))
                        ((System.Windows.Forms.Button)form.Controls.Find("btnExport2", true)[0]).PerformClick();
                });

            string[] lines = System.IO.File.ReadAllLines(file, System.Text.Encoding.Unicode);
            System.IO.File.Delete(file);
            // Two empty lines come before the header, and every cell is quoted and followed by a
            // tab, the last one too. The dates come from ToShortDateString, so the expected header
            // follows the current culture.
            Assert.Equal(new[] { "", "", "\"Total\"\t\"" + string.Join("\"\t\"", new[] { 1, 2, 3 }.Select(d => new DateTime(2030, 3, d).ToShortDateString())) + "\"\t" }, lines.Take(3));
            Assert.Equal("\"Revenue\"\t\"100.00\"\t\"100.00\"\t\"0\"\t", lines[3]);
            Assert.Equal("\"Occupancy\"\t\"50%\"\t\"50%\"\t\"0%\"\t", lines[6]);
            Assert.Equal(10, lines.Length);
        }
    }
}
