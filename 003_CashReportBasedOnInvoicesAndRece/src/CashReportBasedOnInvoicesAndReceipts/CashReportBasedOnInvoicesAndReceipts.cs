/*
 * Wires a report into a host through IReport. The host sets Parameters, then calls Generate with a
 * database context. Generate reads hotel_id from the parameters (default 1), stores the context in
 * the static DataBase holder, and opens a settings dialog. The dialog's date range and user are
 * then passed to KasowyForm. Display text, parent category and icons come from a resource manager
 * in this assembly, and Program runs the same path standalone against a MySQL connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvaTo.mod_statystyki;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using TorsaLin;
using System.Resources;
using System.Reflection;
using CKWSQL;

namespace CashReportBasedOnInvoicesAndReceipts
{
    public class CashReportBasedOnInvoicesAndReceiptsReport
        : IReport
    {
        private int position = 6;
        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        private string name = "CashReportBasedOnInvoicesAndReceiptsReport";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Type
        {
            get { return 0; }
        }

        public string GUID
        {
            get 
            {
                // Reads the assembly's GuidAttribute on every access, so the assembly must carry
                // one; without it the null result makes this getter throw.
                return ((GuidAttribute)Attribute.GetCustomAttribute(typeof(CashReportBasedOnInvoicesAndReceiptsReport).Assembly, typeof(GuidAttribute))).Value.ToString();
            }
        }

        private GenerateTimeType generateTime;
        public GenerateTimeType GenerateTime
        {
            get { return generateTime; }
            set { generateTime = value; }
        }

        /// <summary>
        /// Static fields are initialized before any instance exists, so LocRm is ready here even
        /// though it is declared further down.
        /// </summary>
        private string text = T("CashReportBasedOnInvoicesAndReceiptsReport");
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private string parent = T("CashReports");
        public string Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Must be set before Generate runs, because both parameter queries enumerate this list.
        /// </summary>
        private List<KeyValuePair<string, object>> parameters;
        public List<KeyValuePair<string, object>> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        public System.Drawing.Image Image
        {
            get
            {
                return Timg("img");
            }
        }

        public List<System.Drawing.Image> ParentImage
        {
            get
            {
                List<System.Drawing.Image> ret = new List<Image>();
                ret.Add(Timg("imgCash"));
                return ret;
            }
        }

        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            {
                // If several entries share the key, the first one wins; the (int) cast unboxes and
                // throws unless the stored value is a boxed int.
                var tmp_0 =
                    from p
                        in parameters
                    where p.Key == "hotel_id"
                    select (int)p.Value
                ;
                if (tmp_0.Count() > 0)
                    hotel_id = tmp_0.First();
            }

            string path = "";
            {
                var tmp_1 =
                    from p
                        in parameters
                    where p.Key == "langPath"
                    select p.Value.ToString()
                ;
                if (tmp_1.Count() > 0)
                    path = tmp_1.First();
            }

            // Has to come before Show, because the settings form is built from DataBase.Basic.
            DataBase.Basic = context;

            Show(hotel_id);
        }

        private void Show(int HotelID)
        {
            UstawieniaForm form = new UstawieniaForm(DataBase.Basic, false, true, true, false);
            // A cancelled dialog ends here, so the second form never opens.
            if (form.ShowDialog() != DialogResult.OK)
                return;

            DateTime from = form.dtStart.Date;
            // Makes the end exclusive. For example, a start of the 5th and an end of the 7th give
            // 5th 00:00 up to 8th 00:00, which covers the whole of the 7th.
            DateTime to = form.dtEnd.Date.AddDays(1);
            int userID = form.userID;

            KasowyForm kasowyForm = new KasowyForm(from, to, 1, HotelID, userID);
            kasowyForm.ShowDialog();
        }

        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            FastReport.Report report = new FastReport.Report();

            return report;
        }

        public void SetParents(params string[] parents)
        {
            // Each call appends with "|" separators, so a parent "X" given ("A", "B") becomes
            // "X|A|B", and later calls keep extending it.
            foreach (var p in parents)
                this.parent += "|" + p;
        }

        public static string T(string nazwa)
        {
            // Looks up the current UI culture's resources and returns null when the name is
            // missing.
            return LocRm.GetString(nazwa);
        }

        public static Bitmap Timg(string nazwa)
        {
            // The "as" cast yields null when the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }

        private static global::System.Resources.ResourceManager LocRm = new global::System.Resources.ResourceManager("CashReportBasedOnInvoicesAndReceipts.CashReportBasedOnInvoicesAndReceiptsReport", typeof(CashReportBasedOnInvoicesAndReceiptsReport).Assembly);
    }

    public static class DataBase
    {
		/// <summary>
		/// A single process-wide context, where the last assignment wins for every reader.
		/// </summary>
		private static CAbstractDataBase basic;
		public static CAbstractDataBase Basic
		{
            get { return basic; }
            set { basic = value; }
		}
    }

    static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Builds the parameter list that a host would otherwise supply, connects, and then
            // takes the same Generate path.
            CAbstractDataBase db = new CMySQL();
            List<KeyValuePair<string, object>> p = new List<KeyValuePair<string, object>>();
            p.Add(new KeyValuePair<string, object>("hotel_id", 1));
            p.Add(new KeyValuePair<string, object>("user_id", 1));
            db.Connect("localhost", "root", "", "nowabazazsdf", false);
            CashReportBasedOnInvoicesAndReceiptsReport r = new CashReportBasedOnInvoicesAndReceiptsReport();
            r.Parameters = p;
            r.Generate(db);
        }
    }
}
