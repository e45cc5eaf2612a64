/*
 * Keeps card reader settings (password, port, reader and sector) loaded from an XML config file,
 * and passes them to every reader call. Start loads these settings, and Configure lets the user
 * edit and save them through a dialog. Until one of them succeeds, the card methods work with null
 * and zero values. ReadCard reads a card and shows its contents. CreateGuestCard can first read
 * the card to get its serial or guest number, then packs the door lists into hex bitmasks, writes
 * the card and signals the reader on success. Reader results come back as integer codes, where
 * zero means success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalsaRix;
using System.Windows.Forms;

namespace VelteRex
{
    public class VelteRex : DalsaRix.ALNOVIAZamek
    {
        #region Styczności z lub dotyczące zamka (Definicje)...

        /// <summary>
        /// These fields are set only by ReadSettings, and every VelteRexSupport call takes them as
        /// its first arguments.
        /// </summary>
        string password;
        byte sector;
        byte reader;
        byte port;

        public string System
        {
            get { return "BeTech"; }
        }

        public string SubSystem
        {
            get { return "BeTech"; }
        }

        public bool GuestSNNeed
        {
            get { return false; }
        }

        public void Configure()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            try
            {
                // Settings are saved and applied only when the dialog returns OK, so cancelling
                // leaves both the file and the fields unchanged.
                settings = Helper.ReadConfig("BeTech.xml");
                using (Config cfrm = new Config(settings))
                {
                    if (cfrm.ShowDialog() == DialogResult.OK)
                    {
                        Helper.WriteConfig(settings, "BeTech.xml");
                        ReadSettings(settings);
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Konfiguracja nieudana! Błąd: " + ex.GetType().ToString() + " " + ex.ToString());
            }
        }

        /// <summary>
        /// Throws if a key is missing or a value is not a number from 0 to 255. Fields assigned
        /// before the failing line keep their new values. Start turns the exception into false, and
        /// Configure turns it into a message box.
        /// </summary>
        private void ReadSettings(Dictionary<string, string> settings)
        {
            password = settings["password"];
            port = Byte.Parse(settings["port"]);
            reader = Byte.Parse(settings["reader"]);
            sector = Byte.Parse(settings["sector"]);
        }

        public bool Start()
        {
            try
            {
                Dictionary<string, string> settings = Helper.ReadConfig("BeTech.xml");
                ReadSettings(settings);
                return true;
            }
            catch
            {
                // Any failure reading or parsing the config makes Start report false.
                return false;
            }
        }

        public bool Stop()
        {
            return true;
        }

		/// <summary>
		/// Shows the door id, suite and public door masks and the validity of the card on the
		/// reader; false when the reader reports an error.
		/// </summary>
		public bool ReadCard()
		{
			try
			{
				long cardSN, guestSN;
				int guestIndex;
				StringBuilder doorNr = new StringBuilder(6), suite = new StringBuilder(4), publicDoors = new StringBuilder(8);
				StringBuilder dateFrom = new StringBuilder(10), dateTo = new StringBuilder(10);
				int res = VelteRexSupport.Read_Guest_Card(port, reader, sector, password, out cardSN, out guestSN, out guestIndex, doorNr, suite, publicDoors, dateFrom, dateTo);
				if (res != 0)
				{
					// A nonzero result is shown as its ErrorCode name, or as the plain number when
					// no member matches.
					MessageBox.Show("Błąd odczytu karty: " + (ErrorCode)res);
					return false;
				}
				MessageBox.Show(String.Format("DoorID: {0}\r\nSuit doors: {1}\r\nPublic doors: {2}\r\nStart time: {3}\r\nEnd time: {4}", doorNr, suite, publicDoors, dateFrom, dateTo));
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return false;
			}
		}
		
        public bool ShowOptionsForm()
        {
            return true;
        }

        /// <summary>
        /// These are the result codes of the reader calls, with zero meaning success.
        /// CreateGuestCard's catch block returns 255, which is UnknownError.
        /// </summary>
        public enum ErrorCode
        {
            ComError = 1,
            NoCard = 2,
            WrongCardType = 3,
            ReadError = 4,
            WrongPassword = 5,
            WriteError = 6,
            UnknownError = 255
        }

        public bool WriteGuestCard(
            string building,
            string floor,
            string room,
            string room2,
			DateTime dateFrom, DateTime dateTo,
			bool isNewCard, int rezerwacjaID,
			string guestSN,
			Permission permission)
		{
			using (GuestCardForm gc = new GuestCardForm(this,
						permission,
						building,
						floor,
						room,
						dateFrom, dateTo))
			{
				// Returns true only when the dialog is closed with OK, and the dialog is disposed
				// either way.
				return (gc.ShowDialog() == DialogResult.OK);
			}
		}
		
        public int CreateGuestCard(string doorID, DateTime from, DateTime to, long cardNum, long guestNumber, bool readGuestNumber, int guestIndex, List<int> suitDoors, List<int> publicDoors)
        {
            try
            {
                // A guest number of zero is replaced by the value from SerialNo_FromNow.
                if (guestNumber == 0) guestNumber = VelteRexSupport.SerialNo_FromNow();

                // The card is read only when its serial is unknown or the caller asks for the
                // guest number stored on it. If that read fails, its code is returned and nothing
                // is written.
                if (cardNum == 0 || readGuestNumber)
                {
                    long cardSN;
                    long guestSN;
                    int guestIndex1;
                    StringBuilder doorNr = new StringBuilder(6);
                    StringBuilder suite = new StringBuilder(8);
                    StringBuilder publicDoorsStr = new StringBuilder(4);
                    StringBuilder dateFrom = new StringBuilder(10);
                    StringBuilder dateTo = new StringBuilder(10);
                    int res = VelteRexSupport.Read_Guest_Card(port, reader, sector, password, out cardSN, out guestSN, out guestIndex1, doorNr, publicDoorsStr, suite, dateFrom, dateTo);
                    if (res != 0)
                    {
                        return res;
                    }
                    else
                    {
                        if (cardNum == 0) cardNum = cardSN;
                        if (readGuestNumber) guestNumber = guestSN;
                    }
                }

                // Each door n sets bit n-1. For example, suite doors 1 and 3 give 0x0005, sent as
                // "0005", and public door 2 gives "00000002".
                short suitInt = 0x0000;
                foreach (int door in suitDoors)
                {
                    suitInt |= (short)(0x0001 << (door - 1));
                }

                int publicInt = 0x0000;
                foreach (int door in publicDoors)
                {
                    publicInt |= (0x00000001 << (door - 1));
                }

                // Both dates are sent as ten characters: two-digit year, month, day, hour and
                // minute.
                int res2 = VelteRexSupport.Write_Guest_Card(port, reader, sector, password, cardNum, guestNumber, guestIndex, doorID, Convert.ToString(suitInt, 16).PadLeft(4, '0').ToUpper(), Convert.ToString(publicInt, 16).PadLeft(8, '0').ToUpper(), from.ToString("yyMMddHHmm"), to.ToString("yyMMddHHmm"));
                // After a successful write the reader is signalled that the card is readable, and
                // the return value of that signal is ignored.
                if (res2 == 0)
                {
                    // Jest OK !!!!!!!!!!
                    VelteRexSupport.Reader_Alarm(port, reader, VelteRexSupport.BeTechArg.Card_Readable);
                }
                return res2;
            }
            catch
            {
                // Any exception is reported as 255, the UnknownError code.
                return 0xFF;
            }
        } // CreateGuestCard

        #endregion
    }
}
