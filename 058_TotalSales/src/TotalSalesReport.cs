/*
 * Exposes the total-sales report to a host through IReport, with localized text and images read
 * from the assembly's TotalSales.TotalSalesReport resources. Generate without dates opens the
 * interactive dialog path, while the overload with dates builds and returns the report directly
 * through TotalSales.Report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using CKWSQL;
using FastReport;
using TorsaLin;


namespace TotalSales
{
    public class TotalSalesReport : IReport
    {
        private static readonly ResourceManager LocRm = new ResourceManager("TotalSales.TotalSalesReport", typeof(TotalSalesReport).Assembly);

        private int position = 6;
        private string name = "TotalSalesByStaffAndByPayment";
        /// <summary>
        /// These initializers call T, which works because the static LocRm is initialized before
        /// any instance is created.
        /// </summary>
        private string text = T("TotalSalesReport");
        private string parent = T("DocumentReports");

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
        public int Type { get { return 1; } }
        public string GUID
        {
            get
            {
                // Reads the assembly's GuidAttribute; indexing [0] throws if the assembly has
                // none.
                return ((System.Runtime.InteropServices.GuidAttribute)typeof(TotalSales).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).
                    Value.ToString();
            }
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

        public List<KeyValuePair<string, object>> Parameters { get; set; }

        public Image Image
        {
            get { return Timg("img"); }
        }

        public List<Image> ParentImage
        {
            get
            {
                List<Image> images = new List<Image>();
                images.Add(Timg("imgDocuments"));
                return images;
            }
        }

        public void Generate(CAbstractDataBase context)
        {
            // Values are cast with (int), so hotel_id must hold a boxed int. A missing key gives
            // hotel 1, and a missing langPath gives an empty prefix, so the template path becomes
            // a bare relative file name.
            int hotel = Parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value).DefaultIfEmpty(1).First();
            string path = Parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString()).DefaultIfEmpty("").First();

            TotalSales.Show(context, hotel, path);
        }

        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string path = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString()).DefaultIfEmpty("").First();
            // A missing user_id gives 0, which getData treats as all users.
            int uid = parameters.Where(p => p.Key == "user_id").Select(p => (int)p.Value).DefaultIfEmpty(0).First();
            return TotalSales.Report(context, hotel_id, path, from, to, uid);
        }

        public void SetParents(params string[] parents)
        {
            // Each parent is appended after a '|' separator; for example, parent A with B and C
            // gives A|B|C.
            foreach (string parent1 in parents)
                parent += "|" + parent1;
        }

        public static string T(string nazwa)
        {
            // ResourceManager.GetString returns null when the key is absent.
            return LocRm.GetString(nazwa);
        }

        public static Bitmap Timg(string nazwa)
        {
            // The as cast gives null when the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }
}
