/*
 * Generates the TaxSales report for a new hotel's July 2030 documents, exports it as text and
 * checks the per-rate sums in the first row of one document kind's section. Documents stores the
 * hotel's OblBrutto flag and writes a receipt with lines at 23 % and 8 %, an invoice, and a
 * correction tied to that invoice. Register runs the report for that hotel and turns one section's
 * header and first data line into a map from column to value. Amount parses one value. The tests
 * vary the flag and the section they read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    public class TaxSalesReportTests
    {
        /// <summary>Documents of a new hotel: a receipt at two rates, an invoice and its correction.</summary>
        static int Documents(CAbstractDataBase context, bool oblBrutto)
        {
            int hotel = Db.NewHotelId();
            // INSERT IGNORE leaves rows with these ids as they are, so repeated runs do not fail
            // on duplicates.
            context.ExecuteNonQuery("INSERT IGNORE INTO vat (vat_id, vat_nazwa, vat_opis, vat_wartosc) VALUES (1, '0%', '', 0), (2, '5%', '', 5), (3, '8%', '', 8), (4, '23%', '', 23)");
            context.ExecuteNonQuery("INSERT INTO const_bool (nazwa, `bool`, hotel_id) VALUES ('OblBrutto', " + (oblBrutto ? 1 : 0) + ", " + hotel + ")");
            // The buyer name carries the hotel id, so the next lookup finds this run's client.
            context.ExecuteNonQuery("INSERT INTO Klienci (Nazwisko, Adres, NIP) VALUES ('Buyer" + hotel + "', 'Main St 1', '1234567890')");
            object client = context.ExecuteScalar("SELECT KlientID FROM Klienci WHERE Nazwisko = 'Buyer" + hotel + "'");
            // Inserts a document issued by user 1 for this hotel and returns its id; the lookup
            // also filters by hotel because every run reuses the numbers P/1, F/1 and FK/1.
            Func<int, int, string, string, object> document = (typ, nr, number, date) =>
            {
                context.ExecuteNonQuery(string.Format("INSERT INTO dok_dokument (dok_typ, dok_nr, dok_nrpelny, dok_datawyst, dok_klient_id, dok_hotel_id, dok_user_id) VALUES ({0}, {1}, '{2}', '{3}', {4}, {5}, 1)", typ, nr, number, date, client, hotel));
                return context.ExecuteScalar("SELECT dok_id FROM dok_dokument WHERE dok_nrpelny = '" + number + "' AND dok_hotel_id = " + hotel);
            };
            // The invariant culture writes decimals with a point, as the SQL literal needs,
            // whatever the machine's culture.
            Action<object, int, decimal, decimal> line = (dok, vat, netto, brutto) =>
                context.ExecuteNonQuery(string.Format(System.Globalization.CultureInfo.InvariantCulture, "INSERT INTO dok_pozycja (dpoz_dok_id, dpoz_vat, dpoz_wnetto, dpoz_wbrutto) VALUES ({0}, {1}, {2}, {3})", dok, vat, netto, brutto));
            // The receipt has 23 % lines of 100/123 and 10/12.30 and an 8 % line of 50/54. That
            // gives net 160, gross 189.30 and VAT 29.30, of which the 23 % part is 110 net and 23
            // + 2.30 = 25.30 VAT.
            object receipt = document(1, 1, "P/1", "2030-07-02 10:00");
            line(receipt, 23, 100m, 123m);
            line(receipt, 8, 50m, 54m);
            line(receipt, 23, 10m, 12.30m);
            object invoice = document(2, 1, "F/1", "2030-07-03 11:00");
            line(invoice, 8, 200m, 216m);
            // The correction's 150/162 at 8 % is linked to the invoice through dok_dodok_id, and
            // the report compares it with the invoice's 200/216.
            object correction = document(62, 1, "FK/1", "2030-07-04 12:00");
            line(correction, 8, 150m, 162m);
            context.ExecuteNonQuery("UPDATE dok_dokument SET dok_dodok_id = " + invoice + " WHERE dok_id = " + correction);
            return hotel;
        }

        static Dictionary<string, string> Register(CAbstractDataBase context, int hotel, string source)
        {
            // langPath and user_id go both to the manager and to Generate.
            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", Db.ReportsFullPath), new KeyValuePair<string, object>("user_id", 1) };
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == "TaxSales report");
            var text = new MemoryStream();
            // Generates for 1 to 31 July for this hotel and exports the result into memory with
            // FastReport's TextExport.
            new FastReport.Export.Text.TextExport().Export(report.Generate(context, new DateTime(2030, 7, 1), new DateTime(2030, 7, 31), parameters, hotel), text);
            // The text is split at '[', and Single demands exactly one piece that begins with the
            // source name and ']'; a missing or repeated section throws.
            string section = Encoding.UTF8.GetString(text.ToArray()).Split('[').Single(s => s.StartsWith(source + "]"));
            string[] lines = section.Split('\n');
            string[] header = lines[1].Split('\t');
            return header.Zip(lines[2].Split('\t'), (h, v) => new KeyValuePair<string, string>(h, v)).ToDictionary(p => p.Key, p => p.Value);
        }

        static decimal Amount(Dictionary<string, string> row, string column)
        {
            // Parses with the invariant culture, so the exported values must use a point.
            return decimal.Parse(row[column], System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void SumsEachDocumentPerVatRate()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Documents(context, false);

            var receipt = Register(context, hotel, "DocP");
            Assert.Equal("P/1", receipt["Numer"]);
            Assert.Equal(160.00m, Amount(receipt, "Netto"));
            Assert.Equal(189.30m, Amount(receipt, "Brutto"));
            Assert.Equal(29.30m, Amount(receipt, "WVAT"));
            Assert.Equal(50.00m, Amount(receipt, "Netto8"));
            Assert.Equal(4.00m, Amount(receipt, "VAT8"));
            Assert.Equal(110.00m, Amount(receipt, "Netto23"));
            Assert.Equal(25.30m, Amount(receipt, "VAT23"));
        }

        [Fact]
        public void CorrectionShowsTheDifferenceToTheCorrectedInvoice()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Documents(context, false);

            var correction = Register(context, hotel, "DocFK");
            Assert.Equal("FK/1", correction["Numer"]);
            // Correcting 200/216 to 150/162 gives 150 - 200 = -50 net, 162 - 216 = -54 gross and
            // 12 - 16 = -4 VAT at 8 %.
            Assert.Equal(-50.00m, Amount(correction, "Netto"));
            Assert.Equal(-54.00m, Amount(correction, "Brutto"));
            Assert.Equal(-4.00m, Amount(correction, "VAT8"));
        }

        [Fact]
        public void NetIsRecomputedFromGrossWhenTheHotelSaysSo()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Documents(context, true);
            // Sets the net of every invoice line of this hotel to 1. With OblBrutto on, the report
            // still shows 216 / 1.08 = 200 net and 216 - 200 = 16 VAT.
            context.ExecuteNonQuery("UPDATE dok_pozycja JOIN dok_dokument ON dpoz_dok_id = dok_id SET dpoz_wnetto = 1 WHERE dok_hotel_id = " + hotel + " AND dok_typ = 2");

            var invoice = Register(context, hotel, "DocF");
            Assert.Equal(200.00m, Amount(invoice, "Netto"));
            Assert.Equal(16.00m, Amount(invoice, "VAT8"));
        }
    }
}
