/*
 * Plugs the net revenue window into the report host. Generate takes hotel_id from Parameters,
 * stores the database in the static DataBase.Basic and passes it to UstawieniaForm, asks for a
 * period and staff member until the period is short enough, then opens RevenueForm modally. The
 * period overload returns an empty report rather than null. T and Timg read texts and the image
 * from the assembly's RevenueReportNetto resources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;

namespace RevenueReportNetto
{
    /// <summary>
    /// Report plug-in of the net revenue form: asks for a period of at most 90 days and an optional
    /// staff member, then shows RevenueForm.
    /// </summary>
    public class RevenueReportNetto : IReport
    {
        private string text = T("RevenueReportNetto");
        private string parent = "";
        public int Position { get; set; } = 6;
        public string Name { get; set; } = "RevenueReportNetto";
        public int Type { get { return 0; } }
        /// <summary>
        /// Reads the first assembly-level Guid attribute, which AssemblyInfo declares.
        /// </summary>
        public string GUID { get { return ((System.Runtime.InteropServices.GuidAttribute)typeof(RevenueReportNetto).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value; } }
        public GenerateTimeType GenerateTime { get; set; }
        public string Text { get { return text; } set { text = value; } }
        public string Parent { get { return parent; } set { parent = value; } }
        public List<KeyValuePair<string, object>> Parameters { get; set; }
        public Image Image { get { return Timg("img"); } }
        public List<Image> ParentImage { get { return new List<Image>(); } }

        public void Generate(CAbstractDataBase context)
        {
            // Parameters must be set before this call; with no hotel_id entry the hotel is 1, and
            // a value that is not an int throws.
            int hotel_id = Parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value).DefaultIfEmpty(1).First();
            DataBase.Basic = context;

            DateTime dt, dtEnd;
            IxvaTo.mod_statystyki.UstawieniaForm ustawienia;
            // A fresh dialog is shown on each pass, and cancelling it on any pass ends Generate
            // without a window.
            do
            {
                ustawienia = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, true, true, false);
                if (ustawienia.ShowDialog() != DialogResult.OK)
                    return;
                dt = ustawienia.dtStart.Date;
                // The end day is included: start 1 January and end 31 March give dtEnd 1 April and
                // 90 days, which is accepted; end 1 April gives 91 and asks again.
                dtEnd = ustawienia.dtEnd.AddDays(1);
                if ((dtEnd - dt).Days > 90)
                    MessageBox.Show(T("PeriodIsToLong") + ".\nMax 90 " + T("Days").ToLower());
            }
            while ((dtEnd - dt).Days > 90);

            new IxvaTo.mod_statystyki.RevenueForm(dt, dtEnd, hotel_id, ustawienia.userID).ShowDialog();
        }

        /// <summary>The report is a window only: no report for a period.</summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            return new FastReport.Report();
        }

        public void SetParents(params string[] parents)
        {
            // Each name is appended after a "|", so ("A", "B") on an empty parent gives "|A|B",
            // and later calls keep appending.
            foreach (string p in parents)
                parent += "|" + p;
        }

        private static readonly ResourceManager LocRm = new ResourceManager("RevenueReportNetto.RevenueReportNetto", typeof(RevenueReportNetto).Assembly);

        public static string T(string nazwa)
        {
            // ResourceManager.GetString returns null for a name the resources lack.
            return LocRm.GetString(nazwa);
        }

        public static Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }

    public static class DataBase
    {
        public static CAbstractDataBase Basic { get; set; }
    }
}
