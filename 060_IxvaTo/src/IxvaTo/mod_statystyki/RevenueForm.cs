/*
 * Builds a per-room, per-day revenue grid and a daily summary grid for one hotel over the days
 * from dt up to dtEnd, then shows both. Start runs on form load and reads the rooms first. It adds
 * one column per day to both tables, then loads the reservations that overlap the period. Each
 * reservation's price is spread evenly over its days, and the daily sums go into the total,
 * occupancy and residents arrays that fill the seven summary rows. The export buttons hand either
 * grid to ExportDataGridToExel.Drukuj.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace IxvaTo.mod_statystyki
{
    public partial class RevenueForm : Form
    {
        /// <summary>
        /// dtEnd is exclusive: day columns run from dt up to, but not including, dtEnd.
        /// </summary>
        private DateTime dt, dtEnd;
        /// <summary>
        /// A userID of zero counts every reservation. Any other value limits the reservations to
        /// that user and replaces the occupancy and availability figures with ---.
        /// </summary>
        private int hotID, userID;

        public RevenueForm(DateTime str, DateTime end, int HotelID, int userID)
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
            DataTable dtGlowna = new DataTable();
            // The selected columns take indexes 0 to 3 of dtGlowna, so the day columns added below
            // start at index 4.
            CKWSQL.Command roomsCommand = new CKWSQL.Command("Select Symbol, PokojID, Opis,cenamin from Pokoje where Active=1 and WidocznyStat=0 and hotel_id=@hotel_id");
            roomsCommand.AddParameter("@hotel_id", System.Data.SqlDbType.Int, hotID);
            dtGlowna = RevenueReport.DataBase.Basic.ExecuteDataTable2(roomsCommand);

            DateTime date = dt;
            DataTable dtTotal = new DataTable();
            dtTotal.Columns.Add("Total");
            // Each day column is named by its short date string. These names are later used as
            // date literals in the reservation filter. For example, dt on the 1st and dtEnd on the
            // 4th give three columns.
            while (date < dtEnd)
            {
                dtGlowna.Columns.Add(date.ToShortDateString());
                dtTotal.Columns.Add(date.ToShortDateString());
                date = date.AddDays(1);
            }
            // Each array has one slot per day. A slot is indexed by column index minus 4 in
            // dtGlowna and minus 1 in dtTotal.
            decimal[] total = new decimal[(dtEnd - dt).Days];
            int[] occupancy = new int[(dtEnd - dt).Days];
            int[] residents = new int[(dtEnd - dt).Days];
            string sqlToExec = "\r\n" +
                "SELECT        Rezerwacje.RezerwacjaID, Rezerwacje.DataOd, Rezerwacje.DataDo, Rezerwacje.Cena,Rezerwacje.Osob,Pokoje.PokojID\r\n" +
                "FROM            Rezerwacje INNER JOIN\r\n" +
                "                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID\r\n" +
                "WHERE                    (Rezerwacje.DataOd < @DataDo) AND (Rezerwacje.DataDo >= @DataOd) and Pokoje.hotel_id=@hotel_id and Pokoje.Active=1 and Pokoje.WidocznyStat=0";
            if (userID != 0)
            {
                sqlToExec += " and Rezerwacje.UserID = @UserID";
            }
            CKWSQL.Command command = new CKWSQL.Command(sqlToExec);

            // Dates are passed as invariant yyyyMMdd strings. A reservation is fetched when it
            // starts before dtEnd and ends on or after dt.
            command.AddParameter("@DataOd", System.Data.SqlDbType.VarChar, dt.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            command.AddParameter("@DataDo", System.Data.SqlDbType.VarChar, dtEnd.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            command.AddParameter("@hotel_id", System.Data.SqlDbType.Int, hotID);
            command.AddParameter("@UserID", System.Data.SqlDbType.Int, userID);
           
            DataTable dtReservations = RevenueReport.DataBase.Basic.ExecuteDataTable2(command);

            foreach (DataRow row in dtGlowna.Rows)
            {
                // For each day, the room's reservation with DataOd <= day <= DataDo is looked up.
                // When several match, only the first is used.
                for (int i = 4; i < dtGlowna.Columns.Count; i++)
                {
                    string selStr = "PokojID=" + row["PokojID"].ToString() + " and (DataOd <= '" + row.Table.Columns[i].ColumnName + "' AND DataDo >= '" + row.Table.Columns[i].ColumnName + "')";
                    DataRow[] drs = dtReservations.Select(selStr);
                    if (drs.Length > 0)
                    {
                        DataRow dr = drs[0];
                        DateTime str = (DateTime)dr["DataOd"];
                        DateTime end = (DateTime)dr["DataDo"];
                        // The price is split over the inclusive day count. With DataOd on the 1st
                        // and DataDo on the 3rd, l = 3, so a Cena of 300 puts 100 in each of those
                        // day cells.
                        int l = (end - str).Days + 1;
                        row[i] = Math.Round((decimal.Parse(dr["Cena"].ToString()) / (decimal)l), 4);
                        // The daily total adds the unrounded share. Rounding to 2 places happens
                        // only when the summary row is filled.
                        total[i - 4] += decimal.Parse(dr["Cena"].ToString()) / (decimal)l;
                        occupancy[i - 4] += 1;
                        residents[i - 4] += System.Convert.ToInt32(dr["Osob"].ToString());
                    }
                }
            }
            // There are seven summary rows in this order. Each is labelled in the Total column
            // with the text of the matching label, which comes from the form resources.
            DataRow RowTotal = dtTotal.Rows.Add();
            DataRow RowADR = dtTotal.Rows.Add();
            DataRow RowRevPar = dtTotal.Rows.Add();
            DataRow RowOccupancy = dtTotal.Rows.Add();
            DataRow RowResidents = dtTotal.Rows.Add();
            DataRow RowAvailable = dtTotal.Rows.Add();
            DataRow RowSold = dtTotal.Rows.Add();
            RowTotal["Total"] = lblTotal.Text;
            RowADR["Total"] = lblADR.Text;
            RowRevPar["Total"] = lblRevPAR.Text;
            RowOccupancy["Total"] = lblOccupancy.Text;
            RowResidents["Total"] = lblResidents.Text;
            RowAvailable["Total"] = lblAvailable.Text;
            RowSold["Total"] = lblSold.Text;
            // Column i of dtTotal matches slot i-1 of the arrays, because column 0 holds the row
            // label.
            for (int i = 1; i < (dtEnd - dt).Days + 1; i++)
            {
                RowTotal[i] = Math.Round(total[i - 1], 2);
                // A total is only added together with an occupancy increment, so a nonzero total
                // means the ADR divisor is at least 1. Days with no revenue show 0.
                if (total[i - 1] != 0)
                {
                    RowADR[i] = Math.Round(total[i - 1] / (decimal)occupancy[i - 1], 2);
                }
                else
                {
                    RowADR[i] = 0;
                }
                // RevPAR divides the day's revenue by every listed room, sold or not.
                RowRevPar[i] = Math.Round((total[i - 1] / (decimal)dtGlowna.Rows.Count), 2);
                if (userID == 0)
                {
                    // Integer division truncates: 2 sold out of 3 rooms gives 200 / 3 = 66, shown
                    // as 66%.
                    RowOccupancy[i] = (occupancy[i - 1] * 100 / dtGlowna.Rows.Count).ToString("0") + "%";                
                }
                else
                {
                    RowOccupancy[i] = "---";
                }

                RowResidents[i] = residents[i - 1];
                if (userID == 0)
                {
                    RowAvailable[i] = dtGlowna.Rows.Count - occupancy[i - 1];
                }
                else
                {
                    RowAvailable[i] = "---";
                }
                RowSold[i] = occupancy[i - 1];
            }
            RowTotal.EndEdit();
            RowADR.EndEdit();
            RowRevPar.EndEdit();
            RowOccupancy.EndEdit();
            RowResidents.EndEdit();
            RowAvailable.EndEdit();
            RowSold.EndEdit();
            dgvTotal.DataSource = dtTotal;
            dgvPokoje.DataSource = dtGlowna;

            // Column 0 of each grid is left unformatted. The "N" format set here is also what
            // Drukuj checks when formatting decimal cells on export.
            for (int i = 1; i < dgvTotal.Columns.Count; i++)
            {
                DataGridViewColumn column = dgvTotal.Columns[i];
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                column.DefaultCellStyle.Format = "N";
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

            }
            for (int i = 1; i < dgvPokoje.Columns.Count; i++)
            {
                DataGridViewColumn column = dgvPokoje.Columns[i];
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                column.DefaultCellStyle.Format = "N";
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvTotal.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgvPokoje.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
        }

        /// <summary>
        /// Each export button passes one grid to Drukuj, which opens its own save dialog.
        /// </summary>
        private void btnExport1_Click(object sender, EventArgs e)
        {
            ExportDataGridToExel.Drukuj(dgvPokoje,"");
        }

        private void btnExport2_Click(object sender, EventArgs e)
        {
            ExportDataGridToExel.Drukuj(dgvTotal,"");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
