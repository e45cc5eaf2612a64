using System;
using System.Windows.Forms;
using DalsaRix;

namespace SyveRel
{
    public partial class GuestCardForm : Form
    {
        Permission permissions;

        public GuestCardForm(ALNOVIAZamek ZENTENO,Permission permissions, string building, string floor, string room, bool newCard, DateTime dateTo)
        {
            this.ZENTENO = ZENTENO;
            InitializeComponent();
            this.permissions = permissions;

            this.textCard_room.Text = room;
            // Building defaults to "1" when none is given.
            this.textCard_building.Text = building == null ? "1" : building;
            this.textCard_floor.Text = floor;
            // Whole days left until dateTo plus one, e.g. 2.5 days ahead gives 3. A past dateTo
            // gives zero or less, and the control throws if the value falls outside its range.
            this.numCard_day.Value = (decimal)((dateTo - DateTime.Now).Days+1.0);
            // Permission values are taken as starting at 1, so value 1 selects the first combo
            // entry.
            this.comboType.SelectedIndex = Convert.ToInt32(permissions) - 1;
            this.comboInitCard.Enabled = newCard;

           
        }
    }
}
