/*
 * Defines the dual interface ClientsClass implements; Add passes a Client as a COM interface
 * pointer, and slot order and DispIds 1 and 4 must stay matched.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[Guid("327FC145-1216-415A-ADC7-F2B74B87C318")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IClients
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveAll();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void Add([MarshalAs(UnmanagedType.Interface)] Client pClient);
	}
}
