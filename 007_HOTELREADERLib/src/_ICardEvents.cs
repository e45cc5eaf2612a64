/*
 * Defines the dispatch-only interface the card object calls back on; ReadProgress arrives as an
 * IDispatch call with DispId 1 and an int.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[Guid("C78D9513-D32A-4914-9F44-F8AE45467CB3")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface _ICardEvents
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ReadProgress(int progress);
	}
}
