/*
 * Declares LibPC.dll's native entry points as static externs on the partial SyveRelSupport class,
 * and the controller calls them through thin wrappers. Each returns an Int32 status code that the
 * caller has to check. The DLL is loaded on the first call into any of them, so a missing DLL
 * shows up as DllNotFoundException at that call rather than at startup. Most take a COMDATA by
 * value that names the serial port, while some take a system-ID byte array instead.
 */
using System;
using System.Runtime.InteropServices;

namespace SyveRel
{
    /// <summary>
    /// Helper class to manage DLL imports
    /// </summary>
    static partial class SyveRelSupport
    {


        /// <summary>
        /// With no EntryPoint given, each declaration binds to the export of the same name and uses
        /// default marshalling. Byte arrays go as pointers to their first element, and ref
        /// parameters go as pointers the DLL can write through.
        /// </summary>
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_CheckPsw(COMDATA shopkan, Byte sMode, byte[] ucPswBuffa);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_SetPassword(COMDATA shopkan, Byte sMode, byte[] ucPswBuffa);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_GetHardVer111(COMDATA shopkan, ref byte DeviceType, ref byte DeviceVer);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_SetSystemID(COMDATA shopkan, byte[] sdsystemID);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_InitKey(COMDATA shopkan, short hotelID, byte areaID);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteAddrCard(COMDATA shopkan, byte hotelID, byte areaID, byte floorID, byte roomID, byte cardType);

        /// <summary>
        /// Binds to the same u_WriteAddrCard export as the overload above but passes no cardType
        /// argument; C# picks between the two by argument count.
        /// </summary>
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteAddrCard(COMDATA shopkan, byte hotelID, byte areaID, byte floorID, byte roomID);

        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteTimeCard(COMDATA shopkan, byte cardType, byte[] time);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteDataCard(COMDATA shopkan, Byte carType);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteGuestCard_More(COMDATA shopkan, byte flags, byte ucHotelID, byte ucAreaID, byte ucFloorID, byte ucRoomID, byte ucCardID, byte ucResvNoL, byte[] sdTime, ref MOREDOOR doors);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_Write_SemiGateCard(COMDATA shopkan, byte hotelID, byte areaID, Byte ucCardID);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteGateCard_More(COMDATA shopkan, byte hotelID, byte areaID, byte ucCardID, byte ucCardOffOn, byte ucSDate, byte ucEDate, byte ucSTime, byte ucETime, byte ucFlrCont, ref MOREDOOR doors);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteCancelGateCard_More(COMDATA shopkan, byte hotelID, byte areaID, byte ucCardID, byte ucSDate, byte ucEDate, byte ucSTime, byte ucETime, byte ucFlrCont, ref MOREDOOR doors);
        /// <summary>
        /// Reads a card into caller-owned variables. Every field comes back through a ref pointer,
        /// in the same order as CardStruct's fields, and doors is filled in place.
        /// </summary>
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_ReadCard_More(COMDATA shopkan, ref byte cardType, ref byte hotelID, ref byte areaID, ref byte floorID, ref byte roomID, ref byte cardID, ref byte offOn, ref byte sDate, ref byte eDate, ref byte sTime, ref byte eTime, ref byte floorCot, ref MOREDOOR doors);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteFlrCard_E555(COMDATA shopkan, byte building, byte cardID, byte floorFrom, byte floorTo, byte[] dateFrom, byte[] dateTo, byte[] timeFrom, byte[] timeTo, byte flag, byte roomFrom, byte roomTo);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteEmgCard_E555(COMDATA shopkan, byte building, byte cardID);

        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteFlrBlkCard_E555(COMDATA shopkan, byte floor, byte flag);




        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteEmgBlkCard_E555(COMDATA shopkan, byte floor, byte flag);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_AutoEmgBlkCard(COMDATA shopkan, byte floorID);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_WriteSemiGateCard(COMDATA shopkan, Byte cardType, byte[] sdsysID, byte ucCardID);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_InitIdKey(COMDATA shopkan, byte[] string_old);

        /// <summary>
        /// Unlike the port-based calls, this one takes the system ID as a byte array and no
        /// COMDATA, along with building, floor, room, the time array and keyType.
        /// </summary>
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_E555_New_WriteGuestCard_v108_2(byte[] sdsysID, byte bldgNo, byte fldNo, byte roomNo, byte[] time, ref MOREDOOR doors, byte keyType);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_E555_ReadCardID_Old(COMDATA scomData, byte[] string_ID);
        [DllImport("LibPC.dll")]
        public extern static System.Int32 u_E555_ReadIdKey(COMDATA scomData, byte[] string_Id);

    }
}
