/*
 * Implements IReport for the goods and services summary. It supplies fixed metadata, localized
 * text and images read from the assembly's embedded resources, and two Generate entry points. The
 * first reads hotel_id and langPath from Parameters and runs the dialog-driven flow in
 * TowaryIUslugi.Show. The second builds the report directly from the given dates, passing 0 and an
 * empty string for the group and name arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorsaLin;
using TowaryIUslugi;

namespace TowaryIUslugi
{

    public class TowaryIUslugiReportZbiorczy : IReport
    {
        private int position = 6;

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        private string name = "Goods And Services Summary report";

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
            // Reads the GuidAttribute of the assembly. Indexing [0] throws if the assembly carries
            // no such attribute.
            get { return ((System.Runtime.InteropServices.GuidAttribute)typeof(TowaryIUslugiReportZbiorczy).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString(); }
        }
        /// <summary>
        /// Filled through the static resource manager when each instance is created.
        /// ResourceManager.GetString returns null for a missing key.
        /// </summary>
        private string text = T("GoodsAndServicesSummaryReport");

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private string parent = T("GoodsAndServices");

        public string Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// The getter always returns the enum default, and the setter discards any value.
        /// </summary>
        public GenerateTimeType GenerateTime
        {
            get { return default(GenerateTimeType); }
            set { }
        }

        private List<KeyValuePair<string, object>> parameters;
        public List<KeyValuePair<string, object>> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public System.Drawing.Image Image
        {
            get { return Timg("img"); }
        }

        public List<System.Drawing.Image> ParentImage
        {
            get
            {
                List<System.Drawing.Image> img = new List<System.Drawing.Image>();
                img.Add(Timg("imgGoods"));
                return img;
            }
        }

        /// <summary>
        /// Parameters must be set before this call, or the LINQ query over a null list throws.
        /// hotel_id falls back to 1 when absent. A hotel_id value must be a boxed int, because the
        /// cast throws otherwise.
        /// </summary>
        public void Generate(CKWSQL.CAbstractDataBase context)
        {
            int hotel_id = 1;
            string path = "";
            var first_hotel_id = from p in parameters
                                 where p.Key == "hotel_id"
                                 select (int)p.Value;

            if (first_hotel_id.Count() > 0)
            {
                hotel_id = first_hotel_id.First();
            }
            var first_path = from p in parameters
                             where p.Key == "langPath"
                             select p.Value.ToString();
            if (first_path.Count() > 0)
            {
                path = first_path.First();
            }
            TowaryIUslugi.Show(context,
                hotel_id, path);
        }

        /// <summary>
        /// Uses the parameters argument, not the Parameters property, and takes hotel_id directly.
        /// No dialog is shown.
        /// </summary>
        public FastReport.Report Generate(CKWSQL.CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string path = "";
            var first_path = from p in parameters
                             where p.Key == "langPath"
                             select p.Value.ToString();
            if (first_path.Count() > 0)
            {
                path = first_path.First();
            }
            return TowaryIUslugi.Report(context, hotel_id, path, from, to, 0, "");
        }

        /// <summary>
        /// Appends each name after a '|'. For example, a parent of "X" with ("A", "B") becomes
        /// "X|A|B".
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string parent in parents)
                this.parent += "|" + parent;
        }

        /// <summary>
        /// Resources are looked up under the base name TowaryIUslugi.TowaryIUslugiReportZbiorczy in
        /// this class's assembly.
        /// </summary>
        private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("TowaryIUslugi.TowaryIUslugiReportZbiorczy", typeof(TowaryIUslugiReportZbiorczy).Assembly);

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        public static System.Drawing.Bitmap Timg(string nazwa)
        {
            // The as cast yields null when the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
        }

    }
}
