using System;
using System.Xml.Serialization;
using System.IO;

namespace NorveTo
{
	/// <summary>
	/// Encoder port settings and public doors kept in NorveToSettings.xml in the process's
	/// working directory. Parity, StopBits and Handshake are positions in Enum.GetNames order.
	/// </summary>
	[Serializable]
	public class Settings
	{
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
		public bool Logs { get; set; }
		/// <summary>
		/// Doors every guest card opens, as "1;2;3".
		/// </summary>
		[XmlElement("PublicDoors")]
		public string PublicDoors { get; set; }

		public Settings()
		{
			PortName = "";
			BaudRate = 9600;
			Parity = 0;
			DataBits = 8;
			StopBits = 0;
			Handshake = 0;
			ReadTimeout = 15000;
			WriteTimeout = 1500;
			Logs = false;
			PublicDoors = "";
		}

		public void Save()
		{
			try
			{
				XmlSerializer writer = new XmlSerializer(typeof(Settings));
				using (TextWriter file = new StreamWriter("NorveToSettings.xml"))
					writer.Serialize(file, this);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Copies each field onto this instance so the shared static instance stays the same
		/// object; a missing or unreadable file keeps the values it had.
		/// </summary>
		public void Read()
		{
			try
			{
				XmlSerializer reader = new XmlSerializer(typeof(Settings));
				Settings set;
				using (TextReader file = new StreamReader("NorveToSettings.xml"))
					set = (Settings)reader.Deserialize(file);
				this.PortName = set.PortName;
				this.BaudRate = set.BaudRate;
				this.Parity = set.Parity;
				this.DataBits = set.DataBits;
				this.StopBits = set.StopBits;
				this.Handshake = set.Handshake;
				this.ReadTimeout = set.ReadTimeout;
				this.WriteTimeout = set.WriteTimeout;
				this.Logs = set.Logs;
				this.PublicDoors = set.PublicDoors;
			}
			catch (Exception)
			{
			}
		}
	}
}
