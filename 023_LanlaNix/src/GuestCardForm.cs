/*
 * Collects a room's building, floor and room numbers and a validity window for a guest card,
 * checks them, packs them into a six-digit room address and hands the write to the plugin that
 * opened the dialog. The New card and Extend buttons share one path through WriteCard; Extend only
 * raises the ext flag around that call. A successful write sets DialogResult to OK and closes the
 * form, while any failure reports an error code and leaves the form open for correction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNix
{
    public class GuestCardForm : Form
    {
        private LanlaNix32 plugin;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnCan;
        private System.Windows.Forms.DateTimePicker from;
        private System.Windows.Forms.TextBox room;
        private System.Windows.Forms.TextBox floor;
        private System.Windows.Forms.TextBox building;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Piętro;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker to;
        private System.Windows.Forms.Button btnExt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbGuestNo;
        /// <summary>
        /// Second door identifier from the caller, passed unchanged to CreateGuestCard.
        /// </summary>
        private string room2 = "";
        /// <summary>
        /// True only during btnExt_Click's synchronous call into button1_Click, so a New card click
        /// always passes false.
        /// </summary>
        private bool ext = false;
        private System.ComponentModel.IContainer components = null;

        public GuestCardForm(LanlaNix32 plugin, string building, string floor, string room, string room2, DateTime from, DateTime to, int guestNo, DalsaRix.Permission per)
        {
            this.plugin = plugin;
            InitializeComponent();
            this.building.Text = building;
            this.floor.Text = floor;
            this.room.Text = room;
            this.from.Value = from;
            this.to.Value = to;
            this.tbGuestNo.Text = guestNo.ToString();
            this.room2 = room2;
            // A guest number of 0 means there is no existing guest to match, and CreateGuestCard
            // only runs its extend branch for a nonzero guest number.
            if (guestNo == 0)
                btnExt.Enabled = false;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnExt_Click(object sender, EventArgs e)
        {
            ext = true;
            button1_Click(null, null);
            // Reset so a later New card click writes a fresh card instead of an extension.
            ext = false;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (WriteCard())
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Every failed check throws, and the catch turns all of them into error code 255, so the
        /// user gets the same code for a bad date range, an out-of-range number or non-numeric
        /// text. A nonzero plugin result is reported with its own code instead.
        /// </summary>
        private bool WriteCard()
        {
            try
            {
                // Equal start and end times are rejected too.
                if (to.Value <= from.Value)
                {
                    throw new Exception("Data rozpoczęcia musi być większa od daty zakończenia");
                }
                int bdgN = int.Parse(building.Text);
                if (bdgN > 99 || bdgN < 0)
                    throw new Exception("Numer budynku nie może być większy niż 99 lub mniejszy niż 0");
                int floorN = int.Parse(floor.Text);
                if (floorN > 99 || floorN < 0)
                    throw new Exception("Numer piętra nie może być większy niż 99 lub mniejszy niż 0");
                int roomN = int.Parse(room.Text);
                if (roomN > 99 || roomN < 0)
                    throw new Exception("Numer pokoju nie może być większy niż 99 lub mniejszy niż 0");
                // Each part is zero-padded to two digits. For example, building 3, floor 12 and
                // room 7 give "031207".
                string address = bdgN.ToString("00") + floorN.ToString("00") + roomN.ToString("00");
                if (address.Length != 6)
                    throw new Exception("Nieprawidłowy format adresu pokoju");
                // tbGuestNo is disabled and holds the constructor's guestNo, so parsing it gives
                // back that number.
                int ret = plugin.CreateGuestCard(address, room2, from.Value, to.Value, int.Parse(this.tbGuestNo.Text), ext);
                if (ret != 0)
                {
                    Support.Error(ret);
                    return false;
                }
                return true;
            }
            catch
            {
                Support.Error(255);
                return false;
            }
        }

        private void GuestCardForm_Shown(object sender, EventArgs e)
        {
            this.Activate();
            this.Activate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// New card is the AcceptButton, so Enter triggers it. Cancel is the CancelButton with
        /// DialogResult.Cancel, so Esc closes the dialog without a write.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuestCardForm));
            this.btnNew = new System.Windows.Forms.Button();
            this.btnCan = new System.Windows.Forms.Button();
            this.from = new System.Windows.Forms.DateTimePicker();
            this.room = new System.Windows.Forms.TextBox();
            this.floor = new System.Windows.Forms.TextBox();
            this.building = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Piętro = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.to = new System.Windows.Forms.DateTimePicker();
            this.btnExt = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbGuestNo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnNew
            // 
            this.btnNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnNew.Location = new System.Drawing.Point(131, 178);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(100, 40);
            this.btnNew.TabIndex = 9;
            this.btnNew.Text = "&New card";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnCan
            // 
            this.btnCan.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnCan.Location = new System.Drawing.Point(242, 178);
            this.btnCan.Name = "btnCan";
            this.btnCan.Size = new System.Drawing.Size(103, 40);
            this.btnCan.TabIndex = 10;
            this.btnCan.Text = "&Cancel";
            this.btnCan.UseVisualStyleBackColor = true;
            this.btnCan.Click += new System.EventHandler(this.button2_Click);
            // 
            // from
            // 
            this.from.CustomFormat = "yyyy  MMMM  dd    HH:mm";
            this.from.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.from.Location = new System.Drawing.Point(11, 74);
            this.from.Name = "from";
            this.from.Size = new System.Drawing.Size(164, 20);
            this.from.TabIndex = 6;
            // 
            // room
            // 
            this.room.Location = new System.Drawing.Point(252, 26);
            this.room.Name = "room";
            this.room.Size = new System.Drawing.Size(100, 20);
            this.room.TabIndex = 5;
            // 
            // floor
            // 
            this.floor.Location = new System.Drawing.Point(131, 26);
            this.floor.Name = "floor";
            this.floor.Size = new System.Drawing.Size(100, 20);
            this.floor.TabIndex = 3;
            // 
            // building
            // 
            this.building.Location = new System.Drawing.Point(12, 26);
            this.building.Name = "building";
            this.building.Size = new System.Drawing.Size(100, 20);
            this.building.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(249, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Pokój";
            // 
            // Piętro
            // 
            this.Piętro.AutoSize = true;
            this.Piętro.Location = new System.Drawing.Point(128, 9);
            this.Piętro.Name = "Piętro";
            this.Piętro.Size = new System.Drawing.Size(34, 13);
            this.Piętro.TabIndex = 2;
            this.Piętro.Text = "Piętro";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Budynek";
            // 
            // to
            // 
            this.to.CustomFormat = "yyyy  MMMM  dd    HH:mm";
            this.to.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.to.Location = new System.Drawing.Point(188, 74);
            this.to.Name = "to";
            this.to.Size = new System.Drawing.Size(164, 20);
            this.to.TabIndex = 7;
            // 
            // btnExt
            // 
            this.btnExt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnExt.Location = new System.Drawing.Point(25, 178);
            this.btnExt.Name = "btnExt";
            this.btnExt.Size = new System.Drawing.Size(100, 40);
            this.btnExt.TabIndex = 8;
            this.btnExt.Text = "&Extend";
            this.btnExt.UseVisualStyleBackColor = true;
            this.btnExt.Click += new System.EventHandler(this.btnExt_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 117);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "GuestNo";
            // 
            // tbGuestNo
            // 
            this.tbGuestNo.Enabled = false;
            this.tbGuestNo.Location = new System.Drawing.Point(11, 133);
            this.tbGuestNo.Name = "tbGuestNo";
            this.tbGuestNo.Size = new System.Drawing.Size(341, 20);
            this.tbGuestNo.TabIndex = 1;
            // 
            // GuestCardForm
            // 
            this.AcceptButton = this.btnNew;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCan;
            this.ClientSize = new System.Drawing.Size(357, 230);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.from);
            this.Controls.Add(this.room);
            this.Controls.Add(this.floor);
            this.Controls.Add(this.tbGuestNo);
            this.Controls.Add(this.building);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Piętro);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.to);
            this.Controls.Add(this.btnCan);
            this.Controls.Add(this.btnExt);
            this.Controls.Add(this.btnNew);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GuestCardForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Programowanie karty gościa";
            this.Shown += new System.EventHandler(this.GuestCardForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
