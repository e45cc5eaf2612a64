/*
 * Builds a FastReport report listing documents paid wholly or partly with one chosen payment form,
 * in one table per document type. Show asks for dates, user and payment form in a dialog and
 * passes them to Report. Report stores the connection in DataBase.Basic, and getData reads through
 * it. getData runs one query, and FormyPlatnosciWybranej splits the result into six static tables.
 * Report then registers those tables as named data sources on the loaded .frx layout. The tables
 * and connection are static fields, so every call overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using FastReport;
using CKWSQL;

using System.IO;

// --- podsumowanie dokumentów wg form płatności ---

namespace SummaryOfTheDocuments
{
  /// <summary>
  /// Values match the dok_typ column, and each one selects the rows for one of the six tables.
  /// </summary>
  public enum DokumentTyp
  {
    Paragon = 1,
    Faktura = 2,
    FakturaZal = 22,
    FakturaKor = 62,
    Rachunek = 3,
    RachunekZal = 23,
  }

  public static class SummaryOfTheDocuments
  {
    private static decimal got;
    private static decimal prz;
    private static decimal kart;
    private static decimal pozos;

    /// <summary>
    /// Each table holds the rows of one DokumentTyp after getData and is replaced on every call.
    /// </summary>
    private static DataTable tabPara;
    private static DataTable tabFak;
    private static DataTable tabFakZ;
    private static DataTable tabFakK;
    private static DataTable tabRach;
    private static DataTable tabRachZ;

    public static Report Report(CAbstractDataBase db, int hotel_id, String path, DateTime dtStr, DateTime dtEnd, int userID, string formaPlaNaz, int formaPlatID)
    {
      // getData reads through DataBase.Basic, so this assignment must come before it.
      DataBase.Basic = db;

      getData(userID, dtStr, dtEnd, hotel_id, formaPlaNaz, formaPlatID);

      Report r = new Report();

      // The layout is looked for under path first, then in a reports folder relative to the
      // working directory. If neither exists, no layout is loaded, but the data is still
      // registered.
      if (File.Exists(path + @"SummaryOfTheSelectedDocuments.frx"))
      {
        r.Load(path + @"SummaryOfTheSelectedDocuments.frx");
      }
      else if (File.Exists(@"reports\SummaryOfTheSelectedDocuments.frx"))
      {
        r.Load(@"reports\SummaryOfTheSelectedDocuments.frx");
      }
      // The names given here must match the data source names used in the layout.
      r.RegisterData(tabPara, "Receipts");
      r.GetDataSource("Receipts").Enabled = true;
      r.RegisterData(tabFak, "Invoices");
      r.GetDataSource("Invoices").Enabled = true;
      r.RegisterData(tabFakZ, "AdvanceInvoices");
      r.GetDataSource("AdvanceInvoices").Enabled = true;
      r.RegisterData(tabFakK, "CorrectionInvoices");
      r.GetDataSource("CorrectionInvoices").Enabled = true;
      r.RegisterData(tabRach, "Bills");
      r.GetDataSource("Bills").Enabled = true;
      r.RegisterData(tabRachZ, "ImprestBills");
      r.GetDataSource("ImprestBills").Enabled = true;
      r.SetParameterValue("DateNow", DateTime.Now.ToString());
      r.SetParameterValue("DateStart", dtStr);
      r.SetParameterValue("DateEnd", dtEnd);
      r.SetParameterValue("DateStart", dtStr);

      return r;
    }

    public static void Show(CAbstractDataBase db, int hotel_id, String path)
    {
      DataBase.Basic = db;

      IxvaTo.mod_statystyki.UstawieniaFormPlatnosci ustawienia = new IxvaTo.mod_statystyki.UstawieniaFormPlatnosci(false, true, true, false);
      if (ustawienia.ShowDialog() == DialogResult.OK)
      {
        DateTime dtStr = ustawienia.dtStart;
        DateTime dtEnd = ustawienia.dtEnd;
        int userID = ustawienia.userID;
        // The dialog's formaID is shifted by one, so a selection of 0 queries payment form id 1.
        int formaPlatID = ustawienia.formaID + 1;
        string formaPlaNaz = ustawienia.formaNazwa;
        SummaryOfTheDocumentsViewer autoWindow = new SummaryOfTheDocumentsViewer(Report(db, hotel_id, path, dtStr, dtEnd, userID, formaPlaNaz, formaPlatID));
        autoWindow.ShowDialog();
      }
    }
    
    /// <summary>
    /// Queries the hotel's documents in the date range where either payment slot uses the chosen
    /// form, then fills the six per-type tables.
    /// </summary>
    private static void getData(int userID, DateTime dtStr, DateTime dtEnd, int HotelID, string formaPlaNaz, int formaPlatID)
    {
      string sqlDok = "SELECT     Klienci.Nazwisko AS Platnik, \r\n     dok_dokument.dok_nrpelny AS Numer, dok_dokument.dok_datawyst AS Data, dok_platnosc1_id, dok_platnosc2_id,\r\n" +
                      "                         dok_wbrutto1, dok_wbrutto2, dok_typ\r\n" +
                      "FROM            dok_dokument LEFT OUTER JOIN\r\n" +
                      "                         Klienci ON dok_dokument.dok_klient_id = Klienci.KlientID\r\n" +
                      "WHERE        dok_dokument.dok_hotel_id = @dok_hotel_id AND (dok_dokument.dok_datawyst >= @DataS) AND (dok_dokument.dok_datawyst < @DataK)\r\n             AND    (dok_platnosc1_id = @FormyPlatnosciID OR dok_platnosc2_id = @FormyPlatnosciID)\r\n";
      // A userID of 0 means no user filter. @UserID is still added below but is not referenced in
      // the SQL.
      if (userID != 0)
      {
        sqlDok = sqlDok + " AND dok_user_id = @UserID";
      }
      sqlDok = sqlDok + "\r\nORDER BY dok_dokument.dok_datawyst, dok_dokument.dok_nrpelny\r\n";
      Command cmdDok = new Command(sqlDok);
      cmdDok.AddParameter("@DataS", System.Data.SqlDbType.DateTime, dtStr);
      // An end time of exactly midnight covers that whole day: the bound moves to the next
      // midnight, and the query uses <. Any other end time is an exclusive bound as given. Seconds
      // are not checked.
      if (dtEnd.Hour == 0 && dtEnd.Minute == 0)
      {
          cmdDok.AddParameter("@DataK", System.Data.SqlDbType.DateTime, dtEnd.AddDays(1));
      } 
      else 
      {
          cmdDok.AddParameter("@DataK", System.Data.SqlDbType.DateTime, dtEnd);
      }
      cmdDok.AddParameter("@UserID", System.Data.SqlDbType.Int, userID);
      cmdDok.AddParameter("@FormyPlatnosciID", System.Data.SqlDbType.Int, formaPlatID);
      // TinyInt limits the hotel id to 0–255.
      cmdDok.AddParameter("@dok_hotel_id", System.Data.SqlDbType.TinyInt, HotelID);

      DataTable tab = DataBase.Basic.ExecuteDataTable(cmdDok);
      // These columns are empty here and are filled per table in FormyPlatnosciWybranej.
      tab.Columns.Add(new DataColumn("Lp", Type.GetType("System.Int32")));
      tab.Columns.Add(new DataColumn("Platnosc", Type.GetType("System.Decimal")));
      tab.Columns.Add(new DataColumn("Razem", Type.GetType("System.Decimal")));

      tabPara = FormyPlatnosciWybranej(DokumentTyp.Paragon, tab, formaPlatID);
      tabFak = FormyPlatnosciWybranej(DokumentTyp.Faktura, tab, formaPlatID);
      tabFakZ = FormyPlatnosciWybranej(DokumentTyp.FakturaZal, tab, formaPlatID);
      tabFakK = FormyPlatnosciWybranej(DokumentTyp.FakturaKor, tab, formaPlatID);
      tabRach = FormyPlatnosciWybranej(DokumentTyp.Rachunek, tab, formaPlatID);
      tabRachZ = FormyPlatnosciWybranej(DokumentTyp.RachunekZal, tab, formaPlatID);
      dtStr.ToShortDateString();
      dtEnd.ToShortDateString();
      if (dtEnd.Hour != 0 || dtEnd.Minute != 0)
      {
          dtStr.ToString();
          dtEnd.ToString();
      }
    }

    /// <summary>
    /// Works on a copy, so the shared query result stays intact for the next document type.
    /// </summary>
    private static DataTable FormyPlatnosciWybranej(DokumentTyp dok_typ, DataTable tabDok1, int formaPlatID)
    {
      DataTable tabFak = tabDok1.Copy(); //kopiuje strukturę i wpisy
      // Data is made writable so that each timestamp can be cut to its date, which the sort by
      // Data, Numer relies on.
      tabFak.Columns["Data"].ReadOnly = false;
      decimal wbrutto1;
      decimal wbrutto2;

      // The loop runs backwards so that rows removed by Delete do not shift indexes that are still
      // to be visited.
      for (int i = tabFak.Rows.Count - 1; i>=0; i--)
      {
        tabFak.Rows[i]["Data"] = ((DateTime)tabFak.Rows[i]["Data"]).Date;
        DataRow row = tabFak.Rows[i];
        
        if (Convert.ToInt32(row["dok_typ"]) != (int)dok_typ)
        {
          row.Delete();
        }
        else
        {
          wbrutto1 = Convert.ToDecimal(row["dok_wbrutto1"]);
          wbrutto2 = Convert.ToDecimal(row["dok_wbrutto2"]);
          row["Platnosc"] = 0;
          // Ids are compared as strings, so the column's numeric type does not matter. For
          // example, with 100 paid by form 1 and 50 by form 2 and formaPlatID 2, Platnosc is 50
          // and Razem is 150. If both slots use the form, both amounts are added.
          if (row["dok_platnosc1_id"].ToString() == formaPlatID.ToString())
          {
            row["Platnosc"] = wbrutto1;
          }
          if (row["dok_platnosc2_id"].ToString() == formaPlatID.ToString())
          {
            row["Platnosc"] = (decimal)row["Platnosc"] + wbrutto2;
          }
          row["Razem"] = wbrutto1 + wbrutto2;
        }
      }

      tabFak.DefaultView.Sort = "Data, Numer";
      // The default view excludes deleted rows, so ToTable keeps only rows of this type, in sorted
      // order.
      tabFak = tabFak.DefaultView.ToTable();
      tabFak.AcceptChanges();

      // Numbering starts at 1 and follows the sorted order.
      for (int i = 0; i<tabFak.Rows.Count; i++)
      {
        tabFak.Rows[i]["Lp"] = i + 1;
      }
			// Helper columns are dropped and the rest renamed to the field names the layout uses.
			tabFak.Columns.Remove("dok_platnosc1_id");
			tabFak.Columns.Remove("dok_platnosc2_id");
			tabFak.Columns.Remove("dok_wbrutto1");
			tabFak.Columns.Remove("dok_wbrutto2");
			tabFak.Columns.Remove("dok_typ");
			tabFak.Columns["Platnik"].ColumnName = "Payer";
			tabFak.Columns["Numer"].ColumnName = "Document";
			tabFak.Columns["Data"].ColumnName = "InvoiceDate";
			tabFak.Columns["Lp"].ColumnName = "Nr";
			tabFak.Columns["Razem"].ColumnName = "Total";
			tabFak.Columns["Platnosc"].ColumnName = "Amount";
      return tabFak;
    }
  }

  /// <summary>
  /// Holds the connection that Report sets and getData uses for its query.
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

}
