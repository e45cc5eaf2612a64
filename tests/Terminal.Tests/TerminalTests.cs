/*
 * Tests for the payment terminal driver, in two classes. TerminalJobsTests drives TCPControler and
 * SaleForm over a real loopback socket against a PinPadServer whose port and options reach the
 * driver only through the saved Settings file. Most of these tests follow one sequence: build a
 * controller, call SetDefaultPort, call CheckConnection, poll until the hello reply sets the
 * static USBControler.Terminal_id, then Disconnect. ProtocolTests checks message framing and reply
 * parsing without a socket. Parallel runs are turned off because the tests share the current
 * directory, Console.Out and the static terminal id.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IxvaTo.PlugIn;
using LANRANIX;
using LANRANIX.requests;
using LANRANIX.responses;
using PinPad;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Terminal.Tests
{
	/// <summary>
	/// The driver's jobs as its test program runs them, against the PIN pad stand-in; the settings
	/// file lives in a fresh working directory for each test.
	/// </summary>
	public class TerminalJobsTests : IDisposable
	{
		/// <summary>
		/// The pad holds 100 in funds, so a 12.50 sale leaves 87.50 and a 150 sale is refused.
		/// </summary>
		private readonly PinPadServer pad = new PinPadServer ("T0000042", 100m){ Delay = 50 };
		/// <summary>
		/// Kept so that Dispose can restore the process-wide directory that the constructor
		/// changes.
		/// </summary>
		private readonly string oldDirectory = Environment.CurrentDirectory;

		public TerminalJobsTests()
		{
			// Each test gets its own empty temporary directory, so the settings file and
			// logTerminal.txt from one test are never read by the next.
			Environment.CurrentDirectory = Directory.CreateDirectory (Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ())).FullName;
			// Port 0 lets the pad take a free port, and Start returns it; saving it here is how
			// TCPControler, which reads Settings, finds the pad.
			new Settings{ Medium = "TCP", IPAddress = "127.0.0.1", TCPPort = pad.Start (0), Logs = true }.Save ();
		}

		public void Dispose()
		{
			// The pad is stopped before the directory is restored, once per test.
			pad.Stop ();
			Environment.CurrentDirectory = oldDirectory;
		}

		/// <summary>Waits up to 5 s for the terminal's answer to the hello to set its id.</summary>
		private static void WaitForTerminalId ()
		{
			// At most 50 polls of 100 ms. It returns early as soon as any non-empty id is set, and
			// it does not fail on timeout; the caller's assertions decide.
			for (int i = 0; i < 50 && USBControler.Terminal_id == ""; i++)
				Thread.Sleep (100);
		}

		private static DialogResult Run(SaleForm form)
		{
			// ShowDialog blocks until the form closes, and the result is returned before the using
			// block disposes the form.
			using (form)
				return form.ShowDialog ();
		}

		[Fact]
		public void ConfiguredAddressIsSavedAndReadBack()
		{
			// This overwrites the settings that the constructor saved, so Read must return the new
			// address and port, not the pad's.
			new Settings{ Medium = "TCP", IPAddress = "127.0.0.2", TCPPort = 9123, Logs = true }.Save ();
			Settings read = new Settings ();
			read.Read ();
			// GetMedium is static, so it reads the saved file itself rather than the instance
			// filled on the line above.
			Assert.Equal ("TCP", Settings.GetMedium ());
			Assert.Equal (new object[]{ "127.0.0.2", 9123, true }, new object[]{ read.IPAddress, read.TCPPort, read.Logs });
		}

		[Fact]
		public void CheckConnectionGetsTheTerminalId()
		{
			TCPControler terminal = new TCPControler ();
			terminal.SetDefaultPort ();
			Assert.True (terminal.CheckConnection ());
			WaitForTerminalId ();
			terminal.Disconnect ();
			Assert.Equal ("T0000042", USBControler.Terminal_id);
			// The log gets the pad's raw hello reply, with its leading STX, after a "<<< " marker.
			Assert.Contains ("<<< \u0002|2840000|0|||T0000042|", File.ReadAllText ("logTerminal.txt"));
		}

		[Fact]
		public void CheckConnectionReconnectsAfterAFailedFirstConnect()
		{
			// The port is read before the pad stops, so the pad can later be restarted on the same
			// port the driver will use.
			Settings settings = new Settings ();
			settings.Read ();
			pad.Stop ();
			TCPControler terminal = new TCPControler ();
			terminal.SetDefaultPort ();
			// The pad is down while the controller is built and its port is set, and comes back
			// only before CheckConnection.
			pad.Start (settings.TCPPort);
			Assert.True (terminal.CheckConnection ());
			WaitForTerminalId ();
			terminal.Disconnect ();
			Assert.Equal ("T0000042", USBControler.Terminal_id);
		}

		[Fact]
		public void ReplySplitAcrossTwoSegmentsIsReadWhole()
		{
			// A terminal that sends its answer to the hello in two parts, 300 ms apart.
			System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener (System.Net.IPAddress.Loopback, 0);
			// The listener takes a free port, and the settings then point the driver at it instead
			// of at the pad.
			listener.Start ();
			new Settings{ Medium = "TCP", IPAddress = "127.0.0.1", TCPPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port, Logs = true }.Save ();
			new Thread (() => {
				using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient ()) {
					System.Net.Sockets.NetworkStream stream = client.GetStream ();
					// The driver's hello is read and not checked.
					stream.Read (new byte[256], 0, 256);
					byte[] reply = System.Text.Encoding.ASCII.GetBytes ("\u0002|2840000|0|||T0000077|\u0003?");
					// The first 20 bytes end partway through the frame, and the rest follows 300
					// ms later.
					stream.Write (reply, 0, 20);
					Thread.Sleep (300);
					stream.Write (reply, 20, reply.Length - 20);
					// The connection stays open for a second so the driver can read the second
					// part before the socket closes.
					Thread.Sleep (1000);
				}
			}){ IsBackground = true }.Start ();
			TCPControler terminal = new TCPControler ();
			terminal.SetDefaultPort ();
			terminal.CheckConnection ();
			WaitForTerminalId ();
			terminal.Disconnect ();
			listener.Stop ();
			// The id is correct only if the driver joined both segments into one reply.
			Assert.Equal ("T0000077", USBControler.Terminal_id);
		}

		[Fact]
		public void MessageOf128BytesOrMoreReachesTheTerminalWhole()
		{
			TextWriter console = Console.Out;
			StringWriter padLog = new StringWriter ();
			// The pad logs each message it gets as "ECR >>> " plus the message, and this test
			// checks that log in the captured console output.
			Console.SetOut (padLog);
			try {
				TCPControler terminal = new TCPControler ();
				terminal.SetDefaultPort ();
				terminal.CheckConnection ();
				WaitForTerminalId ();
				// Clearing the id makes the next wait end on the reply to this long hello, not on
				// the earlier one.
				USBControler.Terminal_id = "";
				EcrHello hello = new EcrHello ();
				// A 130-character field pushes the frame past 128 bytes.
				hello.parameters.Add (new string ('x', 130));
				terminal.SendMessage (hello);
				WaitForTerminalId ();
				terminal.Disconnect ();
				Assert.Contains ("ECR >>> " + hello.GetMessage (false) + Environment.NewLine, padLog.ToString ());
			} finally {
				// Runs even if an assertion fails, so later tests write to the real console.
				Console.SetOut (console);
			}
		}

		[Fact]
		public void SaleIsAcceptedAndCharged()
		{
			// 100 minus 12.50 gives the 87.50 checked on the next line.
			Assert.True (new TCPControler ().SendTransaction (TransactionType.Sale, 12.50m, 0, 0, "PLN", true));
			Assert.Equal (87.50m, pad.Funds);
		}

		[Fact]
		public void ReversalNeedsTheOriginalSale()
		{
			// No sale exists yet, so the pad rejects the reversal. After a matching 5 PLN sale,
			// the same reversal succeeds.
			SaleForm orphan = new SaleForm (TransactionType.Reversal, 5m, 0, 0, "PLN", true);
			Assert.Equal (DialogResult.Cancel, Run (orphan));
			Assert.Equal ("Original transaction not found", orphan.error);

			Assert.Equal (DialogResult.OK, Run (new SaleForm (TransactionType.Sale, 5m, 0, 0, "PLN", true)));
			Assert.Equal (DialogResult.OK, Run (new SaleForm (TransactionType.Reversal, 5m, 0, 0, "PLN", true)));
		}

		[Fact]
		public void CutOffIsAccepted()
		{
			Assert.True (new TCPControler ().SendTransaction (TransactionType.CutOff, 0, 0, 0, "PLN", true));
		}

		[Fact]
		public void DeclinedSaleIsReportedAsRefusal()
		{
			SaleForm sale = new SaleForm (TransactionType.Sale, 150m, 0, 0, "PLN", true);
			Assert.Equal (DialogResult.Cancel, Run (sale));
			Assert.Equal ("Refusal", sale.error);
		}

		[Fact]
		public void TerminalErrorIsShownToTheCashier()
		{
			TCPControler terminal = new TCPControler ();
			string shown = null;
			// The handler keeps Comments as it is when the model first raises UpdateForm, and the
			// loop below waits up to 5 s for that.
			terminal.formModel.UpdateForm += () => shown = terminal.formModel.Comments;
			terminal.SetDefaultPort ();
			terminal.CheckConnection ();
			terminal.SendMessage (new EcrStart (TransactionType.CheckBalance, 1m, 0, 0, 0, 0, "PLN"));
			for (int i = 0; i < 50 && shown == null; i++)
				Thread.Sleep (100);
			terminal.Disconnect ();
			Assert.Equal ("Błąd komunikacji z terminalem - spróbuj ponownie", shown);
		}
	}

	public class ProtocolTests
	{
		[Fact]
		public void FrameHasStxEtxAndXorChecksumWithoutStx()
		{
			EcrHello hello = new EcrHello ();
			Assert.Equal ("|2841011|0|||||", hello.GetMessage (false));
			Assert.Equal ("\u0002|2841011|0|||||\u0003", hello.GetMessage (true));
			byte lrc = 0;
			// The XOR covers every character after STX, ETX included.
			foreach (char c in "|2841011|0|||||\u0003")
				lrc ^= (byte)c;
			Assert.Equal (lrc, hello.LRC);
		}

		[Fact]
		public void StartCarriesTypeCodeTwelveDigitAmountsAndForeignCurrencyOnly()
		{
			// Reversal is sent as type code 09. Amounts are 12-digit hundredths: 12.5 becomes
			// 000000001250 and 1 becomes 000000000100. With PLN, the currency field stays empty.
			Assert.Equal ("|2811011|09|000000001250|000000000100|||||||0|", new EcrStart (TransactionType.Reversal, 12.5m, 1m, 0, 0, 0, "PLN").GetMessage (false));
			Assert.Equal ("EUR", new EcrStart (TransactionType.Sale, 1m, 0, 0, 0, 0, "EUR").parameters [6]);
		}

		[Fact]
		public void FactoryMakesEachReplyKind()
		{
			Assert.IsType<PosHello> (ResponseFactory.Create ("\u0002|2840000|0|||T1|\u0003"));
			Assert.IsType<PinpadWait> (ResponseFactory.Create ("\u0002|2830110|30|\u0003"));
			Assert.IsType<PinpadDisplay> (ResponseFactory.Create ("\u0002|2820010|01|Insert card||0|30|\u0003"));
			Assert.IsType<PinpadStopDisplay> (ResponseFactory.Create ("\u0002|2820110|\u0003"));
			Assert.IsType<PosError> (ResponseFactory.Create ("\u0002|2830010|\u0003"));
			Assert.IsType<PosFinish> (ResponseFactory.Create ("\u0002|2810000|00|1|0000|\u0003"));
			// A message code that matches no reply kind gives null, not an exception.
			Assert.Null (ResponseFactory.Create ("\u0002|2899999|\u0003"));
		}

		[Fact]
		public void RepliesReadTheirFields()
		{
			PinpadDisplay display = (PinpadDisplay)ResponseFactory.Create ("\u0002|2820010|01|Insert card||2|30|\u0003");
			Assert.Equal (new object[]{ "Insert card", 2, 30 }, new object[]{ display.message, display.keyboard_options, display.time_out });
			// A frame without STX and ETX is parsed the same way.
			Assert.Equal (45, ((PinpadWait)ResponseFactory.Create ("|2830110|45|")).time_out);
		}

		[Fact]
		public void HelloTakesTheIdWithOrWithoutTheLeadingField()
		{
			ResponseFactory.Create ("\u0002|2840000|0|||T1|\u0003").DoWork ();
			Assert.Equal ("T1", USBControler.Terminal_id);
			// There is no leading "|" here, and the id is still found.
			ResponseFactory.Create ("2840000|0|||T2|").DoWork ();
			Assert.Equal ("T2", USBControler.Terminal_id);
		}

		[Fact]
		public void FinishAcceptsOnlyKnownCardReadTypesAndCodes()
		{
			// Card read types 1 and 9 with codes 0000 and 4401 pass, while type 4, or code 1000,
			// fails.
			Assert.True (Finish ("1", "0000").result);
			Assert.True (Finish ("9", "4401").result);
			Assert.False (Finish ("4", "0000").result);
			Assert.False (Finish ("1", "1000").result);
		}

		[Fact]
		public void FailedFinishExplainsTheCodeAndClosesTheDialog()
		{
			// Result starts as true so the test shows that DoWork turns it to false.
			SaleFormViewModel model = new SaleFormViewModel{ result = true };
			bool closed = false;
			model.CloseForm += () => closed = true;
			PosFinish finish = Finish ("1", "4601");
			finish.model = model;
			finish.DoWork ();
			Assert.Equal (new object[]{ false, true, "The available preauthorization amount is too small" }, new object[]{ model.result, closed, model.Comments });
		}

		private static PosFinish Finish(string cardReadType, string code)
		{
			// Code is the last field, just before ETX.
			return (PosFinish)ResponseFactory.Create ("\u0002|2810000|00|" + cardReadType + "|" + code + "|\u0003");
		}
	}
}
