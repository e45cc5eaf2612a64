/*
 * Builds a revenue report for one hotel over a date range and shows it in two grids: one row per
 * room with a column per day, and a table of daily totals. On load, Start reads the hotel's
 * active, visible rooms, adds one column per day, and fetches the reservations that overlap the
 * range. Each matching reservation's price, net of VAT and optionally of an own-cost column, is
 * spread evenly over its days. Room rows gain sum, occupancy and RevPar columns, while seven
 * summary rows per day take their captions from the form's labels. A nonzero user ID limits
 * reservations to that user; the buttons export either grid or close the form.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static RevenueReportNetto.DataBase;
using CKWSQL;
using FastReport;
namespace IxvaTo.mod_statystyki
{
    public partial class RevenueForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Report range: day columns run from dt up to, but not including, dtEnd.
        /// </summary>
        DateTime dt,dtEnd;
        int hotID;
        /// <summary>
        /// Zero means all users; any other value limits reservations to that user and blanks the
        /// occupancy and available-room totals.
        /// </summary>
        int userID;

        /// <summary>
        /// Only stores the arguments; all querying waits for the Load event.
        /// </summary>
        public RevenueForm(DateTime str,DateTime end, int HotelID, int userID)
        {
            InitializeComponent();
            dt = str;
            dtEnd = end;
            hotID = HotelID;
            this.userID = userID;
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            Start();
        }

        private void Start()
        {
            DataTable dtt = new DataTable();
            // The select order fixes the first four columns of dtt, which is why the day loops
            // below start at column index 4.
            CKWSQL.Command roomsCmd = new Command("Select Symbol, PokojID, Opis,cenamin from Pokoje where Active=1 and WidocznyStat=0 and hotel_id=@hotel_id");
            roomsCmd.AddParameter("@hotel_id", System.Data.SqlDbType.Int, hotID);
            dtt = Basic.ExecuteDataTable2(roomsCmd);
            DateTime p = dt;
            DataTable dtTotal = new DataTable();
            
            dtTotal.Columns.Add("Total");
            // Each day column is named by its short date string, and that name doubles as the date
            // literal in the row filter below.
            while (p < dtEnd)
            {
                dtt.Columns.Add(p.ToShortDateString());
                dtTotal.Columns.Add(p.ToShortDateString());
                p = p.AddDays(1);
            }


            // Per room: slot 0 sums daily revenue, slot 1 counts occupied days and slot 2 counts
            // empty days, until both counts are turned into ratios after the day loop.
            decimal[,] totalcolumn = new decimal[dtt.Rows.Count, 3];

            
            // Sized by the day columns added above. The end date gets no column.
            decimal[] wynikCol = new decimal[dtTotal.Columns.Count - 1];
            // Per day across all rooms: revenue, occupied room count and guest count.
            int[] rezCol = new int[dtTotal.Columns.Count - 1];
            int[] noclegowCol = new int[dtTotal.Columns.Count - 1];

            // Turns the stored percentage into a divisor: a stored 8 gives 1.08, so a gross 108
            // becomes 100 net.
            decimal VAT = (decimal)Basic.ExecuteScalar("SELECT cena FROM const_dec WHERE nazwa LIKE 'VATnocleg%'") / 100 + 1;
            // If an own-cost property column exists, its col_ column is added to the select and
            // later subtracted from the price before VAT is removed.
            var colID = Basic.ExecuteScalar("SELECT prop_id FROM prop_columns WHERE nazwa='Koszt własny' or nazwa='Own cost'");
            string columnCostName = colID != null ? ", col_" + colID : "";
            
            // Selects reservations that start before the end date and end on or after the start
            // date, for active, visible rooms of this hotel. The price is cena_noc less
            // wplata_dof.
            string query = @"
SELECT        Rezerwacje.RezerwacjaID, Rezerwacje.DataOd, Rezerwacje.DataDo, (Rezerwacje.cena_noc - Rezerwacje.wplata_dof) AS cena_noc, Rezerwacje.Osob, Pokoje.PokojID" + columnCostName + @"
FROM            Rezerwacje INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID
WHERE                    (Rezerwacje.DataOd < @DataDo) AND (Rezerwacje.DataDo >= @DataOd) and Pokoje.hotel_id=@hotel_id and Pokoje.Active=1 and Pokoje.WidocznyStat=0";
            if(userID!=0)
            {
                query+=" and Rezerwacje.UserID = @UserID";
            }
            
            CKWSQL.Command cmd = new Command(query);
            cmd.AddParameter("@DataOd", System.Data.SqlDbType.DateTime, dt.ToShortDateString());
            cmd.AddParameter("@DataDo", System.Data.SqlDbType.DateTime, dtEnd.ToShortDateString());
            cmd.AddParameter("@hotel_id", System.Data.SqlDbType.TinyInt, hotID);
            // Added even when userID is zero, in which case the query does not reference it.
            cmd.AddParameter("@UserID", System.Data.SqlDbType.TinyInt, userID);
            DataTable rezData = Basic.ExecuteDataTable2(cmd);
            // Holds each reservation's net price, filled in only when a day matches it.
            rezData.Columns.Add("Cena", Type.GetType("System.Decimal"));
           

            for (int i = 0; i < dtt.Rows.Count; i++) //pokoze
            {
                DataRow dataRow = dtt.Rows[i];
                for (int j = 4; j < dtt.Columns.Count; j++) //dni
                {
                    // Matches reservations for this room that cover this day, with both end dates
                    // inclusive.
                    string filter = "PokojID=" + dataRow["PokojID"].ToString() + " and (DataOd <= '" + dataRow.Table.Columns[j].ColumnName + "' AND DataDo >= '" + dataRow.Table.Columns[j].ColumnName + "')";
                    DataRow[] rowReservs = rezData.Select(filter);
                    decimal wynik = wynikCol[j - 4];
                    int rez = rezCol[j - 4];
                    int noclegow = noclegowCol[j - 4];

                    if (rowReservs.Length > 0)
                    {
                        // Only the first match counts, so a room adds at most one sale per day.
                        DataRow dataRezRow = rowReservs[0];
                        dataRezRow["Cena"] = (decimal)dataRezRow["cena_noc"] / VAT;
                        if (columnCostName != "")
                        {
                            // Substring(2) strips the leading comma and space to get the cost
                            // column name.
                            dataRezRow["Cena"] = ((decimal)dataRezRow["cena_noc"] - Convert.ToDecimal(dataRezRow[columnCostName.Substring(2)])) / VAT;
                        }
                        DateTime DataOd = (DateTime)dataRezRow["DataOd"];
                        // The length counts both ends: DataOd on the 1st and DataDo on the 3rd
                        // gives 3, so a Cena of 300 puts 100 on each day.
                        int dni = ((TimeSpan)((DateTime)dataRezRow["DataDo"] - DataOd)).Days + 1;
                        // The cell is rounded to 4 places, while the totals add the unrounded
                        // share.
                        dataRow[j] = Math.Round(Decimal.Parse(dataRezRow["Cena"].ToString()) / dni, 4);

                        wynikCol[j-4]+=Decimal.Parse(dataRezRow["Cena"].ToString()) / dni;
                        rezCol[j - 4] += 1;
                        noclegowCol[j - 4] += Convert.ToInt32(dataRezRow["Osob"].ToString());

                        totalcolumn[i, 0] += Decimal.Parse(dataRezRow["Cena"].ToString()) / dni;
                        totalcolumn[i, 1] += 1;

                    }
                    else
                    {
                        wynikCol[j - 4] += 0;
                        rezCol[j - 4] += 0;
                        noclegowCol[j - 4] += 0;

                        // An empty day feeds only the room's empty-day count.
                        totalcolumn[i, 2] += 1;

                    }



                }
                // Slot 1 becomes the occupancy percent. For
                // example, 3 occupied of 10 days gives 30.
                totalcolumn[i, 1] = dtt.Columns.Count > 4 ? (totalcolumn[i, 1] / (totalcolumn[i, 1] + totalcolumn[i, 2]))*100 : 0;
                // Slot 2 becomes average revenue per day column; for example, 300 over 10 days
                // gives 30. With no day columns, both ratios are 0.
                totalcolumn[i, 2] = dtt.Columns.Count > 4 ? totalcolumn[i, 0] / (dtt.Columns.Count - 4) : 0;
            }
            dtt.Columns.Add("Sum", Type.GetType("System.Decimal"));
            dtt.Columns.Add("Occupancy", Type.GetType("System.String"));
            dtt.Columns.Add("RevPar", Type.GetType("System.Decimal"));
            for (int i = 0; i < dtt.Rows.Count; i++)
            {
                dtt.Rows[i]["Sum"] = totalcolumn[i, 0];
                dtt.Rows[i]["Occupancy"] = totalcolumn[i, 1].ToString("F1")+" %";
                dtt.Rows[i]["RevPar"] = totalcolumn[i, 2];
            }
            // Seven summary rows whose first cell carries the matching label's text as the
            // caption, in the order shown.
            DataRow drToalWiersz1 = dtTotal.Rows.Add();
            DataRow drToalWiersz2 = dtTotal.Rows.Add();
            DataRow drToalWiersz3 = dtTotal.Rows.Add();
            DataRow drToalWiersz4 = dtTotal.Rows.Add();
            DataRow drToalWiersz5 = dtTotal.Rows.Add();
            DataRow drToalWiersz6 = dtTotal.Rows.Add();
            DataRow drToalWiersz7 = dtTotal.Rows.Add();
            drToalWiersz1["Total"] = lblTotal.Text;
            drToalWiersz2["Total"] = lblADR.Text;
            drToalWiersz3["Total"] = lblRevPAR.Text;
            drToalWiersz4["Total"] = lblOccupancy.Text;
            drToalWiersz5["Total"] = lblResidents.Text;
            drToalWiersz6["Total"] = lblAvailable.Text;
            drToalWiersz7["Total"] = lblSold.Text;
            // Column 0 holds the captions, so day column i reads the arrays at i - 1.
            for (int i = 1; i < dtTotal.Columns.Count; i++)
            {
                drToalWiersz1[i] = Math.Round(wynikCol[i - 1],2);
                // Average per sold room. Revenue only grows when the sold count does, so a nonzero
                // revenue never divides by zero.
                if (wynikCol[i - 1] != 0)
                {
                    drToalWiersz2[i] = Math.Round(wynikCol[i - 1] / rezCol[i - 1], 2);
                }
                else
                {
                    drToalWiersz2[i] = 0;
                }

                // Revenue spread over all listed rooms, occupied or not.
                drToalWiersz3[i] = Math.Round(wynikCol[i - 1] / dtt.Rows.Count, 2);
                // With a user filter, only that user's reservations are counted, so occupancy and
                // free rooms show ---.
                if (userID == 0)
                {
                    // Integer division truncates before formatting: 1 of 3 rooms gives 33, shown
                    // as 33.0%.
                    drToalWiersz4[i] = ((rezCol[i - 1] * 100) / dtt.Rows.Count).ToString("F1") + "%";
                }
                else { drToalWiersz4[i] = "---"; }

                drToalWiersz5[i] = noclegowCol[i - 1];
                if (userID == 0)
                {
                    drToalWiersz6[i] = dtt.Rows.Count - rezCol[i - 1];
                }
                else { drToalWiersz6[i] = "---"; }

                drToalWiersz7[i] = rezCol[i - 1];
            }
            drToalWiersz1.EndEdit();
            drToalWiersz2.EndEdit();
            drToalWiersz3.EndEdit();
            drToalWiersz4.EndEdit();
            drToalWiersz5.EndEdit();
            drToalWiersz6.EndEdit();
            drToalWiersz7.EndEdit();
            
            // Binding happens only after all rows are filled, so the grids create their columns
            // from the finished tables.
            dgvTotal.DataSource = dtTotal;
            dgvPokoje.DataSource = dtt;
            // Skips the caption column; the day columns are right-aligned, formatted as numbers
            // and made unsortable.
            for (int i = 1; i < dgvTotal.Columns.Count; i++)
            {
                DataGridViewColumn dgvc = dgvTotal.Columns[i];
                dgvc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dgvc.DefaultCellStyle.Format = "N";
                dgvc.SortMode = DataGridViewColumnSortMode.NotSortable;                
            }
            // Same styling for the room grid, skipping its first column.
            for (int i = 1; i < dgvPokoje.Columns.Count; i++)
            {
                DataGridViewColumn dgvc = dgvPokoje.Columns[i];
                dgvc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dgvc.DefaultCellStyle.Format = "N";
                dgvc.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            

            dgvTotal.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgvPokoje.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            // Sum and Occupancy reuse the label texts as headers; RevPar keeps its column name.
            dgvPokoje.Columns["Sum"].HeaderText = lblTotal.Text;
            dgvPokoje.Columns["Occupancy"].HeaderText = lblOccupancy.Text;

        

        }
        private void btnExport1_Click(object sender, EventArgs e)
        {
            // Passes the room grid to the shared export helper.
            ExportDataGridToExel.Drukuj(dgvPokoje, "");
        }

        private void btnExport2_Click(object sender, EventArgs e)
        {
            // Passes the daily totals grid to the same export helper.
            ExportDataGridToExel.Drukuj(dgvTotal, "");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing the form discards both tables; a new report needs a new form.
            Close();
        }
    }
}
