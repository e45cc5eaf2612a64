/*
 * Shows the summary report in a maximized preview window. The constructor stores the layout
 * folder, fills the static DataLayer with context, dates and hotel, and runs PrepareData. On Load,
 * the .frx layout is read and DataLayer's tables plus an optional logo are placed in a temporary
 * DataSet. The occupancy and price parameters are then set, and the prepared report is shown in
 * previewControl1. At the end the tables are taken out of that DataSet again, so DataLayer keeps
 * them free for a later DataSet.
 */
using System;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using TorsaLin;
using FastReport;
using CKWSQL;
using System.Collections.Generic;

namespace SummaryOfSelectedTerm
{
    // TS_IGNORE_BEGIN

    public partial class ReportForm : Form
    {
        /// <summary>
        /// This is a prefix joined straight to the file name, so it must end with a separator:
        /// "C:\\rep\\" gives "C:\\rep\\SummaryOfSelectedTerm.frx".
        /// </summary>
        private string path { get; set; }
        /// <summary>
        /// DataLayer is prepared at construction, and Load then builds the preview from it. Errors
        /// during preparation are shown in a message box.
        /// </summary>
        public ReportForm(CAbstractDataBase context, DateTime dt, DateTime dt2, int hotel_id, string path)
        {
            InitializeComponent();
            this.path = path;
            // The hotel is set outside the try, before the context and dates that PrepareData
            // reads.
            DataLayer.hotel_id = hotel_id;

            try
            {
                DataLayer.Context = context;
                DataLayer.DateF = dt;
                DataLayer.DateT = dt2;
                // PrepareData must come after Context, DateF and DateT are assigned, because the
                // tables and counts read on Load come from it.
                DataLayer.PrepareData();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        private void ReportForm_Load(object sender, EventArgs e)
        {


            FastReport.Report Rep = new FastReport.Report();
            // Only the given folder is searched here. If the file is not there, a ReportClass
            // instance is used instead of a loaded layout.
            if (File.Exists(path + "SummaryOfSelectedTerm.frx"))
            {
                Rep.Load(path + "SummaryOfSelectedTerm.frx");

            }
            else
            {
                Rep = new FastReport.ReportClass();
            }
            // The preview target is set before ShowPrepared, so the pages render inside this
            // form's control.
            Rep.Preview = previewControl1;
            DataLayer.Reservations.TableName = "Reservations";
            DataLayer.History.TableName = "History";
            DataSet ds = new DataSet();
            DataTable TabImages = new DataTable("Images");
            TabImages.Columns.Add("Logo", typeof(byte[]));
            try
            {
                if (File.Exists(Application.StartupPath + "\\reports\\logo.jpg"))
                {
                    // Any error while reading the logo is swallowed, and the Images table then has
                    // zero rows.
                    TabImages.Rows.Add(FileToByteArray(Application.StartupPath + "\\reports\\logo.jpg"));
                }
            }
            catch { }
            // A DataTable can belong to only one DataSet, which is why the finally block below
            // removes these tables again.
            ds.Tables.Add(DataLayer.Reservations);
            ds.Tables.Add(DataLayer.Meals);
            ds.Tables.Add(DataLayer.Rooms);
            ds.Tables.Add(DataLayer.Products);
            ds.Tables.Add(DataLayer.History);
            ds.Tables.Add(DataLayer.PaymentMethods);
            ds.Tables.Add(TabImages);
            // An exception anywhere here is shown in a message box, and the tables below are
            // detached from ds in any case.
            try
            {
                Rep.SetParameterValue("OccupiedBeds", DataLayer.OccupiedBeds);
                Rep.SetParameterValue("FreeBeds", DataLayer.FreeBeds);
                Rep.SetParameterValue("OccupiedRooms", DataLayer.OccupiedRooms);
                Rep.SetParameterValue("FreeRooms", DataLayer.FreeRooms);
                Rep.SetParameterValue("AverageBedPrice", DataLayer.AverageBedPrice);
                Rep.SetParameterValue("AverageMealsPrice", DataLayer.AverageMealsPrice);
                Rep.SetParameterValue("AverageRoomPrice", DataLayer.AverageRoomPrice);
                var BedsOccPercent = DataLayer.OccupiedBeds / (DataLayer.OccupiedBeds + DataLayer.FreeBeds);
                var RoomsOccPercent = DataLayer.OccupiedRooms / (DataLayer.OccupiedRooms + DataLayer.FreeRooms);
                Rep.SetParameterValue("OccupiedBedsPercent", BedsOccPercent);
                Rep.SetParameterValue("OccupiedRoomsPercent", RoomsOccPercent);
                Rep.RegisterData(ds, "DataSet");
                Rep.RegisterData(DataLayer.Charts, "Charts");
                Rep.GetDataSource("Reservations").Enabled = true;
                Rep.GetDataSource("Meals").Enabled = true;
                Rep.GetDataSource("Rooms").Enabled = true;
                Rep.GetDataSource("Images").Enabled = true;
                Rep.GetDataSource("Products").Enabled = true;
                Rep.GetDataSource("History").Enabled = true;
                Rep.GetDataSource("Charts").Enabled = true;
                Rep.GetDataSource("Payments").Enabled = true;
                // When Prepare returns false, nothing is shown.
                if (Rep.Prepare()) Rep.ShowPrepared();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                ds.Tables.Remove(DataLayer.Reservations);
                ds.Tables.Remove(DataLayer.Meals);
                ds.Tables.Remove(DataLayer.Products);
                ds.Tables.Remove(DataLayer.PaymentMethods);
                ds.Tables.Remove(DataLayer.History);
                ds.Tables.Remove(DataLayer.Rooms);
                ds.Tables.Remove(TabImages);
            }
        }

        public byte[] FileToByteArray(string fileName)
        {
            // The file is opened read-only, and its length from FileInfo sizes a single ReadBytes
            // call. Both streams are closed by the using blocks.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                var fil = new FileInfo(fileName);
                long numBytes = fil.Length;
                return br.ReadBytes((int)numBytes);
            }
        }
    }
    // TS_IGNORE_END
}
