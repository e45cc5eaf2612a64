/*
 * Form that shows a FastReport in its preview control: the constructor binds the report to the
 * control, and on Load the report is prepared and shown only when Prepare succeeds.
 */
using System;
using System.Windows.Forms;
using FastReport;
using CKWSQL;

namespace Gus
{
    public partial class GusViewer : Form
    {
        private FastReport.Report report;

        public GusViewer(FastReport.Report report)
        {
            InitializeComponent();
            this.report = report;
            this.report.Preview = previewControl1;
        }

        private void AdvanceRegisterViewer_Load(object sender, EventArgs e)
        {
            if (report.Prepare())
                report.ShowPrepared();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
