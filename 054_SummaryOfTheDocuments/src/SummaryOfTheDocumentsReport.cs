/*
 * Exposes the document summary to a host through IReport: a name, a menu parent, images and a
 * position, plus two ways to run it. The one-argument Generate reads the hotel and language path
 * from Parameters and runs the dialog-driven Show. The five-argument Generate takes the period and
 * hotel directly and returns the built report. Labels and images come from this assembly's
 * resources through T and Timg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorsaLin;
using CKWSQL;
using System.Drawing;
using System.Resources;

namespace SummaryOfTheDocuments
{
    public class SummaryOfTheDocumentsReport : IReport
    {
        private int position = 6;
        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        private string name = "SummaryOfTheDocumentsReport";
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
            // Read from the GuidAttribute of the assembly holding this class; if the assembly has
            // none, index 0 throws.
            get { return ((System.Runtime.InteropServices.GuidAttribute)typeof(SummaryOfTheDocuments).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString(); }
        }

        private GenerateTimeType generateTime;
        public GenerateTimeType GenerateTime
        {
            get { return generateTime; }
            set { generateTime = value; }
        }

        /// <summary>
        /// Text and Parent come from the resource table when the object is built; a missing key
        /// gives null.
        /// </summary>
        private string text = T("SummaryOfTheDocumentsReport");
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private string parent = T("DocumentReports");
        public string Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        private List<KeyValuePair<string, object>> parameters;
        public List<KeyValuePair<string, object>> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public Image Image
        {
            get { return global::SummaryOfTheDocuments.SummaryOfTheDocumentsReport.Timg("img"); }
        }

        public List<Image> ParentImage 
        {
            get {
                var parents = new List<Image>();
                parents.Add(global::SummaryOfTheDocuments.SummaryOfTheDocumentsReport.Timg("imgDocuments"));
                return parents;
            }
        }

        /// <summary>
        /// Uses the first hotel_id entry (default 1) and the first langPath entry (default empty),
        /// then runs the interactive flow. Parameters must be set beforehand, and hotel_id must be
        /// a boxed int or the cast throws.
        /// </summary>
        public void Generate(CAbstractDataBase context)
        {
            int hotelId = 1;
            string langPath = "";

            var hotel_ids = from p in parameters
                          where p.Key == "hotel_id"
                          select (int)p.Value;
            if (hotel_ids.Count() > 0)
            {
                hotelId = hotel_ids.First();
            }

            var paths = from p in parameters
                        where p.Key == "langPath"
                        select p.Value.ToString();
            if (paths.Count() > 0)
            {
                langPath = paths.First();
            }

            SummaryOfTheDocuments.Show(context, hotelId, langPath);
        }

        /// <summary>
        /// Runs without the dialog: the period and hotel come as arguments, and user_id (default 0,
        /// meaning all users) comes from the list; the returned report is not yet prepared.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string langPath = "";

            var paths = from p in parameters
                        where p.Key == "langPath"
                        select p.Value.ToString();
            if (paths.Count() > 0)
            {
                langPath = paths.First();
            }

            int userID = 0;
            var userIDs = from p in parameters
                        where p.Key == "user_id"
                        select  (int)p.Value;
            if (userIDs.Count() > 0)
            {
                userID = userIDs.First();
            }

            return SummaryOfTheDocuments.Report(context, hotel_id, langPath, from, to, userID);
        }

        /// <summary>
        /// Appends each name after a | separator, e.g. "Docs" with "A" and "B" gives "Docs|A|B".
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (var p in parents)
            {
                parent += "|" + p;
            }
        }

        /// <summary>
        /// Looks up strings and bitmaps in the assembly's embedded resources; Timg returns null
        /// when the object is missing or not a Bitmap.
        /// </summary>
        static readonly ResourceManager LocRm = new ResourceManager("SummaryOfTheDocuments.SummaryOfTheDocumentsReport", typeof(SummaryOfTheDocumentsReport).Assembly);

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        public static Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }
}
