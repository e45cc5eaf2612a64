/*
 * Report plug-in implementing IReport. It exposes metadata such as name, localized text, image,
 * GUID and parent path. Generate stores the given database in DataBase.Basic, the static holder
 * RevenueForm reads for its queries, so it is set before the form is built. Generate then loops
 * over the settings dialog until it gets a valid period and shows RevenueForm. Text and images
 * come from the RevenueReport.RevenueReport resources through T and Timg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.Resources;
using System.Reflection;

using System.Drawing;
using TorsaLin;
using FastReport;
using System.Data.SqlClient;

namespace RevenueReport
{
    public class RevenueReport : IReport
    {
        private int position = 6;
        private string name = "RevenueReport";
        /// <summary>
        /// This instance initializer calls T, which uses the static LocRm; static fields are
        /// initialized before any instance is created.
        /// </summary>
        private string text = T("RevenueReport");
        private string parent = "";
        public int Position
        { get { return position; } set { position = value; } }
        public string Name { get { return name; } set { name = value; } }
        public int Type { get { return 0; } }
        /// <summary>
        /// Reads the assembly's GuidAttribute at index 0, so the assembly has to carry one or this
        /// throws.
        /// </summary>
        public string GUID { get { return ((System.Runtime.InteropServices.GuidAttribute)typeof(RevenueReport).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString(); } }
        public GenerateTimeType GenerateTime
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        public string Text { get { return text; } set { text = value; } }
        public string Parent { get { return parent; } set { parent = value; } }

        private List<KeyValuePair<string, object>> parameters;
        public List<KeyValuePair<string, object>> Parameters { get { return parameters; } set { parameters = value; } }

        public Image Image { get { return Timg("img"); } }
        public List<Image> ParentImage
        {
            get { throw new NotSupportedException(); }
        }

        public void Generate(CKWSQL.CAbstractDataBase context)
        {
            // hotel_id stays 1 when the parameters hold no such key. The cast requires the value
            // to be a boxed int.
            int hotel_id = 1;
            var hidp = from p in parameters where p.Key == "hotel_id" select (int)p.Value;
            if (hidp.Count() > 0)
            {
                hotel_id = hidp.First();
            }
            var lp = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (lp.Count() > 0)
            {
                var l = lp.First();
            }

            DataBase.Basic = context;

            DateTime dt, dtEnd;
            int selectedUserID;
            IxvaTo.mod_statystyki.UstawieniaForm ustawienia;

            // The dialog is shown again until the range is at most 90 days. Cancelling it returns
            // without showing the report.
            do
            {
                ustawienia = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, true, true, false);
                if (ustawienia.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                dt = ustawienia.dtStart.Date;
                // One day is added so that dtEnd is exclusive and the chosen end day is included.
                // Picking the 1st to the 31st gives a span of 31 days, which passes the 90-day
                // check.
                dtEnd = ustawienia.dtEnd.AddDays(1);
                selectedUserID = ustawienia.userID;
                if ((dtEnd - dt).Days > 90)
                {
                    MessageBox.Show(T("PeriodIsToLong") + ".\nMax 90 " + T("Days").ToLower());
                }
            }
            while ((dtEnd - dt).Days > 90);

            IxvaTo.mod_statystyki.RevenueForm rF = new IxvaTo.mod_statystyki.RevenueForm(dt, dtEnd, hotel_id, selectedUserID);
            rF.ShowDialog();
        }

        public FastReport.Report Generate(CKWSQL.CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            return new FastReport.Report();
        }

        /// <summary>
        /// Each name is appended with a leading "|", so SetParents("a", "b") adds "|a|b" to the
        /// current parent.
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string parent in parents)
            {
                this.parent += "|" + parent;
            }
        }

        private static readonly ResourceManager LocRm = new ResourceManager("RevenueReport.RevenueReport", typeof(RevenueReport).Assembly);

        /// <summary>
        /// Returns null when the resources hold no entry for nazwa.
        /// </summary>
        public static string T(string nazwa)
        {
            return RevenueReport.LocRm.GetString(nazwa) as string;
        }

        public static Bitmap Timg(string nazwa)
        {
            return RevenueReport.LocRm.GetObject(nazwa) as Bitmap;
        }
    }

}
