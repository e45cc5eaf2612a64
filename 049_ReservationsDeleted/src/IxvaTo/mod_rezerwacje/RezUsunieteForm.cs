/*
 * Shows two read-only grids of deleted reservations: single ones in the top pane and group ones in
 * the bottom pane of a horizontal split, with the period in the window title. Grid builds each
 * pane as a filling group box holding a DataGridView bound to the given table.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace IxvaTo.mod_rezerwacje
{
    /// <summary>
    /// The reservation module's window of deleted reservations: the single ones above, the group
    /// ones below, for the period from start up to (not including) end.
    /// </summary>
    public class RezUsunieteForm : Form
    {
        public RezUsunieteForm(DataTable rezerwacje, DataTable grupowe, DateTime start, DateTime end)
        {
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(Grid("dgvRezerwacje", "Reservations", rezerwacje));
            split.Panel2.Controls.Add(Grid("dgvGrupowe", "Group reservations", grupowe));
            Controls.Add(split);
            // end is exclusive, so the title shows the day before it; start 1 March and end 8
            // March give "1 March - 7 March", in the current culture's short date format.
            Text = "Deleted reservations " + start.ToShortDateString() + " - " + end.AddDays(-1).ToShortDateString();
            ClientSize = new System.Drawing.Size(984, 561);
            WindowState = FormWindowState.Maximized;
        }

        private static GroupBox Grid(string name, string caption, DataTable table)
        {
            var box = new GroupBox { Text = caption, Dock = DockStyle.Fill };
            // Rows cannot be added, deleted or edited, and columns widen to fit every cell's
            // content.
            box.Controls.Add(new DataGridView
            {
                Name = name,
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                DataSource = table
            });
            return box;
        }
    }
}
