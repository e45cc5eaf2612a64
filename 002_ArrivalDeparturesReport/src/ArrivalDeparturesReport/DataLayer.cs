/*
 * Builds the FastReport report for a date range and hotel. Generate first caches prop_columns in
 * the static tabCol, which Columny searches, so Columny works only after Generate has run.
 * Generate resolves the ArrivalTime and HousekeepingRemarks column names and loads a .frx layout.
 * It then registers GetData's table as "Data" together with the two date parameters. For each
 * fetched row, GetData looks for the next row with the same Symbol to build one output line.
 */
using System;
using System.Linq;
using TorsaLin;
using CKWSQL;
using FastReport;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace ArrivalDeparturesReport
{
    public class DataLayer
    {
        static DataTable tabCol;
        public static Report Generate(CAbstractDataBase context, DateTime dtFrom, DateTime dtTo, int hotel_id, string langPath)
        {
            tabCol = context.ExecuteDataTable2("SELECT * FROM prop_columns");

            string arrival = "";
            string remarks = "";
            // Both columns must resolve; if either is missing, both names stay empty and GetData
            // leaves them out. Each name is "col_" plus the first field of its prop_columns row.
            if (Columny("ArrivalTime") != null && Columny("HousekeepingRemarks") != null)
            {
                arrival = "col_" + Columny("ArrivalTime")[0];
                remarks = "col_" + Columny("HousekeepingRemarks")[0];
            }

            Report rep = new FastReport.Report();
            // The langPath layout is tried first, then reports\CleaningReport2.frx; if neither
            // exists, a message shows the path and the report continues with no layout loaded.
            if (File.Exists(langPath + "CleaningReport2.frx"))
                rep.Load(langPath + "CleaningReport2.frx");
            else
                if (File.Exists(@"reports\CleaningReport2.frx"))
                    rep.Load(@"reports\CleaningReport2.frx");
                else
                    MessageBox.Show(langPath + "CleaningReport2.frx");

            DataTable dt = GetData(context, dtFrom, dtTo, hotel_id, arrival, remarks);
            rep.RegisterData(dt, "Data");
            rep.GetDataSource("Data").Enabled = true;
            rep.SetParameterValue("Date from", dtFrom);
            rep.SetParameterValue("Date to", dtTo);
            return rep;
        }

        private static DataTable GetData(CAbstractDataBase context, DateTime dtFrom, DateTime dtTo, int hotel_id, string colArrivat, string colRemarks)
        {
            bool czyKolumna  = true;
            // An empty name switches to the query without the two extra columns, so time and
            // remark stay empty for every row.
            if (colArrivat == "" || colRemarks == "")
                czyKolumna = false;
            DataTable dt = new DataTable();
            string sql = "";
            if (czyKolumna)
                sql = string.Format(@"SELECT RezerwacjaID, DataOd, DataDo, Symbol, Osob+Dzieci1+Dzieci2+Dzieci3 as NumberOfPeople, {0}, {1} FROM 
Rezerwacje JOIN Pokoje ON Rezerwacje.PokojID=Pokoje.PokojID
WHERE DataOd<=@DateTo AND DataDo>=@DateFrom AND Pokoje.hotel_id=@hotel_id
ORDER BY DataOd", colArrivat, colRemarks);
            else
                sql = @"SELECT RezerwacjaID, DataOd, DataDo, Symbol, Osob+Dzieci1+Dzieci2+Dzieci3 as NumberOfPeople FROM 
Rezerwacje JOIN Pokoje ON Rezerwacje.PokojID=Pokoje.PokojID
WHERE DataOd<=@DateTo AND DataDo>=@DateFrom AND Pokoje.hotel_id=@hotel_id
ORDER BY DataOd";

            Command cmd = new Command(sql);
            // The lower bound moves back one day so that rows whose DataDo is the day before
            // dtFrom are still fetched; their HousekeepingDate (DataDo + 1) then falls on dtFrom.
            // For example, dtFrom day 10 gives @DateFrom day 9.
            cmd.AddParameter("@DateFrom", SqlDbType.DateTime, dtFrom.Date.AddDays(-1));
            cmd.AddParameter("@DateTo", SqlDbType.DateTime, dtTo.Date);
            cmd.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            dt = context.ExecuteDataTable2(cmd);

            DataTable dtRez = new DataTable();
            dtRez.Columns.Add("HousekeepingDate", typeof(DateTime));
            dtRez.Columns.Add("RoomCode");
            dtRez.Columns.Add("ArrivaleDate", typeof(DateTime));
            dtRez.Columns.Add("NumberOfPeople", typeof(int));
            dtRez.Columns.Add("Nigths", typeof(int));
            dtRez.Columns.Add("ArrivalTime");
            dtRez.Columns.Add("HousekeepingRemarks");

            foreach (DataRow dr in dt.Rows)
            {
                int people = 0;
                DateTime? date = null;
                int? noc = null;
                string time = "";
                string remark = "";
                // Candidates are other fetched rows with the same Symbol and a DataOd on or after
                // this row's DataDo; quotes in Symbol are doubled for the filter. Rows outside the
                // fetched range are never seen.
                DataRow[] rows = dt.Select(string.Format("RezerwacjaID <> {2} AND Symbol = '{0}' AND DataOd>='{1}'", dr["Symbol"].ToString().Replace("'", "''"), TorsaLin.Extensions.ToDateTimeOrNow(dr["DataDo"]), TorsaLin.Extensions.ToInt(dr["RezerwacjaID"])));
                if (rows.Count() > 0)
                {
                    // The earliest DataOd among the candidates wins; on a tie, the first in query
                    // order is taken.
                    DataRow drNext = rows.Where(rq => TorsaLin.Extensions.ToDateTimeOrNow(rq["DataOd"]) == rows.Select(row => TorsaLin.Extensions.ToDateTimeOrNow(row["DataOd"])).Min()).First();
                    people = TorsaLin.Extensions.ToInt(drNext["NumberOfPeople"]);
                    date = TorsaLin.Extensions.ToDateTimeOrNow(drNext["DataOd"]);
                    // Nights include the DataDo day: DataOd day 12 and DataDo day 14 give (15 -
                    // 12) = 3.
                    noc = (TorsaLin.Extensions.ToDateTimeOrNow(drNext["DataDo"]).AddDays(1) - date.Value).Days;
                    if (czyKolumna)
                    {
                        time = drNext[colArrivat].ToString();
                        remark = drNext[colRemarks].ToString();
                    }
                }

                // Every fetched row yields one output row; with no next row, ArrivaleDate and
                // Nigths are null, people is 0 and the texts are empty.
                dtRez.Rows.Add(new object[] { TorsaLin.Extensions.ToDateTimeOrNow(dr["DataDo"]).AddDays(1), dr["Symbol"], date, people, noc, time, remark });
            }

            return dtRez;
        }
        /// <summary>
        /// Returns the tabCol row with tabela 1 and this nazwa, or null when there are zero or
        /// several matches.
        /// </summary>
        public static DataRow Columny(string nazwa)
        {
            DataRow[] wiersz = tabCol.Select(string.Format("tabela = {0} AND nazwa = '{1}'", 1, nazwa));
            if (wiersz.Length == 1)
                return wiersz[0];
            else
                return null;
        }
    }
}
