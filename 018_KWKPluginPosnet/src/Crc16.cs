/*
 * Enums supply CRC-16 polynomial constants and starting register values for checksum code.
 */
namespace KWKPluginPosnet
{
    public enum Crc16Mode : ushort
    {
        Standard = 0xA001,
        CcittKermit = 0x8408
    }

    public enum InitialCrcValue
    {
        /// <summary>
        /// Implicitly 0, the same value as test.
        /// </summary>
        Zeros,
        NonZero1 = 0xffff,
        NonZero2 = 0x1D0F,
        test = 0
    }
}
