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
            // Calendar days from today to dateTo's day, counting both, e.g. tomorrow gives 2. A past
            // dateTo gives zero or less, and the control throws if the value falls outside its range.
            this.numCard_day.Value = (decimal)((dateTo.Date - DateTime.Today).Days+1.0);
            // Permission values are taken as starting at 1, so value 1 selects the first combo
            // entry.
            this.comboType.SelectedIndex = Convert.ToInt32(permissions) - 1;
            this.comboInitCard.Enabled = newCard;

           
        }

        public GuestCardForm(ALNOVIAZamek ZENTENO)
        {
            this.ZENTENO = ZENTENO;
            InitializeComponent();
            this.textCard_building.Text = "1";
            this.comboType.SelectedIndex = 0;
        }

        /// <summary>
        /// Writes the guest card for the room until noon of the last day; "Unieważnij poprzednie"
        /// (only for a new card) writes it as a new key that locks out the room's earlier cards.
        /// The key type is the card type plus 2 for a new key.
        /// </summary>
        private void B_Programme_Click(object sender, EventArgs e)
        {
            TayamaLockController tyam = ZENTENO as TayamaLockController;
            try
            {
                DateTime checkOut = DateTime.Today.AddDays((int)numCard_day.Value - 1).AddHours(12);
                byte[] time = { (byte)(checkOut.Year % 100), (byte)checkOut.Month, (byte)checkOut.Day, (byte)checkOut.Hour, (byte)checkOut.Minute };
                MOREDOOR doors = new MOREDOOR();
                byte keyType = (byte)(Math.Max(0, comboType.SelectedIndex) + (comboInitCard.Enabled && comboInitCard.SelectedIndex == 1 ? 2 : 0));
                int res = tyam.CreateGuestCard(byte.Parse(textCard_building.Text), byte.Parse(textCard_floor.Text), byte.Parse(textCard_room.Text), ref time, ref doors, keyType);
                if (SyveRelSupport.IsError(res))
                {
                    MessageBox.Show("Błąd tworzenia karty : " + ((SyveRelSupport.ErrorCodes)res).ToString());
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd : " + ex.Message);
            }
        }
    }
}
