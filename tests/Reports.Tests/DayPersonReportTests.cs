/*
 * Integration tests of DayPersonReport, which lists for one day the reservations, groups and spa
 * bookings of a hotel. Connect prepares the meal types; a test then creates rooms, clients,
 * reservations and meals for a new hotel id, and reads the report back through Day as rows of 13
 * tab-separated columns. The columns are: kind, name, stay dates, room, persons, then count and
 * time for breakfast, dinner and supper, number, and remark. A count with half portions reads
 * full, backslash, halves. Meal counts come from service rows or from PosilkiSuma totals, which
 * the tests expect spread over the days each meal is served.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    public class DayPersonReportTests
    {
        /// <summary>
        /// The meal types of the current hotel (1 until the host loads it): breakfast from the day
        /// after arrival to departure at 08:00, dinner every day at 13:00, supper from arrival to
        /// the last night at 18:00.
        /// </summary>
        static CAbstractDataBase Connect()
        {
            CAbstractDataBase context = Db.Connect();
            // Each entry is symbol, on_check_in, on_check_out and the start as minutes after
            // midnight: 480 = 8 × 60 gives 08:00, 780 gives 13:00 and 1080 gives 18:00, the times
            // the report prints.
            foreach (var meal in new[] { "Breakfast,0,1,480", "Dinner,1,1,780", "Supper,1,0,1080" })
            {
                string[] m = meal.Split(',');
                // One type with is_half 0 and one with is_half 1 is made per symbol. The NOT
                // EXISTS guards keep reruns on the same database from adding duplicate types or
                // plans.
                for (int half = 0; half < 2; half++)
                {
                    context.ExecuteNonQuery(string.Format("INSERT INTO service_type (symbol, is_half, category, name, hotel_id) SELECT '{0}', {1}, 0, '{0}', 1 FROM DUAL WHERE NOT EXISTS (SELECT * FROM service_type WHERE hotel_id=1 AND symbol='{0}' AND is_half={1})", m[0], half));
                    context.ExecuteNonQuery(string.Format("INSERT INTO price_plan (type_id, start_time, duration, granularity, price, name) SELECT id, {1}, 60, 1, 10, name FROM service_type t WHERE hotel_id=1 AND symbol='{0}' AND NOT EXISTS (SELECT * FROM price_plan WHERE type_id=t.id)", m[0], m[3]));
                }
                // This UPDATE runs on every call, so the flags and the one-hour plan at the given
                // minute are reset even where the rows already existed.
                context.ExecuteNonQuery(string.Format("UPDATE service_type t LEFT JOIN price_plan p ON p.type_id=t.id SET t.active=1, t.category=0, t.on_check_in={1}, t.on_check_out={2}, p.start_time={3}, p.duration=60, p.granularity=1 WHERE t.hotel_id=1 AND t.symbol='{0}'", m[0], m[1], m[2], m[3]));
            }
            return context;
        }

        static int Insert(CAbstractDataBase context, string table, string columns, string values)
        {
            context.ExecuteNonQuery("INSERT INTO " + table + " (" + columns + ") VALUES (" + values + ")");
            // LAST_INSERT_ID is kept per connection, so this reads the key of the insert just made
            // on this context.
            return Convert.ToInt32(context.ExecuteScalar("SELECT LAST_INSERT_ID()"));
        }

        static int Reservation(CAbstractDataBase context, int room, string surname, DateTime from, DateTime lastNight, int adults, int children)
        {
            // Each reservation gets a new client, so two with the same surname are still different
            // clients. DataDo holds the last night, and the report shows departure a day later:
            // from and lastNight both on one day print as that day to the next. Uwagi and
            // UwagiPosilki get different texts so a test can tell which remark column the report
            // prints.
            int client = Insert(context, "Klienci", "Nazwisko", "'" + surname + "'");
            return Insert(context, "Rezerwacje", "PokojID, KlientID, DataOd, DataDo, Osob, Dzieci1, Uwagi, UwagiPosilki",
                string.Format("{0}, {1}, '{2:yyyy-MM-dd}', '{3:yyyy-MM-dd}', {4}, {5}, 'stay of {6}', 'meals of {6}'", room, client, from, lastNight, adults, children, surname));
        }

        static void Meal(CAbstractDataBase context, int reservation, string symbol, int half, int quantity, DateTime at)
        {
            // Takes the first type of that symbol and half flag for hotel 1, and books it for one
            // hour from at.
            context.ExecuteNonQuery(string.Format("INSERT INTO service (reservation_id, type_id, quantity, date_from, date_to, amount_total, plan_id, currency) SELECT {0}, id, {1}, '{2:yyyy-MM-dd HH:mm}', '{3:yyyy-MM-dd HH:mm}', 0, 0, 'PLN' FROM service_type WHERE hotel_id=1 AND symbol='{4}' AND is_half={5} LIMIT 1",
                reservation, quantity, at, at.AddHours(1), symbol, half));
        }

        /// <summary>Start's call: the report for one day, as text rows keyed by their Number.</summary>
        static Dictionary<string, string[]> Day(CAbstractDataBase context, int hotel, DateTime day, bool spa = false)
        {
            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", Db.ReportsFullPath), new KeyValuePair<string, object>("SPA", spa) };
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == "DayPersonReport");
            var text = new MemoryStream();
            // The report is generated from day to day for the given hotel and exported as plain
            // text.
            new FastReport.Export.Text.TextExport().Export(report.Generate(context, day, day, parameters, hotel), text);
            // Only 13-column rows whose column 11 is not the header "Number" are kept. Spa rows
            // (column 0 "SPA") get "SPA " before their number, since it may equal a reservation
            // number. ToDictionary throws if two rows still share a key.
            return System.Text.Encoding.UTF8.GetString(text.ToArray()).Split('\n').Select(l => l.TrimEnd('\r').Split('\t'))
                .Where(c => c.Length == 13 && c[11] != "Number").ToDictionary(c => c[0] == "SPA" ? "SPA " + c[11] : c[11]);
        }

        static string Dates(DateTime from, DateTime to)
        {
            return from.ToShortDateString() + " - " + to.ToShortDateString();
        }

        [Fact]
        public void ListsGroupsReservationsAndSpaOfTheDayWithHeadcountsAndMealsFromServices()
        {
            CAbstractDataBase context = Connect();
            int hotel = Db.NewHotelId();
            var day = new DateTime(2031, 5, 10);
            int room1 = Insert(context, "Pokoje", "Symbol, hotel_id", "'G1', " + hotel), room2 = Insert(context, "Pokoje", "Symbol, hotel_id", "'G2', " + hotel);
            int room3 = Insert(context, "Pokoje", "Symbol, hotel_id", "'S1', " + hotel), room4 = Insert(context, "Pokoje", "Symbol, hotel_id", "'S2', " + hotel);
            // Two reservations with the same stay form the group: last night day+1, so both depart
            // day+2.
            int g1 = Reservation(context, room1, "Group", day.AddDays(-1), day.AddDays(1), 2, 0);
            int g2 = Reservation(context, room2, "Group", day.AddDays(-1), day.AddDays(1), 3, 1);
            int group = Insert(context, "Grupy", "KlientID, Uwagi", "(SELECT KlientID FROM Rezerwacje WHERE RezerwacjaID=" + g1 + "), 'coach tour'");
            context.ExecuteNonQuery(string.Format("INSERT INTO GrupyRezerwacje (RezerwacjaID, GrupaID) VALUES ({0}, {2}), ({1}, {2})", g1, g2, group));
            Meal(context, g1, "Dinner", 0, 2, day.AddHours(13));
            Meal(context, g2, "Dinner", 0, 2, day.AddHours(13));
            Meal(context, g2, "Breakfast", 1, 1, day.AddHours(8));
            int single = Reservation(context, room3, "Kowalski", day, day, 1, 0);
            Meal(context, single, "Supper", 0, 1, day.AddHours(18));
            int leaving = Reservation(context, room4, "Lis", day.AddDays(-2), day.AddDays(-1), 2, 0);
            int gone = Reservation(context, room4, "Gone", day.AddDays(-4), day.AddDays(-2), 2, 0);
            int cabin = Insert(context, "spa_gabinet", "sga_nazwa", "'Sauna'");
            int spa = Insert(context, "spa_rez", "srez_kli_id, srez_dataOd, srez_dataDo, srez_uwagi, srez_sga_id", string.Format("(SELECT KlientID FROM Rezerwacje WHERE RezerwacjaID={2}), '{0:yyyy-MM-dd} 10:00', '{0:yyyy-MM-dd} 11:30', 'towels', {1}", day, cabin, single));

            Dictionary<string, string[]> rows = Day(context, hotel, day, spa: true);

            // In the group row, persons are 2 + 3 + 1 = 6. Breakfast " \ 1" is no full portion and
            // g2's one half portion. Dinner is 2 + 2 = 4. The stay runs day−1 to day+2, there is
            // no room, and the number is "G " and the group id, with the group's remark.
            Assert.Equal(new[] { "Group", "Group", Dates(day.AddDays(-1), day.AddDays(2)), "", "6", " \\ 1", "08:00", "4", "13:00", "", "", "G " + group, "coach tour" }, rows["G " + group]);
            // Persons 1 and one supper at 18:00 from its service row. With no meal totals, the
            // remark comes from Uwagi.
            Assert.Equal(new[] { "Reservation", "Kowalski", Dates(day, day.AddDays(1)), "S1", "1", "", "", "", "", "1", "18:00", single.ToString(), "stay of Kowalski" }, rows[single.ToString()]);
            // A stay whose last night was the day before departs on this day and is still listed,
            // without meals; one that departed earlier is not.
            Assert.Equal(new[] { "Reservation", "Lis", Dates(day.AddDays(-2), day), "S2", "2", "", "", "", "", "", "", leaving.ToString(), "stay of Lis" }, rows[leaving.ToString()]);
            Assert.False(rows.ContainsKey(gone.ToString()));
            string[] sauna = rows["SPA " + spa];
            // Spa row: client, booked time span, cabin, an empty room column and the spa remark.
            Assert.Equal(new[] { "Kowalski", "10:00 - 11:30", "Sauna", "", "towels" }, new[] { sauna[1], sauna[2], sauna[3], sauna[4], sauna[12] });
        }

        [Fact]
        public void MealTotalsOfAStayGiveEachKindOnItsDaysFromArrivalToDeparture()
        {
            CAbstractDataBase context = Connect();
            int hotel = Db.NewHotelId();
            var arrival = new DateTime(2031, 6, 1);
            int room = Insert(context, "Pokoje", "Symbol, hotel_id", "'P1', " + hotel);
            // Two nights for two adults and a child on half portions of breakfast and supper.
            int stay = Reservation(context, room, "Nowak", arrival, arrival.AddDays(1), 2, 1);
            // The totals are split evenly over the days each kind is served. CalyS 4 and PolowaS 2
            // over the two breakfast days give 2 \ 1 a day, CalyO 6 over three days gives 2, and
            // CalyK 4 with PolowaK 2 over the two nights gives 2 \ 1. Persons are 2 + 1 = 3.
            context.ExecuteNonQuery("INSERT INTO PosilkiSuma (RezerwacjaID, CalyS, PolowaS, CalyO, CalyK, PolowaK, CenaS, CenaS2, CenaO, CenaK, CenaK2) VALUES (" + stay + ", 4, 2, 6, 4, 2, 80, 20, 120, 80, 20)");

            // Picks persons and the breakfast, dinner and supper counts for the day that many days
            // after arrival.
            Func<int, string[]> meals = d => { string[] c = Day(context, hotel, arrival.AddDays(d))[stay.ToString()]; return new[] { c[4], c[5], c[7], c[9] }; };

            // Arrival day: no breakfast, while dinner and supper are served.
            Assert.Equal(new[] { "3", "", "2", "2 \\ 1" }, meals(0));
            Assert.Equal(new[] { "3", "2 \\ 1", "2", "2 \\ 1" }, meals(1));
            // Departure day: breakfast and dinner, no supper.
            Assert.Equal(new[] { "3", "2 \\ 1", "2", "" }, meals(2));
            // With meal totals present, the remark column shows UwagiPosilki instead of Uwagi.
            Assert.Equal("meals of Nowak", Day(context, hotel, arrival)[stay.ToString()][12]);
        }

        [Fact]
        public void MealTotalsOfAGroupSpanItsLongestStayAndKeepARemarkOf64Characters()
        {
            CAbstractDataBase context = Connect();
            int hotel = Db.NewHotelId();
            var day = new DateTime(2031, 8, 10);
            int room1 = Insert(context, "Pokoje", "Symbol, hotel_id", "'T1', " + hotel), room2 = Insert(context, "Pokoje", "Symbol, hotel_id", "'T2', " + hotel);
            int room3 = Insert(context, "Pokoje", "Symbol, hotel_id", "'T3', " + hotel);
            int g1 = Reservation(context, room1, "Tour", day.AddDays(-1), day, 2, 0);
            int g2 = Reservation(context, room2, "Tour", day.AddDays(-1), day.AddDays(1), 2, 0);
            int group = Insert(context, "Grupy", "Uwagi", "'tour'");
            context.ExecuteNonQuery(string.Format("INSERT INTO GrupyRezerwacje (RezerwacjaID, GrupaID) VALUES ({0}, {2}), ({1}, {2})", g1, g2, group));
            int single = Reservation(context, room3, "Zielinski", day, day, 1, 0);
            string remark = new string('x', 64);
            context.ExecuteNonQuery("UPDATE Rezerwacje SET UwagiPosilki='" + remark + "' WHERE RezerwacjaID=" + single);
            context.ExecuteNonQuery(string.Format("INSERT INTO PosilkiSuma (RezerwacjaID, CalyO, CenaO) VALUES ({0}, 6, 60), ({1}, 8, 80), ({2}, 2, 20)", g1, g2, single));

            Dictionary<string, string[]> rows = Day(context, hotel, day);

            // The group spans from the earliest arrival to the latest departure: g2's last night
            // day+1 gives day+2, although g1 departs day+1.
            Assert.Equal(Dates(day.AddDays(-1), day.AddDays(2)), rows["G " + group][2]);
            // The 64-character meal remark is expected whole in the remark column.
            Assert.Equal(remark, rows[single.ToString()][12]);
        }

        [Fact]
        public void MealTotalsWithoutHalfPortionsGiveTheFullMeals()
        {
            CAbstractDataBase context = Connect();
            int hotel = Db.NewHotelId();
            var arrival = new DateTime(2031, 7, 1);
            int room = Insert(context, "Pokoje", "Symbol, hotel_id", "'P2', " + hotel);
            int stay = Reservation(context, room, "Wrobel", arrival, arrival.AddDays(1), 2, 0);
            // With the Polowa columns NULL, each count prints without the backslash part: 4
            // breakfasts over two days give 2, 6 dinners over three days give 2, and 4 suppers
            // over two nights give 2.
            context.ExecuteNonQuery("INSERT INTO PosilkiSuma (RezerwacjaID, CalyS, PolowaS, CalyO, PolowaO, CalyK, PolowaK, CenaS, CenaO, CenaK) VALUES (" + stay + ", 4, NULL, 6, NULL, 4, NULL, 80, 120, 80)");

            Func<int, string[]> meals = d => { string[] c = Day(context, hotel, arrival.AddDays(d))[stay.ToString()]; return new[] { c[5], c[7], c[9] }; };

            Assert.Equal(new[] { "", "2", "2" }, meals(0));
            Assert.Equal(new[] { "2", "2", "2" }, meals(1));
            Assert.Equal(new[] { "2", "2", "" }, meals(2));
        }
    }
}
