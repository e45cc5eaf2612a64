/*
 * Defines the dual card interface that CardClass implements, so callers can bind through the
 * vtable or through IDispatch by DispId. Member order here must stay in step with the native
 * component, because a dual interface's vtable slots follow declaration order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("DD12983A-0C1C-474E-9CDA-17A805DCA76D")]
	[ComImport]
	public interface ICard
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void IssueCard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void ReadCard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void CancelCard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void BeepSound();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ReadEvent();

		/// <summary>
		/// update_code is both input and output: callers pass a string variable and read the result
		/// from it after the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		void GenUpdateCode([MarshalAs(UnmanagedType.BStr)] string snr, [MarshalAs(UnmanagedType.BStr)] ref string update_code, int expDays);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(32)]
		void GetServerList();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		void GetUserList();

		[DispId(37)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UpdateCard();

		/// <summary>
		/// Each property's get and set take vtable slots in turn, so reordering these shifts every
		/// later slot.
		/// </summary>
		string AuthorizationCode { get; set; }
		CLockType LockType { get; set; }
		short LockSubType { get; set; }
		bool ToCollector { get; set; }
		CCardType CardType { get; set; }
		byte Building { get; set; }
		byte Floor { get; set; }
		byte Room { get; set; }
		byte SubRoom { get; set; }
		byte Cleaning { get; set; }
		DateTime StartDate { get; set; }
		DateTime ExpireDate { get; set; }
		/// <summary>
		/// The guest's key; a card opens only the doors whose key it holds.
		/// </summary>
		DateTime CardKey { get; set; }
		LockEvent LockEvent { get; }
	}
}
