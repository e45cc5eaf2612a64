/*
 * Checks the ReservationChanges report over May 2030. It splits the text export on '[' into one
 * section per data source and asserts on the added, modified and deleted sections. The room symbol
 * and guest name carry the hotel id, so the lookups by them find this test's rows.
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
    public class ReservationActivitiesReportTests
    {
        [Fact]
        public void ListsAddedModifiedAndDeletedReservationsOfThePeriod()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Db.NewHotelId();
            context.ExecuteNonQuery("INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('A" + hotel + "', " + hotel + ")");
            object room = context.ExecuteScalar("SELECT PokojID FROM Pokoje WHERE hotel_id = " + hotel);
            context.ExecuteNonQuery("INSERT INTO Klienci (Nazwisko, Telefon) VALUES ('Guest" + hotel + "', '555')");
            object client = context.ExecuteScalar("SELECT KlientID FROM Klienci WHERE Nazwisko = 'Guest" + hotel + "'");
            // Created inside the period, so this reservation is expected among the added ones.
            context.ExecuteNonQuery(string.Format("INSERT INTO Rezerwacje (PokojID, KlientID, DataOd, DataDo, DataUtworzenia) VALUES ({0}, {1}, '2030-05-10', '2030-05-12', '2030-05-02 10:00')", room, client));
            object reservation = context.ExecuteScalar("SELECT RezerwacjaID FROM Rezerwacje WHERE PokojID = " + room);
            // The code and two dates of this entry are expected to come out as the sentence
            // asserted below, with the third field as the old date and the second as the new one.
            context.ExecuteNonQuery(string.Format("INSERT INTO log_rez (data, rez_id, opis) VALUES ('2030-05-03 09:00', {0}, '036\t2030-05-12\t2030-05-11')", reservation));
            // The id is the text "999" followed by the hotel id mod 100000; for example, hotel
            // 1234567 gives 34567, so the id is 99934567. The row is recorded in May but its stay
            // is in June.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO rez_histo (rhi_data, rhi_kli_id, rhi_rez_id, rhi_dataF, rhi_dataT, rhi_pok_id, rhi_del) VALUES
                ('2030-05-04 08:00', {1}, 999{2}, '2030-06-01', '2030-06-03', {0}, 1)", room, client, hotel % 100000));

            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", Db.ReportsFullPath) };
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == "ReservationChanges");
            report.Parameters = parameters;
            var text = new MemoryStream();
            new FastReport.Export.Text.TextExport().Export(report.Generate(context, new DateTime(2030, 5, 1), new DateTime(2030, 5, 31), parameters, hotel), text);
            // Each section after the first starts with its source name and a closing bracket.
            string[] sections = Encoding.UTF8.GetString(text.ToArray()).Split('[');

            string added = sections.Single(s => s.StartsWith("AddedReservations]"));
            Assert.Contains("2030-05-02 10:00\t" + client + "\t" + reservation + "\t2030-05-10", added);
            // The history row recorded on 2030-05-04 is also expected among the added
            // reservations.
            Assert.Contains("2030-05-04 08:00\t" + client + "\t999", added);
            string modified = sections.Single(s => s.StartsWith("ModifiedReservations]"));
            Assert.Contains("The end date 2030-05-11 was changed to 2030-05-12", modified);
            string deleted = sections.Single(s => s.StartsWith("DeletedReservations]"));
            // The deleted row is found by its June start date, though the period is May.
            Assert.Contains("2030-06-01", deleted);
            Assert.Contains("(1 rows)", deleted);
        }
    }
}
