/*
 * Wraps one DataTable in a window: the constructor titles it with the table's name and binds a
 * read-only, fill-docked grid that offers no new-row line.
 */
using System.Data;
using System.Windows.Forms;

namespace ApiRezOnLine
{
    /// <summary>Shows a table returned by the plug-in (its room types).</summary>
    public class RatesInfoForm : Form
    {
        DataGridView dgvTabela = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public RatesInfoForm(DataTable dt)
        {
            Text = dt.TableName;
            Width = 500;
            Height = 350;
            StartPosition = FormStartPosition.CenterParent;
            dgvTabela.DataSource = dt;
            Controls.Add(dgvTabela);
        }
    }
}
