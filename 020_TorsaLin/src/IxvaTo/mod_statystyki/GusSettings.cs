/*
 * Edits five statistics-office text values in a fixed dialog. The constructor lays out one label
 * and one text box per value in a single loop. Closing the form copies the box texts back into the
 * public fields, which the caller reads afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxvaTo.mod_statystyki
{
    /// <summary>
    /// The property's statistics-office details: REGON, reporting portal, voivodeship, county and
    /// commune. After the dialog closes callers read the public fields.
    /// </summary>
    public class GusSettings : Form
    {
        public string REGON, portalSprawozdawczy, wojewodztwo, powiat, gmina;
        private readonly TextBox[] boxes = new TextBox[5];

        public GusSettings(string REGON, string portalSprawozdawczy, string wojewodztwo, string powiat, string gmina)
        {
            Text = "GUS";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(330, 200);
            string[] labels = { "REGON:", "Reporting portal:", "Voivodeship:", "County:", "Commune:" };
            // The values are in the same order as the labels and as the copies made on closing, so
            // index i ties together a label, its starting text and its field; reordering one array
            // alone would mismatch them.
            string[] values = { REGON, portalSprawozdawczy, wojewodztwo, powiat, gmina };
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 30 * i), AutoSize = true });
                Controls.Add(boxes[i] = new TextBox { Name = "txt" + i, Text = values[i], Location = new Point(130, 12 + 30 * i), Width = 185 });
            }
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(240, 165) };
            Controls.Add(btnOK);
            AcceptButton = btnOK;
            // This runs on every close, by OK or by the title-bar button, so the fields hold the
            // edited texts either way; only the ShowDialog result tells the two apart.
            FormClosing += (o, e) =>
            {
                this.REGON = boxes[0].Text;
                this.portalSprawozdawczy = boxes[1].Text;
                this.wojewodztwo = boxes[2].Text;
                this.powiat = boxes[3].Text;
                this.gmina = boxes[4].Text;
            };
        }
    }
}
