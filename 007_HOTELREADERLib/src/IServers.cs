/*
 * Defines the dual interface ServersClass implements; Add passes a Server as a COM interface
 * pointer, and RemoveAll here uses DispId 2 where the client collection uses 1.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[Guid("0DFE71B6-6020-4833-A842-F00C52584D69")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IServers
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void RemoveAll();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void Add([MarshalAs(UnmanagedType.Interface)] Server pServer);
	}
}
