/*
 * Holds the serial and TCP connection settings and stores them as XML through XmlSerializer. Save
 * writes the whole object and silently ignores any failure. Read deserializes a fresh instance and
 * copies every property onto this one, so code holding this object sees the loaded values.
 * GetMedium reads only the medium, without changing any instance. Read keeps the current values
 * when the file is missing or unreadable, while GetMedium returns an empty string.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace LANRANIX{
	/// <summary>
	/// Connection settings kept in LanranixSettings.xml in the process's working directory.
	/// </summary>
	[Serializable]
	public class Settings
	{
		[XmlElement("Medium")]
		public string Medium {get;set;}
		[XmlElement("PortName")]
		public string PortName { get; set; }
		[XmlElement("BaudRate")]
		public int BaudRate { get; set; }
		[XmlElement("Parity")]
		public int Parity { get; set; }
		[XmlElement("DataBits")]
		public int DataBits { get; set; }
		[XmlElement("StopBits")]
		public int StopBits { get; set; }
		[XmlElement("Handshake")]
		public int Handshake { get; set; }
		[XmlElement("ReadTimeout")]
		public int ReadTimeout { get; set; }
		[XmlElement("WriteTimeout")]
		public int WriteTimeout { get; set; }
		[XmlElement("Logs")]
		public bool Logs {get;set;}
		[XmlElement("IPAddress")]
		public string IPAddress { get; set; }
		[XmlElement("TCPPort")]
		public int TCPPort { get; set; }
		[XmlElement("Lock")]
		public bool Lock { get; set; }

		/// <summary>
		/// These defaults stay in effect when no file exists or Read fails. IPAddress is left null
		/// and TCPPort zero, so the TCP path needs a saved file.
		/// </summary>
		public Settings()
		{
			Medium = "RS-232";
			PortName = "";
			BaudRate = 9600;
			Parity = 0;
			DataBits = 8;
			// Parity, StopBits and Handshake are stored as plain integers; SetDefaultPort on the
			// serial side does not read them.
			StopBits =0;
			Handshake =0;
			ReadTimeout = 15000;
			WriteTimeout = 1500;
			Logs = false;
			Lock = false;
		}


		public void Save()
		{
			try{
				XmlSerializer writer =
					new XmlSerializer(typeof(Settings));

				// The relative path resolves against the working directory, and each save
				// overwrites the whole file.
				System.IO.TextWriter file = new StreamWriter("LanranixSettings.xml");
				writer.Serialize(file, this);
				file.Close();
			}catch{
			}

		}


		public void Read()
		{
			try{
				XmlSerializer writer =
					new XmlSerializer(typeof(Settings));
				System.IO.TextReader file = new StreamReader("LanranixSettings.xml");
				Settings set = (Settings)writer.Deserialize(file);
				file.Close();
				// The values are copied field by field rather than replacing the object, because
				// the controllers share this single static instance.
				this.Medium = set.Medium;
				this.PortName = set.PortName;
				this.BaudRate = set.BaudRate;
				this.Parity = set.Parity;
				this.DataBits = set.DataBits;
				this.StopBits = set.StopBits;
				this.Handshake = set.Handshake;
				this.ReadTimeout = set.ReadTimeout;
				this.WriteTimeout = set.WriteTimeout;
				this.Logs = set.Logs;
				this.IPAddress = set.IPAddress;
				this.TCPPort = set.TCPPort;
				this.Lock = set.Lock;
			}catch(Exception){
			}
		}

		public static string GetMedium()
		{
			try
			{
				XmlSerializer writer =
					new XmlSerializer(typeof(Settings));
				System.IO.TextReader file = new StreamReader("LanranixSettings.xml");
				Settings set = (Settings)writer.Deserialize(file);
				file.Close();
				return set.Medium;
			}
			catch (Exception)
			{
				return "";
			}
		}
	}
}
