/*
 * Checks Housekeeping report 2 for 10 April 2031 on the rooms of HousekeepingReport1Tests.Rooms:
 * K1 arrives, K2 leaves, K3 is occupied, and K1 alone is listed for cleaning, both in the summary
 * lines and in the Cleaning table.
 */
using System;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    public class HousekeepingReport2Tests
    {
        [Fact]
        public void SummarisesArrivalsDeparturesOccupiedAndDirtyRooms()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = HousekeepingReport1Tests.Rooms(context);
            DateTime day = new DateTime(2031, 4, 10);

            string[] lines = ReportRows.Generate(context, "Housekeeping report 2", day, day, hotel);

            // TrimEnd keeps the lines' trailing spaces out of the comparison.
            Assert.Equal(new[] { "Arrivals: K1 [3];", "ArrivalsCount: 1", "Departures: K2 [1];", "DeparturesCount: 1",
                "Occupieds: K3 [3] {2};", "OccupiedsCount: 1", "Cleanings: K1;", "CleaningsCount: 1" },
                lines.Where(l => l.StartsWith("Arrivals") || l.StartsWith("Departures") || l.StartsWith("Occupieds") || l.StartsWith("Cleanings")).Select(l => l.TrimEnd()));
            Assert.Equal(new[] { "K1" }, ReportRows.Table(lines, "Cleaning").Select(r => r["Symbol"]));
        }
    }
}
