using System.Windows.Forms;
using FastReport;

namespace TorsaLin
{
    /// <summary>
    /// Preview window of a prepared report: the reports' own viewer forms are this window with
    /// their title.
    /// </summary>
    public class ReportViewer : Form
    {
        private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public ReportViewer(Report report, string title)
        {
            Text = title;
            Size = new System.Drawing.Size(900, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            report.Preview = previewControl1;
            Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
