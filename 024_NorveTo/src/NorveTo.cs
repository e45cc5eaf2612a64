using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalsaRix;

namespace NorveTo
{
    /// <summary>
    /// Lock plug-in for the NorveTo card encoder on a serial port (settings in
    /// NorveToSettings.xml). Start opens the port; guest cards carry the configured public doors,
    /// the room's extra doors and the room itself, valid until check-out.
    /// </summary>
    public class NorveTo : ALNOVIAZamek
    {
        private USBControler controler;

        /// <summary>
        /// Mono's SerialPort never raises DataReceived, so there the replies are handed to the
        /// handler by polling the port.
        /// </summary>
        private static readonly bool pollPort = Type.GetType("Mono.Runtime") != null;

        public string System
        {
            get { return "NorveTo"; }
        }

        public string SubSystem
        {
            get { return ""; }
        }

        public bool GuestSNNeed
        {
            get { return false; }
        }

        public void Configure()
        {
            using (OptionsForm form = new OptionsForm())
                form.ShowDialog();
            USBControler.settings.Read();
        }

        public bool Start()
        {
            Stop();
            controler = new USBControler();
            controler.SetDefaultPort();
            return controler.CheckConnection();
        }

        public bool Stop()
        {
            if (controler != null)
                controler.Disconnect();
            return true;
        }

        public bool ShowOptionsForm()
        {
            return true;
        }

        /// <summary>
        /// Asks the encoder for the card; its room and check-out date are shown when the reply
        /// comes.
        /// </summary>
        public bool ReadCard()
        {
            if (!controler.CheckConnection())
                return false;
            controler.SendMessage(Support.GetReadCardString());
            if (pollPort && WaitForData())
                controler.DataReceivedHandler(controler.port, null);
            return true;
        }

        public bool WriteGuestCard(string building, string floor, string room, string room2, DateTime dateFrom, DateTime dateTo, bool isNewCard, int rezerwacjaID, string guestNo, Permission permission)
        {
            using (GuestCardForm form = new GuestCardForm(this, building, floor, room, room2, dateFrom, dateTo, permission))
                return form.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// Sends a guest card for the configured public doors and the given doors and returns the
        /// encoder's status: "P" when written, another code on error, "" when it did not answer.
        /// </summary>
        public string CreateGuestCard(List<int> doors, DateTime from, DateTime to, bool isNew)
        {
            if (!controler.CheckConnection())
                return "";
            string[] rooms = Support.PublicDoor(USBControler.settings.PublicDoors).Concat(doors).Select(d => d.ToString()).ToArray();
            USBControler.FDUResponse = "";
            controler.SendMessage(Support.GetGuestCardString(rooms, from, to, isNew));
            DateTime end = DateTime.Now.AddMilliseconds(USBControler.settings.ReadTimeout);
            while (USBControler.FDUResponse == "" && DateTime.Now < end)
            {
                if (pollPort && controler.port.BytesToRead > 0)
                    controler.DataReceivedHandler(controler.port, null);
                else
                    Thread.Sleep(50);
            }
            return USBControler.FDUResponse;
        }

        /// <summary>
        /// Waits up to the read timeout for a reply, then a moment for the rest of its frame.
        /// </summary>
        private bool WaitForData()
        {
            DateTime end = DateTime.Now.AddMilliseconds(USBControler.settings.ReadTimeout);
            while (controler.port.BytesToRead == 0 && DateTime.Now < end)
                Thread.Sleep(50);
            Thread.Sleep(200);
            return controler.port.BytesToRead > 0;
        }
    }
}
