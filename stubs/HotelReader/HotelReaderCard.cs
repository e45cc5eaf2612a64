// Stand-in for the HotelReader COM server's Card (the card encoder behind it): not the
// vendor's code. COM doesn't run here, so `new Card()` makes this managed class. The card on
// the encoder is kept in HotelReader.card in the working directory (one "Name=value" a line);
// no file means a blank card. Compiled into Interop.HOTELREADERLib with the interop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	public class HotelReaderCard : Card
	{
		const string CardFile = "HotelReader.card";

		public string AuthorizationCode { get; set; }
		public CLockType LockType { get; set; }
		public short LockSubType { get; set; }
		public bool ToCollector { get; set; }
		public CCardType CardType { get; set; }
		public byte Building { get; set; }
		public byte Floor { get; set; }
		public byte Room { get; set; }
		public byte SubRoom { get; set; }
		public byte Cleaning { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public DateTime CardKey { get; set; }
		public LockEvent LockEvent { get; private set; } = new HotelReaderLockEvents();

		public event _ICardEvents_ReadProgressEventHandler ReadProgress;

		/// <summary>Writes the card; the card on the encoder must be blank.</summary>
		public void IssueCard()
		{
			if (File.Exists(CardFile))
				throw new COMException("Karta nie jest pusta");
			File.WriteAllLines(CardFile, new[] {
				"AuthorizationCode=" + AuthorizationCode, "LockType=" + (int)LockType, "CardType=" + (int)CardType,
				"Building=" + Building, "Floor=" + Floor, "Room=" + Room, "SubRoom=" + SubRoom, "Cleaning=" + Cleaning,
				"StartDate=" + StartDate.Ticks, "ExpireDate=" + ExpireDate.Ticks, "CardKey=" + CardKey.Ticks });
		}

		/// <summary>Reads the card into the properties.</summary>
		public void ReadCard()
		{
			Dictionary<string, string> card = Load();
			CardType = (CCardType)int.Parse(card["CardType"]);
			Building = byte.Parse(card["Building"]);
			Floor = byte.Parse(card["Floor"]);
			Room = byte.Parse(card["Room"]);
			SubRoom = byte.Parse(card["SubRoom"]);
			Cleaning = byte.Parse(card["Cleaning"]);
			StartDate = new DateTime(long.Parse(card["StartDate"]));
			ExpireDate = new DateTime(long.Parse(card["ExpireDate"]));
			CardKey = new DateTime(long.Parse(card["CardKey"]));
			if (ReadProgress != null)
				ReadProgress(100);
		}

		/// <summary>Erases a card of this system; a blank card stays blank.</summary>
		public void CancelCard()
		{
			if (File.Exists(CardFile))
			{
				Load();
				File.Delete(CardFile);
			}
		}

		/// <summary>Reads the lock events the card collected ("Event=ticks;cardType" lines).</summary>
		public void ReadEvent()
		{
			Load();
			var events = new HotelReaderLockEvents();
			foreach (string line in File.ReadAllLines(CardFile).Where(l => l.StartsWith("Event=")))
			{
				string[] e = line.Substring(6).Split(';');
				events.Add(new HotelReaderEvent { UnlockTime = new DateTime(long.Parse(e[0])), CardType = int.Parse(e[1]) });
			}
			LockEvent = events;
		}

		private Dictionary<string, string> Load()
		{
			if (!File.Exists(CardFile))
				throw new COMException("Brak karty w czytniku");
			Dictionary<string, string> card = File.ReadAllLines(CardFile).Where(l => !l.StartsWith("Event="))
				.ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
			if (card["AuthorizationCode"] != AuthorizationCode)
				throw new COMException("Karta innego systemu");
			return card;
		}

		public void BeepSound() { throw new NotSupportedException(); }
		public void GenUpdateCode(string snr, ref string update_code, int expDays) { throw new NotSupportedException(); }
		public void GetServerList() { throw new NotSupportedException(); }
		public void GetUserList() { throw new NotSupportedException(); }
		public void UpdateCard() { throw new NotSupportedException(); }
	}

	public class HotelReaderLockEvents : LockEvent
	{
		private readonly List<PerEvent> events = new List<PerEvent>();
		public int Count { get { return events.Count; } }
		public PerEvent this[int index] { get { return events[index - 1]; } }
		public void Add(PerEvent pEvent) { events.Add(pEvent); }
		public void RemoveAll() { events.Clear(); }
	}

	public class HotelReaderEvent : PerEvent
	{
		public DateTime UnlockTime { get; set; }
		public int CardType { get; set; }
	}
}
