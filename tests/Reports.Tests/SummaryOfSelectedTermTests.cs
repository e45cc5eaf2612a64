/*
 * Builds one hotel's rooms, stays, meals, payments, sales and history around a day of its own,
 * then checks the text that the "Summary of selected term" and "End of day report" reports produce
 * from it, either generated directly or shown by a plug-in's preview window. SummaryData holds the
 * shared seeding and the plumbing that finds a report by name, runs it for a range and hotel, and
 * turns its text export into lines. Every test gets a fresh hotel id and the day derived from it,
 * seeds through SummaryData.Insert, and only then runs a report, so the ids it reads back are
 * known before any assertion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// A hotel with two rooms and two stays around one day: a 3-night stay of two adults with six
    /// breakfasts and six dinners in its meal summary, paid in cash twice and by card, and a stay
    /// of an adult and a child with a dinner service, paid by card.
    /// </summary>
    static class SummaryData
    {
        /// <summary>
        /// Seeds the rows and returns the two stay ids; it must run before any report, and the ids
        /// are read back only after the whole batch has gone in.
        /// </summary>
        public static void Insert(CAbstractDataBase context, int hotel, DateTime day, out int stay1, out int stay2)
        {
            // The payment forms are looked up by name, taking the smallest id when several rows
            // share it. The UPDATE marks the 999 card document of the second stay, which the
            // end-of-day test asserts never shows. Stay @a has status 4, while @b takes the
            // column's default.
            var insert = new Command(@"
INSERT INTO Pokoje (Symbol, hotel_id, Lozka, LozkaDB) VALUES ('R1', @h, 2, 0), ('R2', @h, 1, 1);
SET @r1 = (SELECT PokojID FROM Pokoje WHERE hotel_id = @h AND Symbol = 'R1'), @r2 = (SELECT PokojID FROM Pokoje WHERE hotel_id = @h AND Symbol = 'R2');
INSERT INTO Klienci (Nazwisko) VALUES ('Kowalski'); SET @k1 = LAST_INSERT_ID();
INSERT INTO Rezerwacje (PokojID, KlientID, DataOd, DataDo, Osob, Cena, cena_noc, WplataZaliczka, status_id) VALUES (@r1, @k1, @d - INTERVAL 2 DAY, @d + INTERVAL 1 DAY, 2, 600, 400, 100, 4); SET @a = LAST_INSERT_ID();
INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, Dzieci1, Cena, cena_noc) VALUES (@r2, @d, @d + INTERVAL 2 DAY, 1, 1, 300, 300); SET @b = LAST_INSERT_ID();
INSERT INTO service_type (hotel_id, symbol, name, start_time, duration) VALUES (@h, 'Breakfast', 'Breakfast', 480, 120); SET @tb = LAST_INSERT_ID();
INSERT INTO service_type (hotel_id, symbol, name, start_time, duration) VALUES (@h, 'Dinner', 'Dinner', 780, 60); SET @td = LAST_INSERT_ID();
INSERT INTO price_plan (type_id) VALUES (@tb), (@td);
INSERT INTO PosilkiSuma (RezerwacjaID, CalyS, CenaS, CalyO, CenaO) VALUES (@a, 6, 120, 6, 180);
INSERT INTO service (quantity, date_from, reservation_id, type_id, amount_total) VALUES (2, @d + INTERVAL 13 HOUR, @b, @td, 60);
SET @cash = (SELECT MIN(FormyPlatnosciID) FROM FormyPlatnosci WHERE Nazwa = 'Gotówka'), @card = (SELECT MIN(FormyPlatnosciID) FROM FormyPlatnosci WHERE Nazwa = 'Karta płatnicza');
INSERT INTO dok_dokument (dok_rez_id, dok_typ, dok_hotel_id, dok_platnosc1_id, dok_wbrutto1, dok_platnosc2_id, dok_wbrutto2) VALUES
  (@a, 1, @h, @cash, 100, @card, 50), (@a, 1, @h, @cash, 30, NULL, NULL), (@b, 1, @h, @card, 200, NULL, NULL), (@b, 1, @h, @card, 999, NULL, NULL);
UPDATE dok_dokument SET dok_dodok_id = 1 WHERE dok_rez_id = @b AND dok_wbrutto1 = 999;
INSERT INTO RezerwAsortyment (RezerwacjaID, data, Nazwa, Ilosc, Jednostka, Netto, VAT) VALUES (@a, @d - INTERVAL 1 DAY, 'Water', 2, 'pcs', 10, 23);
INSERT INTO Users (UserName) VALUES ('anna');
INSERT INTO log_rez (data, rez_id, opis, user_id) VALUES (@d - INTERVAL 1 DAY, @a, CONCAT('036', CHAR(9), 'new', CHAR(9), 'old'), LAST_INSERT_ID());");
            // @h scopes rooms, service types and documents to this hotel; @d is the anchor day
            // every interval in the batch counts from.
            insert.AddParameter("h", SqlDbType.Int, hotel);
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);
            // Joining to Pokoje limits the read to this hotel's stays, and ordering by Symbol puts
            // R1 before R2, so stay1 is @a and stay2 is @b.
            var stays = new Command("SELECT RezerwacjaID FROM Rezerwacje JOIN Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID WHERE hotel_id = @h ORDER BY Symbol");
            stays.AddParameter("h", SqlDbType.Int, hotel);
            DataTable ids = context.ExecuteDataTable2(stays);
            stay1 = Convert.ToInt32(ids.Rows[0][0]);
            stay2 = Convert.ToInt32(ids.Rows[1][0]);
        }

        /// <summary>A day of its own for each hotel, so no other test's rows fall in its range.</summary>
        public static DateTime Day(int hotel)
        {
            // Hotel 5 gives 2100-01-06. The modulus keeps the offset under about 5,476 years, so
            // the date stays inside DateTime's range, and hotels whose ids differ by a multiple of
            // 2,000,000 would share a day.
            return new DateTime(2100, 1, 1).AddDays(hotel % 2000000);
        }

        public static string[] Lines(string text)
        {
            // Splitting on '\n' and trimming '\r' gives the same lines for LF and CRLF output;
            // text that ends with a newline yields a last empty line.
            return text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        /// <summary>
        /// Single throws unless exactly one loaded report carries the name. The langPath parameter
        /// is passed both to the manager and to Generate, the FastReport result goes through the
        /// text export into memory, and it is decoded as UTF-8, so assertions compare whole
        /// exported lines.
        /// </summary>
        public static string[] Generate(string name, CAbstractDataBase context, DateTime from, DateTime to, int hotel)
        {
            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", Db.ReportsFullPath) };
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == name);
            FastReport.Report result = report.Generate(context, from, to, parameters, hotel);
            var text = new MemoryStream();
            new FastReport.Export.Text.TextExport().Export(result, text);
            return Lines(System.Text.Encoding.UTF8.GetString(text.ToArray()));
        }

        /// <summary>The text a plug-in's preview window shows once it has loaded.</summary>
        public static string[] Preview(string name, params object[] arguments)
        {
            // The window's type is found by reflection as ReportForm in the report's own namespace
            // and assembly, and its one constructor receives the arguments in the caller's order.
            IReport report = new ReportManager(Db.Connect(), Db.ReportsPath, new List<KeyValuePair<string, object>>()).GetReports().Single(r => r.Name == name);
            var form = (Form)report.GetType().Assembly.GetType(report.GetType().Namespace + ".ReportForm").GetConstructors().Single().Invoke(arguments);
            form.Show();
            // DoEvents lets the shown form load before its single PreviewControl is read and the
            // form closed.
            Application.DoEvents();
            string text = form.Controls.OfType<FastReport.Preview.PreviewControl>().Single().PreparedText;
            form.Close();
            return Lines(text);
        }
    }

    /// <summary>
    /// Each test seeds its own hotel, so ranges built around its day pick up no other test's stays.
    /// </summary>
    public class SummaryOfSelectedTermTests
    {
        [Fact]
        public void SummarisesTheTermWithMealsSplitOverTheStayAndOccupancyOfTheRange()
        {
            CAbstractDataBase context = Db.Connect();
            int stay1, stay2, hotel = Db.NewHotelId();
            DateTime day = SummaryData.Day(hotel);
            SummaryData.Insert(context, hotel, day, out stay1, out stay2);

            // This first run's output is discarded; only the second run's lines are checked.
            SummaryData.Generate("Summary of selected term", context, day.AddDays(-3), day.AddDays(3), hotel);
            string[] lines = SummaryData.Generate("Summary of selected term", context, day.AddDays(-3), day.AddDays(3), hotel);

            // A second run counts afresh. Rooms: 4 nights + 3 nights occupied of 2 rooms x 7 days; beds: 2 x 4 + 2 x 3 of 5 x 7.
            Assert.Contains("OccupiedRooms: 7", lines);
            // Range d-3 to d+3 is 7 days, so the 2 rooms give 14 room-days; 14 - 7 occupied = 7
            // free.
            Assert.Contains("FreeRooms: 7", lines);
            // Beds: 5 x 7 = 35 bed-days, and 35 - 14 occupied = 21 free.
            Assert.Contains("OccupiedBeds: 14", lines);
            Assert.Contains("FreeBeds: 21", lines);
            // Meal prices 120 + 180 + 60 = 360 over 6 + 6 + 2 = 14 meals, about 25.714, in
            // invariant format.
            Assert.Contains("AverageMealsPrice: " + (360m / 14).ToString(System.Globalization.CultureInfo.InvariantCulture), lines);
            // Six breakfasts from the second day on and six dinners from the first, at their summary prices.
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tR1\tKowalski\t6\tBreakfast\t120.00\t" + day.AddDays(-1).ToString("yyyy-MM-dd") + " 08:00"));
            // The dinner type starts at 780 minutes, shown as 13:00, on the arrival day d-2.
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tR1\tKowalski\t6\tDinner\t180.00\t" + day.AddDays(-2).ToString("yyyy-MM-dd") + " 13:00"));
            // Stay 2 has no client, so its name column is empty; the dinner line comes from the
            // service row, 2 for 60.
            Assert.Contains(lines, l => l.StartsWith(stay2 + "\tR2\t\t2\tDinner\t60.00\t"));
            // The 12.30 is the net 10.00 raised by the 23 % VAT.
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tWater\t2.00\tpcs\t10.00\t23\t12.30\t"));
        }

        /// <summary>
        /// The range starts at d-1, inside stay 1, which arrived at d-2.
        /// </summary>
        [Fact]
        public void ARangeFromInsideAStayTakesItsPaymentsAndHistoryAndTheMealsOfAOneNightStay()
        {
            CAbstractDataBase context = Db.Connect();
            int stay1, stay2, hotel = Db.NewHotelId();
            DateTime day = SummaryData.Day(hotel);
            SummaryData.Insert(context, hotel, day, out stay1, out stay2);
            // A one-night stay with two dinners in its meal summary, and a guest of another hotel's
            // room who had this hotel's dinner.
            var insert = new Command(@"
INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, Cena, cena_noc) SELECT PokojID, @d + INTERVAL 3 DAY, @d + INTERVAL 3 DAY, 2, 100, 100 FROM Pokoje WHERE hotel_id = @h AND Symbol = 'R2';
INSERT INTO PosilkiSuma (RezerwacjaID, CalyO, CenaO) VALUES (LAST_INSERT_ID(), 2, 40);
INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('X1', @h + 1);
INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, Cena, cena_noc) VALUES (LAST_INSERT_ID(), @d, @d, 1, 50, 50);
INSERT INTO service (quantity, date_from, reservation_id, type_id, amount_total) SELECT 1, @d + INTERVAL 13 HOUR, LAST_INSERT_ID(), id, 30 FROM service_type WHERE hotel_id = @h AND symbol = 'Dinner';");
            // The @h + 1 room belongs to a neighbouring hotel id, yet its guest's dinner uses this
            // hotel's service type.
            insert.AddParameter("h", SqlDbType.Int, hotel);
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);

            string[] lines = SummaryData.Generate("Summary of selected term", context, day.AddDays(-1), day.AddDays(3), hotel);

            // The two cash documents of stay 1, 100 + 30, give one 130.00 line.
            Assert.Contains(stay1 + "\tGotówka\t130.00", lines);
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\t") && l.EndsWith("\tTrue"));
            // Stay 1's summary dinners still list 6 for 180.00, although the range begins a day
            // after its arrival.
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tR1\tKowalski\t6\tDinner\t180.00\t"));
            // The one-night stay starts and ends at d+3; its two summary dinners for 40.00 are
            // dated that day at the dinner's 13:00.
            Assert.Contains(lines, l => l.Contains("\tR2\t\t2\tDinner\t40.00\t" + day.AddDays(3).ToString("yyyy-MM-dd") + " 13:00"));
        }

        [Fact]
        public void FreeOfChargeStaysInRoomsWithoutBedsGiveNoShareOfBedsAndTheRestOfTheReport()
        {
            CAbstractDataBase context = Db.Connect();
            int stay1, stay2, hotel = Db.NewHotelId();
            DateTime day = SummaryData.Day(hotel);
            SummaryData.Insert(context, hotel, day, out stay1, out stay2);
            // The multi-table UPDATE zeroes both room bed counts and stay prices for this hotel
            // only.
            context.ExecuteNonQuery("UPDATE Pokoje JOIN Rezerwacje ON Rezerwacje.PokojID = Pokoje.PokojID SET Lozka = 0, LozkaDB = 0, Cena = 0 WHERE hotel_id = " + hotel);

            // Both reports are run on the same zeroed data, and each must still list stay 1's row.
            foreach (string name in new[] { "Summary of selected term", "End of day report" })
            {
                string[] lines = SummaryData.Generate(name, context, day.AddDays(-1), day.AddDays(3), hotel);

                // With no beds at all, the bed percentage is asserted as 0.
                Assert.Contains("OccupiedBedsPercent: 0", lines);
                Assert.Contains(lines, l => l.StartsWith(stay1 + "\t") && l.Contains("\tKowalski\t"));
            }
        }

        [Fact]
        public void PreviewShowsTheTermOfTheDialog()
        {
            CAbstractDataBase context = Db.Connect();
            int stay1, stay2, hotel = Db.NewHotelId();
            DateTime day = SummaryData.Day(hotel);
            SummaryData.Insert(context, hotel, day, out stay1, out stay2);

            // The arguments go to ReportForm's constructor in this order: connection, from, to,
            // hotel and an empty string.
            string[] lines = SummaryData.Preview("Summary of selected term", context, day.AddDays(-3), day.AddDays(3), hotel, "");

            Assert.Contains("OccupiedRooms: 7", lines);
            // Stay 2's row shows room R2 and its start date d.
            Assert.Contains(lines, l => l.StartsWith(stay2 + "\t") && l.Contains("\tR2\t" + day.ToString("yyyy-MM-dd") + "\t"));
        }
    }

    /// <summary>
    /// The report day is d-1, so stay 1, which arrived at d-2, and stay 2, which arrives at d, meet
    /// the 07:00-to-07:00 window.
    /// </summary>
    public class EndOfDayReportTests
    {
        /// <summary>
        /// The summary's rows around day, and sales of stay1 on the report day, the day before day:
        /// before its 07:00, at 09:30 and 20:00, and at the next day's 07:00.
        /// </summary>
        static void Insert(CAbstractDataBase context, int hotel, DateTime day, out int stay1, out int stay2)
        {
            // The sales are added on top of the shared seeding, after stay1 has been read back.
            SummaryData.Insert(context, hotel, day, out stay1, out stay2);
            var sales = new Command(@"INSERT INTO RezerwAsortyment (RezerwacjaID, data, Nazwa, Ilosc, Jednostka, Netto, VAT) VALUES
  (@a, @d - INTERVAL 1 DAY + INTERVAL 6 HOUR, 'Late bar', 1, 'pcs', 5, 23), (@a, @d - INTERVAL 1 DAY + INTERVAL 570 MINUTE, 'Coffee', 2, 'pcs', 5, 23),
  (@a, @d - INTERVAL 1 DAY + INTERVAL 20 HOUR, 'Wine', 1, 'pcs', 40, 23), (@a, @d + INTERVAL 7 HOUR, 'Early bar', 1, 'pcs', 5, 23)");
            // Sales times: d-1 06:00, 09:30 (570 minutes), 20:00, and d 07:00, the upper bound
            // itself.
            sales.AddParameter("a", SqlDbType.Int, stay1);
            sales.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(sales);
        }

        [Fact]
        public void ReportsTheDayFromSevenWithItsSalesPaymentsAndOccupancy()
        {
            CAbstractDataBase context = Db.Connect();
            int stay1, stay2, hotel = Db.NewHotelId();
            DateTime day = SummaryData.Day(hotel);
            Insert(context, hotel, day, out stay1, out stay2);

            // The range starts at d-1, which makes that the report day, whatever later end is
            // passed.
            string[] lines = SummaryData.Generate("End of day report", context, day.AddDays(-1), day.AddDays(5), hotel);

            // The sales from 07:00 to the next day's 07:00, not those before it or at its end.
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tCoffee\t2.00\tpcs\t5.00\t23\t6.15\t" + day.AddDays(-1).ToString("yyyy-MM-dd") + " 09:30"));
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tWine\t1.00\tpcs\t40.00\t23\t49.20\t"));
            // The Water sale at d-1 00:00 falls before 07:00 and is excluded along with the two
            // bar sales.
            Assert.DoesNotContain(lines, l => l.Contains("\tLate bar\t") || l.Contains("\tEarly bar\t") || l.Contains("\tWater\t"));
            // Each stay has one day in the span: both rooms, 2 + 2 of 5 beds.
            Assert.Contains("OccupiedRooms: 2", lines);
            Assert.Contains("FreeRooms: 0", lines);
            Assert.Contains("OccupiedBeds: 4", lines);
            Assert.Contains("FreeBeds: 1", lines);
            // Two cash documents summed, the card slot apart; a correcting document is left out.
            Assert.Contains(stay1 + "\tGotówka\t130.00", lines);
            // The card half of the 100 + 50 document is listed as its own payment line.
            Assert.Contains(stay1 + "\tKarta płatnicza\t50.00", lines);
            // The 999 document carries dok_dodok_id and must not appear anywhere.
            Assert.DoesNotContain(lines, l => l.Contains("999"));
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\t") && l.EndsWith("\tKowalski\t100.00\t0.00\t0.00\t600.00\t100.00\t2\t0\t0\t0\t\t\t\t4\tTrue"));
            // The tab-separated log description is shown as a sentence with the new and old
            // values, followed by the user name anna.
            Assert.Contains(lines, l => l.Contains("\t" + stay1 + "\t(036) The end date old was changed to new\tanna"));
        }

        [Fact]
        public void MenuPreviewShowsYesterdaysSalesAndExportsItsPdf()
        {
            CAbstractDataBase context = Db.Connect();
            int stay1, stay2, hotel = Db.NewHotelId();
            // Seeding at today makes the menu run's default day, yesterday, cover stay 1's sales.
            Insert(context, hotel, DateTime.Today, out stay1, out stay2);
            // The PDF is named after yesterday's date as dd_MM_yyyy under the startup folder's
            // reports directory.
            string pdf = Path.Combine(Application.StartupPath, "reports", "EndOfDay_" + DateTime.Today.AddDays(-1).ToString("dd_MM_yyyy") + ".pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(pdf));
            // Deleting first ensures the later read sees the file written by this run.
            File.Delete(pdf);
            IReport report = new ReportManager(context, Db.ReportsPath, new List<KeyValuePair<string, object>>()).GetReports().Single(r => r.Name == "End of day report");
            report.Parameters = Preview.Parameters(hotel);

            // The dialog is left untouched, so the report runs with its default day.
            string[] lines = SummaryData.Lines(Preview.Run(() => report.Generate(context), dialog => { }));

            Assert.Equal("End of day report", lines[0]);
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tCoffee\t2.00\t"));
            Assert.Contains(lines, l => l.StartsWith(stay1 + "\tWine\t1.00\t"));
            // The exported file's lines are searched for the cash total.
            Assert.Contains(stay1 + "\tGotówka\t130.00", SummaryData.Lines(File.ReadAllText(pdf)));
        }
    }
}
