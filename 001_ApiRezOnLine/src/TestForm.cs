using System.Data;
using System.Windows.Forms;

namespace ApiRezOnLine
{
    /// <summary>A window beside the tester that shows a table the plug-in returned (its rate plans).</summary>
    public class TestForm : Form
    {
        DataGridView dgvTabela = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        TestForm(DataTable dt)
        {
            Text = "Test";
            Width = 400;
            Height = 250;
            dgvTabela.DataSource = dt;
            Controls.Add(dgvTabela);
        }

        public static void Show(DataTable dt)
        {
            new TestForm(dt).Show();
        }
    }
}
