/*
 * Checks the deleted reservations and reservation sources reports on data put into a random
 * period. Day picks a date in a span of about 200000 days, and Print exports a report's
 * five-argument Generate to text lines. The deleted-reservations test runs the report through its
 * dialog and reads the single and group grids. The sources tests print the report for a period and
 * compare the lines of its data sources. Unique source names tell this test's rows apart from any
 * others in hotel 1.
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
    /// <summary>The deleted reservations (049) and reservation sources (050) reports.</summary>
    public class ReservationReportsTests
    {
        /// <summary>A day of a period no other test uses; these reports read every hotel or hotel 1.</summary>
        internal static DateTime Day()
        {
            // A Guid-seeded Random means tests started together do not share a seed and a day.
            return new DateTime(2100, 1, 1).AddDays(new Random(Guid.NewGuid().GetHashCode()).Next(0, 200000));
        }

        /// <summary>The text the report for the period prints, as Start.exe report does.</summary>
        internal static string[] Print(CAbstractDataBase context, string name, DateTime from, DateTime to, int hotel)
        {
            // Only langPath is passed; Print has no extra parameters.
            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", Db.ReportsFullPath) };
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == name);
            FastReport.Report result = report.Generate(context, from, to, parameters, hotel);
            var text = new MemoryStream();
            new FastReport.Export.Text.TextExport().Export(result, text);
            return System.Text.Encoding.UTF8.GetString(text.ToArray()).Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        [Fact]
        public void DeletedReservationsAreSplitIntoSingleAndGroup()
        {
            CAbstractDataBase context = Db.Connect();
            DateTime day = Day();
            // Of the five history rows, 501 is deleted and overlaps the period. 502 is not
            // deleted. The group row has no reservation id but rhi_reg_id 77. 503 lies a month
            // later but was deleted at noon on the first day. 504 is both later and deleted ten
            // days before.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO Users (Name) VALUES ('Anna'); SET @user = LAST_INSERT_ID();
                INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('D1', 1); SET @room = LAST_INSERT_ID();
                INSERT INTO Klienci (Nazwisko, Telefon) VALUES ('Wiśniewski', '500600700'); SET @client = LAST_INSERT_ID();
                INSERT INTO rez_histo (rhi_rez_id, rhi_reg_id, rhi_pok_id, rhi_kli_id, rhi_usr_id, rhi_sta_id, rhi_del, rhi_dataF, rhi_dataT, rhi_cena, rhi_wplata, rhi_data) VALUES
                    (501, NULL, @room, @client, @user, 1, 1, '{0:yyyy-MM-dd}', '{1:yyyy-MM-dd}', 300, 100, '{2:yyyy-MM-dd}'),
                    (502, NULL, @room, @client, @user, 0, 0, '{0:yyyy-MM-dd}', '{1:yyyy-MM-dd}', 200, 0, '{2:yyyy-MM-dd}'),
                    (NULL, 77, @room, @client, @user, 5, 1, '{0:yyyy-MM-dd}', '{1:yyyy-MM-dd}', 900, 0, '{2:yyyy-MM-dd}'),
                    (503, NULL, @room, @client, @user, 3, 1, '{3:yyyy-MM-dd}', '{3:yyyy-MM-dd}', 50, 50, '{0:yyyy-MM-dd} 12:00'),
                    (504, NULL, @room, @client, @user, 1, 1, '{3:yyyy-MM-dd}', '{3:yyyy-MM-dd}', 50, 50, '{2:yyyy-MM-dd}')",
                day, day.AddDays(3), day.AddDays(-10), day.AddDays(30)));

            List<string> single = null, group = null;
            // The period is day to day+1; the callback reads both grids by name from the report's
            // form.
            Dialogs.Run(() => CashReportTests.Report(context, "ReservationsDeletedReport", 1).Generate(context), day, day.AddDays(1),
                form => { single = Dialogs.Rows(form, "dgvRezerwacje"); group = Dialogs.Rows(form, "dgvGrupowe"); });

            // Kept: overlapping the period or deleted in it; the one not deleted stays out.
            Assert.Equal(2, single.Count);
            // Price and payment are shown with two decimals, and the row ends with the room, user,
            // guest, phone and status text.
            Assert.Contains(single, r => r.Contains("|501|") && r.Contains("|300.00|100.00|") && r.EndsWith("|D1|Anna|Wiśniewski|500600700|Confirmed reservation"));
            Assert.Contains(single, r => r.Contains("|503|") && r.EndsWith("|Occupied"));
            // The row with a rhi_reg_id and no reservation id goes to the group grid alone.
            Assert.Single(group);
            Assert.Contains("|900.00|0.00|", group[0]);
            Assert.EndsWith("|D1|Anna|Wiśniewski|500600700|Cancelled", group[0]);
        }

        [Fact]
        public void ReservationSourcesCountStaysNightsAndPaymentsInThePeriod()
        {
            CAbstractDataBase context = Db.Connect();
            DateTime day = Day();
            // The eight hex characters make the source name, and so its rows in the output,
            // unique.
            string source = "Web" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Used only as a fresh number for the group id.
            int group = Db.NewHotelId();
            // Rooms are in hotel 1. The third reservation, with status_id 0, is expected to be
            // left out, since its 5 people and 999 appear in no total.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO rez_skad (rsk_nazwa) VALUES ('{0}'); SET @source = LAST_INSERT_ID();
                INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('S2', 1); SET @room = LAST_INSERT_ID();
                INSERT INTO Rezerwacje (PokojID, rez_rsk_id, status_id, DataOd, DataDo, Osob, Wplata, WplataZaliczka) VALUES (@room, @source, 3, '{1:yyyy-MM-dd}', '{2:yyyy-MM-dd}', 2, 150, 50);
                INSERT INTO Rezerwacje (PokojID, rez_rsk_id, status_id, DataOd, DataDo, Osob, Dzieci1, Wplata) VALUES (@room, @source, 4, '{1:yyyy-MM-dd}', '{3:yyyy-MM-dd}', 1, 1, 100);
                INSERT INTO GrupyRezerwacje VALUES (LAST_INSERT_ID(), {4});
                INSERT INTO Rezerwacje (PokojID, rez_rsk_id, status_id, DataOd, DataDo, Osob, Wplata) VALUES (@room, @source, 0, '{1:yyyy-MM-dd}', '{2:yyyy-MM-dd}', 5, 999);
                INSERT INTO dok_dokument (dok_typ, dok_rsk_id, dok_hotel_id, dok_datawyst, dok_wnetto, dok_wbrutto1, dok_wbrutto2) VALUES
                    (1, @source, 1, '{1:yyyy-MM-dd}', 100, 100, 8);
                INSERT INTO dok_dokument (dok_typ, dok_rsk_id, dok_hotel_id, dok_datawyst, dok_wnetto, dok_wbrutto1) VALUES (1, @source, 1, '{1:yyyy-MM-dd}', 500, 540);
                INSERT INTO dok_dokument (dok_typ, dok_dodok_id, dok_hotel_id, dok_datawyst) VALUES (2, LAST_INSERT_ID(), 1, '{1:yyyy-MM-dd}')",
                source, day, day.AddDays(1), day.AddDays(3), group));

            // The period runs from day to day+2, with the end exclusive.
            string[] lines = Print(context, "ReservationSourceReport", day, day.AddDays(2), 1);

            // Two days of each stay fall in the period: the group's stay of four days pays half of its 100.
            Assert.Equal(new[] { "[Reservations]", "Source\tCount\tPeopleNights\tRoomNights\tPrice", source + "\t2\t8\t4\t250.00", "(1 rows)", "",
                "[GroupReservations]", "Source\tCount\tPeopleNights\tRoomNights\tPrice", source + "\t1\t4\t2\t50.00", "(1 rows)", "",
                "[Documents]", "Source\tNetValue\tGrossValue", source + "\t100.00\t108.00", "(1 rows)" }, lines.SkipWhile(l => l != "[Reservations]").Take(14));
        }

        [Fact]
        public void ReservationSourcesOfTheGivenHotelLeaveOutStaysFromTheEndOn()
        {
            CAbstractDataBase context = Db.Connect();
            DateTime day = Day();
            string source = "Web" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int hotel = Db.NewHotelId();
            context.ExecuteNonQuery(string.Format(@"INSERT INTO rez_skad (rsk_nazwa) VALUES ('{0}'); SET @source = LAST_INSERT_ID();
                INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('S3', {3}); SET @room = LAST_INSERT_ID();
                INSERT INTO Rezerwacje (PokojID, rez_rsk_id, status_id, DataOd, DataDo, Osob, Wplata) VALUES
                    (@room, @source, 3, '{1:yyyy-MM-dd}', '{1:yyyy-MM-dd}' + INTERVAL 1 DAY, 1, 10), (@room, @source, 3, '{2:yyyy-MM-dd}', '{2:yyyy-MM-dd}' + INTERVAL 1 DAY, 1, 10)",
                source, day, day.AddDays(2), hotel));

            // Stays start on day and day+2, each for two days, and the period runs from day to
            // day+2.
            string[] lines = Print(context, "ReservationSourceReport", day, day.AddDays(2), hotel);

            // The end is exclusive: only the first stay, with its two nights.
            Assert.Contains(source + "\t1\t2\t2\t10.00", lines);
        }
    }
}
