/*
 * Declares the creatable COM card object, where every member is extern with InternalCall, so calls
 * run in the native object. The values that properties such as CardType, Room and ExpireDate set,
 * and that methods such as IssueCard and ReadCard act on, are kept there rather than in managed
 * fields. Progress is raised through the ReadProgress event, and lock events come back through the
 * read-only LockEvent property.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	/// <summary>
	/// The null-separated list names _ICardEvents as the outgoing event interface, which is what
	/// lets ReadProgress be subscribed from .NET; the double null ends the list.
	/// </summary>
	[ComSourceInterfaces("HOTELREADERLib._ICardEvents\0\0")]
	[Guid("7D91A639-3BA5-4CB9-9913-6CDDB2CFF27B")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class CardClass : ICard, Card, _ICardEvents_Event
	{
		/// <summary>
		/// DispIds on this class must stay equal to those on ICard, because late-bound callers
		/// dispatch by number, not by name.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void IssueCard();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReadCard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void CancelCard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void BeepSound();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReadEvent();

		/// <summary>
		/// update_code is passed by reference, so the native side can hand back a new string in it,
		/// replacing the one the caller passed.
		/// </summary>
		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GenUpdateCode([MarshalAs(UnmanagedType.BStr)] string snr, [MarshalAs(UnmanagedType.BStr)] ref string update_code, int expDays);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(32)]
		public virtual extern void GetServerList();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		public virtual extern void GetUserList();

		[DispId(37)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void UpdateCard();

		public virtual extern string AuthorizationCode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		/// <summary>
		/// A C# enum accepts any cast int, such as (CLockType)9, so nothing on the managed side
		/// keeps this within 0 to 6.
		/// </summary>
		public virtual extern CLockType LockType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern short LockSubType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern bool ToCollector { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern CCardType CardType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		/// <summary>
		/// Building, Floor, Room, SubRoom and Cleaning each hold 0 to 255; an unchecked cast wraps,
		/// so (byte)300 becomes 44.
		/// </summary>
		public virtual extern byte Building { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern byte Floor { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern byte Room { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern byte SubRoom { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern byte Cleaning { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern DateTime StartDate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern DateTime ExpireDate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

		public virtual extern DateTime CardKey { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// Read-only; it returns the LockEvent object that LockEventClass implements together with
		/// ILockEvent.
		/// </summary>
		public virtual extern LockEvent LockEvent { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		/// <summary>
		/// Handlers receive the int from _ICardEvents.ReadProgress, DispId 1, which
		/// _ICardEvents_SinkHelper forwards to its stored delegate.
		/// </summary>
		public virtual extern event _ICardEvents_ReadProgressEventHandler ReadProgress;
	}
}
