/*
 * Builds and previews an end-of-day report for one hotel and date, then saves it as a PDF. The
 * constructor fills the static DataLayer fields and calls PrepareData; on Load, the form lays out
 * DataLayer's tables and totals on a FastReport template and shows it in the preview control.
 * Loading depends on the constructor having run first, because it reads DataLayer's tables and
 * figures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using FastReport;
using FastReport.Data;
using CKWSQL;
using System.IO;

namespace EndOfDayReport
{
    public partial class ReportForm : Form
    {
        public ReportForm(CAbstractDataBase context, DateTime dt,int hotel_id, string path, bool? fullPayment = false)
        {
            InitializeComponent();
            this.path = path;
            DataLayer.hotel_id = hotel_id;
            DataLayer.fullPayment = fullPayment.Value;
            try
            {
                DataLayer.Context = context;
                // Keeps only the calendar date and sets the time to 07:00, so 22:15 on a given day
                // becomes 07:00 that same day.
                DataLayer.Date = new DateTime(dt.Year, dt.Month, dt.Day, 7, 0, 0);
                DataLayer.PrepareData();
            }
            catch (Exception ex)
            {
                // A failed data load only shows a message; the form is still created and Load will
                // run on whatever DataLayer holds.
                MessageBox.Show(ex.Message);
            }
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            Report report = new Report();
            // The template is looked up in a set order: first the given path with the file name
            // appended directly (so path must end with a separator), then the reports folder
            // beside the executable, and last the built-in ReportClass.
            if (File.Exists(path + "EndOfDay.frx"))
                report.Load(path + "EndOfDay.frx");
            else if(File.Exists(Application.StartupPath + "\\reports\\EndOfDay.frx"))
                report.Load(Application.StartupPath + "\\reports\\EndOfDay.frx");
            else
                report = new ReportClass();
            report.Preview = previewControl1;
            // These names have to match the data source names that are enabled further down.
            DataLayer.Reservations.TableName = "Reservations";
            DataLayer.History.TableName = "History";

            DataSet dataset = new DataSet();


            // The logo table stays empty when logo.jpg is missing or cannot be read, because read
            // errors are swallowed.
            DataTable dsLogo = new DataTable("Images");
            dsLogo.Columns.Add("Logo", typeof(byte[]));
            try
            {
                if(File.Exists(Application.StartupPath + "\\reports\\logo.jpg"))
                    dsLogo.Rows.Add(new object[] { FileToByteArray(Application.StartupPath + "\\reports\\logo.jpg") });
            }
            catch { }

            // A DataTable can belong to only one DataSet at a time, so these tables are removed
            // again once the report is exported.
            dataset.Tables.Add(DataLayer.Reservations);
            dataset.Tables.Add(DataLayer.Meals);
            dataset.Tables.Add(DataLayer.Rooms);
            dataset.Tables.Add(DataLayer.Products);
            dataset.Tables.Add(DataLayer.History);
            dataset.Tables.Add(DataLayer.PaymentMethods);
            dataset.Tables.Add(dsLogo);

            try
            {
                report.SetParameterValue("OccupiedBeds", DataLayer.OccupiedBeds);
                report.SetParameterValue("FreeBeds", DataLayer.FreeBeds);
                report.SetParameterValue("OccupiedRooms", DataLayer.OccupiedRooms);
                report.SetParameterValue("FreeRooms", DataLayer.FreeRooms);
                report.SetParameterValue("AverageBedPrice", DataLayer.AverageBedPrice);
                report.SetParameterValue("AverageMealsPrice", DataLayer.AverageMealsPrice);
                report.SetParameterValue("AverageRoomPrice", DataLayer.AverageRoomPrice);
                // Each value is the occupied count divided by the total count, a fraction rather
                // than a percentage.
                decimal occupiedBeds = DataLayer.OccupiedBeds / (DataLayer.OccupiedBeds + DataLayer.FreeBeds);
                decimal occupiedRooms = DataLayer.OccupiedRooms / (DataLayer.OccupiedRooms + DataLayer.FreeRooms);
                report.SetParameterValue("OccupiedBedsPercent", occupiedBeds);
                report.SetParameterValue("OccupiedRoomsPercent", occupiedRooms);

                report.RegisterData(dataset, "DataSet");
                report.RegisterData(DataLayer.Charts, "Charts");
                report.GetDataSource("Reservations").Enabled = true;
                report.GetDataSource("Meals").Enabled = true;                
                report.GetDataSource("Rooms").Enabled = true;
                report.GetDataSource("Images").Enabled = true;
                report.GetDataSource("Products").Enabled = true;
                report.GetDataSource("History").Enabled = true;
                report.GetDataSource("Charts").Enabled = true;
                report.GetDataSource("Payments").Enabled = true;
                // The preview is shown only when Prepare succeeds, but the PDF export after it
                // runs either way.
                if (report.Prepare())  
                    report.ShowPrepared();
                var exp = new FastReport.Export.Pdf.PDFExport();
                // The file name carries the report date, so a later run for the same date
                // overwrites it.
                exp.Export(report, Application.StartupPath + "//reports//EndOfDay_" + DataLayer.Date.ToString("dd_MM_yyyy") + ".pdf");
                dataset.Tables.Remove(DataLayer.Reservations);
                dataset.Tables.Remove(DataLayer.Meals);
                dataset.Tables.Remove(DataLayer.Products);
                dataset.Tables.Remove(DataLayer.PaymentMethods);
                dataset.Tables.Remove(DataLayer.History);
                dataset.Tables.Remove(DataLayer.Rooms);
                dataset.Tables.Remove(dsLogo);
            }
            catch (Exception ex)
            {
                // Clearing the tables on error detaches DataLayer's tables so another DataSet can
                // take them.
                dataset.Tables.Clear();
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Reads the whole file in one call, using the length from FileInfo cast to int.
        /// </summary>
        public byte[] FileToByteArray(string fileName)
        {
            var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            var br = new BinaryReader(fs);
            FileInfo fileInf = new FileInfo(fileName);
            long numBytes = fileInf.Length;
            return br.ReadBytes((int)numBytes);
        }
    }
}
