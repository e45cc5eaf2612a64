/*
 * Builds a three-byte system key from a password string by taking the first three bytes of its
 * UTF-8 encoding. It keeps them both as separate fields and as an array.
 */
using System;
using System.Text;

namespace SyveRel
{
    public struct SystemType
    {
        public byte FirstByte;
        public byte SecondByte;
        public byte ThirdByte;

        /// <summary>
        /// An array is a reference, so copies of this struct share the same KeyBytes.
        /// </summary>
        public byte[] KeyBytes;


        public SystemType(String pass)
        {
            KeyBytes = new byte[3];
            // A string that encodes to fewer than three bytes throws IndexOutOfRangeException.
            // Extra bytes are dropped, so "ABCD" gives 65, 66, 67.
            byte[] b = Encoding.UTF8.GetBytes(pass);
            FirstByte = b[0];
            SecondByte = b[1];
            ThirdByte = b[2];

            KeyBytes[0] = FirstByte;
            KeyBytes[1] = SecondByte;
            KeyBytes[2] = ThirdByte;
        }
    }

}
