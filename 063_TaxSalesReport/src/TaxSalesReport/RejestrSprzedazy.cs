/*
 * Builds a FastReport sales register for one hotel and date range. Report stores the gross/net
 * mode and the hotel id in static fields, loads the template, then calls getDataTable.
 * getDataTable runs one query for all document lines, tidies the rows and splits them by document
 * type through RejestrSprzedazyVAT. Each resulting table holds one row per document, with net and
 * VAT summed into rate buckets. Correction documents also have the totals of the documents they
 * refer to subtracted. stawkiVat supplies the rate order that defines the buckets and the vat0 to
 * vat3 parameters.
 */
using CKWSQL;
using FastReport;
using TorsaLin;
using IxvaTo.mod_statystyki;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace TaxSalesReport {
    static class RejestrSprzedazy {

        /// <summary>
        /// Set by Report and read by the RejestrSprzedazyKorektVAT query, which takes no hotel
        /// parameter of its own.
        /// </summary>
        private static int HotelID = 1;
        /// <summary>
        /// When true, each line's net is recomputed from its rounded gross via OblwNetto instead of
        /// taken from the stored net.
        /// </summary>
        private static bool oblBrutto = true;
        //
        // Wyświetla okno z raportem
        //
        public static void Show(CAbstractDataBase context, int HotelID, string path) {
            // Report reassigns the same connection; cancelling the dialog returns without building
            // anything.
            DataBase.Basic = context;

            UstawieniaForm form = new UstawieniaForm(DataBase.Basic, true, false, true, false);
            if (form.ShowDialog() != DialogResult.OK) return;

            System.DateTime dtStr  = form.dtStart;
            System.DateTime dtEnd  = form.dtEnd;
            int             userID = form.userID;
            TaxSalesReportViewer f1 = new TaxSalesReportViewer(Report(context, HotelID, path, dtStr, dtEnd, userID));
            f1.ShowDialog();
        }

        //
        // Generuje raport rejestru sprzedaży
        //
        public static Report Report(CAbstractDataBase context, int HotelID, string path, System.DateTime dtStr, System.DateTime dtEnd, int userID) {
            DataBase.Basic = context;
            string Description = "";

            //czy rozpatrywac stawki VAT w brutto czy netto
            oblBrutto = TorsaLin.Extensions.ToBool(context.ExecuteScalar(String.Format("SELECT bool from const_bool WHERE nazwa like 'OblBrutto' and hotel_id={0}", HotelID)));

            // Both statics must be set before getDataTable runs, because RejestrSprzedazyVAT reads
            // oblBrutto and the correction query reads HotelID.
            RejestrSprzedazy.HotelID = HotelID;
            //pobierz dane
            List<DataTable> dataTables = getDataTable(HotelID, dtStr, dtEnd, userID);

            Report report = new Report();
            // The caller's path is tried first, then the reports folder under the start-up
            // directory; with neither present, no template is loaded. path is concatenated
            // directly, so it needs a trailing separator.
            if (File.Exists(path + "TaxSalesReport.frx"))
                report.Load(path + "TaxSalesReport.frx");
            else if (File.Exists(Application.StartupPath + @"\reports\TaxSalesReport.frx"))
                report.Load(Application.StartupPath + @"\reports\TaxSalesReport.frx");

            int Ver = 0;
            report.SetParameterValue("Version", Ver);


            // The indexes follow the order in which getDataTable adds its tables: document types
            // 1, 2, 22, 62, 3 and 23.
            report.RegisterData(dataTables[0], "DocP");
            report.RegisterData(dataTables[1], "DocF");
            report.RegisterData(dataTables[2], "DocFZ");
            report.RegisterData(dataTables[3], "DocFK");
            report.RegisterData(dataTables[4], "DocR");
            report.RegisterData(dataTables[5], "DocRZ");



            report.SetParameterValue("DateStart", dtStr);
            report.SetParameterValue("DateEnd", dtEnd);

            report.SetParameterValue("Description", Description);


            // Rows come sorted ascending with a zero rate first, the same order that picks the
            // Netto5, Netto8 and Netto23 buckets. At least four rows must exist, or indexing
            // throws.
            DataRowCollection dtRows = stawkiVat();
            for (int i = 0; i < 4; i++) {
                report.SetParameterValue("vat" + i, dtRows[i]["vat_nazwa"].ToString());
            }

            return report;
        }

        //
        // Pobiera tabele z danymi wyświetlanymi w raporcie Rejestr Sprzedaży - Właściwej sprzedaży i Paragonów
        // Określa przedział czasu.
        //
        private static List<DataTable> getDataTable(int HotelID, DateTime from, DateTime to, int userID) {


            // Returns six tables, one per document type, each with one row per document once its
            // per-rate rows are merged.
            DataTable dt;
            // The query yields one row per document and VAT rate, with net and gross summed over
            // that document's lines. Client columns come from a left join, so documents without a
            // client have null name, address and NIP.
            string Sql = "";
            //właściwa sprzedaż. Faktury, faktury zaliczkowe
            Sql += @"SELECT     Klienci.Nazwisko AS Nazwa, Klienci.Adres AS Adres, 
        Klienci.NIP, dok_dokument.dok_id, dok_dokument.dok_dodok_id, dok_dokument.dok_nrpelny AS Numer, dok_dokument.dok_datawyst AS Data, dok_pozycja.dpoz_vat AS Vat, SUM(dok_pozycja.dpoz_wnetto) AS Netto, 
                         SUM(dok_pozycja.dpoz_wbrutto) AS Brutto, dok_dokument.dok_typ, dok_dokument.dok_nr
FROM            dok_dokument INNER JOIN
                         dok_pozycja ON dok_dokument.dok_id = dok_pozycja.dpoz_dok_id LEFT OUTER JOIN
                         Klienci ON dok_dokument.dok_klient_id = Klienci.KlientID
WHERE       dok_dokument.dok_hotel_id = @dok_hotel_id AND (dok_dokument.dok_datawyst >= @DataS) AND (dok_dokument.dok_datawyst < @DataK)";
            // The user filter is added only for a nonzero userID; @UserID is bound below either
            // way.
            if (userID != 0) Sql += "AND dok_user_id = @UserID";
            Sql += @"
GROUP BY Klienci.NIP, dok_dokument.dok_id, dok_dokument.dok_dodok_id, dok_dokument.dok_nrpelny, dok_dokument.dok_datawyst, dok_pozycja.dpoz_vat, dok_dokument.dok_typ, Klienci.Firma, Klienci.Nazwisko, Klienci.Adres, dok_dokument.dok_nr
ORDER BY dok_dokument.dok_datawyst, dok_dokument.dok_nrpelny
";


            Command cmd = new Command(Sql);
            cmd.AddParameter("@DataS", System.Data.SqlDbType.DateTime, from);
            // An end at midnight moves to the next midnight so the strict '<' keeps the whole end
            // day, e.g. an end of 00:00 on the 10th selects documents up to 23:59:59 on the 10th.
            // An end with a time of day is used as given.
            if (to.Hour == 0 && to.Minute == 0)
                cmd.AddParameter("@DataK", System.Data.SqlDbType.DateTime, to.AddDays(1));
            else
                cmd.AddParameter("@DataK", System.Data.SqlDbType.DateTime, to);

            cmd.AddParameter("@UserID", System.Data.SqlDbType.Int, userID);
            cmd.AddParameter("@dok_hotel_id", System.Data.SqlDbType.TinyInt, HotelID);

            dt = DataBase.Basic.ExecuteDataTable2(cmd);
            // Lp numbering, the WVAT total and the net/VAT pairs for the zero rate and three rate
            // buckets are filled by RejestrSprzedazyVAT; HasReceipt is filled at the end.
            dt.Columns.Add(new DataColumn("Lp", System.Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("WVAT", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("Netto0", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("Netto5", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("VAT5", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("Netto8", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("VAT8", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("Netto23", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("VAT23", System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("HasReceipt", System.Type.GetType("System.Int32")));

            // Makes every column writable, since the loops below and RejestrSprzedazyVAT overwrite
            // query columns such as Nazwa, Data and Netto.
            foreach (DataColumn column in dt.Columns) {
                column.ReadOnly = false;
            }

            foreach (DataRow dr in dt.Rows) {

                // Drops the time of day so the sort below orders by date alone.
                dr["Data"] = ((DateTime)dr["Data"]).Date;

                // The address is appended to the name for display, with CR turned into ';' and LF
                // into a space. Addresses of up to 36 characters go on their own line; longer ones
                // follow '; ' on the same line.
                if (dr["Adres"].ToString().Length <= 36) {
                    dr["Nazwa"] = dr["Nazwa"].ToString() + "\r\n" + dr["Adres"].ToString().Replace('\r', ';').Replace('\n', ' ');
                }
                else {// > 36, bo jak 36 to i tak resztka się gubi
                    dr["Nazwa"] = dr["Nazwa"].ToString() + "; " + dr["Adres"].ToString().Replace('\r', ';').Replace('\n', ' ');
                }
            }

            // Sorting by Data, dok_nr and dok_id keeps all rate rows of one document adjacent,
            // which RejestrSprzedazyVAT needs in order to merge them.
            dt.DefaultView.Sort = "Data, dok_nr, dok_id";
            dt = dt.DefaultView.ToTable();

            // pobranie danych o stawkach VAT w danym hotelu
            DataRowCollection vatRows = stawkiVat();

            // Each call works on its own copy of dt and keeps only the rows of the given document
            // type.
            DataTable tRegistrySalesVAT1 = RejestrSprzedazyVAT(1, dt, vatRows);
            DataTable tRegistrySalesVAT2 = RejestrSprzedazyVAT(2, dt, vatRows);
            DataTable tRegistrySalesVAT22 = RejestrSprzedazyVAT(22, dt, vatRows);
            DataTable tRegistrySalesVATk = RejestrSprzedazyKorektVAT(62, dt, from, to, vatRows);
            DataTable tRegistrySalesVAT3 = RejestrSprzedazyVAT(3, dt, vatRows);
            DataTable tRegistrySalesVAT23 = RejestrSprzedazyVAT(23, dt, vatRows);

            // HasReceipt counts the type 1 rows pointing at this document through dok_dodok_id,
            // e.g. two such rows referencing dok_id 40 give 2. It is set for types 2, 22 and 62.
            foreach (DataRow dr in tRegistrySalesVAT2.Rows) {
                // kolumnie "Hasreceipt" - w ktorej gora dok_id - przypisuj uwage na paragony

                dr["HasReceipt"] = tRegistrySalesVAT1.Select("dok_dodok_id=" + TorsaLin.Extensions.ToInt(dr["dok_id"])).Length;
            }
            foreach (DataRow dr in tRegistrySalesVAT22.Rows) {
                // kolumnie "Hasreceipt" - w ktorej gora dok_id - przypisuj uwage na paragony

                dr["HasReceipt"] = tRegistrySalesVAT1.Select("dok_dodok_id=" + TorsaLin.Extensions.ToInt(dr["dok_id"])).Length;
            }
            foreach (DataRow dr in tRegistrySalesVATk.Rows) {
                // kolumnie "Hasreceipt" - w ktorej gora dok_id - przypisuj uwage na paragony

                dr["HasReceipt"] = tRegistrySalesVAT1.Select("dok_dodok_id=" + TorsaLin.Extensions.ToInt(dr["dok_id"])).Length;
            }

            // This order fixes the indexes Report uses in RegisterData.
            List<DataTable> ret = new List<DataTable>();
            ret.Add(tRegistrySalesVAT1);
            ret.Add(tRegistrySalesVAT2);
            ret.Add(tRegistrySalesVAT22);
            ret.Add(tRegistrySalesVATk);
            ret.Add(tRegistrySalesVAT3);
            ret.Add(tRegistrySalesVAT23);
            return ret;
        }

        //
        // Zwraca posortowaną datatable wypełnioną dokumentami typu podanego w dok_typ
        //

        public static DataTable RejestrSprzedazyVAT(int dok_typ, DataTable tabDok1, DataRowCollection vatRows) {
            // Works on a copy so the caller's table stays intact for the other document types.
            DataTable tabDok = tabDok1.Copy();

            DataRow    lastRow  = null;
            decimal value3;
            decimal value4;
            int num = 1;

            // Walks from the last row so deletions do not disturb rows still to be visited. Rows
            // of a document are adjacent, so the first row met in this walk (the last in sorted
            // order) holds the document's totals, and its other rows are deleted.
            for (int i = tabDok.Rows.Count - 1; i >= 0; i--) {
                DataRow row = tabDok.Rows[i];
                if (Convert.ToInt32(row["dok_typ"]) != dok_typ) {
                    row.Delete();
                    continue;
                }
                // Values are rounded to two decimals before summing. They are read before the
                // reset below so the holder's own amounts are not lost.
                value3 = Convert.ToDecimal(Convert.ToDecimal(row["Netto"]).ToString("F2"));
                value4 = Convert.ToDecimal(Convert.ToDecimal(row["Brutto"]).ToString("F2"));

                // In gross mode the net comes from the rounded gross, e.g. gross 123.00 at rate 23
                // gives net 100.00 and VAT 23.00.
                if (oblBrutto)
                    value3 = OblwNetto(value4, Convert.ToDecimal(row["Vat"]));

                // A new dok_id starts a new holder, whose sums are zeroed before its own line is
                // added.
                if (lastRow == null || lastRow["dok_id"].ToString() != row["dok_id"].ToString()) {
                    lastRow = row;
                    lastRow["Netto"] =0;
                    lastRow["Brutto"] = 0;
                    lastRow["WVAT"] = 0;
                    row["Netto0"] = 0;
                    row["Netto5"] = 0;
                    row["VAT5"] = 0;
                    row["Netto8"] = 0;
                    row["VAT8"] = 0;
                    row["Netto23"] = 0;
                    row["VAT23"] = 0;
                }
                lastRow["Netto"] = (decimal)(lastRow["Netto"]) + value3;
                lastRow["Brutto"] = (decimal)(lastRow["Brutto"]) + value4;
                lastRow["WVAT"] = (decimal)(lastRow["WVAT"]) + value4 - value3;

                decimal vat = (decimal)(row["VAT"]);
                // Zero-rate lines add net only. Other rates go to the bucket matching their
                // position in vatRows, whatever the actual rates are: index 1 to Netto5/VAT5, 2 to
                // Netto8/VAT8 and 3 to Netto23/VAT23. A rate matching none of them counts only in
                // the totals.
                if (vat == 0) {
                    lastRow["Netto0"] = (decimal)(lastRow["Netto0"]) + value3;
                }
                else if(vatRows.Count > 1 && (decimal)vatRows[1]["vat_wartosc"] != 0
                    && vat == (decimal)vatRows[1]["vat_wartosc"]) {
                    lastRow["Netto5"] = (decimal)(lastRow["Netto5"]) + value3;
                    lastRow["VAT5"] = (decimal)(lastRow["VAT5"]) + value4 - value3;
                }
                else if (vatRows.Count > 2 && (decimal)vatRows[2]["vat_wartosc"] != 0
                   && vat == (decimal)vatRows[2]["vat_wartosc"]) {
                    lastRow["Netto8"] = (decimal)(lastRow["Netto8"]) + value3;
                    lastRow["VAT8"] = (decimal)(lastRow["VAT8"]) + value4 - value3;
                }
                else if (vatRows.Count > 3 && (decimal)vatRows[3]["vat_wartosc"] != 0
                    && vat == (decimal)vatRows[3]["vat_wartosc"]) {
                    lastRow["Netto23"] = (decimal)(lastRow["Netto23"]) + value3;
                    lastRow["VAT23"] = (decimal)(lastRow["VAT23"]) + value4 - value3;
                }
                if (lastRow != row) {
                    row.Delete();
                }
            }

            // Commits the deletions so one row per document remains, then numbers those rows from
            // 1 in sorted order.
            tabDok.AcceptChanges();
            for (int j = 0; j < tabDok.Rows.Count; j++) {

                tabDok.Rows[j]["Lp"] = num++;
            }


            return tabDok;
        }


        //
        // Zwraca posortowaną datatable wypełnioną dokumentami korygującymi podanego typu
        //

        public static DataTable RejestrSprzedazyKorektVAT(int dok_typ, DataTable tabDok1, DateTime dtStr, DateTime dtEnd, DataRowCollection vatRows) {

            // Correction documents are first merged like any other type. Then, for type 62 only,
            // the totals of the documents they correct are subtracted.
            DataTable tabDok = RejestrSprzedazyVAT(dok_typ, tabDok1, vatRows);
            if (tabDok.Rows.Count > 0 && dok_typ == 62) {
                //tabDok - wiersze faktur korygujących
                //tabDok2 - wiersze faktur które są korygowane
                Command cmd_dok2 = new Command(@"
SELECT        fak.dok_id, dok_pozycja.dpoz_vat AS Vat, SUM(dok_pozycja.dpoz_wnetto) AS Netto, SUM(dok_pozycja.dpoz_wbrutto) AS Brutto
FROM            dok_dokument AS fak INNER JOIN
                         dok_dokument AS kor ON kor.dok_dodok_id = fak.dok_id INNER JOIN
                         dok_pozycja ON fak.dok_id = dok_pozycja.dpoz_dok_id
WHERE        kor.dok_hotel_id = @dok_hotel_id AND (kor.dok_typ = 62) AND (kor.dok_datawyst >= @DataS) AND (kor.dok_datawyst < @DataK)
GROUP BY fak.dok_id, dok_pozycja.dpoz_vat
ORDER BY fak.dok_id
");
                // Fetches, for corrections dated in the range, the lines of each corrected
                // document grouped by rate. The end bound is always the day after dtEnd, whatever
                // its time, and the hotel comes from the static HotelID.
                cmd_dok2.AddParameter("@DataS", SqlDbType.DateTime, dtStr);
                cmd_dok2.AddParameter("@DataK", SqlDbType.DateTime, dtEnd.AddDays(1));
                cmd_dok2.AddParameter("@dok_hotel_id", SqlDbType.TinyInt, HotelID);

                DataTable tabDok2 = DataBase.Basic.ExecuteDataTable2(cmd_dok2);
                tabDok2.Columns.Add(new DataColumn("Lp", System.Type.GetType("System.Int32")));
                tabDok2.Columns.Add(new DataColumn("WVAT", System.Type.GetType("System.Decimal")));
                tabDok2.Columns.Add(new DataColumn("Netto0", System.Type.GetType("System.Decimal")));
                tabDok2.Columns.Add(new DataColumn("Netto5", System.Type.GetType("System.Decimal")));
                tabDok2.Columns.Add(new DataColumn("VAT5", System.Type.GetType("System.Decimal")));
                tabDok2.Columns.Add(new DataColumn("Netto8", System.Type.GetType("System.Decimal")));
                tabDok2.Columns.Add(new DataColumn("VAT8", System.Type.GetType("System.Decimal")));
                tabDok2.Columns.Add(new DataColumn("Netto23", System.Type.GetType("System.Decimal")));
                tabDok2.Columns.Add(new DataColumn("VAT23", System.Type.GetType("System.Decimal")));
                foreach (DataColumn column in tabDok2.Columns) {
                    column.ReadOnly = false;
                }

                DataRow lastRow = null;
                decimal value3  = default(decimal);
                decimal value4  = default(decimal);
                int     num     = 1;

                // Forward walk over rows ordered by dok_id: the first row of each document holds
                // its totals, and its later rows are deleted. Unlike RejestrSprzedazyVAT, the
                // buckets here use the fixed rates 0, 5, 8 and 23 rather than vatRows, and gross
                // mode is not applied.
                for (int i = 0; i < tabDok2.Rows.Count; i++) {
                    DataRow row = tabDok2.Rows[i];
                    value3 = Convert.ToDecimal(Convert.ToDecimal(row["Netto"]).ToString("F2"));
                    value4 = Convert.ToDecimal(Convert.ToDecimal(row["Brutto"]).ToString("F2"));
                    if (lastRow == null || lastRow["dok_id"].ToString() != row["dok_id"].ToString()) {
                        row["Lp"] = num++;
                        lastRow = row;
                        lastRow["Netto"] = 0;
                        lastRow["Brutto"] = 0;
                        lastRow["WVAT"] = 0;
                        row["Netto0"] = 0;
                        row["Netto5"] = 0;
                        row["VAT5"] = 0;
                        row["Netto8"] = 0;
                        row["VAT8"] = 0;
                        row["Netto23"] = 0;
                        row["VAT23"] = 0;
                    }
                    lastRow["Netto"]    = (decimal)(lastRow["Netto"])+value3;
                    lastRow["Brutto"]   = (decimal)(lastRow["Brutto"]) + value4;
                    lastRow["WVAT"]     = (decimal)(lastRow["WVAT"]) + value4 - value3;
                    decimal num3 = (decimal)(row["VAT"]);
                    if (num3 == 0) {
                        lastRow["Netto0"] = (decimal)(lastRow["Netto0"])+value3;
                    }
                    else if (num3 == 5) {
                        lastRow["Netto5"] = (decimal)(lastRow["Netto5"]) + value3;
                        lastRow["VAT5"] = (decimal)(lastRow["VAT5"]) + value4 - value3;
                    }
                    else if (num3 == 8) {
                        lastRow["Netto8"] = (decimal)(lastRow["Netto8"]) + value3;
                        lastRow["VAT8"] = (decimal)(lastRow["VAT8"]) + value4 - value3;
                    }
                    else if (num3 == 23) {
                        lastRow["Netto23"] = (decimal)(lastRow["Netto23"]) + value3;
                        lastRow["VAT23"] = (decimal)(lastRow["VAT23"]) + value4 - value3;
                    }
                    if (lastRow != row) {
                        row.Delete();
                    }
                }
                // Commits the deletions so tabDok2 holds one row per corrected document.
                tabDok2.AcceptChanges();
                // Each correction row that references a document has that document's totals
                // subtracted from all its sums, e.g. a correction net of 80 against an original
                // net of 100 gives -20. The first match ends the search, since dok_id is unique
                // after merging.
                for (int j = 0; j < tabDok.Rows.Count; j++) {
                    DataRow row2 = tabDok.Rows[j];
                    foreach (DataRow row3 in tabDok2.Rows) {
                        if (row2["dok_dodok_id"] != DBNull.Value && (int)row3["dok_id"] == (int)row2["dok_dodok_id"]) {
                            row2["Netto"]   = (decimal)(row2["Netto"]) - (decimal)(row3["Netto"]);
                            row2["Brutto"]  = (decimal)(row2["Brutto"]) - (decimal)(row3["Brutto"]);
                            row2["WVAT"]    = (decimal)(row2["WVAT"]) - (decimal)(row3["WVAT"]);
                            row2["Netto0"]  = (decimal)(row2["Netto0"]) - (decimal)(row3["Netto0"]);
                            row2["Netto5"]  = (decimal)(row2["Netto5"]) - (decimal)(row3["Netto5"]);
                            row2["VAT5"]    = (decimal)(row2["VAT5"]) - (decimal)(row3["VAT5"]);
                            row2["Netto8"]  = (decimal)(row2["Netto8"]) - (decimal)(row3["Netto8"]);
                            row2["VAT8"]    = (decimal)(row2["VAT8"]) - (decimal)(row3["VAT8"]);
                            row2["Netto23"] = (decimal)(row2["Netto23"]) - (decimal)(row3["Netto23"]);
                            row2["VAT23"]   = (decimal)(row2["VAT23"]) - (decimal)(row3["VAT23"]);
                            break;
                        }
                    }
                }
            }
            tabDok.AcceptChanges();
            return tabDok;
        }







        /// <summary>
        /// Oblicza wartość brutto na podstawie netto
        /// </summary>
        /// <param name="wNetto">wal</param>
        /// <param name="vat"></param>
        /// <returns>wal</returns>
        private static decimal OblwBrutto(decimal wNetto, decimal vat) {
            return decimal.Parse((wNetto * vat).ToString("F2"));
        }

        /// <summary>
        /// Oblicza wartość netto na podstawie brutto
        /// </summary>
        /// <param name="wBrutto">wal</param>
        /// <param name="vat"></param>
        /// <returns>wal</returns>
        private static decimal OblwNetto(decimal wBrutto, decimal vat) {
            // Rates of 100 or more are treated as zero, so gross equals net. Otherwise, e.g.,
            // 108.00 at rate 8 gives 100.00. Math.Round with no mode rounds halves to even.
            if (vat >= 100) vat = 0;
            int digits = 2;
            return Math.Round(wBrutto / (1 + (vat / 100)), digits);
        }

        /// <summary>
        /// Oblicza VAT
        /// </summary>
        /// <param name="wBrutto">wal</param>
        /// <param name="wNetto">wal</param>
        /// <returns>wal</returns>
        private static decimal OblwVat(decimal wBrutto, decimal wNetto) {
            return wBrutto - decimal.Parse(wNetto.ToString("F2"));
        }

        //
        // Pobiera stawki VAT określone w ustawieniach hotelu w tabeli const_vat
        //
        private static DataRowCollection stawkiVat() {
            // Reloads the rate table from the database on every call and works on a sorted copy,
            // leaving the CVAT cache unsorted.
            CVAT.Odczyt();
            DataTable dt = CVAT.TabVat.Copy();
            dt.DefaultView.Sort = "vat_wartosc";
            dt = dt.DefaultView.ToTable();

            decimal oldValue = -1;
            // Walking down from the highest value drops rows equal to the last kept value and rows
            // with an empty name, e.g. values 0, 5, 5, 23 become 0, 5, 23. A dropped empty-named
            // row does not update oldValue.
            for (int i = dt.Rows.Count - 1; i >= 0; i--) {
                if (oldValue == (decimal)dt.Rows[i]["vat_wartosc"] || dt.Rows[i]["vat_nazwa"].ToString() == "") {
                    dt.Rows[i].Delete();
                    continue;
                }
                oldValue = (decimal)dt.Rows[i]["vat_wartosc"];
            }
            dt.AcceptChanges();

            // If the lowest remaining rate is not zero, a placeholder row is added and the table
            // re-sorted. Its values are positional, so they must follow the column order of [vat].
            // At least one row must survive the filtering, or Rows[0] throws.
            if ((decimal)dt.Rows[0]["vat_wartosc"] != 0) {
                dt.Rows.Add(-1, "", "-", 0);
                dt.DefaultView.Sort = "vat_wartosc";
                dt = dt.DefaultView.ToTable();
            }

            return dt.Rows;
        }

    }
}
