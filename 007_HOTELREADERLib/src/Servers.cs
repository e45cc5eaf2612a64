/*
 * COM interface whose new expression creates ServersClass, the class named in CoClass.
 */
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ComImport]
	[Guid("0DFE71B6-6020-4833-A842-F00C52584D69")]
	[CoClass(typeof(ServersClass))]
	public interface Servers : IServers
	{
	}
}
