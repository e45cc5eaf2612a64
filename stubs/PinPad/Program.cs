// Starts the PIN pad stand-in: PinPad.exe [port] [terminal id] [card funds].
using System;
using System.Globalization;
using System.Threading;

namespace PinPad
{
	static class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse (args [0]) : 9100;
			PinPadServer server = new PinPadServer (args.Length > 1 ? args [1] : "T0000001",
				args.Length > 2 ? decimal.Parse (args [2], CultureInfo.InvariantCulture) : 1000m);
			Console.WriteLine ("PIN pad " + server.TerminalId + " listening on 127.0.0.1:" + server.Start (port));
			Thread.Sleep (Timeout.Infinite);
		}
	}
}
