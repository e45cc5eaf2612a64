/*
 * Declares the entry points of the native btlock57L.dll used to write and read guest cards, sound
 * the card reader and call SerialNo_FromNow, plus a beep-count constant for the alarm call. Each
 * card call names its target by port, reader and sector bytes together with a hotel password
 * string.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace VelteRex
{
    static class VelteRexSupport
    {
        /// <summary>
        /// No CharSet is given, so the string arguments are marshaled with the default ANSI
        /// charset; the int result is passed back unchanged to the caller.
        /// </summary>
        [DllImport("btlock57L.dll")]
        public static extern int Write_Guest_Card(byte port, byte reader,
                                                  byte sector, string hotelPassword,
                                                  long cardNum, long guestNum,
                                                  int guestIndex, string doorID,
                                                  string suitDoor, string pubDoor,
                                                  string startTime, string endTime);

        /// <summary>
        /// The StringBuilder arguments are buffers that the native code fills, so callers must give
        /// each enough capacity before the call.
        /// </summary>
        [DllImport("btlock57L.dll")]
        public static extern int Read_Guest_Card(byte port, byte reader,
                                                 byte sector, string hotelPassword,
                                                 out long cardNum, out long guestNum,
                                                 out int guestIndex, StringBuilder doorID,
                                                 StringBuilder suitDoor, StringBuilder pubDoor,
                                                 StringBuilder startTime, StringBuilder endTime);

        /// <summary>
        /// BeTechArg.Card_Readable is the count value meant for this call.
        /// </summary>
        [DllImport("btlock57L.dll")]
        public static extern int Reader_Alarm(byte port, byte reader, byte count);

        [DllImport("btlock57L.dll")]
        public static extern int SerialNo_FromNow();        

        /// <summary>
        /// Argument values for the library calls.
        /// </summary>
        public static class BeTechArg
        {
            /// <summary>
            /// Beeps the reader makes once a card is written and readable.
            /// </summary>
            public const byte Card_Readable = 2;
        }
    }
}
