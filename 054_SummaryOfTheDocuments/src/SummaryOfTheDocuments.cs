/*
 * Builds a FastReport summary of one hotel's documents over a date range, split by document type
 * and by payment form. Report stores the connection in DataBase.Basic and runs getData. It then
 * loads a template and feeds it the tables and totals that getData left in static fields, so
 * getData must finish before those values are read. getData queries the documents, marks those
 * linked to a receipt and drops join duplicates. It then calls FormyPlatnosci once per type to
 * spread each document's two payments over cash, card, transfer and other. Show asks for the
 * period and user first and then opens the result in a viewer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CKWSQL;

namespace SummaryOfTheDocuments
{
    /// <summary>
    /// Type codes compared as integers with the dok_typ and dok_typ2 columns.
    /// </summary>
    public enum DokumentTyp
    {
        Paragon=1,
        Faktura=2,
        FakturaZal=22,
        FakturaKor=62,
        Rachunek=3,
        RachunekZal=23
    }
    public static class SummaryOfTheDocuments
    {
        /// <summary>
        /// Payment totals from the last getData call, read by Report; being static, they are shared
        /// by all callers.
        /// </summary>
        private static decimal got = 0;
        private static decimal prz = 0;
        private static decimal kart = 0;
        private static decimal pozos = 0;

        /// <summary>
        /// Per-type tables from the last getData call, registered by Report as its data sources.
        /// </summary>
        private static DataTable tabPara;
        private static DataTable tabFak;
        private static DataTable tabFakZ;
        private static DataTable tabFakK;
        private static DataTable tabRach;
        private static DataTable tabRachZ;

        /// <summary>
        /// Fills the data for the given period and user (0 meaning every user), then returns an
        /// unprepared report for the caller to prepare and show.
        /// </summary>
        public static FastReport.Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int userID)
        {
            DataBase.Basic = db;
            getData(userID, dtStr, dtEnd, hotel_id);
            
            FastReport.Report report = new FastReport.Report();

            // The template is looked for under path first and in the reports folder second; if
            // neither exists, the new Report stays empty but still receives data and parameters.
            if(System.IO.File.Exists(path+"SummaryOfTheDocuments.frx"))
	        {
                report.Load(path + "SummaryOfTheDocuments.frx");
	        }
            else if (System.IO.File.Exists("reports\\SummaryOfTheDocuments.frx"))
            {
                report.Load("reports\\SummaryOfTheDocuments.frx");
            }

            // Each table is registered under a fixed data source name and enabled so it can be
            // used when the report is prepared.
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

            report.SetParameterValue("DateNow", DateTime.Now.ToString());
            report.SetParameterValue("DateStart", dtStr);
            report.SetParameterValue("DateEnd", dtEnd);
            report.SetParameterValue("DateStart", dtStr);
            // Totals go in as strings with two decimals, e.g. 1234.5 becomes 1234.50 with the
            // current culture's separator; Total is the sum of all four.
            report.SetParameterValue("Cash", got.ToString("F2"));
            report.SetParameterValue("Transfer", prz.ToString("F2"));
            report.SetParameterValue("Card", kart.ToString("F2"));
            report.SetParameterValue("Other", pozos.ToString("F2"));
            report.SetParameterValue("Total", (got + prz + kart + pozos).ToString("F2"));

            return report;
        }

        /// <summary>
        /// On OK in the settings dialog, builds the report and previews it modally; any other
        /// result returns without reading data.
        /// </summary>
        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;

            IxvaTo.mod_statystyki.UstawieniaForm okno_ust = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, true, true, false);
            if (okno_ust.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            // Both ends are cut to midnight, so only whole days are chosen.
            DateTime dtStr = okno_ust.dtStart.Date;
            // getData moves a midnight end to the following midnight, so the end date itself
            // falls inside the period.
            DateTime dtEnd = okno_ust.dtEnd.Date;
            int userID = okno_ust.userID;

            new SummaryOfTheDocumentsViewer(Report(db, hotel_id, path, dtStr, dtEnd, userID)).ShowDialog();
        }

        /// <summary>
        /// Reads documents issued by one hotel in [start, end), optionally for one user, and fills
        /// the six per-type tables and the four payment totals.
        /// </summary>
        private static void getData(int userID, DateTime dtStr, DateTime dtEnd, int hotel_id)
        {
            // Jeżeli jest zalogowany recepcjonista, to pokazują się dane od "wczoraj"
            string userType = "all";
            // A user ID of 0 skips both the user-type lookup and the user filter, so every user's
            // documents are read.
            if (userID != 0)
                userType = getUserType(userID);
            if (userType == "mrecep")
                dtStr = DateTime.Today.AddDays(-1);

            string sql = "";
            // The self-join adds one row per document that points back to d1 through dok_dodok_id,
            // so a document with several such children comes back several times; dok_typ2 holds
            // the child's type, or null when there is none.
            sql += "SELECT Klienci.Nazwisko AS Payer, d1.dok_nr, d1.dok_nrpelny AS Document, d1.dok_datawyst AS InvoiceDate, d1.dok_platnosc1_id, d1.dok_platnosc2_id, d1.dok_wbrutto1, d1.dok_wbrutto2, \r\n                         d1.dok_typ, d2.dok_typ AS dok_typ2\r\nFROM            dok_dokument AS d1 LEFT OUTER JOIN\r\n                         Klienci ON d1.dok_klient_id = Klienci.KlientID LEFT OUTER JOIN\r\n                         dok_dokument AS d2 ON d2.dok_dodok_id = d1.dok_id\r\nWHERE        d1.dok_hotel_id = @dok_hotel_id AND (d1.dok_datawyst >= @DataS) AND (d1.dok_datawyst < @DataK) AND d1.dok_typ < 100";
            if (userID != 0)
                sql += " AND d1.dok_user_id = @UserID";
            sql += "\r\nORDER BY d1.dok_datawyst, d1.dok_nr\r\n";
            CKWSQL.Command cmd = new CKWSQL.Command(sql);
            cmd.AddParameter("@dok_typ", SqlDbType.SmallInt, (byte)1);
            cmd.AddParameter("@DataS", SqlDbType.DateTime, dtStr);
            // Only hours and minutes are tested: an end at 00:00 of a day becomes 00:00 of the
            // next day, so the whole end day passes the < test, while an end at 14:30 is used as
            // given.
            if (dtEnd.Hour == 0 && dtEnd.Minute == 0)
                cmd.AddParameter("@DataK", SqlDbType.DateTime, dtEnd.AddDays(1));
            else
                cmd.AddParameter("@DataK", SqlDbType.DateTime, dtEnd);
            cmd.AddParameter("@UserID", SqlDbType.Int, userID);
            cmd.AddParameter("@dok_hotel_id", SqlDbType.TinyInt, hotel_id);

            DataTable tabDok = DataBase.Basic.ExecuteDataTable2(cmd);

            tabDok.Columns.Add(new DataColumn("Nr", Type.GetType("System.Int32")));
            tabDok.Columns.Add(new DataColumn("Cash", Type.GetType("System.Decimal")));
            tabDok.Columns.Add(new DataColumn("Transfer", Type.GetType("System.Decimal")));
            tabDok.Columns.Add(new DataColumn("Card", Type.GetType("System.Decimal")));
            tabDok.Columns.Add(new DataColumn("Other", Type.GetType("System.Decimal")));
            tabDok.Columns.Add(new DataColumn("Total", Type.GetType("System.Decimal")));
            tabDok.Columns.Add(new DataColumn("Receipt", Type.GetType("System.String")));

            DataRow row = null;
            // Walks backwards so that row holds the row just after el; since rows come ordered by
            // date and number, the join copies of one document sit next to each other.
            for (int i = tabDok.Rows.Count - 1; i >= 0; i--)
            {
                DataRow r = tabDok.Rows[i];
                // The time is cut off so the later sort orders each day's documents by number
                // alone.
                r["InvoiceDate"] = ((DateTime)(tabDok.Rows[i]["InvoiceDate"])).Date;
                DataRow el = r;
                // A document is marked when a child of receipt type points to it.
                if (el["dok_typ2"] != DBNull.Value && Convert.ToInt32(el["dok_typ2"]) == (int)DokumentTyp.Paragon)
                {
                    el["Receipt"] = "x";
                }
                // When two neighbours share the same full number, the later one is deleted and its
                // mark carried to the earlier, so each document keeps one row, marked if any of
                // its copies was.
                if ((row != null) && (row["Document"].ToString() == el["Document"].ToString()))
                {
                    if (row["Receipt"].ToString() == "x")
                    {
                        el["Receipt"] = "x";
                    }
                    row.Delete();
                }
                row = el;
            }

            // ToTable copies the view, which leaves out deleted rows, giving a new table sorted by
            // day and then number.
            tabDok.DefaultView.Sort = "InvoiceDate, dok_nr";
            tabDok = tabDok.DefaultView.ToTable();

            tabPara = FormyPlatnosci(DokumentTyp.Paragon, tabDok);
            tabFak = FormyPlatnosci(DokumentTyp.Faktura, tabDok);
            tabFakZ = FormyPlatnosci(DokumentTyp.FakturaZal, tabDok);
            tabFakK = FormyPlatnosci(DokumentTyp.FakturaKor, tabDok);
            tabRach = FormyPlatnosci(DokumentTyp.Rachunek, tabDok);
            tabRachZ = FormyPlatnosci(DokumentTyp.RachunekZal, tabDok);

            decimal cashSum = 0;
            decimal transferSum = 0;
            decimal cardSum = 0;
            decimal otherSum = 0;

            // Receipts always count; the loops below add a document only when its Receipt is empty
            // (a null reads as empty), so documents marked as linked to a receipt add nothing.
            foreach(DataRow r in tabPara.Rows)
            {
                cashSum += (decimal)r["Cash"];
                transferSum += (decimal)r["Transfer"];
                cardSum += (decimal)r["Card"];
                otherSum += (decimal)r["Other"];
            }

            foreach (DataRow r in tabFak.Rows)
            {
                if (r["Receipt"].ToString() == "")
                {
                    cashSum += (decimal)r["Cash"];
                    transferSum += (decimal)r["Transfer"];
                    cardSum += (decimal)r["Card"];
                    otherSum += (decimal)r["Other"];
                }
            }

            foreach (DataRow r in tabFakZ.Rows)
            {
                if (r["Receipt"].ToString() == "")
                {
                    cashSum += (decimal)r["Cash"];
                    transferSum += (decimal)r["Transfer"];
                    cardSum += (decimal)r["Card"];
                    otherSum += (decimal)r["Other"];
                }
            }

            foreach (DataRow r in tabRach.Rows)
            {
                if (r["Receipt"].ToString() == "")
                {
                    cashSum += (decimal)r["Cash"];
                    transferSum += (decimal)r["Transfer"];
                    cardSum += (decimal)r["Card"];
                    otherSum += (decimal)r["Other"];
                }
            }

            foreach (DataRow r in tabRachZ.Rows)
            {
                if (r["Receipt"].ToString() == "")
                {
                    cashSum += (decimal)r["Cash"];
                    transferSum += (decimal)r["Transfer"];
                    cardSum += (decimal)r["Card"];
                    otherSum += (decimal)r["Other"];
                }
            }

            // Correction invoices have no loop above, so they appear in the report but not in
            // these totals.
            got = cashSum;
            prz = transferSum;
            kart = cardSum;
            pozos = otherSum;
        }

        /// <summary>
        /// Returns the given user's UserType; if no row matches, Rows[0] throws, and a non-string
        /// value comes back as null.
        /// </summary>
        private static string getUserType(int userID)
        {
            CKWSQL.Command cmd = new CKWSQL.Command("SELECT UserType FROM users WHERE UserID = @userID");
            cmd.AddParameter("@userID", SqlDbType.Int, userID);
            return DataBase.Basic.ExecuteDataTable2(cmd).Rows[0][0] as string;
        }

        /// <summary>
        /// Returns a copy of tabDok1 holding only rows of dok_typ, with the two gross amounts
        /// spread over the payment columns, the rows numbered from 1 and the source columns
        /// removed.
        /// </summary>
        public static DataTable FormyPlatnosci(DokumentTyp dok_typ, DataTable tabDok1)
        {
            DataTable tabDok = tabDok1.Copy();

            decimal r1, r2;
            int nr = 1;

            // Rows of other types are deleted inside this backward loop, so the lower rows still
            // to be visited keep their indexes.
            for (int i = tabDok.Rows.Count - 1; i >= 0; i--)
            {
                DataRow r = tabDok.Rows[i];
                if (r.RowState == DataRowState.Deleted) continue;
                if (Convert.ToInt32(r["dok_typ"]) != (int)dok_typ)
                {
                    r.Delete();
                    continue;
                }
                r1 = Convert.ToDecimal(r["dok_wbrutto1"]);
                r2 = Convert.ToDecimal(r["dok_wbrutto2"]);
                r["Cash"] = 0;
                r["Transfer"] = 0;
                r["Card"] = 0;
                r["Other"] = 0;
                // Payment ids 1, 2 and 3 go to Cash, Card and Transfer, and any other value, null
                // included, goes to Other. The second payment adds to the first: with 100 and 50,
                // ids 1 and 1 give Cash 150, while ids 1 and 2 give Cash 100 and Card 50, and
                // Total is 150 either way.
                switch ((r["dok_platnosc1_id"]).ToString())
                {
                    case "1":
                        r["Cash"] = r1;
                        break;
                    case "2":
                        r["Card"] = r1;
                        break;
                    case "3":
                        r["Transfer"] = r1;
                        break;
                    default:
                        r["Other"] = r1;
                        break;
                }
                switch ((r["dok_platnosc2_id"]).ToString())
                {
                    case "1":
                        r["Cash"] = (decimal)r["Cash"] + r2;
                        break;
                    case "2":
                        r["Card"] = (decimal)r["Card"] + r2;
                        break;
                    case "3":
                        r["Transfer"] = (decimal)r["Transfer"] + r2;
                        break;
                    default:
                        r["Other"] = (decimal)r["Other"] + r2;
                        break;
                }
                r["Total"] = r1 + r2;
            }
            // AcceptChanges removes the deleted rows for good, so Nr runs from 1 to n over the
            // kept rows in their incoming order.
            tabDok.AcceptChanges();
            for (int i = 0; i < tabDok.Rows.Count; i++)
            {
                tabDok.Rows[i]["Nr"] = (nr++);
            }
            tabDok.Columns.Remove("dok_nr");
            tabDok.Columns.Remove("dok_platnosc1_id");
            tabDok.Columns.Remove("dok_platnosc2_id");
            tabDok.Columns.Remove("dok_wbrutto1");
            tabDok.Columns.Remove("dok_wbrutto2");
            tabDok.Columns.Remove("dok_typ");
            tabDok.Columns.Remove("dok_typ2");
            // DefaultView.Table is tabDok itself, so the filtered copy is returned without the
            // dropped columns.
            return tabDok.DefaultView.Table;
        }
    }
}
