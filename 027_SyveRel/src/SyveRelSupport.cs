/*
 * Native entry points in HTESReader.DLL for a card reader and its cards, plus a helper that
 * classifies their integer results. Every call without New in its name, except u_ComSet, takes a
 * COMDATA value. Every New call except u_E555_New_ReadRecord takes the system ID as a byte array.
 * Byte arrays are passed as pointers to their first element. ref parameters give native code an
 * address it can write through, and callers judge the returned int themselves or through IsError.
 */
using System;
using System.Runtime.InteropServices;

namespace SyveRel
{
    internal static partial class SyveRelSupport
    {

        #region DllImports

        /// <summary>
        /// No CallingConvention is set, so the default Winapi convention applies, which is StdCall
        /// on Windows.
        /// </summary>
        [DllImport("HTESReader.DLL")]
        public static extern int u_ComSet(int sComport, long lBaudRate);

        [DllImport("HTESReader.DLL")]
        public static extern int u_ComClose(COMDATA ComDat);

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_Read24(COMDATA ComDat);

        /// <summary>
        /// ref byte hands native code the address of a single byte, so a caller can pass the first
        /// element of a byte buffer.
        /// </summary>
        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_Write24(COMDATA ComDat, ref byte btData);

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_Write4(COMDATA ComDat, byte btZone, ref byte btData);

        [DllImport("HTESReader.DLL")]
        public static extern int u_E4550_Read8(COMDATA ComDat, int iOffset, ref byte btData);

        /// <summary>
        /// btPsw is pinned for the call and arrives as a pointer, so native code sees no length
        /// beyond what it assumes.
        /// </summary>
        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_CheckPsw(COMDATA ComDat, byte btMode, byte[] btPsw);

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_SetPsw(COMDATA ComDat, byte btMode, byte[] btPsw);

        [DllImport("HTESReader.DLL")]
        public static extern int u_ID_ReadCardNo(COMDATA ComDat);

        [DllImport("HTESReader.DLL")]
        public static extern int u_CheckReader(COMDATA ComDat);

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_WriteGuestCard(COMDATA ComDat, byte ucAreaID, byte ucFloorID, byte ucRoomID, SYSTEMTIME lpCheckOut, byte ucBlock, byte ucCopyCard);

        /// <summary>
        /// SizeConst = 3 declares the system ID as three elements. MOREDOOR goes by reference, so
        /// native code reads the caller's struct in place.
        /// </summary>
        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteGuestCard([MarshalAs(UnmanagedType.LPArray, SizeConst = 3)]
            byte[] ucSysID,	//系统ID
            byte ucBuildingID,		//楼号
            byte ucFloorID,			//楼层
            byte ucRoomID,			//房间号	
            byte[] ucCheckOutTime,	//客人离开时间
            ref MOREDOOR OtherDoor,
            byte ucKeyType			//钥匙类型
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteInitCard(
            byte[] ucSysID);

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteClkCard(
            byte[] ucSysID,	//系统ID
            byte[] ucTime
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteAddrCard(
            byte[] ucSysID,	//系统ID
            byte ucBuildingID,	//楼号
            byte ucFloorID,	//层号
            byte ucRoomID		//房号
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteFlrCard(
            byte[] ucSysID,	//系统ID
            byte ucBuildingID,	//楼号
            byte ucCardID,	//卡编号
            byte ucFlrFrom,	//合法楼层起
            byte ucFlrTo,		//合法楼层止
            byte[] ucDateFrom,	//起始日期
            byte[] ucDateTo,	//结束日期
            byte[] ucTimeFrom,	//合法时间起
            byte[] ucTimeTo,	//合法时间止
            byte ucFlag,
            byte ucRoomFrom,	//合法房号起
            byte ucRoomTo 		//合法房号至
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteEmgCard(
            byte[] ucSysID, //系统ID
            byte ucCardID
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteDataCard(
            byte[] ucSysID //系统ID
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteBlkCard(
            byte[] ucSysID, //系统ID
            byte ucBuildingID,	//楼号
            byte ucCardID,	//卡编号
            byte ucFlag,
            byte ucFlrFrom,	//楼层从
            byte ucFlrTo		//楼层至
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteStopCard(
            byte[] ucSysID, //系统ID
            byte ucBuildingID,	//楼号
            byte ucCardID,	//卡编号
            byte ucFlrFrom,	//楼层从
            byte ucFlrTo		//楼层至
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteEmgBlkCard(
            byte[] ucSysID, //系统ID
            byte ucEmgCardID,
            byte ucFlag
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteFlrBlkCard(
            byte[] ucSysID, //系统ID
            byte ucFlrCardID,
            byte ucFlag
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteGateCard(
			byte[] ucSysID, //系统ID
            byte ucCardID
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteSemiGateCard(
			byte[] ucSysID, //系统ID
            byte ucCardID
            );

        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_WriteCancelGateCard(
			byte[] ucSysID, //系统ID
            byte ucCardID
            );

        /// <summary>
        /// CardDataInfo goes by reference, so the native call can fill the caller's struct
        /// directly.
        /// </summary>
        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_ReadCard(
			byte[] ucSysID, //系统ID
            ref CardDataInfo ucCardInfo
            );

        /// <summary>
        /// The only New call without a system ID. It takes an index byte and writes through the
        /// address of ucRecord.
        /// </summary>
        [DllImport("HTESReader.DLL")]
        public static extern int u_E555_New_ReadRecord(
            byte sIndex,
            ref byte ucRecord
            );

        #endregion

        #region Support

        /// <summary>
        /// Returns true when res equals any ErrorCodes member, or equals 87. For example, 1004
        /// gives true, 87 gives true, and 0 and 1002 give false.
        /// </summary>
        internal static bool IsError(int res)
        {
            bool isers = false;
            // GetValues returns boxed enum members. Unboxing each one to int is valid because int
            // is the enum's underlying type.
            Array values = Enum.GetValues(typeof(SyveRelSupport.ErrorCodes));

            for (int i = 0; i < values.Length; i++)
            {
                if ((int)values.GetValue(i) == res)
                {
                    isers = true;
                    break;
                }
            }
            // 87 counts as an error alongside the enum members even though the enum does not name
            // it.
            return (isers || res == 87);

        }

        #endregion

        #region Enums

        /// <summary>
        /// Only these four codes are named. 1002 is absent, so IsError treats a result of 1002 as
        /// success.
        /// </summary>
        public enum ErrorCodes : int
        {
            HTICHSmdbFileIsNotFound = 1001,
            FailOpenPort = 1003,
            FailVerifyPassword = 1004,
            FailWriteData = 1005,
        }

        #endregion
    }

}
