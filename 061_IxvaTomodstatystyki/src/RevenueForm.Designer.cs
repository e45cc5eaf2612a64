using System.Windows.Forms;

namespace IxvaTo.mod_statystyki
{
    partial class RevenueForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RevenueForm));
            this.dgvPokoje = new System.Windows.Forms.DataGridView();
            this.pokoj_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cenamin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Symbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.opis = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvTotal = new System.Windows.Forms.DataGridView();
            this.total = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblADR = new System.Windows.Forms.Label();
            this.lblRevPAR = new System.Windows.Forms.Label();
            this.lblOccupancy = new System.Windows.Forms.Label();
            this.lblResidents = new System.Windows.Forms.Label();
            this.lblAvailable = new System.Windows.Forms.Label();
            this.lblSold = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport1 = new System.Windows.Forms.Button();
            this.btnExport2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPokoje)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotal)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvPokoje
            // 
            this.dgvPokoje.AllowUserToAddRows = false;
            this.dgvPokoje.AllowUserToDeleteRows = false;
            this.dgvPokoje.AllowUserToResizeColumns = false;
            this.dgvPokoje.AllowUserToResizeRows = false;
            this.dgvPokoje.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvPokoje.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.pokoj_id,
            this.cenamin,
            this.Symbol,
            this.opis});
            resources.ApplyResources(this.dgvPokoje, "dgvPokoje");
            this.dgvPokoje.MultiSelect = false;
            this.dgvPokoje.Name = "dgvPokoje";
            this.dgvPokoje.ReadOnly = true;
            this.dgvPokoje.RowHeadersVisible = false;
            this.dgvPokoje.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // pokoj_id
            // 
            this.pokoj_id.DataPropertyName = "PokojID";
            resources.ApplyResources(this.pokoj_id, "pokoj_id");
            this.pokoj_id.Name = "pokoj_id";
            this.pokoj_id.ReadOnly = true;
            // 
            // cenamin
            // 
            this.cenamin.DataPropertyName = "cenamin";
            resources.ApplyResources(this.cenamin, "cenamin");
            this.cenamin.Name = "cenamin";
            this.cenamin.ReadOnly = true;
            // 
            // Symbol
            // 
            this.Symbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Symbol.DataPropertyName = "Symbol";
            resources.ApplyResources(this.Symbol, "Symbol");
            this.Symbol.Name = "Symbol";
            this.Symbol.ReadOnly = true;
            // 
            // opis
            // 
            this.opis.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.opis.DataPropertyName = "Opis";
            resources.ApplyResources(this.opis, "opis");
            this.opis.Name = "opis";
            this.opis.ReadOnly = true;
            // 
            // dgvTotal
            // 
            this.dgvTotal.AllowUserToAddRows = false;
            this.dgvTotal.AllowUserToDeleteRows = false;
            this.dgvTotal.AllowUserToResizeColumns = false;
            this.dgvTotal.AllowUserToResizeRows = false;
            this.dgvTotal.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvTotal.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.total});
            resources.ApplyResources(this.dgvTotal, "dgvTotal");
            this.dgvTotal.MultiSelect = false;
            this.dgvTotal.Name = "dgvTotal";
            this.dgvTotal.ReadOnly = true;
            this.dgvTotal.RowHeadersVisible = false;
            this.dgvTotal.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // total
            // 
            this.total.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.total.DataPropertyName = "Total";
            resources.ApplyResources(this.total, "total");
            this.total.Name = "total";
            this.total.ReadOnly = true;
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.Name = "lblTotal";
            // 
            // lblADR
            // 
            resources.ApplyResources(this.lblADR, "lblADR");
            this.lblADR.Name = "lblADR";
            // 
            // lblRevPAR
            // 
            resources.ApplyResources(this.lblRevPAR, "lblRevPAR");
            this.lblRevPAR.Name = "lblRevPAR";
            // 
            // lblOccupancy
            // 
            resources.ApplyResources(this.lblOccupancy, "lblOccupancy");
            this.lblOccupancy.Name = "lblOccupancy";
            // 
            // lblResidents
            // 
            resources.ApplyResources(this.lblResidents, "lblResidents");
            this.lblResidents.Name = "lblResidents";
            // 
            // lblAvailable
            // 
            resources.ApplyResources(this.lblAvailable, "lblAvailable");
            this.lblAvailable.Name = "lblAvailable";
            // 
            // lblSold
            // 
            resources.ApplyResources(this.lblSold, "lblSold");
            this.lblSold.Name = "lblSold";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnExport1);
            this.panel1.Controls.Add(this.btnExport2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Navy;
            this.label1.Name = "label1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnExport1
            // 
            resources.ApplyResources(this.btnExport1, "btnExport1");
            this.btnExport1.Name = "btnExport1";
            this.btnExport1.UseVisualStyleBackColor = true;
            this.btnExport1.Click += new System.EventHandler(this.btnExport1_Click);
            // 
            // btnExport2
            // 
            resources.ApplyResources(this.btnExport2, "btnExport2");
            this.btnExport2.Name = "btnExport2";
            this.btnExport2.UseVisualStyleBackColor = true;
            this.btnExport2.Click += new System.EventHandler(this.btnExport2_Click);
            // 
            // RevenueForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSold);
            this.Controls.Add(this.lblAvailable);
            this.Controls.Add(this.lblResidents);
            this.Controls.Add(this.lblOccupancy);
            this.Controls.Add(this.lblRevPAR);
            this.Controls.Add(this.lblADR);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.dgvPokoje);
            this.Controls.Add(this.dgvTotal);
            this.Controls.Add(this.panel1);
            this.Name = "RevenueForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ReportForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPokoje)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTotal)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DataGridView dgvPokoje;
        private DataGridView dgvTotal;
        private DataGridViewTextBoxColumn pokoj_id;
        private DataGridViewTextBoxColumn cenamin;
        private DataGridViewTextBoxColumn Symbol;
        private DataGridViewTextBoxColumn opis;
        private DataGridViewTextBoxColumn total;
        private Label lblTotal;
        private Label lblADR;
        private Label lblRevPAR;
        private Label lblOccupancy;
        private Label lblResidents;
        private Label lblAvailable;
        private Label lblSold;
        private Panel panel1;
        private Button btnCancel;
        private Button btnExport1;
        private Button btnExport2;
        private Label label1;

     
    }
}
