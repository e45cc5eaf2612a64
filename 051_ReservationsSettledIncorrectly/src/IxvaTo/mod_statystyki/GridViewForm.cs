/*
 * Shows a report table in one read-only, full-row-select grid under a tool strip whose Export
 * button passes the grid to ExportDataGridToExel.Drukuj with an empty second argument.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace IxvaTo.mod_statystyki
{
    /// <summary>
    /// The statistics module's grid window: shows a report table, read-only, and exports it.
    /// </summary>
    public class GridViewForm : Form
    {
        private readonly DataGridView dgvRaport;

        public GridViewForm(DataTable table)
        {
            var toolStrip = new ToolStrip();
            var tsbExport = new ToolStripButton("Export");
            // The handler reads dgvRaport when clicked, so it sees the grid assigned below even
            // though it is attached first.
            tsbExport.Click += delegate { ExportDataGridToExel.Drukuj(dgvRaport, ""); };
            toolStrip.Items.Add(tsbExport);

            dgvRaport = new DataGridView
            {
                Name = "dgvRaport",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                DataSource = table
            };
            // Adding the filling grid before the tool strip lets the strip dock to the top first
            // and the grid take the rest; in the other order the grid would lie under the strip.
            Controls.Add(dgvRaport);
            Controls.Add(toolStrip);
            ClientSize = new System.Drawing.Size(984, 561);
            WindowState = FormWindowState.Maximized;
        }
    }
}
