/*
 * Exposes the housekeeping report through IReport so a host can list and run it. Properties supply
 * menu position, localized text and parent group, icons from embedded resources and an ID from the
 * assembly's GuidAttribute. Both Generate overloads take langPath (and, for the interactive one,
 * hotel_id) from the key-value parameter list and hand off to Housekeeping: one shows the dialog
 * and viewer, the other returns the built Report.
 */
using System;
using System.Collections.Generic;
using CKWSQL;
using TorsaLin;
using System.Runtime.InteropServices;
using System.Drawing;
using FastReport;
using System.Resources;
using System.Linq;
using System.Reflection;

namespace HousekeepingReport2
{
    public class HousekeepingReport : IReport
    {
        /// <summary>
        /// Must be assigned before the one-argument Generate, which queries it with no null check.
        /// </summary>
        private List<KeyValuePair<string, object>> parameters;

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
            // Reads the first GuidAttribute on the assembly; an assembly without one makes the [0]
            // index throw.
            get { return ((GuidAttribute)typeof(HousekeepingReport).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value.ToString(); }
        }
        public GenerateTimeType GenerateTime { get; set; }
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
            // Timg yields null when the resource is missing or is not a bitmap, so this can be
            // null.
            get { return (Image)Timg("img"); }
        }
        public List<Image> ParentImage
        {
            get
            {
                List<Image> li2 = new List<Image>();
                li2.Add((Image)Timg("imgCleaning"));
                return li2;
            }
        }
        private int position = 6;

        private string name = "Housekeeping report 2";

        /// <summary>
        /// Resolved once per instance from the resource table for the current UI culture; T returns
        /// null for a missing name.
        /// </summary>
        private string text = T("HousekeepingReport2");

        private string parent = T("CleaningReports");

        /// <summary>
        /// Static, so it exists before the instance field initializers above call T.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("HousekeepingReport2.HousekeepingReport", typeof(HousekeepingReport).Assembly);

        public void Generate(CAbstractDataBase context)
        {
            // Hotel 1 is used when the list has no hotel_id entry.
            int hotel_id = 1;

            // The value must be a boxed int or the cast throws; with several entries the first
            // wins.
            var tmpId = from p in parameters
                        where p.Key == "hotel_id"
                        select (int)p.Value;
            if (tmpId.Count() > 0)
            {
                hotel_id = tmpId.First();
            }
            // langPath is used as a prefix for the layout file path, not as a language code.
            string langPath = "";
            var tmpLang = from p in parameters
                          where p.Key == "langPath"
                          select p.Value.ToString();
            if (tmpLang.Count() > 0)
            {
                langPath = tmpLang.First();
            }

            Housekeeping.Show(context, hotel_id, langPath);
        }

        public Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string langPath = "";
            var tmpLang = from p in parameters
                          where p.Key == "langPath"
                          select p.Value.ToString();
            if (tmpLang.Count() > 0)
            {
                langPath = tmpLang.First();
            }

            // The report day is from; hotel_id comes from the argument rather than the parameter
            // list.
            return Housekeeping.Report(context, hotel_id, langPath, from);
        }

        public void SetParents(params string[] parents)
        {
            foreach (string p in parents)
            {
                // Each call keeps appending: a parent "X" after SetParents("A", "B") becomes
                // "X|A|B".
                parent += "|" + p;
            }
        }

        public static String T(String nazwa)
        {
            return LocRm.GetString(nazwa);
        }
        public static System.Drawing.Bitmap Timg(String nazwa)
        {
            return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
        }
    }
}
