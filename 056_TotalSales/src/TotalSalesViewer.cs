/*
 * Maximized window hosting a FastReport preview control. The constructor points the report's
 * Preview at that control, and on Load the report is shown only if Prepare succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using FastReport;

namespace TotalSales
{
	public class TotalSalesViewer : Form
	{
		private Report report;
		private System.ComponentModel.IContainer components;
		private FastReport.Preview.PreviewControl previewControl1;
		
		public TotalSalesViewer(Report report)
		{
			InitializeComponent();
			
			this.report = report;
			
			// Must be set before ShowPrepared runs so output appears in this form's control.
			this.report.Preview = previewControl1;
		}
		
		private void AdvanceRegisterViewer_Load(object sender, EventArgs e)
		{
			if (report.Prepare())
			{
				report.ShowPrepared();
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TotalSalesViewer));
			this.previewControl1 = new FastReport.Preview.PreviewControl();
			this.SuspendLayout();
			//
			// previewControl1
			//
			resources.ApplyResources(this.previewControl1, "previewControl1");
			this.previewControl1.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.previewControl1.Name = "previewControl1";
			this.previewControl1.PageOffset = new System.Drawing.Point(10, 10);
			//
			// TotalSalesViewer
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.previewControl1);
			this.Name = "TotalSalesViewer";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.AdvanceRegisterViewer_Load);
			this.ResumeLayout(false);
			
		}
	}
}
