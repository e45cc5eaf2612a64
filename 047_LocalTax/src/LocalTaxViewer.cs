using System.Windows.Forms;

namespace LocalTax
{
    /// <summary>
    /// Preview window of a report built by LocalTax.Report.
    /// </summary>
    public class LocalTaxViewer : Form
    {
        private FastReport.Report report;
        private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public LocalTaxViewer(FastReport.Report report)
        {
            this.report = report;
            Text = LocalTaxReport.T("LocalTaxReport");
            ClientSize = new System.Drawing.Size(800, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            report.Preview = previewControl1;
            Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
