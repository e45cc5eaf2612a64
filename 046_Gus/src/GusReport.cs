/*
 * Plugs the statistics report into a host report framework through IReport, exposing position,
 * name, localized text, parent and images read from the Gus.GusReport resources. The first
 * Generate reads hotel_id and langPath from Parameters and runs the interactive Gus.Show flow. The
 * second takes the range and hotel as arguments, reads langPath and user_id from the given list
 * and returns the report built by Gus.Report for the host to display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Resources;
using CKWSQL;
using FastReport;
using IxvaTo;
using TorsaLin;

namespace Gus
{
    /// <summary>
    /// Members without a value continue from the previous one: Faktura is 2, Rachunek 3 and
    /// RachunekZal 23.
    /// </summary>
    public enum DokumentTyp { Paragon = 1, Faktura, Rachunek, FakturaZal = 22, RachunekZal, FakturaKor = 62 };
    public class GusReport : IReport
    {

        #region IReportClass Members

        /// <summary>
        /// Looks up strings and images in the Gus.GusReport resources of this assembly; the text
        /// and parent fields below are filled from it when an instance is created.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("Gus.GusReport", typeof(GusReport).Assembly);

        private List<KeyValuePair<string, object>> parameters;
        private int position = 6;
        private string name = "GusReport";
        private string text = T("GusReport");
        private string parent = T("GusReports");
        private GenerateTimeType generateTime;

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
            get
            {
                // Takes the Guid attribute of the assembly holding Gus; an assembly without one
                // makes attributes[0] throw.
                object[] attributes = typeof(Gus).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true);
                return ((System.Runtime.InteropServices.GuidAttribute)attributes[0]).Value as string;
            }
        }

        public GenerateTimeType GenerateTime
        {
            get { return generateTime; }
            set { generateTime = value; }
        }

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
            get
            {
                return Timg("img");
            }
        }

        public List<Image> ParentImage
        {
            get
            {
                List<Image> img = new List<Image>();
                img.Add(Timg("imgGus"));
                return img;
            }
        }

        public void Generate(CAbstractDataBase context)
        {
            // hotel_id defaults to 1 and langPath to empty when Parameters has no such key; the
            // first match wins, and a value that is not a boxed int makes the cast throw.
            // Parameters must be set before this is called.
            int hotel_id = 1;
            string langPath = @"";

            var hot = from p in parameters where p.Key == "hotel_id" select (int)p.Value;
            if (hot.Count() > 0)
            {
                hotel_id = hot.First();
            }

            var path = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (path.Count() > 0)
            {
                langPath = path.First();
            }
            Gus.Show(context, hotel_id, langPath);
        }

        /// <summary>
        /// Unlike the other overload, the hotel comes from the argument and user_id is read from
        /// the list, defaulting to 0.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to,
            List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string langPath = @"";
            int user_id = 0;

            var path = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (path.Count() > 0)
            {
                langPath = path.First();
            }
            var ID = from p in parameters where p.Key == "user_id" select (int)p.Value;
            if (ID.Count() > 0)
            {
                user_id = ID.First();
            }
            return Gus.Report(context, hotel_id, langPath,from,to,user_id);

        }

        #endregion

        /// <summary>
        /// Each name is appended after a bar: parent X with A and B becomes X|A|B.
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string p in parents)
                parent += "|" + p;
        }

        /// <summary>
        /// Zwraca przetłumaczony na aktualny język program tekst.
        /// </summary>
        /// <param name="nazwa">Nazwa tekstu</param>
        /// <returns>Przetłumaczony tekst</returns>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        /// <summary>
        /// Zwraca przetłumaczony na aktualny język program obrazek.
        /// </summary>
        /// <param name="nazwa">Nazwa obrazka</param>
        /// <returns>Przetłumaczony obrazek</returns>
        public static Bitmap Timg(string nazwa)
        {
            // Returns null when the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }

    }
}
