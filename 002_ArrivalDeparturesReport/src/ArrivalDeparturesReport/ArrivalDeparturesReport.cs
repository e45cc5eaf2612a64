/*
 * Exposes one report entry through the IReport members: a fixed Type, Position, localized Text and
 * Parent, images, and a GUID read from the assembly. Generate with only a context reads hotel_id
 * and langPath from Parameters and asks for a date range in ConfigForm. It then shows the
 * DataLayer result in ReportForm. The other overload takes the dates and hotel directly and
 * returns the report without any UI. Localized strings and images both come from the one static
 * LocRm, so a missing key yields null text or a null image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using CKWSQL;
using System.Windows.Forms;
using FastReport;
using TorsaLin;
using Newtonsoft.Json;
using System.Resources;

namespace ArrivalDeparturesReport
{
    public class ArrivalDeparturesReport : IReport
    {
        GenerateTimeType generetedTime;

        public int Position { get { return position; } set { position = value; } }

        public int Type { get { return 1; } }

        /// <summary>
        /// Reads the first GuidAttribute on the assembly, so the report's identity is the assembly
        /// Guid; an assembly without one throws on the [0] index.
        /// </summary>
        public string GUID { get { return ((System.Runtime.InteropServices.GuidAttribute)(typeof(ArrivalDeparturesReport).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0])).Value.ToString(); } }

        public string Name { get { return name; } set { name = value; } }

        public string Text { get { return text; } set { text = value; } }

        public string Parent { get { return parent; } set { parent = value; } }

        public string JsonParam { get { return jsonParam; } set { jsonParam = value; } }

        public string jsonParam = "";

        public GenerateTimeType GenerateTime { get { return GenerateTimeType.EveryDay; } set { generetedTime = value; } }

        private static readonly ResourceManager LocRm = new ResourceManager("ArrivalDeparturesReport.ArrivalDeparturesReport", typeof(ArrivalDeparturesReport).Assembly);

        private int position = 8;
        private string name = "Arrival departures report";
        /// <summary>
        /// T runs during field initialization; LocRm is static, so it is already built by then, and
        /// a missing resource key leaves text or parent null.
        /// </summary>
        private string text = T("ArrivalDeparturesReport");
        private string parent = T("CleaningReports");

        /// <summary>
        /// Parameters must be assigned first, because LINQ over a null list throws. hotel_id must
        /// be a boxed int for the cast to work. An absent key keeps the defaults 1 and an empty
        /// langPath, and with duplicate keys the first entry wins.
        /// </summary>
        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1; string langPath = "";
            IEnumerable<int> hotels = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
            if (hotels.Count() > 0)
                hotel_id = hotels.First();
            IEnumerable<string> langs = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (langs.Count() > 0)
                langPath = langs.First();

            ConfigForm f = new ConfigForm() ;
            // Nothing is generated unless the dialog returns OK; the chosen dateFrom and dateTo
            // bound the query.
            if (f.ShowDialog() == DialogResult.OK )
            { 
                FastReport.Report r = DataLayer.Generate(context, f.dateFrom, f.dateTo, hotel_id, langPath);
                if (r == null)
                    return;
                ReportForm raport = new ReportForm(r);
                raport.ShowDialog();
            }
        }

        /// <summary>
        /// Non-interactive path: the hotel_id argument is used and only langPath is read from
        /// parameters; a null from DataLayer is replaced by an empty Report.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string langPath = "";
            IEnumerable<string> langs = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (langs.Count() > 0)
                langPath = langs.First();
            FastReport.Report rep = DataLayer.Generate(context, from, to, hotel_id, langPath);
            if (rep == null)
                return new FastReport.Report();

            return DataLayer.Generate(context, from, to, hotel_id, langPath);
        }

        /// <summary>
        /// Appends each name after a '|' separator, so parent "X" with ("A", "B") becomes "X|A|B";
        /// repeated calls keep appending.
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string p in parents)
                parent = parent + "|" + p;
        }

        private List<KeyValuePair<string, object>> parameters;
        public List<KeyValuePair<string, object>> Parameters
        {
            set
            {
                parameters = value;
            }
            get
            {
                return parameters;
            }
        }

        public Image Image
        {
            get
            {
                return Timg("img");
            }
        }

        public List<Image> ParentImage
        {
            get
            {
                List<Image> obr = new List<Image>();
                obr.Add((Image)Timg("imgCleaning"));
                return obr;
            }
        }

        /// <summary>
        /// Any deserialization failure, including malformed jsonParam, is rethrown as a plain
        /// Exception without the original as inner exception.
        /// </summary>
        public T ParseJsonParameter<T>()
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(jsonParam);
            }
            catch
            {
                throw new Exception("Json is not valid");
            }
        }
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        /// <summary>
        /// The as cast yields null when the resource is missing or is not a Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
        }
    }
}
