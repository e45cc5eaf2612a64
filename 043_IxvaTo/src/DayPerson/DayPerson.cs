/*
 * Builds a one-day hotel guest and meal listing as a FastReport report and can show it in a
 * viewer. Show asks for a date through a settings dialog and passes it to Report, which calls
 * getData to fill the shared static table, renames its columns and binds it to the
 * CustomerDaily.frx template. getData runs six queries (seven with SPA) and appends rows in a
 * fixed order: groups and ungrouped reservations with meal services on the day, then reservations
 * found through computed meal sums, then remaining groups and reservations without meals, then
 * optional spa bookings. The static fields tab_1 and strOd carry the result from getData to
 * Report, so getData must run first, and two builds running at once would overwrite each other's
 * data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using FastReport;
using TorsaLin;

namespace DayPerson
{
    public static class DayPerson
    {
        /// <summary>
        /// Short date text of the chosen day, set by getData and passed to the report as the Day
        /// parameter.
        /// </summary>
        private static string strOd;
        /// <summary>
        /// Result table, created anew by each getData call. Report renames its columns in place,
        /// which works only because getData has just rebuilt it with the original names.
        /// </summary>
        private static System.Data.DataTable tab_1;

        /// <summary>
        /// Loads the template from path + "CustomerDaily.frx", falling back to
        /// reports\CustomerDaily.frx relative to the working directory. If neither file exists, the
        /// report gets the data and parameters but no template.
        /// </summary>
        public static global::FastReport.Report Report(CKWSQL.CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, int userID, bool SPA)
        {
            // getData queries through DataBase.Basic, so the connection must be set before it
            // runs.
            DataBase.Basic = db;
            getData(dtStr, hotel_id, SPA);
            global::FastReport.Report report = new global::FastReport.Report();
            // path is concatenated with no separator added, so it must end in one: "templates\"
            // gives "templates\CustomerDaily.frx".
            if (File.Exists(path + "CustomerDaily.frx"))
                report.Load(path + "CustomerDaily.frx");
            else if (File.Exists(@"reports\CustomerDaily.frx"))
                report.Load(@"reports\CustomerDaily.frx");
            // The renaming happens only after getData has finished, because every duplicate check
            // inside getData filters on the original Numer column name.
            tab_1.Columns["Kategoria"].ColumnName = "Category";
            tab_1.Columns["Nazwisko"].ColumnName = "Surname";
            tab_1.Columns["Termin"].ColumnName = "Date";
            tab_1.Columns["Pokoj"].ColumnName = "Room";
            tab_1.Columns["Osob"].ColumnName = "People";
            tab_1.Columns["Sniad"].ColumnName = "Breakfast";
            tab_1.Columns["TimeSn"].ColumnName = "TimeBreakfast";
            tab_1.Columns["Obiad"].ColumnName = "Dinner";
            tab_1.Columns["TimeOb"].ColumnName = "TimeDinner";
            tab_1.Columns["Kolac"].ColumnName = "Supper";
            tab_1.Columns["TimeKo"].ColumnName = "TimeSupper";
            tab_1.Columns["Numer"].ColumnName = "Number";
            tab_1.Columns["Uwagi"].ColumnName = "Comments";
            // Registers the table under the name Day and enables it so the report can bind to it.
            // DateNow receives the current local time as text.
            report.RegisterData(tab_1, "Day");
            report.GetDataSource("Day").Enabled = true;
            report.SetParameterValue("Day", strOd);
            report.SetParameterValue("DateNow", DateTime.Now.ToString());
            return report;
        }

        /// <summary>
        /// The settings dialog supplies the date and user. Cancelling it returns without building
        /// anything, and the viewer is shown modally.
        /// </summary>
        public static void Show(CKWSQL.CAbstractDataBase db, int hotel_id, string path, bool SPA)
        {
            DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaForm frmSet = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, false, false, false);
            if (frmSet.ShowDialog() != DialogResult.OK) return;
            // Date drops the time of day, so all query windows in getData start at midnight of the
            // chosen day.
            DateTime dtOD = frmSet.dtStart.Date;
            int userID = frmSet.userID;

            DayPersonViewer frmView = new DayPersonViewer(Report(db, hotel_id, path, dtOD, userID, SPA));
            frmView.ShowDialog();
        }

        /// <summary>
        /// Builds tab_1 for one day and hotel. Several later passes skip any group or reservation
        /// whose Numer already appears in tab_1, so the order of the passes decides which data a
        /// row shows: rows with meal services win over rows from meal sums, which win over rows
        /// without meals.
        /// </summary>
        public static void getData(DateTime dtStr, int HotelID, bool SPA)
        {
            // Every column is a string, so meal cells can hold combined text such as "4 \ 2" when
            // half-meal counts are appended.
            tab_1 = new System.Data.DataTable("Wynik");
            tab_1.Columns.Add("Kategoria", Type.GetType("System.String"));
            tab_1.Columns.Add("Nazwisko", Type.GetType("System.String"));
            tab_1.Columns.Add("Termin", Type.GetType("System.String"));
            tab_1.Columns.Add("Pokoj", Type.GetType("System.String"));
            tab_1.Columns.Add("Osob", Type.GetType("System.String"));
            tab_1.Columns.Add("Sniad", Type.GetType("System.String"));
            tab_1.Columns.Add("TimeSn", Type.GetType("System.String"));
            tab_1.Columns.Add("Obiad", Type.GetType("System.String"));
            tab_1.Columns.Add("TimeOb", Type.GetType("System.String"));
            tab_1.Columns.Add("Kolac", Type.GetType("System.String"));
            tab_1.Columns.Add("TimeKo", Type.GetType("System.String"));
            tab_1.Columns.Add("Numer", Type.GetType("System.String"));
            tab_1.Columns.Add("Uwagi", Type.GetType("System.String"));

            // New rows go through the BindingSource: AddNew returns a DataRowView, its fields are
            // set, and EndEdit commits it into tab_1.
            BindingSource bSourceSch = new BindingSource();
            bSourceSch.DataSource = tab_1;
            // Mono's AddNew leaves the position where it was, and EndEdit commits only the current row.
            bSourceSch.ListChanged += (s, e) => { if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded) bSourceSch.Position = e.NewIndex; };

            strOd = dtStr.ToShortDateString();



            // One row per group: summed adults and the three child counts, plus the earliest start
            // and latest end across the group's reservations in this hotel that overlap the
            // window.
            CKWSQL.Command cm = new CKWSQL.Command(
                @"
SELECT        SUM(Rezerwacje.Osob) AS osob, SUM(Rezerwacje.Dzieci1) AS osob1, SUM(Rezerwacje.Dzieci2) AS osob2, SUM(Rezerwacje.Dzieci3) AS osob3, MIN(Rezerwacje.DataOd) AS DataOd, MAX(Rezerwacje.DataDo) AS DataDo, 
                         Klienci.Nazwisko, Grupy.GrupaID, Grupy.Uwagi
FROM            Rezerwacje INNER JOIN
                         GrupyRezerwacje ON Rezerwacje.RezerwacjaID = GrupyRezerwacje.RezerwacjaID INNER JOIN
                         Grupy ON GrupyRezerwacje.GrupaID = Grupy.GrupaID INNER JOIN
                         Klienci ON Grupy.KlientID = Klienci.KlientID INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID
WHERE        (Rezerwacje.DataOd <= @data) AND (Rezerwacje.DataDo >= @data1) AND (Pokoje.hotel_id = @hotel_id)
GROUP BY Klienci.Nazwisko, Grupy.GrupaID, Grupy.Uwagi
");
            cm.AddParameter("@data", System.Data.SqlDbType.DateTime, dtStr);
            // The end bound is the day before, so for the 10th a reservation qualifies when DataOd
            // is on or before the 10th and DataDo is on or after the 9th.
            cm.AddParameter("@data1", System.Data.SqlDbType.DateTime, dtStr.AddDays(-1));
            cm.AddParameter("@hotel_id", System.Data.SqlDbType.Int, HotelID);
            System.Data.DataTable grTab = DataBase.Basic.ExecuteDataTable2(cm);

            // Sums meal service quantities per group, meal symbol, half flag and start time for
            // active services starting between midnight of the day and midnight of the next day,
            // both bounds inclusive.
            cm = new CKWSQL.Command(
                    @"
SELECT        GrupyRezerwacje.GrupaID, SUM(service.quantity) AS Liczba, service_type.symbol, service_type.is_half, service.date_from
FROM            Rezerwacje INNER JOIN
                         GrupyRezerwacje ON Rezerwacje.RezerwacjaID = GrupyRezerwacje.RezerwacjaID INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID LEFT OUTER JOIN
                         service ON Rezerwacje.RezerwacjaID = service.reservation_id LEFT OUTER JOIN 
                         service_type ON service.type_id=service_type.id
WHERE       (service.date_from <= @data1)  AND (service.date_from >= @data) AND service.active=1 AND (Pokoje.hotel_id = @hotel_id)
GROUP BY GrupyRezerwacje.GrupaID, service_type.symbol, service_type.is_half, service.date_from
");
            cm.AddParameter("@data", System.Data.SqlDbType.DateTime, dtStr);
            cm.AddParameter("@data1", System.Data.SqlDbType.DateTime, dtStr.AddDays(1));
            cm.AddParameter("@hotel_id", System.Data.SqlDbType.Int, HotelID);
            System.Data.DataTable ilTab = DataBase.Basic.ExecuteDataTable2(cm);

            // Adds one row for each group that has at least one positive meal sum. Groups without
            // one are skipped here and added later by the loop over grTab without meal columns.
            foreach (System.Data.DataRow dr in grTab.Rows)
            {
                // Liczba>0 drops zero sums, so a group whose meal sums are all zero counts as
                // having no meals.
                System.Data.DataRow[] ilRows = ilTab.Select("GrupaID=" + dr["GrupaID"].ToString() + " AND Liczba>0");
                if (ilRows.Length == 0) continue;
                // DataDo is moved one day forward in grTab itself. Only groups that get a row here
                // are moved, and the later grTab loop skips them, so no group's end date is
                // shifted twice. For example, DataDo of the 12th is displayed as the 13th.
                dr["DataDo"] = ((DateTime)dr["DataDo"]).AddDays(1);
                System.Data.DataRowView grView = (System.Data.DataRowView)bSourceSch.AddNew();
                grView["Kategoria"] = T("StatusGrupa");
                grView["Pokoj"] = "";
                grView["Nazwisko"] = dr["Nazwisko"].ToString();
                // AddDays(0) leaves the already shifted end date unchanged.
                grView["Termin"] = string.Format("{0} - {1}", ((DateTime)dr["DataOd"]).ToShortDateString(), ((DateTime)dr["DataDo"]).AddDays(0).ToShortDateString());
                // Osob is the sum of adults and the three child counts. A NULL sum arrives as
                // DBNull, and Convert.ToInt32 throws on it.
                grView["Osob"] = Convert.ToInt32(dr["osob"]) + Convert.ToInt32(dr["osob1"]) + Convert.ToInt32(dr["osob2"]) + Convert.ToInt32(dr["osob3"]);
                // The first pass writes full-meal counts and start times. The half-meal pass below
                // must run after it because it appends to these values.
                foreach (var ilRow in ilRows)
                {
                    if (!Convert.ToBoolean(ilRow["is_half"]))
                    {
                        if (ilRow["symbol"].ToString() == "Breakfast")
                        {
                            // The SUM arrives boxed as decimal, which must be unboxed as decimal
                            // before the cast to int; any fractional part is truncated.
                            grView["Sniad"] = (int)(decimal)ilRow["Liczba"];
                            grView["TimeSn"] = ((DateTime)ilRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRow["symbol"].ToString() == "Dinner")
                        {
                            grView["Obiad"] = (int)(decimal)ilRow["Liczba"];
                            grView["TimeOb"] = ((DateTime)ilRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRow["symbol"].ToString() == "Supper")
                        {
                            grView["Kolac"] = (int)(decimal)ilRow["Liczba"];
                            grView["TimeKo"] = ((DateTime)ilRow["date_from"]).ToString("HH:mm");
                        }
                    }
                }
                // Half-meal counts are appended after a backslash, and the meal time is replaced
                // by the half meal's time. With 4 full and 2 half breakfasts Sniad becomes "4 \
                // 2"; with only half meals the cell is still DBNull, whose ToString is empty,
                // giving " \ 2".
                foreach (var ilRow in ilRows)
                {
                    if (Convert.ToBoolean(ilRow["is_half"]))
                    {
                        if (ilRow["symbol"].ToString() == "Breakfast")
                        {
                            grView["Sniad"] = grView["Sniad"].ToString() + " \\ " + (int)(decimal)ilRow["Liczba"];
                            grView["TimeSn"] = ((DateTime)ilRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRow["symbol"].ToString() == "Dinner")
                        {
                            grView["Obiad"] = grView["Obiad"].ToString() + " \\ " + (int)(decimal)ilRow["Liczba"];
                            grView["TimeOb"] = ((DateTime)ilRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRow["symbol"].ToString() == "Supper")
                        {
                            grView["Kolac"] = grView["Kolac"].ToString() + " \\ " + (int)(decimal)ilRow["Liczba"];
                            grView["TimeKo"] = ((DateTime)ilRow["date_from"]).ToString("HH:mm");
                        }
                    }
                }
                // The "G " prefix marks group rows, and later duplicate checks search for exactly
                // this text.
                grView["Numer"] = "G " + dr["GrupaID"].ToString();
                grView["Uwagi"] = dr["Uwagi"].ToString();
                bSourceSch.EndEdit();
            }

            // Same as the group query but for reservations with no group, found through the LEFT
            // JOIN with GrupaID IS NULL, one row per reservation with its room symbol.
            cm = new CKWSQL.Command(
                @"
SELECT        SUM(Rezerwacje.Osob) AS osob, SUM(Rezerwacje.Dzieci1) AS osob1, SUM(Rezerwacje.Dzieci2) AS osob2, SUM(Rezerwacje.Dzieci3) AS osob3, MIN(Rezerwacje.DataOd) AS DataOd, MAX(Rezerwacje.DataDo) AS DataDo, 
                         Rezerwacje.RezerwacjaID, Klienci.Nazwisko, Rezerwacje.Uwagi, GrupyRezerwacje.GrupaID, Pokoje.Symbol
FROM            Rezerwacje INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID INNER JOIN
                         Klienci ON Rezerwacje.KlientID = Klienci.KlientID LEFT OUTER JOIN
                         GrupyRezerwacje ON Rezerwacje.RezerwacjaID = GrupyRezerwacje.RezerwacjaID
WHERE        (Rezerwacje.DataOd <= @data) AND (Rezerwacje.DataDo >= @data1) AND (Pokoje.hotel_id = @hotel_id) AND (GrupyRezerwacje.GrupaID IS NULL)
GROUP BY Rezerwacje.RezerwacjaID, Klienci.Nazwisko, Rezerwacje.Uwagi, GrupyRezerwacje.GrupaID, Pokoje.Symbol
");
            cm.AddParameter("@data", System.Data.SqlDbType.DateTime, dtStr);
            cm.AddParameter("@data1", System.Data.SqlDbType.DateTime, dtStr.AddDays(-1));
            cm.AddParameter("@hotel_id", System.Data.SqlDbType.Int, HotelID);
            System.Data.DataTable rezTab = DataBase.Basic.ExecuteDataTable2(cm);

            // Meal sums per ungrouped reservation, using the same service window as the group meal
            // query.
            cm = new CKWSQL.Command(
                @"
SELECT Rezerwacje.RezerwacjaID, SUM(service.quantity) AS Liczba, service_type.symbol, service_type.is_half, service.date_from
FROM   service 
LEFT OUTER JOIN Rezerwacje ON Rezerwacje.RezerwacjaID = service.reservation_id 
LEFT OUTER JOIN service_type ON service.type_id=service_type.id
left JOIN Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID 
LEFT OUTER JOIN GrupyRezerwacje ON Rezerwacje.RezerwacjaID = GrupyRezerwacje.RezerwacjaID 
WHERE       (service.date_from <=@data1)  AND (service.date_from >=@data) AND service.active=1 AND (Pokoje.hotel_id =@hotel_id) AND (GrupyRezerwacje.GrupaID IS NULL)
GROUP BY service_type.symbol, service_type.is_half, service.date_from, Rezerwacje.RezerwacjaID
");
            cm.AddParameter("@data", System.Data.SqlDbType.DateTime, dtStr);
            cm.AddParameter("@data1", System.Data.SqlDbType.DateTime, dtStr.AddDays(1));
            cm.AddParameter("@hotel_id", System.Data.SqlDbType.Int, HotelID);
            System.Data.DataTable ilRezTab = DataBase.Basic.ExecuteDataTable2(cm);

            // Same construction as the group loop, except Pokoj gets the room symbol and Numer is
            // the bare reservation id.
            foreach (System.Data.DataRow rezRow in rezTab.Rows)
            {
                System.Data.DataRow[] ilRezRows = ilRezTab.Select(string.Format("RezerwacjaID={0} AND Liczba>0", rezRow["RezerwacjaID"]));
                if (ilRezRows.Length == 0) continue;
                // The same in-place shift as for groups. The later rezTab loop skips reservations
                // handled here, so no end date is moved twice.
                rezRow["DataDo"] = ((DateTime)rezRow["DataDo"]).AddDays(1);
                System.Data.DataRowView grView = ((System.Data.DataRowView)bSourceSch.AddNew());
                grView["Kategoria"] = T("StatusRezerw");
                grView["Pokoj"] = rezRow["Symbol"].ToString();
                grView["Nazwisko"] = rezRow["Nazwisko"].ToString();
                grView["Termin"] = string.Format("{0} - {1}", ((DateTime)rezRow["DataOd"]).ToShortDateString(), ((DateTime)rezRow["DataDo"]).AddDays(0).ToShortDateString());
                grView["Osob"] = Convert.ToInt32(rezRow["osob"]) + Convert.ToInt32(rezRow["osob1"]) + Convert.ToInt32(rezRow["osob2"]) + Convert.ToInt32(rezRow["osob3"]);
                foreach (var ilRezRow in ilRezRows)
                {
                    if (!Convert.ToBoolean(ilRezRow["is_half"]))
                    {
                        if (ilRezRow["symbol"].ToString() == "Breakfast")
                        {
                            grView["Sniad"] = (int)(decimal)ilRezRow["Liczba"];
                            grView["TimeSn"] = ((DateTime)ilRezRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRezRow["symbol"].ToString() == "Dinner")
                        {
                            grView["Obiad"] = (int)(decimal)ilRezRow["Liczba"];
                            grView["TimeOb"] = ((DateTime)ilRezRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRezRow["symbol"].ToString() == "Supper")
                        {
                            grView["Kolac"] = (int)(decimal)ilRezRow["Liczba"];
                            grView["TimeKo"] = ((DateTime)ilRezRow["date_from"]).ToString("HH:mm");
                        }
                    }
                }
                foreach (var ilRezRow in ilRezRows)
                {
                    if (Convert.ToBoolean(ilRezRow["is_half"]))
                    {
                        if (ilRezRow["symbol"].ToString() == "Breakfast")
                        {
                            grView["Sniad"] = grView["Sniad"].ToString() + " \\ " + (int)(decimal)ilRezRow["Liczba"];
                            grView["TimeSn"] = ((DateTime)ilRezRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRezRow["symbol"].ToString() == "Dinner")
                        {
                            grView["Obiad"] = grView["Obiad"].ToString() + " \\ " + (int)(decimal)ilRezRow["Liczba"];
                            grView["TimeOb"] = ((DateTime)ilRezRow["date_from"]).ToString("HH:mm");
                        }
                        if (ilRezRow["symbol"].ToString() == "Supper")
                        {
                            grView["Kolac"] = grView["Kolac"].ToString() + " \\ " + (int)(decimal)ilRezRow["Liczba"];
                            grView["TimeKo"] = ((DateTime)ilRezRow["date_from"]).ToString("HH:mm");
                        }
                    }
                }
                // The bare id lets the meal-sum passes and the final rezTab loop detect this
                // reservation as already listed.
                grView["Numer"] = rezRow["RezerwacjaID"].ToString();
                grView["Uwagi"] = rezRow["Uwagi"].ToString();
                bSourceSch.EndEdit();
            }

            // Reservations whose stay overlaps the day before through the day after, excluding
            // status_id 2, which the earlier queries do not filter. Rezerwacje.* supplies Osob,
            // Dzieci1 to Dzieci3 and UwagiPosilki for the rows built below.
            cm = new CKWSQL.Command("SELECT Rezerwacje.*, Klienci.Nazwisko, GrupyRezerwacje.GrupaID, Pokoje.Symbol FROM Rezerwacje " +
                                    "INNER JOIN Klienci ON Klienci.KlientID=Rezerwacje.KlientID " +
                                    "LEFT JOIN GrupyRezerwacje ON Rezerwacje.RezerwacjaID=GrupyRezerwacje.RezerwacjaID "+
                                    "INNER JOIN Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID "+
                                    "WHERE  DataOd <= @dataE AND DataDo >=@dataS AND Rezerwacje.status_id<>2 AND Pokoje.hotel_id=@hotel_id");
            // The window bounds are passed as short date text rather than as DateTime values.
            cm.AddParameter("@dataS", System.Data.SqlDbType.DateTime, dtStr.AddDays(-1).ToShortDateString());
            cm.AddParameter("@dataE", System.Data.SqlDbType.DateTime, dtStr.AddDays(1).ToShortDateString());
            cm.AddParameter("@hotel_id", System.Data.SqlDbType.Int, HotelID);
            System.Data.DataTable tabRezTabSum = DataBase.Basic.ExecuteDataTable2(cm);

            // PosilkiSuma rows of reservations in the same window and hotel, with group id and
            // stay dates, used as input for the meal calculation.
            cm = new CKWSQL.Command("SELECT PosilkiSuma.*, GrupyRezerwacje.GrupaID,Rezerwacje.DataOd, Rezerwacje.DataDo FROM PosilkiSuma " +
                                    "INNER JOIN Rezerwacje on PosilkiSuma.RezerwacjaID=Rezerwacje.RezerwacjaID " +
                                    "LEFT JOIN  GrupyRezerwacje ON Rezerwacje.RezerwacjaID=GrupyRezerwacje.RezerwacjaID " +
                                    "INNER JOIN Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID "+
                                    "WHERE DataOd <= @dataE AND DataDo >=@dataS AND Rezerwacje.status_id<>2 AND Pokoje.hotel_id=@hotel_id");
            cm.AddParameter("@dataS", System.Data.SqlDbType.DateTime, dtStr.AddDays(-1).ToShortDateString());
            cm.AddParameter("@dataE", System.Data.SqlDbType.DateTime, dtStr.AddDays(1).ToShortDateString());
            cm.AddParameter("@hotel_id", System.Data.SqlDbType.Int, HotelID);
            System.Data.DataTable ilRezTabSum = DataBase.Basic.ExecuteDataTable2(cm);

            // Meals is built with 0 and filled by MealsFromTabSum from the sum rows and
            // reservations. Its services list is then treated as the generated meal services.
            IxvaTo.mod_services.Meals meals = new IxvaTo.mod_services.Meals(0);
            IxvaTo.mod_services.Meals.MealsFromTabSum(meals, ilRezTabSum, tabRezTabSum, 1, null, null);

            // Keeps services that start on or after midnight of the day and end by the next
            // midnight and whose reservation id is not yet a Numer. Group rows carry a "G "
            // prefix, so services of grouped reservations always pass this test.
            List<IxvaTo.Service> serviceFromRez = meals.services.Where(service => service.date_from >= dtStr && service.date_to <= dtStr.AddDays(1) && tab_1.Select("Numer='" + service.reservation_id.ToString() + "'").Length == 0).ToList();
            // Splits the remaining services by reservation into distinct ungrouped ids and
            // distinct grouped ids, using the group column of the reservation window query.
            List<int> ids = serviceFromRez.Where(s => tabRezTabSum.Select("GrupaID IS NULL AND RezerwacjaID="+s.reservation_id).Count() > 0).Select(s => s.reservation_id.Value).Distinct().ToList();
            List<int> idsGr = serviceFromRez.Where(s => tabRezTabSum.Select("GrupaID IS NOT NULL AND RezerwacjaID="+s.reservation_id).Count() > 0).Select(s => s.reservation_id.Value).Distinct().ToList();
            // One row per ungrouped reservation from meal sums. Its data comes from the first
            // reservation-window row with that id.
            foreach (int id in ids)
            {
                var services = serviceFromRez.Where(s => s.reservation_id == id);
                var service = services.First();
                string grupa = T("StatusRezerw");
                string num = id.ToString();
                System.Data.DataRow rez = tabRezTabSum.Select("RezerwacjaID=" + service.reservation_id)[0];
                // Skips the reservation if an earlier pass has already listed it.
                if (tab_1.Select("Numer='" + num + "'").Length != 0)
                    continue;
                System.Data.DataRowView grView = ((System.Data.DataRowView)bSourceSch.AddNew());
                grView["Kategoria"] = grupa;
                grView["Pokoj"] = rez["Symbol"];
                grView["Nazwisko"] = rez["Nazwisko"].ToString();
                // tabRezTabSum is not shifted in place, so one day is added here to match the end
                // date shown by the earlier rows.
                grView["Termin"] = string.Format("{0} - {1}", ((DateTime)rez["DataOd"]).ToShortDateString(), ((DateTime)rez["DataDo"]).AddDays(1).ToShortDateString());
                grView["Osob"] = Convert.ToInt32(rez["Osob"]) + Convert.ToInt32(rez["Dzieci1"]) + Convert.ToInt32(rez["Dzieci2"]) + Convert.ToInt32(rez["Dzieci3"]);
                // Sums quantities per meal type, matching type_id against FindMealBySymbol with
                // false for the full meal and true for the half meal, and truncates each total to
                // int.
                int s1 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast", false).id).Sum(s => s.quantity);
                int s11 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast", true).id).Sum(s => s.quantity);
                int s2 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner", false).id).Sum(s => s.quantity);
                int s22 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner", true).id).Sum(s => s.quantity);
                int s3 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper", false).id).Sum(s => s.quantity);
                int s33 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper", true).id).Sum(s => s.quantity);
                // Unlike the group variant below, a zero full count leaves the cell DBNull, so a
                // half-only reservation shows " \ 2".
                if (s1 > 0)
                {
                    grView["Sniad"] = s1;
                    // The time comes from the first matching service in list order.
                    grView["TimeSn"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast",false).id).First().date_from.ToString("HH:mm");

                }
                if (s2 > 0)
                {
                    grView["Obiad"] = s2;
                    grView["TimeOb"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner",false).id).First().date_from.ToString("HH:mm");

                }
                if (s3 > 0)
                {
                    grView["Kolac"] = s3;
                    grView["TimeKo"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper",false).id).First().date_from.ToString("HH:mm");
                }
                if (s11 > 0)
                {
                    grView["Sniad"] = grView["Sniad"].ToString() + " \\ " + s11;
                    grView["TimeSn"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast", true).id).First().date_from.ToString("HH:mm");
                }
                if (s22 > 0)
                {
                    grView["Obiad"] = grView["Obiad"].ToString() + " \\ " + s22;
                    grView["TimeOb"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner", true).id).First().date_from.ToString("HH:mm");
                }
                if (s33 > 0)
                {
                    grView["Kolac"] = grView["Kolac"].ToString() + " \\ " + s33;
                    grView["TimeKo"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper", true).id).First().date_from.ToString("HH:mm");
                }
                grView["Numer"] = rez["RezerwacjaID"].ToString();
                // Meal remarks longer than 64 characters are cut to their first 64; a 70-character
                // remark shows 64.
                if (rez["UwagiPosilki"].ToString().Length <= 64)
                    grView["Uwagi"] = rez["UwagiPosilki"].ToString();
                else
                    grView["Uwagi"] = rez["UwagiPosilki"].ToString().Remove(64);
                bSourceSch.EndEdit();
            }
            // One row per group found through meal sums. Every grouped reservation id reaches this
            // loop, but after the first one of a group adds the row, the others hit the "G "
            // check.
            foreach (int rezId in idsGr)
            {
                var rez = tabRezTabSum.Select("RezerwacjaID=" + rezId)[0];
                // All window rows of the same group. Services of any of these reservations count
                // toward the group's totals.
                var rows = tabRezTabSum.Select("GrupaID="+rez["GrupaID"]);
                var services = serviceFromRez.Where(s => CheckGroupId(rows, s.reservation_id.Value)).ToList();
                var service = services.First();
                string num = rezId.ToString();
                string grupaGrupa = T("StatusGrupa");
                if (tab_1.Select("Numer='G " + rez["GrupaID"] + "'").Length != 0) continue;
                System.Data.DataRowView grView = ((System.Data.DataRowView)bSourceSch.AddNew());
                grView["Kategoria"] = grupaGrupa;
                grView["Pokoj"] = "";
                grView["Nazwisko"] = rez["Nazwisko"].ToString();
                // Termin spans the group's earliest DataOd to its latest DataDo plus one day,
                // computed by DataTable.Compute and reparsed through text with DateTime.Parse.
                grView["Termin"] = string.Format("{0} - {1}", DateTime.Parse(tabRezTabSum.Compute("MIN(DataOd)", "GrupaID=" + rez["GrupaID"]).ToString()).ToShortDateString(),
                    DateTime.Parse(tabRezTabSum.Compute("MAX(DataDo)", "GrupaID=" + rez["GrupaID"]).ToString()).AddDays(1).ToShortDateString());
                // Osob sums adults and the three child columns over every window row of the group.
                grView["Osob"] = (tabRezTabSum.Compute("SUM(Osob)", "GrupaID=" + rez["GrupaID"].ToInt()).ToInt() + tabRezTabSum.Compute("SUM( Dzieci1)", "GrupaID=" + rez["GrupaID"].ToInt()).ToInt() +
                                  tabRezTabSum.Compute("SUM(Dzieci2)", "GrupaID=" + rez["GrupaID"].ToInt()).ToInt() + tabRezTabSum.Compute("SUM(Dzieci3)", "GrupaID=" + rez["GrupaID"].ToInt()).ToInt());
                int s1 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast", false).id).Sum(s => s.quantity);
                int s11 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast", true).id).Sum(s => s.quantity);
                int s2 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner", false).id).Sum(s => s.quantity);
                int s22 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner", true).id).Sum(s => s.quantity);
                int s3 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper", false).id).Sum(s => s.quantity);
                int s33 = (int)services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper", true).id).Sum(s => s.quantity);
                // Here a zero count writes 0 with a blank time, so a half-only group shows "0 \ 2"
                // rather than " \ 2" as for reservations.
                if (s1 > 0)
                {
                    grView["Sniad"] = s1;
                    grView["TimeSn"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast", false).id).First().date_from.ToString("HH:mm");
                }
                else
                {
                    grView["Sniad"] = 0;
                    grView["TimeSn"] = " ";
                }
                if (s2 > 0)
                {
                    grView["Obiad"] = s2;
                    grView["TimeOb"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner", false).id).First().date_from.ToString("HH:mm");
                }
                else
                {
                    grView["Obiad"] = 0;
                    grView["TimeOb"] = " ";
                }
                if (s3 > 0)
                {
                    grView["Kolac"] = s3;
                    grView["TimeKo"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper", false).id).First().date_from.ToString("HH:mm");
                }
                else
                {
                    grView["Kolac"] = 0;
                    grView["TimeKo"] = " ";
                }
                if (s11 > 0)
                {
                    grView["Sniad"] = grView["Sniad"].ToString() + " \\ " + s11;
                    grView["TimeSn"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Breakfast", true).id).First().date_from.ToString("HH:mm");
                }
                if (s22 > 0)
                {
                    grView["Obiad"] = grView["Obiad"].ToString() + " \\ " + s22;
                    grView["TimeOb"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Dinner", true).id).First().date_from.ToString("HH:mm");
                }
                if (s33 > 0)
                {
                    grView["Kolac"] = grView["Kolac"].ToString() + " \\ " + s33;
                    grView["TimeKo"] = services.Where(s => s.type_id == IxvaTo.mod_services.Meals.FindMealBySymbol("Supper", true).id).First().date_from.ToString("HH:mm");
                }
                // Uses the same "G " format as the first group loop, so the remaining-groups pass
                // recognises this group.
                grView["Numer"] = "G " + rez["GrupaID"];
                if (rez["UwagiPosilki"].ToString().Length <= 64)
                    grView["Uwagi"] = rez["UwagiPosilki"].ToString();
                else
                    grView["Uwagi"] = rez["UwagiPosilki"].ToString().Remove(64);
                bSourceSch.EndEdit();
            }

            // Adds groups from the first query that still have no row. Their meal cells are left
            // empty.
            foreach (System.Data.DataRow dr in grTab.Rows)
            {
                if (tab_1.Select("Numer='G " + dr["GrupaID"] + "'").Length != 0) continue;
                System.Data.DataRowView grView = (System.Data.DataRowView)bSourceSch.AddNew();
                // The shift is applied only to groups reaching this point, which were skipped in
                // the first group loop before their date was moved.
                dr["DataDo"] = ((DateTime)dr["DataDo"]).AddDays(1);
                grView["Kategoria"] = T("StatusGrupa");
                grView["Pokoj"] = "";
                grView["Nazwisko"] = dr["Nazwisko"].ToString();
                grView["Termin"] = string.Format("{0} - {1}", ((DateTime)dr["DataOd"]).ToShortDateString(), ((DateTime)dr["DataDo"]).AddDays(0).ToShortDateString());
                grView["Osob"] = Convert.ToInt32(dr["osob"]) + Convert.ToInt32(dr["osob1"]) + Convert.ToInt32(dr["osob2"]) + Convert.ToInt32(dr["osob3"]);
                grView["Numer"] = "G " + dr["GrupaID"].ToString();
                grView["Uwagi"] = dr["Uwagi"].ToString();
                bSourceSch.EndEdit();
            }

            // Adds ungrouped reservations from the third query that still have no row, with empty
            // meal cells.
            foreach (System.Data.DataRow dr in rezTab.Rows)
            {
                if (tab_1.Select("Numer='" + dr["RezerwacjaID"].ToString() + "'").Length != 0) continue;
                System.Data.DataRowView grView = (System.Data.DataRowView)bSourceSch.AddNew();
                dr["DataDo"] = ((DateTime)dr["DataDo"]).AddDays(1);
                grView["Kategoria"] = T("StatusRezerw");
                grView["Pokoj"] = dr["Symbol"].ToString();
                grView["Nazwisko"] = dr["Nazwisko"].ToString();
                grView["Termin"] = string.Format("{0} - {1}", ((DateTime)dr["DataOd"]).ToShortDateString(), ((DateTime)dr["DataDo"]).AddDays(0).ToShortDateString());
                grView["Osob"] = Convert.ToInt32(dr["osob"]) + Convert.ToInt32(dr["osob1"]) + Convert.ToInt32(dr["osob2"]) + Convert.ToInt32(dr["osob3"]);
                grView["Numer"] = dr["RezerwacjaID"].ToString();
                grView["Uwagi"] = dr["Uwagi"].ToString();
                bSourceSch.EndEdit();
            }
            // With SPA on, lists spa bookings that start before the next midnight and end at or
            // after midnight of the day.
            if (SPA)
            {
                cm = new CKWSQL.Command(@"SELECT        spa_rez.srez_id, Klienci.Nazwisko, spa_rez.srez_dataOd, spa_rez.srez_dataDo, spa_rez.srez_uwagi, spa_gabinet.sga_nazwa
FROM            spa_rez INNER JOIN
                         Klienci ON spa_rez.srez_kli_id = Klienci.KlientID INNER JOIN
                         spa_gabinet ON spa_rez.srez_sga_id = spa_gabinet.sga_id
WHERE        (spa_rez.srez_dataOd < @dataDo) AND (spa_rez.srez_dataDo >= @dataOd)");
                cm.AddParameter("@dataOd", System.Data.SqlDbType.DateTime, dtStr);
                cm.AddParameter("@dataDo", System.Data.SqlDbType.DateTime, dtStr.AddDays(1));
                cm.AddParameter("@hotel_id", System.Data.SqlDbType.Int, TorsaLin.CDaneObiektu.HotelID);
                System.Data.DataTable spaTab = DataBase.Basic.ExecuteDataTable2(cm);
                foreach (System.Data.DataRow dr in spaTab.Rows)
                {
                    DateTime dateStart = (DateTime)dr["srez_dataOd"];
                    DateTime dateEnd = (DateTime)dr["srez_dataDo"];
                    // Booking times are clipped to the day. A booking from 22:00 the day before to
                    // 09:00 shows "00:00 - 09:00"; one running past midnight ends at "00:00".
                    if (dateStart < dtStr) dateStart = dtStr;
                    if (dateEnd > dtStr.AddDays(1)) dateEnd = dtStr.AddDays(1);


                    System.Data.DataRowView grView = (System.Data.DataRowView)bSourceSch.AddNew();
                    grView["Kategoria"] = T("StatusSPA");
                    grView["Pokoj"] = dr["sga_nazwa"].ToString();
                    grView["Nazwisko"] = dr["Nazwisko"].ToString();
                    // Termin holds only times, Pokoj holds the spa room name and Osob is empty.
                    // Spa rows have no duplicate check, so each booking adds a row.
                    grView["Termin"] = string.Format("{0} - {1}", dateStart.ToString("HH:mm"), dateEnd.ToString("HH:mm"));
                    grView["Osob"] = "";
                    grView["Numer"] = dr["srez_id"].ToString();
                    if (dr["srez_uwagi"].ToString().Length <= 64)
                        grView["Uwagi"] = dr["srez_uwagi"].ToString();
                    else
                        grView["Uwagi"] = dr["srez_uwagi"].ToString().Remove(64);
                    bSourceSch.EndEdit();
                }
            }
        }

        /// <summary>
        /// Linear scan that returns true when any row's RezerwacjaID equals RezID, and false for an
        /// empty array. The column value must be a boxed int for the cast to succeed.
        /// </summary>
        private static bool CheckGroupId(System.Data.DataRow[] rows, int RezID)
        {
            foreach (System.Data.DataRow dr in rows)
            {
                if ((int)dr["RezerwacjaID"] == RezID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up localized text in the DayPerson.DayPersonReport resources of the assembly that
        /// holds DayPersonReport.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("DayPerson.DayPersonReport", typeof(DayPersonReport).Assembly);

        /// <summary>
        /// Returns the resource string for the key, such as StatusGrupa, StatusRezerw or StatusSPA
        /// used as Kategoria values. ResourceManager returns null for a missing key.
        /// </summary>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
    }
}
