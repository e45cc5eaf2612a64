namespace SyveRel
{
    partial class ReadCard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.B_Programme = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // B_Programme
            // 
            this.B_Programme.Location = new System.Drawing.Point(12, 65);
            this.B_Programme.Name = "B_Programme";
            this.B_Programme.Size = new System.Drawing.Size(268, 23);
            this.B_Programme.TabIndex = 0;
            this.B_Programme.Text = "Programuj kartę";
            this.B_Programme.UseVisualStyleBackColor = true;
            this.B_Programme.Click += new System.EventHandler(this.B_Programme_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(13, 95);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(267, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Zakończ";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ReadCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(284, 165);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.B_Programme);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReadCard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ReadCard";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button B_Programme;
        private System.Windows.Forms.Button button1;
    }
}
