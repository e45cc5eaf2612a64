using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Design.StandardDesigner;
using FastReport.Preview;
using System.Resources;

namespace SummaryOfTheDocuments
{
    public partial class SummaryOfTheDocumentsViewer
    {
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SummaryOfTheDocumentsViewer));
            this.previewControl1 = new FastReport.Preview.PreviewControl();
            this.SuspendLayout();
            // 
            // previewControl1
            // 
            this.previewControl1.BackColor = System.Drawing.SystemColors.AppWorkspace;
            resources.ApplyResources(this.previewControl1, "previewControl1");
            this.previewControl1.Name = "previewControl1";
            this.previewControl1.PageOffset = new System.Drawing.Point(10, 10);
            // 
            // SummaryOfTheDocumentsViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.previewControl1);
            this.Name = "SummaryOfTheDocumentsViewer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.AdvanceRegisterViewer_Load);
            this.ResumeLayout(false);

        }

        private IContainer components;
        private PreviewControl previewControl1;
    }
}
