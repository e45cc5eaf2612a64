/*
 * Builds a FastReport sales report that totals gross amounts per staff member and per payment
 * form, split into six document kinds. Report stores the database in the static DataBase holder
 * and calls getData, which queries documents and fills six static tables. It then registers those
 * tables as named data sources on a loaded .frx template. getData runs SalesByStaffAndPayment once
 * per document kind on copies of the same query result, and that method uses AddToPaymentForm to
 * add each amount into the current user's block of rows. Show asks for dates and user in a dialog
 * before going through Report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using System.Data;
using FastReport;
using System.IO;

namespace TotalSales
{
    public static class TotalSales
    {
       
        #region report
		/// <summary>
		/// Generate report TotalSales
		/// </summary>
        public static Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int userID)
        {
            // Must be set before getData, which reads the connection only from DataBase.Basic.
            DataBase.Basic = db;

            getData(userID, dtStr, dtEnd, hotel_id);
  
            Report report = new Report(); //fastreporta

            // The template is looked up first under the given path prefix, then in a relative
            // reports folder; if neither file exists, no template is loaded.
            if (File.Exists(path + "TotalSalesByStaffAndByPayment.frx"))
                report.Load(path + "TotalSalesByStaffAndByPayment.frx"); //wczytanie raportu
            else if (File.Exists("reports\\TotalSalesByStaffAndByPayment.frx"))
                report.Load("reports\\TotalSalesByStaffAndByPayment.frx");

            //wczytanie źródeł danych
            report.RegisterData(tabPara, "Receipts");
            report.GetDataSource("Receipts").Enabled = true;
            report.RegisterData(tabFak, "Invoices");
            report.GetDataSource("Invoices").Enabled = true;
            report.RegisterData(tabFakZ, "AdvanceInvoices");
            report.GetDataSource("AdvanceInvoices").Enabled = true;
            report.RegisterData(tabFakK, "CorrectionInvoices");
            report.GetDataSource("CorrectionInvoices").Enabled = true;
            report.RegisterData(tabRach, "Bills");
            report.GetDataSource("Bills").Enabled = true;
            report.RegisterData(tabRachZ, "ImprestBills");
            report.GetDataSource("ImprestBills").Enabled = true;

            //wczytanie parametrów
            report.SetParameterValue("DateNow", DateTime.Now.ToString());
            report.SetParameterValue("DateStart", dtStr);
            report.SetParameterValue("DateEnd", dtEnd);

            return report;
            
        }
		/// <summary>
		/// Dont call this method. You should use Generate method.
		/// </summary>
		public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaForm cForm = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic,
                true,
                true,
                true,
                false);
            if (cForm.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }

            DateTime dtStr = cForm.dtStart.Date;
            // getData moves a midnight end to the next midnight, so the selected end day is included.
            DateTime dtEnd = cForm.dtEnd.Date;
            int userID = cForm.userID; //-1 oznacza wszyscy użytkownicy

            new TotalSalesViewer(Report(db, hotel_id, path, dtStr, dtEnd, userID)).ShowDialog(); //wywołanie podglądu raportu
        }
        #endregion

        #region pobranie danych z bazy
		/// <summary>
		/// Gets all data from DB.
		/// </summary>
        public static void getData(int userID, DateTime dtStr, DateTime dtEnd, int HotelID)
        {
            //pobranie bazowych tabel
            Command command = new Command("SELECT * FROM [FormyPlatnosci]");
            DataTable tab5 = DataBase.Basic.ExecuteDataTable(command);
            command = new Command("SELECT * FROM [Users]");
            DataTable tab6 = DataBase.Basic.ExecuteDataTable(command);

            // Issue dates are bounded half-open: from @DataS inclusive up to @DataK exclusive.
            string query = @"
SELECT        dok_user_id, dok_platnosc1_id, dok_platnosc2_id, dok_wbrutto1, dok_wbrutto2, dok_typ
FROM            dok_dokument
WHERE     dok_dokument.dok_hotel_id = @dok_hotel_id AND (dok_datawyst >= @DataS) AND (dok_datawyst < @DataK)";

            // Only a userID of 0 leaves the user filter out; any other value adds it.
            if (userID != 0) //jeżeli nie wszyscy
            {
                query += @" AND dok_user_id = @UserID";
            }
            // Sorting by user is required, because SalesByStaffAndPayment starts a new block of
            // payment rows whenever dok_user_id changes; unsorted rows would split one user into
            // several blocks.
            query += @"
ORDER BY dok_user_id
;";
            command = new Command(query);
            command.AddParameter("@DataS", System.Data.SqlDbType.DateTime, dtStr);
            // An end at exactly midnight is pushed one more day, so the end day is included.
            if (dtEnd.Hour == 0 && dtEnd.Minute == 0)
            {
                command.AddParameter("@DataK", System.Data.SqlDbType.DateTime, dtEnd.AddDays(1));
            }
            else
            {
                command.AddParameter("@DataK", System.Data.SqlDbType.DateTime, dtEnd);
            }
            // @UserID is added even when the query text has no user filter.
            command.AddParameter("@UserID", System.Data.SqlDbType.Int, userID);
            command.AddParameter("@dok_hotel_id", System.Data.SqlDbType.TinyInt, HotelID);
            DataTable tabDok = DataBase.Basic.ExecuteDataTable(command);

            // Empty table that serves as the output template; each call below works on its own
            // copy, so this table stays empty.
            DataTable tabPom = new DataTable("Paragony");
            tabPom.Columns.Add(new DataColumn("User", System.Type.GetType("System.String")));
            tabPom.Columns.Add(new DataColumn("PlatnoscID", System.Type.GetType("System.Int32")));
            tabPom.Columns.Add(new DataColumn("Platnosc", System.Type.GetType("System.String")));
            tabPom.Columns.Add(new DataColumn("Brutto", System.Type.GetType("System.Decimal")));

            // The empty template goes in as the method's tabDok1 and the query result as tabPom1,
            // so inside the method tabDok is the output and tabPom holds the documents.
            tabPara = SalesByStaffAndPayment(DokumentTyp.Paragon, tabPom, tabDok, tab5, tab6);
            tabFak = SalesByStaffAndPayment(DokumentTyp.Faktura, tabPom, tabDok, tab5, tab6);
            tabFakZ = SalesByStaffAndPayment(DokumentTyp.FakturaZal, tabPom, tabDok, tab5, tab6);
            tabFakK = SalesByStaffAndPayment(DokumentTyp.FakturaKor, tabPom, tabDok, tab5, tab6);
            tabRach = SalesByStaffAndPayment(DokumentTyp.Rachunek, tabPom, tabDok, tab5, tab6);
            tabRachZ = SalesByStaffAndPayment(DokumentTyp.RachunekZal, tabPom, tabDok, tab5, tab6);

        }
		/// <summary>
		/// Gets data - dirty code.
		/// </summary>
        private static DataTable SalesByStaffAndPayment(DokumentTyp dok_typ, DataTable tabDok1, DataTable tabPom1, DataTable tab5, DataTable tab6)
        {
            DataTable tabDok = tabDok1.Copy();
            DataTable tabPom = tabPom1.Copy();
            // uid starts at 0, so the first matching row starts a new user block unless its user
            // id is 0.
            int uid = 0;
            for (int i = 0; i < tabPom.Rows.Count; i++)
            {
                DataRow dr = tabPom.Rows[i];
                // Rows of other document kinds are deleted only in this private copy, so the
                // shared query table is untouched for the next document kind.
                if (Convert.ToInt32(dr["dok_typ"]) != (int)dok_typ)
                {
                    dr.Delete();
                    continue;
                }

                // On each new user, one row per payment form is appended with the user's name and
                // Brutto 0; a user missing from Users gets an empty name.
                if (uid != (int)dr["dok_user_id"])
                {
                    uid = (int)dr["dok_user_id"];
                    string name = ""; foreach (DataRow n in tab6.Rows) { if ((int)dr["dok_user_id"] == (int)n["UserID"]) { name = n["Name"].ToString(); break; } }
                    foreach (DataRow dr2 in tab5.Rows)
                        {
                            tabDok.Rows.Add(new object[] { name, (int)dr2["FormyPlatnosciID"], dr2["Nazwa"].ToString(), 0 });
                        }
                }
                // A document can split its amount over two payment forms, and zero amounts are
                // skipped. Example: 100 by form 1 and 50 by form 3 add 100 and 50 to those two
                // rows of the current user's block.
                if ((decimal)dr["dok_wbrutto1"] != 0) { AddToPaymentForm(tabDok, tab5, (int)dr["dok_platnosc1_id"], (decimal)dr["dok_wbrutto1"]); }
                if ((decimal)dr["dok_wbrutto2"] != 0) { AddToPaymentForm(tabDok, tab5, (int)dr["dok_platnosc2_id"], (decimal)dr["dok_wbrutto2"]); }
            }

            // Payment-form rows still at 0 are dropped; they were added in this method, so Delete
            // removes them at once and i-- revisits the same index.
            for (int i = 0; i < tabDok.Rows.Count; i++)
                if ((decimal)tabDok.Rows[i]["Brutto"] == 0)
                {
                    tabDok.Rows[i].Delete(); i--;
                }
                else
                {
                    foreach (DataRow dr7 in tab5.Rows)
                        if ((int)tabDok.Rows[i]["PlatnoscID"] == (int)dr7["FormyPlatnosciID"])
                        {
                            tabDok.Rows[i]["Platnosc"] = dr7["Nazwa"].ToString();
                            break;
                        }
                }
            // Commits the deletions, so the returned table holds only kept rows before its columns
            // are reshaped for the template.
            tabDok.AcceptChanges();
            tabDok.Columns.Remove("PlatnoscID");
            tabDok.Columns["Platnosc"].ColumnName = "FormOfPayment";
            return tabDok;
        }
		/// <summary>
		/// Gets data - dirty code.
		/// </summary>
        private static void AddToPaymentForm(DataTable tab1, DataTable tab2, int plID, decimal dec)
        {
            // Searches only the last tab2.Rows.Count rows, which form the block of the user being
            // processed, walking backwards; an id with no matching payment form adds nothing.
            // Example: with 4 payment forms and 12 rows, rows 11 down to 8 are checked.
            for (int i = tab1.Rows.Count - 1; i >= tab1.Rows.Count - tab2.Rows.Count; i--)
            {
                if ((int)tab1.Rows[i]["PlatnoscID"] == plID)
                {
                    tab1.Rows[i]["Brutto"] = (decimal)tab1.Rows[i]["Brutto"] + dec;
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shared static state: getData overwrites all six tables and Report reads them, so each
        /// call replaces the previous result.
        /// </summary>
        private static DataTable tabPara;
        private static DataTable tabFak;
        private static DataTable tabFakZ;
        private static DataTable tabFakK;
        private static DataTable tabRach;
        private static DataTable tabRachZ;
    }


    /// <summary>
    /// Values are compared with dok_typ in the document rows; each member selects one of the six
    /// report tables.
    /// </summary>
    public enum DokumentTyp : int
    {
        Paragon = 1,
        Faktura = 2,
        FakturaZal = 22,
        FakturaKor = 62,
        Rachunek = 3,
        RachunekZal = 23,
    }

    /// <summary>
    /// Static holder for the connection that getData uses; Report and Show set it on every call.
    /// </summary>
    static class DataBase
    {
        private static CAbstractDataBase dataBase;

        public static CAbstractDataBase Basic
        {
            get
            {
                return dataBase;
            }
            set { dataBase = value; }
        }
    }
}
