using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    // Windows are opened from one test at a time: Mono's Windows Forms is not safe across threads.
    [Collection("Windows")]
    public class LocalTaxReportsTests
    {
        /// <summary>The two property rows the reports' headers read, and the countries' names.</summary>
        static CAbstractDataBase Connect()
        {
            CAbstractDataBase context = Db.Connect();
            context.ExecuteNonQuery(@"INSERT IGNORE INTO NazwaObiektu (NazwaObiektuID, Nazwa, Ulica, KodPocztowy, Miejscowosc, Countrie, NIP) VALUES
                (0, 'Hotel Malta', 'Main St 1', '00-001', 'Poznan', 'PL', '7771234567'), (1, 'Hotel Malta - rooms', 'Main St 1', '00-001', 'Poznan', 'PL', '7771234567');
                INSERT IGNORE INTO countries (value, text) VALUES ('PL', 'Poland'), ('DE', 'Germany'), ('GB', 'United Kingdom')");
            return context;
        }

        [Fact]
        public void GusCountsGuestsPersonNightsAndRoomNightsPerCountryAndAsksItsSettingsOnce()
        {
            CAbstractDataBase context = Connect();
            int hotel = Db.NewHotelId();
            DateTime day = SummaryData.Day(hotel);
            var insert = new Command(@"
INSERT INTO const_bool (nazwa, hotel_id, `bool`) VALUES ('GrafAllCom', @h, 0);
INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('G1', @h), ('G2', @h);
SET @r1 = (SELECT PokojID FROM Pokoje WHERE hotel_id = @h AND Symbol = 'G1'), @r2 = (SELECT PokojID FROM Pokoje WHERE hotel_id = @h AND Symbol = 'G2');
INSERT INTO Klienci (Nazwisko, Countrie) VALUES ('Kowalski', 'PL'); SET @k1 = LAST_INSERT_ID();
INSERT INTO Klienci (Nazwisko, Countrie) VALUES ('Muller', 'DE'); SET @k2 = LAST_INSERT_ID();
INSERT INTO Klienci (Nazwisko, Countrie) VALUES ('Smith', 'GB'); SET @k3 = LAST_INSERT_ID();
INSERT INTO Klienci (Nazwisko, Countrie) VALUES ('Nowak', '48'); SET @k4 = LAST_INSERT_ID();
INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, status_id) VALUES (@r1, @d - INTERVAL 1 DAY, @d + INTERVAL 2 DAY, 2, 3); SET @a = LAST_INSERT_ID();
INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, Dzieci1, status_id) VALUES (@r2, @d + INTERVAL 1 DAY, @d + INTERVAL 5 DAY, 3, 1, 4); SET @b = LAST_INSERT_ID();
INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, status_id) VALUES (@r2, @d, @d + INTERVAL 1 DAY, 1, 1); SET @c = LAST_INSERT_ID();
INSERT INTO RezerwKlient VALUES (@a, @k1), (@a, @k4), (@b, @k2), (@b, @k3), (@c, @k3)");
            insert.AddParameter("h", SqlDbType.Int, hotel);
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);
            File.Delete("GUSSettings.xml");
            var timer = new Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                Form settings = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "GusSettings");
                if (settings == null)
                    return;
                timer.Stop();
                for (int i = 0; i < 5; i++)
                    settings.Controls["txt" + i].Text = "value" + i;
                ((Button)settings.AcceptButton).PerformClick();
            };
            timer.Start();

            string[] lines = SummaryData.Generate("GusReport", context, day, day.AddDays(3), hotel);

            // Stays cut to the period: 3 days of 2 Poles, one stored by dialling code, each country
            // row adding its room-nights; 3 days of 4 people, one German and the three others
            // counted as British; the cancelled stay not at all.
            Assert.Equal(new[] { "DE\tGermany\t1\t3\t3", "PL\tPoland\t2\t6\t6", "GB\tUnited Kingdom\t3\t9\t3" }, lines.Where(l => l.Contains("\t") && !l.StartsWith("symbol")));
            Assert.Contains("Total guests: 6", lines);
            Assert.Contains("Total foreign guests: 4", lines);
            Assert.Contains("Total foreign accommodations: 12", lines);
            Assert.Contains("Total foreign rooms: 6", lines);
            Assert.Equal("value0", System.Xml.Linq.XDocument.Load("GUSSettings.xml").Root.Element("REGON").Value);
        }

        [Fact]
        public void GusCountsAStayOfThreeCountriesOnceWithBlankSettings()
        {
            // Hotel 1 in a period of its own: Gus reads its settings of const_bool once per
            // process, so a hotel added after that has none.
            CAbstractDataBase context = Connect();
            int hotel = 1;
            DateTime day = SummaryData.Day(Db.NewHotelId());
            var insert = new Command(@"
INSERT INTO Pokoje (Symbol, hotel_id) VALUES ('G1', @h); SET @r = LAST_INSERT_ID();
INSERT INTO Klienci (Nazwisko, Countrie) VALUES ('Kowalski', 'PL'); SET @k1 = LAST_INSERT_ID();
INSERT INTO Klienci (Nazwisko, Countrie) VALUES ('Muller', 'DE'); SET @k2 = LAST_INSERT_ID();
INSERT INTO Klienci (Nazwisko, Countrie) VALUES ('Smith', 'GB'); SET @k3 = LAST_INSERT_ID();
INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, status_id) VALUES (@r, @d, @d, 4, 3); SET @a = LAST_INSERT_ID();
INSERT INTO RezerwKlient VALUES (@a, @k1), (@a, @k2), (@a, @k3)");
            insert.AddParameter("h", SqlDbType.Int, hotel);
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);
            File.WriteAllText("GUSSettings.xml", "<Settings><REGON /><Portal /><Wojewodztwo /><Powiat /><Gmina /></Settings>");

            string[] lines = SummaryData.Generate("GusReport", context, day, day, hotel);

            // Four booked, one guest of each of three countries: the fourth person is counted once.
            Assert.Contains("Total guests: 4", lines);
        }

        [Fact]
        public void LocalTaxListsTaxedStaysOfThePeriod()
        {
            CAbstractDataBase context = Connect();
            DateTime day = SummaryData.Day(Db.NewHotelId());
            var insert = new Command(@"
INSERT INTO Klienci (Nazwisko) VALUES ('Kowalski'); SET @k = LAST_INSERT_ID();
INSERT INTO Rezerwacje (KlientID, DataOd, DataDo, Osob, Dzieci2, status_id, OplMiejscowa, OplataKlimat) VALUES
  (@k, @d - INTERVAL 1 DAY, @d + INTERVAL 2 DAY, 2, 1, 3, 1, 16), (@k, @d, @d + INTERVAL 2 DAY, 3, 0, 4, 0, 30), (@k, @d, @d + INTERVAL 1 DAY, 1, 0, 1, 1, 5)");
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);

            string[] lines = SummaryData.Generate("LocalTaxReport", context, day, day.AddDays(3), 1);

            // Only the stay liable to the tax and confirmed or checked in, with its 3 days of 4 in the
            // period and their share of the fee.
            Assert.Contains(string.Format("Kowalski\t{0:yyyy-MM-dd}\t{1:yyyy-MM-dd}\t2\t0\t1\t0\t12\t3", day.AddDays(-1), day.AddDays(2)), lines);
            Assert.Contains("(1 rows)", lines);
            Assert.Contains(lines, l => l.StartsWith("Object: Hotel Malta") && l.EndsWith("NIP 7771234567"));
            Assert.Contains("Child2: Children 4-7", lines);
        }

        [Fact]
        public void CampingTaxIsTheRatePerPersonDayOverTheDaysInThePeriod()
        {
            CAbstractDataBase context = Connect();
            DateTime day = SummaryData.Day(Db.NewHotelId());
            var insert = new Command(@"
INSERT INTO Klienci (Nazwisko, Adres) VALUES ('Kowalski', CONCAT('Main St 2', CHAR(13), CHAR(10), 'Poznan')); SET @k = LAST_INSERT_ID();
INSERT INTO pole_rez (data_od, data_do, klient_id) VALUES (@d - INTERVAL 2 DAY, @d + INTERVAL 1 DAY, @k); SET @p = LAST_INSERT_ID();
INSERT INTO pole_rez_uslugi (rez_id, uslugi_id, ilosc, dni, brutto) VALUES (@p, 1, 2, 4, 40), (@p, 2, 1, 4, 8), (@p, 3, 1, 4, 100)");
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);

            string[] lines = SummaryData.Generate("LocalTaxesCamping", context, day, day.AddDays(7), 1);

            // 2 of the 4 days fall in the period: adults 2 x 2 person-days at 5, a child 2 at 2;
            // the pitch (service 3) carries no tax.
            Assert.Contains(string.Format("{0:yyyy-MM-dd}\t{1:yyyy-MM-dd}\tKowalski\tMain St 2, Poznan\t2\t2\t20.00\t4\t5\t1\t2\t2\t2\t4.00\t6\t24.00", day, day.AddDays(1)), lines);
            Assert.Contains("(1 rows)", lines);
        }

        [Fact]
        public void LocalTaxFromTheDialogEndsWithThePickedDay()
        {
            CAbstractDataBase context = Connect();
            DateTime day = SummaryData.Day(Db.NewHotelId());
            var insert = new Command(@"
INSERT INTO Klienci (Nazwisko) VALUES ('Kowalski'); SET @k = LAST_INSERT_ID();
INSERT INTO Rezerwacje (KlientID, DataOd, DataDo, Osob, status_id, OplMiejscowa, OplataKlimat) VALUES
  (@k, @d - INTERVAL 1 DAY, @d + INTERVAL 2 DAY, 2, 3, 1, 16), (@k, @d + INTERVAL 1 DAY, @d + INTERVAL 2 DAY, 1, 3, 1, 5)");
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);
            // The stay starting the day after the picked one is left out.
            Assert.Single(PickedDay(context, "LocalTaxReport", day, "LocalTax"));
        }

        [Fact]
        public void CampingTaxFromTheDialogEndsWithThePickedDay()
        {
            CAbstractDataBase context = Connect();
            DateTime day = SummaryData.Day(Db.NewHotelId());
            var insert = new Command(@"
INSERT INTO Klienci (Nazwisko) VALUES ('Kowalski'); SET @k = LAST_INSERT_ID();
INSERT INTO pole_rez (data_od, data_do, klient_id) VALUES (@d - INTERVAL 2 DAY, @d + INTERVAL 1 DAY, @k); SET @p = LAST_INSERT_ID();
INSERT INTO pole_rez (data_od, data_do, klient_id) VALUES (@d + INTERVAL 1 DAY, @d + INTERVAL 2 DAY, @k); SET @q = LAST_INSERT_ID();
INSERT INTO pole_rez_uslugi (rez_id, uslugi_id, ilosc, dni, brutto) VALUES (@p, 1, 2, 4, 40), (@q, 1, 1, 2, 10)");
            insert.AddParameter("d", SqlDbType.DateTime, day);
            context.ExecuteNonQuery(insert);
            // The picked day of 2 adults at 5; the stay of the next day not at all.
            var rows = PickedDay(context, "LocalTaxesCamping", day, "LocalTaxesCamping");
            Assert.Single(rows);
            Assert.Contains(" 2 1 10 ", rows[0]);
        }

        /// <summary>The rows of one data source of the named report, run from its dialog with
        /// one day picked as the whole period.</summary>
        static List<string> PickedDay(CAbstractDataBase context, string name, DateTime day, string source)
        {
            IReport report = new ReportManager(context, Db.ReportsPath, Preview.Parameters(1)).GetReports().Single(r => r.Name == name);
            report.Parameters = Preview.Parameters(1);
            string text = Preview.Run(() => report.Generate(context), dialog => { Preview.Set(dialog, "dtpStart", day); Preview.Set(dialog, "dtpEnd", day); });
            return Preview.Rows(text, source);
        }
    }
}
