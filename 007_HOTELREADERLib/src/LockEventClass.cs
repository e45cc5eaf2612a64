/*
 * Declares the creatable COM lock-event collection; its RemoveAll, Add, Count and indexer run in
 * the native component, and DispIds 3 and 4 match ILockEvent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("F2574E7A-425E-4073-98E4-8AC951D7972F")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class LockEventClass : ILockEvent, LockEvent
	{
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RemoveAll();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] PerEvent pEvent);

		public virtual extern int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		/// <summary>
		/// Count and the indexer are read-only, so entries get in only through Add.
		/// </summary>
		public virtual extern PerEvent this[int index] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
	}
}
