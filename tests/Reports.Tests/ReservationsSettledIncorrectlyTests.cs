/*
 * Seeds reservations, group links and payment documents for one random day, runs the
 * ReservationsSettledIncorrectly report for that day alone and compares the pipe-joined grid rows
 * it shows. Each test connects, writes its rows with literal SQL, then passes Dialogs.Run a
 * generator, the period and a callback that reads the rows from the report window. The second test
 * checks that a group with no group document is still reported, through its member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    // Windows are opened from one test at a time: Mono's Windows Forms is not safe across threads.
    [Collection("Windows")]
    public class ReservationsSettledIncorrectlyTests
    {
        [Fact]
        public void ShowsWhatThePaymentsLackInDocumentsPerReservationAndPerGroup()
        {
            CAbstractDataBase context = Db.Connect();
            // The test keeps to hotel 1 in a period of its own.
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random(Guid.NewGuid().GetHashCode()).Next(0, 200000));
            // Db.NewHotelId only supplies a fresh number here; it becomes the GrupyRezerwacje
            // group id, so the group is new.
            int group = Db.NewHotelId();
            // Looks up a payment form id by its name, with MIN picking one id when several forms
            // share the name; the results are spliced into the SQL below as {3} to {5}.
            Func<string, object> form = n => context.ExecuteScalar("SELECT MIN(FormyPlatnosciID) FROM FormyPlatnosci WHERE Nazwa = '" + n + "'");
            context.ExecuteNonQuery("INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('S1', 1)");
            context.ExecuteNonQuery("INSERT INTO Klienci (Nazwisko) VALUES ('Nowak')");
            // One batch, so the session variables @room, @client and @single and LAST_INSERT_ID
            // carry from statement to statement. The first reservation stands alone with 200 paid
            // plus 50 deposit, and the other two join the group. The single reservation gets a
            // type 1 document of 100 and 50 in two payment forms, plus a type 4 document of 999.
            // The group gets one type 21 document of 120, linked by dok_rezgrup_id.
            context.ExecuteNonQuery(string.Format(@"SET @room = (SELECT MAX(PokojID) FROM Pokoje), @client = (SELECT MAX(KlientID) FROM Klienci);
                INSERT INTO Rezerwacje (PokojID, KlientID, DataOd, DataDo, Cena, Wplata, WplataZaliczka) VALUES (@room, @client, '{0:yyyy-MM-dd}', '{1:yyyy-MM-dd}', 300, 200, 50);
                SET @single = LAST_INSERT_ID();
                INSERT INTO Rezerwacje (PokojID, KlientID, DataOd, DataDo, Cena, Wplata) VALUES (@room, @client, '{0:yyyy-MM-dd}', '{1:yyyy-MM-dd}', 200, 100);
                INSERT INTO GrupyRezerwacje VALUES (LAST_INSERT_ID(), {2});
                INSERT INTO Rezerwacje (PokojID, KlientID, DataOd, DataDo, Cena, Wplata) VALUES (@room, @client, '{0:yyyy-MM-dd}', '{1:yyyy-MM-dd}', 100, 50);
                INSERT INTO GrupyRezerwacje VALUES (LAST_INSERT_ID(), {2});
                INSERT INTO dok_dokument (dok_typ, dok_rez_id, dok_platnosc1_id, dok_wbrutto1, dok_platnosc2_id, dok_wbrutto2, dok_hotel_id) VALUES
                    (1, @single, {3}, 100, {4}, 50, 1), (4, @single, {3}, 999, NULL, 0, 1);
                INSERT INTO dok_dokument (dok_typ, dok_rezgrup_id, dok_platnosc1_id, dok_wbrutto1, dok_hotel_id) VALUES (21, {2}, {5}, 120, 1);",
                day, day.AddDays(2), group, form("Gotówka"), form("Karta płatnicza"), form("Przelew")));

            List<string> rows = null;
            // Opens the report for hotel 1 from day to day; the callback keeps the grid rows as
            // strings.
            Dialogs.Run(() => CashReportTests.Report(context, "ReservationsSettledIncorrectly", 1).Generate(context),
                day, day, window => rows = Dialogs.Rows(window));

            // The pro forma (4) is left out; the group's members give way to one row of the group;
            // the stay is shown to the day after its last night.
            string stay = "|" + day.ToString("yyyy-MM-dd") + "|" + day.AddDays(3).ToString("yyyy-MM-dd") + "|Nowak|";
            Assert.Equal(2, rows.Count);
            // EndsWith leaves the leading cell unchecked. Traced: price 300 and paid 200 + 50 =
            // 250. The documents put 100 and 50 in the first two payment columns, which leaves 250
            // - 150 = 100 in the last column; the 999 adds nothing.
            Assert.EndsWith("|" + stay + "300.00|250.00|100.00|50.00|0|0|100.00", rows[0]);
            // The group row sums its members: price 200 + 100 = 300 and paid 100 + 50 = 150. The
            // 120 of the group document falls in the third payment column, and 150 - 120 = 30
            // remains.
            Assert.Equal("|" + group + stay + "300.00|150.00|0|0|120.00|0|30.00", rows[1]);
        }

        [Fact]
        public void AGroupWithoutAGroupDocumentKeepsItsMembersRow()
        {
            CAbstractDataBase context = Db.Connect();
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random(Guid.NewGuid().GetHashCode()).Next(0, 200000));
            // As in the first test, a fresh number from Db.NewHotelId serves as the group id.
            int group = Db.NewHotelId();
            context.ExecuteNonQuery("INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('S1', 1)");
            context.ExecuteNonQuery("INSERT INTO Klienci (Nazwisko) VALUES ('Nowak')");
            context.ExecuteNonQuery(string.Format(@"SET @room = (SELECT MAX(PokojID) FROM Pokoje), @client = (SELECT MAX(KlientID) FROM Klienci);
                INSERT INTO Rezerwacje (PokojID, KlientID, DataOd, DataDo, Cena, Wplata) VALUES (@room, @client, '{0:yyyy-MM-dd}', '{1:yyyy-MM-dd}', 200, 100);
                INSERT INTO GrupyRezerwacje VALUES (LAST_INSERT_ID(), {2});", day, day.AddDays(2), group));

            List<string> rows = null;
            Dialogs.Run(() => CashReportTests.Report(context, "ReservationsSettledIncorrectly", 1).Generate(context),
                day, day, window => rows = Dialogs.Rows(window));

            string stay = "|" + day.ToString("yyyy-MM-dd") + "|" + day.AddDays(3).ToString("yyyy-MM-dd") + "|Nowak|";
            // Exactly one row: the member's own row stands in for its group.
            Assert.Single(rows);
            // The row carries the group id, yet with no group document every payment column is 0
            // and the whole 100 paid remains.
            Assert.EndsWith("|" + group + stay + "200.00|100.00|0|0|0|0|100.00", rows[0]);
        }
    }
}
