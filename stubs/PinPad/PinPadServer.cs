// Stand-in for the card payment terminal (PIN pad) that 039_LANRANIX drives over TCP. It is not
// a terminal: it listens on 127.0.0.1, reads the ECR requests in the framing TCPControler sends
// (STX, one length byte, "|id|fields|") and answers with STX "|id|fields|" ETX LRC frames. It keeps
// the card's available funds and a journal of the sales since the last cut-off: a sale above the
// funds is refused, a reversal needs a matching sale, a cut-off totals and clears the journal, and
// a transaction kind it does not handle gets a terminal error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PinPad
{
	public class PinPadServer
	{
		public string TerminalId;
		public decimal Funds;
		public int Delay = 300;
		private readonly List<decimal> journal = new List<decimal> ();
		private int authorisations;
		private TcpListener listener;

		public PinPadServer(string terminalId, decimal funds)
		{
			TerminalId = terminalId;
			Funds = funds;
		}

		public int Start(int port)
		{
			listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			new Thread (Accept){ IsBackground = true }.Start ();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			listener.Stop ();
		}

		private void Accept()
		{
			try{
				while (true) {
					TcpClient client = listener.AcceptTcpClient ();
					new Thread (() => Serve (client)){ IsBackground = true }.Start ();
				}
			}catch(Exception){
				// listener stopped
			}
		}

		private void Serve(TcpClient client)
		{
			using (client) {
				NetworkStream stream = client.GetStream ();
				try{
					string request;
					while ((request = ReadFrame (stream)) != null) {
						Console.WriteLine ("ECR >>> " + request);
						string[] fields = request.Split ('|');
						lock (journal)
							Answer (stream, fields.Length > 2 ? fields [1] : "", fields);
					}
				}catch(IOException){
				}
			}
		}

		private static string ReadFrame(Stream stream)
		{
			int b;
			while ((b = stream.ReadByte ()) != 0x02)
				if (b < 0)
					return null;
			int length = stream.ReadByte ();
			byte[] body = new byte[Math.Max (length, 0)];
			for (int read = 0, n; read < body.Length; read += n)
				if ((n = stream.Read (body, read, body.Length - read)) <= 0)
					return null;
			return Encoding.ASCII.GetString (body);
		}

		private void Answer(Stream stream, string id, string[] f)
		{
			switch (id) {
			case "2841011":
				Send (stream, "2840000", "0", "", "", TerminalId);
				break;
			case "2811011":
				decimal amount;
				if (f.Length < 4 || !decimal.TryParse (f [3], NumberStyles.None, CultureInfo.InvariantCulture, out amount)) {
					Send (stream, "2830010");
					break;
				}
				amount /= 100;
				if (f [2] == "00")
					Sale (stream, amount);
				else if (f [2] == "09")
					Reversal (stream, amount);
				else if (f [2] == "06")
					CutOff (stream, f [2]);
				else
					Send (stream, "2830010");
				break;
			case "2881111":
				CutOff (stream, "06");
				break;
			case "2821000":
				Console.WriteLine ("display: " + (f.Length > 4 ? f [4] : ""));
				break;
			case "2831010":
				Console.WriteLine ("transaction cancelled by the ECR");
				break;
			default:
				Send (stream, "2830010");
				break;
			}
		}

		private void Sale(Stream stream, decimal amount)
		{
			Prompt (stream, "Insert card");
			if (amount > Funds) {
				Finish (stream, "00", "1", "1000", amount, "");
				return;
			}
			Funds -= amount;
			journal.Add (amount);
			Finish (stream, "00", "1", "0000", amount, (++authorisations).ToString ("D6"));
		}

		private void Reversal(Stream stream, decimal amount)
		{
			Prompt (stream, "Reversal " + amount.ToString ("F2", CultureInfo.InvariantCulture));
			if (!journal.Remove (amount)) {
				Finish (stream, "09", "0", "4400", amount, "");
				return;
			}
			Funds += amount;
			Finish (stream, "09", "0", "0000", amount, (++authorisations).ToString ("D6"));
		}

		private void CutOff(Stream stream, string code)
		{
			decimal total = 0;
			foreach (decimal sale in journal)
				total += sale;
			Send (stream, "2820010", "01", "Cut-off: " + journal.Count + " sales, total " + total.ToString ("F2", CultureInfo.InvariantCulture), "", "0", "30");
			journal.Clear ();
			Finish (stream, code, "0", "0000", total, "");
		}

		private void Prompt(Stream stream, string text)
		{
			Send (stream, "2820010", "01", text, "", "0", "30");
			Send (stream, "2830110", "30");
			Send (stream, "2820110");
		}

		private void Finish(Stream stream, string code, string cardReadType, string result, decimal amount, string authorisation)
		{
			Send (stream, "2810000", code, cardReadType, result, ((long)(amount * 100)).ToString ("D12"), authorisation);
		}

		private void Send(Stream stream, string id, params string[] fields)
		{
			Thread.Sleep (Delay);
			string body = "|" + id + "|" + (fields.Length > 0 ? string.Join ("|", fields) + "|" : "") + "\u0003";
			byte[] bytes = Encoding.ASCII.GetBytes (body);
			byte lrc = 0;
			foreach (byte b in bytes)
				lrc ^= b;
			byte[] frame = new byte[bytes.Length + 2];
			frame [0] = 0x02;
			bytes.CopyTo (frame, 1);
			frame [frame.Length - 1] = lrc;
			Console.WriteLine ("POS <<< " + body.TrimEnd ('\u0003'));
			stream.Write (frame, 0, frame.Length);
		}
	}
}
