using System;
using System.Windows.Forms;
using FastReport;

namespace TaxSalesReport
{
    /// <summary>
    /// Preview window of the VAT sales register.
    /// </summary>
    public class TaxSalesReportViewer : Form
    {
        private Report report;
        private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public TaxSalesReportViewer(Report report)
        {
            this.report = report;
            Text = TaxSalesReport.T("TaxSalesReport");
            Size = new System.Drawing.Size(900, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            report.Preview = previewControl1;
            Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
