using System;
using System.Windows.Forms;
using FastReport;

namespace TowaryIUslugi
{
    /// <summary>
    /// Preview of the detailed goods and services report.
    /// </summary>
    public class TowaryIUslugiSczegolowyViewer : Form
    {
        private readonly Report report;
        private readonly FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public TowaryIUslugiSczegolowyViewer(Report report)
        {
            Text = "Goods and services";
            Size = new System.Drawing.Size(900, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            this.report = report;
            this.report.Preview = previewControl1;
            Load += (sender, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
