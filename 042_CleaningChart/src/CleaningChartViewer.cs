using System;
using System.Windows.Forms;

namespace CleaningChart
{
    /// <summary>
    /// Preview window of a report returned by CleaningChart.Report.
    /// </summary>
    public class CleaningChartViewer : Form
    {
        private FastReport.Report report;
        private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public CleaningChartViewer(FastReport.Report report)
        {
            this.report = report;
            Text = CleaningChartReport.T("CleaningChartReport");
            Size = new System.Drawing.Size(900, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            report.Preview = previewControl1;
            Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
