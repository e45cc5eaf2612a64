using System.Windows.Forms;
using FastReport;

namespace DayPerson
{
    /// <summary>
    /// Preview window of the report that DayPerson.Report builds.
    /// </summary>
    public class DayPersonViewer : Form
    {
        private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public DayPersonViewer(Report report)
        {
            Text = DayPerson.T("DayPersonReport");
            Size = new System.Drawing.Size(900, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            report.Preview = previewControl1;
            Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
