using System.Windows.Forms;

namespace NorveTo
{
    partial class OptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbPublicDoor;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbPredkosc;
        private System.Windows.Forms.ComboBox cbStopu;
        private System.Windows.Forms.ComboBox cbParzystosc;
        private System.Windows.Forms.ComboBox cbBit;
        private System.Windows.Forms.ComboBox cbHandshake;
        private System.Windows.Forms.ComboBox cbPort;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            button1 = new Button();
            button2 = new Button();
            label8 = new Label();
            tbPublicDoor = new TextBox();
            label19 = new Label();
            label3 = new Label();
            label4 = new Label();
            label2 = new Label();
            cbPredkosc = new ComboBox();
            cbStopu = new ComboBox();
            cbParzystosc = new ComboBox();
            cbBit = new ComboBox();
            cbHandshake = new ComboBox();
            cbPort = new ComboBox();
            cbLogs = new CheckBox();
            SuspendLayout();
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom;
            button1.Location = new System.Drawing.Point(99, 209);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 2;
            button1.Text = "Zapisz";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click_1;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Bottom;
            button2.Location = new System.Drawing.Point(180, 209);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(75, 23);
            button2.TabIndex = 3;
            button2.Text = "Anuluj";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click_1;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(9, 164);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(142, 13);
            label8.TabIndex = 12;
            label8.Text = "Public door (example: '1;2;3')";
            // 
            // tbPublicDoor
            // 
            tbPublicDoor.Location = new System.Drawing.Point(12, 180);
            tbPublicDoor.Name = "tbPublicDoor";
            tbPublicDoor.Size = new System.Drawing.Size(231, 20);
            tbPublicDoor.TabIndex = 9;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.ImeMode = ImeMode.NoControl;
            label19.Location = new System.Drawing.Point(12, 99);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(119, 13);
            label19.TabIndex = 21;
            label19.Text = "Hardware Handshaking";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ImeMode = ImeMode.NoControl;
            label3.Location = new System.Drawing.Point(136, 12);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(52, 13);
            label3.TabIndex = 15;
            label3.Text = "Prędkość";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.ImeMode = ImeMode.NoControl;
            label4.Location = new System.Drawing.Point(12, 55);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(152, 13);
            label4.TabIndex = 17;
            label4.Text = "Bity danych, parzystość i stopu\r\n";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new System.Drawing.Point(12, 12);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 13);
            label2.TabIndex = 13;
            label2.Text = "Numer portu";
            // 
            // cbPredkosc
            // 
            cbPredkosc.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPredkosc.FormattingEnabled = true;
            cbPredkosc.Location = new System.Drawing.Point(136, 28);
            cbPredkosc.Name = "cbPredkosc";
            cbPredkosc.Size = new System.Drawing.Size(115, 21);
            cbPredkosc.TabIndex = 16;
            // 
            // cbStopu
            // 
            cbStopu.DropDownStyle = ComboBoxStyle.DropDownList;
            cbStopu.FormattingEnabled = true;
            cbStopu.Location = new System.Drawing.Point(144, 71);
            cbStopu.Name = "cbStopu";
            cbStopu.Size = new System.Drawing.Size(107, 21);
            cbStopu.TabIndex = 20;
            // 
            // cbParzystosc
            // 
            cbParzystosc.DropDownStyle = ComboBoxStyle.DropDownList;
            cbParzystosc.FormattingEnabled = true;
            cbParzystosc.Location = new System.Drawing.Point(78, 71);
            cbParzystosc.Name = "cbParzystosc";
            cbParzystosc.Size = new System.Drawing.Size(60, 21);
            cbParzystosc.TabIndex = 19;
            // 
            // cbBit
            // 
            cbBit.DropDownStyle = ComboBoxStyle.DropDownList;
            cbBit.FormattingEnabled = true;
            cbBit.Location = new System.Drawing.Point(12, 71);
            cbBit.Name = "cbBit";
            cbBit.Size = new System.Drawing.Size(60, 21);
            cbBit.TabIndex = 18;
            // 
            // cbHandshake
            // 
            cbHandshake.DropDownStyle = ComboBoxStyle.DropDownList;
            cbHandshake.FormattingEnabled = true;
            cbHandshake.Location = new System.Drawing.Point(12, 117);
            cbHandshake.Name = "cbHandshake";
            cbHandshake.Size = new System.Drawing.Size(126, 21);
            cbHandshake.TabIndex = 22;
            // 
            // cbPort
            // 
            cbPort.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPort.FormattingEnabled = true;
            cbPort.Location = new System.Drawing.Point(12, 28);
            cbPort.Name = "cbPort";
            cbPort.Size = new System.Drawing.Size(115, 21);
            cbPort.TabIndex = 14;
            // 
            // cbLogs
            // 
            cbLogs.AutoSize = true;
            cbLogs.ImeMode = ImeMode.NoControl;
            cbLogs.Location = new System.Drawing.Point(12, 144);
            cbLogs.Name = "cbLogs";
            cbLogs.Size = new System.Drawing.Size(164, 17);
            cbLogs.TabIndex = 23;
            cbLogs.Text = "Zapisywanie logów tranzakcji";
            cbLogs.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(266, 241);
            Controls.Add(cbLogs);
            Controls.Add(label19);
            Controls.Add(label3);
            Controls.Add(label4);
            Controls.Add(label2);
            Controls.Add(cbPredkosc);
            Controls.Add(cbStopu);
            Controls.Add(cbParzystosc);
            Controls.Add(cbBit);
            Controls.Add(cbHandshake);
            Controls.Add(cbPort);
            Controls.Add(label8);
            Controls.Add(tbPublicDoor);
            Controls.Add(button2);
            Controls.Add(button1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OptionsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Konfiguracja zamków hotelowych";
            Load += OptionsForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private System.Windows.Forms.CheckBox cbLogs;
    }
}
