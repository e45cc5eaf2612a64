/*
 * Builds the housekeeping report for one day. getData runs two queries, sorts reservation rows
 * into arrivals, departures and occupied rooms, and leaves display texts, counts and a room table
 * in static fields. Report sets the shared database, calls getData, loads the layout file and
 * feeds those fields into it as parameters and a data source. Show asks for dates through a
 * settings dialog and opens the finished report in a viewer.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using CKWSQL;
using FastReport;
using IxvaTo.mod_statystyki;
using HousekeepingReport1;

namespace HousekeepingReport2
{
    static class Housekeeping
    {
        static string przyjazdy;
        static string wyjazdy;
        static string zajete;
        static string sprzat;
        static int lPrzyjazdy;
        static int lWyjazdy;
        static int lZajete;
        static int lSprzat;
        static DataTable tab_1;
        /// <summary>
        /// DataBase.Basic must be assigned before getData runs, because getData queries through it;
        /// the static fields read below are the ones that call just filled.
        /// </summary>
        public static Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr)
        {
            DataBase.Basic = db;
            getData(hotel_id, dtStr);

            Report tekst = new Report();

            // The path argument is joined by plain concatenation, so it needs its own trailing
            // separator; if neither file exists, parameters are set on a report with no layout
            // loaded.
            if (File.Exists(path + "HousekeepingReport2.frx"))
            {
                tekst.Load(path + "HousekeepingReport2.frx");
            }
            else if (File.Exists("reports\\HousekeepingReport2.frx"))
            {
                tekst.Load("reports\\HousekeepingReport2.frx");
            }

            // Enabling the registered source lets the layout's bands iterate the table of rooms
            // returned by the second query.
            tekst.RegisterData(tab_1, "Cleaning");
            tekst.GetDataSource("Cleaning").Enabled = true;
            tekst.SetParameterValue("DateNow", DateTime.Now.ToString());
            tekst.SetParameterValue("DateStart", dtStr);

            tekst.SetParameterValue("Arrivals", przyjazdy);
            tekst.SetParameterValue("ArrivalsCount", lPrzyjazdy);
            tekst.SetParameterValue("Departures", wyjazdy);
            tekst.SetParameterValue("DeparturesCount", lWyjazdy);
            tekst.SetParameterValue("Occupieds", zajete);
            tekst.SetParameterValue("OccupiedsCount", lZajete);
            tekst.SetParameterValue("Cleanings", sprzat);
            tekst.SetParameterValue("CleaningsCount", lSprzat);
            
            return tekst;
        }
        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            UstawieniaForm uf = new UstawieniaForm(DataBase.Basic, false, false, false, false);
            if (uf.ShowDialog() != DialogResult.OK)
                return;
            
            // Only the start date, with its time stripped, is passed on as the day the report
            // describes.
            DateTime dtStr = uf.dtStart.Date;
            DateTime dtEnd = uf.dtEnd.Date.AddDays(1);

            HousekeepingViewer hw = new HousekeepingViewer(Report(db, hotel_id, path, dtStr));

            hw.ShowDialog();
        }
        public static void getData(int hotel_id, DateTime dtStr)
        {
            // Results build up in locals and reach the static fields only at the end, so a failing
            // query leaves the previous values in place.
            string przyjazdy = "";
            int lPrzyjazdy = 0;
            string wyjazdy = "";
            int lWyjazdy = 0;
            string zajete = "";
            int lZajete = 0;
            string sprzat = "";
            int lSprzat = 0;

            // People adds adults and three child columns. Rows are reservations on active rooms of
            // the hotel that overlap the window from the day before to the chosen day, kept only
            // if they start today or later or have status 3 or 4.
            Command cm = new Command(@"
SELECT    Pokoje.Symbol, Rezerwacje.Osob + Rezerwacje.Dzieci1 + Rezerwacje.Dzieci2 + Rezerwacje.Dzieci3 AS People,
Rezerwacje.DataOd AS DateStart, Rezerwacje.DataDo AS DateEnd
FROM         Rezerwacje INNER JOIN
                      Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID
WHERE     (Pokoje.hotel_id = @hotel_id AND Pokoje.Active = 1 AND  Rezerwacje.DataOd <= @DataDo) AND (Rezerwacje.DataDo >= @DataOd) AND ( Rezerwacje.DataOd >= @DataNow OR Rezerwacje.status_id = 3 OR Rezerwacje.status_id = 4)
ORDER BY Pokoje.Symbol
");
            // Example: for a chosen day of the 10th, DataOd is the 9th and DataDo the 10th, so a
            // stay ending on the 9th and one starting on the 10th both match.
            cm.AddParameter("@DataOd", SqlDbType.DateTime, dtStr.AddDays(-1));
            cm.AddParameter("@DataDo", SqlDbType.DateTime, dtStr);
            cm.AddParameter("@DataNow", SqlDbType.DateTime, DateTime.Today);
            cm.AddParameter("@hotel_id", SqlDbType.TinyInt, hotel_id);
            DataTable dt = DataBase.Basic.ExecuteDataTable2(cm);
            foreach (DataRow dr in dt.Rows)
            {
                // A reservation starting on the chosen day counts as an arrival; each entry reads
                // "Symbol [People];" followed by a run of spaces as separator.
                if (((DateTime)dr["DateStart"]).Date == dtStr)
                {
                    przyjazdy += dr["Symbol"].ToString() + " [" + dr["People"].ToString() + "];           ";
                    lPrzyjazdy++;
                }
                // A stay whose end date is the day before counts as a departure and, through the
                // else, is never also listed as occupied.
                if (((DateTime)dr["DateEnd"]).Date == dtStr.AddDays(-1))
                {
                    wyjazdy += dr["Symbol"].ToString() + " [" + dr["People"].ToString() + "];           ";
                    lWyjazdy++;
                }
                else if (((DateTime)dr["DateStart"]).Date != dtStr)
                {
                    // The braces hold whole days since arrival: a stay starting on the 7th,
                    // reported for the 10th, gives "{3}".
                    zajete += dr["Symbol"].ToString() + " [" + dr["People"].ToString() + "] {" + (dtStr - ((DateTime)dr["DateStart"]).Date).TotalDays.ToString() + "};           ";
                    lZajete++;
                }
            }
            // Rooms with czystosc = 1 make up the cleaning list; only their symbols are read.
            cm = new Command("SELECT Symbol FROM Pokoje WHERE (hotel_id = @hotel_id AND Active = 1 AND czystosc = 1)");
            cm.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            dt = DataBase.Basic.ExecuteDataTable2(cm);
            foreach (DataRow dr in dt.Rows)
            {
                sprzat += dr["Symbol"].ToString() + "; ";
                lSprzat++;
            }
            // The same table becomes the report's data source, so the listing and lSprzat come
            // from identical rows.
            tab_1 = dt;
            Housekeeping.przyjazdy = przyjazdy;
            Housekeeping.wyjazdy = wyjazdy;
            Housekeeping.zajete = zajete;
            Housekeeping.sprzat = sprzat;
            Housekeeping.lPrzyjazdy = lPrzyjazdy;
            Housekeeping.lWyjazdy = lWyjazdy;
            Housekeeping.lZajete = lZajete;
            Housekeeping.lSprzat = lSprzat;
        }
    }
}
