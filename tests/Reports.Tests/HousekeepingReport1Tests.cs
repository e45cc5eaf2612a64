/*
 * Checks the Cleaning table of "Housekeeping report 1.2" for the single day 10 April 2031. Rooms
 * seeds four rooms of a new hotel and is also used by HousekeepingReport2Tests. Sheet runs the
 * report for that day and keys the rows by symbol, and Cells reads the six arrival, departure and
 * stay columns in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    public class HousekeepingReport1Tests
    {
        static readonly DateTime Day = new DateTime(2031, 4, 10);

        /// <summary>
        /// K1 arrives on the day (2 guests, 1 extra bed, occupied), K2 leaves on it, K3 is on the
        /// third day of four (3 guests), K4 is empty; their cleanness is dirty, clean, clean+ and none.
        /// </summary>
        internal static int Rooms(CAbstractDataBase context)
        {
            int hotel = Db.NewHotelId();
            ReportRows.Stay(context, ReportRows.Room(context, hotel, "K1", 1, 1), Day, Day.AddDays(2), 2, 0, 1, 3);
            // K2's last night is the day before, so it leaves on the day.
            ReportRows.Stay(context, ReportRows.Room(context, hotel, "K2", 1, 2), Day.AddDays(-3), Day.AddDays(-1), 1);
            // The nights of 8, 9, 10 and 11 April make 10 April the third of four, expected as
            // "3/4".
            ReportRows.Stay(context, ReportRows.Room(context, hotel, "K3", 2, 3), Day.AddDays(-2), Day.AddDays(1), 2, 1);
            ReportRows.Room(context, hotel, "K4", 2, 0);
            return hotel;
        }

        static Dictionary<string, Dictionary<string, string>> Sheet(CAbstractDataBase context, int hotel)
        {
            // ToDictionary throws if two rows share a symbol.
            return ReportRows.Table(ReportRows.Generate(context, "Housekeeping report 1.2", Day, Day, hotel), "Cleaning").ToDictionary(r => r["symbol"]);
        }

        [Fact]
        public void MarksArrivalsDeparturesAndStaysOfTheDay()
        {
            CAbstractDataBase context = Db.Connect();
            var rooms = Sheet(context, Rooms(context));

            Assert.Equal(new[] { "K1", "K2", "K3", "K4" }, rooms.Keys);
            Assert.Equal(new[] { "X", "2 + 1", "", "", "", "" }, Cells(rooms["K1"]));
            Assert.Equal(new[] { "", "", "X", "1", "", "" }, Cells(rooms["K2"]));
            Assert.Equal(new[] { "", "", "", "", "3/4", "3" }, Cells(rooms["K3"]));
            Assert.Equal(Day.AddDays(-2).ToShortDateString(), rooms["K3"]["arrivalDate"]);
            Assert.Equal(new[] { "", "", "", "", "", "" }, Cells(rooms["K4"]));
        }

        static string[] Cells(Dictionary<string, string> room)
        {
            return new[] { "checkIn", "checkInNoPeople", "checkOut", "checkOutNoPeople", "stayDay", "stayDayNoPeople" }.Select(c => room[c]).ToArray();
        }

        [Fact]
        public void StatusTellsCleannessAndOccupancy()
        {
            CAbstractDataBase context = Db.Connect();
            var rooms = Sheet(context, Rooms(context));

            Assert.Equal(new[] { "Dirty Occupied", "Clean", "Clean+", "" }, rooms.Values.Select(r => r["status"]));
            // The expected floors match the second number each room gets in Rooms.
            Assert.Equal(new[] { "1", "1", "2", "2" }, rooms.Values.Select(r => r["floor"]));
        }
    }
}
