using IxvaTo.PlugIn;
using LANRANIX.requests;

namespace LANRANIX
{
	/// <summary>
	/// Common base of the serial and TCP controllers: the sale dialog works through it whatever the
	/// medium, and replies are passed on to formModel.
	/// </summary>
	public abstract class ILanranix
	{
		public SaleFormViewModel formModel;

		public abstract bool CheckConnection();
		public abstract void SetDefaultPort();
		public abstract void Disconnect();
		public abstract bool SendTransaction(TransactionType type, decimal amount, decimal cashback, decimal tip, string currency, bool canSkip);
		public abstract void SendMessage(MessageFrame message);
	}
}
