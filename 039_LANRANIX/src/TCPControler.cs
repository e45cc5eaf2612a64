/*
 * Talks to the payment terminal over TCP. CheckConnection connects if needed, starts a single
 * background Listener thread and sends an EcrHello. SendMessage frames each request with an STX
 * byte and a one-byte length. Listener reads replies with ReadData, logs them, turns them into a
 * Response through ResponseFactory and runs each against the shared SaleFormViewModel. The
 * Settings object here is the same one USBControler holds, so both controllers see the same loaded
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LANRANIX.requests;
using LANRANIX.responses;
using IxvaTo.PlugIn;

namespace LANRANIX{
	public class TCPControler : ILanranix ,ITerminal{


		/// <summary>
		/// This is the same object as USBControler.settings, so the Read call in either constructor
		/// updates both.
		/// </summary>
		public static Settings settings = USBControler.settings;
		public static string Terminal_id = "";
		private string recived = "";
		public TcpClient client;
		private Thread th;

		public bool Logs{ 
			get {
				return settings.Logs;
			}
		}

		public TCPControler(){

			formModel = new SaleFormViewModel ();
			settings.Read ();
		}


		/// <summary>
		/// Exceptions from the connect step are outside the try block, so they reach the caller
		/// instead of returning false.
		/// </summary>
		public override bool CheckConnection(){
			if (client == null || !client.Connected)
			{
				client = new TcpClient();
				client.Connect(new IPEndPoint(IPAddress.Parse(settings.IPAddress),settings.TCPPort));
				while(!client.Connected)
				{
					//Waiting for connection!!!
				}
 			
			}
			try{
				// A new listener thread starts only when no thread from an earlier call is
				// still running.
				if (th == null || !th.IsAlive) {
					th = new Thread(Listener);
					th.Start(); 
				}
				// The terminal id cleared here is the one on USBControler, not this class's field.
				USBControler.Terminal_id = "";
				var message = new LANRANIX.requests.EcrHello();
				SendMessage(message);
				
			}catch{
				//It s not connected
				return false;
			}
			return true;
		}

		/// <summary>
		/// This reuses the existing client, so one must already have been created by
		/// CheckConnection or SetDefaultPort.
		/// </summary>
		public bool SetPort(string ip, int port){
			try{
				client.Connect(new IPEndPoint(IPAddress.Parse(ip), port));
				while(!client.Connected)
				{
					//Waiting for connection!!!
				}
			}catch{
				return false;
			}
			return true;
		}

		public override void SetDefaultPort(){
			try{
				client = new TcpClient();
				client.Connect(new IPEndPoint(IPAddress.Parse(settings.IPAddress),settings.TCPPort));
				while(!client.Connected)
				{
					//Waiting for connection!!!
				}
			}catch{
				//It s not connected
			}

		}


		/// <summary>
		/// Only the listener thread is stopped; the TcpClient remains as it is.
		/// </summary>
		public override void Disconnect(){
			try{
				th.Abort();
			}catch{
			}
		}


		public override bool SendTransaction(IxvaTo.PlugIn.TransactionType type, decimal amount, decimal cashback, decimal tip, string currency, bool canSkip){

			SaleForm sale = new SaleForm (type, amount, cashback, tip,currency,canSkip);
			if (sale.ShowDialog () == System.Windows.Forms.DialogResult.OK)
				return true;
			else
			{
				// Unlike the serial controller, a failed sale also shows the form's error text.
				System.Windows.Forms.MessageBox.Show (sale.error);
				return false;
			}
		}

		public void ShowConfig(){
			ConfigForm config = new ConfigForm ();
			config.ShowDialog ();

		}


		public void Listener(){
			try{
				
				while(true)
				{
					NetworkStream network = client.GetStream();
					recived = ReadData(network);
					if (recived != string.Empty) {
						ResponseFactory.LogResponse (recived);
						Response response = LANRANIX.responses.ResponseFactory.Create (recived);
						// A null response ends the loop and the thread, and the next
						// CheckConnection starts a fresh listener.
						if (response == null)
							return;
						response.model = formModel;
						response.DoWork ();
					}
				}
			}catch(Exception e){
				ResponseFactory.LogError (e.Message+"\r\n"+e.InnerException+"\r\n"+e.StackTrace);
			}
		}
			
		public override void SendMessage(LANRANIX.requests.MessageFrame message){
			string publicMessage = message.GetMessage (logging:false);
			// Each char keeps only its low eight bits, one byte per character.
			byte[] messageBytes = (from b in publicMessage select (byte)b).ToArray ();
			List<byte> all = new List<byte> ();
			// The length is a single byte, so it is taken modulo 256; for example, a 300-character
			// message is sent with a length byte of 44.
			all.AddRange (new byte[]{2,(byte)publicMessage.Length});
			all.AddRange (messageBytes);
			try{
				
				ResponseFactory.LogRequest(message.GetMessage(logging:true));
				// The framed bytes are written to the stream as-is.
				client.GetStream ().Write (all.ToArray (), 0, all.Count);
			}catch(System.Exception){
			}
		}

		private static string ReadData(NetworkStream network){
			string str=string.Empty;
			Byte[] data = new Byte[1024];
			Int32 bytes = 0;
			// Reads what has arrived, and once a reply has begun, on until the LRC byte after its
			// ETX is in, so a reply split across segments comes back whole.
			while(network.DataAvailable || (str != string.Empty && (str.IndexOf('\u0003') < 0 || str.IndexOf('\u0003') == str.Length - 1)))
			{
				bytes = network.Read(data, 0, data.Length);
				// Each chunk is decoded on its own and appended to the string built so far.
				str += String.Format("{0}", System.Text.Encoding.UTF8.GetString(data, 0, bytes));
			}
			return str;
		}

		private static void WriteData(NetworkStream stream,string cmd){
			stream.Write(System.Text.Encoding.UTF8.GetBytes(cmd), 0, System.Text.Encoding.UTF8.GetBytes(cmd).Length);

		}
	}
}
