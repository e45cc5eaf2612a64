/*
 * Implements the host's lock-plugin interface for Cyvonix readers. Start or Configure loads the
 * port, reader, sector, password and public door list from Cyvonix.xml into fields that every
 * later card call relies on. WriteGuestCard opens GuestCardForm, and that form calls back into
 * CreateGuestCard. CreateGuestCard either reads the card on the reader to extend it or allocates a
 * new card number, then writes the door, the public doors and the time window, and sounds the
 * reader. Results are integer codes: 0 means success, 255 means an exception and 999 means a guest
 * mismatch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DalsaRix;


namespace LanlaNix
{
    /// <summary>
    /// Plugin for Cyvonix locks. Reader settings come from Cyvonix.xml through Start or
    /// Configure, and must be loaded before any card call.
    /// </summary>
    public class LanlaNix32 : DalsaRix.ALNOVIAZamek
    {
        //from settings
        private string password;
        private string publicDoor;
        private byte sector;
        private byte reader;
        private byte port;
        private int guestSN;
        /// <summary>
        /// Set by ReadSettings, then replaced on each CreateGuestCard call by the read card's
        /// number or a new serial.
        /// </summary>
        private int cardNo;

        #region DalsaRix Members

        public string System
        {
            get
            {
                return "Cyvonix";
            }
        }

        public string SubSystem
        {
            get
            {
                return "";
            }
        }

        public bool GuestSNNeed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Runs in two phases, each with its own catch that returns 255. The first phase chooses
        /// the card number and guest serial, and the second writes the card. Reader codes are
        /// passed back unchanged.
        /// </summary>
        public int CreateGuestCard(string doorID, string doorID2, DateTime from, DateTime to, int guestSN, bool extend)
        {
            bool saveGuestSN = false;
            string publicDoors = this.publicDoor;
            try
            {
                // Adds the second door to the configured list. For example, "01;02" with "0305"
                // gives "01;02;0305". An empty list gives just "0305", and an empty doorID2 leaves
                // the list as it is.
                if (publicDoors != "" && doorID2 != "")
                    publicDoors += ";" + doorID2;
                else if (publicDoors == "" && doorID2 != "")
                    publicDoors = doorID2;
                // Extending requires a known guest. The card on the reader must carry the same
                // guest serial, or the method returns 999, and its card number is reused for the
                // rewrite.
                if(extend && guestSN != 0)
                {
                    int CardNo = 0;
                    int GuestSN = 0;
                    int CardType = 0;
                    // Fixed capacities for the output buffers that Read_Guest_Card fills.
                    StringBuilder DoorID = new StringBuilder(6);
                    StringBuilder PublicDoors = new StringBuilder(8);
                    StringBuilder SuitDoors = new StringBuilder(4);
                    StringBuilder StartTime = new StringBuilder(10);
                    StringBuilder EndTime = new StringBuilder(10);
                    int ok = Support.Read_Guest_Card(this.port, this.reader, this.sector, this.password, ref CardNo, ref GuestSN, ref CardType, DoorID, SuitDoors, PublicDoors, StartTime, EndTime);
                    if (ok != 0)
                    {
                        return ok;
                    }
                    if (guestSN != GuestSN)
                    {
                        return 999;
                    }
                    this.cardNo = CardNo;
                    guestSN = GuestSN;
                }
                else
                {
                    // When no guest number was given, the new card number also serves as the guest
                    // serial and is marked to be saved after a successful write.
                    this.cardNo = Support.SerialNo_FromNow();
                    if (guestSN == 0)
                    {
                        saveGuestSN = true;
                        guestSN = this.cardNo;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return 255;
            }
            try
            {
                int ret = 255;
                StringBuilder DoorID = new StringBuilder(doorID);
                StringBuilder SuiteDoors = new StringBuilder("");
                StringBuilder PublicDoors = Support.PublicDoor(publicDoors);
                // Ten characters each: two-digit year, then month, day, hour and minute.
                StringBuilder StartTime = new StringBuilder(from.ToString("yyMMddHHmm"));
                StringBuilder EndTime = new StringBuilder(to.ToString("yyMMddHHmm"));
                ret = Support.Write_Guest_Card(this.port, this.reader, this.sector, this.password, this.cardNo, guestSN, 1, DoorID, SuiteDoors, PublicDoors, StartTime, EndTime);
                if (ret == 0)
                {
                    // After a successful write, the result becomes the alarm call's code, so a
                    // failed alarm reports failure even though the card was written. The guest
                    // serial is saved whatever the alarm returns.
                    ret = Support.Reader_Alarm(this.port, this.reader, 2);
                    if(saveGuestSN)
                        Helper.WriteGuestSN(guestSN.ToString());
                }
                return ret;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return 255;
            }
        }

        /// <summary>
        /// The same dictionary is passed to the options form and then written back, and the fields
        /// are reloaded only on OK. Any exception, including a parse error in ReadSettings, is
        /// shown in a message box.
        /// </summary>
        public void Configure()
        {
            try
            {
                Dictionary<string, string> config = Helper.ReadConfig("Cyvonix.xml");
                using (OptionsForm OpForm = new OptionsForm(config))
                {
                    if (OpForm.ShowDialog() == DialogResult.OK)
                    {
                        Helper.WriteConfig(config, "Cyvonix.xml");
                        this.ReadSettings(config);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Konfiguracja nieudana! Błąd: " + e.GetType().ToString() + " " + e.ToString());
            }
        }

        /// <summary>
        /// Reads core settings from config and sets in private fields
        /// </summary>
        /// <param name="settings">Settings to parse</param>
        private void ReadSettings(Dictionary<string, string> settings)
        {
            this.password = settings["password"];
            this.port = byte.Parse(settings["port"]);
            this.reader = byte.Parse(settings["reader"]);
            this.sector = byte.Parse(settings["sector"]);
            this.guestSN = int.Parse(settings["guestSN"]);
            this.cardNo = int.Parse(settings["cardNo"]);
            this.publicDoor = settings["publicDoor"];
        }

        public bool ReadCard()
        {
            try
            {
                int CardNo = 0;
                int GuestSN = 0;
                int CardType = 0;
                StringBuilder DoorID = new StringBuilder(6);
                StringBuilder PublicDoors = new StringBuilder(8);
                StringBuilder SuitDoors = new StringBuilder(4);
                StringBuilder StartTime = new StringBuilder(10);
                StringBuilder EndTime = new StringBuilder(10);
                int ok = Support.Read_Guest_Card(this.port, this.reader, this.sector, this.password, ref CardNo, ref GuestSN, ref CardType, DoorID, SuitDoors, PublicDoors, StartTime, EndTime);
                // Shows whatever the buffers hold after the read, next to their labels.
                MessageBox.Show(String.Format("DoorID: {0}\r\nPublicDoors: {1}\r\nSuit doors: {2}\r\nStart time: {3}\r\nEnd time: {4}", DoorID, PublicDoors, SuitDoors, StartTime, EndTime));
                return true;
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        public bool ShowOptionsForm()
        {
            return true;
        }

        /// <summary>
        /// Any read or parse failure returns false, and the fields may then be partly set or still
        /// at their defaults.
        /// </summary>
        public bool Start()
        {
            try
            {
                Dictionary<string, string> config = Helper.ReadConfig("Cyvonix.xml");
                this.ReadSettings(config);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Stop()
        {
            return true;
        }
        
        /// <summary>
        /// An empty or non-numeric guestSN becomes 0, which disables Extend in the form. Returns
        /// true only when the dialog closes with OK, that is after a successful write, and swallows
        /// exceptions into false.
        /// </summary>
        public bool WriteGuestCard(string building, string floor, string room, string room2, DateTime dateFrom, DateTime dateTo, bool isNewCard, int rezerwacjaID, string guestSN, DalsaRix.Permission permission)
        {
            try
            {
                int gsn = 0;
                int.TryParse(guestSN, out gsn);
                using (GuestCardForm gf = new GuestCardForm(this, building, floor, room, room2, dateFrom, dateTo, gsn, permission))
                {
                    if (gf.ShowDialog() == DialogResult.OK)
                    {
                        return true;
                    }
                }
                
            }
            catch (Exception)
            {
            }
            return false;
        }
        
        #endregion
    }
}
