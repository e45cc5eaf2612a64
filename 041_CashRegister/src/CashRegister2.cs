/*
 * Builds a cash register report for a date range. The report class hands its parameters to the
 * static CashRegister2 class, whose getData queries sales documents and cash documents through
 * DataBase.Basic, merges them day by day into one table, and computes an opening and a closing
 * balance. Report then loads a FastReport layout, binds that table and the balances, and returns
 * the report; Show puts a settings dialog in front and a viewer after. getData keeps its results
 * in static fields, so DataBase.Basic must be set and getData must run before those fields are
 * read, which Report does itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FastReport.Data;
using FastReport.Dialog;
using FastReport.Barcode;
using FastReport.Table;
using FastReport;
using CKWSQL;
using System.IO;
using System.Windows.Forms;
using System.Data;

namespace CashRegister
{
    /// <summary>
    /// Report entry for the host: identity and display properties, plus two Generate paths, one
    /// interactive and one that returns a built report.
    /// </summary>
    public class CashRegister2Report : TorsaLin.IReport
    {
        private int position = 6;
        private string name = "CashRegister2";
        /// <summary>
        /// text and parent are looked up in the resources each time an instance is created; a
        /// missing key gives null.
        /// </summary>
        private string text = T("CashRegister2");
        private string parent = T("CashReports");
        private List<KeyValuePair<string, object>> parameters;

        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public int Type
        {
            get
            {
                return 1;
            }
        }

        public string GUID
        {
            get
            {
                // Reads the GuidAttribute of this assembly; the assembly must carry one, since
                // element 0 of the attribute array is taken.
                return ((System.Runtime.InteropServices.GuidAttribute)typeof(CashRegister2Report).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString();
            }
        }

        public TorsaLin.GenerateTimeType GenerateTime { get; set; }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public string Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public List<KeyValuePair<string, object>> Parameters
        {
            get
            {
                return this.parameters;
            }
            set
            {
                this.parameters = value;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                return CashRegister2Report.Timg("img");
            }
        }

        public List<System.Drawing.Image> ParentImage
        {
            get
            {
                List<System.Drawing.Image> list = new List<System.Drawing.Image>();
                list.Add((System.Drawing.Image)CashRegister2Report.Timg("imgCash"));
                return list;
            }
        }

        /// <summary>
        /// Interactive path: takes hotel_id and langPath from Parameters, falling back to 1 and an
        /// empty path when a key is absent, then opens the dialog-driven Show.
        /// </summary>
        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            string langPath = "";

            // Only the first matching key counts, and its value must be a boxed int, since the
            // unboxing cast throws otherwise.
            IEnumerable<int> hotelID = from p in this.parameters where p.Key == "hotel_id" select (int)p.Value;
            if (hotelID.Count() > 0)
            {
                hotel_id = hotelID.First();
            }

            IEnumerable<string> langPathV = from p in this.parameters where p.Key == "langPath" select p.Value.ToString();
            if (langPathV.Count() > 0)
            {
                langPath = langPathV.First();
            }

            CashRegister2.Show(context, hotel_id, langPath);
        }

        /// <summary>
        /// Non-interactive path: reads langPath and user_id from the passed list rather than from
        /// Parameters; a user_id of 0 means getData applies no user filter.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string langPath = "";
            int userID = 0;
            IEnumerable<string> langPathV = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (langPathV.Count() > 0)
            {
                langPath = langPathV.First();
            }

            IEnumerable<int> userIDV = from p in parameters where p.Key == "user_id" select (int)p.Value;
            if (userIDV.Count() > 0)
            {
                userID = userIDV.First();
            }
            return CashRegister2.Report(context, hotel_id, langPath, from, to, userID);           
        }

        /// <summary>
        /// Appends each name after a "|" separator, so a parent of "A" with SetParents("B", "C")
        /// becomes "A|B|C"; repeated calls keep appending.
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string parent in parents)
            {
                this.parent += "|" + parent;
            }
        }


        private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("CashRegister.CashRegister2Report", typeof(CashRegister2Report).Assembly);

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        public static System.Drawing.Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
        }

    }

    /// <summary>
    /// Holds the results of the last getData call in static fields, so Report and getData share
    /// state and each call replaces the previous results.
    /// </summary>
    public static class CashRegister2
    {
        static System.Data.DataTable tab_1;
        /// <summary>
        /// Opening balance: the newest stored dks_saldo before the range start, or 0 when there is
        /// none.
        /// </summary>
        private static decimal saldo = 0;
        /// <summary>
        /// Closing balance: saldo plus inflows minus outflows over the range; with saldo 500,
        /// inflows 200 and outflows 30 it is 670.
        /// </summary>
        private static decimal bilans = 0;

        public static FastReport.Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int userID)
        {
            // getData reads through DataBase.Basic, so the connection is set before it runs.
            DataBase.Basic = db;
            getData(dtStr, dtEnd, userID);

            FastReport.Report report1 = new FastReport.Report();
            // path is used as a plain prefix, so it needs its own trailing separator; if neither
            // file exists, the report is returned without a loaded layout.
            if (File.Exists(path + "CashRegister2.frx"))
                report1.Load(path + "CashRegister2.frx");
            else if (File.Exists("reports\\CashRegister2.frx"))
                report1.Load("reports\\CashRegister2.frx");

            // The table is registered under the name CashRegister and enabled so the layout can
            // read from it.
            report1.RegisterData(tab_1, "CashRegister");
            report1.GetDataSource("CashRegister").Enabled = true;

            report1.SetParameterValue("DateNow", System.DateTime.Now.ToString());
            report1.SetParameterValue("DateStart", dtStr);
            report1.SetParameterValue("DateEnd", dtEnd);
            report1.SetParameterValue("Balance", bilans);
            report1.SetParameterValue("Saldo", saldo);

            return report1;
        }

        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaForm Us = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, true, true, false);
            if (Us.ShowDialog() == DialogResult.OK)
            {
                DateTime dtStr = Us.dtStart.Date;
                // The end date is moved one day forward because the queries use a strict "<"
                // bound; choosing the 1st to the 3rd gives the range from the 1st at midnight up
                // to, but not including, the 4th.
                DateTime dtEnd = Us.dtEnd.Date.AddDays(1);
                int userID = Us.userID;

                CashRegister2Viewer viewer = new CashRegister2Viewer(Report(db, hotel_id, path, dtStr, dtEnd, userID));
                viewer.ShowDialog();
            }
        }

        /// <summary>
        /// Fills tab_1, saldo and bilans for the half-open range [dtStr, dtEnd); a userID of 0
        /// applies no user filter.
        /// </summary>
        public static void getData(DateTime dtStr, DateTime dtEnd, int userID)
        {
            System.Data.DataTable dane = new System.Data.DataTable();
            System.Data.DataTable dane2 = new System.Data.DataTable();
            System.Data.DataTable tab = new System.Data.DataTable();
            // Columns start with Polish names and are renamed at the end of the method.
            tab.Columns.Add("Lp");
            tab.Columns.Add("Typ");
            tab.Columns.Add("Data");
            tab.Columns.Add("Numer");
            tab.Columns.Add("Tytułem");
            tab.Columns.Add("Przychody", System.Type.GetType("System.Decimal"));
            tab.Columns.Add("Rozchody", System.Type.GetType("System.Decimal"));
            tab.Columns.Add("Kontrahent");

            //zestawienie dokumentów 
            String qqq = @"
SELECT d1.*, d2.dok_id AS dok_id2
FROM            dok_dokument AS d1 LEFT OUTER JOIN
                         dok_dokument AS d2 ON d2.dok_dodok_id = d1.dok_id
WHERE (d1.dok_datasprz >= @DataS) AND (d1.dok_datasprz < @DataE) AND (d1.dok_active = 1) AND (d1.dok_typ < 100)
";
            // The user clause is appended only for a nonzero userID, but @UserID is bound in every
            // case.
            if(userID!=0) { qqq+=" AND d1.dok_user_id = @UserID"; }
            Command _com = new Command(qqq);
            _com.AddParameter("@DataS", SqlDbType.DateTime, dtStr);
            _com.AddParameter("@DataE", SqlDbType.DateTime, dtEnd);
            _com.AddParameter("@UserID", SqlDbType.Int, userID);
            // The self-join links each document to any document whose dok_dodok_id points at it; a
            // linked document gets a non-null dok_id2 and is skipped in the day loop, so only rows
            // with a null dok_id2 count, and there is one such row per unlinked document.
            dane = DataBase.Basic.ExecuteDataTable2(_com);

            //zestawienie wpływów/wypłat w KP i KW
            qqq = @"SELECT        dok_kasowe.*, Klienci.Nazwisko
FROM            dok_kasowe LEFT OUTER JOIN
                         Klienci ON dok_kasowe.dks_klient_id = Klienci.KlientID
WHERE        (dok_kasowe.dks_dataplat >= @DataS) AND (dok_kasowe.dks_dataplat < @DataE) AND dks_dodok_id IS NULL";
            if (userID != 0) { qqq += " AND dks_user_id = @UserID"; }
            _com = new Command(qqq);
            _com.AddParameter("@DataS", SqlDbType.DateTime, dtStr);
            _com.AddParameter("@DataE", SqlDbType.DateTime, dtEnd);
            _com.AddParameter("@UserID", SqlDbType.Int, userID);
            // Cash documents in the range that are not tied to another document through
            // dks_dodok_id, with the client surname joined from Klienci; only dks_typ 1 and 2 are
            // used below.
            dane2 = DataBase.Basic.ExecuteDataTable2(_com);


            //saldo początkowe
            saldo = 0;

            string q;
            // The two forms differ only in how they limit rows: LIMIT 1 for CMySQL and TOP(1)
            // otherwise; both take the newest row with dks_typ below 3 dated before dtStr.
            if (DataBase.Basic is CMySQL)
                q = @"SELECT dok_kasowe.dks_saldo FROM dok_kasowe WHERE (dok_kasowe.dks_dataplat < @DataS AND dks_typ < 3)" + (userID != 0 ? " AND dks_user_id = @UserID" : "") + " ORDER BY dks_dataplat DESC  LIMIT 1";
            else
                q = @"SELECT TOP(1) dok_kasowe.dks_saldo FROM dok_kasowe WHERE (dok_kasowe.dks_dataplat < @DataS AND dks_typ < 3)" + (userID != 0 ? " AND dks_user_id = @UserID" : "") + " ORDER BY dks_dataplat DESC";

            _com = new Command(q);
            _com.AddParameter("@DataS", SqlDbType.DateTime, dtStr);
            _com.AddParameter("@DataE", SqlDbType.DateTime, dtEnd);
            _com.AddParameter("@UserID", SqlDbType.Int, userID);
            object odpo = DataBase.Basic.ExecuteScalar(_com);

            // With no earlier row, saldo stays 0; a value that is present must be a boxed decimal
            // for the cast to work.
            if (odpo != null && odpo != DBNull.Value && odpo.ToString() != "")
                saldo = (decimal)odpo;

            // Days to visit: TotalDays rounded by F0, plus one. For the 1st to the 4th at midnight
            // that gives 3 + 1 = 4 passes, and the last pass, the 4th, finds no rows because both
            // queries stop before dtEnd.
            Double ilDni = (dtEnd - dtStr).TotalDays;
            int ileDni = int.Parse(ilDni.ToString("F0"));

            decimal inflo_tot;
            decimal outflo_tot;
            inflo_tot = 0;
            outflo_tot = 0;

            ileDni++;

            // Running row number, shared by takings rows and cash rows across all days.
            int xxx = 1;

            for (int i = 0; i < ileDni; i++)
            {
                DateTime dt = dtStr.AddDays(i);
                // Reduces dt to midnight by a round trip through the short date string.
                dt = DateTime.Parse(dt.ToShortDateString());
                decimal ile = 0;
                foreach (DataRow row in dane.Rows)
                {
                    //pomin dokumenty dodatkowe
                    if (row["dok_id2"] == System.DBNull.Value)
                    {
                        //dokumenty z dania
                        if ((DateTime)row["dok_datasprz"] == dt)
                        {
                            // Reached only when dok_datasprz equals the midnight value dt exactly,
                            // so a document date that carries a time of day does not match.
                            int pl1 = 0;
                            int pl2 = 0;

                            object o_p1 = row["dok_platnosc1_id"];
                            if (o_p1 != DBNull.Value)
                            {
                                pl1 = int.Parse(o_p1.ToString());
                            }

                            object o_p2 = row["dok_platnosc2_id"];
                            if (o_p2 != DBNull.Value)
                            {
                                pl2 = int.Parse(o_p2.ToString());
                            }

                            // Only payment id 1 adds its gross amount: with platnosc1 at 1 for 100
                            // and platnosc2 at 3 for 50, the day gains 100.
                            if (pl1 == 1) { ile += (decimal)row["dok_wbrutto1"]; }
                            if (pl2 == 1) { ile += (decimal)row["dok_wbrutto2"]; }
                        }
                    }
                    //koniec dokumenty z dania
                }

                //dodaj informacje o dniowym utargu w kasie
                if (ile > 0)
                {
                    // One summary KP row per day with positive takings; it has no number and no
                    // contractor.
                    DataRow row = tab.NewRow();
                    row["Lp"] = xxx;
                    row["Typ"] = "KP";
                    row["Data"] = dt.ToShortDateString();
                    row["Numer"] = "";
                    row["Tytułem"] = T("utarg");
                    row["Przychody"] = ile;
                    row["Rozchody"] = 0;
                    row["Kontrahent"] = "";
                    tab.Rows.Add(row);
                    inflo_tot += ile;
                    xxx++;
                }

                //teraz dodaj zapisy z rejestrów
                foreach (DataRow row in dane2.Rows)
                {
                    // Cash dates are cut to midnight, so any time of day on that date matches dt.
                    DateTime d1 = (DateTime)row["dks_dataplat"];
                    d1 = DateTime.Parse(d1.ToShortDateString());
                    // Types other than 1 and 2 add no row.
                    int typ_z_bazy = int.Parse(row["dks_typ"].ToString());

                    if (d1 == dt)
                    {
                        if (typ_z_bazy == 1) //KP
                        {
                            decimal _ile = (decimal)row["dks_kwota"];
                            DataRow nrow = tab.NewRow();
                            nrow["Lp"] = xxx;
                            nrow["Data"] = dt.ToShortDateString();
                            nrow["Tytułem"] = row["dks_tytul"];
                            nrow["Numer"] = row["dks_nr"];
                            nrow["Typ"] = "KP";
                            // The amount goes into the decimal column as an F2 string.
                            nrow["Przychody"] = _ile.ToString("F2");
                            inflo_tot += _ile;
                            nrow["Rozchody"] = 0;
                            string k = row["dks_klient_id"].ToString();
                            if (k != null && k != "")
                            {
                                int klientID = int.Parse(k);
                            }
                            nrow["Kontrahent"] = row["Nazwisko"];
                            tab.Rows.Add(nrow);
                            xxx++;
                        }

                        if (typ_z_bazy == 2) //KW
                        {
                            decimal _ile = (decimal)row["dks_kwota"];
                            // The stored amount is negated before use, so a stored -30 shows as an
                            // outflow of 30 and adds 30 to outflo_tot.
                            _ile = _ile * -1;
                            DataRow nrow = tab.NewRow();
                            nrow["Lp"] = xxx;
                            nrow["Data"] = dt.ToShortDateString();
                            nrow["Tytułem"] = row["dks_tytul"];
                            nrow["Numer"] = row["dks_nr"];
                            nrow["Typ"] = "KW";
                            nrow["Rozchody"] = _ile.ToString("F2");
                            outflo_tot += _ile;
                            nrow["Przychody"] = 0;
                            string k = row["dks_klient_id"].ToString();
                            if (k != null && k != "")
                            {
                                int klientID = int.Parse(k);
                            }
                            nrow["Kontrahent"] = row["Nazwisko"];
                            tab.Rows.Add(nrow);
                            xxx++;
                        }
                    }
                }
            }

            //bilans do zmiennej
            bilans = saldo + (inflo_tot - outflo_tot);

            //zmiana polskich nazw na angielskie
            tab.Columns["Lp"].ColumnName = "Nr";
            // Renaming keeps the rows and changes only the names the report sees: Nr, Type, Date,
            // ByWayOf, Number, Inflows, Outflows and Name.
            tab.Columns["Typ"].ColumnName = "Type";
            tab.Columns["Data"].ColumnName = "Date";
            tab.Columns["Tytułem"].ColumnName = "ByWayOf";
            tab.Columns["Numer"].ColumnName = "Number";
            tab.Columns["Przychody"].ColumnName = "Inflows";
            tab.Columns["Rozchody"].ColumnName = "Outflows";
            tab.Columns["Kontrahent"].ColumnName = "Name";

            // The table is published only once it is complete.
            tab_1 = tab;
        }


        /// <summary>
        /// Uses the same resource base as the report class, so T returns the same strings here,
        /// such as the takings title used above.
        /// </summary>
        private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("CashRegister.CashRegister2Report", typeof(CashRegister2Report).Assembly);

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
    }
}
