/*
 * Exposes an end-of-day report to a host menu through IReport, giving its position, name,
 * localized text, icon, parent path and GUID. The host sets Parameters before calling
 * Generate(context). That call reads hotel_id, EODPayments and langPath from the list and opens
 * ReportForm modally for the day before today. The second Generate overload reads the same keys
 * from its own list and returns a FastReport.Report from DataLayer.GetReport. T and Timg share one
 * ResourceManager for localized strings and images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;
using FastReport;
using System.Resources;

namespace EndOfDayReport
{
    public class EndOfDayReport : IReport
    {
        /// <summary>
        /// Static, so every instance and the static T and Timg helpers look up the same embedded
        /// "EndOfDayReport.EndOfDayReport" resources.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("EndOfDayReport.EndOfDayReport", typeof(EndOfDayReport).Assembly);

        #region IReport Members
        
        private int position = 5;
        /// <summary>
        /// Pozycja raportu w menu (defaultowa wartość)
        /// </summary>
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

        private string name = "End of day report";
        /// <summary>
        /// Nazwa raportu
        /// </summary>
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

        /// <summary>
        /// Runs once per instance, so the menu text uses the UI culture that is current when the
        /// report object is constructed.
        /// </summary>
        private string text = EndOfDayReport.T("EndOfDayReport"); 
        /// <summary>
        /// Tekst wyświetlany w menu
        /// </summary>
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

        /// <summary>
        /// Starts empty, and SetParents only appends to it, so calling SetParents("A", "B") gives
        /// "|A|B".
        /// </summary>
        private string parent = "";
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
 
        public string GUID
        {
            get
            {
                // Indexing [0] throws if the assembly that holds Program carries no GuidAttribute.
                return ((typeof(Program).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0] as GuidAttribute).Value).ToString();
            }
        }

        public int Type
        {
            get
            {
                return 1;
            }
        }

        public GenerateTimeType GenerateTime
        {
            get
            {
                // Fixed at ManualGenerate, and the empty setter discards any value the host
                // assigns.
                return GenerateTimeType.ManualGenerate;
            }
            set { }
        }

        /// <summary>
        /// Stays null until the host assigns it, and Generate(context) then throws
        /// ArgumentNullException from Where.
        /// </summary>
        private List<KeyValuePair<string, object>> parameters = null;
        /// <summary>
        /// Parametry przekazane raportowi
        /// </summary>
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

        /// <summary>
        /// Ikona raportu
        /// </summary>
        public Image Image
        {
            get
            {
                return EndOfDayReport.Timg("img");
            }
        }

        public List<Image> ParentImage
        {
            get { return null; }
        }

        #endregion

        #region Report Generator
        /// <summary>
        /// Generation dialog event
        /// </summary>
        /// <param name="context">CConnectionObject</param>
        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            bool EODPayments = false;
            string language = "";

            // Keys must match exactly, and the first match wins. The unboxing cast requires a
            // boxed int, so a string such as "3" throws InvalidCastException. If no key is found,
            // the value stays 1.
            IEnumerable<int> hotel_ids = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
            if (hotel_ids.Count() > 0)
            {
                hotel_id = hotel_ids.First();
            }

            IEnumerable<bool> eodPayments = parameters.Where(p => p.Key == "EODPayments").Select(p => (bool)p.Value);
            if (eodPayments.Count() > 0)
            {
                EODPayments = eodPayments.First();
            }


            // Any value type is accepted here because of ToString, and language stays "" when the
            // key is absent.
            IEnumerable<string> lPatchs = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (lPatchs.Count() > 0)
            {
                language = lPatchs.First();
            }

            Form conf;
            // Passes the day before today as the default report date. The user can work from there
            // in the dialog.
            conf = new ReportForm(context, DateTime.Today.AddDays(-1), hotel_id, language, EODPayments);


            // Modal, so Generate returns only after the form closes.
            conf.ShowDialog();
        }
        #endregion

 
        /// <summary>
        /// This parameters argument hides the field, and hotel_id comes from the argument rather
        /// than from the list.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            bool EODPayments = false;
            string language = "";

            IEnumerable<bool> eodPayments = parameters.Where(p => p.Key == "EODPayments").Select(p => (bool)p.Value);
            if (eodPayments.Count() > 0)
            {
                EODPayments = eodPayments.First();
            }


            IEnumerable<string> lPatchs = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (lPatchs.Count() > 0)
            {
                language = lPatchs.First();
            }

            // Only from reaches the data layer.
            return DataLayer.GetReport(context, from, hotel_id, language, EODPayments);
        }

        public void SetParents(params string[] parents)
        {
            foreach (string p in parents)
                parent += "|" + p;
        }

        /// <summary>
        /// Pobranie tłumaczenia
        /// </summary>
        /// <param name="nazwa">Klucz tłumaczenia</param>
        /// <returns>Przetłumaczony napis</returns>
        public static string T(string nazwa) { return LocRm.GetString(nazwa); }

        /// <summary>
        /// Pobranie obrazka
        /// </summary>
        /// <param name="nazwa">Nazwa kluca</param>
        /// <returns>Obrazek</returns>
        public static Bitmap Timg(string nazwa) { return LocRm.GetObject(nazwa) as Bitmap; }
    }
}
