/*
 * Previews a card object handed in by the caller and lets only its expiry be changed. The start
 * date is a plain label and the expiry is a picker. OK writes the picker back into the same card
 * before the dialog returns.
 */
using System;
using System.Windows.Forms;
using HOTELREADERLib;

namespace TalvaRix
{
    /// <summary>
    /// Shows the guest card about to be issued (room, floor, building, validity) and lets the
    /// check-out be moved; OK issues it.
    /// </summary>
    public class GuestCardForm : Form
    {
        private Card card;
        private DateTimePicker expireDate = new DateTimePicker { Name = "expireDate", Left = 100, Top = 62, Width = 150, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" };

        public GuestCardForm(Card card)
        {
            this.card = card;
            Text = "Orbit";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(270, 125);
            Controls.Add(new Label { Text = string.Format("Pokój {0}, piętro {1}, budynek {2}", card.Room, card.Floor, card.Building), Left = 10, Top = 10, Width = 250 });
            Controls.Add(new Label { Text = "Od", Left = 10, Top = 39, Width = 85 });
            Controls.Add(new Label { Text = card.StartDate.ToString("yyyy-MM-dd HH:mm"), Left = 100, Top = 39, Width = 150 });
            Controls.Add(new Label { Text = "Do", Left = 10, Top = 65, Width = 85 });
            Controls.Add(expireDate);
            // The picker starts at the card's current expiry, so pressing OK without editing
            // writes the same value back.
            expireDate.Value = card.ExpireDate;
            // The button has DialogResult OK, so the dialog closes with OK right after its Click
            // handler has copied the expiry; Cancel closes without touching the card.
            Button ok = new Button { Name = "btnOK", Text = "Wydaj kartę", DialogResult = DialogResult.OK, Left = 94, Top = 94, Width = 90 };
            ok.Click += btnOK_Click;
            Button cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Left = 190, Top = 94, Width = 70 };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The expiry is the only field of the card that this form changes.
            card.ExpireDate = expireDate.Value;
        }
    }
}
