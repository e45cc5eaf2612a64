/*
 * Builds a report table of documents whose type exceeds 100 within a date range. getData runs two
 * queries, matches each document to its customer's name and tax number, and writes formatted
 * amounts into a static table. Report then loads a FastReport template and binds that table and
 * the date parameters to it. Show first asks for the date range through a settings dialog, then
 * passes the built report to a viewer. Because the table lives in a static field, getData must
 * finish before RegisterData, and every caller shares the last result.
 */
using System;
using System.Windows.Forms;
using CKWSQL;
using System.Data;
using FastReport;
using System.IO;
using FastReport.Data;

namespace SaleCanceled
{
 public static class SaleCanceled
 {
  /// <summary>
  /// Filled by getData and read by Report; holds only the most recent query result.
  /// </summary>
  static DataTable tab_1;

  public static Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd)
  {
   DataBase.Basic = db;

   DataBase.Basic = db;

   getData(hotel_id, dtStr, dtEnd);
   Report rep = new Report();

   // The caller's path is joined without a separator, so it must end with one. If neither template
   // exists, the report stays empty but the data is still registered.
   if (File.Exists(path + "SaleCanceled.frx"))
   {
    rep.Load(path + "SaleCanceled.frx");
   }
   else if (File.Exists("reports\\SaleCanceled.frx"))
   {
    rep.Load("reports\\SaleCanceled.frx");
   }

   rep.RegisterData(tab_1, "SalesCanceled");
   // Turned on so the template can read the registered table.
   rep.GetDataSource("SalesCanceled").Enabled = true;

   // DateNow is passed as text in the current culture's format, while the range bounds stay
   // DateTime values.
   rep.SetParameterValue("DateNow", DateTime.Now.ToString());
   rep.SetParameterValue("DateStart", dtStr);
   rep.SetParameterValue("DateEnd", dtEnd);

   return rep;
  }

  public static void Show(CAbstractDataBase db, int hotel_id, string path)
  {
   DataBase.Basic = db;

   IxvaTo.mod_statystyki.UstawieniaForm sett = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, false, true, false);
   if (sett.ShowDialog() != DialogResult.OK) return;
   DateTime dtStr = sett.dtStart.Date;
   // The end is moved to the last moment of the chosen day so sales on the whole last chosen day
   // fall inside the inclusive upper bound.
   DateTime dtEnd = sett.dtEnd.Date.AddDays(1).AddMilliseconds(-3);

   SaleCanceledViewer saleDaily = new SaleCanceledViewer(SaleCanceled.Report(db, hotel_id, path, dtStr, dtEnd));
   saleDaily.ShowDialog();
  }

  public static void getData(int hotel_id, DateTime DataS, DateTime DataE)
  {
   DataTable tabX = new DataTable();
   DataTable Tab2_1 = new DataTable();
   Tab2_1.Columns.Add("No");
   Tab2_1.Columns.Add("Document");
   Tab2_1.Columns.Add("Customer");
   Tab2_1.Columns.Add("NIP");
   Tab2_1.Columns.Add("Netto");
   Tab2_1.Columns.Add("VAT");
   Tab2_1.Columns.Add("Brutto");

   DataTable tablicaKlientow = new DataTable();

   // Both bounds are inclusive. With Show's end set just before midnight, choosing days 1 to 3
   // covers sales from the start of day 1 through the end of day 3.
   Command cmd = new Command("SELECT * FROM dok_dokument WHERE (dok_typ>100) AND (dok_datasprz>=@DataS) AND (dok_datasprz<=@DataE)");
   cmd.AddParameter("@DataS", SqlDbType.DateTime, DataS);
   cmd.AddParameter("@DataE", SqlDbType.DateTime, DataE);
   DataTable SalesTab = DataBase.Basic.ExecuteDataTable2(cmd);

   // Fetches the customers of the same documents; it is used only to look up a name and NIP for
   // each sales row.
   cmd = new Command(@"SELECT dok_dokument.dok_klient_id, Klienci.*
FROM            Klienci INNER JOIN
                         dok_dokument ON Klienci.KlientID = dok_dokument.dok_klient_id WHERE (dok_dokument.dok_typ>100) AND (dok_dokument.dok_datasprz>=@DataS) AND (dok_dokument.dok_datasprz<=@DataE)");
   cmd.AddParameter("@DataS", SqlDbType.DateTime, DataS);
   cmd.AddParameter("@DataE", SqlDbType.DateTime, DataE);

   tablicaKlientow = DataBase.Basic.ExecuteDataTable2(cmd);

   int licznik = 0;

   foreach (DataRow dr_1 in SalesTab.Rows)
   {
    licznik++;
    DataRow v2r_1 = Tab2_1.NewRow();

    // These casts require non-null decimal columns; a DBNull value throws InvalidCastException.
    decimal netto = (decimal)dr_1["dok_wnetto"];
    decimal brutto = (decimal)dr_1["dok_wbrutto1"] + (decimal)dr_1["dok_wbrutto2"];
    // VAT is derived from the totals. For example, net 100.00 with gross parts 100.00 and 23.00
    // gives gross 123.00 and VAT 23.00.
    decimal vat = brutto - netto;

    v2r_1["No"] = licznik.ToString();
    v2r_1["Document"] = dr_1["dok_nrpelny"];

    object klient_id = dr_1["dok_klient_id"];

    // A missing customer id leaves 0, which matches no row unless a customer has ID 0, so Customer
    // and NIP stay empty.
    int id = 0;
    if (klient_id != null && klient_id != DBNull.Value && klient_id.ToString() != "")
    {
     id = int.Parse(dr_1["dok_klient_id"].ToString());
    }

    v2r_1["Customer"] = "";
    v2r_1["NIP"] = "";

    // Linear scan of the joined rows. A customer appears once per document, so several rows may
    // match, all carrying the same name and NIP.
    foreach (DataRow dr in tablicaKlientow.Rows)
    {
     int klientId = (int)dr["KlientID"];
     if (id == klientId)
     {
      v2r_1["Customer"] = dr["Nazwisko"];
      v2r_1["NIP"] = dr["NIP"];
     }
    }

    // F2 fixes two decimals and stores text, not numbers; the decimal separator follows the
    // current culture.
    v2r_1["Netto"] = netto.ToString("F2");
    v2r_1["VAT"] = vat.ToString("F2");
    v2r_1["Brutto"] = brutto.ToString("F2");

    Tab2_1.Rows.Add(v2r_1);
   }

   tab_1 = Tab2_1;
  }
 }
}
