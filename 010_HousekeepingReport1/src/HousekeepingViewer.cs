/*
 * A form that previews an already built Report. The constructor binds the report to the preview
 * control, and loading the form prepares the report and shows it.
 */
using System;
using System.Windows.Forms;
using FastReport;
using FastReport.Design;

namespace HousekeepingReport1
{
    public partial class HousekeepingViewer : Form
    {
        public HousekeepingViewer(Report report)
        {
            this.InitializeComponent();
            this.report = report;
            this.report.Preview = this.previewControl1;
        }

        private void AdvanceRegisterViewer_Load(object sender, EventArgs e)
        {
            if (this.report.Prepare())
                this.report.ShowPrepared();
        }
    }
}
