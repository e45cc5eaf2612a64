namespace SyveRel
{
    partial class MainForm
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
            this.label1 = new System.Windows.Forms.Label();
            this.B_InitCard = new System.Windows.Forms.Button();
            this.B_AddressCard = new System.Windows.Forms.Button();
            this.B_ClockCard = new System.Windows.Forms.Button();
            this.B_DataCard = new System.Windows.Forms.Button();
            this.B_Guest = new System.Windows.Forms.Button();
            this.B_FloorCard = new System.Windows.Forms.Button();
            this.B_EmgCard = new System.Windows.Forms.Button();
            this.button9 = new System.Windows.Forms.Button();
            this.B_Gate = new System.Windows.Forms.Button();
            this.B_CancelGate = new System.Windows.Forms.Button();
            this.B_ReadCard = new System.Windows.Forms.Button();
            this.B_FloorCardBlock = new System.Windows.Forms.Button();
            this.B_BlockEmgCard = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(48, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(250, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Programowanie zamków tayama";
            // 
            // B_InitCard
            // 
            this.B_InitCard.Location = new System.Drawing.Point(31, 53);
            this.B_InitCard.Name = "B_InitCard";
            this.B_InitCard.Size = new System.Drawing.Size(93, 45);
            this.B_InitCard.TabIndex = 4;
            this.B_InitCard.Text = "Stwórz kartę inicjalizacji";
            this.B_InitCard.UseVisualStyleBackColor = true;
            this.B_InitCard.Click += new System.EventHandler(this.B_InitCard_Click);
            // 
            // B_AddressCard
            // 
            this.B_AddressCard.Location = new System.Drawing.Point(130, 53);
            this.B_AddressCard.Name = "B_AddressCard";
            this.B_AddressCard.Size = new System.Drawing.Size(93, 45);
            this.B_AddressCard.TabIndex = 4;
            this.B_AddressCard.Text = "Stwórz kartę adresów";
            this.B_AddressCard.UseVisualStyleBackColor = true;
            this.B_AddressCard.Click += new System.EventHandler(this.B_AddressCard_Click);
            // 
            // B_ClockCard
            // 
            this.B_ClockCard.Location = new System.Drawing.Point(229, 53);
            this.B_ClockCard.Name = "B_ClockCard";
            this.B_ClockCard.Size = new System.Drawing.Size(93, 45);
            this.B_ClockCard.TabIndex = 4;
            this.B_ClockCard.Text = "Stwórz kartę czasu";
            this.B_ClockCard.UseVisualStyleBackColor = true;
            this.B_ClockCard.Click += new System.EventHandler(this.B_ClockCard_Click);
            // 
            // B_DataCard
            // 
            this.B_DataCard.Location = new System.Drawing.Point(229, 257);
            this.B_DataCard.Name = "B_DataCard";
            this.B_DataCard.Size = new System.Drawing.Size(93, 49);
            this.B_DataCard.TabIndex = 4;
            this.B_DataCard.Text = "Stwórz kartę danych";
            this.B_DataCard.UseVisualStyleBackColor = true;
            this.B_DataCard.Click += new System.EventHandler(this.B_DataCard_Click);
            // 
            // B_Guest
            // 
            this.B_Guest.Location = new System.Drawing.Point(31, 104);
            this.B_Guest.Name = "B_Guest";
            this.B_Guest.Size = new System.Drawing.Size(93, 45);
            this.B_Guest.TabIndex = 4;
            this.B_Guest.Text = "Stwórz kartę gościa";
            this.B_Guest.UseVisualStyleBackColor = true;
            this.B_Guest.Click += new System.EventHandler(this.B_Guest_Click);
            // 
            // B_FloorCard
            // 
            this.B_FloorCard.Location = new System.Drawing.Point(130, 104);
            this.B_FloorCard.Name = "B_FloorCard";
            this.B_FloorCard.Size = new System.Drawing.Size(93, 45);
            this.B_FloorCard.TabIndex = 4;
            this.B_FloorCard.Text = "Stwórz kartę piętra";
            this.B_FloorCard.UseVisualStyleBackColor = true;
            this.B_FloorCard.Click += new System.EventHandler(this.B_FloorCard_Click);
            // 
            // B_EmgCard
            // 
            this.B_EmgCard.Location = new System.Drawing.Point(229, 104);
            this.B_EmgCard.Name = "B_EmgCard";
            this.B_EmgCard.Size = new System.Drawing.Size(93, 45);
            this.B_EmgCard.TabIndex = 4;
            this.B_EmgCard.Text = "Stwórz kartę ewakuacyjną";
            this.B_EmgCard.UseVisualStyleBackColor = true;
            this.B_EmgCard.Click += new System.EventHandler(this.B_EmgCard_Click);
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(31, 155);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(93, 45);
            this.button9.TabIndex = 4;
            this.button9.Text = "Stwórz kartę semi-gate";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.button9_Click);
            // 
            // B_Gate
            // 
            this.B_Gate.Location = new System.Drawing.Point(130, 155);
            this.B_Gate.Name = "B_Gate";
            this.B_Gate.Size = new System.Drawing.Size(93, 45);
            this.B_Gate.TabIndex = 4;
            this.B_Gate.Text = "Stwórz kartę gate";
            this.B_Gate.UseVisualStyleBackColor = true;
            this.B_Gate.Click += new System.EventHandler(this.B_Gate_Click);
            // 
            // B_CancelGate
            // 
            this.B_CancelGate.Location = new System.Drawing.Point(229, 155);
            this.B_CancelGate.Name = "B_CancelGate";
            this.B_CancelGate.Size = new System.Drawing.Size(93, 45);
            this.B_CancelGate.TabIndex = 4;
            this.B_CancelGate.Text = "Stwórz kartę cancel gate";
            this.B_CancelGate.UseVisualStyleBackColor = true;
            this.B_CancelGate.Click += new System.EventHandler(this.B_CancelGate_Click);
            // 
            // B_ReadCard
            // 
            this.B_ReadCard.Location = new System.Drawing.Point(229, 206);
            this.B_ReadCard.Name = "B_ReadCard";
            this.B_ReadCard.Size = new System.Drawing.Size(93, 45);
            this.B_ReadCard.TabIndex = 4;
            this.B_ReadCard.Text = "Stwórz kartę czytania";
            this.B_ReadCard.UseVisualStyleBackColor = true;
            this.B_ReadCard.Click += new System.EventHandler(this.B_ReadCard_Click);
            // 
            // B_FloorCardBlock
            // 
            this.B_FloorCardBlock.Location = new System.Drawing.Point(31, 206);
            this.B_FloorCardBlock.Name = "B_FloorCardBlock";
            this.B_FloorCardBlock.Size = new System.Drawing.Size(192, 45);
            this.B_FloorCardBlock.TabIndex = 4;
            this.B_FloorCardBlock.Text = "Stwórz kartę blokującą i odblokowywującą kartę piętra";
            this.B_FloorCardBlock.UseVisualStyleBackColor = true;
            this.B_FloorCardBlock.Click += new System.EventHandler(this.B_FloorCardBlock_Click);
            // 
            // B_BlockEmgCard
            // 
            this.B_BlockEmgCard.Location = new System.Drawing.Point(32, 257);
            this.B_BlockEmgCard.Name = "B_BlockEmgCard";
            this.B_BlockEmgCard.Size = new System.Drawing.Size(191, 49);
            this.B_BlockEmgCard.TabIndex = 4;
            this.B_BlockEmgCard.Text = "Stwórz kartę blokującą i odblokowywującą kartę ewakuacyjną";
            this.B_BlockEmgCard.UseVisualStyleBackColor = true;
            this.B_BlockEmgCard.Click += new System.EventHandler(this.B_BlockEmgCard_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(32, 313);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(290, 36);
            this.button1.TabIndex = 5;
            this.button1.Text = "Zakończ";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(349, 361);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.B_ReadCard);
            this.Controls.Add(this.B_DataCard);
            this.Controls.Add(this.B_BlockEmgCard);
            this.Controls.Add(this.B_CancelGate);
            this.Controls.Add(this.B_EmgCard);
            this.Controls.Add(this.B_ClockCard);
            this.Controls.Add(this.B_FloorCardBlock);
            this.Controls.Add(this.B_Gate);
            this.Controls.Add(this.button9);
            this.Controls.Add(this.B_FloorCard);
            this.Controls.Add(this.B_Guest);
            this.Controls.Add(this.B_AddressCard);
            this.Controls.Add(this.B_InitCard);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "KWZamki";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button B_InitCard;
        private System.Windows.Forms.Button B_AddressCard;
        private System.Windows.Forms.Button B_ClockCard;
        private System.Windows.Forms.Button B_DataCard;
        private System.Windows.Forms.Button B_Guest;
        private System.Windows.Forms.Button B_FloorCard;
        private System.Windows.Forms.Button B_EmgCard;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button B_Gate;
        private System.Windows.Forms.Button B_CancelGate;
        private System.Windows.Forms.Button B_ReadCard;
        private System.Windows.Forms.Button B_FloorCardBlock;
        private System.Windows.Forms.Button B_BlockEmgCard;
        private System.Windows.Forms.Button button1;
    }
}
