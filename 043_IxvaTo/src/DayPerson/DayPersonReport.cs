/*
 * Plugs a day-person report into the host's IReport interface. The first Generate reads optional
 * hotel_id, langPath and SPA entries from Parameters and passes them to DayPerson.Show. The
 * overload takes dates and a hotel id directly and returns the FastReport Report that
 * DayPerson.Report builds. Display text and icon come from embedded resources through one shared
 * ResourceManager.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using FastReport;
using TorsaLin;

namespace DayPerson
{
    public class DayPersonReport : IReport
    {
        #region Stwórz obiekt Report i wypełnij jego pola
        public int Position { get; set; } = 6;
        public string Name { get; set; } = "DayPersonReport";
        public int Type { get; } = 1;
        /// <summary>
        /// Reads the GuidAttribute on the DayPerson assembly; indexing [0] throws if the assembly
        /// declares none.
        /// </summary>
        public string GUID { get; } = ((GuidAttribute)typeof(DayPerson).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value.ToString();
        public GenerateTimeType GenerateTime { get; set; }

        /// <summary>
        /// Set through T, so a missing DayPersonReport resource key leaves Text null.
        /// </summary>
        public string Text { get; set; } = T("DayPersonReport");
        public string Parent { get; set; } = "";
        public List<KeyValuePair<string, object>> Parameters { get; set; }
        public Image Image => Timg("img");
        List<Image> IReport.ParentImage => null;
        #endregion 

        /// <summary>
        /// Parameters must be assigned first, since every lookup enumerates it. A missing key keeps
        /// its default (hotel 1, empty language path, SPA off), and a repeated key takes its first
        /// entry.
        /// </summary>
        public void Generate(CKWSQL.CAbstractDataBase context)
        {
            var hotel_id = 1;
            var langPath = "";
            var SPA = false;
            // The (int) cast unboxes, so a hotel_id stored as anything but a boxed int throws
            // InvalidCastException.
            var j = Parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
            if (j.Count() > 0)
            {
                hotel_id = j.First();
            }
            var l = Parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
           if (l.Count() > 0)
            {
                langPath = l.First();
            }
            var k = Parameters.Where(p => p.Key == "SPA").Select(p => p.Value.ToBool());
            if (k.Count() > 0)
            {
                SPA = k.First();
            }
            DayPerson.Show(context, hotel_id, langPath, SPA);
        }
        /// <summary>
        /// Here hotel_id arrives as an argument, and user_id is read from the list, defaulting to 0
        /// when absent.
        /// </summary>
        public Report Generate(CKWSQL.CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            var langPath = "";
            var user_id = 0;
            var SPA = false;
            var k = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (k.Count() > 0)
            {
                langPath = k.First();
            }
            var t = parameters.Where(p => p.Key == "user_id").Select(p => (int)p.Value);
            if (t.Count() > 0)
            {
                user_id = t.First();
            }
            var r = parameters.Where(p => p.Key == "SPA").Select(p => p.Value.ToBool());
            if (r.Count() > 0)
            {
                SPA = r.First();
            }
            return DayPerson.Report(context, hotel_id, langPath, from, user_id, SPA);
        }
        /// <summary>
        /// Nadaje rodzica elementowi
        /// </summary>
        /// <param name="parents">Nazwa obiektu rodzica</param>
        public void SetParents(params string[] parents)
        {
            // Each name is appended after a pipe, so from an empty Parent, SetParents("A", "B")
            // gives "|A|B"; later calls keep appending.
            foreach (var p in parents)
            {
                Parent = Parent + "|" + p;
            }
        }
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
        /// <summary>
        /// Yields null when the resource is missing or is not a Bitmap, because of the as cast.
        /// </summary>
        public static Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as Bitmap;
        }
        /// <summary>
        /// T and Timg both resolve names through this manager, against the
        /// DayPerson.DayPersonReport resources in this assembly.
        /// </summary>
        static readonly ResourceManager LocRm = new ResourceManager("DayPerson.DayPersonReport", typeof(DayPersonReport).Assembly);
    }
}
