/*
 * Declares the creatable COM server collection, whose RemoveAll and Add run in the native
 * component; RemoveAll's DispId 2 must match IServers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("16967262-AA7D-4CB6-877D-54537BF38CAD")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class ServersClass : IServers, Servers
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RemoveAll();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] Server pServer);
	}
}
