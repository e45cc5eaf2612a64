using System;

namespace HOTELREADERLib
{
	/// <summary>
	/// One lock event read from a card: when the door was opened and by which card type
	/// (CCardType's numbers).
	/// </summary>
	public interface PerEvent
	{
		DateTime UnlockTime { get; }
		int CardType { get; }
	}
}
