/*
 * Exposes the reservation activity report through IReport, with properties giving its localized
 * menu text, parent group, position and images from this type's resources. Generate(context) reads
 * hotel_id and langPath from Parameters and opens StartForm. The overload taking dates copies the
 * context, range and hotel into DataLayer's static fields and then builds the report. getReport
 * loads the ReservationChanges.frx layout, fills a DataSet from DataLayer's three getters and
 * registers it. Parameters must be set before either Generate runs, since both query it.
 */
using CKWSQL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FastReport;
using FastReport.Data;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Runtime.InteropServices;
using TorsaLin;
using System.Data;
using System.Windows.Forms;

namespace ReservationActivitiesReport
{
    public class ReservationsActivities : IReport
    {
        /// <summary>
        /// Looks up strings and images in the resources tied to this type; shared by T, Timg and
        /// the text field initializer.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager(typeof(ReservationsActivities));
       
        private List<KeyValuePair<string, object>> _parameters;

        
        #region IReport Members

        #region Properties
      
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

     
        public List<KeyValuePair<string, object>> Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {

                _parameters = value;
            }
        }

      
        public string Parent
        {
            get
            {
                return T("ReservationReports");
            }
            set
            {
               
            }
        }

      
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

        private string name = "ReservationChanges";

        private int position = 6;

        /// <summary>
        /// Filled at construction by a resource lookup; ResourceManager.GetString returns null if
        /// the key is missing.
        /// </summary>
        private string text = T("ReservationChanges");

        public int Type
        {
            get { return 1; }
        }

        public String GUID
        {
            get
            {
                // Takes the first GuidAttribute of this assembly; indexing [0] throws if the
                // assembly carries none.
                return ((GuidAttribute)typeof(ReservationsActivities).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value.ToString();
            }
        }

        public DateTime From
        {
            get;
            set;
        }

        public DateTime To
        {
            get;
            set;
        }

        public GenerateTimeType GenerateTime
        {
            get { return GenerateTimeType.AfterPrint; }
            set { ; }
        }
        public Image Image
        {
            get { return Timg("img"); }
        }
        public List<Image> ParentImage
        {
            get
            {
                // A new list holding one image is built on every read.
                List<Image> list = new List<Image>();
                list.Add(Timg("imgReservations"));

                return list;
            }
        }

        #endregion

       
        #region Methods
        /// <summary>
        /// hotel_id defaults to 1 and the language path to empty when Parameters has no matching
        /// key. The hotel_id value must be a boxed int, or the cast in the query throws. Each query
        /// is enumerated twice, once by Count and once by First. StartForm is shown without
        /// waiting, so this method returns at once.
        /// </summary>
        public void Generate(CKWSQL.CAbstractDataBase context)
        {
            int hotel_id=1;
            string path = "";
            var query = from p in _parameters
                        where p.Key == "hotel_id"
                        select (int)p.Value;
            if (query.Count() > 0)
            {
                hotel_id = query.First();
            }
            var query1 = from p in _parameters
                         where p.Key == "langPath"
                         select p.Value.ToString();
            if (query1.Count() > 0)
            {
                path = query1.First();
            }
            new StartForm(context,hotel_id,path).Show();
        }

        public FastReport.Report Generate(CKWSQL.CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            // Set outside the try block, so it is assigned even if the steps below fail.
            DataLayer.hotel_id = hotel_id;
            //Przygotowanie danych
            try
            {
                DataLayer.context = context;
                DataLayer.From = from;
                DataLayer.To = to;
                DataLayer.PrepareData();
            }
            catch (Exception ex)
            {
                // Any failure while setting DataLayer state or preparing data is shown to the user
                // and yields a null report.
                MessageBox.Show(ex.Message);
                return null;
            }
            #region Wyliczenie parametrów
            string path = "";
            // The language path comes from the Parameters property, not from the parameters
            // argument.
            var langPathQuery = from p in _parameters
                                where p.Key == "langPath"
                                select p.Value.ToString();
            if (langPathQuery.Count() > 0)
            {
                path = langPathQuery.First();
            }
            #endregion
            //Wygenerowanie raportu
            return getReport(path);
        }
        public void SetParents(params string[] parents)
        {
            foreach (var item in parents)
            {
                Parent = Parent + "|" + item;
            }
        }
        /// <summary>
        /// The path is prefixed directly to the file name, so it needs its own trailing separator:
        /// lang\ gives lang\ReservationChanges.frx. The fallback is a reports folder relative to
        /// the working directory. If neither file exists, the user is told and null is returned.
        /// </summary>
        private Report getReport(string path)
        {
            Report report = new Report();
            //Ładowanie raportu
            if (File.Exists(path + "ReservationChanges.frx"))
                report.Load(path + "ReservationChanges.frx");
            else if (File.Exists("reports\\ReservationChanges.frx"))
                report.Load("reports\\ReservationChanges.frx");
            else
            {
                MessageBox.Show("The file of report isn't existed");
                return null;
            }

            //Wczytanie danych
            DataSet dataSet = new DataSet();
            // These queries run outside the try below, so database errors reach the caller. Each
            // table's name is what GetDataSource looks up.
            dataSet.Tables.Add(DataLayer.GetNewReservations());
            dataSet.Tables.Add(DataLayer.GetModifiedReservations());
            dataSet.Tables.Add(DataLayer.GetDeletedReservations());
           
            #region Ustawienie parametrów
            // Exceptions here are swallowed, so a missing parameter or data source skips the
            // remaining steps and the report is still returned.
            try
            {
                //Ustawienie parametrów z okna
                report.SetParameterValue("From", DataLayer.From);
                report.SetParameterValue("To", DataLayer.To);
               

                report.RegisterData(dataSet, "DataSet");
                report.GetDataSource("DeletedReservations").Enabled = true;
                report.GetDataSource("ModifiedReservations").Enabled = true;
                report.GetDataSource("AddedReservations").Enabled = true;
            }
            catch
            { 
            }
            #endregion
            return report;
        }
        #endregion
        #endregion


        #region Resources
        /// <summary>
        /// Methods return string from resource
        /// </summary>
        /// <param name="nazwa">resource name</param>
        /// <returns></returns>
        public static String T(String nazwa)
        {
            // Returns null when the resource key is absent.
            return LocRm.GetString(nazwa);
        }
      
        /// <summary>
        /// Methods return object from resource
        /// </summary>
        /// <param name="nazwa">resource name</param>
        /// <returns></returns>
        public static Bitmap Timg(String nazwa)
        {
            // The as cast yields null if the resource is missing or is not a Bitmap.
            return LocRm.GetObject(nazwa) as Bitmap;
        }
        #endregion
    }

}
