/*
 * COM interface whose new expression creates ClientsClass, the class named in CoClass.
 */
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ComImport]
	[Guid("327FC145-1216-415A-ADC7-F2B74B87C318")]
	[CoClass(typeof(ClientsClass))]
	public interface Clients : IClients
	{
	}
}
