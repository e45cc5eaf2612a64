/*
 * Defines the dual interface for the lock-event collection that LockEventClass implements: Add
 * passes a PerEvent as an interface pointer, and Count and the indexer read entries back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[Guid("6090AD0A-3B87-4FCE-B3F0-04C8EF23A512")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface ILockEvent
	{
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveAll();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void Add([MarshalAs(UnmanagedType.Interface)] PerEvent pEvent);

		int Count { get; }

		/// <summary>
		/// Events are numbered from 1 to Count.
		/// </summary>
		PerEvent this[int index] { get; }
	}
}
