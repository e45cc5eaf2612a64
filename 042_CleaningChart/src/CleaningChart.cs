/*
 * Builds a monthly room-by-day cleaning chart for one hotel and passes it to a FastReport
 * template. Report stores the connection in DataBase.Basic, calls getData to fill the static
 * tab_1, then loads the .frx layout and binds tab_1 and the month parameters; Show puts a settings
 * dialog in front of that and opens the result in a viewer. getData creates the cleaning_days
 * table if it is missing, reads active rooms, overlapping reservations and all cleaning plans, and
 * marks arrivals, departures, cleanings and refreshes for each day. getCleaningDays turns each
 * plan into day numbers. Because tab_1 is shared static state, getData has to run before the table
 * is registered.
 */
using IxvaTo.mod_statystyki;
using CKWSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorsaLin;

namespace CleaningChart
{
    public static class CleaningChart
    {
        /// <summary>
        /// Result of the latest getData call, which Report reads right after; each call replaces
        /// it.
        /// </summary>
        static DataTable tab_1;

        public static FastReport.Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int userID)
        {
            // Set before getData, which reads every table through DataBase.Basic.
            DataBase.Basic = db;
            getData(dtStr, dtEnd, hotel_id);
            var report = new FastReport.Report();
            // The template under path is tried first, then the one in the reports folder under the
            // working directory; path is joined directly to the file name, so it needs its
            // trailing separator.
            if (File.Exists(path + "CleaningChart.frx"))
            {
                report.Load(path + "CleaningChart.frx");
            }
            else if (File.Exists("reports\\CleaningChart.frx"))
            {
                report.Load("reports\\CleaningChart.frx");
            }
            // The data source is registered under the name CleaningChart and then enabled so the
            // report can use its rows.
            report.RegisterData(tab_1, "CleaningChart");
            ((FastReport.Data.DataComponentBase)report.GetDataSource("CleaningChart")).Enabled = true;
            // Month and day names follow the current culture, so the headings change with the
            // machine's language settings; only dtStr decides which month is shown.
            report.SetParameterValue("Month", System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dtStr.Month));
            report.SetParameterValue("DaysInMonth", System.Globalization.CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(dtStr.Year, dtStr.Month));
            report.SetParameterValue("MonthNr", dtStr.Month);
            report.SetParameterValue("YearNr", dtStr.Year);
            report.SetParameterValue("SundayName", System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames[(int)DayOfWeek.Sunday]);

            return report;
        }

        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            UstawieniaForm data = new UstawieniaForm(DataBase.Basic, false, false, false, true);
            // Cancelling the dialog produces no report.
            if (data.ShowDialog() != DialogResult.OK)
                return;
            var date = data.dtStart.Date;
            int selectedUserID = data.userID;
            // Whatever day is picked, the chart covers its whole month, from GetFirstDateOfMonth
            // to GetLastDateOfMonth of that date.
            new CleaningChartViewer(Report(db, hotel_id, path, date.GetFirstDateOfMonth(), date.GetLastDateOfMonth(), selectedUserID)).ShowDialog();
        }
        static void getData(DateTime dtStr, DateTime dtEnd, int HotelID)
        {
            int Status = 0;

            // Existence of cleaning_days is checked in INFORMATION_SCHEMA.COLUMNS under the
            // connection's schema name. The connection then switches back to that database with
            // USE before any data query.
            DataBase.Basic.ExecuteNonQueryTry("USE INFORMATION_SCHEMA;");
            var query = @"SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                                      WHERE TABLE_NAME = 'cleaning_days' AND TABLE_SCHEMA = @schema
                                      ORDER BY ORDINAL_POSITION";
            var schemaCmd = new Command(query);
            schemaCmd.AddParameter("@schema", SqlDbType.NVarChar, DataBase.Basic.DataBase);
            var table_exists = DataBase.Basic.ExecuteDataTable2(schemaCmd).Rows.Count > 0;
            DataBase.Basic.ExecuteNonQueryTry("USE " + DataBase.Basic.DataBase);
            // A missing table is created, along with reports_config, before the cleaning_days
            // query below, which needs it.
            if (!table_exists)
            {
                UpdateDatabase(DataBase.Basic);
            }

            var cmd = new Command(@"
SELECT PokojID, Symbol
FROM Pokoje
WHERE hotel_id = @HotelID AND Active = 1
");
            cmd.AddParameter("@HotelID", SqlDbType.Int, HotelID);
            var roomList = DataBase.Basic.ExecuteDataTable2(cmd);

            query = @"
SELECT RezerwacjaID, PokojID, DataOd, Datado
FROM Rezerwacje
WHERE DataOd <= @dtEnd AND DataDo >= @dtStr
";
            if (Status != 0)
                query += " AND status_id = 4";
            cmd = new Command(query);
            // The start is moved back one day because a departure is drawn on the day after
            // DataDo. A stay whose DataDo is the last day of the previous month still puts a D on
            // day 1.
            cmd.AddParameter("@dtStr", SqlDbType.DateTime, dtStr.AddDays(-1));
            cmd.AddParameter("@dtEnd", SqlDbType.DateTime, dtEnd);
            // Reservations are not filtered by hotel here; they are matched to this hotel's rooms
            // by PokojID further down.
            var reservationList = DataBase.Basic.ExecuteDataTable2(cmd);

            cmd = new Command(@"
SELECT *
FROM cleaning_days
");
            var cleaningList = DataBase.Basic.ExecuteDataTable2(cmd);

            DataTable roomCleaningInfo = new DataTable();
            roomCleaningInfo.Columns.Add("Room", typeof(string));
            // One text column per day of dtStr's month, named "1" up to the month's length, placed
            // after the Room column at index 0.
            for (int day = 1; day <= System.Globalization.CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(dtStr.Year, dtStr.Month); day++)
            {
                roomCleaningInfo.Columns.Add(day.ToString(), typeof(string));
            }

            foreach (DataRow room in roomList.Rows)
            {
                DataRow roomRow = roomCleaningInfo.NewRow();
                roomRow["Room"] = room["Symbol"];
                // Where copies the matching rows into a new table, so reservations for other rooms
                // never reach this loop.
                foreach (DataRow rezerwacja in reservationList.Where(x => (int)x["PokojID"] == (int)room["PokojID"]).Rows)
                {
                    var dataOd = DateTime.Parse(rezerwacja["DataOd"].ToString());
                    var dataDo = DateTime.Parse(rezerwacja["DataDo"].ToString());
                    // A guest leaves the day after DataDo, so D goes on that day; this date is
                    // also the upper bound for cleaning days.
                    var leavingDate = dataDo.AddDays(1);
                    // Arrivals and departures outside the charted month leave no mark, so a stay
                    // that crosses the month edge gets only the mark that falls inside it.
                    if (dataOd.Month == dtStr.Month)
                    {
                        var day = dataOd.Day;
                        // The first mark fills an empty cell and later marks are appended after a
                        // slash; for example, a departure followed by another guest's arrival
                        // gives "D/A".
                        if (roomRow[day.ToString()].ToString() == string.Empty)
                            roomRow[day.ToString()] = "A";
                        else
                            roomRow[day.ToString()] += "/A";
                    }
                    if (leavingDate.Month == dtStr.Month)
                    {
                        var day = leavingDate.Day;
                        if (roomRow[day.ToString()].ToString() == string.Empty)
                            roomRow[day.ToString()] = "D";
                        else
                            roomRow[day.ToString()] += "/D";
                    }
                    // Cleaning plans belong to one reservation and room; rows with no
                    // reservation_id belong to none.
                    foreach (DataRow cleanDay in cleaningList.Where(x => x["reservation_id"].ToNullableInt() == (int)rezerwacja["RezerwacjaID"] && (int)x["room_id"] == (int)rezerwacja["PokojID"]).Rows)
                    {
                        // Each plan becomes the day numbers of the charted month that fall within
                        // this stay.
                        var days = getCleaningDays(cleanDay, dataOd, leavingDate, dtStr.Month, dtStr.Year);
                        // A plan whose notes contain refresh, in any letter case, is drawn as R;
                        // any other plan is drawn as C.
                        if (cleanDay["notes"].ToString().ToLower().Contains("refresh"))
                        {
                            foreach (var day in days)
                            {
                                if (roomRow[day.ToString()].ToString() == string.Empty)
                                    roomRow[day.ToString()] = "R";
                                else if (!(roomRow[day.ToString()] as string).Contains("R"))
                                    roomRow[day.ToString()] += "/R";
                            }
                        }
                        else
                        {
                            foreach (var day in days)
                            {
                                if (roomRow[day.ToString()].ToString() == string.Empty)
                                    roomRow[day.ToString()] = "C";
                                else if (!(roomRow[day.ToString()] as string).Contains("C"))
                                    roomRow[day.ToString()] += "/C";
                            }
                        }
                    }
                }
                roomCleaningInfo.Rows.Add(roomRow);
            }

            // This second pass turns the raw letters into HTML-coloured text for the template.
            foreach(DataRow row in roomCleaningInfo.Rows)
            {
                // Starts at 1 to skip the Room column.
                for (int day = 1; day < roomCleaningInfo.Columns.Count; day++)
                {
                    // Only presence counts, so repeats and the order from the first pass are
                    // dropped and the letters are rebuilt in the fixed order A, D, C, R.
                    bool a = row[day].ToString().Contains("A");
                    bool d = row[day].ToString().Contains("D");
                    bool c = row[day].ToString().Contains("C");
                    bool r = row[day].ToString().Contains("R");
                    string str = string.Empty;
                    str += a ? "<font color=green>A</font>" : "";
                    // A slash is added only after existing text that doesn't already end in one.
                    // With A and C set, the text becomes A, then A/, stays A/, gains C, then
                    // becomes A/C/, and the trailing slash is cut below.
                    str += (str.EndsWith("/") ? "" : (str.Length > 0 ? "/" : ""));
                    str += d ? "<font color=red>D</font>" : "";
                    str += (str.EndsWith("/") ? "" : (str.Length > 0 ? "/" : ""));
                    str += c ? "C" : "";
                    str += (str.EndsWith("/") ? "" : (str.Length > 0 ? "/" : ""));
                    str += r ? "<font color=darkorchid>R</font>" : "";
                    if (str.EndsWith("/"))
                        str = str.Remove(str.Length - 1);
                    row[day] = str;
                }
            }
            // After formatting, day columns 29 to 31 are added for shorter months, so the table
            // always has 31 day columns; the added ones stay empty.
            if (!roomCleaningInfo.Columns.Contains("31")) roomCleaningInfo.Columns.Add("31");
            if (!roomCleaningInfo.Columns.Contains("30")) roomCleaningInfo.Columns.Add("30");
            if (!roomCleaningInfo.Columns.Contains("29")) roomCleaningInfo.Columns.Add("29");
            tab_1 = roomCleaningInfo;
        }

        /// <summary>
        /// Turns one cleaning_days row into day numbers of the given month, for a stay from arrival
        /// from to departure to. A row with weekdays set repeats on those weekdays, a row with
        /// interval set repeats every interval days from its date, and any other row is a single
        /// day. When both are set, weekdays wins.
        /// </summary>
        static List<int> getCleaningDays(DataRow row, DateTime from, DateTime to, int month, int year)
        {
            // The round trip through the short date string drops the time of day, so the
            // comparisons below work on whole days.
            var date = DateTime.Parse(DateTime.Parse(row["date"].ToString()).ToShortDateString());
            // A plan dated outside the stay yields nothing, even if its repeats would fall inside.
            if (date > to || date < from)
                return new List<int>();
            if (row["weekdays"].ToNullableInt() != null)
            {
                List<int> days = new List<int>();
                // Weekday plans count from the arrival date, not from the plan's date; the plan's
                // date only has to lie inside the stay.
                foreach (var dayOfWeek in GetDayOfWeeks((short)row["weekdays"]))
                {
                    var fromDay = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetDayOfWeek(from);
                    var date0 = from;
                    // Finds the first occurrence of the weekday on or after arrival. If arrival is
                    // a Friday (5) and the weekday is Monday (1), it lies 7 - 5 + 1 = 3 days
                    // later.
                    if (fromDay <= dayOfWeek)
                    {
                        date0 = date0.AddDays((int)dayOfWeek - (int)fromDay);
                    }
                    else
                    {
                        date0 = date0.AddDays(7 - (int)fromDay + (int)dayOfWeek);
                    }
                    // A first weekday before the charted month is moved on by whole weeks into it.
                    while (date0 < new DateTime(year, month, 1))
                        date0 = date0.AddDays(7);
                    // If the first occurrence is already past the month, this weekday adds
                    // nothing.
                    if (date0.Month == month)
                    {
                        var day = date0.Day;
                        // Repeats stop at the departure day when it is in the charted month, and
                        // otherwise at the month's last day. Days from different weekdays are not
                        // sorted.
                        while (day <= (to.Month == month && to.Year == year ? to.Day : System.Globalization.CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(year, month)))
                        {
                            days.Add(day);
                            day += 7;
                        }
                    }
                }
                return days;
            }
            else if (row["interval"].ToNullableInt() != null)
            {
                List<int> days = new List<int>();
                // interval is a count of days: a plan dated on arrival with interval 3 yields
                // arrival + 3, arrival + 6 and so on, up to departure.
                int interval = (int)row["interval"];
                var dateTmp = date;
                while (dateTmp <= to)
                {
                    // The arrival day itself is skipped, and only days in the charted month are
                    // taken.
                    if (dateTmp != from && dateTmp.Month == month && dateTmp.Year == year)
                        days.Add(dateTmp.Day);
                    dateTmp = dateTmp.AddDays(interval);
                }
                return days;
            }
            else
            {
                // A single-day plan counts only if its date is in the charted month.
                return date.Month == month && date.Year == year ? new List<int>() { date.Day } : new List<int>();
            }
        }

        /// <summary>
        /// Reads a weekday bitmask with Monday as bit 1 up to Sunday as bit 64, so 5 gives Monday
        /// and Wednesday. Higher bits are ignored, and the list comes out in Monday-first order.
        /// </summary>
        public static List<DayOfWeek> GetDayOfWeeks(int data)
        {
            List<DayOfWeek> days = new List<DayOfWeek>();
            if ((data & 1) > 0)
                days.Add(DayOfWeek.Monday);
            if ((data & 2) > 0)
                days.Add(DayOfWeek.Tuesday);
            if ((data & 4) > 0)
                days.Add(DayOfWeek.Wednesday);
            if ((data & 8) > 0)
                days.Add(DayOfWeek.Thursday);
            if ((data & 16) > 0)
                days.Add(DayOfWeek.Friday);
            if ((data & 32) > 0)
                days.Add(DayOfWeek.Saturday);
            if ((data & 64) > 0)
                days.Add(DayOfWeek.Sunday);
            return days;
        }

        static void UpdateDatabase(CAbstractDataBase context)
        {
            // The MySQL branch uses backticks and AUTO_INCREMENT; any other provider gets the
            // IDENTITY form, with keys added in separate statements. Both branches create
            // reports_config alongside cleaning_days.
            if (context is CMySQL)
            {
                context.ExecuteNonQueryTry(@"CREATE TABLE cleaning_days (
	id INT(11) NOT NULL AUTO_INCREMENT,
	reservation_id INT(11) NULL DEFAULT NULL,
	room_id INT(11) NOT NULL,
	`date` DATETIME NULL DEFAULT NULL,
	weekdays SMALLINT(6) NULL DEFAULT NULL,
	notes VARCHAR(255) NULL DEFAULT NULL,
	`interval` INT(11) NULL DEFAULT NULL,
	PRIMARY KEY (id),
	INDEX FK_cleningDays_Rezerwacje (reservation_id),
	INDEX FK_cleningDays_Pokoje (room_id),
	CONSTRAINT FK_cleningDays_Pokoje FOREIGN KEY (room_id) REFERENCES pokoje (PokojID),
	CONSTRAINT FK_cleningDays_Rezerwacje FOREIGN KEY (reservation_id) REFERENCES rezerwacje (RezerwacjaID)
)");
                context.ExecuteNonQueryTry(@"CREATE TABLE reports_config (
	id INT(11) NOT NULL AUTO_INCREMENT,
	report_guid VARCHAR(255) NOT NULL,
	`range` TINYINT(4) NOT NULL,
	`type` TINYINT(4) NOT NULL,
	frequency TINYINT(4) NOT NULL,
	start_date DATETIME NOT NULL,
	emails VARCHAR(255) NOT NULL,
	hotel_id INT(11) NOT NULL,
	PRIMARY KEY (id)
)");
            }
            else
            {

                context.ExecuteNonQueryTry(@"CREATE TABLE cleaning_days (
	id int IDENTITY(1,1) NOT NULL,
	reservation_id int NULL,
	room_id int NOT NULL,
	date datetime NULL,
	weekdays tinyint NULL,
	notes nvarchar(255) NULL,
	interval int NULL);");

                // Keys
                context.ExecuteNonQueryTry(@"ALTER TABLE cleaning_days ADD CONSTRAINT PK_cleaning_days PRIMARY KEY (id);");
                context.ExecuteNonQueryTry(@"ALTER TABLE cleaning_days ADD CONSTRAINT FK_cleningDays_Pokoje FOREIGN KEY (room_id) REFERENCES pokoje (PokojID);");
                context.ExecuteNonQueryTry(@"ALTER TABLE cleaning_days ADD CONSTRAINT FK_cleningDays_Rezerwacje FOREIGN KEY (reservation_id) REFERENCES rezerwacje (RezerwacjaID);");

                // Reports config
                context.ExecuteNonQueryTry(@"CREATE TABLE reports_config (
	id int IDENTITY(1,1) NOT NULL,
	report_guid nvarchar(255) NOT NULL,
    range tinyint NOT NULL,
	type tinyint NOT NULL,
	frequency tinyint NOT NULL,
	start_date datetime NOT NULL,
	emails nvarchar(255) NOT NULL,
	hotel_id int NOT NULL);");
            }
        }

        /// <summary>
        /// Filters rows into a new table with the same columns: Copy keeps the schema, Clear
        /// empties it, and ImportRow adds each row that func accepts. The source table is left
        /// unchanged.
        /// </summary>
        public static DataTable Where(this DataTable dt, Func<DataRow, bool> func)
        {
            var d = dt.Copy();
            d.Clear();
            foreach(DataRow r in dt.Rows)
                if(func(r))
                    d.ImportRow(r);
            return d;
        }
    }
}
