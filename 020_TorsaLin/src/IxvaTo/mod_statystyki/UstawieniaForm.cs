/*
 * Modal dialog that collects a reporting period and, optionally, a user for statistics. The
 * constructor decides which controls are shown. cbGodz_CheckedChanged switches the pickers between
 * date-only and date-with-time display, and the load handler sets defaults and fills the user list
 * from the database passed in. btnOK_Click copies the choices into the public fields dtStart,
 * dtEnd, user and userID, which the caller reads once the dialog closes with OK. A month-only mode
 * widens the range to whole calendar months.
 */
using System;
using System.Windows.Forms;
using TorsaLin;
using CKWSQL;

namespace IxvaTo.mod_statystyki
{
    public class UstawieniaForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private DateTimePicker dtpStart;
        private Label label2;
        private DateTimePicker dtpEnd;
        private Button btnCancel;
        private Button btnOK;
        /// <summary>
        /// Results for the caller; time of day is kept only in hour mode, otherwise both values are
        /// at midnight.
        /// </summary>
        public DateTime dtStart, dtEnd;
        private Panel panel1;
        private ComboBox cbUsers;
        /// <summary>
        /// Display text of the chosen user; stays "" when the combo shows no text.
        /// </summary>
        public String user = "";
        private Label label3;
        private CheckBox cbGodz;
        /// <summary>
        /// Whether the caller allowed hour mode; every check of cbGodz.Checked is paired with it,
        /// so a ticked but hidden box has no effect.
        /// </summary>
        private bool godziny;
        /// <summary>
        /// Stays 0 when SelectedValue is null; the "All" row added by FillComboBoxUsers also
        /// carries 0.
        /// </summary>
        public int userID = 0;

        private CAbstractDataBase DataBase;

        /// <summary>
        /// godziny shows the hour checkbox, user enables the user combo, dataDo shows the end
        /// picker, and tylkoMiesiac switches both pickers to month-and-year display.
        /// </summary>
        public UstawieniaForm(CAbstractDataBase context, bool godziny, bool user, bool dataDo, bool tylkoMiesiac = false)
        {
            InitializeComponent();
            DataBase = context;
            cbGodz.Visible = this.godziny = godziny;
            cbUsers.Enabled = user;
            label2.Visible = dtpEnd.Visible = dataDo;

            // Called directly so the picker formats match the checkbox's initial state, since the
            // event only fires on later changes.
            cbGodz_CheckedChanged(null, null);
            if (tylkoMiesiac)
            {
                cbGodz.Visible = false;
                dtpStart.Format = dtpEnd.Format = DateTimePickerFormat.Custom;
                // btnOK_Click detects month mode by comparing against this exact string, so the
                // two literals must stay identical.
                dtpStart.CustomFormat = dtpEnd.CustomFormat = "  MMMM   yyyy";                    
            }
        }

        private void UstawieniaForm_Load(object sender, EventArgs e)
        {
            // In hour mode with the box ticked, the range defaults to yesterday midnight through
            // today midnight.
            if (godziny && cbGodz.Checked)
            {
                dtpStart.Value = DateTime.Today.AddDays(-1);
                dtpEnd.Value = DateTime.Today;
            }

            if (cbUsers.Enabled)
            {
                // Passing true adds an "All" entry with ID 0 and selects it.
                Extensions.FillComboBoxUsers(cbUsers, true, DataBase);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cbGodz.Checked && godziny)
            {
                dtStart = dtpStart.Value;
                dtEnd = dtpEnd.Value;
            }
            else
            {
                dtStart = dtpStart.Value.Date;
                dtEnd = dtpEnd.Value.Date;
            }

            if (cbUsers.Text != "")            
            {
                if (cbUsers.SelectedValue != null)
                {
                    userID = (int)cbUsers.SelectedValue;
                }
                user = cbUsers.Text;
            }

            // An end before the start is reset to the start value and the dialog stays open, so
            // the user has to press OK again.
            if (dtEnd < dtStart && dtpEnd.Visible)
            {
                dtpEnd.Value = dtpStart.Value;
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Dispose();
            }

            // Runs after either branch above. The start moves to the 1st of its month, and the end
            // moves to the last day of its own month, or of the start's month when no end picker
            // is shown. For example, a start in March with no end picker gives the 1st through the
            // 31st of March.
            if (dtpStart.CustomFormat == "  MMMM   yyyy")
            {
                dtStart = new DateTime(dtStart.Year, dtStart.Month, 1);
                if (dtpEnd.Visible)
                {                    
                    dtEnd = new DateTime(dtEnd.Year, dtEnd.Month, 1).AddMonths(1).AddDays(-1);
                }
                else
                {
                    dtEnd = new DateTime(dtStart.Year, dtStart.Month, 1).AddMonths(1).AddDays(-1);
                }
            }
        }

        private void cbGodz_CheckedChanged(object sender, EventArgs e)
        {
            if (cbGodz.Checked && godziny)
            {
                // Custom uses whatever CustomFormat the pickers carry; Short shows the date alone.
                dtpStart.Format = DateTimePickerFormat.Custom;
                dtpEnd.Format = DateTimePickerFormat.Custom;                
            }
            else
            {
                dtpStart.Format = DateTimePickerFormat.Short;
                dtpEnd.Format = DateTimePickerFormat.Short;
            }
        }

   		///<summary>
		///	Clean up any resources being used.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// Designer-generated layout: texts and positions come from the form's resource file. It
        /// wires the cbGodz and btnOK handlers and maps Enter and Escape to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxvaTo.mod_statystyki.UstawieniaForm));
            this.label1 = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbGodz = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbUsers = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dtpStart
            // 
            resources.ApplyResources(this.dtpStart, "dtpStart");
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Name = "dtpStart";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // dtpEnd
            // 
            resources.ApplyResources(this.dtpEnd, "dtpEnd");
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Name = "dtpEnd";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.cbGodz);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Name = "panel1";
            // 
            // cbGodz
            // 
            resources.ApplyResources(this.cbGodz, "cbGodz");
            this.cbGodz.Name = "cbGodz";
            this.cbGodz.UseVisualStyleBackColor = true;
            this.cbGodz.CheckedChanged += new System.EventHandler(this.cbGodz_CheckedChanged);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbUsers
            // 
            resources.ApplyResources(this.cbUsers, "cbUsers");
            this.cbUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUsers.FormattingEnabled = true;
            this.cbUsers.Items.AddRange(new object[] {
            resources.GetString("cbUsers.Items")});
            this.cbUsers.Name = "cbUsers";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // UstawieniaForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbUsers);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dtpEnd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtpStart);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UstawieniaForm";
            this.Load += new System.EventHandler(this.UstawieniaForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
