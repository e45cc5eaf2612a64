// Stand-in for the hotel program's kinds of card transaction (the host program is not in this
// repository): the values the terminal drivers map to terminal codes.
namespace IxvaTo.PlugIn
{
	public enum TransactionType
	{
		Sale,
		Reversal,
		Preauthorization,
		Replanish,
		Redeem,
		SomeOperation,
		CutOff,
		CheckBalance,
		GetUID
	}
}
