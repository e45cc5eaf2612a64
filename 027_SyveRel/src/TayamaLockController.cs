/*
 * Implements the ALNOVIAZamek lock interface for the E555 system. It forwards each card operation
 * to a SyveRelSupport native call and opens the WinForms dialogs for options, configuration, guest
 * cards and card reading. Start must run first, because it loads systemID from Tayama4.xml and
 * every Create* method turns that string into a three-byte ID on each call. Port methods wrap the
 * port number in a fresh COMDATA. Native status codes are returned unchanged, except in OpenPort.
 */
using System;
using System.Windows.Forms;
using DalsaRix;
using System.Collections.Generic;

namespace SyveRel
{
    public class TayamaLockController : ALNOVIAZamek
    {
        public string System
        {

            get { return "Tayama"; }
        }

        public string SubSystem
        {

            get { return "E555"; }


        }
        public bool GuestSNNeed
        {
            get { return false; }
        }
        /// <summary>
        /// Set only by Start; while it is null, every Create* call fails inside ScSysID with a
        /// NullReferenceException.
        /// </summary>
        string systemID = null;

        public TayamaLockController()
        {
        }

        /// <summary>
        /// Zamienia systemID na tablicę 3 bajtów
        /// </summary>
        private byte[] ScSysID(string systemID)
        {
            // With three or more characters, the first three characters are cast to bytes, e.g.
            // "ABC" gives 0x41 0x42 0x43. With fewer, the whole string is parsed as hex into the
            // first byte, e.g. "1F" gives 0x1F 0x00 0x00.
            byte[] sysid = new byte[3];
            if (systemID.Length >= 3)
            {
                for (int i = 0; i < 3 && i < systemID.Length; i++)
                    sysid[i] = (byte)systemID[i];
            }
            else
                sysid[0] = (byte)Convert.ToInt32(systemID, 16);
            
            return sysid;
        }

        public int OpenPort(int port)
        {
            // A result of 0x53 counts as success and is mapped to 0. Any other code closes the
            // port before it is returned, so the caller gets the code with the port already
            // released.
            int result = SyveRelSupport.u_ComSet(port, 9600); ;
            if (result != 0x53)
            {
                COMDATA com = new COMDATA();
                com.sComport = port;
                SyveRelSupport.u_ComClose(com);
                return result;
            }
            else
                return 0;
        }

        public int ClosePort(int port)
        {
            COMDATA com = new COMDATA();
            com.sComport = port;
            return SyveRelSupport.u_ComClose(com);
        }
        public int CheckPassword(int port, byte btMode, byte[] password)
        {
            COMDATA com = new COMDATA();
            com.sComport = port;
            return SyveRelSupport.u_E555_CheckPsw(com, btMode, password);
        }
        public int SetPassword(int port, byte btMode, byte[] password)
        {
            COMDATA com = new COMDATA();
            com.sComport = port;
            return SyveRelSupport.u_E555_SetPsw(com, btMode, password);
        }
        public int CreateInitCard()
        {
            return SyveRelSupport.u_E555_New_WriteInitCard(ScSysID(systemID));
        }
        public int CreateAdrressCard(byte buildingID, byte floorID, byte roomID)
        {
            return SyveRelSupport.u_E555_New_WriteAddrCard(ScSysID(systemID), buildingID, floorID, roomID);
        }
        public int CreateClockCard(byte[] time)
        {
            return SyveRelSupport.u_E555_New_WriteClkCard(ScSysID(systemID),time);
        }
        public int CreateDataCard()
        {
            return SyveRelSupport.u_E555_New_WriteDataCard(ScSysID(systemID));
        }
        public int CreateGuestCard(byte buildingID, byte floor, byte room, ref byte[] time, ref MOREDOOR dors, byte keyType)
        {
            // Building, floor and room pass straight through; the three-byte system ID is rebuilt
            // from systemID for each card written.
            return SyveRelSupport.u_E555_New_WriteGuestCard(ScSysID(systemID), buildingID, floor, room, time, ref dors, keyType);
        }
        public int CreateSemiGateCard(byte cardID)
        {
            return SyveRelSupport.u_E555_New_WriteSemiGateCard(ScSysID(systemID), cardID);
        }
        public int CreateGateCard(byte cardID)
        {
            return SyveRelSupport.u_E555_New_WriteGateCard(ScSysID(systemID), cardID);
        }
        public int CreateCancelCard(byte cardID)
        {
            return SyveRelSupport.u_E555_New_WriteCancelGateCard(ScSysID(systemID), cardID);
        }
        public int CreateReadCard(ref CardDataInfo cs)
        {
            return SyveRelSupport.u_E555_New_ReadCard(ScSysID(systemID), ref cs);
        }
        public int CreateFloorCard(byte building, byte cardID, byte floorFrom, byte floorTo, byte[] dateFrom, byte[] dateTo, byte[] timeFrom, byte[] timeTo, byte flag, byte roomFrom, byte roomTo)
        {
            return SyveRelSupport.u_E555_New_WriteFlrCard(ScSysID(systemID), building, cardID, floorFrom, floorTo, dateFrom, dateTo, timeFrom, timeTo, flag, roomFrom, roomTo);
        }
        public int CreateEmgCard(byte cardID)
        {
            return SyveRelSupport.u_E555_New_WriteEmgCard(ScSysID(systemID), cardID);
        }
        public int CreateFloorBlockCard(byte floor, byte flag)
        {
            return SyveRelSupport.u_E555_New_WriteFlrBlkCard(ScSysID(systemID), floor, flag);
        }
        public int CreateEmgBlockCard(byte floor, byte flag)
        {
            return SyveRelSupport.u_E555_New_WriteEmgBlkCard(ScSysID(systemID), floor, flag);
        }


        /// <summary>
        /// Returns false only when creating or showing MainForm throws.
        /// </summary>
        public bool ShowOptionsForm()
        {
            try
            {
                MainForm form = new MainForm(this);
                form.ShowDialog(); ;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Configure()
        {
            // This dictionary is handed to the Config dialog and written back to the same file
            // only when the dialog closes with OK; cancelling leaves the file untouched.
            Dictionary<string, string> dict = DalsaRix.Helper.ReadConfig("Tayama4.xml");
            try
            {
                using (Config conf = new Config(dict))
                {
                    if (conf.ShowDialog() == DialogResult.OK)
                        DalsaRix.Helper.WriteConfig(dict, "Tayama4.xml");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Konfiguracja nieudana! Błąd: " + ex.GetType().ToString() + " " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns true once the dialog closes, whether or not a card was written. It returns false
        /// only when building or showing the form throws, e.g. when the permission index or the day
        /// count falls outside the range of the form's controls.
        /// </summary>
        public bool WriteGuestCard(string building, string floor, string room, string room2, DateTime dateFrom, DateTime dateTo, bool isNewCard, int rez_id, string guestSN, Permission permission)
        {
            try
            {

                GuestCardForm form = new GuestCardForm(this, permission, building, floor, room, isNewCard, dateTo);
                form.ShowDialog();
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }


        public bool Start()
        {
            try
            {
                Dictionary<string, string> conf = DalsaRix.Helper.ReadConfig("Tayama4.xml");
                // TryGetValue leaves systemID null when the key is missing, so Start returns false
                // and card writes stay unavailable; a read error is swallowed and also gives
                // false.
                return conf.TryGetValue("systemID", out systemID);
            }
            catch { }
            return false;
        }

        public bool Stop()
        {
            return true;
        }


        /// <summary>
        /// Opens the card-reading window on this controller.
        /// </summary>
        public bool ReadCard()
        {
            // The dialog is disposed when it closes, and the method returns true whatever happened
            // in it.
            using (ReadCard form = new ReadCard(this))
                form.ShowDialog();
            return true;
        }
    }
}
