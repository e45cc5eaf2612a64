using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;

namespace Start
{
    /// <summary>
    /// Main window: one menu per host-side family of plug-ins.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm(CAbstractDataBase context, List<KeyValuePair<string, object>> parameters)
        {
            Text = "Hotel";
            Width = 800;
            Height = 500;
            var menu = new MenuStrip();
            var reports = new ToolStripMenuItem("Reports");
            foreach (ToolStripMenuItem item in new ReportManager(context, parameters).BuildMenuItems())
                reports.DropDownItems.Add(item);
            menu.Items.Add(reports);
            MainMenuStrip = menu;
            Controls.Add(menu);
        }
    }
}
