/*
 * Builds the text frames sent to the card device and parses door lists. Each frame starts with
 * byte 0x02 and carries a command code, a four-digit length and fields ended by 0x1C. It closes
 * with 0x03 and one check character from CalculateLRC, which XORs every earlier byte and keeps the
 * result in the shared LRC field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace NorveTo
{
    class Support
    {
        /// <summary>
        /// Overwritten by every CalculateLRC call, so it holds only the check value of the most
        /// recent frame.
        /// </summary>
        public static byte LRC = 0;

        public static List<int> PublicDoor(string str)
        {
            List<int> ints = new List<int>();

            string[] strs = str.Split(';');

            foreach (var item in strs)
            {
                int i = 0;
                // An entry that fails to parse and an entry of "0" both leave i at 0 and are
                // dropped, so "3;x;0;7" gives [3, 7] and an empty string gives an empty list.
                int.TryParse(item, out i);
                if (i != 0)
                    ints.Add(i);
            }

            return ints;
        }
        public static string GetGuestCardString(string[] rooms, DateTime dtS, DateTime dtE, bool isNew)
        {
            string command = "";
            string fields = "";
            char start = (char)0x02;
            char end = (char)0x03;
            char fs = (char)0x1C;
            char special = (char)0x22;
            int length = 0;


            // Add command code after 1 for guest
            command += start + "1";

            //Append all rooms
            foreach (string room in rooms)
                fields += special + room + fs;

            //Append checkout time
            fields += "$" + GetDateString(dtE) + fs;

            //Append update(1) flag
            if (isNew)
            {
                // isNew writes 0 in this field; any other call writes 1.
                fields += "%";
                fields += "0";
                fields += fs;
            }
            else
            {
                fields += "%";
                fields += "1";
                fields += fs;
            }
            fields += end;

            //Count length from after length to end of field
            length = 6 + fields.Length + 1;

            command += length.ToString("D4") + fields;

            command += CalculateLRC(command);
            return command;
        }
        private static string GetDateString(DateTime dt)
        {
            // The '/' and ' ' are joined as characters rather than put in a format string, so no
            // culture date separator replaces them; the result is always 16 characters.
            return dt.ToString("yyyy") + '/' + dt.ToString("MM") + '/' + dt.ToString("dd") + ' ' + dt.ToString("HH:mm");
        }
        public static string GetReadCardString()
        {
            string command = "";
            string fields = "";
            char start = (char)0x02;
            char end = (char)0x03;
            char fs = (char)0x1C;
            char at = (char)0x40;
            char special = (char)0x22;
            char special1 = (char)0x24;
            int length = 0;

            // Add command code after 2 for read card
            command += start + "2" + at + fs + special + fs + special1 + fs;

            fields += end;

            // Total frame is 8 prefix chars + 4 digits + 0x03 + LRC = 14, giving "0014"; here the
            // digits follow the prefix fields instead of the command code.
            length = 12 + fields.Length + 1;

            command += length.ToString("D4") + fields;

            command += CalculateLRC(command);
            return command;
        }
        /// <summary>
        /// XOR of all ASCII bytes. Characters above 127 become '?' before the XOR. The result is
        /// one char with the LRC's value, which SendMessage sends as that byte.
        /// </summary>
        public static string CalculateLRC(string toEncode)
        {
            byte[] bytes = ASCIIEncoding.ASCII.GetBytes(toEncode);
            // LRC is static, so without this reset the previous frame's value would be folded into
            // this one.
            LRC = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                LRC ^= bytes[i];
            }
            return ((char)LRC).ToString();
        }

    }
}
