using System.Windows.Forms;

namespace LocalTaxesCamping
{
    /// <summary>
    /// Preview window of a report built by LocalTaxesCamping.Report.
    /// </summary>
    public class LocalTaxesCampingViewer : Form
    {
        private FastReport.Report report;
        private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public LocalTaxesCampingViewer(FastReport.Report report)
        {
            this.report = report;
            Text = LocalTaxesCampingReport.T("LocalTaxesCampingReport");
            ClientSize = new System.Drawing.Size(800, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            report.Preview = previewControl1;
            Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
