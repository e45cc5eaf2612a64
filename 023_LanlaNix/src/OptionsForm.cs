using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanlaNix
{
    /// <summary>
    /// Encoder settings kept in Cyvonix.xml: hotel password, COM port, reader type, card sector,
    /// guest serial, card number and public doors ("1;3"). OK writes the boxes back into the
    /// dictionary it was given.
    /// </summary>
    public class OptionsForm : Form
    {
        private Dictionary<string, string> config;
        private static readonly string[] keys = { "password", "port", "reader", "sector", "guestSN", "cardNo", "publicDoor" };

        public OptionsForm(Dictionary<string, string> config)
        {
            this.config = config;
            Text = "Cyvonix";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(260, 40 + keys.Length * 26);
            for (int i = 0; i < keys.Length; i++)
            {
                Controls.Add(new Label { Text = keys[i], Left = 10, Top = 13 + i * 26, Width = 80 });
                string value;
                config.TryGetValue(keys[i], out value);
                Controls.Add(new TextBox { Name = keys[i], Text = value ?? "", Left = 100, Top = 10 + i * 26, Width = 150 });
            }
            Button ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Left = 94, Top = 12 + keys.Length * 26 };
            ok.Click += btnOK_Click;
            Button cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Left = 175, Top = ok.Top };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (string key in keys)
                config[key] = Controls[key].Text;
        }
    }
}
