/*
 * Declares native entry points from btLock57L.dll for card reader operations, and adds two
 * helpers. Error turns an integer result code into a message box. PublicDoor turns a list of door
 * numbers into hexadecimal mask text, returned as a StringBuilder, the same type the native calls
 * take for their text arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace LanlaNix
{
    class Support
    {
        /// <summary>
        /// StringBuilder arguments are marshaled as writable character buffers, so the native side
        /// can read their text and also write into them. Their capacity limits what can come back.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("btLock57L.dll", EntryPoint = "Write_Guest_Card")]
        public static extern int Write_Guest_Card(int Port, int ReaderType, int SectorNo,
                                                  String HotelPwd,
                                                  int CardNo, int GuestSN, int guestIndex,
                                                  StringBuilder DoorID, StringBuilder SuitDoor, StringBuilder PubDoor,
                                                  StringBuilder BeginTime, StringBuilder EndTime);

        [System.Runtime.InteropServices.DllImport("btLock57L.dll", EntryPoint = "Reader_Alarm")]
        public static extern int Reader_Alarm(int Port, int ReaderType, int AlarmCount);

        /// <summary>
        /// CardNo, GuestSN and guestIndex are passed by reference so the native call can hand
        /// values back through them, alongside the StringBuilder buffers. Callers should give those
        /// builders enough capacity for the returned text.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("btLock57L.dll", EntryPoint = "Read_Guest_Card")]
        public static extern int Read_Guest_Card(int Port, int ReaderType, int SectorNo,
                                                  String HotelPwd,
                                                  ref int CardNo, ref int GuestSN, ref int guestIndex,
                                                  StringBuilder DoorID, StringBuilder SuitDoor, StringBuilder PubDoor,
                                                  StringBuilder BeginTime, StringBuilder EndTime);

        [System.Runtime.InteropServices.DllImport("btLock57L.dll", EntryPoint = "Write_Guest_Lift")]
        public static extern int Write_Guest_Lift(int Port, int ReaderType, int SectorNo,
                                                  String HotelPwd, int CardNo,
                                                  int BeginAddr, int EndAddr, int MaxAddr,
                                                  StringBuilder BeginTime, StringBuilder EndTime, StringBuilder LiftData);
        
        [System.Runtime.InteropServices.DllImport("btLock57L.dll", EntryPoint = "Write_Guest_PowerSwitch")]
        public static extern int Write_Guest_PowerSwitch(int Port, int ReaderType, int SectorNo,
                                                         String PowerSwitchPwd,
                                                         int CardNo, int GuestSex,
                                                         StringBuilder DoorID, StringBuilder GuestName,
                                                         StringBuilder BeginTime, StringBuilder EndTime,
                                                         int PowerSwitchType);

        [System.Runtime.InteropServices.DllImport("btlock57L.dll", EntryPoint = "SerialNo_FromNow")]
        public static extern int SerialNo_FromNow();

        /// <summary>
        /// Maps a result code to a fixed message and shows it in a modal MessageBox. Nothing is
        /// returned or thrown, so each caller decides for itself whether to go on after it.
        /// </summary>
        public static void Error(int err)
        {
            String msg = "";
            switch (err)
            {
                case 1:
                    msg = "Błąd otwarcia połączenia z czytnikiem lub brak karty inteligentnej";
                    break;
                case 2:
                    msg = "Brak błędów odczytu";
                    break;
                case 3:
                    msg = "Błąd typu karty";
                    break;
                case 4:
                    msg = "Błąd odczytu";
                    break;
                case 5:
                    msg = "Nieprawidłowe hasło hotelu";
                    break;
                case 6:
                    msg = "Błąd zapisu";
                    break;
                case 255:
                    msg = "Błąd ogólny";
                    break;
                case 999:
                    msg = "The guest card is not for the current guest";
                    break;
                // Any code not listed here, including 0, ends up here and shows the raw number;
                // for example, 7 shows the message ending in "7".
                default:
                    msg = "Nieznay typ błedu: " + err.ToString();
                    break;
            }
            MessageBox.Show(msg);
        }

        // Public Door func
        public static StringBuilder PublicDoor(String str)
        {
            // Entries that fail to parse, such as the empty ones from "1;;3" or a trailing ';',
            // leave num at 0 and are dropped. A null str throws on Split.
            List<int> Doors = new List<int>();

            foreach (String s in str.Split(new char[] {';'}))
            {
                int num = 0;
                int.TryParse(s, out num);
                if (num != 0)
                    Doors.Add(num);
            }

            // Door n sets bit n-1, so "1;3;12" gives 1 | 4 | 2048 = 0x805. A repeated door sets
            // the same bit again and changes nothing.
            int decVal = 0;
            foreach (int num in Doors)
                decVal |= 1 << (num - 1);

            // The mask is written as uppercase hex padded to eight digits, so 0x805 becomes
            // "00000805" and an empty input gives "00000000".
            return new StringBuilder(Convert.ToString(decVal, 16).PadLeft(8, '0').ToUpper());
        }
    }
}
