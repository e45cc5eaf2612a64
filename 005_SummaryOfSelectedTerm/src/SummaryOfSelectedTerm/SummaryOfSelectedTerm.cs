/*
 * Connects the summary report to the TorsaLin.IReport host. Its properties give the position,
 * name, localized text, assembly GUID and parent chain. Generate either opens ConfigForm for the
 * user or builds a FastReport directly. The direct path fills the static DataLayer and runs
 * PrepareData. getReport then loads the layout, puts DataLayer's tables and a logo table into a
 * DataSet, and sets the occupancy and price parameters. It returns the report without preparing
 * it. Localized strings and the icon come from the assembly resources through LocRm.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using FastReport;
using TorsaLin;
using CKWSQL;
using System.Windows.Forms;
using System.IO;
namespace SummaryOfSelectedTerm
{
    public class SummaryOfSelectedTerm: TorsaLin.IReport
    {
        private int position = 5;
        public int Position { get { return position; } set { position = value; } }

        private string name = "Summary of selected term";
        public string Name { get { return name; } set { name = value; } }

        /// <summary>
        /// T runs when an instance is created, after the static LocRm below has been initialised.
        /// If the key is missing, ResourceManager returns null.
        /// </summary>
        private string text = T("SummaryOfSelectedTerm");
        public string Text { get { return text; } set { text = value; } }

        public int Type { get { return 1; } }

        /// <summary>
        /// Reads the first GuidAttribute on the assembly. If the assembly has none, indexing [0]
        /// throws.
        /// </summary>
        public string GUID { get { return ((GuidAttribute)typeof(SummaryOfSelectedTerm).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value.ToString(); } }

        private string parent = "";
        public string Parent { get { return parent; } set { parent = value; } }

        private List<KeyValuePair<String, object>> parameters;
        public List<KeyValuePair<String, object>> Parameters { get { return parameters; } set { parameters = value; } }

        /// <summary>
        /// The setter discards its value, so the getter always returns DATE_INTERVAL_AND_HOTELS.
        /// </summary>
        public GenerateTimeType GenerateTime { get { return GenerateTimeType.DATE_INTERVAL_AND_HOTELS; } set { } }

        public void Generate(CAbstractDataBase context)
        {
            // ShowDialog blocks until ConfigForm closes. The form gets the stored parameters
            // field, not a list passed in.
            new ConfigForm(context, parameters).ShowDialog();
        }
        // TS_IGNORE_BEGIN
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<String, object>> parameters, int hotel_id)
        {
            DataLayer.hotel_id = hotel_id;
            // A failure in PrepareData is passed on to the caller, and no report is built from
            // whatever DataLayer holds.
            DataLayer.Context = context;
            DataLayer.DateF = from;
            DataLayer.DateT = to;
            // PrepareData reads the context, dates and hotel set just above, so those assignments
            // must come first.
            DataLayer.PrepareData();
            var lngPath = "";

            // If several langPath entries exist, the first one wins. If there are none, lngPath
            // stays "" and the layout is looked up relative to the working folder before the
            // startup fallback.
            var lp = from p in parameters where p.Key == "langPath" select p.Value.ToString();
            if (lp.Count()>0)
            {
                lngPath = lp.First();
            }
            return getReport(lngPath);
        }
        // TS_IGNORE_END
        public void SetParents(params string[] parents)
        {
            // Each name is added with a leading "|": starting from "" and given ("A","B"), parent
            // becomes "|A|B". Later calls keep appending to it.
            foreach (string par in parents)
                this.parent += "|" + par;
        }

        private FastReport.Report getReport(string path)
        {
            FastReport.Report Rep = new FastReport.Report();
            // The layout is searched in the language path first, then in the startup reports
            // folder, and otherwise a ReportClass instance is used.
            if (File.Exists(path + "SummaryOfSelectedTerm.frx"))
            {
                Rep.Load(path + "SummaryOfSelectedTerm.frx");
            }
            else if (File.Exists(Application.StartupPath + "\\reports\\SummaryOfSelectedTerm.frx"))
            {
                Rep.Load(Application.StartupPath + "\\reports\\SummaryOfSelectedTerm.frx");
            }
            else
            {
                Rep = new FastReport.ReportClass();
            }
            // These names must match the data source names the report later asks for through
            // GetDataSource.
            DataLayer.Reservations.TableName = "Reservations";
            DataLayer.History.TableName = "History";
            DataSet ds = new DataSet();
            DataTable TabImages = new DataTable("Images");
            TabImages.Columns.Add("Logo", typeof(byte[]));
            try
            {
                if (File.Exists(Application.StartupPath + "\\reports\\logo.jpg"))
                {
                    TabImages.Rows.Add(FileToByteArray(Application.StartupPath + "\\reports\\logo.jpg"));
                }
            }
            catch { }
            // None of these tables may already belong to another DataSet, because
            // DataTableCollection.Add throws for a table that has one.
            ds.Tables.Add(DataLayer.Reservations);
            ds.Tables.Add(DataLayer.Meals);
            ds.Tables.Add(DataLayer.Rooms);
            ds.Tables.Add(DataLayer.Products);
            ds.Tables.Add(DataLayer.History);
            ds.Tables.Add(DataLayer.PaymentMethods);
            ds.Tables.Add(TabImages);
            // An exception here is passed on, so no partly set report is returned.
            try
            {
                Rep.SetParameterValue("OccupiedBeds", DataLayer.OccupiedBeds);
                Rep.SetParameterValue("FreeBeds", DataLayer.FreeBeds);
                Rep.SetParameterValue("OccupiedRooms", DataLayer.OccupiedRooms);
                Rep.SetParameterValue("FreeRooms", DataLayer.FreeRooms);
                Rep.SetParameterValue("AverageBedPrice", DataLayer.AverageBedPrice);
                Rep.SetParameterValue("AverageMealsPrice", DataLayer.AverageMealsPrice);
                Rep.SetParameterValue("AverageRoomPrice", DataLayer.AverageRoomPrice);
                // This is the share of all beds that are occupied, e.g. 30 occupied and 10 free
                // give 30 over 40; with no beds (or rooms) set up at all it is 0.
                var BedsOccPercent = DataLayer.OccupiedBeds + DataLayer.FreeBeds == 0 ? 0 : DataLayer.OccupiedBeds / (DataLayer.OccupiedBeds + DataLayer.FreeBeds);
                var RoomsOccPercent = DataLayer.OccupiedRooms + DataLayer.FreeRooms == 0 ? 0 : DataLayer.OccupiedRooms / (DataLayer.OccupiedRooms + DataLayer.FreeRooms);
                Rep.SetParameterValue("OccupiedBedsPercent", BedsOccPercent);
                Rep.SetParameterValue("OccupiedRoomsPercent", RoomsOccPercent);
                // Each table in ds is registered under its TableName. Charts is registered on its
                // own because it is not in ds.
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
            }
            catch { throw; }

            return Rep;
        }

        // TS_IGNORE_BEGIN
        public byte[] FileToByteArray(string fileName)
        {
            // Reads the whole file with one ReadBytes call, sized from the FileInfo length.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                var fil = new FileInfo(fileName);
                long numBytes = fil.Length;
                return br.ReadBytes((int)numBytes);
            }
        }
        // TS_IGNORE_END

        private static readonly System.Resources.ResourceManager
            LocRm = new System.Resources.ResourceManager("SummaryOfSelectedTerm.SummaryOfSelectedTerm", typeof(SummaryOfSelectedTerm).Assembly);

        public static String T(String nazwa)
        {
            // Returns null when the resource set has no string for the key.
            return LocRm.GetString(nazwa);
        }

        /// <summary>
        /// Returns null if the resources hold no "img" object.
        /// </summary>
        public System.Drawing.Image Image { get { return (System.Drawing.Image)LocRm.GetObject("img"); } }

        /// <summary>The report sits at the top level, with no parent items to draw.</summary>
        public List<System.Drawing.Image> ParentImage { get { return null; } }
    }

}
