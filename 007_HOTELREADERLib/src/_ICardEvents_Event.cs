using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	/// <summary>
	/// The card's events as .NET events.
	/// </summary>
	[ComVisible(false)]
	public interface _ICardEvents_Event
	{
		event _ICardEvents_ReadProgressEventHandler ReadProgress;
	}
}
