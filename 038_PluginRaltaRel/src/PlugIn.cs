using System;
using System.Windows.Forms;
using KajWare.IxvaTo;
using KajWare.IxvaTo.PluginApiInterface;
using System.Xml;
using System.Security;
using System.IO;
using System.Data;
using System.Text;

namespace PluginRaltaRel
{
    /// <summary>
    /// Klasa wtyczki.
    /// </summary>
    public class PlugIn: IPlugin
    {

        private string _Name = "RaltaRel API";
        private string _Note = "IxvaTo & RaltaRel Integration Spec";
        private string _Version = "0.1";

        private IPluginHost m_Host;     //odwołanie do Hosta

        private int _id;
        private string _url;
        private string _user;
        private string _passwd;
        private int _hotelID;
        private string _reatePlanID;
        private string _err;

        private string _PomStr;
        private int _PomInt;
        private bool _PomBool;
        private bool _GetOrders;
        private bool _KWHUserID;
        private int _KWHMonth;

        private DateTime _KWHLastAllto;

        public PlugIn()
        {
            _user = "";
            _passwd = "";
            // This is the default endpoint. It is used until the URL property is assigned.
            _url = "https://hoteltool.raltarel.com/admin/xml.aspx";
            _PomInt = 0;
            _PomStr = "";
        }


        #region properties IPlugin

        /// <summary>
        /// Informacje na temat wtyczki.
        /// </summary>
        public string Note
        {
            // This returns a literal, not _Note, so changing _Note has no visible effect.
            get { return "IxvaTo & RaltaRel Integration Spec"; }
        }

        /// <summary>
        /// Numer wersji wtyczki.
        /// </summary>
        public string Version
        {
            get { return _Version; }
        }

        /// <summary>
        /// Informacja czy można zatwierdzać płatności kartami (true - tak, false - nie).
        /// </summary>
        public bool Payment
        {
            get { return true; }
        }

        /// <summary>
        /// Nazwa pierwszego wolnego pola tekstowego (jeśli puste - pole będzie niewidoczne).
        /// </summary>
        public string NazwaPomStr1
        {
            get { return ""; }
        }

        /// <summary>
        /// Nazwa pierwszego wolnego pola liczbowego (jeśli puste - pole będzie niewidoczne).
        /// </summary>
        public string NazwaPomInt1
        {
            get { return ""; }
        }

        /// <summary>
        /// Nazwa pierwszego pola wyboru (jeśli puste - pole będzie niewidoczne).
        /// </summary>
        public string NazwaPomBool1
        {
            get { return "Download RaltaRel default rates"; }
        }

        /// <summary>
        /// Informacja czy zmienna HotelID ma byc widoczna
        /// </summary>
        public bool VisibleHotelID
        {
            get { return true; }
        }


        /// <summary>
        /// Informacja czy zmienna ReatePlanID ma byc widoczna
        /// </summary>
        public bool VisibleReatePlanID
        {
            get { return true; }
        }

        /// <summary>
        /// Waluta w jakiej są przekazywane ceny i dostępność
        /// </summary>
        public string Currency
        {
            set; get;
        }

        /// <summary>
        /// Odwołanie do Hosta, usługodawcy.
        /// Po przypisaniu tej zmiennej następuje wywołanie IPluginHost.Register() w celu rejestracji.
        /// </summary>
        public IPluginHost Host
        {
            get { return m_Host; }
            set
            {
                // The reference is stored before Register is called, so Host already returns the
                // host during registration. Each assignment registers again, and assigning null
                // throws here.
                m_Host = value;
                m_Host.Register(this);
            }
        }

        #endregion

        #region properties IPluginConnector


        /// <summary>
        /// ID wtyczki
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Nazwa wtyczki
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        /// <summary>
        /// Adres URL
        /// </summary>
        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// Nazwa użytkownika
        /// </summary>
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// Hasło użytkownika
        /// </summary>
        public string Password
        {
            get { return _passwd; }
            set { _passwd = value; }
        }

        /// <summary>
        /// HotelID
        /// </summary>
        public int HotelID
        {
            get { return _hotelID; }
            set { _hotelID = value; }
        }

        /// <summary>
        /// ReatePlanID
        /// </summary>
        public string ReatePlanID
        {
            get { return _reatePlanID; }
            set { _reatePlanID = value; }
        }

        /// <summary>
        /// Err, Jeżeli Connect lub GetPromo lub SetPromo zwróci wartość false, 
        /// to pobramy jeszcze informację o błędzie 
        /// a właściwie komunikat zwrócony przez odwołanie do funkcji WebServices lub HTTP.
        /// </summary>
        public string Error
        {
            get { return _err; }
        }

        /// <summary>
        /// Pole tekstowe nr 1 wtyczki, użytkownik podaje nazwę w ConfigForm dla tej wtyczki
        /// </summary>
        public string PomStr1
        {
            get { return _PomStr; }
            set { _PomStr = value; }
        }


        /// <summary>
        /// Pole liczbowe nr 1 wtyczki, użytkownik podaje nazwę w ConfigForm dla tej wtyczki
        /// </summary>
        public int PomInt1
        {
            get { return _PomInt; }
            set { _PomInt = value; }
        }


        /// <summary>
        /// Pole wyłącznik on/off nr 1 wtyczki, użytkownik podaje nazwę w ConfigForm dla tej wtyczki
        /// </summary>
        public bool PomBool1
        {
            get { return _PomBool; }
            set { _PomBool = value; }
        }


        /// <summary>
        /// Czy pobierać rezerwacje
        /// </summary>
        public bool GetOrders
        {
            get { return _GetOrders; }
            set { _GetOrders = value; }
        }

        /// <summary>
        /// Zmienna czy wtyczka wymaga userid dla wygenerowanego hasla lub generowac na poziomie ixvato
        /// </summary>
        public bool KWHUserID
        {
            get { return _KWHUserID; }
            set { _KWHUserID = value; }
        }


        /// <summary>
        /// Miesiące dostępności wyslane z KW
        /// </summary>
        public int KWHMonth
        {
            get { return _KWHMonth; }
            set { _KWHMonth = value; }
        }

        public DateTime KWHLastAllto
        {
            get { return _KWHLastAllto; }
            set { _KWHLastAllto = value; }
        }

        #endregion

        #region IPluginHotelsAvailability interface

        /// <summary>
        /// Informuje, czy wtyczka pracuje w rozszerzonym trybie inicjalizacji danych 
        /// z multi-poziomymi tabelami.
        /// </summary>
        public bool MultiSet { get { return false; } }


        /// <summary>
        /// Informuje, czy wtyczka oczekuje od systemu zgłoszenia 
        /// akceptacji do pobranych danych przez event GetOrder
        /// </summary>
        public bool NeedSetOrders { get { return false; } }

        /// <summary>
        /// Data ostatniego pobrania rezerwacji z plugina
        /// </summary>
        public DateTime DateLastGetOrder { get; set; }

        /// <summary>
        /// Zmienna opisujaca rozszerzony tryb inicjalizacji danych w wtyczce
        /// </summary>
        public bool DefPrice { get; set; }

        /// <summary>
        /// Definicja pola tekstowego nr 2, źródło PlugInSet
        /// </summary>
        public string PomStr2 { get; set; }

        /// <summary>
        /// Definicja pola tekstowego nr 3, źródło PlugInSet
        /// </summary>
        public string PomStr3 { get; set; }

        /// <summary>
        /// Definicja pola liczbowego nr 2, źródło PlugInSet
        /// </summary>
        public int PomInt2 { get; set; }

        /// <summary>
        /// Definicja pola liczbowego nr 3, źródło PlugInSet
        /// </summary>
        public int PomInt3 { get; set; }

        /// <summary>
        /// Definicja pola boolean nr 2, źródło PlugInSet
        /// </summary>
        public bool PomBool2 { get; set; }

        /// <summary>
        /// Definicja pola boolean nr 3, źródło PlugInSet
        /// </summary>
        public bool PomBool3 { get; set; }

        /// <summary>
        /// Definicja nazwy pola liczbowego nr 2
        /// </summary>
        public string NazwaPomInt2 { get { return ""; } }

        /// <summary>
        /// Definicja nazwy pola liczbowego nr 3
        /// </summary>
        public string NazwaPomInt3 { get { return ""; } }

        /// <summary>
        /// Definicja nazwy pola tekstowego nr 2
        /// </summary>
        public string NazwaPomStr2 { get { return ""; } }

        /// <summary>
        /// Definicja nazwy pola tekstowego nr 3
        /// </summary>
        public string NazwaPomStr3 { get { return ""; } }

        /// <summary>
        /// Definicja nazwy pola wyboru nr 2
        /// </summary>
        public string NazwaPomBool2 { get { return ""; } }

        /// <summary>
        /// Definicja nazwy pola wyboru nr 3
        /// </summary>
        public string NazwaPomBool3 { get { return ""; } }

        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            return false;
        }

        public bool AllowRoomClosing => false;

        /**
         * Ustawia properties URL, User, Pass, HotelID, ReatePlanID
         */
        public void ConfigForm()
        {
            // The form is shown modally, and this method only returns once it is closed.
            ConfigForm f = new ConfigForm();
            f.ShowDialog();
        }


        /**
         * Metoda łaczy się z API w celu sprawdzenia tożsamości.
         * Zwraca true przy błędzie lub poprawnym połączeniu. 
         * Jeżeli błąd połączenia wtedy Error jest w ciągu znaków.
         */
        public bool Connect()
        {
            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<userToken>
		<userID>{0}</userID>
		<password>{1}</password>
</userToken>", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd));

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            // Without a resolver, loading never fetches external DTDs or entities. The same
            // setting is used before every request below.
            oDoc.XmlResolver = null;
            // The request is parsed once before sending, so a user name or password that breaks
            // the XML makes LoadXml throw here. That happens before the try block, so the
            // exception goes to the caller instead of into Error.
            oDoc.LoadXml(oXml);

            // PostXml gets the re-serialized request. Its result is kept in sRes so the raw text
            // can be reported even when parsing fails.
            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                // Some responses list several error elements and end with a second opening errors
                // tag instead of a closing one. Turning it into a closing tag makes the document
                // parse. This only matches a "\n" line break, not "\r\n".
                sXml = sXml.Replace("</error>\n<errors>", "</error>\n</errors>");
                oDoc.LoadXml(sXml);

                // A PropertyList root means the login was accepted.
                if (oDoc.DocumentElement.Name == "PropertyList")
                    return true;

                // An errors root carries the service's message, and only the first error element
                // is kept in Error.
                if (oDoc.DocumentElement.Name == "errors")
                {
                    _err = oDoc.SelectSingleNode("//errors/error").InnerText;
                    return true;
                }

                // For any other root, both the request and the response are kept in Error for
                // diagnosis.
                _err = "Wysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
                return true;

            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return false; }

        }


        /**
        * Metoda pobiera ID hoteli.
        */
        public DataTable GetPropertyList()
        {
            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetPropertyList>
	<userToken>
		<userID>{0}</userID>
		<password>{1}</password>
	</userToken>
</GetPropertyList>", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd));

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            oDoc.LoadXml(oXml);

            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                sXml = sXml.Replace("</error>\n<errors>", "</error>\n</errors>");
                // These two replacements run in this order. Existing "&amp;" is first collapsed to
                // "&", and then every "&" is escaped again. Raw ampersands in hotel names can then
                // be parsed without double escaping. For example, "A & B" and "A &amp; B" both end
                // up as "A &amp; B".
                sXml = sXml.Replace("&amp;", "&");
                sXml = sXml.Replace("&", "&amp;");
                // The response is loaded again into the same document that held the request. In
                // the error branches, oXml still has the original request text.
                oDoc.LoadXml(sXml);

                if (oDoc.DocumentElement.Name == "errors")
                {
                    _err = oDoc.SelectSingleNode("//errors/error").InnerText;
                    return null;
                }


                if (oDoc.DocumentElement.Name != "PropertyList")
                {
                    _err = "Błąd.\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
                    return null;
                }


                // The cleaned-up XML is re-serialized to UTF-8 bytes because DataSet.ReadXml reads
                // from a stream. ReadXml infers one table per repeated element.
                MemoryStream oRe = new MemoryStream(UTF8Encoding.UTF8.GetBytes(oDoc.OuterXml));

                DataSet oDs = new DataSet();
                oDs.ReadXml(oRe);

                // Tables is indexed by element name. It returns null when no Property element
                // exists, which is why null is checked together with the zero row count.
                DataTable oDr = oDs.Tables["Property"];

                // An empty list is reported as an error, so a non-null result always has at least
                // one row.
                if (oDr == null || oDr.Rows.Count == 0)
                {
                    _err = "No hotels";
                    return null;
                }

                return oDr;


            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return null; }

        }

        /**
        * Metoda pobiera plany stawek.
        */
        public DataTable GetRatePlans()
        {
            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetRatePlans>
	<userToken>
		<userID>{0}</userID>
		<password>{1}</password>
		<hotelID>{2}</hotelID>
	</userToken>
</GetRatePlans>
", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _hotelID);

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            oDoc.LoadXml(oXml);

            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                sXml = sXml.Replace("</error>\n<errors>", "</error>\n</errors>");
                // This uses the same ampersand normalization as GetPropertyList, so rate plan
                // names containing "&" can be parsed.
                sXml = sXml.Replace("&amp;", "&");
                sXml = sXml.Replace("&", "&amp;");
                oDoc.LoadXml(sXml);

                if (oDoc.DocumentElement.Name == "errors")
                {
                    _err = oDoc.SelectSingleNode("//errors/error").InnerText;
                    return null;
                }


                if (oDoc.DocumentElement.Name != "RatePlans")
                {
                    _err = "Błąd.\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
                    return null;
                }


                MemoryStream oRe = new MemoryStream(UTF8Encoding.UTF8.GetBytes(oDoc.OuterXml));

                DataSet oDs = new DataSet();
                oDs.ReadXml(oRe);

                // Each RatePlan element becomes one row. With no RatePlan element there is no
                // table, and null is returned with Error set.
                DataTable oDr = oDs.Tables["RatePlan"];

                // As with hotels, a non-null result always contains at least one rate plan row.
                if (oDr == null || oDr.Rows.Count == 0)
                {
                    _err = "No rate plan";
                    return null;
                }

                return oDr;


            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return null; }

        }


        /**
        * Metoda pobiera typy pokoi
        */
        public DataTable GetRoomTypes()
        {
            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetRoomTypes>
	<userToken>
		<userID>{0}</userID>
		<password>{1}</password>
		<hotelID>{2}</hotelID>
	</userToken>
</GetRoomTypes>
", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _hotelID);

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            oDoc.LoadXml(oXml);

            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                // This response is not run through the ampersand normalization, so a raw "&" in a
                // room type name makes LoadXml throw. The catch then returns null with the
                // exception text in Error.
                sXml = sXml.Replace("</error>\n<errors>", "</error>\n</errors>");
                oDoc.LoadXml(sXml);

                if (oDoc.DocumentElement.Name == "errors")
                {
                    _err = oDoc.SelectSingleNode("//errors/error").InnerText;
                    return null;
                }


                if (oDoc.DocumentElement.Name != "RoomTypes")
                {
                    _err = "Błąd.\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
                    return null;
                }


                MemoryStream oRe = new MemoryStream(UTF8Encoding.UTF8.GetBytes(oDoc.OuterXml));

                DataSet oDs = new DataSet();
                oDs.ReadXml(oRe);

                // Each RoomType element becomes one row. With no RoomType element, null is
                // returned.
                DataTable oDr = oDs.Tables["RoomType"];

                // A non-null result always contains at least one room type row.
                if (oDr == null || oDr.Rows.Count == 0)
                {
                    _err = "No Room Type";
                    return null;
                }

                return oDr;


            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return null; }

        }




        /**
        * Metoda ustawia dostępność
        */
        public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<SetRateAndAllotment>
    <userToken>
	    <userID>{0}</userID>
	    <password>{1}</password>
        <hotelID>{2}</hotelID>
    </userToken>
    <ratePlanID>{3}</ratePlanID>
    <roomTypeID>{4}</roomTypeID>
    <dateFrom>{5}</dateFrom>
    <dateTill>{6}</dateTill>
    <availableAllotment>{7}</availableAllotment>
</SetRateAndAllotment>

", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _hotelID, reatePlanID, SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), available);

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            // Dates are formatted as yyyy-MM-dd, so a range from 1 to 5 March of a year is sent as
            // that year's "-03-01" to "-03-05". The time of day is dropped.
            oDoc.LoadXml(oXml);

            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                sXml = sXml.Replace("</error>\n<errors>", "</error>\n</errors>");
                oDoc.LoadXml(sXml);

                if (oDoc.DocumentElement.Name == "errors")
                {
                    _err = oDoc.SelectSingleNode("//errors/error").InnerText;
                    return false;
                }

                // A return element with any text other than "True" falls through to the generic
                // error below.
                if (oDoc.DocumentElement.Name == "return")
                {
                    sXml = oDoc.SelectSingleNode("return").InnerText.Trim();
                    // The comparison is case-sensitive, so "true" counts as a failure.
                    if (sXml != null && sXml == "True")
                        return true;
                }


            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return false; }

            // Reaching this point means the response parsed, but it was neither an errors root nor
            // a "True" return.
            _err = "Błąd.\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
            return false;

        }




        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            return false;
        }

        /**
        * Metoda pobiera klaster cen i dostępności
        */
        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
            <GetRateAndAllotmentInfo>
                <userToken>
                    <userID>{0}</userID>
                    <password>{1}</password>
                    <hotelID>{2}</hotelID>
                </userToken>
                <ratePlanID>{3}</ratePlanID>
                <roomTypeID>{4}</roomTypeID>
                <dateFrom>{5}</dateFrom>
                <dateTill>{6}</dateTill>
            </GetRateAndAllotmentInfo>
", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _hotelID, reatePlanID, SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"));

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            oDoc.LoadXml(oXml);

            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                // Neither the errors-tag repair nor the ampersand normalization is applied here.
                // An errors response therefore falls through to the generic message instead of the
                // service's own text.
                oDoc.LoadXml(sXml);

                if (oDoc.DocumentElement.Name == "RatesInfo")
                {
                    MemoryStream oRe = new MemoryStream(UTF8Encoding.UTF8.GetBytes(oDoc.OuterXml));
                    DataSet oDs = new DataSet();
                    oDs.ReadXml(oRe);
                    // If the response has a RatesInfo root but no RateInfo elements, this returns
                    // null without setting Error.
                    return oDs.Tables["RateInfo"];
                }
            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return null; }

            _err = "Błąd.\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
            return null;
        }



        /**
        * Metoda ustawia cenę
        */
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<SetRateAndAllotmentInfo>
    <userToken>
	    <userID>{0}</userID>
	    <password>{1}</password>
        <hotelID>{2}</hotelID>
    </userToken>
    <ratePlanID>{3}</ratePlanID>
    <roomTypeID>{4}</roomTypeID>
    <dateFrom>{5}</dateFrom>
    <dateTill>{6}</dateTill>
    <Price>{7}</Price>
</SetRateAndAllotmentInfo>

", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _hotelID, _reatePlanID, SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), price.ToString("F2").Replace(',', '.'));

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            oDoc.LoadXml(oXml);

            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                oDoc.LoadXml(sXml);

                // Success is only a SetPrice root whose trimmed text is "True".
                if (oDoc.DocumentElement.Name == "SetPrice")
                {
                    sXml = oDoc.SelectSingleNode("SetPrice").InnerText.Trim();
                    if (sXml != null && sXml == "True")
                        return true;
                }
            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return false; }

            _err = "Błąd.\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
            return false;
        }



        /// <summary>
        /// This flag is static, so it is shared by every PlugIn instance in the process, not kept
        /// per hotel.
        /// </summary>
        private static bool firstGetOrder = true;

        /**
         * Metoda zwraca klaster ze wszystkimi nowymi rezerwacjami.
         */
        public DataSet GetOrder()
        {
            // When order download is switched off, no request is sent. An empty Orders document is
            // parsed instead, so the caller still gets a DataSet rather than null.
            if (!_GetOrders)
            {
                string sX = @"<?xml version=""1.0"" encoding=""UTF-8"" ?><Orders></Orders>";
                MemoryStream oRs = new MemoryStream(UTF8Encoding.UTF8.GetBytes(sX));
                DataSet oSs = new DataSet();
                oSs.ReadXml(oRs);

                return oSs;
            }

            // The since date normally asks for orders from today.
            DateTime now = DateTime.Today;
            // The first call in the process reaches back two days. For example, a first call on
            // the 10th asks since the 8th, and later calls ask since the 10th.
            if (firstGetOrder)
            {
                now = DateTime.Today.AddDays(-2);
                firstGetOrder = false;
            }

            // Buduj zapytanie
            string oXml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetOrders>
    <userToken>
	    <userID>{0}</userID>
	    <password>{1}</password>
	    <hotelID>{2}</hotelID>
    </userToken>
    <since>{3}</since>
</GetOrders>", SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), _hotelID, now.ToString("yyyy-MM-dd"));

            // Tworzymy dokument XML
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            oDoc.LoadXml(oXml);

            string sRes = CHttpWeb.PostXml(_url, oDoc.OuterXml, null, "text/xml");
            string sXml = sRes;
            try
            {
                // Errors returned by the service are not parsed separately here. They end up in
                // the generic message below.
                oDoc.LoadXml(sXml);
                if (oDoc.DocumentElement.Name == "Orders")
                {
                    MemoryStream oRe = new MemoryStream(UTF8Encoding.UTF8.GetBytes(oDoc.OuterXml));

                    DataSet oDs = new DataSet();
                    oDs.ReadXml(oRe);

                    // Each Order element becomes a row. With none, the DataSet is returned as is,
                    // and the request and response are left in Error.
                    DataTable oDr = oDs.Tables["Order"];

                    if (oDr == null || oDr.Rows.Count == 0)
                    {
                        _err = "Wysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes;
                        return oDs;
                    }

                    // The service's TOLNumber column is exposed under the name OrderID. If Order
                    // rows arrive without a TOLNumber column, this line throws, and the catch
                    // returns null.
                    oDr.Columns["TOLNumber"].ColumnName = "OrderID";

                    return oDs;
                }
                else if (oDoc.DocumentElement.Name == "return" && oDoc.SelectSingleNode("//return").InnerText == "EMPTY")
                {
                    // Unlike the Orders branch, this table has no columns at all.
                    return new DataSet() { Tables = { new DataTable("Order") } };
                }
            }
            catch (Exception oEx) { _err = oEx.ToString() + "\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + sRes; return null; }

            // Any other root, including an errors response, gives null with the exchange kept in
            // Error.
            _err = "Błąd.\r\n\r\nWysłano:\r\n" + oXml + "\r\n\r\nOdebrano:\r\n" + oDoc.OuterXml;
            return null;
        }



        /**
         * Pobiera wszystkie rezerwacje
         */
        public DataSet GetAllOrders()
        {
            return null;
        }



        /**
            * Metoda potwierdza odebranie rezerwacji
            */
        public bool SetOrders(string[] OrderIDs)
        {
            // do nothig

            return true;
        }

        #endregion
        #region Developer Protocol

        public bool AllowSendPrices => false;

        #endregion
        #region IRateplanMethods Members

        public bool SetRatePlan(Rateplan rateplan, string sync_id)
        {
            return false;
        }

        #endregion
}
}
