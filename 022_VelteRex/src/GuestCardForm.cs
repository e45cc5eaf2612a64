/*
 * Writes a guest card from a small form. The constructor fills building, floor, room and the
 * validity pickers from the caller's values. The save button checks them, builds the door id and
 * hands it to the plugin's CreateGuestCard. A failed check or parse shows its message and leaves
 * the form open; only an encoder result of 0 closes it with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaRix;

namespace VelteRex
{
    /// <summary>
    /// Writes one guest card: the door id is building, floor and room, two digits each
    /// ("010215"), valid from/to the given dates. Closes with OK once the encoder reports 0.
    /// </summary>
    public class GuestCardForm : Form
    {
        private VelteRex plugin;
        private TextBox building = new TextBox { Name = "building", Left = 100, Top = 10 };
        private TextBox floor = new TextBox { Name = "floor", Left = 100, Top = 36 };
        private TextBox room = new TextBox { Name = "room", Left = 100, Top = 62 };
        private DateTimePicker from = new DateTimePicker { Name = "from", Left = 100, Top = 88, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" };
        private DateTimePicker to = new DateTimePicker { Name = "to", Left = 100, Top = 114, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" };

        public GuestCardForm(VelteRex plugin, Permission per, string building, string floor, string room, DateTime from, DateTime to)
        {
            this.plugin = plugin;
            Text = "BeTech";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(320, 175);
            string[] labels = { "Budynek", "Piętro", "Pokój", "Od", "Do" };
            for (int i = 0; i < labels.Length; i++)
                Controls.Add(new Label { Text = labels[i], Left = 10, Top = 13 + i * 26, Width = 85 });
            Controls.AddRange(new Control[] { this.building, this.floor, this.room, this.from, this.to });
            this.building.Text = building;
            this.floor.Text = floor;
            this.room.Text = room;
            this.from.Value = from;
            this.to.Value = to;
            Button btnNew = new Button { Name = "btnNew", Text = "Zapisz kartę", Left = 100, Top = 144, Width = 100 };
            btnNew.Click += btnNew_Click;
            Button btnCan = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Left = 210, Top = 144 };
            Controls.Add(btnNew);
            Controls.Add(btnCan);
            AcceptButton = btnNew;
            CancelButton = btnCan;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            int ret;
            try
            {
                // An end equal to the start is rejected too, so the card must be valid for some
                // span of time.
                if (to.Value <= from.Value)
                    throw new Exception("Data rozpoczęcia musi być mniejsza od daty zakończenia");
                string doorID = "";
                foreach (TextBox part in new[] { building, floor, room })
                {
                    // int.Parse throws on empty or non-numeric text, and the catch below shows
                    // that message in the same way as the range errors.
                    int n = int.Parse(part.Text);
                    if (n > 99 || n < 0)
                        throw new Exception("Budynek, piętro i pokój muszą mieścić się w 0-99");
                    // Each part is padded to two digits in building, floor, room order, so "1",
                    // "2" and "15" make "010215". A value over 99 would take three digits, which
                    // the range check above keeps out.
                    doorID += n.ToString("00");
                }
                ret = plugin.CreateGuestCard(doorID, from.Value, to.Value, VelteRexSupport.SerialNo_FromNow(), 0, false, 1, new List<int>(), new List<int>());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            // A nonzero result keeps the dialog open and shows the code through the
            // VelteRex.ErrorCode enum, so the user can correct the fields and try again.
            if (ret == 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                MessageBox.Show("Błąd zapisu karty: " + (VelteRex.ErrorCode)ret);
        }
    }
}
