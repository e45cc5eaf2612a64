/*
 * Shows a sales report window. PrepareReport queries document lines for one hotel, optionally
 * limited to a date range chosen by type. It copies each line into tabWynik through the
 * BindingSource bs and totals net, VAT and gross into the three read-only NumericUpDown boxes.
 * Every filter control calls tbNumerDok_TextChanged, which rebuilds bs.Filter; ObliczPodsumowanie
 * then recomputes the totals from the rows the grid still shows. The checked list built by
 * OdswiezCheckedList adds or removes grid columns, and the edit flag holds it off until loading
 * ends. Printing adds a temporary totals row; BeginPrint resets the paging state, and PrintPage
 * draws rows page by page starting from iRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;


namespace SalesReport
{
    public partial class ReportForm : Form
    {
        /// <summary>
        /// Holds an id, a name and a decimal value, all set together through the constructor.
        /// </summary>
        public class Data
        {
            public int id { get; set; }
            public string name { get; set; }
            public decimal value { get; set; }

            public Data(int i, string n, decimal v)
            {
                id = i;
                name = n;
                value =  v;
            }
        }

        /// <summary>
        /// Maps numeric dok_typ values to the names shown in the RodzajDokumentu column.
        /// PrepareReport keeps only dok_typ below 60, so only members under 60 can appear by name
        /// in report rows.
        /// </summary>
        public enum DokumentTyp : int
        {
            Null = 0,   //brak
            Paragon = 1,
            Faktura = 2,
            Rachunek = 3,   //inny niż paragon i faktura
            Proforma = 4,
            NullZal = 20,
            FakturaZal = 22,
            RachunekZal = 23,
            ProformaZal = 24,
            NullKor = 60,
            FakturaKor = 62,
            NullKorZal = 80,
            FakturaKorZal = 82,
            Usuniete = 100,
            UsunietyParagon = 101,
            UsunietyFaktura = 102,
            UsunietyRachunek = 103,
            UsunietyProforma = 104
        }

        /// <summary>
        /// Database access object passed in by the caller; PrepareReport runs both of its queries
        /// through it.
        /// </summary>
        CKWSQL.CAbstractDataBase context;
        DataTable types = new DataTable();
        DataTable mealTypes = new DataTable();
        /// <summary>
        /// Result table bound to the grid through bs. PrepareReport replaces it with a fresh table,
        /// so its column count also tells ReportForm_Load whether the report was already built.
        /// </summary>
        DataTable tabWynik = new DataTable("Wynik");
        /// <summary>
        /// The view that the grid, the filter and the printed totals row all go through, so rows
        /// read from it or from dgv.Rows reflect the current filter.
        /// </summary>
        BindingSource bs = new BindingSource();
        int type;
        DateTime date;
        DateTime date2;

        /// <summary>
        /// Running totals of net, VAT and gross. PrepareReport adds every fetched line to them,
        /// ObliczPodsumowanie resets them and recomputes them from the visible rows, and
        /// btnDrukuj_Click copies them into the printed totals row.
        /// </summary>
        decimal sumaNetto;
        decimal sumaVat;
        decimal sumaBrutto;
        /// <summary>
        /// True while the form loads, so cbKolumny_ItemCheck ignores the checks set by
        /// OdswiezCheckedList; ReportForm_Load clears it once the list is filled.
        /// </summary>
        bool edit = true;

        /// <summary>
        /// Shared text layout for printing, created in printDocument1_BeginPrint; its horizontal
        /// alignment is changed per cell while pages are drawn.
        /// </summary>
        StringFormat strFormat;

        /// <summary>
        /// Printing layout and paging state: a left edge and width per grid column (one entry per
        /// column, visible or not, so indexes match dgv.Columns), the current row height, the total
        /// visible width, the next row to print, and whether the page still needs its header. All
        /// of these persist between PrintPage calls.
        /// </summary>
        ArrayList arrColumnLefts = new ArrayList();
        ArrayList arrColumnWidths = new ArrayList();
        int iCellHeight = 0;
        int iTotalWidth;
        int iRow;
        bool bFirstPage;
        bool bNewPage;
        int iHeaderHeight;

        /// <summary>
        /// Stores the connection, the date range and the range type for PrepareReport, which runs
        /// on Load. The document-type combo holds DokumentTyp values, so their text is the member
        /// name, which is the same text PrepareReport writes into RodzajDokumentu and the filter
        /// matches on.
        /// </summary>
        public ReportForm(CKWSQL.CAbstractDataBase context, DateTime dt, DateTime dt2, int type)
        {
            InitializeComponent();
            this.context = context;
            this.date = dt; this.date2 = dt2;
            this.type = type;
            cbRodzajDok.Items.Add(DokumentTyp.Paragon);
            cbRodzajDok.Items.Add(DokumentTyp.Faktura);
            cbRodzajDok.Items.Add(DokumentTyp.FakturaZal);
            cbRodzajDok.Items.Add(DokumentTyp.Rachunek);
            cbRodzajDok.Items.Add(DokumentTyp.RachunekZal);
            cbRodzajDok.Items.Add(DokumentTyp.Proforma);
            cbRodzajDok.Items.Add(DokumentTyp.ProformaZal);
        }
        
        private void ReportForm_Load(object sender, EventArgs e)
        {
            // tabWynik starts with no columns, so the first Load builds the report. The grid is
            // bound before OdswiezCheckedList because GetHeadreText renames the grid's generated
            // columns, which exist only after binding; without them dgv.Columns[colname] would be
            // null.
            if (tabWynik.Columns.Count > 0) return;

            PrepareReport();
            dgv.DataSource = bs;
            OdswiezCheckedList();
            edit = false;
        }

        /// <summary>
        /// Builds the result table, fetches the report lines and payment forms, and fills the table
        /// row by row while summing the totals. It relies on the sum fields starting at zero, which
        /// holds because it runs once from Load.
        /// </summary>
        private void PrepareReport()
        {
            tabWynik = new DataTable();
            tabWynik.Columns.Add("Nazwisko", System.Type.GetType("System.String"));
            tabWynik.Columns.Add("PobytOd", System.Type.GetType("System.DateTime"));
            tabWynik.Columns.Add("PobytDo", System.Type.GetType("System.DateTime"));
            tabWynik.Columns.Add("Pokoj", System.Type.GetType("System.String"));
            tabWynik.Columns.Add("RodzajDokumentu", System.Type.GetType("System.String"));
            tabWynik.Columns.Add("NrDokumentu", System.Type.GetType("System.String"));
            tabWynik.Columns.Add("DataWykonania", System.Type.GetType("System.DateTime"));
            tabWynik.Columns.Add("DataWystawienia", System.Type.GetType("System.DateTime"));
            tabWynik.Columns.Add("Nazwa", System.Type.GetType("System.String"));
            tabWynik.Columns.Add("Netto", System.Type.GetType("System.Decimal"));
            tabWynik.Columns.Add("Vat", System.Type.GetType("System.Decimal"));
            tabWynik.Columns.Add("StawkaVat", System.Type.GetType("System.Decimal"));
            tabWynik.Columns.Add("Brutto", System.Type.GetType("System.Decimal"));
            tabWynik.Columns.Add("FormaPlatnosci", System.Type.GetType("System.String"));
            tabWynik.Columns.Add("DataPlatnosci", System.Type.GetType("System.DateTime"));
            tabWynik.Columns.Add("DataZaplaty", System.Type.GetType("System.DateTime"));
            // Binding first lets every row below be added with bs.AddNew.
            bs.DataSource = tabWynik;

            // Joins each document to its lines, adding client, reservation and room when present.
            // dok_typ below 60 drops the DokumentTyp members from NullKor upwards, and only
            // documents whose dok_dodok_id is null are taken.
            string query = @"
SELECT        dok_dokument.dok_id, dok_dokument.dok_typ, dok_dokument.dok_nrpelny, dok_dokument.dok_datasprz, dok_dokument.dok_datawyst, dok_dokument.dok_dataplat, dok_dokument.dok_platnosc1_id, dok_dokument.dok_platnosc2_id,
dok_pozycja.dpoz_nazwa,dok_pozycja.dpoz_wnetto, dok_pozycja.dpoz_wbrutto, dok_pozycja.dpoz_vat, Klienci.Nazwisko, Rezerwacje.DataOd, Rezerwacje.DataDo, Pokoje.Symbol FROM dok_dokument INNER JOIN
dok_pozycja ON dok_pozycja.dpoz_dok_id=dok_dokument.dok_id LEFT JOIN
Klienci ON dok_dokument.dok_klient_id=Klienci.KlientID LEFT JOIN
Rezerwacje ON dok_dokument.dok_rez_id=Rezerwacje.RezerwacjaID LEFT JOIN 
Pokoje ON Rezerwacje.PokojId=Pokoje.PokojID
WHERE dok_dokument.dok_hotel_id=@hotel_id AND dok_dokument.dok_typ<60 AND dok_dokument.dok_dodok_id IS NULL 
";
            // Types 1 and 2 filter on Rezerwacje.DataOd and DataDo, 3 on dok_datawyst, 4 on
            // dok_datasprz, and 5 and 6 on dok_dataplat. Both ends are inclusive and are sent as
            // midnight values, so if a column holds times, a range ending 3 March keeps 3 March
            // 00:00 but not 3 March 14:00.
            switch (type)
            {
                case 1:
                    query += "AND Rezerwacje.DataOd>=@dataOd AND Rezerwacje.DataOd<=@dataDo";
                    break;
                case 2:
                    query += "AND Rezerwacje.DataDo>=@dataOd AND Rezerwacje.DataDo<=@dataDo";
                    break;
                case 3:
                    query += "AND dok_dokument.dok_datawyst>=@dataOd AND dok_dokument.dok_datawyst<=@dataDo";
                    break;
                case 4:
                    query += "AND dok_dokument.dok_datasprz>=@dataOd AND dok_dokument.dok_datasprz<=@dataDo";
                    break;
                case 5:
                    query += "AND dok_dokument.dok_dataplat>=@dataOd AND dok_dokument.dok_dataplat<=@dataDo";
                    break;
                case 6:
                    query += "AND dok_dokument.dok_dataplat>=@dataOd AND dok_dokument.dok_dataplat<=@dataDo";
                    break;
            }

            // The hotel id sent as @hotel_id is fixed at 1.
            var hotel = 1;

            CKWSQL.Command cmd = new CKWSQL.Command(query);
            cmd.AddParameter("@data", System.Data.SqlDbType.DateTime, DateTime.Today.AddDays(-10));
            cmd.AddParameter("@hotel_id", System.Data.SqlDbType.TinyInt, hotel);
            cmd.AddParameter("@dataOd", System.Data.SqlDbType.DateTime, date.Date);
            cmd.AddParameter("@dataDo", System.Data.SqlDbType.DateTime, date2.Date);

            // Payment forms are loaded once, both to fill the payment-form filter combo and to
            // look up names by id for each row below.
            DataTable tabRaport = context.ExecuteDataTable2(cmd);
            cmd = new CKWSQL.Command("SELECT * FROM FormyPlatnosci");
            DataTable tabPayments = context.ExecuteDataTable2(cmd);

            foreach(DataRow itemPayment in tabPayments.Rows)
            {
                cbFormaPlat.Items.Add(itemPayment["Nazwa"].ToString());
            }
            
            foreach (DataRow row in tabRaport.Rows)
            {
                DataRowView newRow = (DataRowView)bs.AddNew();
                newRow["Nazwisko"] = row["Nazwisko"].ToString();
                // A line without a reservation has DBNull in DataOd, whose text is empty, so the
                // stay dates stay null; PobytDo is read only when DataOd is present.
                if (row["DataOd"] != null && row["DataOd"].ToString() != "")
                {
                    newRow["PobytOd"] = DateTime.Parse(row["DataOd"].ToString());
                    newRow["PobytDo"] = DateTime.Parse(row["DataDo"].ToString());
                }
                
                newRow["Pokoj"] = row["Symbol"].ToString();
                // dok_typ comes back as a number; parsing its text gives the matching member, so
                // 22 becomes FakturaZal, while a number with no member keeps its digits as its
                // name.
                newRow["RodzajDokumentu"] = ((DokumentTyp)Enum.Parse(typeof(DokumentTyp), row["dok_typ"].ToString())).ToString();
                newRow["NrDokumentu"] = row["dok_nrpelny"].ToString();
                newRow["Nazwa"] = row["dpoz_nazwa"].ToString();
                newRow["Netto"] = (decimal)row["dpoz_wnetto"];
                // VAT is the gap between gross and net, so 123.00 minus 100.00 gives 23.00;
                // StawkaVat keeps the stored rate separately.
                newRow["Vat"] = (decimal)row["dpoz_wbrutto"] - (decimal)row["dpoz_wnetto"];
                newRow["StawkaVat"] = (decimal)row["dpoz_vat"];
                newRow["Brutto"] = (decimal)row["dpoz_wbrutto"];
                sumaVat += (decimal)row["dpoz_wbrutto"] - (decimal)row["dpoz_wnetto"];
                sumaNetto += (decimal)row["dpoz_wnetto"];
                sumaBrutto += (decimal)row["dpoz_wbrutto"];
                newRow["DataWykonania"] = DateTime.Parse(row["dok_datasprz"].ToString());
                newRow["DataWystawienia"] = DateTime.Parse(row["dok_datawyst"].ToString());
                string platnosci = "";
                // Each payment id is looked up in the payment-form table. When no row matches,
                // indexing the empty result throws, and the catch leaves that name out so the line
                // still loads.
                if (row["dok_platnosc1_id"] != null && row["dok_platnosc1_id"].ToString() != "")
                {
                    try
                    {
                        DataRow dtr = tabPayments.Select("FormyPlatnosciID=" + row["dok_platnosc1_id"].ToString())[0];
                        platnosci += dtr["Nazwa"].ToString();
                    }
                    catch { }

                }
                // A second payment form is appended after a comma, so two found names A and B give
                // "A, B".
                if (row["dok_platnosc2_id"] != null && row["dok_platnosc2_id"].ToString() != "")
                {
                    try
                    {
                        DataRow dtr = tabPayments.Select("FormyPlatnosciID=" + row["dok_platnosc2_id"].ToString())[0];
                        platnosci += ", " + dtr["Nazwa"].ToString();
                    }
                    catch { }
                }
                newRow["FormaPlatnosci"] = platnosci;
                // Both payment date columns are taken from dok_dataplat.
                newRow["DataPlatnosci"] = DateTime.Parse(row["dok_dataplat"].ToString());
                newRow["DataZaplaty"] = DateTime.Parse(row["dok_dataplat"].ToString());
                // Commits the row; a row left new stays in the grid whatever the filter says.
                newRow.EndEdit();
            }

            // Setting a NumericUpDown Value outside its Minimum to Maximum range throws
            // ArgumentOutOfRangeException, so the totals must fit those bounds.
            nudNetto.Value = sumaNetto;
            nudVat.Value = sumaVat;
            nudBrutto.Value = sumaBrutto;
        }

        /// <summary>
        /// Adds a grid column when a list item is checked and removes it when unchecked. The column
        /// is keyed by the name in item field 0, takes its header from field 1, and is appended at
        /// the end of the grid. The edit guard makes this a no-op during loading, when every item
        /// is checked while the grid already has its generated columns.
        /// </summary>
        private void cbKolumny_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (edit) return;
            DataRowView drv = (DataRowView)cbKolumny.Items[e.Index];
            if (e.NewValue == CheckState.Checked)
            {
                if ((int)drv[2] == (int)ColumnaTyp.BOOL) //boolean
                {
                    System.Windows.Forms.DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                    col.HeaderText = drv[1].ToString();
                    col.Name = col.DataPropertyName = drv[0].ToString();
                    dgv.Columns.Add(col);
                }
                else
                {
                    System.Windows.Forms.DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.HeaderText = drv[1].ToString();
                    // The add step here and the two removal branches below must build the same
                    // column name, with the leading underscore for ENUM, or Remove will not find
                    // the column.
                    if ((int)drv["Typ"] != (int)ColumnaTyp.ENUM) //nie kolumna ukryta
                        col.Name = col.DataPropertyName = drv[0].ToString();
                    else
                        col.Name = col.DataPropertyName = "_" + drv[0].ToString();

                    dgv.Columns.Add(col);
                }
            }
            else if (e.NewValue == CheckState.Unchecked && (int)drv["Typ"] != (int)ColumnaTyp.ENUM)
            {
                dgv.Columns.Remove(drv[0].ToString());
            }
            else if (e.NewValue == CheckState.Unchecked && (int)drv["Typ"] == (int)ColumnaTyp.ENUM)
            {
                dgv.Columns.Remove("_" + drv[0].ToString());
            }

            dgv.Refresh();
        }

        /// <summary>
        /// Lists every tabWynik column with its name, its display text and a ColumnaTyp derived
        /// from its data type, then binds a copy to cbKolumny and checks every item so the list
        /// matches the grid, which already shows every column.
        /// </summary>
        private void OdswiezCheckedList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Nazwa");
            dt.Columns.Add("Opis");
            dt.Columns.Add("Typ", System.Type.GetType("System.Int32"));
            foreach (DataColumn dc in tabWynik.Columns)
            {
                ColumnaTyp typ;
                // Int32, Boolean and Decimal get their own ColumnaTyp; any type not matched falls
                // back to NVARCHAR.
                if (dc.DataType == System.Type.GetType("System.Int32"))
                    typ = ColumnaTyp.INT;
                else if (dc.DataType == System.Type.GetType("System.Boolean"))
                    typ = ColumnaTyp.BOOL;
                else if (dc.DataType == System.Type.GetType("System.Boolean"))
                    typ = ColumnaTyp.DATETIME;
                else if (dc.DataType == System.Type.GetType("System.Decimal"))
                    typ = ColumnaTyp.DECIMAL;
                else
                    typ = ColumnaTyp.NVARCHAR;


                dt.Rows.Add(new object[] { dc.ColumnName, GetHeadreText(dc.ColumnName), typ });
            }
            cbKolumny.MultiColumn = true;
            // Items become DataRowView objects over this copy, which cbKolumny_ItemCheck reads by
            // field index.
            cbKolumny.DataSource = dt.Copy();
            cbKolumny.DisplayMember = "Opis";
            cbKolumny.ValueMember = "Nazwa";
            // Runs while edit is still true, so these checks raise ItemCheck without changing the
            // grid.
            for (int i = 0; i < cbKolumny.Items.Count; i++)
                cbKolumny.SetItemChecked(i, true);

        }

        /// <summary>
        /// Returns the display text for a column and, as a side effect, renames the matching grid
        /// column. Names without a case, such as Nazwisko or Netto, keep their own name in both
        /// places. The grid must already be bound, since dgv.Columns[colname] must exist for each
        /// listed case.
        /// </summary>
        private string GetHeadreText(string colname)
        {
            switch (colname)
            {
                case "PobytOd":
                    dgv.Columns[colname].HeaderText = "Pobyt od";
                    return "Pobyt od";

                case "PobytDo":
                    dgv.Columns[colname].HeaderText = "Pobyt do";
                    return "Pobyt do";

                case "RodzajDokumentu":
                    dgv.Columns[colname].HeaderText = "Rodzaj dokumentu";
                    return "Rodzaj dokumentu";

                case "NrDokumentu":
                    dgv.Columns[colname].HeaderText = "Numer dokumentu";
                    return "Numer dokumentu";

                case "DataWykonania":
                    dgv.Columns[colname].HeaderText = "Data wykonania";
                    return "Data wykonania";

                case "DataWystawienia":
                    dgv.Columns[colname].HeaderText = "Data wystawienia";
                    return "Data wystawienia";

                case "StawkaVat":
                    dgv.Columns[colname].HeaderText = "Stawka VAT";
                    return "Stawka VAT";

                case "FormaPlatnosci":
                    dgv.Columns[colname].HeaderText = "Forma płatności";
                    return "Forma płatności";

                case "DataPlatnosci":
                    dgv.Columns[colname].HeaderText = "Data płatności";
                    return "Data płatności";

                case "DataZaplaty":
                    dgv.Columns[colname].HeaderText = "Data zapłaty";
                    return "Data zapłaty";


                default:
                    return colname;
            }
            
        }

        /// <summary>
        /// Appends a totals row labelled Razem with the current sums, prints, then removes the row.
        /// Because the row is not committed with EndEdit, it stays visible under any active filter
        /// and is the last grid row PrintPage draws. It is removed whether the dialog is confirmed
        /// or cancelled.
        /// </summary>
        private void btnDrukuj_Click(object sender, EventArgs e)
        {

            DataRowView newRow = (DataRowView)bs.AddNew();
            newRow["Nazwisko"] = "Razem";
            newRow["Netto"] = sumaNetto;
            newRow["Vat"] = sumaVat;
            newRow["Brutto"] = sumaBrutto;


            PrintDialog dlg = new PrintDialog();
            dlg.Document = printDocument1;
            dlg.UseEXDialog = true;
            int pageWidth = 0;
            foreach(DataGridViewColumn col in dgv.Columns)
            {
                if(col.Visible)
                    pageWidth += col.Width; 
            }

            // Landscape is set on both the dialog's settings and the document's settings. Margins
            // are in hundredths of an inch, so 60 gives 0.6 inch on the left and right.
            dlg.PrinterSettings.DefaultPageSettings.Landscape = printDocument1.PrinterSettings.DefaultPageSettings.Landscape = true;
            
            printDocument1.DefaultPageSettings.Margins.Left = 60;
            printDocument1.DefaultPageSettings.Margins.Right = 60;
            if (DialogResult.OK == dlg.ShowDialog())
            {
                printDocument1.DocumentName = "";
                // Print runs BeginPrint and then PrintPage repeatedly before returning, so the
                // totals row is still present for every page and is removed only afterwards.
                printDocument1.Print();
            }
            bs.Remove(newRow);

        }

        /// <summary>
        /// Resets all paging state before each print job, so a second print starts again from row 0
        /// with a fresh column layout. It also sums the widths of the visible columns as the base
        /// for scaling.
        /// </summary>
        private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
        {
            try
            {
                // Cell text is vertically centered and cut with an ellipsis when it overflows its
                // cell.
                strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Near;
                strFormat.LineAlignment = StringAlignment.Center;
                strFormat.Trimming = StringTrimming.EllipsisCharacter;

                arrColumnLefts.Clear();
                arrColumnWidths.Clear();
                iCellHeight = 0;
                iRow = 0;
                bFirstPage = true;
                bNewPage = true;

                // Calculate the total width of the grid
                iTotalWidth = 0;
                foreach (DataGridViewColumn dgvGridCol in dgv.Columns)
                {
                    if (dgvGridCol.Visible)
                        iTotalWidth += dgvGridCol.Width;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Draws one page per call. On the first page it scales every column to the printable
        /// width. It then draws rows from iRow until the next row would cross the bottom margin,
        /// sets HasMorePages and returns; the next call continues from the same iRow with a fresh
        /// header.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                // Set the left margin
                int iLeftMargin = e.MarginBounds.Left;
                // Set the top margin
                int iTopMargin = e.MarginBounds.Top;                
                bool bMorePagesToPrint = false;

                int iTmpWidth = 0;

                // For the first page to print set the cell widths
                if (bFirstPage)
                {
                    foreach (DataGridViewColumn GridCol in dgv.Columns)
                    {
                        // colPercent equals the column's own width, so the result is that width
                        // times MarginBounds.Width over iTotalWidth, floored; a 100 px column in a
                        // 1000 px grid on a 900-unit page gets 90. Invisible columns are measured
                        // too but do not advance the left edge, so the next column starts at the
                        // same left. The header height is the text height within that width plus
                        // 11.
                        double colPercent = ((double)GridCol.Width / (double)iTotalWidth) * iTotalWidth;                        
                        iTmpWidth = (int)(Math.Floor((double)(colPercent * ((double)e.MarginBounds.Width / (double)iTotalWidth))));
                        // Save width and height of headres
                        iHeaderHeight = (int)e.Graphics.MeasureString(GridCol.HeaderText, GridCol.InheritedStyle.Font, iTmpWidth).Height + 11;

                        // Save the cell left position
                        arrColumnLefts.Add(iLeftMargin);
                        arrColumnWidths.Add(iTmpWidth);

                        if (GridCol.Visible)
                            iLeftMargin += iTmpWidth;

                    }
                }

                // Loop till all the grid rows not get printed
                while (iRow <= dgv.Rows.Count - 1)
                {
                    // The row's grid height plus 5 is used as the printed cell height.
                    DataGridViewRow GridRow = dgv.Rows[iRow];
                    iCellHeight = GridRow.Height + 5;
                    int iCount = 0;

                    // Check whether the current page settings allow more rows to print
                    if (iTopMargin + iCellHeight >= e.MarginBounds.Height + e.MarginBounds.Top)
                    {
                        bNewPage = true;
                        bFirstPage = false;
                        bMorePagesToPrint = true;
                        break;
                    }
                    else
                    {
                        // On each new page the title goes above the top margin on the left and the
                        // print date and time on the right, followed by a gray header cell for
                        // each visible column at MarginBounds.Top.
                        if (bNewPage)
                        {
                            // Draw Header
                            e.Graphics.DrawString("Raport sprzedaży", new Font(dgv.Font, FontStyle.Bold), Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top - e.Graphics.MeasureString("Raport sprzedaży", new Font(dgv.Font, FontStyle.Bold), e.MarginBounds.Width).Height - 13);
                            String strDateTime = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString();
                            e.Graphics.DrawString(strDateTime, new Font(dgv.Font, FontStyle.Bold), Brushes.Black, e.MarginBounds.Left + (e.MarginBounds.Width - e.Graphics.MeasureString(strDateTime, new Font(dgv.Font, FontStyle.Bold), e.MarginBounds.Width).Width), e.MarginBounds.Top - e.Graphics.MeasureString("Raport sprzedaży", new Font(new Font(dgv.Font, FontStyle.Bold), FontStyle.Bold), e.MarginBounds.Width).Height - 13);
                            // Draw Columns                 
                            iTopMargin = e.MarginBounds.Top;
                            foreach (DataGridViewColumn GridCol in dgv.Columns)
                            {
                                // iCount follows the dgv.Columns index, so invisible columns still
                                // advance it to keep arrColumnLefts and arrColumnWidths aligned.
                                if (!GridCol.Visible) { iCount += 1; continue; }
                                e.Graphics.FillRectangle(new SolidBrush(Color.LightGray),
                                    new Rectangle((int)arrColumnLefts[iCount], iTopMargin,
                                    (int)arrColumnWidths[iCount], iHeaderHeight));

                                e.Graphics.DrawRectangle(Pens.Black,
                                    new Rectangle((int)arrColumnLefts[iCount], iTopMargin,
                                    (int)arrColumnWidths[iCount], iHeaderHeight));

                                e.Graphics.DrawString(GridCol.HeaderText,
                                    GridCol.InheritedStyle.Font,
                                    new SolidBrush(GridCol.InheritedStyle.ForeColor),
                                    new RectangleF((int)arrColumnLefts[iCount], iTopMargin,
                                    (int)arrColumnWidths[iCount], iHeaderHeight), strFormat);
                                iCount++;
                            }
                            bNewPage = false;
                            iTopMargin += iHeaderHeight;
                        }
                        iCount = 0;
                        // Draw Columns Contents                

                        foreach (DataGridViewCell Cel in GridRow.Cells)
                        {
                            // Cells use the same index rule as the header: a hidden column is
                            // skipped but still moves iCount on.
                            if (!dgv.Columns[iCount].Visible) { iCount += 1; continue; }
                            // A null value draws no text but still gets a border; DBNull is not
                            // null, so it reaches the text step and prints as empty text.
                            if (Cel.Value != null)
                            {
                                string cellText = Cel.Value.ToString();


                                // Alignment follows the column's DefaultCellStyle: any centered
                                // style centers, any right style aligns far, and anything else
                                // aligns near.
                                switch (dgv.Columns[Cel.ColumnIndex].DefaultCellStyle.Alignment)
                                {
                                    case DataGridViewContentAlignment.TopCenter:
                                    case DataGridViewContentAlignment.MiddleCenter:

                                    case DataGridViewContentAlignment.BottomCenter:
                                        strFormat.Alignment = StringAlignment.Center;
                                        break;

                                    case DataGridViewContentAlignment.TopRight:
                                    case DataGridViewContentAlignment.MiddleRight:
                                    case DataGridViewContentAlignment.BottomRight:

                                        strFormat.Alignment = StringAlignment.Far;
                                        break;

                                    default:

                                        strFormat.Alignment = StringAlignment.Near;
                                        break;
                                }
                                // Decimals use the column's format only when it is exactly "N", so
                                // 1234.5 prints with group separators and the current culture's
                                // default decimals. Dates print as the short date, and other
                                // values use ToString.
                                if (dgv.Columns[Cel.ColumnIndex].DefaultCellStyle.Format == "N" && Cel.ValueType.Name == "Decimal" && Cel.Value != DBNull.Value)
                                    cellText =  ((decimal)Cel.Value).ToString(dgv.Columns[Cel.ColumnIndex].DefaultCellStyle.Format);
                                else if (Cel.ValueType.Name == "DateTime" && Cel.Value != DBNull.Value)
                                    cellText = ((DateTime)Cel.Value).ToShortDateString();


                                e.Graphics.DrawString(cellText, Cel.InheritedStyle.Font,
                                    new SolidBrush(Cel.InheritedStyle.ForeColor),
                                    new RectangleF((int)arrColumnLefts[iCount], (float)iTopMargin,
                                    (int)arrColumnWidths[iCount], (float)iCellHeight), strFormat);
                            }
                            e.Graphics.DrawRectangle(Pens.Black,
                                new Rectangle((int)arrColumnLefts[iCount], iTopMargin,
                                (int)arrColumnWidths[iCount], iCellHeight));
                            iCount++;
                        }
                    }
                    // iRow and iTopMargin advance only after a row is drawn, so a row that does
                    // not fit is retried on the next page.
                    iRow++;
                    iTopMargin += iCellHeight;
                }

                // If more lines exist, print another page.
                if (bMorePagesToPrint)
                    e.HasMorePages = true;
                else
                    e.HasMorePages = false;
            }

            catch (Exception ex)
            {
                // Any error while drawing is shown in a message box; HasMorePages then keeps its
                // default of false, so printing ends.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Shared handler for every filter text box, combo and range control. It rebuilds the whole
        /// bs.Filter from all of them on each change, then recomputes the totals. Text matches use
        /// like '%text%' with single quotes doubled so they stay literal, and conditions are joined
        /// with AND; number "FV" and item "dinner" give NrDokumentu like '%FV%' AND Nazwa like
        /// '%dinner%'.
        /// </summary>
        private void tbNumerDok_TextChanged(object sender, EventArgs e)
        {
            // The document-number condition is always present. With an empty box it is like '%%',
            // which matches every row, so each later condition can start with AND.
            string filter = string.Format("NrDokumentu like '%{0}%'", tbNumerDok.Text.Replace("'", "''"));
            if (tbKontrahent.Text != "")
                filter += string.Format(" AND Nazwisko like '%{0}%'", tbKontrahent.Text.Replace("'", "''"));
            if (tbPokoj.Text != "")
                filter += string.Format(" AND Pokoj like '%{0}%'", tbPokoj.Text.Replace("'", "''"));
            if (tbPokoj.Text != "")
                filter += string.Format(" AND Pokoj like '%{0}%'", tbPokoj.Text.Replace("'", "''"));
            if (tbDokPozycja.Text != "")
                filter += string.Format(" AND Nazwa like '%{0}%'", tbDokPozycja.Text.Replace("'", "''"));
            if (cbFormaPlat.Text != "")
                filter += string.Format(" AND FormaPlatnosci like '%{0}%'", cbFormaPlat.Text.Replace("'", "''"));
            if (cbRodzajDok.Text != "") 
                filter += string.Format(" AND RodzajDokumentu like '%{0}%'", cbRodzajDok.Text.Replace("'", "''"));
            // Both bounds are strict; the lower applies once either is non-zero and the upper only
            // when it is non-zero; e.g. 10 and 100 keep
            // rows with 10 < Netto < 100. InvariantCulture keeps the dot as decimal separator, as
            // the filter expression requires.
            if (nudNettoOd.Value != 0 || nudNettoDo.Value != 0)
                filter += string.Format(CultureInfo.InvariantCulture, " AND Netto > {0}", nudNettoOd.Value);
            if (nudNettoDo.Value != 0)
                filter += string.Format(CultureInfo.InvariantCulture, " AND Netto < {0}", nudNettoDo.Value);
            if (nudBruttoOd.Value != 0 || nudBruttoDo.Value != 0)
                filter += string.Format(CultureInfo.InvariantCulture, " AND Brutto > {0}", nudBruttoOd.Value);
            if (nudBruttoDo.Value != 0)
                filter += string.Format(CultureInfo.InvariantCulture, " AND Brutto < {0}", nudBruttoDo.Value);
            bs.Filter = filter;
            ObliczPodsumowanie();
        }

        /// <summary>
        /// Sums Netto, Vat and Brutto over the rows the grid currently shows, so the totals follow
        /// bs.Filter. Rows whose DataBoundItem is null are skipped, and each value is turned to
        /// text and parsed back in the current culture.
        /// </summary>
        private void ObliczPodsumowanie()
        {
            sumaBrutto = 0;
            sumaNetto = 0;
            sumaVat = 0;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                DataRowView drv = (DataRowView)row.DataBoundItem;
                
                if (drv != null)
                {
                    sumaNetto += Decimal.Parse(drv["Netto"].ToString());
                    sumaVat += Decimal.Parse(drv["Vat"].ToString());
                    sumaBrutto += Decimal.Parse(drv["Brutto"].ToString());
                }
            }
            nudNetto.Value = sumaNetto;
            nudVat.Value = sumaVat;
            nudBrutto.Value = sumaBrutto;
        }

        /// <summary>
        /// Closes the form; the designer also gives this button the Cancel dialog result.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Passes the grid itself and an empty string to ExportDataGridToExel.Drukuj.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ExportDataGridToExel.Drukuj(dgv, "");
        }
    }
}
