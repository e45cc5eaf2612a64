/*
 * COM interface whose new expression creates LockEventClass, the class named in CoClass.
 */
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ComImport]
	[Guid("6090AD0A-3B87-4FCE-B3F0-04C8EF23A512")]
	[CoClass(typeof(LockEventClass))]
	public interface LockEvent : ILockEvent
	{
	}
}
