/*
 * Shows a FastReport report in a preview control inside a maximized window, and lets the user set
 * its "Saldo" parameter with a numeric field that refreshes the preview on each change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport;
using FastReport.Data;

namespace CashRegister
{
    public class CashRegister2Viewer : Form
    {
        private FastReport.Report report;
        private System.ComponentModel.IContainer components;
        private FastReport.Preview.PreviewControl previewControl1;
        private NumericUpDown nudSaldo;

        /// <summary>
        /// The preview is attached before Load runs, so that preparing and showing the report draws
        /// into this form.
        /// </summary>
        public CashRegister2Viewer(FastReport.Report report)
        {
            InitializeComponent();
            this.report = report;
            this.report.Preview = previewControl1;
        }

        private void AdvanceRegisterViewer_Load(object sender, EventArgs e)
        {
            // If preparation returns false, the preview stays empty.
            if (report.Prepare())
            {
                report.ShowPrepared();
            }
        }

        /// <summary>
        /// Values run from -100000000 to 100000000 with two decimals, as set in
        /// InitializeComponent.
        /// </summary>
        private void nudSaldo_ValueChanged(object sender, EventArgs e)
        {
            report.SetParameterValue("Saldo", nudSaldo.Value);
            previewControl1.RefreshReport();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashRegister2Viewer));
            this.previewControl1 = new FastReport.Preview.PreviewControl();
            this.nudSaldo = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudSaldo)).BeginInit();
            this.SuspendLayout();
            // 
            // previewControl1
            // 
            resources.ApplyResources(this.previewControl1, "previewControl1");
            this.previewControl1.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.previewControl1.Name = "previewControl1";
            this.previewControl1.PageOffset = new System.Drawing.Point(10, 10);
            // 
            // nudSaldo
            // 
            resources.ApplyResources(this.nudSaldo, "nudSaldo");
            this.nudSaldo.DecimalPlaces = 2;
            this.nudSaldo.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudSaldo.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.nudSaldo.Name = "nudSaldo";
            this.nudSaldo.ValueChanged += new System.EventHandler(this.nudSaldo_ValueChanged);
            // 
            // CashRegister2Viewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nudSaldo);
            this.Controls.Add(this.previewControl1);
            this.Name = "CashRegister2Viewer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.AdvanceRegisterViewer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudSaldo)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
