/*
 * Turns a DataSet into a tabbed viewer: the constructor walks the tables in the DataSet's order
 * and gives each one a tab holding a read-only, fill-docked grid bound to it.
 */
using System.Data;
using System.Windows.Forms;

namespace ApiRezOnLine
{
    /// <summary>Shows a downloaded order DataSet: a tab with a grid for each table.</summary>
    public class OrdersForm : Form
    {
        TabControl tcTabele = new TabControl { Dock = DockStyle.Fill };

        public OrdersForm(DataSet ds)
        {
            Text = "Rezerwacje";
            Width = 800;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;
            foreach (DataTable dt in ds.Tables)
            {
                // A table named T with 3 rows gets the caption "T (3)".
                TabPage tp = new TabPage(dt.TableName + " (" + dt.Rows.Count + ")");
                tp.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = dt, ReadOnly = true, AllowUserToAddRows = false });
                tcTabele.TabPages.Add(tp);
            }
            Controls.Add(tcTabele);
        }
    }
}
