/*
 * Seeds June 2030 sales documents and their lines for a fresh hotel, then checks the total-sales
 * reports, run from their dialogs or generated directly for 2 to 5 June. xUnit builds a new
 * instance for each test, so the constructor seeds again every time, and Dispose removes the two
 * payment forms it added. User and payment-form names get random suffixes, so a row can be matched
 * to this instance alone. The Report helper fetches a report by name with the hotel's parameters,
 * and Period sets the dialog's date pickers; the 6 June receipt falls outside that range in every
 * test.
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
    public class TotalSalesTests : IDisposable
    {
        readonly CAbstractDataBase db = Db.Connect();
        readonly int hotel = Db.NewHotelId();
        /// <summary>
        /// Six hex characters of a new Guid make each instance's names distinct from other runs'
        /// rows.
        /// </summary>
        readonly string anna = "Anna" + Guid.NewGuid().ToString("N").Substring(0, 6), piotr = "Piotr" + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly string cash = "Cash" + Guid.NewGuid().ToString("N").Substring(0, 6), card = "Card" + Guid.NewGuid().ToString("N").Substring(0, 6);
        /// <summary>
        /// drinks and annaId are kept for dialog settings in later tests.
        /// </summary>
        int drinks, annaId;

        /// <summary>
        /// 051's and 003's payment columns come from every payment form there is, so these go
        /// again after each test.
        /// </summary>
        public void Dispose()
        {
            // Only the forms added by this instance are deleted, by their suffixed names.
            db.ExecuteNonQuery("DELETE FROM FormyPlatnosci WHERE Nazwa IN ('" + cash + "', '" + card + "')");
        }

        /// <summary>
        /// Sales documents of 2 to 5 June 2030 (receipts, an invoice paid two ways, an advance
        /// invoice, a bill) and a receipt of 6 June, with their lines.
        /// </summary>
        public TotalSalesTests()
        {
            annaId = Preview.Id(db, "INSERT INTO Users (Name) VALUES ('" + anna + "')");
            int piotrId = Preview.Id(db, "INSERT INTO Users (Name) VALUES ('" + piotr + "')");
            int cashId = Preview.Id(db, "INSERT INTO FormyPlatnosci (Nazwa) VALUES ('" + cash + "')");
            int cardId = Preview.Id(db, "INSERT INTO FormyPlatnosci (Nazwa) VALUES ('" + card + "')");
            drinks = Preview.Id(db, "INSERT INTO AsortymentGrupy (Nazwa) VALUES ('Drinks')");
            int food = Preview.Id(db, "INSERT INTO AsortymentGrupy (Nazwa) VALUES ('Food')");
            int coffee = Preview.Id(db, "INSERT INTO Asortyment (Nazwa, GrupaID) VALUES ('Coffee', " + drinks + ")");
            int water = Preview.Id(db, "INSERT INTO Asortyment (Nazwa, GrupaID) VALUES ('Water', " + drinks + ")");
            int dinner = Preview.Id(db, "INSERT INTO Asortyment (Nazwa, GrupaID) VALUES ('Dinner', " + food + ")");
            // pay2 is an object, so null becomes the text NULL; dates are passed as literal
            // strings.
            Func<int, string, int, int, object, decimal, decimal, int> document = (type, date, user, pay1, pay2, gross1, gross2) => Preview.Id(db, string.Format(
                "INSERT INTO dok_dokument (dok_hotel_id, dok_typ, dok_datawyst, dok_user_id, dok_platnosc1_id, dok_platnosc2_id, dok_wbrutto1, dok_wbrutto2) VALUES ({0}, {1}, '{2}', {3}, {4}, {5}, {6}, {7})",
                hotel, type, date, user, pay1, pay2 ?? "NULL", gross1, gross2));
            // A null item is written as NULL, which gives a line with no assortment item, as for
            // the tip.
            Action<int, string, decimal, decimal, decimal, object> line = (doc, name, quantity, net, gross, item) => db.ExecuteNonQuery(string.Format(
                "INSERT INTO dok_pozycja (dpoz_dok_id, dpoz_nazwa, dpoz_ilosc, dpoz_wnetto, dpoz_wbrutto, dpoz_asort_id) VALUES ({0}, '{1}', {2}, {3}, {4}, {5})",
                doc, name, quantity, net, gross, item ?? "NULL"));
            // The staff test's rows show type 1 under Receipts, 2 under Invoices, 22 under
            // AdvanceInvoices and 3 under Bills.
            int d1 = document(1, "2030-06-02 10:00", annaId, cashId, null, 70, 0);
            line(d1, "Coffee", 2, 16.26m, 20, coffee);
            line(d1, "Dinner", 1, 46.30m, 50, dinner);
            int d2 = document(1, "2030-06-03 12:00", piotrId, cardId, null, 15, 0);
            line(d2, "Coffee", 1, 8.13m, 10, coffee);
            line(d2, "Tip", 1, 5, 5, null);
            line(document(2, "2030-06-04 09:00", annaId, cashId, cardId, 40, 60), "Dinner", 2, 92.59m, 100, dinner);
            line(document(22, "2030-06-04 10:00", annaId, cashId, null, 30, 0), "Dinner", 1, 27.78m, 30, dinner);
            line(document(3, "2030-06-05 20:00", annaId, cardId, null, 8, 0), "Water", 4, 7.41m, 8, water);
            // The 6 June receipt lies outside every period used and must never be counted.
            line(document(1, "2030-06-06 08:00", annaId, cashId, null, 100, 0), "Coffee", 10, 81.30m, 100, coffee);
        }

        IReport Report(string name)
        {
            // The parameters are given both to the manager and to the chosen report.
            IReport report = new ReportManager(db, Db.ReportsPath, Preview.Parameters(hotel)).GetReports().Single(r => r.Name == name);
            report.Parameters = Preview.Parameters(hotel);
            return report;
        }

        static void Period(System.Windows.Forms.Form dialog)
        {
            // A 2 to 5 June period keeps the 6 June receipt out.
            Preview.Set(dialog, "dtpStart", new DateTime(2030, 6, 2));
            Preview.Set(dialog, "dtpEnd", new DateTime(2030, 6, 5));
        }

        [Fact]
        public void ByGroupSumsTheChosenDocumentTypePerAssortmentGroup()
        {
            IReport report = Report("TotalSalesByAssortmentGroup");
            string text = Preview.Run(() => report.Generate(db), dialog =>
            {
                Period(dialog);
                Preview.Set(dialog, "cbDokument", 1);
            });

            // Receipts only: coffee 2 + 1 = 3, net 16.26 + 8.13 = 24.39 and gross 30, under
            // Drinks; the dinner goes under Food; the tip, with no group, gives the row with a
            // blank name.
            Assert.Equal(new[] { " 1 5 5", "Drinks 3 24.39 30", "Food 1 46.3 50" }, Preview.Rows(text, "Assortment"));
        }

        [Fact]
        public void ByNameSumsAllDocumentsPerKindWithAdvancesInTheirKind()
        {
            // A type 62 document on 4 June, holding a minus-one dinner line.
            int correction = Preview.Id(db, "INSERT INTO dok_dokument (dok_hotel_id, dok_typ, dok_datawyst) VALUES (" + hotel + ", 62, '2030-06-04 11:00')");
            db.ExecuteNonQuery("INSERT INTO dok_pozycja (dpoz_dok_id, dpoz_nazwa, dpoz_ilosc, dpoz_wnetto, dpoz_wbrutto, dpoz_asort_id) VALUES (" + correction + ", 'Dinner', -1, -9.26, -10, (SELECT MAX(AsortymentID) FROM Asortyment WHERE Nazwa = 'Dinner'))");
            IReport report = Report("TotalSalesByAssortmentName");
            string text = Preview.Run(() => report.Generate(db), dialog =>
            {
                Period(dialog);
                Preview.Set(dialog, "cbDokument", 0);
            });

            // Receipts 4 = coffee 2 + dinner 1 + coffee 1, net 70.69 without the 5 tip; Invoices 3
            // = 2 invoiced dinners + 1 advance dinner, net 92.59 + 27.78 = 120.37.
            Assert.Equal(new[] { "Receipts 4 70.69 80 ", "Invoices 3 120.37 130 ", "Bills 4 7.41 8 ", "Correction invoices -1 -9.26 -10 " }, Preview.Rows(text, "Assortment"));
        }

        [Fact]
        public void ByNameListsItemsPerPaymentFormLeavingOutTheNameAndOtherUsers()
        {
            IReport report = Report("TotalSalesByAssortmentName");
            string text = Preview.Run(() => report.Generate(db), dialog =>
            {
                Period(dialog);
                Preview.Set(dialog, "cbDokument", 1);
                // With chkNieZawiera, names containing inn are dropped, so the dinner goes and
                // only anna's coffee remains.
                Preview.Set(dialog, "txtNazwa", "inn");
                Preview.Set(dialog, "chkNieZawiera", true);
                Preview.Set(dialog, "cbUsers", annaId);
                Preview.Set(dialog, "chkPayment", true);
            });

            // Only the first six space-separated fields of each row are compared.
            Assert.Equal(new[] { cash + " Coffee 2 16.26 20 1" }, Preview.Rows(text, "Assortment").Select(r => string.Join(" ", r.Split(' ').Take(6))));
        }

        [Fact]
        public void ByNameWithDefinedNamesSumsTheChosenGroupsItems()
        {
            IReport report = Report("TotalSalesByAssortmentName");
            string text = Preview.Run(() => report.Generate(db), dialog =>
            {
                Period(dialog);
                Preview.Set(dialog, "cbDokument", 1);
                Preview.Set(dialog, "cbGrupa", drinks);
                Preview.Set(dialog, "chkZdefiniowany", true);
            });

            // The water is on a bill, not a receipt, so only the 3 coffees of the receipts count.
            Assert.Equal(new[] { "Coffee 3 24.39 30 2" }, Preview.Rows(text, "Assortment"));
        }

        [Fact]
        public void ByStaffSumsEachUsersTakingsPerPaymentFormForThePeriod()
        {
            // A receipt paid in a form that is no longer listed adds to no row.
            int piotrId = Convert.ToInt32(db.ExecuteScalar("SELECT UserID FROM Users WHERE Name = '" + piotr + "'"));
            // Payment form -1 matches no listed form, so its 7 must add to no row.
            db.ExecuteNonQuery(string.Format("INSERT INTO dok_dokument (dok_hotel_id, dok_typ, dok_datawyst, dok_user_id, dok_platnosc1_id, dok_wbrutto1, dok_wbrutto2) VALUES ({0}, 1, '2030-06-03', {1}, -1, 7, 0)", hotel, piotrId));

            // Generating with the range directly, with no dialog, covers the same period as
            // Period.
            string text = Preview.Text(Report("TotalSalesByStaffAndByPayment").Generate(db, new DateTime(2030, 6, 2), new DateTime(2030, 6, 5), Preview.Parameters(hotel), hotel));

            Assert.Equal(new[] { anna + " " + cash + " 70", piotr + " " + card + " 15" }, Preview.Rows(text, "Receipts"));
            // Sorting on EndsWith("60") puts the 40 row first, since false sorts before true.
            Assert.Equal(new[] { anna + " " + cash + " 40", anna + " " + card + " 60" }, Preview.Rows(text, "Invoices").OrderBy(r => r.EndsWith("60")));
            Assert.Equal(new[] { anna + " " + cash + " 30" }, Preview.Rows(text, "AdvanceInvoices"));
            Assert.Equal(new[] { anna + " " + card + " 8" }, Preview.Rows(text, "Bills"));
            // This instance added no correction, so the correction section is empty.
            Assert.Empty(Preview.Rows(text, "CorrectionInvoices"));
        }

        [Fact]
        public void ByStaffFromTheDialogEndsWithThePickedDay()
        {
            IReport report = Report("TotalSalesByStaffAndByPayment");
            // With 5 June as the end, the 6 June receipt of 100 stays out, and the cash total
            // stays 70.
            string text = Preview.Run(() => report.Generate(db), Period);

            Assert.Equal(new[] { anna + " " + cash + " 70", piotr + " " + card + " 15" }, Preview.Rows(text, "Receipts"));
        }

        [Fact]
        public void ByNameListsTheItemsInTheOrderOfTheirShownNames()
        {
            IReport report = Report("TotalSalesByAssortmentName");
            string text = Preview.Run(() => report.Generate(db), dialog =>
            {
                Period(dialog);
                Preview.Set(dialog, "cbDokument", 1);
            });

            // The tip has no assortment item, and sorts under its own name.
            Assert.Equal(new[] { "Coffee", "Dinner", "Tip" }, Preview.Rows(text, "Assortment").Select(r => r.Split(' ')[0]));
        }
    }
}
