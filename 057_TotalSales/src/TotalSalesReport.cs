/*
 * Describes the total-sales report to the host through TorsaLin.IReport: its position, name,
 * localized caption, parent text, images and GUID, plus an entry point that reads hotel_id and
 * langPath from Parameters and opens the interactive report. The DokumentTyp values are the
 * dok_typ codes that TotalSales.getData matches against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using CKWSQL;

namespace TotalSales {

    /// <summary>
    /// Advance variants sit 20 above their base type (2 and 22, 3 and 23, 4 and 24). getData totals
    /// each with its base type, except pro formas, which it skips.
    /// </summary>
    public enum DokumentTyp
    {
        Paragon = 1,
        Faktura = 2,
        FakturaZal = 22,
        FakturaKor = 62,
        Rachunek = 3,
        RachunekZal = 23,
        Proforma = 4,
        ProformaZal = 24
    }

    public class TotalSalesReport : TorsaLin.IReport
    {
        private int position = 6;
        private string name = "TotalSalesByAssortmentName";
        /// <summary>
        /// These instance initializers call T, which works because the static LocRm is set before
        /// any instance is built.
        /// </summary>
        private string text = T("TotalSalesReport");
        private string parent = T("DocumentReports");
        private List<KeyValuePair<string, object>> parameters;
        private static readonly ResourceManager LocRm = new ResourceManager("TotalSales.TotalSalesReport", typeof(TotalSalesReport).Assembly); 

        public int Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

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
            get { return 0; }
        }

        public string GUID
        {
            // Reads the GuidAttribute of the assembly that holds TotalSales; the assembly must
            // carry one for index 0 to exist.
            get { return ((System.Runtime.InteropServices.GuidAttribute)typeof(TotalSales).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString(); }
        }

        public TorsaLin.GenerateTimeType GenerateTime
        {
            get;
            set;
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        public List<KeyValuePair<string, object>> Parameters
        {
            get { return this.parameters; }
            set { this.parameters = value; }
        }



        public System.Drawing.Image Image
        {
            get { return Timg("img"); }
        }


        public List<System.Drawing.Image> ParentImage
        {
            get { 
                List<System.Drawing.Image> l = new List<System.Drawing.Image>();
                l.Add(Timg("imgDocuments"));
                return l;
            }
        }

        /// <summary>
        /// Parameters must be set first. The first hotel_id entry wins, with 1 as the default, and
        /// its value must be a boxed int for the cast. langPath becomes the template path prefix
        /// and is empty when absent, so the template is then sought first in the working directory
        /// and then in the reports folder.
        /// </summary>
        public void Generate(CAbstractDataBase context)
        {
           
            int hotelId = 1;
            string langPath = "";

            var hotelList = from p in this.parameters
                            where p.Key == "hotel_id"
                            select (int)p.Value;
                            
            if (hotelList.Count() > 0)
            {
                hotelId = hotelList.First();
            }

            var langPathList = from p in this.parameters
                          where p.Key == "langPath"
                          select p.Value.ToString();

            if (langPathList.Count() > 0)
            {
                langPath = langPathList.First();
            }

            TotalSales.Show(context, hotelId, langPath);

        }

        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            return new FastReport.Report();
        }

        /// <summary>
        /// Appends each name after a bar separator: a parent of X with SetParents("A", "B") becomes
        /// X|A|B.
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (var parent in parents)
            {
                this.parent += "|" + parent; 
            }
        }

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        /// <summary>
        /// Returns null when the resource is missing or is not a Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
        }
    }
}
