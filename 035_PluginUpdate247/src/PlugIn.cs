using System;
using System.Text;
using KajWare.IxvaTo.PluginApiInterface;
using System.Xml;
using System.Security;
using System.Data;
using System.IO;

namespace PluginUpdate247
{
    /// <summary>
    /// Plugin for the Update247 XML service. Each call builds a request document, posts it to the
    /// base URL plus an endpoint script, and parses the reply. On failure it stores a text in Error
    /// (the exception, or a generic message, plus what was sent and received) and returns false or
    /// null. Error is never cleared on success, so it only means something right after a failed
    /// call.
    /// </summary>
    public class PlugIn : IPlugin
    {
        private String _Name = "IxvaTo Update247 API"; //Nazwa Pluginu
        private String _Note = "IxvaTo Update247 API Integration Spec"; // Notatka
        private String _Version = "0.1"; // Wersja pluginu

        //Metody i wlasciwosci wymagane przez Interfejs API
        #region IPluginHost Members
        private IPluginHost m_Host;
        int _id;
        String _url;
        String _user;
        String _passwd;
        int _HotelID;
        String _reatePlanID;
        String _err;
        String _PomStr;
        int _PomInt;
        bool _PomBool;
        bool _GetOrders;
        bool _KWHUserID;
        int _KWHMonth;
        DateTime _KWHLastAllto;

        public string Note
        {
            get { return "IxvaTo Default API Integration Spec"; }
        }

        public string Version
        {
            get { return _Version; }
        }

        public bool Payment
        {
            get { return false; }
        }

        public string NazwaPomInt1
        {
            get { return ""; }
        }
        public string NazwaPomStr1
        {
            get { return ""; }
        }

        public string NazwaPomBool1
        {
            get { return ""; }
        }

        public bool VisibleHotelID
        {
            get { return true; }
        }

        public bool VisibleReatePlanID
        {
            get { return false; }
        }

        public bool AllowRoomClosing
        {
            get { return false; }
        }

        public string Currency { get; set; }
        /// <summary>
        /// Zwraca dotychczasowy obiekt do komunikacji z baza danych aplikacji IxvaTo
        /// </summary>
        public IPluginHost Host
        {
            get { return m_Host; }
            set
            {
                // Registration happens as soon as the host is assigned. Assigning null throws a
                // NullReferenceException here.
                m_Host = value;
                //Tu docelowo wykona sie wlsciwa rejstracja pluginu
                m_Host.Register(this);
            }
        }

        /// <summary>
        /// jednoznaczne ID pluginu ustawiane przez bazę danych
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Nazwa pluginu
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Adres URL serwisu rozszerzenia
        /// </summary>
        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// Login do serwisu rozszerzenia
        /// </summary>
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// Haslo do serwisu rozszerzenia
        /// </summary>
        public string Password
        {
            get { return _passwd; }
            set { _passwd = value; }
        }

        /// <summary>
        /// Id hotelu używany podczas komuninacji z serwisem rozszerzenia
        /// Wprowadzany manualnie w testowym API
        /// Pobierany z listy, skonfigurowany w jednym serwisie w pozostałych
        /// </summary>
        public int HotelID
        {
            get { return _HotelID; }
            set { _HotelID = value; }
        }

        /// <summary>
        /// Id Cennika używany podczas komuninacji z serwisem rozszerzenia
        /// Wprowadzany manualnie w testowym API
        /// </summary>
        public string ReatePlanID
        {
            get { return _reatePlanID; }
            set { _reatePlanID = value; }
        }

        /// <summary>
        /// Ostatni błąd pluginu
        /// </summary>
        public string Error
        {
            get { return _err; }
        }

        /// <summary>
        /// Zmienna Pomocnicza, typ string, podawany i modyfikowany przez formę konfiguracyjna 
        /// </summary>
        public string PomStr1
        {
            get { return _PomStr; }
            set { _PomStr = value; }
        }

        /// <summary>
        /// Zmienna Pomocnicza, typ int, podawany i modyfikowany przez formę konfiguracyjna 
        /// </summary>
        public int PomInt1
        {
            get { return _PomInt; }
            set { _PomInt = value; }
        }

        /// <summary>
        /// Zmienna Pomocnicza, typ bool, podawany i modyfikowany przez formę konfiguracyjna 
        /// </summary>
        public bool PomBool1
        {
            get { return _PomBool; }
            set { _PomBool = value; }
        }

        /// <summary>
        /// Czy trzeba pobierac rezerwacje
        /// </summary>
        public bool GetOrders
        {
            get { return _GetOrders; }
            set { _GetOrders = value; }
        }

        /// <summary>
        /// Czy łączyc po ID użytkownika
        /// </summary>
        public bool KWHUserID
        {
            get { return _KWHUserID; }
            set { _KWHUserID = value; }
        }

        /// <summary>
        /// Od kiedy liczyć liczby wykorzystania planu
        /// </summary>
        public int KWHMonth
        {
            get { return _KWHMonth; }
            set { _KWHMonth = value; }
        }

        /// <summary>
        /// Data przekazania do tvl pokoi na ostatnim przedziale
        /// </summary>
        public DateTime KWHLastAllto
        {
            get { return _KWHLastAllto; }
            set { _KWHLastAllto = value; }
        }

        public bool MultiSet
        {
            get { return false; }
        }

        /// <summary>
        /// Potrzebne przesłanie informacji o poobrzonych rezerwacjach
        /// </summary>
        public bool NeedSetOrders
        {
            get { return true; }
        }

        /// <summary>
        /// Data ostatniego pobrania rezerwacji
        /// </summary>
        public DateTime DateLastGetOrder { get; set; }

        /// <summary>
        /// uzywac defaultowe ceny po stronie hgotelu
        /// </summary>
        public bool DefPrice { get; set; }

        /// <summary>
        /// pomocnicza sting wykozystywana np jako dodatkowy parametr domenowy
        /// </summary>
        public string PomStr2 { get; set; }

        /// <summary>
        /// pomocnicza sting wykozystywana gdzie indziej powinna być w ogólnym zarządzaniu rezerwacjami.
        /// </summary>
        public string PomStr3 { get; set; }

        /// <summary>
        /// pomocnicza int wykozystywana np jako dodatkowy parametr domenowy
        /// </summary>
        public int PomInt2 { get; set; }

        /// <summary>
        /// pomocnicza int wykozystywana gdzie indziej powinna być w ogólnym zarządzaniu rezerwacjami.
        /// </summary>
        public int PomInt3 { get; set; }

        /// <summary>
        /// pomocnicza bool wykozystywana gdzie indziej powinna być w ogólnym zarządzaniu rezerwacjami.
        /// </summary>
        public bool PomBool2 { get; set; }

        /// <summary>
        /// pomocnicza bool wykozystywana gdzie indziej powinna być w ogólnym zarządzaniu rezerwacjami.
        /// </summary>
        public bool PomBool3 { get; set; }

        /// <summary>
        /// opis pomocnicznego phansune od strony interfejsu użytkownika. PomInt2
        /// </summary>
        public string NazwaPomInt2
        {
            get { return ""; }
        }
        public string NazwaPomInt3
        {
            get { return ""; }
        }
        public string NazwaPomStr2
        {
            get { return ""; }
        }
        public string NazwaPomStr3
        {
            get { return ""; }
        }

        public string NazwaPomBool2
        {
            get { return ""; }
        }
        public string NazwaPomBool3
        {
            get { return ""; }
        }

        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            return false;
        }

        #endregion

        public PlugIn()
        {
            // Credentials start empty rather than null so the request templates always get a
            // string to escape.
            _user = "";
            _passwd = "";

            _url = "http://www.update247.com.au/reverse_pms/ixvato/";
            _PomInt = 0;
            _PomStr = "";
        }

        /// <summary>
        /// Metoda wykorzystywana do wywołania okienka konfiguracyjnego
        /// </summary>
        public void ConfigForm()
        {
            ConfigForm f = new ConfigForm();
            // Modal, so this blocks the caller until the dialog closes.
            f.ShowDialog();
        }

        /// <summary>
        /// Sprawdza połączenie z serwisem rozszerzenia
        /// </summary>
        /// <returns>Czy logowanie się powiodło</returns>
        public bool Connect()
        {
            string url = "get_roomtypes.php";

            // User and password go through SecurityElement.Escape, so characters such as & or <
            // cannot break the XML. HotelID is an int and needs no escaping.
            string sendStr = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
                                        <GetRoomTypes>
                                            <UserToken>
	                                            <UserID>{0}</UserID>
	                                            <Password>{1}</Password>
                                                <HotelID>{2}</HotelID>
                                            </UserToken>
                                        </GetRoomTypes>", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _HotelID);

            XmlDocument sendXml = new XmlDocument();
            // Without a resolver, loading never fetches external DTDs or entities. The same
            // document object is reused later to parse the reply, so that load is covered too.
            sendXml.XmlResolver = null;
            // This parse sits outside the try, so a request that is not well-formed throws to the
            // caller instead of being recorded in Error.
            sendXml.LoadXml(sendStr);

            string resStr = KajWare.IxvaTo.CHttpWeb.PostXml(_url + url, sendXml.InnerXml, null, "text/xml");
            try
            {
                // Only this substring counts as a login failure; any other reply, including an
                // error document, returns true. If resStr is null, IndexOf throws and the catch
                // below records it.
                if (resStr.IndexOf("Authentication Failed") > -1)
                {
                    _err = "Błąd.\r\n\r\n";
                    _err += "Wysłano:\r\n";
                    _err += sendStr + "\r\n";
                    _err += "\r\n";
                    _err += "Odebrano:\r\n";
                    _err += resStr;

                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\n";
                _err += "Wysłano:\r\n";
                _err += sendStr + "\r\n";
                _err += "\r\n";
                _err += "Odebrano:\r\n";
                _err += resStr;

                return false;
            }
        }


        /// <summary>
        /// Pobiera dostępne Hotele z serwisu rozszerzenia
        /// </summary>
        /// <returns>Zwraca DataTable z Hotelami</returns>
        public DataTable GetPropertyList()
        {
            string sendStr = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
                                        <GetPropertyList>
	                                        <UserToken>
		                                        <UserID>{0}</UserID>
		                                        <Password>{1}</Password>
	                                        </UserToken>
                                        </GetPropertyList>", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd));

            XmlDocument sendXml = new XmlDocument();
            sendXml.XmlResolver = null;
            sendXml.LoadXml(sendStr);

            // Posted to the base URL itself, with no endpoint script appended.
            string resStr = KajWare.IxvaTo.CHttpWeb.PostXml(_url, sendXml.InnerXml, null, "text/xml");

            string resStr2 = resStr;

            try
            {
                // A reply listing errors can end its block with "<Errors>" instead of "</Errors>".
                // Rewriting that closing tag makes it well-formed so LoadXml does not throw. The
                // match needs a bare \n between the tags; \r\n is left as is.
                resStr2 = resStr2.Replace("</Error>\n<Errors>", "</Error>\n</Errors>");

                sendXml.LoadXml(resStr2);

                if (sendXml.DocumentElement.Name == "Errors")
                {
                    // Only the first Error element's text is kept. If an Errors root has no Error
                    // child, SelectSingleNode returns null and the catch records the exception.
                    _err = sendXml.SelectSingleNode("//Errors/Error").InnerText;

                    return null;
                }
                else if (sendXml.DocumentElement.Name != "PropertyList")
                { //nieprawidlowa odpowiedz

                    _err = "Błąd.\r\n\r\n";
                    _err += "Wysłano:\r\n";
                    _err += sendStr + "\r\n";
                    _err += "\r\n";
                    _err += "Odebrano:\r\n";
                    // This is the reply as re-serialised by XmlDocument, not the raw text; the
                    // catch uses the raw resStr.
                    _err += sendXml.InnerXml;

                    return null;
                }

                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(sendXml.InnerXml));
                DataSet retDS = new DataSet();
                // ReadXml infers tables from element names, so each repeated Property element
                // becomes a row of the "Property" table. A missing or empty table is treated as an
                // error, not as an empty list.
                retDS.ReadXml(stream);
                DataTable dt = retDS.Tables["Property"];
                if (dt == null || dt.Rows.Count == 0)
                {
                    _err = "No hotels";
                    return null;
                }

                return dt;
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\n";
                _err += "Wysłano:\r\n";
                _err += sendStr + "\r\n";
                _err += "\r\n";
                _err += "Odebrano:\r\n";
                _err += resStr;

                return null;
            }

        }

        /// <summary>
        /// Pobiera dostępne ceny z serwisu rozszerzenia
        /// </summary>
        /// <returns>Zwraca DataTable z Cennikami</returns>
        public DataTable GetRatePlans()
        {
            return null;
        }

        /// <summary>
        /// Pobiera dostępne Typy Pokoi z serwisu rozszerzenia
        /// </summary>
        /// <returns>Zwraca DataTable z Typami pokoi</returns>
        public DataTable GetRoomTypes()
        {
            string url = "get_roomtypes.php";

            string sendStr = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
                                        <GetRoomTypes>
	                                        <UserToken>
		                                        <UserID>{0}</UserID>
		                                        <Password>{1}</Password>
		                                        <HotelID>{2}</HotelID>
	                                        </UserToken>
                                        </GetRoomTypes>
                                        ", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _HotelID);

            XmlDocument sendXml = new XmlDocument();
            sendXml.XmlResolver = null;
            sendXml.LoadXml(sendStr);

            string resStr = KajWare.IxvaTo.CHttpWeb.PostXml(_url + url, sendXml.InnerXml, null, "text/xml");

            string resStr2 = resStr;

            try
            {
                // Same closing-tag repair as in GetPropertyList.
                resStr2 = resStr2.Replace("</Error>\n<Errors>", "</Error>\n</Errors>");

                sendXml.LoadXml(resStr2);

                if (sendXml.DocumentElement.Name == "Errors")
                {
                    _err = sendXml.SelectSingleNode("//Errors/Error").InnerText;

                    return null;
                }
                else if (sendXml.DocumentElement.Name != "RoomTypes")
                { //nieprawidlowa odpowiedz

                    _err = "Błąd.\r\n\r\n";
                    _err += "Wysłano:\r\n";
                    _err += sendStr + "\r\n";
                    _err += "\r\n";
                    _err += "Odebrano:\r\n";
                    _err += sendXml.InnerXml;

                    return null;
                }

                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(sendXml.InnerXml));
                DataSet retDS = new DataSet();
                retDS.ReadXml(stream);
                // Each RoomType element becomes one row. No rows means null with Error set.
                DataTable dt = retDS.Tables["RoomType"];
                if (dt == null || dt.Rows.Count == 0)
                {
                    _err = "No Room Type";
                    return null;
                }

                return dt;
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\n";
                _err += "Wysłano:\r\n";
                _err += sendStr + "\r\n";
                _err += "\r\n";
                _err += "Odebrano:\r\n";
                _err += resStr;

                return null;
            }
        }

        /// <summary>
        /// Wysyła do serwisu rozszerzenia dostepnosci
        /// </summary>
        /// <param name="roomType">ID typu pokoju</param>
        /// <param name="reatePlanID">ID planu cenowego, nie wymagane w tym serwisie</param>
        /// <param name="dtFrom">Dzień od którego są przesyłane ceny i dostępności</param>
        /// <param name="dtTill">Dzień do którego są przesyłane ceny i dostępności</param>
        /// <param name="available">Dostępnosc</param>
        /// <returns></returns>
        public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            string url = "set_allotment.php";

            // Placeholders are numbered {4} to {7}, matching roomType, the two dates and available
            // in the argument list.
            string sendStr = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
                                        <SetAllotment>
                                            <UserToken>
	                                            <UserID>{0}</UserID>
	                                            <Password>{1}</Password>
                                                <HotelID>{2}</HotelID>
                                            </UserToken>
                                            <RoomTypeID>{4}</RoomTypeID>
                                            <DateFrom>{5}</DateFrom>
                                            <DateTill>{6}</DateTill>
                                            <AvailableAllotment>{7}</AvailableAllotment>
                                        </SetAllotment>

                                        ", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _HotelID, _reatePlanID, SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), available);

            XmlDocument sendXml = new XmlDocument();
            sendXml.XmlResolver = null;
            sendXml.LoadXml(sendStr);

            string resStr = KajWare.IxvaTo.CHttpWeb.PostXml(_url + url, sendXml.InnerXml, null, "text/xml");

            string resStr2 = resStr;

            try
            {
                resStr2 = resStr2.Replace("</Error>\n<Errors>", "</Error>\n</Errors>");

                sendXml.LoadXml(resStr2);

                if (sendXml.DocumentElement.Name == "Errors")
                {
                    _err = sendXml.SelectSingleNode("//Errors/Error").InnerText;

                    return false;
                }
                else if (sendXml.DocumentElement.Name == "SetAllotment")
                {
                    resStr2 = sendXml.SelectSingleNode("SetAllotment").InnerText.Trim();
                    // Success needs the root to be SetAllotment and its trimmed text to be exactly
                    // "True" (case-sensitive). Any other reply drops through to the generic error
                    // below.
                    if (resStr2 != null && resStr2 == "True")
                    { //wszystko OK
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\n";
                _err += "Wysłano:\r\n";
                _err += sendStr + "\r\n";
                _err += "\r\n";
                _err += "Odebrano:\r\n";
                _err += resStr;

                return false;
            }

            //nieprawidlowa odpowiedz
            _err = "Błąd.\r\n\r\n";
            _err += "Wysłano:\r\n";
            _err += sendStr + "\r\n";
            _err += "\r\n";
            _err += "Odebrano:\r\n";
            _err += sendXml.InnerXml;

            return false;
        }

        /// <summary>
        /// Wysyła do serwisu rozszerzenia cenę
        /// </summary>
        /// <param name="roomType">ID typu pokoju</param>
        /// <param name="reatePlanID">ID planu cenowego, nie wymagane w tym serwisie</param>
        /// <param name="dtFrom">Dzień od którego są przesyłane ceny i dostępności</param>
        /// <param name="dtTill">Dzień do którego są przesyłane ceny i dostępności</param>
        /// <param name="price">Cena</param>
        /// <returns></returns>
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            string url = "set_rate.php";

            // Dates are sent as zero-padded year-month-day.
            string sendStr = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
                                        <SetPrice>
                                            <UserToken>
	                                            <UserID>{0}</UserID>
	                                            <Password>{1}</Password>
                                                <HotelID>{2}</HotelID>
                                            </UserToken>
                                            <RoomTypeID>{3}</RoomTypeID>
                                            <DateFrom>{4}</DateFrom>
                                            <DateTill>{5}</DateTill>
                                            <Price>{6}</Price>
                                        </SetPrice>

                                        ", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _HotelID, SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), price.ToString("F2").Replace(',', '.'));

            XmlDocument sendXml = new XmlDocument();
            sendXml.XmlResolver = null;
            sendXml.LoadXml(sendStr);

            string resStr = KajWare.IxvaTo.CHttpWeb.PostXml(_url + url, sendXml.InnerXml, null, "text/xml");

            string resStr2 = resStr;

            try
            {
                // Unlike the other calls, no closing-tag repair is applied here. An Errors reply
                // that parses still falls through to the generic error below, with the reply
                // logged.
                sendXml.LoadXml(resStr2);


                if (sendXml.DocumentElement.Name == "SetPrice")
                {
                    resStr2 = sendXml.SelectSingleNode("SetPrice").InnerText.Trim();
                    if (resStr2 != null && resStr2 == "True")
                    { //wszystko OK
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\n";
                _err += "Wysłano:\r\n";
                _err += sendStr + "\r\n";
                _err += "\r\n";
                _err += "Odebrano:\r\n";
                _err += resStr;

                return false;
            }

            //nieprawidlowa odpowiedz
            _err = "Błąd.\r\n\r\n";
            _err += "Wysłano:\r\n";
            _err += sendStr + "\r\n";
            _err += "\r\n";
            _err += "Odebrano:\r\n";
            _err += sendXml.InnerXml;

            return false;
        }

        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            //Wykorzystana standardowa gotowa fukncja na bazie SetPrice i SetAllotment
            //W tym serwisie nie mozna ustawic tego w jednym stringu
            bool resSetAll = SetAllotment(roomType, reatePlanID, dtFrom, dtTill, available);
            // Both results are computed before the &&, so the price is sent even when the
            // allotment fails. If both fail, Error holds the SetPrice message; if only one fails,
            // it holds that call's message.
            bool resSetPrice = SetPrice(roomType, reatePlanID, dtFrom, dtTill, price);

            return resSetAll && resSetPrice;
        }

        /// <summary>
        /// Pobiera dostepnosci i ceny z serwisu rozszerzenia
        /// </summary>
        /// <param name="roomType">ID typu pokoju</param>
        /// <param name="reatePlanID">ID planu cenowego, nie wymagane w tym serwisie</param>
        /// <param name="dtFrom">Dzień od którego są pobierane ceny i dostępności</param>
        /// <param name="dtTill">Dzień do którego są pobierane przesyłane ceny i dostępności</param>
        /// <returns></returns>
        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            return null;
        }

        /// <summary>
        /// Pobiera z portalu rozszerzenia rezrwacje hotelu
        /// </summary>
        /// <returns>Data Set zwracając za pomocą orderów</returns>
        public DataSet GetOrder()
        {
            string url = "get_bookings.php";

            // Since is always today minus five years, so every call asks for the same rolling
            // five-year window. AddYears turns a leap day into February 28.
            string sendStr = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
            <GetOrders>
                <UserToken>
	                <UserID>{0}</UserID>
	                <Password>{1}</Password>
	                <HotelID>{2}</HotelID>
                </UserToken>
                <Since>{3}</Since>
            </GetOrders>",
                SecurityElement.Escape(_user),
                SecurityElement.Escape(_passwd),
                _HotelID,
                DateTime.Today.AddYears(-5).ToString("yyyy-MM-dd"));

            XmlDocument sendXml = new XmlDocument();
            sendXml.XmlResolver = null;
            sendXml.LoadXml(sendStr);

            string resStr = KajWare.IxvaTo.CHttpWeb.PostXml(_url + url, sendXml.InnerXml, null, "text/xml");

            string resStr2 = resStr;

            try
            {
                sendXml.LoadXml(resStr2);



                if (sendXml.DocumentElement.Name == "Orders")
                {
                    MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(sendXml.InnerXml));
                    DataSet retDS = new DataSet();
                    // Each Order element becomes one row of the "Order" table. Nested elements may
                    // add further related tables to the same DataSet.
                    retDS.ReadXml(stream);
                    DataTable dt = retDS.Tables["Order"];
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        // An empty "Order" table is added so callers can read Tables["Order"]
                        // without a null check.
                        retDS.Tables.Add(new DataTable("Order"));
                        return retDS;
                    }

                    if (dt.Columns.Contains("TOLNumber"))
                    {
                        // Renamed so callers can rely on an OrderID column in this plugin's
                        // result.
                        dt.Columns["TOLNumber"].ColumnName = "OrderID";
                    }

                    return retDS;
                }
                else if (sendXml.DocumentElement.Name == "Return")
                {
                    resStr2 = sendXml.SelectSingleNode("//Return").InnerText;
                    // "EMPTY" means there are no bookings. The result is shaped like the non-empty
                    // case, with an empty "Order" table. Any other Return text drops to the
                    // generic error and null.
                    if (resStr2 == "EMPTY")
                    { // nie ma zadnych rezerwacji
                        return new DataSet() { Tables = { new DataTable("Order") } };
                    }

                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\n";
                _err += "Wysłano:\r\n";
                _err += sendStr + "\r\n";
                _err += "\r\n";
                _err += "Odebrano:\r\n";
                _err += resStr;

                return null;
            }

            // Reached when the root is neither Orders nor Return, or Return is not "EMPTY".
            _err = "Błąd.\r\n\r\n";
            _err += "Wysłano:\r\n";
            _err += sendStr + "\r\n";
            _err += "\r\n";
            _err += "Odebrano:\r\n";
            _err += sendXml.InnerXml;

            return null;
        }

        /// <summary>
        /// Pobiera z portalu rozszerzenia rezrwacje wszystkich hotelow.
        /// </summary>
        /// <returns>Data Set zwracając za pomocą orderów</returns>
        public DataSet GetAllOrders()
        {
            return null;
        }

        /// <summary>
        /// Wysyłanie do pluginu łapania rezerwacji, zgodnie z kontraktem nie ma znaczenia czy wszystkie z tablicy zostały przyjęte.
        /// </summary>
        /// <param name="OrderIDs">Tablica z nr id rezerwacji</param>
        /// <returns>pomyślne/niepomyślne pobranie</returns>
        public bool SetOrders(string[] OrderIDs)
        {
            string url = "acknowledge_booking.php";

            // The XML declaration must stay the first thing in the string, so no whitespace may
            // come before it when this template is edited.
            string sendStr = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
                                        <SetOrders>
                                            <UserToken>
	                                            <UserID>{0}</UserID>
	                                            <Password>{1}</Password>
                                                <HotelID>{2}</HotelID>
                                            </UserToken>
                                            <Orders>
                                        ", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _HotelID);
            // A null array throws here, before anything is sent. An empty array sends an empty
            // Orders element.
            foreach (string id in OrderIDs)
            {
                // Ids are inserted as they are, without SecurityElement.Escape.
                sendStr += String.Format("\t    <OrderID>{0}</OrderID>\r\n", id);
            }

            sendStr +=
                    @"    </Orders>
                                        </SetOrders>";

            XmlDocument sendXml = new XmlDocument();
            sendXml.XmlResolver = null;
            sendXml.LoadXml(sendStr);

            string resStr = KajWare.IxvaTo.CHttpWeb.PostXml(_url + url, sendXml.InnerXml, null, "text/xml");

            string resStr2 = resStr;

            // An empty reply skips parsing and goes straight to the generic error. sendXml then
            // still holds the request, so the request is logged as received.
            if (resStr2 != "")
            {
                try
                {
                    sendXml.LoadXml(resStr2);

                    // Two success shapes are accepted: a SetOrders root or a lowercase "return"
                    // root, each with trimmed text exactly "True". XML names are case-sensitive,
                    // so this differs from the "Return" root checked in GetOrder.
                    if (sendXml.DocumentElement.Name == "SetOrders")
                    {
                        resStr2 = sendXml.SelectSingleNode("SetOrders").InnerText.Trim();
                        if (resStr2 != null && resStr2 == "True")
                        { //wszystko OK
                            return true;
                        }
                    }
                    else if (sendXml.DocumentElement.Name == "return")
                    {
                        resStr2 = sendXml.SelectSingleNode("return").InnerText.Trim();
                        if (resStr2 != null && resStr2 == "True")
                        { //wszystko OK
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _err = ex.ToString() + "\r\n\r\n";
                    _err += "Wysłano:\r\n";
                    _err += sendStr + "\r\n";
                    _err += "\r\n";
                    _err += "Odebrano:\r\n";
                    _err += resStr;

                    return false;
                }
            }
            //nieprawidlowa odpowiedz
            _err = "Błąd.\r\n\r\n";
            _err += "Wysłano:\r\n";
            _err += sendStr + "\r\n";
            _err += "\r\n";
            _err += "Odebrano:\r\n";
            _err += sendXml.InnerXml;

            return false;
        }

        public bool AllowSendPrices
        {
            get { return false; }
        }

        public bool SetRatePlan(Rateplan rateplan, string sync_id)
        {
            return false;
        }
    }
}
