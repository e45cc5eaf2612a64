/*
 * Describes a sales report entry for its host through IReport: menu position, name, localized
 * text, parent path and images, all loaded from embedded resources. There are two ways to produce
 * the report. The parameterless Generate reads hotel_id and langPath from the Parameters list and
 * opens RejestrSprzedazy. The other takes a date range and a hotel id and reads langPath and
 * user_id from its own argument list. It then returns a FastReport.Report. Parameters must be set
 * before the first Generate call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using TorsaLin;
using CKWSQL;
using System.Reflection;
using System.Resources;


namespace TaxSalesReport
{
    public class TaxSalesReport : IReport
    {
        /// <summary>
        /// The base name is the namespace plus ".TaxSalesReport", so the resource file must be
        /// embedded under that name. T and Timg both read through it.
        /// </summary>
        private static readonly ResourceManager LocRm =
            new ResourceManager(
                assembly: typeof(TaxSalesReport).Assembly,
                baseName: typeof(TaxSalesReport).Namespace + ".TaxSalesReport"
                );

        private int position = 6;

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        private string name = "TaxSales report";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Type => 1;

        /// <summary>
        /// Throws if the assembly carries no GuidAttribute, because index 0 of an empty array is
        /// out of range.
        /// </summary>
        public string GUID => ((GuidAttribute)typeof(TaxSalesReport).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value;

        /// <summary>
        /// Resolved once per instance, with the UI culture in effect at construction.
        /// </summary>
        private string text = T("TaxSalesReport");

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private string parent = T("SalesReports");

        public string Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        //pobranie params
        private List<KeyValuePair<string, Object>> parameters;

        public List<KeyValuePair<string, Object>> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public GenerateTimeType GenerateTime
        {
            get { return GenerateTimeType.Menu; }
            // The setter discards its value, so this is always Menu.
            set { }
        }

        public Image Image => Timg("img");

        public List<Image> ParentImage
        {
            get
            {
                var res = new List<Image>();
                res.Add((Image)Timg("imgSales"));
                return res;
            }
        }

        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            string langPath = "";
            // With duplicate keys the first match wins. A value not boxed as int throws on the
            // cast. If the key is absent, hotel_id stays 1.
            var hotel_params = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
            if (hotel_params.Any())
                hotel_id = hotel_params.First();
            var lang = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (lang.Any()) langPath = lang.First();
            RejestrSprzedazy.Show(context,hotel_id, langPath);
        }

        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, Object>> parameters, int hotel_id)
        {
            string langPath = "";
            int user_id = 0;
            var lang = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (lang.Any()) langPath = lang.First();
            var userParams = parameters.Where(p => p.Key == "user_id").Select(p => (int)p.Value);
            // If no user_id is given, 0 is passed on.
            if (userParams.Count() > 0) user_id = userParams.First();
            return RejestrSprzedazy.Report(context, hotel_id, langPath, from, to, user_id);

        }

        public void SetParents(params string[] parents)
        {
            // A parent of "Sales" after SetParents("A", "B") becomes "Sales|A|B". Each call
            // appends again.
            foreach (var parent in parents)
                this.parent += "|" + parent;
        }

        public static String T(String nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        public static Bitmap Timg(String nazwa)
        {
            // Returns null if the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }
}
