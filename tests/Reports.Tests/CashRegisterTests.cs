/*
 * Seeds users, a client, cash entries and sales through ReportRows.Insert, and checks two
 * cash-register reports produced by ReportRows.Generate. Entry inserts one dok_kasowe row, using
 * its number as both short and full number and "for " plus the number as its title; that is why
 * expected rows read "KP7 for KP7". CashBook builds one user's book, which two tests check for
 * rows and for balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    public class CashRegisterTests
    {
        static int User(CAbstractDataBase context, string name)
        {
            // NewHotelId doubles as a fresh user id.
            int user = Db.NewHotelId();
            ReportRows.Insert(context, "INSERT INTO Users (UserID, Name) VALUES (@p0, @p1)", user, name);
            return user;
        }

        /// <summary>
        /// Types 1 to 4 land in the KP, KW, BP and BW sections, as the first test shows. client and
        /// document default to null.
        /// </summary>
        static void Entry(CAbstractDataBase context, int hotel, int user, int type, string number, DateTime date, decimal amount, decimal balance, int? client = null, int? document = null)
        {
            // @p3 is bound twice, so dks_nr and dks_nrpelny are always equal.
            ReportRows.Insert(context, @"INSERT INTO dok_kasowe (dks_hotel_id, dks_user_id, dks_typ, dks_nr, dks_nrpelny, dks_dataplat, dks_kwota, dks_saldo, dks_klient_id, dks_tytul, dks_dodok_id)
                VALUES (@p0, @p1, @p2, @p3, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", hotel, user, type, number, date, amount, balance, client, "for " + number, document);
        }

        static KeyValuePair<string, object> UserId(int user)
        {
            return new KeyValuePair<string, object>("user_id", user);
        }

        [Fact]
        public void CashRegister1ListsTheUsersCashAndBankDocumentsOfTheHotelBySection()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Db.NewHotelId(), user = User(context, "Ann"), other = User(context, "Bob");
            int client = ReportRows.Insert(context, "INSERT INTO Klienci (Nazwisko) VALUES (@p0)", "Nowak");
            Entry(context, hotel, user, 1, "KP1", new DateTime(2031, 6, 1, 9, 0, 0), 100, 100, client);
            Entry(context, hotel, user, 2, "KW1", new DateTime(2031, 6, 2, 23, 30, 0), -30, 70);
            Entry(context, hotel, user, 3, "BP1", new DateTime(2031, 6, 2, 10, 0, 0), 500, 0);
            Entry(context, hotel, user, 4, "BW1", new DateTime(2031, 6, 1, 10, 0, 0), -200, 0);
            Entry(context, hotel, other, 1, "KP-other-user", new DateTime(2031, 6, 1, 10, 0, 0), 5, 5);
            Entry(context, hotel + 1, user, 1, "KP-other-hotel", new DateTime(2031, 6, 1, 10, 0, 0), 5, 5);
            // KP-later falls at midnight after the end day. KW1 at 23:30 on the end day is listed,
            // so the end day counts up to its close, but this row does not.
            Entry(context, hotel, user, 1, "KP-later", new DateTime(2031, 6, 3), 5, 5);

            string[] lines = ReportRows.Generate(context, "CashRegister1", new DateTime(2031, 6, 1), new DateTime(2031, 6, 2), hotel, UserId(user));

            // Joins six columns of each row in the named section with spaces; a missing client
            // name leaves a trailing space.
            Func<string, string[]> section = s => ReportRows.Table(lines, s).Select(r => string.Join(" ", r["Date"], r["Document"], r["UserName"], r["Amount"], r["Balance"], r["Name"])).ToArray();
            // Only KP1 remains in KP: the other user's entry, the other hotel's entry and the
            // later one are all excluded.
            Assert.Equal(new[] { "2031-06-01 09:00 KP1 Ann 100.00 100.00 Nowak" }, section("KP"));
            Assert.Equal(new[] { "2031-06-02 23:30 KW1 Ann -30.00 70.00 " }, section("KW"));
            Assert.Equal(new[] { "2031-06-02 10:00 BP1 Ann 500.00 0.00 " }, section("BP"));
            Assert.Equal(new[] { "2031-06-01 10:00 BW1 Ann -200.00 0.00 " }, section("BW"));
        }

        /// <summary>
        /// A user's sales and cash entries in June 2031: on the 1st a sale of 100 in cash and 30 by
        /// card, and a cash sale of 50 corrected by a document of 20; on the 2nd KP 40, KW 15 and a
        /// KP paid for a document. Before the 1st: KP balance 300, then a bank entry of balance 999.
        /// </summary>
        static string[] CashBook(CAbstractDataBase context)
        {
            int user = User(context, "Cy");
            // Each sale has two payment slots, a form id with a gross amount, and dok_dodok_id
            // pointing at the document it corrects.
            string sale = "INSERT INTO dok_dokument (dok_typ, dok_active, dok_user_id, dok_datasprz, dok_platnosc1_id, dok_wbrutto1, dok_platnosc2_id, dok_wbrutto2, dok_dodok_id) VALUES (1, 1, @p0, @p1, @p2, @p3, @p4, @p5, @p6)";
            DateTime first = new DateTime(2031, 6, 1), second = new DateTime(2031, 6, 2);
            ReportRows.Insert(context, sale, user, first, 1, 100m, 2, 30m, null);
            int corrected = ReportRows.Insert(context, sale, user, first, 1, 50m, null, null, null);
            // This 20 corrects the 50 sale just inserted.
            ReportRows.Insert(context, sale, user, first, 1, 20m, null, null, corrected);
            Entry(context, 1, user, 1, "KP7", second.AddHours(9), 40, 0);
            Entry(context, 1, user, 2, "KW8", second.AddHours(10), -15, 0);
            // A cash entry linked to the corrected document, which the report leaves out of its
            // rows.
            Entry(context, 1, user, 1, "KP-document", second.AddHours(11), 100, 0, null, corrected);
            Entry(context, 1, user, 1, "KP0", first.AddDays(-3), 300, 300);
            Entry(context, 1, user, 3, "BP0", first.AddDays(-2), 999, 999);
            // The period runs from the first day to the day after the second, for hotel 1.
            return ReportRows.Generate(context, "CashRegister2", first, second.AddDays(1), 1, UserId(user));
        }

        [Fact]
        public void CashRegister2ListsDailyCashTakingsAndCashEntriesNotPaidForDocuments()
        {
            CAbstractDataBase context = Db.Connect();

            var rows = ReportRows.Table(CashBook(context), "CashRegister");

            string first = new DateTime(2031, 6, 1).ToShortDateString(), second = new DateTime(2031, 6, 2).ToShortDateString();
            // The first day's sales appear as one Daily takings row of 120. KP-document and the
            // entries before the period are absent.
            Assert.Equal(new[] { "1 KP " + first + "  Daily takings 120.00 0", "2 KP " + second + " KP7 for KP7 40.00 0", "3 KW " + second + " KW8 for KW8 0 15.00" },
                rows.Select(r => string.Join(" ", r["Nr"], r["Type"], r["Date"], r["Number"], r["ByWayOf"], r["Inflows"], r["Outflows"])));
        }

        [Fact]
        public void CashRegister2OpensWithTheLastCashBalanceAndClosesWithTheFlowsAdded()
        {
            CAbstractDataBase context = Db.Connect();

            string[] lines = CashBook(context);

            // The opening balance is KP0's 300. BP0 is later, but it is a bank entry, so its 999
            // is not used.
            Assert.Contains("Saldo: 300.00", lines);
            // The closing balance is 300 + 120 + 40 − 15 = 445.
            Assert.Contains("Balance: 445.00", lines);
        }
    }
}
