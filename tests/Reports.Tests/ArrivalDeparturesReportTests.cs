/*
 * Creates a fresh hotel with two rooms and three reservations, generates the arrival-departures
 * report for a ten-day period through ReportManager, exports it with FastReport's TextExport, and
 * looks for whole tab-separated lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    public class ArrivalDeparturesReportTests
    {
        [Fact]
        public void ListsHousekeepingDayWithTheNextArrivalOfTheRoom()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Db.NewHotelId();
            context.ExecuteNonQuery("INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('R1', " + hotel + "), ('R2', " + hotel + ")");
            // Ordering by Symbol makes row 0 R1 and row 1 R2.
            var rooms = context.ExecuteDataTable2("SELECT PokojID, Symbol FROM Pokoje WHERE hotel_id = " + hotel + " ORDER BY Symbol");
            object r1 = rooms.Rows[0]["PokojID"], r2 = rooms.Rows[1]["PokojID"];
            // R1 has two stays with a one-day gap between them; R2 has one stay overlapping both.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, Dzieci1) VALUES
                ({0}, '2030-03-01', '2030-03-04', 2, 0), ({0}, '2030-03-05', '2030-03-08', 3, 1), ({1}, '2030-03-03', '2030-03-06', 1, 0)", r1, r2));

            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", Db.ReportsFullPath) };
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == "Arrival departures report");
            FastReport.Report result = report.Generate(context, new DateTime(2030, 3, 1), new DateTime(2030, 3, 10), parameters, hotel);
            var text = new MemoryStream();
            new FastReport.Export.Text.TextExport().Export(result, text);
            // CR characters are trimmed so that whole lines can be matched with Contains.
            string[] lines = System.Text.Encoding.UTF8.GetString(text.ToArray()).Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

            // Each row's date is the day after a stay's DataDo. R1's first stay ends on the 4th,
            // so its row is on the 5th and shows the next arrival, that same day.
            Assert.Contains("2030-03-05\tR1\t2030-03-05\t4\t4\t\t", lines);
            // R2 has no later stay, so the next-arrival column is empty and 0 is shown.
            Assert.Contains("2030-03-07\tR2\t\t0\t\t\t", lines);
            Assert.Contains("2030-03-09\tR1\t\t0\t\t\t", lines);
            Assert.Contains("(3 rows)", lines);
        }
    }
}
