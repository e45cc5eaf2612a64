/*
 * Gives the delegate type for ReadProgress handlers, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ComVisible(false)]
	public delegate void _ICardEvents_ReadProgressEventHandler(int progress);
}
