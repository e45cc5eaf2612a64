/*
 * Lets the user pick a date range and one of six date kinds, then opens a report window for them.
 * The database context comes in through the constructor and is passed unchanged to every
 * ReportForm it opens. Generate turns the checked radio button into a numeric sort code and sends
 * it along with both picker values. Cancel just closes this dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CKWSQL;

namespace SalesReport
{
    public class ConfigForm : Form
    {
        /// <summary>
        /// Kept only to hand on to each ReportForm.
        /// </summary>
        private readonly CAbstractDataBase context;
        private IContainer components;
        private Label lbFrom;
        private DateTimePicker dateTimePicker1;
        private Button btnCancel;
        private Button btnGenerate;
        private DateTimePicker dateTimePicker2;
        private Label label1;
        private RadioButton rbPobytOd;
        private RadioButton rbWystawienia;
        private RadioButton rbPlatnosc;
        private RadioButton rbPobytDo;
        private RadioButton rbWykonania;
        private RadioButton rbZaplata;

        public ConfigForm(CAbstractDataBase ct)
        {
            InitializeComponent();
            context = ct;
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // Each checked button maps to a code from 1 to 6. For example, Data wykonania gives 4.
            // The value 0 remains only if no button is checked.
            int sortFlag = 0;
            if (rbPobytOd.Checked) sortFlag=1;
            if (rbPobytDo.Checked) sortFlag=2;
            if (rbWystawienia.Checked) sortFlag=3;
            if (rbWykonania.Checked) sortFlag=4;
            if (rbPlatnosc.Checked) sortFlag=5;
            if (rbZaplata.Checked) sortFlag=6;
            // Show is modeless, so each click opens another report window and this dialog stays
            // open.
            ReportForm form = new ReportForm(context, dateTimePicker1.Value, dateTimePicker2.Value,sortFlag);
            form.Show();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lbFrom = new Label();
            dateTimePicker1 = new DateTimePicker();
            btnCancel = new Button();
            btnGenerate = new Button();
            dateTimePicker2 = new DateTimePicker();
            label1 = new Label();
            rbPobytOd = new RadioButton();
            rbWystawienia = new RadioButton();
            rbPlatnosc = new RadioButton();
            rbPobytDo = new RadioButton();
            rbWykonania = new RadioButton();
            rbZaplata = new RadioButton();
            SuspendLayout();
            // 
            // lbFrom
            // 
            lbFrom.AutoSize = true;
            lbFrom.Location = new Point(16, 109);
            lbFrom.Name = "lbFrom";
            lbFrom.Size = new Size(48, 13);
            lbFrom.TabIndex = 0;
            lbFrom.Text = "Data od:";
            // 
            // dateTimePicker1
            // 
            dateTimePicker1.Location = new Point(70, 105);
            dateTimePicker1.Name = "dateTimePicker1";
            dateTimePicker1.Size = new Size(149, 20);
            dateTimePicker1.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(397, 151);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Anuluj";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnGenerate
            // 
            btnGenerate.Location = new Point(316, 151);
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Size = new Size(75, 23);
            btnGenerate.TabIndex = 5;
            btnGenerate.Text = "Generuj";
            btnGenerate.UseVisualStyleBackColor = true;
            btnGenerate.Click += btnGenerate_Click;
            // 
            // dateTimePicker2
            // 
            dateTimePicker2.Location = new Point(310, 105);
            dateTimePicker2.Name = "dateTimePicker2";
            dateTimePicker2.Size = new Size(149, 20);
            dateTimePicker2.TabIndex = 7;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(244, 107);
            label1.Name = "label1";
            label1.Size = new Size(48, 13);
            label1.TabIndex = 6;
            label1.Text = "Data do:";
            // 
            // rbPobytOd
            // 
            rbPobytOd.AutoSize = true;
            rbPobytOd.Checked = true;
            rbPobytOd.Location = new Point(19, 13);
            rbPobytOd.Name = "rbPobytOd";
            rbPobytOd.Size = new Size(67, 17);
            rbPobytOd.TabIndex = 8;
            rbPobytOd.TabStop = true;
            rbPobytOd.Text = "Pobyt od";
            rbPobytOd.UseVisualStyleBackColor = true;
            // 
            // rbWystawienia
            // 
            rbWystawienia.AutoSize = true;
            rbWystawienia.Location = new Point(157, 13);
            rbWystawienia.Name = "rbWystawienia";
            rbWystawienia.Size = new Size(108, 17);
            rbWystawienia.TabIndex = 9;
            rbWystawienia.Text = "Data wystawienia";
            rbWystawienia.UseVisualStyleBackColor = true;
            // 
            // rbPlatnosc
            // 
            rbPlatnosc.AutoSize = true;
            rbPlatnosc.Location = new Point(326, 13);
            rbPlatnosc.Name = "rbPlatnosc";
            rbPlatnosc.Size = new Size(95, 17);
            rbPlatnosc.TabIndex = 10;
            rbPlatnosc.Text = "Data płatności";
            rbPlatnosc.UseVisualStyleBackColor = true;
            // 
            // rbPobytDo
            // 
            rbPobytDo.AutoSize = true;
            rbPobytDo.Location = new Point(19, 47);
            rbPobytDo.Name = "rbPobytDo";
            rbPobytDo.Size = new Size(67, 17);
            rbPobytDo.TabIndex = 11;
            rbPobytDo.Text = "Pobyt do";
            rbPobytDo.UseVisualStyleBackColor = true;
            // 
            // rbWykonania
            // 
            rbWykonania.AutoSize = true;
            rbWykonania.Location = new Point(157, 47);
            rbWykonania.Name = "rbWykonania";
            rbWykonania.Size = new Size(102, 17);
            rbWykonania.TabIndex = 12;
            rbWykonania.Text = "Data wykonania";
            rbWykonania.UseVisualStyleBackColor = true;
            // 
            // rbZaplata
            // 
            rbZaplata.AutoSize = true;
            rbZaplata.Location = new Point(326, 47);
            rbZaplata.Name = "rbZaplata";
            rbZaplata.Size = new Size(86, 17);
            rbZaplata.TabIndex = 13;
            rbZaplata.Text = "Data zapłaty";
            rbZaplata.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(484, 187);
            Controls.Add(rbZaplata);
            Controls.Add(rbWykonania);
            Controls.Add(rbPobytDo);
            Controls.Add(rbPlatnosc);
            Controls.Add(rbWystawienia);
            Controls.Add(rbPobytOd);
            Controls.Add(dateTimePicker2);
            Controls.Add(label1);
            Controls.Add(btnGenerate);
            Controls.Add(btnCancel);
            Controls.Add(dateTimePicker1);
            Controls.Add(lbFrom);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "ConfigForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Wybierz datę";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
