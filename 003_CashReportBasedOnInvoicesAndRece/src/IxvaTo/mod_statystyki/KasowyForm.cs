using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CKWSQL;
using System.Resources;
using System.IO;
using System.Text;
using System.Drawing.Printing;
using System.Reflection;

namespace IxvaTo.mod_statystyki
{
	/// <summary>
	/// Construct it either with a user id (0 means all users) or with a connection, which is stored
	/// globally before any query runs.
	/// </summary>
	public class KasowyForm : Form
	{
		/// <summary>
		/// Start of the report range. `RozliczZaliczki` truncates it to midnight; `Start` uses it
		/// as given.
		/// </summary>
		private DateTime dt;
		private DateTime dtEnd;
		/// <summary>
		/// Sent as a `TinyInt` parameter, so it must fit 0 to 255.
		/// </summary>
		private int hotID = 1;
		/// <summary>
		/// 0 leaves out the `dok_user_id` filter, which shows documents of all users.
		/// </summary>
		private int userID;
		/// <summary>
		/// Report mode: 3 lists advance positions, 2 selects documents by reservation stay
		/// overlapping the range, and any other value selects by issue date.
		/// </summary>
		private byte b = 1;
		private StringFormat strFormat; //Used to format the grid rows.
		private ArrayList arrColumnLefts = new ArrayList();//Used to save left coordinates of columns
		private ArrayList arrColumnWidths = new ArrayList();//Used to save column widths
		private int iCellHeight; //Used to get/set the datagridview cell height
		/// <summary>
		/// Sum of the grid column widths taken at `BeginPrint`; `PrintPage` scales each column by
		/// it to the page margin width.
		/// </summary>
		private int iTotalWidth;
		private int iRow;//Used as counter
		private bool bFirstPage; //Used to check whether we are printing first page
		private bool bNewPage;// Used to check whether we are printing a new page
		private int iHeaderHeight; //Used for the header height

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView dgvRaport;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.ToolStripButton tsbPrint;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.DataGridViewTextBoxColumn ReservationID;
		private System.Windows.Forms.DataGridViewTextBoxColumn dok_rezgrup_id;
		private System.Windows.Forms.DataGridViewTextBoxColumn DataOd;
		private System.Windows.Forms.DataGridViewTextBoxColumn DataDo;
		private System.Windows.Forms.DataGridViewTextBoxColumn Nazwisko;
		private System.Windows.Forms.DataGridViewTextBoxColumn nrdok;
		private System.Windows.Forms.DataGridViewTextBoxColumn dpoz_nazwa;
		private System.Windows.Forms.DataGridViewTextBoxColumn gotowka;
		private System.Windows.Forms.DataGridViewTextBoxColumn Karta;
		private System.Windows.Forms.DataGridViewTextBoxColumn przelew;
		private System.Windows.Forms.DataGridViewTextBoxColumn inne;

		public KasowyForm(DateTime str, DateTime end, byte b, int HotelID, int userID)
		{
			this.InitializeComponent();
			this.dt = str;
			this.dtEnd = end;
			this.b = b;
			this.hotID = HotelID;
			this.userID = userID;
		}

		/// <summary>
		/// For callers that hand in their connection instead of a user: all users are shown.
		/// </summary>
		public KasowyForm(DateTime str, DateTime end, byte b, int HotelID, CAbstractDataBase db)
			: this(str, end, b, HotelID, 0)
		{
			// Every query in this form goes through this shared static connection, so it replaces
			// the connection for all other users of `DataBase.Basic`.
			CashReportBasedOnInvoicesAndReceipts.DataBase.Basic = db;
		}

		#region Zmienne


		/// <summary>
		/// Payment forms cache, filled on the first `GetTable` call and reused afterwards.
		/// </summary>
		private DataTable tabKurs;

		/// <summary>
		/// Looks up a localized header text by key in `LocRm`; `ResourceManager.GetString` returns
		/// null for an unknown key.
		/// </summary>
		public static string T(string nazwa)
		{
			return IxvaTo.mod_statystyki.KasowyForm.LocRm.GetString(nazwa);
		}
		#endregion

		#region Metody uniwersalne, wczytywanie okna, wczytywanie danych

		/// <summary>
		/// Turns off column generation so only the designer columns, bound by `DataPropertyName`,
		/// show the `Start` result; `RozliczZaliczki` switches it back on for mode 3.
		/// </summary>
		private void KasowyForm_Load(object sender, EventArgs e)
		{
			printDocument1.DefaultPageSettings.Landscape = true;
			this.dgvRaport.AutoGenerateColumns = false;
			Start();
		}

		private void Start()
		{
			if (b == 3)//rozlicz zaliczki
			{
				RozliczZaliczki();
				return;
			}
			#region Dotychczasowy kod
			// Payment forms keyed by id; column 1 of a matched row is read below as the
			// payment-form name.
			DataTable tabForm = GetTable();

			string strSQL = "";
			Command cSQL;
			string tempSQL = @"
select dok_id,dok_typ, dok_dodok_id, dok_nrpelny, dok_datawyst, Klienci.Nazwisko, dok_platnosc1_id, dok_platnosc2_id,
dok_wbrutto1, dok_wbrutto2,dok_rez_id, dok_rezgrup_id, dok_datautw, dok_hotel_id from dok_dokument 
LEFT OUTER JOIN Klienci on dok_dokument.dok_klient_id=Klienci.KlientID
WHERE        (dok_dokument.dok_typ < 30) AND  (dok_hotel_id = @hotel_id)  AND (dok_dokument.dok_datawyst >= @DataOd) AND (dok_dokument.dok_datawyst < @DataDo)                
";
			// Mode 2 matches documents whose reservation overlaps the range, for example a stay of
			// 28 Feb to 2 Mar against a March range. This query has no `dok_rezgrup_id`, so that
			// grid column stays empty.
			if (b == 2)
				tempSQL = @"
select dok_id,dok_typ, dok_dodok_id, dok_nrpelny, dok_datawyst, Klienci.Nazwisko, dok_platnosc1_id, dok_platnosc2_id,
dok_wbrutto1, dok_wbrutto2,dok_rez_id, dok_datautw, dok_hotel_id from dok_dokument 
join Rezerwacje on dok_rez_id=Rezerwacje.RezerwacjaId
LEFT OUTER JOIN Klienci on dok_dokument.dok_klient_id=Klienci.KlientID
WHERE        (dok_dokument.dok_typ < 30) AND  (dok_hotel_id = @hotel_id)  AND (Rezerwacje.DataOd <= @DataDo) AND (Rezerwacje.DataDo >= @DataOd)                
";

			if (userID != 0)
				tempSQL += " AND dok_user_id = @UserID";


			cSQL = new Command(tempSQL);
			cSQL.AddParameter("@DataOd", System.Data.SqlDbType.DateTime, dt);
			cSQL.AddParameter("@DataDo", System.Data.SqlDbType.DateTime, dtEnd);
			cSQL.AddParameter("@hotel_id", System.Data.SqlDbType.TinyInt, hotID);
			// Added even when the user clause is absent; the query then simply does not reference
			// it.
			cSQL.AddParameter("@UserID", System.Data.SqlDbType.Int, userID);

			DataTable tabRap = CashReportBasedOnInvoicesAndReceipts.DataBase.Basic.ExecuteDataTable2(cSQL);

			// Adding a column with a `DefaultValue` fills the rows already loaded with 0, so the
			// `decimal.Parse` calls below always find a number.
			DataColumn colGotowka = new DataColumn("Gotówka", typeof(decimal));
			colGotowka.DefaultValue = 0;
			tabRap.Columns.Add(colGotowka);

			DataColumn colKarta = new DataColumn("Karta płatnicza", typeof(decimal));
			colKarta.DefaultValue = 0;
			tabRap.Columns.Add(colKarta);

			DataColumn colPrzelew = new DataColumn("Przelew", typeof(decimal));
			colPrzelew.DefaultValue = 0;
			tabRap.Columns.Add(colPrzelew);

			DataColumn colInne = new DataColumn("Inne", typeof(decimal));
			colInne.DefaultValue = 0;
			tabRap.Columns.Add(colInne);

			// No default here, so documents that are not processed below keep a `DBNull` position
			// text.
			DataColumn colUslugi = new DataColumn("dpoz_nazwa", typeof(string));
			tabRap.Columns.Add(colUslugi);

			// Collects rows to drop: every row of types 4, 24, 3 and 23, plus the document a type
			// 1 or 21 row points to through `dok_dodok_id`. For example, a type 1 row with
			// `dok_dodok_id` 57 removes document 57 if it was loaded.
			List<DataRow> divideDate = new List<DataRow>();

			foreach (DataRow d in tabRap.Rows)
			{
				if (d["dok_typ"].ToString() == "4" || d["dok_typ"].ToString() == "24")
				{
					divideDate.Add(d);
				}
				if (d["dok_typ"].ToString() == "3" || d["dok_typ"].ToString() == "23")
				{
					divideDate.Add(d);
				}

				if (d["dok_typ"].ToString() == "1"|| d["dok_typ"].ToString() == "21")
				{
					if (d["dok_dodok_id"].ToString() != "" && tabRap.Select("dok_id=" + d["dok_dodok_id"]).Length != 0)
					{
						divideDate.Add(tabRap.Select("dok_id=" + d["dok_dodok_id"])[0]);
					}
				}                
			}

			dgvRaport.DataSource = tabRap;

			// The same row can be collected twice, for example when it is type 4 and also
			// referenced by a type 1 row. The second `Remove` throws, and the empty `catch`
			// absorbs it.
			foreach (DataRow d in divideDate)
			{
				try
				{
					tabRap.Rows.Remove(d);
				}
				catch (Exception) { }
			}
			DataTable tabPoz = new DataTable();

			// Builds an IN list from the remaining ids, for example ids 5 and 8 give `dpoz_dok_id
			// in(5,8)`. It is skipped when no rows remain, leaving `tabPoz` as an empty table.
			if (tabRap.Rows.Count > 0)
			{
				strSQL = @"SELECT * FROM dok_pozycja 
WHERE dpoz_dok_id in";
				string argument = "(";
				foreach (DataRow r in tabRap.Rows)
				{
					argument += r["dok_id"].ToString() + ",";
				}
				if (argument.LastIndexOf(",") > 0)
				{
					strSQL += argument.Remove(argument.LastIndexOf(",")) + ")";
				}
				if (b == 3)
				{
					strSQL += " AND dpoz_wbrutto < 0";
				}

				tabPoz = CashReportBasedOnInvoicesAndReceipts.DataBase.Basic.ExecuteDataTable2(strSQL);
			}

			// Rows with no first payment form get neither amounts nor position names.
			foreach (DataRow r in tabRap.Rows)
			{
				if (r["dok_typ"].ToString() != "3" && r["dok_typ"].ToString() != "23")
				{
					if (r["dok_platnosc1_id"].ToString() != "")
					{
						// A payment form whose name equals one of the three added column names
						// adds to that column; any other name adds to `Inne`. For example, cash
						// 100 plus card 50 gives Gotówka 100 and Karta 50, while two cash parts of
						// 100 and 50 give Gotówka 150.
						string nazwa = tabForm.Select("FormyPlatnosciId=" + r["dok_platnosc1_id"].ToString())[0][1].ToString();
						if (nazwa == "Gotówka" || nazwa == "Przelew" || nazwa == "Karta płatnicza")
						{
							decimal kwota = decimal.Parse(r[nazwa].ToString());
							decimal nowaKwota = decimal.Parse(r["dok_wbrutto1"].ToString());
							r[nazwa] = kwota + nowaKwota;
						}
						else
						{
							decimal kwota = decimal.Parse(r["Inne"].ToString());
							decimal nowaKwota = decimal.Parse(r["dok_wbrutto1"].ToString());
							r["Inne"] = kwota + nowaKwota;
						}

						if (r["dok_platnosc2_id"].ToString() != "")
						{
							nazwa = tabForm.Select("FormyPlatnosciId=" + r["dok_platnosc2_id"].ToString())[0][1].ToString();
							if (nazwa == "Gotówka" || nazwa == "Przelew" || nazwa == "Karta płatnicza")
							{
								decimal kwota = decimal.Parse(r[nazwa].ToString());
								decimal nowaKwota = decimal.Parse(r["dok_wbrutto2"].ToString());
								r[nazwa] = kwota + nowaKwota;
							}
							else
							{
								decimal kwota = decimal.Parse(r["Inne"].ToString());
								decimal nowaKwota = decimal.Parse(r["dok_wbrutto2"].ToString());
								r["Inne"] = kwota + nowaKwota;
							}
						}

						// Joins position names with "; " and cuts at the last ';', so "A; B; "
						// becomes "A; B". A document without positions shows "Brak".
						string text = "";
						if (tabPoz != null)
						{
							if (tabPoz.Select("dpoz_dok_id=" + r["dok_id"].ToString()).Length != 0)
							{
								foreach (DataRow p in tabPoz.Select("dpoz_dok_id=" + r["dok_id"].ToString()))
								{
									text += p["dpoz_nazwa"].ToString() + "; ";
								}
								r["dpoz_nazwa"] = text.Remove(text.LastIndexOf(";"));
							}
							else if (b == 3) //rozlicz zaliczki
								r.Delete();
							else
								r["dpoz_nazwa"] = "Brak";
						}
					}
				}

			}

			// Rebinds after the row edits so the grid shows the final amounts.
			dgvRaport.DataSource = tabRap;
			#endregion
		}

		//rozliczenie faktur z zaliczkami
		private void RozliczZaliczki()
		{
			#region Dotychczasowy kod
			// One row per negative-gross position. `dok_wbrutto` is the sum of both payment
			// amounts of the whole document, and the inner join to `Klienci` leaves out documents
			// without a client.
			string tempSQL =
@"
SELECT        dok_dokument.dok_rez_id, dok_dokument.dok_datawyst, dok_dokument.dok_nrpelny, Klienci.Nazwisko, dok_pozycja.dpoz_nazwa, 
                         dok_pozycja.dpoz_netto, dok_pozycja.dpoz_vat, dok_pozycja.dpoz_brutto, 
                         dok_dokument.dok_wbrutto1 + dok_dokument.dok_wbrutto2 AS dok_wbrutto
FROM            dok_dokument INNER JOIN
                         Klienci ON dok_dokument.dok_klient_id = Klienci.KlientID INNER JOIN
                         dok_pozycja ON dok_dokument.dok_id = dok_pozycja.dpoz_dok_id
WHERE        (dok_dokument.dok_typ < 30) AND (dok_dokument.dok_hotel_id = @hotel_id) AND (dok_pozycja.dpoz_brutto < 0)    
            AND (dok_dokument.dok_datawyst >= @DataS) AND (dok_dokument.dok_datawyst < @DataE)           
";


			if (userID != 0)
				tempSQL += " AND dok_user_id = @UserID";
			Command cSQL = new Command(tempSQL);

			cSQL.AddParameter("@DataS", System.Data.SqlDbType.DateTime, dt.Date);
			// dtEnd is already exclusive, as in the other modes: dt = 1 Mar, dtEnd = 1 Apr gives
			// dok_datawyst >= 1 Mar 00:00 and < 1 Apr 00:00.
			cSQL.AddParameter("@DataE", System.Data.SqlDbType.DateTime, dtEnd);
			cSQL.AddParameter("@hotel_id", System.Data.SqlDbType.TinyInt, hotID);
			cSQL.AddParameter("@UserID", System.Data.SqlDbType.Int, userID);

			DataTable tabZaliczki = CashReportBasedOnInvoicesAndReceipts.DataBase.Basic.ExecuteDataTable2(cSQL);

			foreach (DataGridViewColumn r in dgvRaport.Columns)
			{
				r.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			}

			// Drops the designer columns so the grid builds its columns from the result table.
			dgvRaport.Columns.Clear();
			dgvRaport.AutoGenerateColumns = true;
			dgvRaport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

			dgvRaport.DataSource = tabZaliczki;
			// Each name here must match a column alias of the query, because the `Columns` indexer
			// returns null for an unknown name.
			dgvRaport.Columns["dok_rez_id"].HeaderText = T("dok_rez_id");
			dgvRaport.Columns["dok_datawyst"].HeaderText = T("dok_datawyst");
			dgvRaport.Columns["dok_nrpelny"].HeaderText = T("dok_nrpelny");
			dgvRaport.Columns["Nazwisko"].HeaderText = T("dok_firma");
			dgvRaport.Columns["dpoz_nazwa"].HeaderText = T("dpoz_nazwa");
			dgvRaport.Columns["dpoz_netto"].HeaderText = T("dpoz_netto");
			dgvRaport.Columns["dpoz_vat"].HeaderText = T("dpoz_vat");
			dgvRaport.Columns["dpoz_brutto"].HeaderText = T("dpoz_brutto");
			dgvRaport.Columns["dok_wbrutto"].HeaderText = T("dok_wbrutto");


			dgvRaport.Columns["dok_rez_id"].Width = 40;
			dgvRaport.Columns["dok_rez_id"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgvRaport.Columns["dok_rez_id"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

			dgvRaport.Columns["dok_datawyst"].Width = 100;
			dgvRaport.Columns["dok_datawyst"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgvRaport.Columns["dok_datawyst"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

			dgvRaport.Columns["dok_nrpelny"].Width = 110;
			dgvRaport.Columns["dok_nrpelny"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			dgvRaport.Columns["dok_nrpelny"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;

			dgvRaport.Columns["Nazwisko"].Width = 300;

			dgvRaport.Columns["dpoz_nazwa"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			dgvRaport.Columns["dpoz_netto"].Width = 80;
			dgvRaport.Columns["dpoz_netto"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			dgvRaport.Columns["dpoz_netto"].DefaultCellStyle.Format = "N";

			dgvRaport.Columns["dpoz_vat"].Width = 40;
			dgvRaport.Columns["dpoz_vat"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dgvRaport.Columns["dpoz_brutto"].Width = 80;
			dgvRaport.Columns["dpoz_brutto"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			dgvRaport.Columns["dpoz_brutto"].DefaultCellStyle.Format = "N";

			dgvRaport.Columns["dok_wbrutto"].Width = 80;
			dgvRaport.Columns["dok_wbrutto"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			dgvRaport.Columns["dok_wbrutto"].DefaultCellStyle.Format = "N";

			// Setting `None` keeps each column at its current width, freezing the sizes reached by
			// the settings above.
			foreach (DataGridViewColumn r in dgvRaport.Columns)
			{
				r.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			}
			#endregion
		}

		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			// Shows the inclusive last day: dt 1 Mar and dtEnd 1 Apr give a title of 1 Mar to 31
			// Mar.
			PrintToExcel(dgvRaport, String.Format("{0} - {1}", dt.Date.ToShortDateString(), dtEnd.Date.AddDays(-1).ToShortDateString()));
		}

		private void tsbPrint_Click(object sender, EventArgs e)
		{
			// Gives the fill column a fixed width before `BeginPrint` sums the widths; `EndPrint`
			// switches it back to `Fill`.
			dgvRaport.Columns["dpoz_nazwa"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dgvRaport.Columns["dpoz_nazwa"].Width = 300;

			PrintDialog PrintDialog1 = new PrintDialog();
			PrintDialog1.Document = printDocument1;
			PrintDialog1.UseEXDialog = true;

			// If the printer is set correctly print the report
			if (System.Windows.Forms.DialogResult.OK == PrintDialog1.ShowDialog())
			{
				printDocument1.DocumentName = "";
				printDocument1.Print();
			}
		}

		/// <summary>
		/// Resets all paging state, so a second print starts again at row 0 and measures the
		/// columns anew.
		/// </summary>
		private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
		{
			try
			{
				//declaring printing features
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

				// Calculating Total Widths
				iTotalWidth = 0;
				foreach (DataGridViewColumn dgvGridCol in dgvRaport.Columns)
				{
					iTotalWidth += dgvGridCol.Width;
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Called once per page; `iRow` and `bFirstPage` carry progress from one call to the next.
		/// </summary>
		private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
		{
			try
			{
				//Set the left margin
				int iLeftMargin = e.MarginBounds.Left;
				//Set the top margin
				int iTopMargin = e.MarginBounds.Top;
				//Whether more pages have to print or not
				bool bMorePagesToPrint = false;
				int iTmpWidth = 0;

				//For the first page to print set the cell width and header height
				if (bFirstPage)
				{
					foreach (DataGridViewColumn GridCol in dgvRaport.Columns)
					{
						// Reduces to width times margin width over total width. For example,
						// widths 100 and 300 with a margin width of 1000 give 250 and 750, with
						// left edges at the margin and at margin plus 250.
						iTmpWidth = (int)(Math.Floor((double)((double)GridCol.Width /
									   (double)iTotalWidth * (double)iTotalWidth *
										((double)e.MarginBounds.Width / (double)iTotalWidth))));

						// Overwritten for each column, so the header height is the value measured
						// for the last column, plus 11.
						iHeaderHeight = (int)(e.Graphics.MeasureString(GridCol.HeaderText,
									GridCol.InheritedStyle.Font, iTmpWidth).Height) + 11;

						// Save left position and width of columns
						arrColumnLefts.Add(iLeftMargin);
						arrColumnWidths.Add(iTmpWidth);
						iLeftMargin += iTmpWidth;
					}
				}
				//Loop till all the grid rows not get printed
				while (iRow <= dgvRaport.Rows.Count - 1)
				{
					DataGridViewRow GridRow = dgvRaport.Rows[iRow];
					//Set the cell height
					iCellHeight = GridRow.Height + 5;
					int iCount = 0;
					//Check whether the current page settings allows more rows to print
					if (iTopMargin + iCellHeight >= e.MarginBounds.Height + e.MarginBounds.Top)
					{
						bNewPage = true;
						bFirstPage = false;
						bMorePagesToPrint = true;
						break;
					}
					else
					{
						// Each page starts with the title and time above the top margin, then a
						// grey header row at the top margin.
						if (bNewPage)
						{
							//Draw Header
							e.Graphics.DrawString("Advance report", new Font(dgvRaport.Font, FontStyle.Bold),
									Brushes.Black, e.MarginBounds.Left,
									e.MarginBounds.Top - e.Graphics.MeasureString("Advance report",
									new Font(dgvRaport.Font, FontStyle.Bold),
									e.MarginBounds.Width).Height - 13);

							e.Graphics.DrawString(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString(),
							new Font(dgvRaport.Font, FontStyle.Bold), Brushes.Black,
							e.MarginBounds.Left + (e.MarginBounds.Width - e.Graphics.MeasureString(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString(),
										new Font(dgvRaport.Font, FontStyle.Bold),
										e.MarginBounds.Width).Width), e.MarginBounds.Top - e.Graphics.MeasureString("Advance report",
										new Font(new Font(dgvRaport.Font, FontStyle.Bold), FontStyle.Bold),
										e.MarginBounds.Width).Height - 13);

							//Draw Columns
							iTopMargin = e.MarginBounds.Top;
							foreach (DataGridViewColumn GridCol in dgvRaport.Columns)
							{
								e.Graphics.FillRectangle(new SolidBrush(Color.LightGray),
									new Rectangle((int)arrColumnLefts[iCount], iTopMargin,
									(int)arrColumnWidths[iCount], iHeaderHeight));

								e.Graphics.DrawRectangle(Pens.Black,
									new Rectangle((int)arrColumnLefts[iCount], iTopMargin,
									(int)arrColumnWidths[iCount], iHeaderHeight));

								e.Graphics.DrawString(GridCol.HeaderText, GridCol.InheritedStyle.Font,
									new SolidBrush(GridCol.InheritedStyle.ForeColor),
									new RectangleF((int)arrColumnLefts[iCount], iTopMargin,
									(int)arrColumnWidths[iCount], iHeaderHeight), strFormat);
								iCount++;
							}
							bNewPage = false;
							iTopMargin += iHeaderHeight;
						}
						iCount = 0;
						//Draw Columns Contents

						//loop through all the values
						foreach (DataGridViewCell Cel in GridRow.Cells)
						{
							if (Cel.Value != null)
							{
								string cellValue = Cel.Value.ToString();

								// `strFormat` is shared, so its alignment is reset from the column
								// style for every cell.
								if (dgvRaport.Columns[Cel.ColumnIndex].DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter)
									strFormat.Alignment = StringAlignment.Center;
								else if (dgvRaport.Columns[Cel.ColumnIndex].DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleRight)
									strFormat.Alignment = StringAlignment.Far;
								else
									strFormat.Alignment = StringAlignment.Near;

								// Only columns with format N, which mode 3 sets on its amounts,
								// are reformatted with group separators. The designer's F columns
								// print through `ToString`.
								if (dgvRaport.Columns[Cel.ColumnIndex].DefaultCellStyle.Format == "N" && Cel.ValueType.Name == "Decimal" && Cel.Value != DBNull.Value)
								{
									cellValue = ((decimal)Cel.Value).ToString(dgvRaport.Columns[Cel.ColumnIndex].DefaultCellStyle.Format);
								}
								else if (Cel.ValueType.Name == "DateTime")
								{
									cellValue = ((DateTime)Cel.Value).ToShortDateString();
								}


								e.Graphics.DrawString(cellValue,
									Cel.InheritedStyle.Font,
									new SolidBrush(Cel.InheritedStyle.ForeColor),
									new RectangleF((int)arrColumnLefts[iCount], (float)iTopMargin,
									(int)arrColumnWidths[iCount], (float)iCellHeight), strFormat);
							}
							//Drawing Cells Borders
							e.Graphics.DrawRectangle(Pens.Black, new Rectangle((int)arrColumnLefts[iCount],
									iTopMargin, (int)arrColumnWidths[iCount], iCellHeight));

							iCount++;
						}

					}
					// Reached only for rows that were drawn, because the overflow branch leaves
					// the loop with `break` first.
					iRow++;
					iTopMargin += iCellHeight;

				}

				//If more lines exist, print another page.
				if (bMorePagesToPrint == true)
					e.HasMorePages = true;
				else
					e.HasMorePages = false;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Restores the fill mode that `tsbPrint_Click` turned off for printing.
		/// </summary>
		private void printDocument1_EndPrint(object sender, PrintEventArgs e)
		{
			dgvRaport.Columns["dpoz_nazwa"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}

		#endregion

		#region Metody

		/// <summary>
		/// The first column is made unique and the primary key; duplicate ids in the table would
		/// make this throw.
		/// </summary>
		private DataTable GetTable()
		{
			if (tabKurs == null)
			{
				tabKurs = CashReportBasedOnInvoicesAndReceipts.DataBase.Basic.ExecuteDataTable("SELECT * FROM FormyPlatnosci ORDER BY Nazwa");
				tabKurs.Columns[0].Unique = true;

				DataColumn[] key = new DataColumn[1];
				key[0] = tabKurs.Columns[0];
				tabKurs.PrimaryKey = key;
			}

			return tabKurs;
		}
		/// <summary>
		/// Writes UTF-16 text: the title, a blank line, a header line and one line per grid row.
		/// Each visible cell is wrapped in quotes and followed by a tab.
		/// </summary>
		public static void PrintToExcel(DataGridView dataGridView, string tytul)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.Filter = "CSV (rozdzielony przecinkami) (.csv)|*.csv|All files (.*)|*.*";
			saveFileDialog1.RestoreDirectory = true;

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				Stream myStream;
				myStream = saveFileDialog1.OpenFile();

				if (myStream != null)
				{
					System.IO.StreamWriter sw = new System.IO.StreamWriter(myStream, System.Text.Encoding.Unicode);
					sw.WriteLine(tytul);
					sw.WriteLine("");

					string stOutput = "";
					// Export titles:
					for (int j = 0; j < dataGridView.ColumnCount; j++)
					{
						if (dataGridView.Columns[j].Visible == true)
						{
							stOutput += "\"";
							stOutput += dataGridView.Columns[j].HeaderText;
							stOutput += "\"\t";
						}
					}
					sw.WriteLine(stOutput);
					// Export data.
					for (int i = 0; i < dataGridView.RowCount; i++)
					{
						string stLine = "";
						for (int j = 0; j < dataGridView.ColumnCount; j++)
						{
							if (dataGridView.Columns[j].Visible == true)
							{
								stLine += "\"";
								if (dataGridView[j, i].Value != null)
								{
									// Format N decimals and dates are written formatted, and a
									// `DBNull` writes nothing. Only the plain-text branch doubles
									// embedded quotes, so `a"b` becomes `"a""b"`.
									if (dataGridView.Columns[j].DefaultCellStyle.Format == "N" && dataGridView[j, i].ValueType.Name == "Decimal")
									{
										if (dataGridView[j, i].Value != DBNull.Value)
											stLine += ((decimal)dataGridView[j, i].Value).ToString(dataGridView.Columns[j].DefaultCellStyle.Format);
									}
									else if (dataGridView[j, i].ValueType.Name == "DateTime")
									{
										if (dataGridView[j, i].Value != DBNull.Value)
											stLine += ((DateTime)dataGridView[j, i].Value).ToShortDateString();
									}
									else
									{
										stLine += dataGridView[j, i].Value.ToString().Replace("\"", "\"\"");
									}
								}
								stLine += "\"\t";
							}
						}
						sw.WriteLine(stLine);
					}
					sw.Close();
					myStream.Close();
				}
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Columns bind by `DataPropertyName` to the `Start` result; for example,
		/// the `DataOd` column shows `dok_datautw` and `gotowka` shows Gotówka.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KasowyForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dgvRaport = new System.Windows.Forms.DataGridView();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.tsbPrint = new System.Windows.Forms.ToolStripButton();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.ReservationID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dok_rezgrup_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DataOd = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DataDo = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Nazwisko = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.nrdok = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dpoz_nazwa = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.gotowka = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Karta = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.przelew = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.inne = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dgvRaport)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvRaport
			// 
			this.dgvRaport.AllowUserToAddRows = false;
			this.dgvRaport.AllowUserToDeleteRows = false;
			this.dgvRaport.AllowUserToResizeColumns = false;
			this.dgvRaport.AllowUserToResizeRows = false;
			this.dgvRaport.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvRaport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvRaport.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ReservationID,
			this.dok_rezgrup_id,
			this.DataOd,
			this.DataDo,
			this.Nazwisko,
			this.nrdok,
			this.dpoz_nazwa,
			this.gotowka,
			this.Karta,
			this.przelew,
			this.inne});
			resources.ApplyResources(this.dgvRaport, "dgvRaport");
			this.dgvRaport.MultiSelect = false;
			this.dgvRaport.Name = "dgvRaport";
			this.dgvRaport.ReadOnly = true;
			this.dgvRaport.RowHeadersVisible = false;
			this.dgvRaport.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButton1,
			this.tsbPrint});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripButton1
			// 
			resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
			// 
			// tsbPrint
			// 
			resources.ApplyResources(this.tsbPrint, "tsbPrint");
			this.tsbPrint.Name = "tsbPrint";
			this.tsbPrint.Click += new System.EventHandler(this.tsbPrint_Click);
			// 
			// printDocument1
			// 
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			this.printDocument1.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_EndPrint);
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// ReservationID
			// 
			this.ReservationID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ReservationID.DataPropertyName = "dok_rez_id";
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ReservationID.DefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this.ReservationID, "ReservationID");
			this.ReservationID.Name = "ReservationID";
			this.ReservationID.ReadOnly = true;
			// 
			// dok_rezgrup_id
			// 
			this.dok_rezgrup_id.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.dok_rezgrup_id.DataPropertyName = "dok_rezgrup_id";
			resources.ApplyResources(this.dok_rezgrup_id, "dok_rezgrup_id");
			this.dok_rezgrup_id.Name = "dok_rezgrup_id";
			this.dok_rezgrup_id.ReadOnly = true;
			// 
			// DataOd
			// 
			this.DataOd.DataPropertyName = "dok_datautw";
			this.DataOd.FillWeight = 35.43307F;
			resources.ApplyResources(this.DataOd, "DataOd");
			this.DataOd.Name = "DataOd";
			this.DataOd.ReadOnly = true;
			// 
			// DataDo
			// 
			this.DataDo.DataPropertyName = "dok_datawyst";
			this.DataDo.FillWeight = 35.43307F;
			resources.ApplyResources(this.DataDo, "DataDo");
			this.DataDo.Name = "DataDo";
			this.DataDo.ReadOnly = true;
			// 
			// Nazwisko
			// 
			this.Nazwisko.DataPropertyName = "Nazwisko";
			this.Nazwisko.FillWeight = 35.43307F;
			resources.ApplyResources(this.Nazwisko, "Nazwisko");
			this.Nazwisko.Name = "Nazwisko";
			this.Nazwisko.ReadOnly = true;
			// 
			// nrdok
			// 
			this.nrdok.DataPropertyName = "dok_nrpelny";
			this.nrdok.FillWeight = 35.43307F;
			resources.ApplyResources(this.nrdok, "nrdok");
			this.nrdok.Name = "nrdok";
			this.nrdok.ReadOnly = true;
			// 
			// dpoz_nazwa
			// 
			this.dpoz_nazwa.DataPropertyName = "dpoz_nazwa";
			this.dpoz_nazwa.FillWeight = 216.5355F;
			resources.ApplyResources(this.dpoz_nazwa, "dpoz_nazwa");
			this.dpoz_nazwa.Name = "dpoz_nazwa";
			this.dpoz_nazwa.ReadOnly = true;
			// 
			// gotowka
			// 
			this.gotowka.DataPropertyName = "Gotówka";
			dataGridViewCellStyle2.Format = "F";
			this.gotowka.DefaultCellStyle = dataGridViewCellStyle2;
			this.gotowka.FillWeight = 35.43307F;
			resources.ApplyResources(this.gotowka, "gotowka");
			this.gotowka.Name = "gotowka";
			this.gotowka.ReadOnly = true;
			// 
			// Karta
			// 
			this.Karta.DataPropertyName = "Karta płatnicza";
			dataGridViewCellStyle3.Format = "F";
			this.Karta.DefaultCellStyle = dataGridViewCellStyle3;
			this.Karta.FillWeight = 35.43307F;
			resources.ApplyResources(this.Karta, "Karta");
			this.Karta.Name = "Karta";
			this.Karta.ReadOnly = true;
			// 
			// przelew
			// 
			this.przelew.DataPropertyName = "Przelew";
			dataGridViewCellStyle4.Format = "F";
			this.przelew.DefaultCellStyle = dataGridViewCellStyle4;
			this.przelew.FillWeight = 35.43307F;
			resources.ApplyResources(this.przelew, "przelew");
			this.przelew.Name = "przelew";
			this.przelew.ReadOnly = true;
			// 
			// inne
			// 
			this.inne.DataPropertyName = "Inne";
			dataGridViewCellStyle5.Format = "F";
			this.inne.DefaultCellStyle = dataGridViewCellStyle5;
			this.inne.FillWeight = 35.43307F;
			resources.ApplyResources(this.inne, "inne");
			this.inne.Name = "inne";
			this.inne.ReadOnly = true;
			// 
			// KasowyForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dgvRaport);
			this.Controls.Add(this.toolStrip1);
			this.Name = "KasowyForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.KasowyForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgvRaport)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Resource set behind `T`, created once when the type is first used.
		/// </summary>
		private static readonly ResourceManager LocRm =
			new ResourceManager("CashReportBasedOnInvoicesAndReceipts.CashReportBasedOnInvoicesAndReceiptsReport", typeof(CashReportBasedOnInvoicesAndReceipts.CashReportBasedOnInvoicesAndReceiptsReport).Assembly);
	}
}
