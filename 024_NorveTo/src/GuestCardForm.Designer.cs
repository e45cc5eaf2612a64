using System.Windows.Forms;

namespace NorveTo
{
    partial class GuestCardForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnCan;
        private System.Windows.Forms.DateTimePicker from;
        private System.Windows.Forms.TextBox room;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker to;
        private System.Windows.Forms.CheckBox chDuplikat;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuestCardForm));
            btnNew = new Button();
            btnCan = new Button();
            from = new DateTimePicker();
            room = new TextBox();
            label3 = new Label();
            to = new DateTimePicker();
            chDuplikat = new CheckBox();
            SuspendLayout();
            // 
            // btnNew
            // 
            btnNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            btnNew.Location = new System.Drawing.Point(131, 118);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(100, 40);
            btnNew.TabIndex = 9;
            btnNew.Text = "&Nowa karta";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += button1_Click;
            // 
            // btnCan
            // 
            btnCan.DialogResult = DialogResult.Cancel;
            btnCan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            btnCan.Location = new System.Drawing.Point(242, 118);
            btnCan.Name = "btnCan";
            btnCan.Size = new System.Drawing.Size(100, 40);
            btnCan.TabIndex = 10;
            btnCan.Text = "&Anuluj";
            btnCan.UseVisualStyleBackColor = true;
            btnCan.Click += button2_Click;
            // 
            // from
            // 
            from.CustomFormat = "yyyy  MMMM  dd    HH:mm";
            from.Format = DateTimePickerFormat.Custom;
            from.Location = new System.Drawing.Point(11, 74);
            from.Name = "from";
            from.Size = new System.Drawing.Size(164, 20);
            from.TabIndex = 6;
            // 
            // room
            // 
            room.Location = new System.Drawing.Point(11, 25);
            room.Name = "room";
            room.Size = new System.Drawing.Size(164, 20);
            room.TabIndex = 5;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 9);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(34, 13);
            label3.TabIndex = 4;
            label3.Text = "Pokój";
            // 
            // to
            // 
            to.CustomFormat = "yyyy  MMMM  dd    HH:mm";
            to.Format = DateTimePickerFormat.Custom;
            to.Location = new System.Drawing.Point(188, 74);
            to.Name = "to";
            to.Size = new System.Drawing.Size(164, 20);
            to.TabIndex = 7;
            // 
            // chDuplikat
            // 
            chDuplikat.AutoSize = true;
            chDuplikat.Location = new System.Drawing.Point(242, 27);
            chDuplikat.Name = "chDuplikat";
            chDuplikat.Size = new System.Drawing.Size(65, 17);
            chDuplikat.TabIndex = 11;
            chDuplikat.Text = "Duplikat";
            chDuplikat.UseVisualStyleBackColor = true;
            // 
            // GuestCardForm
            // 
            AcceptButton = btnNew;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCan;
            ClientSize = new System.Drawing.Size(361, 172);
            Controls.Add(chDuplikat);
            Controls.Add(from);
            Controls.Add(room);
            Controls.Add(label3);
            Controls.Add(to);
            Controls.Add(btnCan);
            Controls.Add(btnNew);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GuestCardForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Programowanie karty gościa";
            Shown += GuestCardForm_Shown;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
