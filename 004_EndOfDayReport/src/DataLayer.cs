using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CKWSQL;
using FastReport;
using Summary = SummaryOfSelectedTerm.DataLayer;

namespace EndOfDayReport
{
    /// <summary>
    /// Data of one report day: the summary data layer over the day from Date (07:00) to the next
    /// day's 07:00, whose last second is left to the next day, as the summary counts both ends of its
    /// range and the day counts once.
    /// </summary>
    public static class DataLayer
    {
        /// <summary>Kept for the caller; no figure depends on it.</summary>
        public static bool fullPayment;

        public static int hotel_id { get { return Summary.hotel_id; } set { Summary.hotel_id = value; } }
        public static CAbstractDataBase Context { get { return Summary.Context; } set { Summary.Context = value; } }
        public static DateTime Date { get { return Summary.DateF; } set { Summary.DateF = value; Summary.DateT = value.AddDays(1).AddSeconds(-1); } }

        public static void PrepareData() { Summary.PrepareData(); }

        public static DataTable Reservations { get { return Summary.Reservations; } }
        public static DataTable History { get { return Summary.History; } }
        public static DataTable Meals { get { return Summary.Meals; } }
        public static DataTable Rooms { get { return Summary.Rooms; } }
        public static DataTable Products { get { return Summary.Products; } }
        public static DataTable PaymentMethods { get { return Summary.PaymentMethods; } }
        public static DataTable Charts { get { return Summary.Charts; } }
        public static decimal OccupiedBeds { get { return Summary.OccupiedBeds; } }
        public static decimal FreeBeds { get { return Summary.FreeBeds; } }
        public static decimal OccupiedRooms { get { return Summary.OccupiedRooms; } }
        public static decimal FreeRooms { get { return Summary.FreeRooms; } }
        public static decimal AverageBedPrice { get { return Summary.AverageBedPrice; } }
        public static decimal AverageMealsPrice { get { return Summary.AverageMealsPrice; } }
        public static decimal AverageRoomPrice { get { return Summary.AverageRoomPrice; } }

        /// <summary>
        /// The report of the day starting at 07:00 on date, with its data and figures registered
        /// as the preview registers them; the template is looked up as the preview does.
        /// </summary>
        public static Report GetReport(CAbstractDataBase context, DateTime date, int hotel_id, string path, bool fullPayment)
        {
            DataLayer.hotel_id = hotel_id;
            DataLayer.fullPayment = fullPayment;
            Context = context;
            Date = new DateTime(date.Year, date.Month, date.Day, 7, 0, 0);
            PrepareData();

            Report report = new Report();
            if (File.Exists(path + "EndOfDay.frx"))
                report.Load(path + "EndOfDay.frx");
            else if (File.Exists(Application.StartupPath + "\\reports\\EndOfDay.frx"))
                report.Load(Application.StartupPath + "\\reports\\EndOfDay.frx");
            else
                report = new ReportClass();
            Reservations.TableName = "Reservations";
            History.TableName = "History";
            DataTable images = new DataTable("Images");
            images.Columns.Add("Logo", typeof(byte[]));
            if (File.Exists(Application.StartupPath + "\\reports\\logo.jpg"))
                images.Rows.Add(File.ReadAllBytes(Application.StartupPath + "\\reports\\logo.jpg"));

            // As in the preview, a failure here is passed on.
            try
            {
                report.SetParameterValue("OccupiedBeds", OccupiedBeds);
                report.SetParameterValue("FreeBeds", FreeBeds);
                report.SetParameterValue("OccupiedRooms", OccupiedRooms);
                report.SetParameterValue("FreeRooms", FreeRooms);
                report.SetParameterValue("AverageBedPrice", AverageBedPrice);
                report.SetParameterValue("AverageMealsPrice", AverageMealsPrice);
                report.SetParameterValue("AverageRoomPrice", AverageRoomPrice);
                report.SetParameterValue("OccupiedBedsPercent", OccupiedBeds + FreeBeds == 0 ? 0 : OccupiedBeds / (OccupiedBeds + FreeBeds));
                report.SetParameterValue("OccupiedRoomsPercent", OccupiedRooms + FreeRooms == 0 ? 0 : OccupiedRooms / (OccupiedRooms + FreeRooms));
                foreach (DataTable table in new[] { Reservations, Meals, Rooms, Products, History, PaymentMethods, images, Charts })
                {
                    report.RegisterData(table, table.TableName);
                    report.GetDataSource(table.TableName).Enabled = true;
                }
            }
            catch { throw; }
            return report;
        }
    }
}
