/*
 * Exposes the report to a host through IReport: its display name, category, icons and the assembly
 * GUID. The parameterless Generate reads hotel_id and langPath from Parameters and hands control
 * to ReservationsSettledIncorrectly.Show, which asks for dates and shows the grid. Parameters has
 * to be assigned before that call. Text and Parent are translated once, when the instance is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CKWSQL;
using System.Data;
using TorsaLin;
using System.Reflection;
using System.Resources;

using System.Runtime.InteropServices;
using FastReport;
using System.Drawing;

namespace ReservationsSettledIncorrectly
{
    /// <summary>
    /// Klasa raportu rozliczających nieprawidłowo rezerwacje
    /// </summary>
    public class ReservationsSettledIncorrectlyReport : IReport
    {
        /// <summary>
        /// Null until Parameters is assigned. Both Generate methods enumerate it, and the LINQ
        /// query throws ArgumentNullException on null.
        /// </summary>
        private List<KeyValuePair<string, object>> parameters;
        private int position = 6;

        private string name = "ReservationsSettledIncorrectly";

        /// <summary>
        /// Translated at construction with the current UI culture. It is null if the resource key
        /// is missing.
        /// </summary>
        private string text = T("ReservationsSettledIncorrectly");

        private string parent = T("ReservationReports");

        private GenerateTimeType generateTime;

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Nazwa raportu
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Typ raportu
        /// </summary>
        public int Type
        {
            get
            {
                // Always 0 for this report.
                return 0;
            }
        }


        /// <summary>
        /// Identyfikator raportu
        /// </summary>
        public string GUID
        {
            get
            {

                // Reads the first GuidAttribute of the assembly. Without one, indexing the empty
                // array throws IndexOutOfRangeException.
                return ((GuidAttribute)typeof(ReservationsSettledIncorrectlyReport).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value.ToString();
            }

        }

        /// <summary>
        /// Czas i typ raportu
        /// </summary>
        public GenerateTimeType GenerateTime
        {
            get { return generateTime; }
            set { generateTime = value; }
        }

        /// <summary>
        /// Nazwa raportu
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Kategoria raportu
        /// </summary>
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

        public System.Drawing.Image Image
        {
            // Loaded from the resource entry img. The as cast yields null if the entry is missing
            // or not a Bitmap.
            get { return Timg("img"); }
        }
        public List<System.Drawing.Image> ParentImage
        {
            get {
                // A new one-element list is built on every read.
                List<System.Drawing.Image> img = new List<Image>();
                img.Add(Timg("imgReservations"));
                return img;
            }
        }
        #region methods
        /// <summary>
        /// Generacja raportu dla TorsaLin
        /// </summary>
        /// <param name="context">Połączenie z bazą danych</param>
        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            String langPath = "";
         
            // Value is cast straight to int, so a boxed value of another type throws
            // InvalidCastException. The first matching entry wins, and without one the value stays
            // 1.
            IEnumerable<int> hotel_idR = from p in parameters where p.Key == "hotel_id" 
                      select (int) p.Value;
            if (hotel_idR.Count() > 0)
            {
                hotel_id = hotel_idR.First();
            }

            // ToString accepts a value of any type, but a null Value throws
            // NullReferenceException.
            IEnumerable<String> langPathR = from p in parameters where p.Key == "langPath"
                                              select (String)p.Value.ToString();
            if (langPathR.Count() > 0)
            {
                langPath = langPathR.First();
            }
            ReservationsSettledIncorrectly.Show(context, hotel_id,langPath);
            
        }

        /// <summary>
        /// Generacja raportu ff
        /// </summary>
        public Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<String, object>> parameters, int hotel_id )
        {
            String langPath = "";
            IEnumerable<String> langPathR = from p in parameters
                                            where p.Key == "langPath"
                                            select (String)p.Value.ToString();
            if (langPathR.Count() > 0)
            {
                langPath = langPathR.First();
            }


            int user_id = 1;
            IEnumerable<int> user_idR = from p in parameters where p.Key == "user_id"
                                          select (int) p.Value;
            if (user_idR.Count() > 0)
            {
                user_id = user_idR.First();
            }
            return new Report();
        }

        /// <summary>
        /// Metoda ustawia listę rodziców raportu
        /// </summary>
        /// <param name="parents">Kategoria raportu</param>
        public void SetParents(params string[] parents)
        {
            // Each name is appended with a | separator. Parent A followed by SetParents("B", "C")
            // gives A|B|C, and later calls keep appending.
            foreach (string s in parents)
            {
                parent += "|" + s;
            }
        }
        #endregion

        #region translate
        private static readonly ResourceManager LocRm = new ResourceManager("ReservationsSettledIncorrectly.ReservationsSettledIncorrectlyReport", typeof(ReservationsSettledIncorrectlyReport).Assembly);
        /// <summary>
        /// Metoda do tłumaczenia nazw
        /// </summary>
        /// <param name="nazwa">Nazwa do przetłumaczenia</param>
        /// <returns>Zwraca przetłumaczoną nazwę</returns>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
        public static Bitmap Timg(String nazwa)
        {
            // The as cast returns null, not an exception, when the entry is missing or is not a
            // Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }
        #endregion


    }
}
