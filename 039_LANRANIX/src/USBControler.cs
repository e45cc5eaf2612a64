/*
 * Talks to the payment terminal over a serial port. SetPort or SetDefaultPort create and open the
 * port and attach DataReceivedHandler. CheckConnection reopens a closed port and sends an
 * EcrHello. SendMessage writes each request followed by its LRC byte. Incoming bytes build up in
 * recived across DataReceived events. Once a frame is whole, the handler sends ACK, builds a
 * Response through ResponseFactory and runs it against the shared SaleFormViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.IO.Ports;
using LANRANIX.requests;
using LANRANIX.responses;
using IxvaTo.PlugIn;

namespace LANRANIX
{
	public class USBControler : ILanranix ,ITerminal
	{
		/// <summary>
		/// Each constructor reloads this shared instance from the XML file, and TCPControler uses
		/// the same object.
		/// </summary>
		public static Settings settings = new Settings ();
		public static string Terminal_id = "";
		public SerialPort port;
		private string recived = "";

		public bool Logs{ 
			get {
				return settings.Logs;
			}
		}

		public USBControler(){

			formModel = new SaleFormViewModel ();
			settings.Read ();
		}


		public override bool CheckConnection()
		{
			// The port stays null until SetPort or SetDefaultPort has run.
			if (port == null){
				return false;
			}
			if (!port.IsOpen)
			{
				try{
					// Reopening sets 5000 ms timeouts, replacing the ones taken from settings.
					port.ReadTimeout = 5000;
					port.WriteTimeout = 5000;
					port.Open();
					port.DiscardOutBuffer();
				}catch{
					return false;
				}
			}
			try{
				Terminal_id = "";
				var message = new LANRANIX.requests.EcrHello();
				SendMessage(message);

			}catch(Exception){
				return false;
			}
			return true;
		}

		public bool SetPort(string portName,int BaudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handShake,int ReadTimeout, int WriteTimeOut)
		{
			try{
				port = new SerialPort();
				port.BaudRate = BaudRate;
				port.Parity = parity;
				port.DataBits = dataBits;
				port.StopBits = stopBits;
				port.Handshake = handShake;
				port.PortName =portName;
				port.ReadTimeout = ReadTimeout;
				port.WriteTimeout = WriteTimeOut;
				port.DataReceived += DataReceivedHandler;
				port.Open();
			}catch{
				return false;
			}
			return true;
		}

		public override void Disconnect(){
			if(port!=null)
				port.Close();
		}
		public override void SetDefaultPort(){

			try{
				port = new SerialPort();
				port.BaudRate = settings.BaudRate;
				// Parity, stop bits and handshake are fixed here; only the baud rate, data bits,
				// port name and timeouts come from settings.
				port.Parity = Parity.None;
				port.DataBits = settings.DataBits;
				port.StopBits = StopBits.One;
				port.Handshake = Handshake.None;
				port.PortName = settings.PortName;
				port.ReadTimeout = settings.ReadTimeout;
				port.WriteTimeout = settings.WriteTimeout;
				port.DataReceived += DataReceivedHandler;
				port.Open();
			}catch{
			}

		}


		public override bool SendTransaction(IxvaTo.PlugIn.TransactionType type, decimal amount, decimal cashback, decimal tip, string currency, bool canSkip){

			SaleForm sale = new SaleForm (type, amount, cashback, tip,currency,canSkip);
			if (sale.ShowDialog () == System.Windows.Forms.DialogResult.OK)
				return true;
			else
				return false;
		}

		public void ShowConfig(){
			ConfigForm config = new ConfigForm ();
			config.ShowDialog ();

		}


		public void DataReceivedHandler(object sender,SerialDataReceivedEventArgs e)
		{
			try{
				SerialPort sp = (SerialPort)sender;
				Byte[] data = new Byte[1];
				// The first byte is read apart and kept as data[0] below.
				sp.Read(data, 0, 1);

				String command = System.Text.Encoding.ASCII.GetString(data);
				Byte[] first = data;
				// The buffer is sized to ReadBufferSize so the rest can follow the first byte at
				// offset 1.
				data = new Byte[sp.ReadBufferSize];
				data[0] = first[0];
				if(!sp.IsOpen)
					sp.Open();
				int bytes = 1;
				if (sp.BytesToRead > 0)
					bytes += sp.Read(data, 1, sp.ReadBufferSize - 1);
				recived += System.Text.Encoding.UTF8.GetString(data, 0, bytes);
				recived = recived.TrimStart('\u0006', '\u0015');
				// A frame is whole once the LRC byte after its ETX is in.
				int etx = recived.IndexOf('\u0003');
				// A buffer ending exactly at ETX is not yet whole; one more byte after ETX makes
				// etx smaller than Length - 1.
				bool whole = etx >= 0 && etx < recived.Length - 1;
				// ACK (6), NAK (21) or a whole frame makes it reply with ACK.
				if (data [0] == 6 || data [0] == 21 || whole)
				{
					SendConfirmation(true);
				}
				ResponseFactory.LogResponse (recived);
				// DLE (0x10) before the ETX is treated as a terminal error before any other
				// reply is parsed.
				int dle = recived.IndexOf('\u0010');
				if (dle >= 0 && (etx < 0 || dle < etx)) {
					recived = "";
					Response r = new LANRANIX.responses.PosError (new List<string> ());
					r.model = formModel;
					r.DoWork ();
				} else if (whole) {
					// The buffer is cleared before parsing so that the next event starts a new
					// frame even if parsing returns null.
					string frame = recived;
					recived = "";
					Response response = LANRANIX.responses.ResponseFactory.Create (frame);
					if (response == null)
						return;
					response.model = formModel;
					response.DoWork ();
				}
			}catch(Exception ex){
				ResponseFactory.LogError (ex.Message+"\r\n"+ex.InnerException+"\r\n"+ex.StackTrace);
			}
		}
			

		public override void SendMessage(LANRANIX.requests.MessageFrame message)
		{
			port.DiscardOutBuffer ();
			string messageToProcess = message.GetMessage (logging:true);
			byte[] messageBytes = (from b in messageToProcess select (byte)b).ToArray ();
			List<byte> all = new List<byte> ();
			all.AddRange (messageBytes);
			// The LRC byte goes last, so the count messageBytes.Length + 1 equals the whole list.
			all.Add (message.LRC);
			ResponseFactory.LogRequest (message.GetMessage(logging:true));
			port.Write(all.ToArray (),0,messageBytes.Length+1);
		}




		/// <summary>
		/// Sends a single control byte: 6 for ACK, 21 for NAK.
		/// </summary>
		public void SendConfirmation(bool ACK)
		{
			port.DiscardOutBuffer ();
			if (ACK) {
				port.Write (new byte[]{ 6 }, 0, 1);
				ResponseFactory.LogRequest ("ACK");
			} else {
				port.Write (new byte[]{ 21 }, 0, 1);
				ResponseFactory.LogRequest ("NAK");
			}

		}

	}
}
