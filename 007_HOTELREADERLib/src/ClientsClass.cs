/*
 * Declares the creatable COM collection of Client objects, whose RemoveAll and Add run in the
 * native component; their DispIds 1 and 4 must match IClients.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("CBC86F75-0438-4437-88F7-BB02EECBE7CA")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class ClientsClass : IClients, Clients
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RemoveAll();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] Client pClient);
	}
}
