/*
 * Form that previews a report built by its caller; the report is tied to the preview control here
 * and prepared when the form loads.
 */
using System;
using System.Windows.Forms;
using FastReport.Design.StandardDesigner;
using FastReport.Preview;
using FastReport;

namespace SummaryOfTheDocuments
{
    public partial class SummaryOfTheDocumentsViewer : Form
    {
        private Report report;

        public SummaryOfTheDocumentsViewer( Report report )
        {
            InitializeComponent();

            this.report = report;
            report.Preview = previewControl1;
        }

        private void AdvanceRegisterViewer_Load(object sender, EventArgs e)
        {
            // When Prepare returns false, nothing is shown.
            if (report.Prepare())
            {
                report.ShowPrepared();
            }
        }
    }
}
