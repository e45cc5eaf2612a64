/*
 * Produces a cash report over the cash documents of one hotel. CashRegister1Report is the IReport
 * entry point: it reads hotel_id, langPath and user_id from a key/value parameter list and hands
 * them to the static CashRegister1. Show asks for a date range and a user in a settings dialog,
 * then calls Report. Report fills four static tables through getData, loads an .frx template and
 * registers the tables as the KP, KW, BP and BW data sources. Raport1 builds and runs one SQL
 * query per DokKasTyp value through DataBase.Basic, which Report and Show set before any query
 * runs.
 */
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using TorsaLin;
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace CashRegister
{
    public class CashRegister1Report : IReport
    {
        /// <summary>
        ///     Raport kasowy Kasy Przwijającej
        /// </summary>
        private int position = 6;

        /// <summary>
        /// T and Timg both read from this manager, and parent and text are initialised through T,
        /// so those fields are null when the resource set lacks the CashReports or CashRegister1
        /// keys.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("CashRegister.CashRegister1Report",
            typeof (CashRegister1Report).Assembly);

        private string name = "CashRegister1";
        private string parent = T("CashReports");
        private List<KeyValuePair<string, object>> parameters;
        private string text = T("CashRegister1");

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Type
        {
            get { return 1; }
        }

        public string GUID
        {
            // The GUID is read from the assembly-level GuidAttribute, so it identifies the
            // assembly rather than this class.
            get { return (typeof (CashRegister1Report).Assembly.GetCustomAttributes(typeof (System.Runtime.InteropServices.GuidAttribute), true)[0] as System.Runtime.InteropServices.GuidAttribute).Value + ""; }
        }

        public GenerateTimeType GenerateTime { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public List<KeyValuePair<string, object>> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public Image Image
        {
            get { return Timg("img"); }
        }

        public List<Image> ParentImage
        {
            get
            {
                var ret = new List<Image>();
                ret.Add(Timg("imgCash") as Image);
                return ret;
            }
        }

        public void Generate(CAbstractDataBase context)
        {
            //poszukaj hotelu
            int hotel_id = 1;
            string langPath = "";
            // Only the first hotel_id entry is used, and its value must be a boxed int because it
            // is cast directly. Without an entry the report falls back to hotel 1.
            var hotels = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
            if (hotels.Count() > 0)
                hotel_id = hotels.First();
            // langPath is prepended directly to the template file name, so it needs its own
            // trailing separator: a value of reports\pl\ looks for reports\pl\CashRegister1.frx.
            var langPaths = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (langPaths.Count() > 0)
                langPath = langPaths.First();

            //generuj
            CashRegister1.Show(context, hotel_id, langPath);
        }

        /// <summary>
        /// This is the non-interactive variant: the range and the hotel come in as arguments, and
        /// the report is returned without being shown. The parameters argument hides the field of
        /// the same name.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string langPath = "";
            int user_id = 0;

            var langPaths = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (langPaths.Count() > 0)
                langPath = langPaths.First();
            // A missing user_id leaves 0, which Raport1 treats as "all users".
            var users = parameters.Where(p => p.Key == "user_id").Select(p => (int)p.Value);
            if (users.Count() > 0)
                user_id = users.First();
            return CashRegister1.Report(context, hotel_id, langPath, from, to, user_id);
        }

        public void SetParents(params string[] parents)
        {
            // Each call appends after a pipe, so a parent of X with A and B becomes X|A|B.
            // Repeated calls keep appending.
            foreach (var p in parents)
            {
                parent = parent + "|" + p;
            }
        }

        /// <summary>
        ///     zwraca wybrane tlumaczenie
        /// </summary>
        /// <param name="nazwa">nazwa</param>
        /// <returns>Tlumaczenie</returns>
        public static string T(string nazwa)
        {
            // Returns null when the key is absent from the resource set.
            return LocRm.GetString(nazwa);
        }

        /// <summary>
        ///     zwraca wybrany bitmap z tlumaczonego zasobu
        /// </summary>
        /// <param name="nazwa">nazwa</param>
        /// <returns>Bitmapa</returns>

        public static Bitmap Timg(string nazwa)
        {
            // The as cast yields null if the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }

    public static class CashRegister1
    {
        /// <summary>
        /// These tables are filled by getData and read by Report, so getData must run before they
        /// are registered.
        /// </summary>
        private static DataTable tabKP = null;
        private static DataTable tabKW = null;
        private static DataTable tabBP = null;
        private static DataTable tabBW = null;

        private static decimal saldo;
        private static decimal bilans;

        private static readonly ResourceManager LocRm = new ResourceManager("CashRegister.CashRegister1Report",
            typeof (CashRegister1Report).Assembly);

        public static FastReport.Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int userID)
        {
            // Raport1 queries through DataBase.Basic, so it is assigned before getData runs.
            DataBase.Basic = db;
            getData(dtStr, dtEnd, userID, hotel_id);
            FastReport.Report report = new FastReport.Report();

            // The template is looked up under the language path first, then in a reports folder
            // relative to the working directory. If neither file exists, the data is registered on
            // a report with no template loaded.
            if (System.IO.File.Exists(path + "CashRegister1.frx"))
            {
                report.Load(path + "CashRegister1.frx");
            }
            else if (System.IO.File.Exists("reports\\CashRegister1.frx"))
            {
                report.Load("reports\\CashRegister1.frx");
            }
            report.RegisterData(CashRegister1.tabKP, "KP");
            report.GetDataSource("KP").Enabled = true;

            report.RegisterData(CashRegister1.tabKW, "KW");
            report.GetDataSource("KW").Enabled = true;

            report.RegisterData(CashRegister1.tabBP, "BP");
            report.GetDataSource("BP").Enabled = true;

            report.RegisterData(CashRegister1.tabBW, "BW");
            report.GetDataSource("BW").Enabled = true;

            report.SetParameterValue("DateNow", DateTime.Now.ToString());
            report.SetParameterValue("DateStart", dtStr);
            report.SetParameterValue("DateEnd", dtEnd);

            return report;
        }

        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {

            DataBase.Basic = db;

            IxvaTo.mod_statystyki.UstawieniaForm ustawieniaForm = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, true, true, true, false);
            if (ustawieniaForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Both dates are cut to midnight here, which makes Raport1 push the end to the
                // following midnight so that the end day is included.
                DateTime dtStr = ustawieniaForm.dtStart.Date;
                DateTime dtEnd = ustawieniaForm.dtEnd.Date;
                int userID = ustawieniaForm.userID;
                new CashRegister1Viewer(Report(db, hotel_id, path, dtStr, dtEnd, userID)).ShowDialog();
            }
        }

        public static void getData(DateTime dtStr, DateTime dtEnd, int userID, int HotelID)
        {
            // Runs one query per document type, each with the same range, user and hotel filters.
            tabKP = Raport1(dtStr, dtEnd, userID, DokKasTyp.KP, HotelID);
            tabKW = Raport1(dtStr, dtEnd, userID, DokKasTyp.KW, HotelID);

            tabBP = Raport1(dtStr, dtEnd, userID, DokKasTyp.BP, HotelID);
            tabBW = Raport1(dtStr, dtEnd, userID, DokKasTyp.BW, HotelID);
        }

        public static DataTable Raport1(DateTime DataS, DateTime DataK, int user_id, DokKasTyp dokKasTyp, int HotelID)
        {
            string zapytanie =
                @"
SELECT        dok_kasowe.dks_dataplat AS Data, dok_kasowe.dks_nrpelny AS Numer, Users.Name AS UserName, 
              dok_kasowe.dks_tytul AS Tytul, dok_kasowe.dks_kwota AS Kwota, dok_kasowe.dks_saldo AS Saldo, 
                         Klienci.Nazwisko
FROM            dok_kasowe LEFT OUTER JOIN
                         Users ON Users.UserID = dok_kasowe.dks_user_id LEFT OUTER JOIN
                         Klienci ON dok_kasowe.dks_klient_id = Klienci.KlientID
WHERE    dks_hotel_id = @dks_hotel_id AND  (dks_dataplat >= @DataS) AND (dks_dataplat < @DataK) AND dks_typ = @dks_typ";
            // A user_id of 0 adds no user condition. The parameter is still added below, but the
            // SQL does not reference it.
            if (user_id != 0)
            {
                zapytanie += " AND dks_user_id = @dks_user_id";
            }
            // Grouping by every selected column merges rows that match in all of them. Results are
            // ordered by payment date.
            zapytanie +=
                @"
GROUP BY dks_dataplat, dks_nrpelny, Users.Name, dks_tytul, dks_kwota, dks_saldo, Klienci.Nazwisko
ORDER BY dks_dataplat 
";
            Command cmd = new Command(zapytanie);

            cmd.AddParameter("@DataS", SqlDbType.DateTime, DataS);
            // The query uses a strict < against DataK. An end at exactly midnight of day 10
            // becomes midnight of day 11, so all of day 10 is included. An end of 14:30 stays as
            // it is, so the range stops at that time.
            if (DataK.Hour == 0 && DataK.Minute == 0)
                cmd.AddParameter("@DataK", SqlDbType.DateTime, DataK.AddDays(1));
            else
                cmd.AddParameter("@DataK", SqlDbType.DateTime, DataK);
            cmd.AddParameter("@dks_user_id", SqlDbType.Int, user_id);
            cmd.AddParameter("@dks_typ", SqlDbType.Int, (int)dokKasTyp);
            cmd.AddParameter("@dks_hotel_id", SqlDbType.TinyInt, HotelID);
            DataTable tab = DataBase.Basic.ExecuteDataTable2(cmd);
            // Renames the Polish aliases so each data source exposes Date, ByWayOf, Document,
            // Amount, Name and Balance. UserName keeps its alias.
            tab.Columns["Data"].ColumnName = "Date";
            tab.Columns["Tytul"].ColumnName = "ByWayOf";
            tab.Columns["Numer"].ColumnName = "Document";
            tab.Columns["Kwota"].ColumnName = "Amount";
            tab.Columns["Nazwisko"].ColumnName = "Name";
            tab.Columns["Saldo"].ColumnName = "Balance";
            return tab;
        }
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
    }

    /// <summary>
    /// The int value is what Raport1 compares with dks_typ. getData queries only KP, KW, BP and BW.
    /// </summary>
    public enum DokKasTyp
    {
        KP = 1,
        KW = 2,
        BP = 3,
        BW = 4,
        KPBP = 100
    }
}
