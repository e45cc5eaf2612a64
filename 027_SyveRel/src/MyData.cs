/*
 * Plain value structs and enums that carry card, port and door data between the application and
 * the lock library's native calls; they hold no logic. COMDATA is built fresh for each call with
 * only sComport set, and MOREDOOR is handed to native writes by reference.
 */
namespace SyveRel
{
    public struct COMDATA
    {
        public int sComport;
        public int sDevID;
        public byte ucReturn;

    }

    public struct CardDataInfo
    {
        public string HotelID;
        public byte AreaID;
        public byte FloorID;
        public byte RoomID;
        public byte RecordSum;
    }

    public struct CardDataRecord
    {
        public byte CardType;
        public byte CardID;
        public byte RDate;
    }

    public struct CardStruct
    {
        public byte CardType;
        public byte HotelID;
        public byte AreaID;
        public byte FloorID;
        public byte RoomID;
        public byte CardID;
        public byte OffOn;
        public byte SDate;
        public byte EDate;
        public byte STiem;
        public byte ETime;
        public byte FloorCot;

    }

    /// <summary>
    /// Four floor/room pairs for extra doors; the native calls take it by ref, so they can read it
    /// and fill it in place.
    /// </summary>
    public struct MOREDOOR
    {
        public byte ucFloorID1;
        public byte ucRoomID1;
        public byte ucFloorID2;
        public byte ucRoomID2;
        public byte ucFloorID3;
        public byte ucRoomID3;
        public byte ucFloorID4;
        public byte ucRoomID4;
    }

    public struct SYSTEMTIME
    {
        public int wYear;
        public int wMonth;
        public int wDayOfWeek;
        public int wDay;
        public int wHour;
        public int wMinute;
        public int wSecond;
        public int wMilliseconds;
    }

    public enum BlockTypeCard : int
    {
        Emegrance = 0,
        Floor
    }

    /// <summary>
    /// Numbered from zero in declaration order: SemiGate 0, Gate 1, CancelGate 2, EmergancyCard 3.
    /// </summary>
    public enum CardType : int
    {
        SemiGate = 0,
        Gate,
        CancelGate,
        EmergancyCard
    }
}
