/*
 * Checks the Data table of "Housekeeping report", which lists a hotel's cleanings in the period
 * together with the stay they belong to. Stay makes a new hotel, runs the report once, and adds
 * room C1 with a stay from 3 March 2031. The second test expects recurring plans to be expanded
 * into one row per day.
 */
using System;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    public class HousekeepingReportTests
    {
        const string Name = "Housekeeping report";

        /// <summary>A room of a new hotel with a stay from Monday 3 March 2031, last night 12 March.</summary>
        static void Stay(CAbstractDataBase context, out int hotel, out int room, out int reservation)
        {
            hotel = Db.NewHotelId();
            // The report creates cleaning_days on a database that lacks it.
            ReportRows.Generate(context, Name, new DateTime(2031, 3, 1), new DateTime(2031, 3, 1), hotel);
            room = ReportRows.Room(context, hotel, "C1");
            // The last night of 12 March gives the expected check-out date of 13 March and 10
            // nights.
            reservation = ReportRows.Stay(context, room, new DateTime(2031, 3, 3), new DateTime(2031, 3, 12), 2, 1);
        }

        [Fact]
        public void ListsTheHotelsCleaningsOfThePeriod()
        {
            CAbstractDataBase context = Db.Connect();
            Stay(context, out int hotel, out int room, out int reservation);
            ReportRows.Cleaning(context, reservation, room, new DateTime(2031, 3, 5, 12, 0, 0), null, null, "windows");
            // 20 March lies after the period of 1 to 10 March.
            ReportRows.Cleaning(context, reservation, room, new DateTime(2031, 3, 20, 12, 0, 0), null, null, "later");
            // This room has the same symbol but belongs to another hotel; its cleaning is expected
            // not to appear.
            int otherRoom = ReportRows.Room(context, hotel + 1, "C1");
            ReportRows.Cleaning(context, null, otherRoom, new DateTime(2031, 3, 5, 8, 0, 0), null, null, "other hotel");

            var rows = ReportRows.Table(ReportRows.Generate(context, Name, new DateTime(2031, 3, 1), new DateTime(2031, 3, 10), hotel), "Data");

            var row = Assert.Single(rows);
            Assert.Equal(new[] { "C1", "2031-03-05 12:00", "windows", "2031-03-03", "2031-03-13", "10", "3" },
                new[] { row["room_name"], row["day"], row["notes"], row["check_in_date"], row["check_out_date"], row["nights"], row["number_of_people"] });
        }

        [Fact]
        public void RecurringCleaningsFallOnTheMaskedWeekdaysAndEachIntervalThroughCheckOut()
        {
            CAbstractDataBase context = Db.Connect();
            Stay(context, out int hotel, out int room, out int reservation);
            // Mask 1 + 8 means Monday and Thursday, starting from Monday 3 March: 3, 6, 10 and the
            // check-out day 13, each at the plan's 10:00.
            ReportRows.Cleaning(context, reservation, room, new DateTime(2031, 3, 3, 10, 0, 0), 1 + 8, null, "Monday and Thursday");
            // Every fourth day after 3 March gives 7 and 11; 15 falls after check-out, and the
            // start day itself is not listed.
            ReportRows.Cleaning(context, reservation, room, new DateTime(2031, 3, 3, 9, 0, 0), null, 4, "every fourth day");

            var rows = ReportRows.Table(ReportRows.Generate(context, Name, new DateTime(2031, 3, 1), new DateTime(2031, 3, 31), hotel), "Data");

            Assert.Equal(new[] { "2031-03-03 10:00", "2031-03-06 10:00", "2031-03-10 10:00", "2031-03-13 10:00" },
                rows.Where(r => r["notes"] == "Monday and Thursday").Select(r => r["day"]));
            Assert.Equal(new[] { "2031-03-07 09:00", "2031-03-11 09:00" }, rows.Where(r => r["notes"] == "every fourth day").Select(r => r["day"]));
        }
    }
}
