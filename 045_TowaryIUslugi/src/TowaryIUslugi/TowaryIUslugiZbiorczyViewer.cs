using System;
using System.Windows.Forms;
using FastReport;

namespace TowaryIUslugiZbiorczy
{
    /// <summary>
    /// Preview of the goods and services summary.
    /// </summary>
    public class TowaryIUslugiZbiorczyViewer : Form
    {
        private readonly Report report;
        private readonly FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public TowaryIUslugiZbiorczyViewer(Report report)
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
