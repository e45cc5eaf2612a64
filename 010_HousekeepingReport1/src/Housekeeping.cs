/*
 * Builds a per-room housekeeping table for one day and binds it to a FastReport template. Report
 * stores the database in DataBase.Basic and runs getData, which fills the static tab_1. It then
 * loads the template and registers tab_1 as the "Cleaning" data source, so getData has to finish
 * before RegisterData. Show asks for the date in UstawieniaForm and opens the report in
 * HousekeepingViewer. getData starts from every active room of the hotel and marks rooms using
 * reservations that overlap the chosen day or the day before.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Windows.Forms;
using HousekeepingReport1;
using FastReport;
using IxvaTo.mod_statystyki;
using CKWSQL;

namespace HousekeepingReport1
{
    static class Housekeeping
    {
        /// <summary>
        /// Result of the latest getData call. Each call replaces it and Report reads it right
        /// after, so it holds the last hotel and date requested.
        /// </summary>
        static DataTable tab_1;
        /// <summary>
        /// dtStr should be a date at midnight. getData compares reservation dates with it by
        /// equality, so a time part stops any check-in from matching.
        /// </summary>
        public static Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr)
        {
            DataBase.Basic = db;

            // Get data
            getData(hotel_id, dtStr);

            //Load report
            Report report = new Report();
            // path is joined without a separator, so it must end with one. With an empty path the
            // file name resolves against the working directory.
            string pa = path + @"HousekeepingReport1Extended.frx";

            // Falls back to the reports folder under the working directory. If neither file
            // exists, no template is loaded.
            if (File.Exists(pa))
            {
                report.Load(pa);
            }
            else if (File.Exists(@"reports\HousekeepingReport1Extended.frx"))
                report.Load(@"reports\HousekeepingReport1Extended.frx");
            report.RegisterData(tab_1, "Cleaning");
            report.GetDataSource("Cleaning").Enabled = true;
            // DateNow is passed as text in the current culture's format, while DateStart keeps the
            // DateTime value.
            report.SetParameterValue("DateNow", DateTime.Now.ToString());
            report.SetParameterValue("DateStart", dtStr);
            return report;
        }
        /// <summary>
        /// Show report
        /// </summary>
        /// <param name="db"></param>
        /// <param name="hotel_id"></param>
        /// <param name="path"></param>
        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            //Get dates or single date
            UstawieniaForm d = new UstawieniaForm(DataBase.Basic, false, false, false, false);
            if (d.ShowDialog() == DialogResult.OK)
            {
                // The start date is reduced to midnight, which the equality tests in getData rely
                // on.
                DateTime dt_str = d.dtStart.Date;
                DateTime dt_end = d.dtEnd.Date.AddDays(1);
                HousekeepingViewer frm = new HousekeepingViewer(Report(db, hotel_id, path, dt_str));
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Get all data
        /// </summary>
        /// <param name="dtStr"></param>
        public static void getData(int hotel_id,DateTime dtStr)
        {
            
                // The query aliases the columns as symbol, floor and cleanness. The later lookups
                // of row0["Symbol"] still work because DataTable column lookup falls back to a
                // case-insensitive match.
                Command cmd = new Command(@"SELECT Symbol as symbol, Pietro as floor, czystosc as cleanness FROM Pokoje WHERE (Active = 1 AND hotel_id = @hotel_id) ORDER BY Symbol");
                cmd.AddParameter("@hotel_id", System.Data.SqlDbType.Int, hotel_id);
                DataTable tab0 = DataBase.Basic.ExecuteDataTable2(cmd);
                // The added columns are string-typed and start as DBNull. Only rooms touched by a
                // reservation get values in them.
                tab0.Columns.Add("checkIn");
                tab0.Columns.Add("checkInNoPeople");
                tab0.Columns.Add("checkOut");
                tab0.Columns.Add("checkOutNoPeople");
                tab0.Columns.Add("stayDay");
                tab0.Columns.Add("stayDayNoPeople");
                tab0.Columns.Add("status");
                tab0.Columns.Add("arrivalDate");

            // With report day D, keeps reservations where DataOd <= D and DataDo >= D-1. These are
            // further limited to reservations starting today or later, or with status_id 3 or 4.
            Command cmd1 = new Command(@"
SELECT    Pokoje.Symbol, Rezerwacje.Osob + Rezerwacje.Dzieci1 + Rezerwacje.Dzieci2 AS Osob, Rezerwacje.Dzieci3 AS Dostaw,
Rezerwacje.DataOd, Rezerwacje.DataDo, Rezerwacje.status_id
FROM         Rezerwacje INNER JOIN
                      Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID
WHERE     (Pokoje.hotel_id = @hotel_id AND Pokoje.Active = 1 AND  Rezerwacje.DataOd <= @DataDo) AND (Rezerwacje.DataDo >= @DataOd) AND ( Rezerwacje.DataOd >= @DataNow OR Rezerwacje.status_id = 3 OR Rezerwacje.status_id = 4)
ORDER BY Pokoje.Symbol
");
            // @DataOd bounds the reservation's DataDo and @DataDo bounds its DataOd, which
            // together form the overlap test.
            cmd1.AddParameter("@DataOd", System.Data.SqlDbType.DateTime, dtStr.AddDays(-1));
            cmd1.AddParameter("@DataDo", System.Data.SqlDbType.DateTime, dtStr);
            cmd1.AddParameter("@DataNow", System.Data.SqlDbType.DateTime, DateTime.Today);
cmd1.AddParameter("@hotel_id", System.Data.SqlDbType.Int, hotel_id);
            DataTable tab = DataBase.Basic.ExecuteDataTable2(cmd1);
            foreach (DataRow row0 in tab0.Rows)
            {
                // Cleanness
                string s0 = "symbol='" + row0["Symbol"].ToString().Replace("'", "''") + "'";
                // Finds the room by symbol; with duplicate symbols the first matching row gets the
                // status. Quotes in the symbol are doubled so the filter literal stays valid.
                DataRow to = tab0.Select(s0)[0];
                // A DBNull cleanness gives "" from ToString, so it is treated like 0. Values 1, 2
                // and 3 map to localized texts, and any other value leaves status as DBNull.
                if (((row0["cleanness"] == null) || (row0["cleanness"].ToString() == "")) || (Convert.ToByte(row0["cleanness"]) == 0))
                    to["status"] = "";
                else if (Convert.ToByte(row0["cleanness"]) == 1)
                    to["status"] = HousekeepingReport1.HousekeepingReport.T("StatusDirty");
                else if (Convert.ToByte(row0["cleanness"]) == 2)
                    to["status"] = HousekeepingReport1.HousekeepingReport.T("StatusClean");
                else if (Convert.ToByte(row0["cleanness"]) == 3)
                    to["status"] = HousekeepingReport1.HousekeepingReport.T("StatusClean")+"+";
            }

            // cechowanie
            foreach (DataRow r in tab.Rows)
            {
                // Check in
                if (((DateTime)r["DataOd"]).Date == dtStr)
                {
                    // Arrival on D marks check-in and clears arrivalDate. If several reservations
                    // hit the same room, the later row overwrites the people count.
                    DataRow f = tab0.Select("symbol='" + r["Symbol"].ToString().Replace("'", "''") + "'")[0];
                    f["arrivalDate"] = "";
                    f["checkIn"] = "X";
                    // Dostaw is shown after a plus sign only when nonzero: Osob 2 and Dostaw 1
                    // give "2 + 1".
                    if (Convert.ToInt32(r["Dostaw"]) != 0)
                       f["checkInNoPeople"] = r["Osob"].ToString() + " + " + r["Dostaw"].ToString(); 
                    else
                        f["checkInNoPeople"] = r["Osob"].ToString();
                    // status_id 3 appends the localized Occupied text to the cleanness status,
                    // separated by a space.
                    if (Convert.ToByte(r["status_id"]) == (byte)3)
                        f["status"] = f["status"]+" "+ HousekeepingReport1.HousekeepingReport.T("Occupied");
                }
                // Check out
                if (((DateTime)r["DataDo"]).Date == dtStr.AddDays(-1))
                {
                    // Departure is matched on the day before: a reservation with DataDo equal to
                    // D-1 marks check-out.
                    DataRow f = tab0.Select("symbol='" + r["Symbol"].ToString().Replace("'", "''") + "'")[0];
                    f["arrivalDate"] = "";
                    f["checkOut"] = "X";
                    if (Convert.ToInt32(r["Dostaw"]) != 0)
                        f["checkOutNoPeople"] = r["Osob"].ToString() + " + " + r["Dostaw"].ToString();
                    else
                        f["checkOutNoPeople"] = r["Osob"].ToString();
                }
                // Stay
                else if (((DateTime)r["DataOd"]).Date != dtStr)
                {
                    // A stay is a reservation that neither ended on D-1 nor starts on D, so the
                    // guest occupies the room across D.
                    DataRow f = tab0.Select("symbol='" + r["Symbol"].ToString().Replace("'", "''") + "'")[0];
                    f["arrivalDate"] = ((DateTime)r["DataOd"]).ToShortDateString();
                    // Shows the day counter as current/total, both counted inclusively. DataOd at
                    // D-2 and DataDo at D+2 give (2+1)/(4+1), which is "3/5".
                    f["stayDay"] = ((dtStr - ((DateTime)r["DataOd"]).Date).TotalDays + 1).ToString()+"/"+
                        ((((DateTime)r["DataDo"]).Date - ((DateTime)r["DataOd"]).Date).TotalDays + 1).ToString();
                    if (Convert.ToInt32(r["Dostaw"]) != 0)
                        f["stayDayNoPeople"] = r["Osob"].ToString() + " + " + r["Dostaw"].ToString();
                    else
                        f["stayDayNoPeople"] = r["Osob"].ToString();
                    // Checks for an existing Occupied text first, so several overlapping
                    // reservations add it only once.
                    if (Convert.ToByte(r["status_id"]) == (byte)3 && !f["status"].ToString().Contains(HousekeepingReport1.HousekeepingReport.T("Occupied")))
                        f["status"] = f["status"] + " " + HousekeepingReport1.HousekeepingReport.T("Occupied");
                }
            }
            // Publishes the finished table for Report to register.
            tab_1 = tab0;
        }
    }
}
