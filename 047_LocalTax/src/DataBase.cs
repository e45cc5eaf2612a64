/*
 * Builds a FastReport local-fee report from stay records in the database, either through a date
 * dialog or for a range given by the caller. LocalTaxReport is the report-list entry: its Generate
 * methods read hotel_id and langPath from a key/value parameter list and call LocalTax.Show or
 * LocalTax.Report. Report stores the connection in the static DataBase.Basic and calls getData,
 * which queries stays overlapping the range and prorates each fee to the days inside it. getData
 * leaves the rows and header texts in static fields that Report passes to the template, so values
 * from one call carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorsaLin;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Data;
using CKWSQL;
using IxvaTo.mod_statystyki;
using System.IO;

namespace LocalTax
{
  /// <summary>
  /// Holds the connection that getData, ConstCeny and ConstOpis query; Report and Show set it
  /// before any query runs.
  /// </summary>
  internal static class DataBase
  {
    private static CAbstractDataBase dataBase;
    public static CAbstractDataBase Basic
    {
      get { return dataBase; }
      set { dataBase = value; }
    }
  }

    public static class LocalTax
    {
        static string obiekt;
        static string tytul;
        static string dz1;
        static string dz2;
        static string dz3;
        /// <summary>
        /// The path argument is used as a plain prefix to LocalTax.frx, so it needs its trailing
        /// separator; failing that, the reports folder under the working directory is tried, and
        /// with neither file the report has no template loaded.
        /// </summary>
        public static FastReport.Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd)
        {
            DataBase.Basic = db;
            getData(dtStr, dtEnd);
            FastReport.Report report = new FastReport.Report();
            if (File.Exists(path + "LocalTax.frx"))
                report.Load(path + "LocalTax.frx");
            else
                if (File.Exists(@"reports\LocalTax.frx"))
                    report.Load(@"reports\LocalTax.frx");

            // tab_1 holds this range's rows only because getData ran just above; "LocalTax" is the
            // data source name the template binds to.
            report.RegisterData(tab_1, "LocalTax");
            report.GetDataSource("LocalTax").Enabled = true;
            report.SetParameterValue("DateNow", DateTime.Now.ToString());
            report.SetParameterValue("DateStart", dtStr);
            report.SetParameterValue("DateEnd", dtEnd);
            report.SetParameterValue("Object", obiekt);
            report.SetParameterValue("Title", tytul);
            report.SetParameterValue("Child1", dz1);
            report.SetParameterValue("Child2", dz2);
            report.SetParameterValue("Child3", dz3);
            return report;
        }
        /// <summary>
        /// Returns without building anything unless the settings dialog closes with OK; otherwise
        /// builds the report for the chosen dates and shows it modally.
        /// </summary>
        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            UstawieniaForm usta = new UstawieniaForm(DataBase.Basic, false, false, true, false);
            if (usta.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            // The chosen end day is passed as the last day of the range, which getData takes in
            // whole.
            FastReport.Report report = Report(db, hotel_id, path, usta.dtStart.Date, usta.dtEnd.Date);
            LocalTaxViewer viewer = new LocalTaxViewer(report);
            viewer.ShowDialog();
        }
        private static DataTable tab_1;
                 
                
       
       
        /// <summary>
        /// Selects stays whose DataOd..DataDo overlaps dtStr..dtEnd, with OplMiejscowa = 1 and
        /// status_id 3 or 4. LiczbaDni counts both end days, so a stay from the 1st to the 10th
        /// gives 10. The two SQL texts differ only in the datediff form each server takes.
        /// </summary>
        public static void getData(DateTime dtStr, DateTime dtEnd)
        {
            DataTable tab = new DataTable();
            Command cmd;
            if (DataBase.Basic is CMySQL)
                cmd = new Command(@"Select Klienci.Nazwisko, Rezerwacje.DataOd, Rezerwacje.DataDo, datediff(Rezerwacje.DataDo, Rezerwacje.DataOd)+1 as LiczbaDni, Rezerwacje.Osob, Rezerwacje.Dzieci1,Rezerwacje.Dzieci2, Rezerwacje.Dzieci3, Rezerwacje.OplataKlimat
 from Rezerwacje join Klienci on(Rezerwacje.KlientID = Klienci.KlientID)
where (Rezerwacje.DataDo>=@DataOd and Rezerwacje.DataOd<=@DataDo AND OplMiejscowa = 1 AND (Rezerwacje.status_id=3 OR Rezerwacje.status_id=4)) ORDER BY Rezerwacje.DataOd, Rezerwacje.DataDo");
            else cmd = new Command(@"Select Klienci.Nazwisko, Rezerwacje.DataOd, Rezerwacje.DataDo, datediff(d, Rezerwacje.DataOd, Rezerwacje.DataDo)+1 as LiczbaDni, Rezerwacje.Osob, Rezerwacje.Dzieci1,Rezerwacje.Dzieci2, Rezerwacje.Dzieci3, Rezerwacje.OplataKlimat
 from Rezerwacje join Klienci on(Rezerwacje.KlientID=Klienci.KlientID)
where (Rezerwacje.DataDo>=@DataOd and Rezerwacje.DataOd<=@DataDo AND OplMiejscowa = 1 AND (Rezerwacje.status_id=3 OR Rezerwacje.status_id=4))  ORDER BY Rezerwacje.DataOd, Rezerwacje.DataDo");
            // Both bounds compare inclusively, so a stay ending on dtStr or starting on dtEnd is
            // selected.
            cmd.AddParameter("DataOd", SqlDbType.DateTime, dtStr);
            cmd.AddParameter("DataDo", SqlDbType.DateTime, dtEnd);
            tab = DataBase.Basic.ExecuteDataTable2(cmd);
            // The const_dec setting KlimSposob acts as a minimum stay length: 9 is handled like 2,
            // and any value above 1 drops stays with fewer LiczbaDni. For example, 3 removes stays
            // of 1 or 2 days, while 0 or 1 keeps all.
            int KlimSposob = ConstCeny("KlimSposob");
            if (KlimSposob == 9) KlimSposob = 2;
            // Walking backward keeps the remaining indices valid whether Delete removes a row at
            // once or only marks it.
            if (KlimSposob > 1)
                for (int i = tab.Rows.Count - 1; i >= 0; i--)
                    if (Convert.ToInt32(tab.Rows[i]["LiczbaDni"]) < KlimSposob) tab.Rows[i].Delete();
            // Removes the rows marked deleted; reading a deleted row's fields in the loop below
            // would throw.
            tab.AcceptChanges();
            tab.Columns.Add("Liczba2", Type.GetType("System.Decimal"));
            tab.Columns.Add("Kwota2", Type.GetType("System.Decimal"));
            // Each branch covers one overlap shape. Liczba2 counts the stay's days inside the
            // range, both ends included, and Kwota2 is OplataKlimat times that count divided by
            // LiczbaDni. Example: a stay from 1 to 10 Jan has LiczbaDni 10 and a fee of 100; for a
            // range of 5 to 31 Jan it takes the second branch, giving 6 days and 6 × 100 / 10 =
            // 60.
            foreach (DataRow row in tab.Rows)
            {
                DateTime o = (DateTime)row["DataOd"];
                DateTime d = (DateTime)row["DataDo"];
                // A stay wholly inside the range keeps its full fee.
                if (o >= dtStr && d <= dtEnd)
                {
                    row["Liczba2"] = (d - o).Days + 1;
                    row["Kwota2"] = row["OplataKlimat"];
                }
                if (o < dtStr && d <= dtEnd && d >= dtStr)
                {
                    row["Liczba2"] = (d - dtStr).Days + 1;
                    double kwota = Convert.ToDouble(row["OplataKlimat"].ToString());
                    double st = ((d - dtStr).Days + 1) * kwota;
                    row["Kwota2"] = (st / Convert.ToInt32(row["LiczbaDni"]));
                }
                if (o >= dtStr && o <= dtEnd && d > dtEnd)
                {
                    row["Liczba2"] = (dtEnd - o).Days + 1;
                    double kwota = Convert.ToDouble(row["OplataKlimat"].ToString());
                    double st = ((dtEnd - o).Days + 1) * kwota;
                    row["Kwota2"] = (st / Convert.ToInt32(row["LiczbaDni"]));
                }
                // When o equals dtStr and d equals dtEnd, the first branch also ran; this one
                // gives the same day count and, since LiczbaDni equals it, the same fee.
                if (o <= dtStr && d >= dtEnd)
                {
                    row["Liczba2"] = (dtEnd - dtStr).Days + 1;
                    double kwota = Convert.ToDouble(row["OplataKlimat"].ToString());
                    double st = ((dtEnd - dtStr).Days + 1) * kwota;
                    row["Kwota2"] = (st / Convert.ToInt32(row["LiczbaDni"]));
                }
            }
            // Only the first row builds obiekt, with Nazwa, Ulica, KodPocztowy and Miejscowosc,
            // and NIP on separate lines. obiekt stays empty when the table has no rows or Nazwa is
            // a single space.
            DataTable dane = DataBase.Basic.ExecuteDataTable("SELECT * FROM [NazwaObiektu] ORDER BY [NazwaObiektuID]");
            obiekt = "";
            if (dane.Rows.Count > 0 && dane.Rows[0]["Nazwa"].ToString() != " ")
            {
                DataRow dr = dane.Rows[0];
                obiekt = String.Format("{0}\r\n{1}\r\n{2} {3}\r\nNIP {4}", dr["Nazwa"].ToString(), dr["Ulica"].ToString(), dr["KodPocztowy"].ToString(), dr["Miejscowosc"].ToString(), dr["NIP"].ToString());
            }
            // tytul comes only from the second row; otherwise it keeps whatever an earlier call
            // left, as dz1 to dz3 do when their text is empty.
            if (dane.Rows.Count > 1 && dane.Rows[1]["Nazwa"].ToString() != " ")
            {
                tytul = dane.Rows[1]["Nazwa"].ToString();
            }
            if (ConstOpis("Dziec1") != "") dz1 = ConstOpis("Dziec1");
            if (ConstOpis("Dziec2") != "") dz2 = ConstOpis("Dziec2");
            if (ConstOpis("Dziec3") != "") dz3 = ConstOpis("Dziec3");
            // These are the column names the template's LocalTax data source uses.
            tab.Columns["Nazwisko"].ColumnName = "Name";
            tab.Columns["DataOd"].ColumnName = "DateFrom";
            tab.Columns["DataDo"].ColumnName = "DateTo";
            tab.Columns["Dzieci1"].ColumnName = "Children1";
            tab.Columns["Dzieci2"].ColumnName = "Children2";
            tab.Columns["Dzieci3"].ColumnName = "Children3";
            tab.Columns["Osob"].ColumnName = "People";
            // The prorated days and fee are the ones reported.
            tab.Columns.Remove("LiczbaDni");
            tab.Columns.Remove("OplataKlimat");
            tab.Columns["Liczba2"].ColumnName = "Days";
            tab.Columns["Kwota2"].ColumnName = "LocalTax";
            // On MySQL, Days is rebuilt as an int column with the same values, so it ends up as
            // the last column.
            if (DataBase.Basic is CMySQL)
            {
                tab.Columns.Add("Days1", typeof(int));
                foreach (DataRow row in tab.Rows) row["Days1"] = row["Days"];
                tab.Columns.Remove("Days");
                tab.Columns["Days1"].ColumnName = "Days";
            }
            tab_1 = tab;
        }
        private static DataTable constCeny;
        private static DataTable constOpis;
        /// <summary>
        /// Loads const_dec on the first call and keeps it for the process, so later calls reuse it
        /// even after DataBase.Basic changes. It matches nazwa with all spaces removed, truncates
        /// cena to int, and needs one matching row, or Rows[0] throws.
        /// </summary>
        private static int ConstCeny(string what)
        {
            if (constCeny == null)
            {
                Command cmd = new Command("SELECT * FROM const_dec");
                constCeny = DataBase.Basic.ExecuteDataTable2(cmd);
            }
            return (int)(decimal)constCeny.Where(x => (x["nazwa"] as string).Replace(" ", "") == what).Rows[0]["cena"];
        }
        /// <summary>
        /// Caches const_opis the same way; nazwa must match exactly, and opis comes back null when
        /// it is not a string.
        /// </summary>
        private static string ConstOpis(string what)
        {
            if (constOpis == null)
            {
                Command cmd = new Command("SELECT * FROM const_opis");
                constOpis = DataBase.Basic.ExecuteDataTable2(cmd);
            }
            return constOpis.Where(x => (x["nazwa"] as string) == what).Rows[0]["opis"] as string;
        }
        /// <summary>
        /// Copy followed by Clear yields the same columns with no rows; ImportRow then adds each
        /// match with its values, so the result is a separate table, empty when nothing matches.
        /// </summary>
        public static DataTable Where(this DataTable dt, Func<DataRow, bool> func)
        {
            DataTable res = dt.Copy();
            res.Clear();
            foreach (DataRow v in dt.Rows)
                if (func(v)) res.ImportRow(v);
            return res;
        }
    }
    public enum DokumentTyp
    {
        Paragon = 1,
        Faktura = 2,
        FakturaZal = 102,
        FakturaKor = 62,
        Rachunek = 3,
        RachunekZal = 23,
    }

    public class LocalTaxReport : IReport
    {
        /// <summary>
        /// Holds a "|"-separated parent path, starting from the resource text and extended by
        /// SetParents.
        /// </summary>
        string parent = T("LocalTaxReports");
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

        List<KeyValuePair<string, object>> parameters;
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

        int position = 6;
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

        string text = T("LocalTaxReport");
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

        string name = "LocalTaxReport";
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
                return (int)ReportType.HistoryReport;
            }
        }


        /// <summary>
        /// Reads the first GuidAttribute on this assembly; without one, indexing [0] throws.
        /// </summary>
        public string GUID
        {
            get
            {
                return ((System.Runtime.InteropServices.GuidAttribute)typeof(LocalTaxReport).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0])
                    .Value.ToString();
            }
        }

        /// <summary>
        /// Parameters must be set before the call. hotel_id must be a boxed int and defaults to 1,
        /// and langPath defaults to "".
        /// </summary>
        public void Generate(CAbstractDataBase context)
        {
            int hotel_id = 1;
            IEnumerable<int> idName2 = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
            if (idName2.Count() > 0) hotel_id = idName2.First();
            string path = "";
            IEnumerable<string> idName = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (idName.Count() > 0) path = idName.First();
            LocalTax.Show(context, hotel_id, path);
        }

        /// <summary>
        /// Uses the given dates and hotel_id with no dialog and returns the report unshown.
        /// </summary>
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
        {
            string path = "";
            IEnumerable<string> idName = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
            if (idName.Count() > 0) path = idName.First();

            IEnumerable<int> idName2 = parameters.Where(p => p.Key == "user_id").Select(p => (int)p.Value);
            if (idName2.Count() > 0) idName2.First();//zeby dzialalo w raporcie przeniesionym do innej przegladarki
            return LocalTax.Report(context, hotel_id, path, from, to);
        }

        TorsaLin.GenerateTimeType generateTime;
        public TorsaLin.GenerateTimeType GenerateTime
        {
            get
            {
                return generateTime;
            }
            set
            {
                generateTime = value;
            }
        }

        /// <summary>
        /// For example, with parent "A", SetParents("B", "C") gives "A|B|C".
        /// </summary>
        public void SetParents(params string[] parents)
        {
            foreach (string parent in parents)
            {
                this.parent += "|" + parent;
            }
        }

        static readonly ResourceManager LocRm = new ResourceManager("LocalTax.LocalTaxReport", typeof(LocalTaxReport).Assembly);

        /// <summary>
        /// ResourceManager.GetString returns null when the name is absent.
        /// </summary>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }

        /// <summary>
        /// Returns null when the resource is missing or is not a Bitmap.
        /// </summary>
        public static Bitmap Timg(string nazwa)
        {
            return LocRm.GetObject(nazwa) as Bitmap;
        }

        public Image Image
        {
            get
            {
                return Timg("img");
            }
        }

        public List<Image> ParentImage
        {
            get
            {
                return new List<Image>() { Timg("imgTexes") };
            }
        }
    }

}
