/*
 * Exposes the settled advances report through IReport, so a host can list it under a localized
 * name, a parent path and icons, and then run it. Text, Parent and the images are read from the
 * assembly's embedded resources through the shared static LocRm manager. The parameterless
 * Generate needs Parameters set first; it takes hotel_id from them and passes it with the database
 * context to SettledAdvances.Show. Show asks for a date range and then opens the cash form for
 * that range. The overload that takes dates only returns a new, empty Report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FastReport;
using TorsaLin;
using System.Reflection;
using System.Runtime.InteropServices;
using CKWSQL;
using System.Drawing;
using System.Windows.Forms;

namespace SettledAdvances
{
    public class SettledAdvancesReport : IReport
    {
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
        private int position = 6;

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
        private string name = "Settled advances report";

        public int Type
        {
            get { return 0; }
        }

        public string GUID
        {
            // Indexing [0] throws when the assembly carries no GuidAttribute.
            get { return ((GuidAttribute)(typeof(SettledAdvancesReport).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0])).Value.ToString(); }
        }

        public GenerateTimeType GenerateTime { get; set; }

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
        /// <summary>
        /// Field initializers call T, so the resource lookups happen when the object is
        /// constructed, and a missing key leaves the value null.
        /// </summary>
        private string text = T("SettledAdvancesReport");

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
        private string parent = T("SalesReports");

        private List<KeyValuePair<string, object>> parameters;

        public List<KeyValuePair<string, object>> Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }
        public Image Image { get { return Timg("img"); } }
        public List<Image> ParentImage
        {
            get
            {
                List<Image> list = new List<Image>();
                list.Add(Timg("imgSales"));
                return list;
            }
        }

        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            // With no hotel_id pair, hotel 1 is kept; with duplicates, the first one wins. The
            // cast needs a boxed int, and a null Parameters list throws here.
            IEnumerable<int> hotel_idsParam = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
            if (hotel_idsParam.Count() > 0) { hotel_id = hotel_idsParam.First(); }

            //Sprawdzenie dodatkowych parametrów
            IEnumerable<string> fpath = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (fpath.Count() > 0)
            {
                string langPath = fpath.First();
            }

            // Show blocks on its dialogs, so Generate returns only after they close.
            SettledAdvances.Show(context, hotel_id);
        }

        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            IEnumerable<string> fpath = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (fpath.Count() > 0)
            {
                string langPath = fpath.First();
            }
            Report r = new Report();
            return r;
        }

        public void SetParents(params string[] parents)
        {
            // Each name is appended after a '|' separator; for example, a parent "A" with ("B",
            // "C") becomes "A|B|C".
            foreach (string p in parents)
                parent += "|" + p;
        }

        private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("SettledAdvances.SettledAdvancesReport", typeof(SettledAdvancesReport).Assembly);
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
        /// <summary>
        /// The as cast yields null when the resource is missing or is not a Bitmap.
        /// </summary>
        public static Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }

    public static class SettledAdvances
    {

        public  static void Show(CAbstractDataBase db, int hotel_id)
        {
            // The shared static DataBase.Basic is set first, because the settings form is built
            // from it.
            IxvaTo.mod_statystyki.DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaForm uf = new IxvaTo.mod_statystyki.UstawieniaForm(IxvaTo.mod_statystyki.DataBase.Basic, false, false, true, false);

            
            // Closing the settings dialog with anything but OK ends here, and no cash form is
            // shown.
            if (uf.ShowDialog() != DialogResult.OK) return;
            
            
            DateTime from = uf.dtStart.Date;
            // The end is moved to midnight after the chosen end day, so an end day D becomes D+1
            // at 00:00.
            DateTime to = uf.dtEnd.Date.AddDays(1);

            new IxvaTo.mod_statystyki.KasowyForm(from, /*end*/to, 3, hotel_id,db).ShowDialog();
        }
    }
}
