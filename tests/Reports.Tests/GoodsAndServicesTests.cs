/*
 * Checks the detailed and summary goods-and-services reports for June 2030. xUnit builds a new
 * instance for every test, so the constructor seeds a new hotel each time with rooms E1 and E2,
 * guests with reservations and items, an item group Drinks, and two groups of one client with
 * their own items. Report picks a report by name from a ReportManager over Start's reports folder.
 * Tests either call Generate with the month and read rows through Preview, or open the period
 * dialog through Preview.Run and fill it with Preview.Set.
 */
using System;
using System.Linq;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    // Windows are opened from one test at a time: Mono's Windows Forms is not safe across threads.
    [Collection("Windows")]
    public class GoodsAndServicesTests
    {
        readonly CAbstractDataBase db = Db.Connect();
        readonly int hotel = Db.NewHotelId();
        /// <summary>
        /// These ids are kept for the assertions and the dialog choices made after the constructor.
        /// </summary>
        int drinks, group1, group2;

        /// <summary>
        /// June 2030: two guests' reservations with items, two groups with items, and a reservation
        /// of July.
        /// </summary>
        public GoodsAndServicesTests()
        {
            // Of the inserted rows only the rooms carry hotel_id.
            int e1 = Preview.Id(db, "INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('E1', " + hotel + ")");
            int e2 = Preview.Id(db, "INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('E2', " + hotel + ")");
            int nowak = Preview.Id(db, "INSERT INTO Klienci (Nazwisko) VALUES ('Nowak')");
            int kowalski = Preview.Id(db, "INSERT INTO Klienci (Nazwisko) VALUES ('Kowalski')");
            int tour = Preview.Id(db, "INSERT INTO Klienci (Nazwisko) VALUES ('Tour')");
            drinks = Preview.Id(db, "INSERT INTO AsortymentGrupy (Nazwa) VALUES ('Drinks')");
            int coffee = Preview.Id(db, "INSERT INTO Asortyment (Nazwa, GrupaID) VALUES ('Coffee', " + drinks + ")");
            // GrupaID 0 leaves Dinner outside Drinks, so choosing Drinks in the dialog drops it.
            int dinner = Preview.Id(db, "INSERT INTO Asortyment (Nazwa, GrupaID) VALUES ('Dinner', 0)");
            Func<int, string, int, int> reservation = (room, date, client) => Preview.Id(db, string.Format(
                "INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, KlientID) VALUES ({0}, '{1}', '{1}' + INTERVAL 2 DAY, {2})", room, date, client));
            int r1 = reservation(e1, "2030-06-02", nowak), r2 = reservation(e2, "2030-06-03", kowalski);
            // r3 and r4 belong to the tour and are linked to the groups below; r5 in July is
            // outside every tested period.
            int r3 = reservation(e1, "2030-06-10", tour), r4 = reservation(e2, "2030-06-11", tour), r5 = reservation(e2, "2030-07-01", nowak);
            // Placeholders 0 to 4 are r1, r2, r5, coffee and dinner. r1's 3 coffees at 10 with
            // discount 10 are expected as net 27 and gross 33.21 at VAT 23, and its dinner of 50
            // at VAT 8 as 54.
            db.ExecuteNonQuery(string.Format(@"INSERT INTO RezerwAsortyment (RezerwacjaID, AsortymentID, Nazwa, Ilosc, Netto, Rabat, VAT) VALUES
                ({0}, {3}, 'Coffee', 3, 10, 10, 23), ({0}, {4}, 'Dinner', 1, 50, 0, 8), ({1}, {3}, 'Coffee', 2, 10, 0, 23), ({2}, {3}, 'Coffee', 1, 10, 0, 23)",
                r1, r2, r5, coffee, dinner));
            group1 = Preview.Id(db, "INSERT INTO Grupy (KlientID) VALUES (" + tour + ")");
            group2 = Preview.Id(db, "INSERT INTO Grupy (KlientID) VALUES (" + tour + ")");
            db.ExecuteNonQuery(string.Format("INSERT INTO GrupyRezerwacje (RezerwacjaID, GrupaID) VALUES ({0}, {1}), ({2}, {3})", r3, group1, r4, group2));
            // group1 has 10 coffees at 2 (net 20, gross 24.6) and 5 dinners at 40 (200, 216);
            // group2 has 1 coffee at 2 with discount 50 (1, 1.23).
            db.ExecuteNonQuery(string.Format(@"INSERT INTO GrupyAsortyment (GrupaID, AsortymentID, Nazwa, Ilosc, Netto, Rabat, VAT) VALUES
                ({0}, {2}, 'Coffee', 10, 2, 0, 23), ({0}, {3}, 'Dinner', 5, 40, 0, 8), ({1}, {2}, 'Coffee', 1, 2, 50, 23)", group1, group2, coffee, dinner));
        }

        IReport Report(string name)
        {
            // Single throws unless exactly one report has the name.
            return new ReportManager(db, Db.ReportsPath, Preview.Parameters(hotel)).GetReports().Single(r => r.Name == name);
        }

        [Fact]
        public void DetailedListsEachItemPerRoomAndGuestAndEachGroupItem()
        {
            string text = Preview.Text(Report("GoodsAndServicesDetailedReport").Generate(db, new DateTime(2030, 6, 1), new DateTime(2030, 6, 30), Preview.Parameters(hotel), hotel));

            // The rows are sorted, since the report's row order is not what is tested.
            Assert.Equal(new[] { "Coffee 2 20 24.6 E2 Kowalski", "Coffee 3 27 33.21 E1 Nowak", "Dinner 1 50 54 E1 Nowak" }, Preview.Rows(text, "SingleReservations").OrderBy(r => r));
            Assert.Equal(new[] { group1 + " Tour Coffee 10 20 24.6", group1 + " Tour Dinner 5 200 216", group2 + " Tour Coffee 1 1 1.23" }, Preview.Rows(text, "GroupReservations").OrderBy(r => r));
        }

        [Fact]
        public void DetailedFromTheDialogKeepsTheChosenGroupAndName()
        {
            IReport report = Report("GoodsAndServicesDetailedReport");
            report.Parameters = Preview.Parameters(hotel);
            // The period 1 to 10 June leaves out group2, whose reservation starts on 11 June; with
            // Drinks and "off" chosen, only coffee rows are expected.
            string text = Preview.Run(() => report.Generate(db), dialog =>
            {
                Preview.Set(dialog, "dtpStart", new DateTime(2030, 6, 1));
                Preview.Set(dialog, "dtpEnd", new DateTime(2030, 6, 10));
                Preview.Set(dialog, "cbGrupa", drinks);
                Preview.Set(dialog, "txtNazwa", "off");
            });

            // The chosen group id is expected as the last cell of each single-reservation row.
            Assert.Equal(new[] { "Coffee 2 20 24.6 E2 Kowalski " + drinks, "Coffee 3 27 33.21 E1 Nowak " + drinks }, Preview.Rows(text, "SingleReservations").OrderBy(r => r));
            Assert.Equal(new[] { group1 + " Tour Coffee 10 20 24.6" }, Preview.Rows(text, "GroupReservations"));
        }

        [Fact]
        public void GroupItemsWithoutDiscountOrVatCountAsNone()
        {
            // With discount and VAT NULL, the expected net and gross are both 2 × 5 = 10.
            db.ExecuteNonQuery("INSERT INTO GrupyAsortyment (GrupaID, AsortymentID, Nazwa, Ilosc, Netto, Rabat, VAT) VALUES (" + group2 + ", 0, 'Tea', 2, 5, NULL, NULL)");

            string detailed = Preview.Text(Report("GoodsAndServicesDetailedReport").Generate(db, new DateTime(2030, 6, 1), new DateTime(2030, 6, 30), Preview.Parameters(hotel), hotel));
            string summary = Preview.Text(Report("Goods And Services Summary report").Generate(db, new DateTime(2030, 6, 1), new DateTime(2030, 6, 30), Preview.Parameters(hotel), hotel));

            Assert.Contains(group2 + " Tour Tea 2 10 10", Preview.Rows(detailed, "GroupReservations"));
            // Summary group rows start with 0 and an empty cell where the detailed rows have the
            // group id and client.
            Assert.Contains("0  Tea 2 10 10", Preview.Rows(summary, "GroupReservation"));
        }

        [Fact]
        public void SummarySumsEachItemNameOverReservationsAndOverGroups()
        {
            string text = Preview.Text(Report("Goods And Services Summary report").Generate(db, new DateTime(2030, 6, 1), new DateTime(2030, 6, 30), Preview.Parameters(hotel), hotel));

            // Coffee is 3 + 2 = 5, net 27 + 20 = 47, gross 33.21 + 24.6 = 57.81; r5's July coffee
            // is not counted.
            Assert.Equal(new[] { "Coffee 5 47 57.81", "Dinner 1 50 54" }, Preview.Rows(text, "SingleReservation").OrderBy(r => r));
            // Coffee is 10 + 1 = 11, net 20 + 1 = 21, gross 24.6 + 1.23 = 25.83.
            Assert.Equal(new[] { "0  Coffee 11 21 25.83", "0  Dinner 5 200 216" }, Preview.Rows(text, "GroupReservation").OrderBy(r => r));
        }

        [Fact]
        public void SummaryFromTheDialogCoversThePickedDays()
        {
            IReport report = Report("Goods And Services Summary report");
            report.Parameters = Preview.Parameters(hotel);
            string text = Preview.Run(() => report.Generate(db), dialog =>
            {
                Preview.Set(dialog, "dtpStart", new DateTime(2030, 6, 3));
                Preview.Set(dialog, "dtpEnd", new DateTime(2030, 6, 10));
            });

            // Nowak's reservation from 2 June is expected to be left out though it lasts to 4
            // June, and so is group2's from 11 June, while group1's from 10 June stays.
            Assert.Equal(new[] { "Coffee 2 20 24.6" }, Preview.Rows(text, "SingleReservation"));
            Assert.Equal(new[] { "0  Coffee 10 20 24.6", "0  Dinner 5 200 216" }, Preview.Rows(text, "GroupReservation").OrderBy(r => r));
        }
    }
}
