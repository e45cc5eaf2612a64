/*
 * Builds its controls in code: one label and text box per key, stacked in rows, then OK and
 * Cancel. Boxes start from the dictionary's values. OK copies every box back under its key; Cancel
 * changes nothing. The caller's dictionary is edited in place, so the caller sees the new values
 * after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DalsaRix
{
    /// <summary>
    /// A lock plug-in's settings, one text box a key. OK writes the boxes back into the dictionary
    /// it was given.
    /// </summary>
    public class SettingsForm : Form
    {
        private Dictionary<string, string> settings;
        private string[] keys;

        public SettingsForm(Dictionary<string, string> settings, string title, params string[] keys)
        {
            this.settings = settings;
            this.keys = keys;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Each key takes a 26-pixel row: with 3 keys the client area is 118 high and the
            // buttons sit at 90.
            ClientSize = new System.Drawing.Size(260, 40 + keys.Length * 26);
            for (int i = 0; i < keys.Length; i++)
            {
                Controls.Add(new Label { Text = keys[i], Left = 10, Top = 13 + i * 26, Width = 80 });
                string value;
                // A missing key leaves value null, which shows as an empty box.
                settings.TryGetValue(keys[i], out value);
                // The box is named after its key so btnOK_Click can find it through Controls[key].
                Controls.Add(new TextBox { Name = keys[i], Text = value ?? "", Left = 100, Top = 10 + i * 26, Width = 150 });
            }
            // DialogResult ends a modal showing, and btnOK_Click copies the boxes during the same
            // click.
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
            // Every key is written, so a key absent before OK ends up holding an empty string.
            foreach (string key in keys)
                settings[key] = Controls[key].Text;
        }
    }
}
