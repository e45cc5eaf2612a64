using System.Windows.Forms;
using DalsaRix;

namespace SyveRel
{
    partial class GuestCardForm
    {
        private ALNOVIAZamek ZENTENO;
        private TextBox textCard_building;
        private TextBox textCard_floor;
        private TextBox textCard_room;
        private NumericUpDown numCard_day;
        private ComboBox comboType;
        private ComboBox comboInitCard;
        private Button B_Programme;
        private Button B_Close;

        private void InitializeComponent()
        {
            textCard_building = new TextBox { Name = "textCard_building", Left = 135, Top = 10, Width = 140 };
            textCard_floor = new TextBox { Name = "textCard_floor", Left = 135, Top = 36, Width = 140 };
            textCard_room = new TextBox { Name = "textCard_room", Left = 135, Top = 62, Width = 140 };
            numCard_day = new NumericUpDown { Name = "numCard_day", Left = 135, Top = 88, Width = 140, Minimum = 1, Maximum = 365, Value = 1 };
            comboType = new ComboBox { Name = "comboType", Left = 135, Top = 114, Width = 140, DropDownStyle = ComboBoxStyle.DropDownList };
            comboType.Items.AddRange(new object[] { "Gość", "Kopia karty gościa" });
            comboInitCard = new ComboBox { Name = "comboInitCard", Left = 135, Top = 140, Width = 140, DropDownStyle = ComboBoxStyle.DropDownList };
            comboInitCard.Items.AddRange(new object[] { "Nie", "Tak" });
            comboInitCard.SelectedIndex = 0;
            B_Programme = new Button { Name = "B_Programme", Text = "Programuj", Left = 115, Top = 170, Width = 80 };
            B_Programme.Click += B_Programme_Click;
            B_Close = new Button { Name = "B_Close", Text = "Zamknij", DialogResult = DialogResult.Cancel, Left = 200, Top = 170, Width = 75 };
            string[] labels = { "Budynek", "Piętro", "Pokój", "Liczba dni", "Typ karty", "Unieważnij poprzednie" };
            for (int i = 0; i < labels.Length; i++)
                Controls.Add(new Label { Text = labels[i], Left = 10, Top = 13 + i * 26, Width = 125 });
            Controls.AddRange(new Control[] { textCard_building, textCard_floor, textCard_room, numCard_day, comboType, comboInitCard, B_Programme, B_Close });
            AcceptButton = B_Programme;
            CancelButton = B_Close;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(285, 205);
            Name = "GuestCardForm";
            Text = "Karta gościa";
        }
    }
}
