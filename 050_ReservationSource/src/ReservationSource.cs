/*
 * Builds a FastReport report that summarises reservations and issued documents by reservation
 * source for one hotel and date range. The host calls ReservationSourceReport.Generate, which
 * reads parameters and either opens a date dialog through Show or goes straight to Report. Report
 * stores the connection in the shared DataBase.Basic and runs getData, which fills the static
 * tables tab_1, tab_2 and tab_3. Report then registers those tables as the report's data sources.
 * getData must therefore finish before RegisterData reads the tables, and each run replaces the
 * previous results.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System;
using CKWSQL;
using TorsaLin;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using FastReport;
using FastReport.Data;
using FastReport.Utils;
using FastReport.Preview;
using FastReport.Design;
using FastReport.Dialog;
using FastReport.Bars;
using FastReport.Table;
using FastReport.Barcode;
using FastReport.Matrix;
using FastReport.DevComponents;
using FastReport.DevComponents.DotNetBar;
using IxvaTo.mod_statystyki;

namespace ReservationSource
{
    public static class ReservationSource
    {
        /// <summary>
        /// Shared between getData, which writes them, and Report, which registers them.
        /// Reservations by source, grouped reservations by source, and document totals by source.
        /// </summary>
        private static DataTable tab_1, tab_2, tab_3;

        public static Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd)
        {
            // getData queries through DataBase.Basic, so the connection must be stored before it
            // runs.
            DataBase.Basic = db;
            FastReport.Report report = new FastReport.Report();
            getData(dtStr, dtEnd, hotel_id);

            // The template is looked up under the given path prefix first and then in a reports
            // folder relative to the working directory. If neither exists, the report stays empty
            // but still gets the data sources and parameters.
            if (System.IO.File.Exists(path + "ReservationSource.frx"))
            {
                report.Load(path + "ReservationSource.frx");
            }
            else if (System.IO.File.Exists("reports\\ReservationSource.frx"))
            {
                report.Load("reports\\ReservationSource.frx");
            }
            // These source names and the "Date from"/"Date to" parameter names must match those
            // used inside the .frx template.
            report.RegisterData(tab_1, "Reservations");
            report.GetDataSource("Reservations").Enabled = true;

            report.RegisterData(tab_2, "GroupReservations");
            report.GetDataSource("GroupReservations").Enabled = true;

            report.RegisterData(tab_3, "Documents");
            report.GetDataSource("Documents").Enabled = true;

            report.SetParameterValue("Date from", dtStr);
            report.SetParameterValue("Date to", dtEnd);
            return report;
        }

        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            UstawieniaForm frm = new UstawieniaForm(DataBase.Basic, false, false, true, false);

             if (frm.ShowDialog() != DialogResult.OK) return;

             DateTime dtStr = frm.dtStart.Date;
             // Adding a day makes the end exclusive so the last chosen day is included. For
             // example, picking 1st–10th gives the range [1st, 11th).
             DateTime dtEnd = frm.dtEnd.AddDays(1);                      

            Report Raport = ReservationSource.Report(db, hotel_id, path, dtStr, dtEnd);
            var viewer = new ReservationSourceViewer(Raport);
            viewer.ShowDialog();
                       
        }


        /// <summary>
        /// Each result row is one reservation, ordered by source and group. Consecutive rows with
        /// the same rez_rsk_id are folded into one summary row per source, so the ORDER BY is what
        /// makes this aggregation work.
        /// </summary>
        public static void getData(DateTime dtStr, DateTime dtEnd, int HotelID)
        {
            var cmd = new Command(@"
SELECT        rez_skad.rsk_nazwa AS opis, Rezerwacje.rez_rsk_id, Rezerwacje.DataOd, Rezerwacje.DataDo, Rezerwacje.Osob + Rezerwacje.Dzieci1 + Rezerwacje.Dzieci2 + Rezerwacje.Dzieci3 AS osob, 
                        GrupyRezerwacje.GrupaID, Rezerwacje.Wplata + Rezerwacje.WplataZaliczka AS wplata
FROM            Rezerwacje INNER JOIN
                        Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID INNER JOIN
                        rez_skad ON Rezerwacje.rez_rsk_id = rez_skad.rsk_id LEFT OUTER JOIN
                        GrupyRezerwacje ON Rezerwacje.RezerwacjaID = GrupyRezerwacje.RezerwacjaID
WHERE        (Rezerwacje.status_id = 3 OR
                        Rezerwacje.status_id = 4) AND (Pokoje.hotel_id = @hotel_id) AND (Rezerwacje.DataOd < @DataDo) AND (Rezerwacje.DataDo >= @DataOd)
ORDER BY rez_skad.rsk_nazwa, Rezerwacje.rez_rsk_id, GrupyRezerwacje.GrupaID");

            // Stays overlapping the range are selected: they start before the end and end on or
            // after the start.
            cmd.AddParameter("@DataOd", SqlDbType.DateTime, dtStr.ToShortDateString());
            cmd.AddParameter("@DataDo", SqlDbType.DateTime, dtEnd.ToShortDateString());
            // The hotel filter uses the HotelID argument. The same
            // applies to the documents query below.
            cmd.AddParameter("@hotel_id", System.Data.SqlDbType.TinyInt, HotelID);

            DataTable tablica = DataBase.Basic.ExecuteDataTable2(cmd); // wykonanie zapytania

            DataTable _tab_1 = new DataTable("Rezerwacje");
            _tab_1.Columns.Add("opis", System.Type.GetType("System.String"));
            _tab_1.Columns.Add("liczba", System.Type.GetType("System.Int32"));
            _tab_1.Columns.Add("osob", System.Type.GetType("System.Int32"));
            _tab_1.Columns.Add("pokoi", System.Type.GetType("System.Int32"));
            _tab_1.Columns.Add("cena", System.Type.GetType("System.Decimal"));

            DataTable _tab_2 = new DataTable("Grupy");
            // Clone gives _tab_2 the same five columns as _tab_1, so both can be filled and
            // renamed the same way.
            _tab_2 = _tab_1.Clone();

            int id = 0;
            DataRow r = _tab_1.NewRow();
            DataRow r2 = _tab_2.NewRow();
            int gr_id = 0;

            foreach (DataRow w in tablica.Rows)
            {
                // Full stay length, counted inclusively, must be taken before clamping because it
                // is the divisor for prorating the payment.
                int nts = ((DateTime)w["DataDo"] - (DateTime)w["DataOd"]).Days + 1;                
                // The stay is clamped to the range. dtEnd is exclusive, so the last counted day is
                // dtEnd minus one.
                if ((DateTime)w["DataOd"] < dtStr) w["DataOd"] = dtStr;
                if ((DateTime)w["DataDo"] >= dtEnd) w["DataDo"] = dtEnd.AddDays(-1);
                // Example: a stay from the 1st to the 5th gives nts = 5. With a range starting on
                // the 3rd, nts_ok = 3, and a payment of 500 contributes 500*3/5 = 300 to Price.
                int nts_ok = ((DateTime)w["DataDo"] - (DateTime)w["DataOd"]).Days + 1;

                // A new source starts fresh accumulator rows for both tables. They are only added
                // to the tables after this first row has been counted.
                if (id != (int)w["rez_rsk_id"])
                {
                    r = _tab_1.NewRow();
                    r["opis"] = w["opis"].ToString();
                    r["liczba"] = 0;
                    r["osob"] = 0;
                    r["pokoi"] = 0;
                    r["cena"] = 0M;

                    r2 = _tab_2.NewRow();
                    r2["opis"] = w["opis"].ToString();
                    r2["liczba"] = 0;
                    r2["osob"] = 0;
                    r2["pokoi"] = 0;
                    r2["cena"] = 0M;
                }

                r["liczba"] = (int)r["liczba"] + 1;
                // PeopleNights is guests times counted days. Two guests over three days add 6.
                r["osob"] = (int)r["osob"] + Convert.ToInt32(w["osob"]) * nts_ok;
                r["pokoi"] = (int)r["pokoi"] + nts_ok;
                r["cena"] = (decimal)r["cena"] + (decimal)w["wplata"] * nts_ok / nts;

                // Only reservations belonging to a group contribute to the group table.
                if (w["GrupaID"] != DBNull.Value)
                {
                    // Count rises once per distinct group. This relies on rows of the same group
                    // arriving together, which the ORDER BY on GrupaID ensures.
                    if ((int)w["GrupaID"] != gr_id)
                    {
                        r2["liczba"] = (int)r2["liczba"] + 1;
                        gr_id = (int)w["GrupaID"];
                    }
                    r2["osob"] = (int)r2["osob"] + Convert.ToInt32(w["osob"]) * nts_ok;
                    r2["pokoi"] = (int)r2["pokoi"] + nts_ok;
                    r2["cena"] = (decimal)r2["cena"] + (decimal)w["wplata"] * nts_ok / nts;
                }

                // After being added, r and r2 stay in the tables, so later rows of the same source
                // keep updating the rows already there.
                if (id != (int)w["rez_rsk_id"])
                {
                    _tab_1.Rows.Add(r);
                    _tab_2.Rows.Add(r2);
                }

                id = (int)w["rez_rsk_id"];               
            }


            // Columns are renamed only after filling, to the English names the report template
            // uses.
            _tab_1.Columns["opis"].ColumnName = "Source";           
            _tab_1.Columns["liczba"].ColumnName = "Count";
            _tab_1.Columns["osob"].ColumnName = "PeopleNights";
            _tab_1.Columns["pokoi"].ColumnName = "RoomNights";
            _tab_1.Columns["cena"].ColumnName = "Price";

            _tab_2.Columns["opis"].ColumnName = "Source";
            _tab_2.Columns["liczba"].ColumnName = "Count";
            _tab_2.Columns["osob"].ColumnName = "PeopleNights";
            _tab_2.Columns["pokoi"].ColumnName = "RoomNights";
            _tab_2.Columns["cena"].ColumnName = "Price";
                       
            tab_1 = _tab_1;
            tab_2 = _tab_2;

            // Sums net and gross values per source for documents issued in the range. The
            // self-join with d2.dok_typ IS NULL keeps only documents that no other document points
            // to through dok_dodok_id. The dok_typ < 100 filter admits every DokumentTyp value.
            cmd = new Command(@"SELECT rez_skad.rsk_nazwa AS opis
                    , SUM(d1.dok_wnetto) AS wnetto
                    , SUM(d1.dok_wbrutto1 + d1.dok_wbrutto2) AS wbrutto
FROM            dok_dokument AS d1 LEFT OUTER JOIN                         
                        dok_dokument AS d2 ON d2.dok_dodok_id = d1.dok_id INNER JOIN
                        rez_skad ON d1.dok_rsk_id = rez_skad.rsk_id
WHERE        d1.dok_hotel_id = @dok_hotel_id AND (d1.dok_datawyst >= @DataS) AND (d1.dok_datawyst < @DataK) AND d1.dok_typ < 100 AND d2.dok_typ IS NULL
GROUP BY rez_skad.rsk_nazwa
ORDER BY rez_skad.rsk_nazwa

");

            // Here the dates are passed as DateTime values, so the issue date must fall in [dtStr,
            // dtEnd).
            cmd.AddParameter("@DataS", SqlDbType.DateTime, dtStr);
            cmd.AddParameter("@DataK", SqlDbType.DateTime, dtEnd);
            cmd.AddParameter("@dok_hotel_id", System.Data.SqlDbType.TinyInt, HotelID);
            DataTable tablica3 = DataBase.Basic.ExecuteDataTable2(cmd);

            tablica3.Columns["opis"].ColumnName = "Source";
            tablica3.Columns["wnetto"].ColumnName = "NetValue";
            tablica3.Columns["wbrutto"].ColumnName = "GrossValue";
            tab_3 = tablica3;
        }

        

        
    }

    /// <summary>
    /// Holds the connection shared by the static methods. Report and Show set it on every call.
    /// </summary>
    internal static class DataBase
    {
        private static CAbstractDataBase dataBase;
        public static CAbstractDataBase Basic { get { return dataBase; } set { dataBase = value; } }
    }

    /// <summary>
    /// Describes the report to the host and launches it. text and parent are resolved from the
    /// assembly's resources when an instance is created.
    /// </summary>
    public class ReservationSourceReport : IReport
    {
        int position = 6;
        string name = "ReservationSourceReport"; // I18N
        string text = T("ReservationSourceReport"); // I18N
        string parent = T("ReservationReports"); // I18N
        

        public int Position { get { return this.position; } set { this.position = value; } }
        public string Name { get { return this.name; } set { this.name = value; } }
        public int Type { get { return 1; } }
        /// <summary>
        /// Read from the assembly's GuidAttribute. The [0] index throws if the attribute is not
        /// present.
        /// </summary>
        public string GUID { get { return ((System.Runtime.InteropServices.GuidAttribute)typeof(ReservationSource).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString(); } }
        public GenerateTimeType GenerateTime { get; set; }
        public string Text { get { return this.text; } set { this.text = value; } }
        public string Parent { get { return this.parent; } set { this.parent = value; } }
        List<KeyValuePair<string, object>> parameters;
        public List<KeyValuePair<string, object>> Parameters { get { return this.parameters; } set { this.parameters = value; } }
        public Image Image { get { return (Image)Timg("img"); } }
        public List<Image> ParentImage
        {
            get
            {
                List<Image> parentimage = new List<Image>();
                parentimage.Add((Image)Timg("imgReservations"));
                return parentimage;
            }
        }  

        /// <summary>
        /// Instance field initialisers call T and Timg, which is fine because the static LocRm is
        /// initialised before any instance is constructed.
        /// </summary>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
        public static Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as Bitmap;
        }
        private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("ReservationSource.ReservationSourceReport", typeof(ReservationSourceReport).Assembly);

        /// <summary>
        /// hotel_id defaults to 1 and langPath to empty when the parameters lack them. Parameters
        /// must be set before the call, and the hotel_id value must be a boxed int for the cast to
        /// succeed.
        /// </summary>
        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            string langPath = "";
            var tmp_hotel_id = from p in this.parameters where p.Key == "hotel_id" select (int)p.Value;
            if (tmp_hotel_id.Count() > 0)
            {
                hotel_id = tmp_hotel_id.First();
            }

            var tmp_langPath = from p in this.parameters where p.Key == "langPath" select p.Value.ToString();
            if (tmp_langPath.Count() > 0)
            {
                langPath = tmp_langPath.First();
            }

            // langPath is passed on as the prefix of the template file path.
            ReservationSource.Show(context, hotel_id, langPath);
        }

        /// <summary>
        /// Non-interactive path: the dates go straight to Report without the extra day Show adds,
        /// so the caller decides whether `to` is exclusive.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string langPath = "";
            var tmp_langPath = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (tmp_langPath.Count() > 0)
            {
                langPath = tmp_langPath.First();
            }

            var tmp_user_id = from p in parameters where p.Key == "user_id" select (int)p.Value;
            if (tmp_user_id.Count() > 0)
            {
                int user_id = tmp_user_id.First();
            }
            
            return ReservationSource.Report(context, hotel_id, langPath, from, to);
        }

        /// <summary>
        /// Each parent is appended with a "|" separator. A parent of "Reservations" followed by
        /// SetParents("A", "B") becomes "Reservations|A|B".
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string parent in parents)
            {
                this.parent += "|" + parent;
            }
        }

        
        
    }

    /// <summary>
    /// Standalone entry point that connects to a MySQL database and runs the interactive report for
    /// hotel 1.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Punkt wejścia głównego aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CAbstractDataBase s = new CMySQL();
            List<KeyValuePair< string,object>> parameters=new List<KeyValuePair<string,object>>();
            
            parameters.Add(new KeyValuePair<string,object>("hotel_id",1));
            parameters.Add(new KeyValuePair<string, object>("user_id", 1));
            
            s.Connect("localhost", "root", "", "nowabazazsdf", false);

            (new ReservationSourceReport(){Parameters=parameters}).Generate(s);
        }

    }

    /// <summary>
    /// Document type codes; all of them fall under the dok_typ &lt; 100 filter in the documents
    /// query.
    /// </summary>
    public enum DokumentTyp
    {
        Paragon = 1,
        Faktura = 2,
        FakturaZal = 22,
        FakturaKor = 62,
        Rachunek = 3,
        RachunekZal = 23
    }
}
