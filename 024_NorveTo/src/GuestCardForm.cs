/*
 * Dialog that programs a guest card. It shows the room number and validity window it is given, and
 * parses the public doors from a semicolon-separated list. On confirm it asks the plugin to write
 * a card for those doors plus the room. It returns OK only when the write succeeds; on failure it
 * shows the error and stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace NorveTo
{
    public partial class GuestCardForm : Form
    {
        NorveTo plugin;
        List<int> publicDoors = new List<int>();
        bool ext = false;

        public GuestCardForm(NorveTo plugin,
            string building, string floor, string room, string room2,
            DateTime from, DateTime to, DalsaRix.Permission per)
        {
            this.plugin = plugin;
            InitializeComponent();

            this.room.Text = room;
            this.from.Value = from;
            this.to.Value = to;

            // Entries that are not numbers, and entries equal to zero, are dropped; for example
            // "1;2;abc;0" gives public doors 1 and 2.
            string[] para = room2.Split(';');
            foreach (string p in para)
            {
                int l = 0;
                int.TryParse(p, out l);
                if (l != 0)
                    this.publicDoors.Add(l);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnExt_Click(object sender, EventArgs e)
        {
            this.ext = true;
            this.button1_Click(null, null);
        }

        /// <summary>
        /// Enter also reaches this handler, because btnNew is the AcceptButton; the dialog closes
        /// only after a successful write.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (this.WriteCard())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private bool WriteCard()
        {
            try
            {
                if (to.Value <= from.Value)
                    throw new Exception("Data rozpoczęcia musi być większa od daty zakończenia");

                // int.Parse throws on empty or non-numeric text; the catch below turns that into a
                // message box.
                int r = int.Parse(room.Text);
                if (r > 99999 || r < 0)
                    throw new Exception("Numer pokoju nie może być większy niż 99999 lub mniejszy niż 0");
                string rst = r.ToString();
                // Works on a copy so repeated attempts don't pile room numbers into publicDoors;
                // for example doors 1 and 2 with room 101 give 1, 2, 101.
                List<int> doors = new List<int>(this.publicDoors);
                doors.Add(r);
                string err = this.plugin.CreateGuestCard(doors, from.Value, to.Value, !chDuplikat.Checked);
                // Only the reply "P" counts as success. Any other non-empty reply is logged and
                // the controller's response message is shown; an empty reply fails without a
                // message.
                if (err != "P")
                {
                    if (err != "")
                    {
                        USBControler.LogError(err);
                        MessageBox.Show(USBControler.FDUResponseMessage);
                        return false;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Błąd zapisu karty gościa.\r\n" + ex.Message + "\r\n" + ex.InnerException);
                return false;
            }
        }

        private void GuestCardForm_Shown(object sender, EventArgs e)
        {
            this.Activate();
            this.Activate();
        }
    }
}
