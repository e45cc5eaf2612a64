using System;
using System.Windows.Forms;
using FastReport;

namespace HousekeepingReport
{
	/// <summary>
	/// Preview window of a report returned by CleaningReport.Generate.
	/// </summary>
	public class ReportForm : Form
	{
		private Report report;
		private FastReport.Preview.PreviewControl previewControl1 = new FastReport.Preview.PreviewControl { Dock = DockStyle.Fill };

		public ReportForm(Report report)
		{
			this.report = report;
			Text = HousekeepingReport.T("HousekeepingReport");
			Size = new System.Drawing.Size(900, 600);
			WindowState = FormWindowState.Maximized;
			Controls.Add(previewControl1);
			report.Preview = previewControl1;
			Load += (o, e) => { if (report.Prepare()) report.ShowPrepared(); };
		}
	}
}
