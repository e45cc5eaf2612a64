/*
 * Connects the host program to a hotel card encoder through the HOTELREADERLib Card object. Start
 * or Configure loads settings from Orbit.xml into fields, and each card method copies them into a
 * new Card before reading or writing. ReadCard and ReadCardEvent read a card or its event log and
 * show the result in message boxes, turning numeric card types into Polish labels. WriteGuestCard
 * builds a guest card from the given building, floor and room and lets the user confirm it in a
 * dialog. It then cancels and reissues the card and saves a changed key. Failures are shown in
 * message boxes and returned as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HOTELREADERLib;
using DalsaRix;

namespace TalvaRix
{
	public class TalvaRix : ALNOVIAZamek
	{
		/// <summary>
		/// Filled by ReadSettings; until Start or Configure succeeds these hold their defaults
		/// (null and zero), and every Card built below receives them.
		/// </summary>
		string systemID;
		byte subRoom;
		byte cleaning;
		int lockType;

	    public string SystemID {
            get { return systemID; }
        }

        public string System {
            get { return "Orbit"; }
        }

        public string SubSystem {
            get { return ""; }
        }
        
        /// <summary>
        /// True because WriteGuestCard uses the guest serial number to rebuild the card key.
        /// </summary>
        public bool GuestSNNeed {
            get { return true; }
        }
    
		public void Configure()
		{
            try
            {
				// Settings are read fresh from disk each time, so the dialog starts from the
				// file's values rather than the ones in the fields.
				Dictionary<string, string> settings = Helper.ReadConfig("Orbit.xml");
                using (OptionsForm optionsForm = new OptionsForm(settings))
                {
			        if (optionsForm.ShowDialog() == DialogResult.OK)
			        {
			            // The file is written from the same dictionary handed to the form, so
			            // edits persist only if the form changes that instance; on Cancel nothing
			            // is written and the fields keep their values.
			            Helper.WriteConfig(settings, "Orbit.xml");
						ReadSettings(settings);
			        }
                }
        	
            } catch (Exception e)
            {
                // A bad number caught here from ReadSettings arrives after WriteConfig has already
                // saved the file.
                MessageBox.Show("Konfiguracja nieudana! Błąd: " + e.GetType().ToString() + " " + e.ToString());
            }
		}
		
		/// <summary>
		/// Throws KeyNotFoundException for a missing key and FormatException or OverflowException
		/// for bad numbers; SubRoom and Cleaning must be 0 to 255. Fields are set in order, so a
		/// failure on SubRoom leaves lockType and systemID already updated.
		/// </summary>
		private void ReadSettings(Dictionary<string, string> settings)
		{
			lockType = int.Parse(settings["LockType"]);
			systemID = settings["SystemID"];
            subRoom = byte.Parse(settings["SubRoom"]);
            cleaning = byte.Parse(settings["Cleaning"]);
		}

        public bool ShowOptionsForm()
        {
            return true;
        }
        
        /// <summary>
        /// Any load or parse error returns false instead of throwing.
        /// </summary>
        public bool Start()
        {
        	try
        	{
				Dictionary<string, string> settings = Helper.ReadConfig("Orbit.xml");
				ReadSettings(settings);
                return true;
        	} catch
        	{
        		return false;
        	}
        }
		
		public bool Stop()
		{
			return true;
		}

		public bool ReadCard()
		{
			string[] arr = new string[3];
			Card csharpInterface = new Card();
			csharpInterface.AuthorizationCode = systemID;
			// A C# enum cast does not validate, so a stored value with no named member is passed
			// on unchanged.
			csharpInterface.LockType = (CLockType)lockType; //int for CLockType ENUM
			csharpInterface.LockSubType = (short)1;
			csharpInterface.ToCollector = false;

            try
            {
                // Any reader exception is shown and turns into false; no card fields are read
                // after it.
                csharpInterface.ReadCard();
            }
            catch (Exception e)
            {
                MessageBox.Show("Błąd odczytu karty : " + e.Message);
                return false;
            }

            string cardType = "";
            // Unlisted numbers get the default label, and type 11 is split by room: Room 239 is
            // labelled a room card, Room 240 a conference room card.
            switch ((int)csharpInterface.CardType)  //int for CCardType ENUM
            {
                case 1:
                    cardType = "Karta autoryzacyjna";
                    break;
                case 2:
                    cardType = "Karta zegara";
                    break;
                case 4:
                    cardType = "Karta inicjalizacyjna";
                    break;
                case 7:
                    cardType = "Karta alarmowa";
                    break;
                case 8:
                    cardType = "Karta master";
                    break;
                case 9:
                    cardType = "Karta  budynku";
                    break;
                case 10:
                    cardType = "Karta piętra";
                    break;
                case 11:
                    if (csharpInterface.Room < 240)
                    {
                        cardType = "Karta pokoju";
                    }
                    if (csharpInterface.Room >= 240)
                    {
                        cardType = "Karta sali konferencyjnej";
                    }
                    break;
                case 12:
                    cardType = "Karta obsługi sprzątającej";
                    break;
                default:
                    cardType = "Karta innego typu";
                    break;
            }
			
			MessageBox.Show(string.Format("{0}\r\nRoom: {1}\r\nFloor: {2}\r\nBuilding: {3}\r\nStart date: {4}\r\nExpire date: {5}",
			                              cardType,
			                              csharpInterface.Room,
			                              csharpInterface.Floor,
			                              csharpInterface.Building,
			                              csharpInterface.StartDate,
			                              csharpInterface.ExpireDate));
			// True means a card was read and shown, whatever its type.
			return true;
		}

		public bool ReadCardEvent()
		{
			string[] arr = new string[3];
			Card csharpInterface = new Card();
			csharpInterface.AuthorizationCode = systemID;
			csharpInterface.LockType = (CLockType)lockType; //int for CLockType ENUM
			csharpInterface.LockSubType = (short)1;
			csharpInterface.ToCollector = false;

            try{
                // ReadEvent fills LockEvent; a failure is reported and returns false as in
                // ReadCard.
                csharpInterface.ReadEvent();
            }
            catch (Exception e)
            {
                MessageBox.Show("Błąd odczytu zdarzeń z karty : " + e.Message);
                return false;
            }

            int b = csharpInterface.LockEvent.Count;
            // Events are indexed 1 through Count inclusive. With no events no box appears and the
            // method still returns true. Each event opens its own modal box, so the loop waits for
            // the user every time.
            for (int i = 1; i <= b; i++)
            {
                string cardType = "";
                arr[0] = csharpInterface.LockEvent[i].UnlockTime.ToString();

                switch (csharpInterface.LockEvent[i].CardType) //int for CCardType ENUM
                {
                    case 1:
                        cardType = "Karta autoryzacyjna";
                        break;
                    case 2:
                        cardType = "Karta zegara";
                        break;
                    case 4:
                        cardType = "Karta inicjalizacyjna";
                        break;
                    case 7:
                        cardType = "Karta alarmowa";
                        break;
                    case 8:
                        cardType = "Karta master";
                        break;
                    case 9:
                        cardType = "Karta  budynku";
                        break;
                    case 10:
                        cardType = "Karta piętra";
                        break;
                    case 11:
                        // Room, floor, building and dates come from the card, not from the event;
                        // the card type and unlock time are the event's own.
                        if (csharpInterface.Room < 240)
                        {
                            cardType = "Karta pokoju";
                        }
                        if (csharpInterface.Room >= 240)
                        {
                            cardType = "Karta sali konferencyjnej";
                        }
                        break;
                    case 12:
                        cardType = "Karta obsługi sprzątającej";
                        break;
                    default:
                        cardType = "Karta innego typu";
                        break;
                }
			
                // Argument 6, the unlock time held in arr[0], appears on the second line although
                // it is passed last.
                MessageBox.Show(string.Format("{0}\r\nUnlock time: {6}\r\nRoom: {1}\r\nFloor: {2}\r\nBuilding: {3}\r\nStart date: {4}\r\nExpire date: {5}",
                              cardType,
                              csharpInterface.Room,
                              csharpInterface.Floor,
                              csharpInterface.Building,
                              csharpInterface.StartDate,
                              csharpInterface.ExpireDate,
                              arr[0]));
            }
			return true;
		}
		public bool WriteGuestCard(string building, string floor, string room, string room2, DateTime dateFrom, DateTime dateTo, 
		                           bool isNewCard, int rezerwacjaID, string guestSN, Permission permission)
		{
                   
            // A numeric guestSN is read as DateTime ticks, so "630000000000000000" becomes the
            // date with that many 100-nanosecond ticks. An empty or non-numeric value such as
            // "abc" keeps the current time as the key.
            DateTime guestKey = DateTime.Now;
            long helperLong = 0;

            if ((guestSN != "") && (Int64.TryParse(guestSN, out helperLong)))
            {
                guestKey = new DateTime(helperLong);
            }


            try
            {
                Card csharpInterface = new Card();
                csharpInterface.AuthorizationCode = systemID;
                csharpInterface.LockType = (CLockType)lockType; //int for CLockType ENUM
                csharpInterface.CardKey = guestKey;


                // Validity starts ten minutes before the moment of writing, and the end date comes
                // from dateTo.
                csharpInterface.StartDate = DateTime.Now.AddMinutes(-10);
                csharpInterface.ExpireDate = dateTo;
                // byte.Parse throws for non-numeric text or values above 255; the catch below
                // reports it and the method returns false.
                csharpInterface.Building = byte.Parse(building);
                csharpInterface.Floor = byte.Parse(floor);
                csharpInterface.Room = byte.Parse(room);
                csharpInterface.SubRoom = this.subRoom;
                csharpInterface.Cleaning = this.cleaning;
                csharpInterface.CardType = CCardType.GuestCard;

                // The dialog receives the prepared Card, and nothing is written unless the user
                // accepts it.
                GuestCardForm gcf= new GuestCardForm(csharpInterface);
                if (gcf.ShowDialog() == DialogResult.OK)
                {

                    // Cancel runs before issue on the same object, so the card is cleared and then
                    // written with the values set above; the key may change, which the check below
                    // detects.
                    csharpInterface.CancelCard();
                    csharpInterface.IssueCard();

                    // jesli sprawdzilo sie ze karta mozna nadpisac i wgrano nowa to przypisuje
                    // nowa wartosc guestSN wybrana przez system
                    // zamki wymagaja aby ten klucz byl unikalny , tzn. zadne 2 karty nie moga miec 
                    // takiego samego klucza
                    // w polu guest_sn beda tu przechowywane liczby, ktore sa wynikiem metody Ticks
                    if (csharpInterface.CardKey != guestKey)
                    {
                        Helper.WriteGuestSN(csharpInterface.CardKey.Ticks.ToString());
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                // Parse, dialog and encoder errors all end here with the full exception text and
                // then fall through to false.
                MessageBox.Show(e.ToString());
            }

            // False covers both a cancelled dialog and any caught error.
            return false;                   
		}
	}
}
