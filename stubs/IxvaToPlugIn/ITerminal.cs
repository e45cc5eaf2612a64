// Stand-in for the hotel program's payment-terminal contract (the host program is not in this
// repository): only the members that the terminal drivers implement and their callers use.
namespace IxvaTo.PlugIn
{
	public interface ITerminal
	{
		bool Logs { get; }
		bool CheckConnection();
		void SetDefaultPort();
		void Disconnect();
		bool SendTransaction(TransactionType type, decimal amount, decimal cashback, decimal tip, string currency, bool canSkip);
		void ShowConfig();
	}
}
