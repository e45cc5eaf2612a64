/*
 * Builds the total-sales report: Show collects settings from a modal form, Report passes them to
 * getData, loads a FastReport template and binds the result, and a viewer displays it. getData
 * writes its result to the static tab_1 and reads the database through DataBase.Basic, so Report
 * must set that context before calling it and must register tab_1 only afterwards. With no
 * document type chosen, getData totals four document groups; with a type chosen, it groups
 * positions by name, optionally split and labelled by form of payment. Payment names come from a
 * table cached on first use.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using CKWSQL;
using System.IO;
using System.Resources;

namespace TotalSales
{
    public static class TotalSales
    {
        /// <summary>
        /// Result of the latest getData call, shared by every caller of this class; Report binds it
        /// to the template right after filling it.
        /// </summary>
        private static DataTable tab_1;
        /// <summary>
        /// Localized row labels, taken from the same resource set that TotalSalesReport uses.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("TotalSales.TotalSalesReport", typeof(TotalSalesReport).Assembly);

        /// <summary>
        /// Fills tab_1 through getData, then loads the template from path or else from the reports
        /// folder, binds tab_1 as the Assortment source and sets the header parameters. path is a
        /// plain prefix, so it needs its trailing separator. If neither template file exists, the
        /// report is returned without a loaded template. dtEnd is passed on as given, so when
        /// called from Show it is already the exclusive day after the chosen end.
        /// </summary>
        public static FastReport.Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int userID, int dokNr, string dokNazwa, string formaNazwa, bool cNieZawiera, bool bZdefiniowany, int grupaID, bool bPpayment)
        {
            // getData reads the context from DataBase.Basic, so it is stored before any query
            // runs.
            DataBase.Basic = db;
            getData(userID, dtStr, dtEnd, hotel_id, dokNr, dokNazwa, formaNazwa, cNieZawiera, bZdefiniowany, grupaID, bPpayment);

            // Tworzenie raportu na podstawie sparametryzowanych pol i odpowiedniego szablonu z danymi
            FastReport.Report report1 = new FastReport.Report();

            // Wczytywanie sciezki z ktorej korzystac beda inni uzytkownicy
            /// Poprzez zaladowanie pliku z podanej sciezki mozemy miec jeden i ten sam szablon dla wszystkich

            if (File.Exists(path + "TotalSalesByAssortment.frx"))
            {
                report1.Load(path + "TotalSalesByAssortment.frx");
            }
            else if (File.Exists("reports\\TotalSalesByAssortment.frx"))
            {
                report1.Load("reports\\TotalSalesByAssortment.frx");
            }
            // Rejestracja bazy ktorej dane maja byc prezentowane w DataBand Src raportu
            report1.RegisterData(tab_1, "Assortment");
            ((FastReport.Data.DataComponentBase)report1.GetDataSource("Assortment")).Enabled = true;
            // Przypisujemy aktualna date do parametru dateNow
            report1.SetParameterValue("DateNow", DateTime.Now.ToString());
            // The report receives the raw start and end values and the chosen document type
            // number, where 0 means all types.
            report1.SetParameterValue("DateStart", dtStr);
            report1.SetParameterValue("DateEnd", dtEnd);
            report1.SetParameterValue("DocumentType", dokNr);
            return report1;
        }

        /// <summary>
        /// Shows the settings form modally and builds and shows the report only when the form
        /// closes with OK; any other result does nothing.
        /// </summary>
        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaAsortForm form = new IxvaTo.mod_statystyki.UstawieniaAsortForm(DataBase.Basic, false, true, true);
            if (form.ShowDialog() == DialogResult.OK)
            {
                DateTime dtStr = form.dtStart.Date;
                // The end is moved to midnight of the following day because the queries use
                // dok_datawyst < @DataK: choosing end day D keeps every document issued during D,
                // at any hour.
                DateTime dtEnd = form.dtEnd.Date.AddDays(1);
                int dokNr = form.dokNr;
                string dokNazwa = form.dokNazwa;
                string formaNazwa = form.formaNazwa;
                bool cNieZawiera = form.cNieZawiera;
                bool bZdefiniowany = form.bZdefiniowany;
                int grupaID = form.grupaA;
                bool bPpayment = form.Payment;
                int userID = form.userID;
                TotalSalesViewer totalSalesViewer = new TotalSalesViewer(Report(db, hotel_id, path, dtStr, dtEnd, userID, dokNr, dokNazwa, formaNazwa, cNieZawiera, bZdefiniowany, grupaID, bPpayment));
                totalSalesViewer.ShowDialog();
            }
                
        }

        /// <summary>
        /// Runs one of three queries, chosen by dokNr and bZdefiniowany, and leaves the rows in
        /// tab_1 for Report. Every query restricts the hotel, the half-open date range from dtStr
        /// up to dtEnd and a LIKE pattern on a name. User and group filters are added only when
        /// their ids are nonzero, while all parameters are attached in each branch.
        /// </summary>
        public static void getData(int usrID, DateTime dtStr, DateTime dtEnd, int HotelID, int dokNr, string dokNazwa, string formaNazwa, bool cNieZawiera, bool bZdefiniowany, int grupaID, bool bPpayment)
        {

            // With bPpayment set, o appends both payment ids to the select list and the GROUP BY,
            // and gro puts them ahead of the name in ORDER BY. o starts with a comma and gro ends
            // with one, so each fits where it is spliced in. For example, the plain-name grouping
            // becomes GROUP BY dok_pozycja.dpoz_nazwa, dok_dokument.dok_platnosc1_id,
            // dok_dokument.dok_platnosc2_id, giving one row per name and payment pair.
            string o = "";
            string gro = "";

            if (bPpayment)
            {
                o = ", dok_dokument.dok_platnosc1_id, dok_dokument.dok_platnosc2_id";
                gro = "dok_dokument.dok_platnosc1_id, dok_dokument.dok_platnosc2_id, ";
            }

            
            // cNieZawiera inverts the name filter: the text becomes NOT LIKE @Asort, keeping only
            // names that do not match formaNazwa.
            string nie = "";
            if (cNieZawiera) nie = " NOT ";

            // dokNr 0 selects the summary over all document types. o and gro are not used here, so
            // this table never gets payment columns.
            if (dokNr == 0)
            {
                //Wszystkie dokumenty " Paragon, Faktura, Rachunek"
                decimal iloscParagon = 0;
                decimal nettoParagon = 0;
                decimal bruttoParagon = 0;
                decimal iloscFaktura = 0;
                decimal nettoFaktura = 0;
                decimal bruttoFaktura = 0;
                decimal iloscRachunek = 0;
                decimal nettoRachunek = 0;
                decimal bruttoRachunek = 0;
                decimal iloscFakturaKor = 0;
                decimal nettoFakturaKor = 0;
                decimal bruttoFakturaKor = 0;

                string okres = "";
                // Returns one row per document type with quantity, net and gross sums; the inner
                // join on Asortyment drops positions that have no assortment record.
                okres = "SELECT SUM(dok_pozycja.dpoz_ilosc) As ilosc,  SUM(dok_pozycja.dpoz_wnetto) AS Netto, SUM(dok_pozycja.dpoz_wbrutto) AS Brutto, dok_dokument.dok_typ" +
                        "\r\nFROM            dok_dokument INNER JOIN" +
                        "\r\n                         dok_pozycja ON dok_dokument.dok_id = dok_pozycja.dpoz_dok_id INNER JOIN" +
                        "\r\n                         Asortyment ON dok_pozycja.dpoz_asort_id = Asortyment.AsortymentID " +
                        "\r\nWHERE        dok_dokument.dok_hotel_id = @dok_hotel_id AND (dok_dokument.dok_datawyst >= @DataS) AND (dok_dokument.dok_datawyst < @DataK) AND (dok_pozycja.dpoz_nazwa " + nie + " LIKE @Asort)\r\n";
                // Filters are appended before GROUP BY, which has to stay at the end of the text.
                if (usrID != 0)
                {
                    okres += " AND dok_dokument.dok_user_id = @dok_user_id " ;
                } 
                if(grupaID != 0)
                {
                    okres += " AND Asortyment.GrupaID = @GrupaID "; 
                }
                okres += "GROUP BY dok_dokument.dok_typ";

                Command sqlOkres = new Command(okres);
                // Both dates are passed as short date strings, so only the day part reaches the
                // query.
                sqlOkres.AddParameter("@DataS", System.Data.SqlDbType.DateTime, dtStr.ToShortDateString());
                sqlOkres.AddParameter("@DataK", System.Data.SqlDbType.DateTime, dtEnd.ToShortDateString());
                sqlOkres.AddParameter("@Asort", System.Data.SqlDbType.NVarChar, formaNazwa);
                sqlOkres.AddParameter("@dok_hotel_id", System.Data.SqlDbType.TinyInt, HotelID);
                sqlOkres.AddParameter("@dok_user_id", System.Data.SqlDbType.Int, usrID);
                sqlOkres.AddParameter("@GrupaID", System.Data.SqlDbType.Int, grupaID);
                DataTable tOkres = DataBase.Basic.ExecuteDataTable(sqlOkres);

                // Each type row is added to its bucket: advance invoices count with invoices,
                // advance bills with bills, and correction invoices stay separate. Pro formas, and
                // any type without a case, are left out of every total.
                foreach (DataRow rok in tOkres.Rows)
                {
                    switch (Convert.ToInt32(rok["dok_typ"]))
                    {
                        case (int)DokumentTyp.Paragon:
                            iloscParagon = iloscParagon + Convert.ToDecimal(rok["ilosc"]);
                            nettoParagon = nettoParagon + Convert.ToDecimal(rok["Netto"]);
                            bruttoParagon = bruttoParagon + Convert.ToDecimal(rok["Brutto"]);
                            break;
                        case (int)DokumentTyp.Faktura:
                        case (int)DokumentTyp.FakturaZal:
                            iloscFaktura = iloscFaktura + Convert.ToDecimal(rok["ilosc"]);
                            nettoFaktura = nettoFaktura + Convert.ToDecimal(rok["Netto"]);
                            bruttoFaktura = bruttoFaktura + Convert.ToDecimal(rok["Brutto"]);
                            break;
                        case (int)DokumentTyp.Rachunek:
                        case (int)DokumentTyp.RachunekZal:
                            iloscRachunek = iloscRachunek + Convert.ToDecimal(rok["ilosc"]);
                            nettoRachunek = nettoRachunek + Convert.ToDecimal(rok["Netto"]);
                            bruttoRachunek = bruttoRachunek + Convert.ToDecimal(rok["Brutto"]);
                            break;
                        case (int)DokumentTyp.FakturaKor:
                            iloscFakturaKor = iloscFakturaKor + Convert.ToDecimal(rok["ilosc"]);
                            nettoFakturaKor = nettoFakturaKor + Convert.ToDecimal(rok["Netto"]);
                            bruttoFakturaKor = bruttoFakturaKor + Convert.ToDecimal(rok["Brutto"]);
                            break;
                        case (int)DokumentTyp.Proforma:
                        case (int)DokumentTyp.ProformaZal:
                            break;
                    }
                }
                // The table always has these four rows in this order; a group with no documents
                // keeps its values at 0. Only four values are given per row, so DocumentsNumber
                // stays empty in this summary.
                tab_1 = new System.Data.DataTable();
                tab_1.Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
                tab_1.Columns.Add(new DataColumn("Quantity", Type.GetType("System.Decimal")));
                tab_1.Columns.Add(new DataColumn("Netto", Type.GetType("System.Decimal")));
                tab_1.Columns.Add(new DataColumn("Brutto", Type.GetType("System.Decimal")));
                tab_1.Columns.Add(new DataColumn("DocumentsNumber", Type.GetType("System.Decimal")));
                tab_1.Rows.Add(new Object[] { T("Receipts"), iloscParagon, nettoParagon, bruttoParagon });
                tab_1.Rows.Add(new Object[] { T("Invoices"), iloscFaktura, nettoFaktura, bruttoFaktura });
                tab_1.Rows.Add(new Object[] { T("Bills"), iloscRachunek, nettoRachunek, bruttoRachunek });
                tab_1.Rows.Add(new Object[] { T("CorrectionInvoices"), iloscFakturaKor, nettoFakturaKor, bruttoFakturaKor });
            }

            else //wybrany dokument
            {
                // Without a defined assortment, positions are grouped by the name stored on the
                // position. The left outer join keeps positions that have no assortment record,
                // but a nonzero grupaID still needs a matching Asortyment row to pass.
                if (bZdefiniowany == false)
                {
                    string query = "";
                    query += "SELECT        dok_pozycja.dpoz_nazwa AS Name, SUM(dok_pozycja.dpoz_ilosc) AS Quantity, SUM(dok_pozycja.dpoz_wnetto) AS Netto, SUM(dok_pozycja.dpoz_wbrutto) AS Brutto, COUNT(*) AS DocumentsNumber" + o +
                               "                         \r\nFROM            dok_dokument INNER JOIN" +
                               "\r\n                         dok_pozycja ON dok_dokument.dok_id = dok_pozycja.dpoz_dok_id LEFT OUTER JOIN"+
                               "\r\n                         Asortyment ON dok_pozycja.dpoz_asort_id = Asortyment.AsortymentID " +
                               "\r\nWHERE        dok_dokument.dok_hotel_id = @dok_hotel_id AND (dok_dokument.dok_typ = @typ) AND (dok_dokument.dok_datawyst >= @DataS) AND (dok_dokument.dok_datawyst < @DataK) AND (dok_pozycja.dpoz_nazwa " + nie + " LIKE @Asort)           \r\n";
                    if (usrID != 0)
                    {
                        query += " AND dok_dokument.dok_user_id = @dok_user_id ";
                    }
                    if (grupaID != 0)
                    {
                        query += " AND Asortyment.GrupaID = @GrupaID ";
                    }
                    query += "GROUP BY dok_pozycja.dpoz_nazwa" + o;
                    // On MySQL the sort puts the payment columns first and orders by the Name alias.
                    // Other engines sort by the Name alias.
                    if (DataBase.Basic is CKWSQL.CMySQL)
                    {
                        query += " ORDER BY " + gro + "Name";
                    }
                    else
                    {
                        // The payment columns are not part of this sort, even when bPpayment is
                        // set.
                        query += " ORDER BY Name, Quantity, Netto, Brutto, DocumentsNumber";
                    }
                    Command sqlOkres = new Command(query);

                    sqlOkres.AddParameter("@DataS", System.Data.SqlDbType.DateTime, dtStr.ToShortDateString());
                    sqlOkres.AddParameter("@DataK", System.Data.SqlDbType.DateTime, dtEnd.ToShortDateString());
                    sqlOkres.AddParameter("@Asort", System.Data.SqlDbType.NVarChar, formaNazwa);
                    // @typ matches the single chosen document type exactly, so advance and
                    // correction variants appear only when they are chosen themselves.
                    sqlOkres.AddParameter("@typ", System.Data.SqlDbType.TinyInt, dokNr);
                    sqlOkres.AddParameter("@dok_hotel_id", System.Data.SqlDbType.TinyInt, HotelID);
                    sqlOkres.AddParameter("@dok_user_id", System.Data.SqlDbType.Int, usrID);
                    sqlOkres.AddParameter("@GrupaID", System.Data.SqlDbType.Int, grupaID);

                    

                    // The query result replaces tab_1, so its columns are those of the select
                    // list, plus the payment ids when bPpayment is set.
                    tab_1 = DataBase.Basic.ExecuteDataTable(sqlOkres);
                }
                else
                {
                    // With a defined assortment, positions are grouped by the assortment record's
                    // name through an inner join, so positions without a record are left out. The
                    // name filter applies to Asortyment.Nazwa instead of the position name.
                    string query = "";
                    query += "SELECT        Asortyment.Nazwa AS Name, SUM(dok_pozycja.dpoz_ilosc) AS Quantity, SUM(dok_pozycja.dpoz_wnetto) AS Netto, SUM(dok_pozycja.dpoz_wbrutto) AS Brutto, COUNT(*) AS DocumentsNumber" + o +
                        "\r\nFROM            dok_dokument INNER JOIN"+
                        "\r\n                         dok_pozycja ON dok_dokument.dok_id = dok_pozycja.dpoz_dok_id INNER JOIN" +
                        "\r\n                         Asortyment ON dok_pozycja.dpoz_asort_id = Asortyment.AsortymentID " +
                        "\r\nWHERE       dok_dokument.dok_hotel_id = @dok_hotel_id AND  (dok_dokument.dok_typ = @typ) AND (dok_dokument.dok_datawyst >= @DataS) AND (dok_dokument.dok_datawyst < @DataK) AND (Asortyment.Nazwa " + nie + " LIKE @Asort)\r\n";
                    
                    if (usrID != 0)
                    {
                        query += " AND dok_dokument.dok_user_id = @dok_user_id ";
                    }
                    if (grupaID != 0)
                    {
                        query += " AND Asortyment.GrupaID = @GrupaID ";
                    }
                    // Sorting uses the column Nazwa rather than the Name alias, and gro puts the
                    // payment ids first when bPpayment is set.
                    query += "GROUP BY Asortyment.Nazwa" + o +
                             "\r\nORDER BY " + gro + "Nazwa\r\n";
                    Command sqlOkres = new Command(query);
                    sqlOkres.AddParameter("@DataS", System.Data.SqlDbType.DateTime, dtStr.ToShortDateString());
                    sqlOkres.AddParameter("@DataK", System.Data.SqlDbType.DateTime, dtEnd.ToShortDateString());
                    sqlOkres.AddParameter("@Asort", System.Data.SqlDbType.NVarChar, formaNazwa);
                    sqlOkres.AddParameter("@typ", System.Data.SqlDbType.TinyInt, dokNr);
                    sqlOkres.AddParameter("@dok_hotel_id", System.Data.SqlDbType.TinyInt, HotelID);
                    sqlOkres.AddParameter("@dok_user_id", System.Data.SqlDbType.Int, usrID);
                    sqlOkres.AddParameter("@GrupaID", System.Data.SqlDbType.Int, grupaID);

                    

                    tab_1 = DataBase.Basic.ExecuteDataTable(sqlOkres);
                }
            }

            // Only the per-name tables carry payment columns, so the dokNr 0 summary is left
            // untouched. Each Name gets the payment names as a prefix: with only the first payment
            // it reads 'pay1 name', and with both it reads 'pay1, pay2 name'.
            if (bPpayment && tab_1.Columns.Contains("dok_platnosc1_id"))
            {
                // Cleared so that the loop below can overwrite Name on each row.
                tab_1.Columns["Name"].ReadOnly = false;
                foreach (var r in tab_1.Rows)
                {
                    // A missing second payment id selects the single-payment format.
                    if (((DataRow)r)["dok_platnosc2_id"] == DBNull.Value)
                    {
                        ((DataRow)r)["Name"] = string.Format("{0} {1}", NameOfPayment((int)((DataRow)r)["dok_platnosc1_id"]), ((DataRow)r)["Name"].ToString());
                    }
                    else
                    {
                        ((DataRow)r)["Name"] = string.Format("{0}, {1} {2}", NameOfPayment((int)((DataRow)r)["dok_platnosc1_id"]), NameOfPayment((int)((DataRow)r)["dok_platnosc2_id"]), ((DataRow)r)["Name"].ToString());
                    }

                }
            }

            
        }
        
        /// <summary>
        /// Forms of payment, loaded on the first NameOfPayment call and then kept for the life of
        /// the process; later calls reuse it, even when DataBase.Basic has changed.
        /// </summary>
        private static DataTable formOfPayment = null;
        private static string NameOfPayment(int paymentId)
        {
            if (formOfPayment == null)
            {
                Command cmd = new Command("SELECT FormyPlatnosciID, Nazwa FROM formyplatnosci");
                formOfPayment = DataBase.Basic.ExecuteDataTable2(cmd);
            }
            // Rows.Find looks the id up by the table's primary key, and Nazwa is returned as a
            // string, or as null when it is not one.
            return ((DataRow)formOfPayment.Rows.Find(paymentId))["Nazwa"] as string;
        }

        /// <summary>
        /// Looks up a localized label by resource key; GetString gives null when the key is
        /// missing.
        /// </summary>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
    }
}
