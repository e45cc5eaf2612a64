/*
 * Checks the cleaning chart report's CleaningChart table for May 2031, where each room's row holds
 * one cell per day of the month. Each test gets a new hotel from Hotel, adds rooms, stays and
 * cleaning plans through ReportRows, then reads the chart through Chart as room to day to cell and
 * compares whole rows. In the expected cells, D falls on the day after a stay's last date, and
 * several marks of one day are joined with "/".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    public class CleaningChartTests
    {
        /// <summary>
        /// These are the coloured marks for arrival, departure and interval cleanings; weekday and
        /// one-off cleanings are expected as a plain C.
        /// </summary>
        const string A = "<font color=green>A</font>", D = "<font color=red>D</font>", R = "<font color=darkorchid>R</font>";

        static int Hotel(CAbstractDataBase context)
        {
            int hotel = Db.NewHotelId();
            // The report creates cleaning_days on a database that lacks it.
            Chart(context, hotel);
            return hotel;
        }

        /// <summary>The marked days of each room in May 2031, as day to cell.</summary>
        static Dictionary<string, Dictionary<string, string>> Chart(CAbstractDataBase context, int hotel)
        {
            var rows = ReportRows.Table(ReportRows.Generate(context, "CleaningChartReport", new DateTime(2031, 5, 1), new DateTime(2031, 5, 31), hotel), "CleaningChart");
            // Drops the Room column and every empty cell, so a room maps only its marked days,
            // keyed by the day of the month as text; two rows with the same Room would make
            // ToDictionary throw.
            return rows.ToDictionary(r => r["Room"], r => r.Where(c => c.Key != "Room" && c.Value != "").ToDictionary(c => c.Key, c => c.Value));
        }

        [Fact]
        public void ChartsArrivalDepartureWeeklyCleaningAndRefreshOfEachRoom()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Hotel(context);
            int room = ReportRows.Room(context, hotel, "M1");
            ReportRows.Room(context, hotel, "M2");
            int stay = ReportRows.Stay(context, room, new DateTime(2031, 5, 5), new DateTime(2031, 5, 9), 2);
            // Mask 4 is Wednesday here, as 1 + 8 is Monday and Thursday in the housekeeping tests;
            // 5 May 2031 is a Monday, so the first match is 7 May.
            ReportRows.Cleaning(context, stay, room, new DateTime(2031, 5, 5), 4, null, "Wednesday");
            ReportRows.Cleaning(context, stay, room, new DateTime(2031, 5, 5), null, 2, "Refresh towels");

            var chart = Chart(context, hotel);

            Assert.Equal(new[] { "M1", "M2" }, chart.Keys);
            // Arrival on the 5th; on the 7th, Wednesday joined with the refresh of every second
            // day from the 5th (7 and 9); departure on the 10th, after the last date of the 9th;
            // the next refresh, the 11th, would fall after departure.
            Assert.Equal(new Dictionary<string, string> { { "5", A }, { "7", "C/" + R }, { "9", R }, { "10", D } }, chart["M1"]);
            Assert.Empty(chart["M2"]);
        }

        [Fact]
        public void DayCellsJoinTheMarksOfBackToBackStaysAndLeaveStayDaysEmpty()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Hotel(context);
            int room = ReportRows.Room(context, hotel, "M1");
            ReportRows.Stay(context, room, new DateTime(2031, 4, 28), new DateTime(2031, 4, 30), 1);
            int stay = ReportRows.Stay(context, room, new DateTime(2031, 5, 1), new DateTime(2031, 5, 3), 1);
            ReportRows.Cleaning(context, stay, room, new DateTime(2031, 5, 4, 12, 0, 0), null, null, "once");
            // Day 1 is expected to join the earlier stay's departure with the arrival, and day 4
            // the departure with this noon cleaning; the plan without a stay on 2 May shows
            // nothing.
            ReportRows.Cleaning(context, null, room, new DateTime(2031, 5, 2), null, null, "no stay");

            var chart = Chart(context, hotel);

            Assert.Equal(new Dictionary<string, string> { { "1", A + "/" + D }, { "4", D + "/C" } }, chart["M1"]);
        }

        [Fact]
        public void PlansOfAStayFromTheMonthBeforeMarkOnlyThisMonthsDays()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Hotel(context);
            int room = ReportRows.Room(context, hotel, "M1");
            int stay = ReportRows.Stay(context, room, new DateTime(2031, 4, 28), new DateTime(2031, 5, 9), 2);
            ReportRows.Cleaning(context, stay, room, new DateTime(2031, 4, 28), 4, null, "Wednesday");
            ReportRows.Cleaning(context, stay, room, new DateTime(2031, 4, 28), null, 2, "Refresh towels");
            ReportRows.Cleaning(context, stay, room, new DateTime(2031, 4, 29), null, null, "once");

            var chart = Chart(context, hotel);

            // Wednesdays from 7 May, every other day from 30 April, the one-off day of April not at all.
            Assert.Equal(new Dictionary<string, string> { { "2", R }, { "4", R }, { "6", R }, { "7", "C" }, { "8", R }, { "10", D + "/" + R } }, chart["M1"]);
        }
    }
}
