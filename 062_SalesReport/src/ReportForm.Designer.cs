namespace SalesReport
{
    partial class ReportForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExport = new System.Windows.Forms.Button();
            this.nudBrutto = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.nudVat = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.nudNetto = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.btnDrukuj = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbKolumny = new System.Windows.Forms.CheckedListBox();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.panel2 = new System.Windows.Forms.Panel();
            this.nudBruttoDo = new System.Windows.Forms.NumericUpDown();
            this.nudBruttoOd = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.nudNettoDo = new System.Windows.Forms.NumericUpDown();
            this.nudNettoOd = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbFormaPlat = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbDokPozycja = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbNumerDok = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbRodzajDok = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPokoj = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbKontrahent = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBrutto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNetto)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBruttoDo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBruttoOd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNettoDo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNettoOd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.nudBrutto);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.nudVat);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.nudNetto);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.btnDrukuj);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.button1_Click);
            // 
            // nudBrutto
            // 
            this.nudBrutto.DecimalPlaces = 2;
            resources.ApplyResources(this.nudBrutto, "nudBrutto");
            this.nudBrutto.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.nudBrutto.Minimum = new decimal(new int[] {
            99999999,
            0,
            0,
            -2147483648});
            this.nudBrutto.Name = "nudBrutto";
            this.nudBrutto.ReadOnly = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // nudVat
            // 
            this.nudVat.DecimalPlaces = 2;
            resources.ApplyResources(this.nudVat, "nudVat");
            this.nudVat.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.nudVat.Minimum = new decimal(new int[] {
            99999999,
            0,
            0,
            -2147483648});
            this.nudVat.Name = "nudVat";
            this.nudVat.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // nudNetto
            // 
            this.nudNetto.DecimalPlaces = 2;
            resources.ApplyResources(this.nudNetto, "nudNetto");
            this.nudNetto.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.nudNetto.Minimum = new decimal(new int[] {
            99999999,
            0,
            0,
            -2147483648});
            this.nudNetto.Name = "nudNetto";
            this.nudNetto.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btnDrukuj
            // 
            resources.ApplyResources(this.btnDrukuj, "btnDrukuj");
            this.btnDrukuj.Name = "btnDrukuj";
            this.btnDrukuj.UseVisualStyleBackColor = true;
            this.btnDrukuj.Click += new System.EventHandler(this.btnDrukuj_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbKolumny
            // 
            resources.ApplyResources(this.cbKolumny, "cbKolumny");
            this.cbKolumny.CheckOnClick = true;
            this.cbKolumny.FormattingEnabled = true;
            this.cbKolumny.MultiColumn = true;
            this.cbKolumny.Name = "cbKolumny";
            this.cbKolumny.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.cbKolumny_ItemCheck);
            // 
            // printDocument1
            // 
            this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.nudBruttoDo);
            this.panel2.Controls.Add(this.nudBruttoOd);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.label12);
            this.panel2.Controls.Add(this.nudNettoDo);
            this.panel2.Controls.Add(this.nudNettoOd);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.cbFormaPlat);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.tbDokPozycja);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.tbNumerDok);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.cbRodzajDok);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.tbPokoj);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.tbKontrahent);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.cbKolumny);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // nudBruttoDo
            // 
            this.nudBruttoDo.DecimalPlaces = 2;
            resources.ApplyResources(this.nudBruttoDo, "nudBruttoDo");
            this.nudBruttoDo.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudBruttoDo.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.nudBruttoDo.Name = "nudBruttoDo";
            this.nudBruttoDo.ValueChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // nudBruttoOd
            // 
            this.nudBruttoOd.DecimalPlaces = 2;
            resources.ApplyResources(this.nudBruttoOd, "nudBruttoOd");
            this.nudBruttoOd.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudBruttoOd.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.nudBruttoOd.Name = "nudBruttoOd";
            this.nudBruttoOd.ValueChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // nudNettoDo
            // 
            this.nudNettoDo.DecimalPlaces = 2;
            resources.ApplyResources(this.nudNettoDo, "nudNettoDo");
            this.nudNettoDo.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudNettoDo.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.nudNettoDo.Name = "nudNettoDo";
            this.nudNettoDo.ValueChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // nudNettoOd
            // 
            this.nudNettoOd.DecimalPlaces = 2;
            resources.ApplyResources(this.nudNettoOd, "nudNettoOd");
            this.nudNettoOd.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudNettoOd.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.nudNettoOd.Name = "nudNettoOd";
            this.nudNettoOd.ValueChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cbFormaPlat
            // 
            this.cbFormaPlat.FormattingEnabled = true;
            resources.ApplyResources(this.cbFormaPlat, "cbFormaPlat");
            this.cbFormaPlat.Name = "cbFormaPlat";
            this.cbFormaPlat.TextChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbDokPozycja
            // 
            resources.ApplyResources(this.tbDokPozycja, "tbDokPozycja");
            this.tbDokPozycja.Name = "tbDokPozycja";
            this.tbDokPozycja.TextChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbNumerDok
            // 
            resources.ApplyResources(this.tbNumerDok, "tbNumerDok");
            this.tbNumerDok.Name = "tbNumerDok";
            this.tbNumerDok.TextChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbRodzajDok
            // 
            this.cbRodzajDok.FormattingEnabled = true;
            resources.ApplyResources(this.cbRodzajDok, "cbRodzajDok");
            this.cbRodzajDok.Name = "cbRodzajDok";
            this.cbRodzajDok.TextChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbPokoj
            // 
            resources.ApplyResources(this.tbPokoj, "tbPokoj");
            this.tbPokoj.Name = "tbPokoj";
            this.tbPokoj.TextChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbKontrahent
            // 
            resources.ApplyResources(this.tbKontrahent, "tbKontrahent");
            this.tbKontrahent.Name = "tbKontrahent";
            this.tbKontrahent.TextChanged += new System.EventHandler(this.tbNumerDok_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToOrderColumns = true;
            this.dgv.AllowUserToResizeColumns = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv, "dgv");
            this.dgv.MultiSelect = false;
            this.dgv.Name = "dgv";
            this.dgv.ReadOnly = true;
            this.dgv.RowHeadersVisible = false;
            this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ReportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "ReportForm";
            this.Load += new System.EventHandler(this.ReportForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBrutto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNetto)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBruttoDo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBruttoOd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNettoDo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNettoOd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDrukuj;
        private System.Windows.Forms.CheckedListBox cbKolumny;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.ComboBox cbRodzajDok;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbPokoj;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbKontrahent;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbDokPozycja;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbNumerDok;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbFormaPlat;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudBruttoDo;
        private System.Windows.Forms.NumericUpDown nudBruttoOd;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudNettoDo;
        private System.Windows.Forms.NumericUpDown nudNettoOd;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown nudBrutto;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown nudVat;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown nudNetto;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnExport;
    }
}
