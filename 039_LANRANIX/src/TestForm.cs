/*
 * Builds a small window whose buttons each act on a terminal controller made afresh on every
 * click: a TCPControler when Settings.GetMedium returns "TCP", otherwise a USBControler. The
 * connection check sets the default port, checks the connection, waits for
 * USBControler.Terminal_id to fill in, disconnects and shows the id. Send passes the chosen
 * transaction type and the typed amount to SendTransaction and shows whether it was accepted.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using IxvaTo.PlugIn;

namespace LANRANIX
{
	/// <summary>
	/// Stand-alone test window: settings, a connection check and a card transaction through the
	/// controller of the medium chosen in the settings.
	/// </summary>
	public class TestForm : Form
	{
		private ComboBox type = new ComboBox ();
		private TextBox amount = new TextBox ();
		private Label status = new Label ();

		public TestForm()
		{
			Text = "LANRANIX";
			ClientSize = new Size (330, 170);
			StartPosition = FormStartPosition.CenterScreen;
			AddButton ("Settings", 10, 10, (s, e) => Terminal ().ShowConfig ());
			AddButton ("Check connection", 170, 10, CheckClick);
			type.DropDownStyle = ComboBoxStyle.DropDownList;
			// The items appear in this order, so index 0 below preselects Sale.
			type.Items.AddRange (new object[]{ TransactionType.Sale, TransactionType.Reversal, TransactionType.CutOff,
				TransactionType.Preauthorization, TransactionType.CheckBalance });
			type.SelectedIndex = 0;
			type.SetBounds (10, 55, 150, 22);
			amount.Text = "0.00";
			amount.SetBounds (170, 55, 150, 22);
			AddButton ("Send", 170, 85, SendClick);
			status.SetBounds (10, 125, 310, 40);
			Controls.AddRange (new Control[]{ type, amount, status });
		}

		private void AddButton(string text, int x, int y, EventHandler click)
		{
			Button button = new Button ();
			button.Text = text;
			button.SetBounds (x, y, 150, 28);
			button.Click += click;
			Controls.Add (button);
		}

		/// <summary>
		/// No controller is kept between clicks, so the medium is read from Settings at the moment
		/// of each click.
		/// </summary>
		private ITerminal Terminal()
		{
			if (Settings.GetMedium () == "TCP")
				return new TCPControler ();
			return new USBControler ();
		}

		private void CheckClick(object sender, EventArgs e)
		{
			ITerminal terminal = Terminal ();
			terminal.SetDefaultPort ();
			bool connected = terminal.CheckConnection ();
			// Polls every 100 ms at most 50 times, about 5 seconds, and stops as soon as the id is
			// non-empty.
			for (int i = 0; i < 50 && USBControler.Terminal_id == ""; i++)
				Thread.Sleep (100);
			terminal.Disconnect ();
			// Both the check result and a non-empty id are needed for the id to be shown.
			status.Text = connected && USBControler.Terminal_id != "" ? "Terminal id: " + USBControler.Terminal_id : "No answer from the terminal";
		}

		private void SendClick(object sender, EventArgs e)
		{
			// decimal.Parse throws when the box holds no number, an empty box included; the
			// remaining arguments are passed as they stand.
			bool ok = Terminal ().SendTransaction ((TransactionType)type.SelectedItem, decimal.Parse (amount.Text), 0, 0, "PLN", true);
			status.Text = type.SelectedItem + " " + amount.Text + ": " + (ok ? "accepted" : "not accepted");
		}
	}
}
