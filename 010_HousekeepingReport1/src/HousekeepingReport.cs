/*
 * Exposes the housekeeping report through the TorsaLin.IReport contract: menu metadata, icons and
 * two Generate entry points. Localized texts and images come from one ResourceManager through T
 * and Timg. The parameterless Generate reads hotel_id and langPath from Parameters and opens the
 * interactive date dialog. The other Generate returns a Report for a given start date without
 * showing any UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using FastReport;
using System.Resources;
using System.Drawing;
using System.Runtime.InteropServices;

namespace HousekeepingReport1
{
    public class HousekeepingReport : TorsaLin.IReport
    {
        private List<KeyValuePair<string, object>> parameters;
        /// <summary>
        /// The base name must match the embedded resources. GetString and GetObject return null for
        /// a missing key.
        /// </summary>
        private readonly static ResourceManager LocRm = new ResourceManager("HousekeepingReport1.HousekeepingReport", typeof(HousekeepingReport).Assembly);
        int position = 6;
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
        string name = "Housekeeping report 1.2";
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
            get { return 1; }
        }
        public string GUID
        {
            get
            {
                // Reads the assembly's GuidAttribute. The assembly must carry one, or indexing [0]
                // throws.
                return ((GuidAttribute)typeof(HousekeepingReport).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value.ToString();
            }
        }
        TorsaLin.GenerateTimeType generateTime;
        public TorsaLin.GenerateTimeType GenerateTime
        {
            get
            {
                return generateTime;
            }
            set
            {
                generateTime = value;
            }
        }
        /// <summary>
        /// The field initializers call T, so the resource lookups run on every construction.
        /// </summary>
        string text = T("HousekeepingReport1Extended");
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
 
        string parent = T("CleaningReports");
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
                return parameters;
            }
            set
            {
                parameters = value;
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
                List<Image> retValue = new List<Image>();
                retValue.Add(Timg("imgCleaning"));
                return retValue;
            }
        }
        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            string path = "";
            // hotel_id defaults to 1 when absent. The value must be a boxed int, because the cast
            // unboxes and a long or string throws. Parameters must be set before this call.
            IEnumerable<int> query = from p in parameters where p.Key == "hotel_id" select (int)p.Value;
            if (query.Count() > 0)
            {
                hotel_id = query.First();
            }
            // langPath is the folder prefix for the template; when it is missing, the prefix is
            // empty.
            IEnumerable<string> query1 = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (query1.Count() > 0)
            {
                path = query1.First();
            }
            Housekeeping.Show(context, hotel_id, path);
        }

        /// <summary>
        /// Only from is passed on as the report day, so it should carry no time part.
        /// </summary>
        public Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string path = "";
            IEnumerable<string> query = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (query.Count() > 0)
            {
                path = query.First();
            }
            return Housekeeping.Report(context, hotel_id, path, from);
        }

        /// <summary>
        /// Appends each name after a "|" separator: parent "A" and SetParents("B","C") give
        /// "A|B|C".
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string pa in parents)
            {
                parent += "|" + pa;
            }
        }

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
            
        }
        /// <summary>
        /// Returns null when the resource is absent or is not a Bitmap.
        /// </summary>
        public static Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }
}
