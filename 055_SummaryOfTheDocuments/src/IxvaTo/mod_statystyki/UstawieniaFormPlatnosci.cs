using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IxvaTo.mod_statystyki
{
    /// <summary>
    /// The period and user dialog with a payment form to choose. After an OK result, callers read
    /// formaID (the place of the form in the list, from 0) and formaNazwa besides the period and
    /// user.
    /// </summary>
    public class UstawieniaFormPlatnosci : UstawieniaForm
    {
        public int formaID;
        public string formaNazwa = "";
        private readonly ComboBox cbFormy = new ComboBox { Name = "cbFormy", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 102), Size = new Size(200, 21) };

        public UstawieniaFormPlatnosci(bool godziny, bool user, bool dataDo, bool tylkoMiesiac = false)
            : base(SummaryOfTheDocuments.DataBase.Basic, godziny, user, dataDo, tylkoMiesiac)
        {
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + 30);
            Controls.Add(new Label { Text = "Payment:", Location = new Point(12, 106), AutoSize = true });
            Controls.Add(cbFormy);
            foreach (DataRow r in SummaryOfTheDocuments.DataBase.Basic.ExecuteDataTable("SELECT Nazwa FROM FormyPlatnosci ORDER BY FormyPlatnosciID").Rows)
                cbFormy.Items.Add(r["Nazwa"]);
            if (cbFormy.Items.Count > 0)
                cbFormy.SelectedIndex = 0;
            FormClosing += delegate
            {
                formaID = cbFormy.SelectedIndex;
                formaNazwa = cbFormy.Text;
            };
        }
    }
}
