/*
 * Plugs the cleaning chart into the host's report list through IReport. The menu text, parent
 * group and icons come from the CleaningChartReport resources, and the GUID comes from the
 * assembly's Guid attribute. Generate without dates opens the interactive dialog through
 * CleaningChart.Show, while Generate with a date range builds the report directly through
 * CleaningChart.Report. Both read their options from key/value parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using System.Drawing;
using CKWSQL;
using TorsaLin;
using FastReport;
namespace CleaningChart
{
    public enum DokumentTyp : int
    {
        Paragon = 1, Faktura = 2, FakturaZal = 22, FakturaKor = 62, Rachunek = 3, RachunekZal = 23
    }


    public class CleaningChartReport : IReport
    {
        #region IReport Members
        /// <summary>
        /// Options keyed as hotel_id, langPath and user_id; this must be set before the
        /// parameterless Generate, which reads it.
        /// </summary>
        List<KeyValuePair<string, object>> parameters;
        private int position = 6;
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

        private string name = "CleaningChartReport";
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
            get
            {
                return 1;
            }
        }
        public string GUID
        {
            get
            {
                // Reads the first GuidAttribute on the assembly that holds CleaningChart.
                return ((System.Runtime.InteropServices.GuidAttribute)System.Reflection.Assembly.GetAssembly(typeof(CleaningChart)).GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString();
            }
        }

        /// <summary>
        /// Static, so it is ready before the instance initialisers of text and parent call T.
        /// </summary>
        private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("CleaningChart.CleaningChartReport", typeof(CleaningChartReport).Assembly);

        private string text = T("CleaningChartReport");
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        private string parent = T("CleaningReports");
        public string Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }
        public List<KeyValuePair<string, object>> Parameters
        {
            get
            {
                return this.parameters;
            }
            set
            {
                this.parameters = value;
            }
        }

        public TorsaLin.GenerateTimeType GenerateTime
        {
            get
            {
                // Both accessors throw NotSupportedException, so callers must not touch
                // GenerateTime.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        public Image Image
        {
            get
            {
                return Timg("img");
            }
        }
        List<Image> IReport.ParentImage
        {
            get
            {
                var list = new List<Image>();
                list.Add(Timg("imgCleaning"));
                return list;
            }
        }



        /// <summary>
        /// Hotel defaults to 1 and langPath to empty when they are absent; a hotel_id value must be
        /// a boxed int or the cast throws.
        /// </summary>
        public void Generate(CAbstractDataBase context)
        {

            int Hotel = 1;
            IEnumerable<int> resultHotel =
                from parameter in parameters
                where parameter.Key == "hotel_id"
                select (int)parameter.Value;
            if (resultHotel.Count() > 0)
                Hotel = resultHotel.First();

            string langPath = "";
            IEnumerable<string> resultLangPath =
                from parameter in parameters
                where parameter.Key == "langPath"
                select parameter.Value.ToString();
            if (resultLangPath.Count() > 0)
                langPath = resultLangPath.First();
            
            CleaningChart.Show(context, Hotel, langPath);
        }


        /// <summary>
        /// Here the hotel comes from the argument, not from parameters, and user_id defaults to 0.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string path = "";
            IEnumerable<string> resultLangPath =
                from parameter in parameters
                where parameter.Key == "langPath"
                select parameter.Value.ToString();
            if (resultLangPath.Count() > 0)
                path = resultLangPath.First();
            int userID = 0;
            IEnumerable<int> resultuserID =
                from parameter in parameters
                where parameter.Key == "user_id"
                select (int)parameter.Value;
            if (resultuserID.Count() > 0)
                userID = resultuserID.First();
            return CleaningChart.Report(context, hotel_id, path, from, to, userID);
        }

        /// <summary>
        /// Appends each name after a pipe, so parent X with A and B becomes X|A|B.
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string parent in parents)
            {
                this.parent += "|" + parent;
            }
        }

        /// <summary>
        /// Looks up a string in the resources; GetString returns null for an unknown name.
        /// </summary>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        /// <summary>
        /// Returns null when the resource is missing or isn't a Bitmap.
        /// </summary>
        public static Bitmap Timg(string nazwa)
        {
            object objRet = LocRm.GetObject(nazwa);
            return objRet as Bitmap;
        }
        #endregion
    }


}
