using System;
using System.Windows.Forms;

namespace CashRegister
{
    /// <summary>
    /// Preview window of a report returned by CashRegister1.Report.
    /// </summary>
    public class CashRegister1Viewer : Form
    {
        private FastReport.Report report;
        private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

        public CashRegister1Viewer(FastReport.Report report)
        {
            this.report = report;
            Text = CashRegister1Report.T("CashRegister1");
            Size = new System.Drawing.Size(900, 600);
            WindowState = FormWindowState.Maximized;
            Controls.Add(previewControl1);
            report.Preview = previewControl1;
            Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
        }
    }
}
