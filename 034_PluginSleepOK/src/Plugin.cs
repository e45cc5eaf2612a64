/*
 * Connects the host application's plugin interface to a booking portal by posting XML requests and
 * reading the XML replies. The host assigns Host, which registers the plugin, and fills URL, User,
 * Password and HotelID, and every request method reads these shared fields to build its message.
 * Each call follows one pattern: format a request with escaped credentials, parse it into an
 * XmlDocument, post it with CHttpWeb.PostXml, then check the reply's root element name. Failures
 * return false or null and leave a description in the field behind Error, usually followed by the
 * sent and received XML. Listing calls return DataTables that DataSet.ReadXml infers from the
 * reply.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Security;

using KajWare.IxvaTo;
using KajWare.IxvaTo.PluginApiInterface;

namespace PluginSleepOK
{
    /// <summary>
    /// Nothing is cached between calls: each portal method builds and posts its own request from
    /// the current field values, so changing User, Password, URL or HotelID takes effect on the
    /// next call.
    /// </summary>
    public class PlugIn : KajWare.IxvaTo.PluginApiInterface.IPlugin
    {
        String
            _Name = "SleepOK",
            _Note = "http://www.sleepok.pl/ API Integration Spec",
            _Version = "0.1";
        
        public PlugIn()
        {
            // Credentials, URL and the first auxiliary fields start as empty or zero, so the
            // request builders and the host read empty values rather than null before settings are
            // loaded.
            this._user = ""; this._passwd = ""; this._url = "";
            this._PomInt = 0; this._PomStr = "";
        }

        public String Note { get { return "http://www.sleepok.pl/ - API Integration Spec"; } }
        public String Version { get { return this._Version; } }
        public bool Payment { get { return false; } }

        public void ConfigForm()
        {
            ConfigForm f = new ConfigForm();
    		f.ShowDialog();
        }
        
		// plugin

        public string Currency { get; set; }

		/// <summary>
		/// Ustawiamy odwołanie do Hosta czyli głównej aplikacji
		/// </summary>
        private IPluginHost m_Host;
		public IPluginHost Host
		{
			get
			{
				return m_Host;
			}
			set
			{
				// Every assignment calls Register on the new host, so assigning Host twice calls
				// Register twice, and assigning null throws at that call.
				m_Host = value;
				// Rejestracja wtyczki
				m_Host.Register(this);
			}
		}

        private int _id;
		public int ID
		{
			get	{ return _id; }
			set	{ _id = value; }
		}
        /// <summary>
		/// Właściwość tylko do odczytu. Nazwa wtyczki. Pojawi się na liscie wtyczek (zakladka 'Wtyczki'
        /// w opcjach programu oraz na karcie ustawień taryf (zakładka 'Wtyczki') w właściwościach taryfy.
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set	{ _Name = value; }
		}
		
        private string _url;
        /// <summary>
        /// The endpoint that every request is posted to; no method checks it before calling
        /// PostXml.
        /// </summary>
        public string URL
        {
			get	{ return this._url; }
			set { _url = value; }
        }

        private string _user; // login WH użytkownika na portalu
        public string User { get { return this._user; } set { this._user = value; } }

        private string _passwd; // hasło WH użytkownika na portalu
        public string Password { get { return this._passwd; } set { this._passwd = value; } }

        /// <summary>
        /// Sent inside the token of every request except Connect and GetPropertyList, so it must be
        /// set before rate plans, room types, prices or orders are requested.
        /// </summary>
        private int _HotelID; // id hotelu na portalu
        public int HotelID { get { return this._HotelID; } set { this._HotelID = value; } }

		/// <summary>
		/// Sent as RatePlanID only by GetPriceAndAllotment, which reads this field rather than its
		/// reatePlanID parameter.
		/// </summary>
		private string _reatePlanID; //typ pokoju
        public string ReatePlanID { get { return this._reatePlanID; } set { this._reatePlanID = value; } }
		
        /// <summary>
        /// Written only on failure paths and by GetOrder when the order list is empty; nothing
        /// clears it, so it keeps its value across later successful calls.
        /// </summary>
        private string _err;
        public string Error { get { return this._err; } }
        
        private string _PomStr;
        public string PomStr1 { get { return this._PomStr; } set { this._PomStr = value; } }
        public string NazwaPomInt1 { get { return ""; } }

        private int _PomInt;
        public int PomInt1 { get { return this._PomInt; } set { this._PomInt = value; } }
        public string NazwaPomStr1 { get { return ""; } }

        private bool _PomBool;
        public bool PomBool1 { get { return this._PomBool; } set { this._PomBool = value; } }
        public string NazwaPomBool1 { get { return ""; } }

        /// <summary>
        /// Fixed capability answers for the host; having no setters, they cannot be switched on
        /// from settings.
        /// </summary>
        public bool VisibleHotelID { get { return false; } }
        public bool VisibleReatePlanID { get { return false; } }
        public bool AllowRoomClosing { get { return false; } }
        /// <summary>
        /// GetOrder contacts the portal only while this is true.
        /// </summary>
        private bool _GetOrders; public bool GetOrders { get { return this._GetOrders; } set { this._GetOrders = value; } }
        private bool _KWHUserID; public bool KWHUserID { get { return this._KWHUserID; } set { this._KWHUserID = value; } }
        public bool MultiSet { get { return false; } }
        
        // liczba kolejnych miesięcy do przesyłania danych ARI
        private int _KWHMonth; public int KWHMonth { get { return this._KWHMonth; } set { this._KWHMonth = value; } }

        private DateTime _KWHLastAllto; public DateTime KWHLastAllto { get { return this._KWHLastAllto; } set { this._KWHLastAllto = value; } }
        
        public bool NeedSetOrders { get { return true; } }
        public DateTime DateLastGetOrder { get; set; }

        public bool DefPrice { get; set; }
        public string PomStr2 { get; set; }
        public string PomStr3 { get; set; }
        public int PomInt2 { get; set; }
        public int PomInt3 { get; set; }
        public bool PomBool2 { get; set; }
        public bool PomBool3 { get; set; }
        public string NazwaPomInt2 { get { return ""; } }
        public string NazwaPomInt3 { get { return ""; } }
        public string NazwaPomStr2 { get { return ""; } }
        public string NazwaPomStr3 { get { return ""; } }
        public string NazwaPomBool2 { get { return ""; } }
        public string NazwaPomBool3 { get { return ""; } }

        /// <summary>
        /// The array overload returns false without contacting the portal; the overload taking one
        /// room type and date range does the sending.
        /// </summary>
        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            return false;
        }

        /// <summary>
        /// Returns true only when the reply's root is UserToken and its whole text equals exactly
        /// "True"; unlike the Set methods the text is not trimmed, so a reply such as
        /// "&lt;UserToken&gt; True &lt;/UserToken&gt;" fails.
        /// </summary>
        public bool Connect()
        {
            // SecurityElement.Escape replaces &, <, >, quotes and apostrophes with entity
            // references, so a password a<b is sent as a&lt;b and the template stays well-formed.
            String xml = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<UserToken>
	<UserID>{0}</UserID>
	<Password>{1}</Password>
</UserToken>", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd));

            XmlDocument req = new XmlDocument();
            // With a null resolver, LoadXml fetches no external DTD or entity; the same document
            // is reused to parse the reply.
            req.XmlResolver = null;
            // Each method parses its request before sending, outside its try block, so a malformed
            // request throws straight to the caller; InnerXml then serializes it, XML declaration
            // included.
            req.LoadXml(xml);

            String wys;

            // The raw reply is kept in wys so that error texts can still quote it after parsing
            // fails.
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");

            string odp = wys;

            try
            {
                // If LoadXml throws here, req still holds the request, which is why the catch
                // quotes wys rather than req.InnerXml.
                req.LoadXml(odp);
                if (req.DocumentElement.Name == "UserToken")
                {
                    odp = req.SelectSingleNode("UserToken").InnerText;
                    if (odp != null && odp == "True")
                        return true;
                }
            }
            catch (Exception err)
            {
                // The message labels the sent request (Wysłano) and the received reply (Odebrano)
                // so both sides of the exchange can be read after a failure.
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                return false;
            }
            // Reached when the reply parsed but had another root or text other than "True";
            // req.InnerXml now holds the parsed reply.
            this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
            return false;
        }

		/// <summary>
		/// Zwraca listę hoteli związanych z przypisanym kontem użytkownika
		/// </summary>
		/// <returns></returns>
        public DataTable GetPropertyList()
        {
            // Returns the Property table from the reply, or null with Error set on an Errors
            // reply, any other root, no Property rows, or any failure inside the try.
            String xml = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetPropertyList>
	<UserToken>
		<UserID>{0}</UserID>
		<Password>{1}</Password>
	</UserToken>
</GetPropertyList>", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd));

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml);

            string wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");
            
            wyn = wys;

            try
            {
                // Rewrites a second opening Errors tag that follows an Error into a closing tag,
                // so "<Errors><Error>x</Error>\n<Errors>" parses as a well-formed document; only
                // the exact "\n" line break matches.
                wyn = wyn.Replace("</Error>\n<Errors>", "</Error>\n</Errors>");
                req.LoadXml(wyn);
                if (req.DocumentElement.Name == "Errors")
                {
                    // Only the first Error is reported; if the Errors root has no Error child,
                    // SelectSingleNode returns null, InnerText throws and the catch reports the
                    // whole exchange instead.
                    this._err = req.SelectSingleNode("//Errors/Error").InnerText;
                    return null;
                }
                else
                    if (req.DocumentElement.Name != "PropertyList")
                    {
                        this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
                        return null;
                    }
                // The parsed reply is serialized back to UTF-8 bytes for DataSet.ReadXml, which
                // infers a table for each repeated element name, so Property elements become the
                // Property table with a column per child element.
                MemoryStream mem_stream = new MemoryStream(Encoding.UTF8.GetBytes(req.InnerXml));
                DataSet ds = new DataSet();
                ds.ReadXml(mem_stream);
                DataTable tab = ds.Tables["Property"];
                // Tables[name] returns null when no such element existed, so a missing table and
                // an empty one both end as null with "No hotels".
                if (tab == null || tab.Rows.Count == 0)
                {
                    this._err = "No hotels";
                    return null;
                }
                return tab;
            }
            catch (Exception err)
            {
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                return null;
            }
        }

		/// <summary>
		/// Zwraca liste typów pokoi w zależności od wybranego hotelu 
		/// </summary>
		/// <returns></returns>
		public  DataTable GetRatePlans()
        {
            // Same flow as GetPropertyList, with HotelID added to the token; the RatePlan table is
            // returned, or null with Error set.
            string xml = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetRatePlans>
	<UserToken>
		<UserID>{0}</UserID>
		<Password>{1}</Password>
		<HotelID>{2}</HotelID>
	</UserToken>
</GetRatePlans>
", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd), this._HotelID);

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml);

            string wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");
            
            wyn = wys;

            try
            {
                wyn = wyn.Replace("</Error>\n<Errors>", "</Error>\n</Errors>");
                req.LoadXml(wyn);
                if (req.DocumentElement.Name == "Errors")
                {
                    this._err = req.SelectSingleNode("//Errors/Error").InnerText;
                    return null;
                }
                else if (req.DocumentElement.Name != "RatePlans")
                    {
                        this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
                        return null;
                    }
                MemoryStream mem_stream = new MemoryStream(Encoding.UTF8.GetBytes(req.InnerXml));
                DataSet ds = new DataSet();
                ds.ReadXml(mem_stream);
                DataTable tab = ds.Tables["RatePlan"];
                if (tab == null || tab.Rows.Count == 0)
                {
                    this._err = "No rate plan";
                    return null;
                }
                return tab;
            }
            catch (Exception err)
            {
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                return null;
            }
        }

        /// <summary>
        /// Same flow again for room types, returning the RoomType table, or null with "No Room
        /// Type" when it is missing or empty.
        /// </summary>
        public  DataTable GetRoomTypes()
        {
            String xml = String.Format (@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetRoomTypes>
	<UserToken>
		<UserID>{0}</UserID>
		<Password>{1}</Password>
		<HotelID>{2}</HotelID>
	</UserToken>
</GetRoomTypes>
", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd), this._HotelID);

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml);

            string wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");

            wyn = wys;

            try
            {
                wyn = wyn.Replace("</Error>\n<Errors>", "</Error>\n</Errors>");
                req.LoadXml(wyn);
                if (req.DocumentElement.Name == "Errors")
                {
                    this._err = req.SelectSingleNode("//Errors/Error").InnerText;
                    return null;
                }
                else
                    if (req.DocumentElement.Name != "RoomTypes")
                    {
                        this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
                        return null;
                    }
                MemoryStream mem_stream = new MemoryStream(Encoding.UTF8.GetBytes(req.InnerXml));
                DataSet ds = new DataSet();
                ds.ReadXml(mem_stream);
                DataTable tab = ds.Tables["RoomType"];
                if (tab == null || tab.Rows.Count == 0)
                {
                    this._err = "No Room Type";
                    return null;
                }
                return tab;
            }
            catch (Exception err)
            {
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                return null;
            }
        }

        public  bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            // Always throws, whatever the arguments; the message says the portal does not accept
            // allotment without prices, so availability has to travel with a price through
            // SetPriceAndAllotment.
            throw new Exception("Portal nie obsługuje przesyłania allotmentu bez cen");
        }
        
        public bool AllowSendPrices { get { return false; } }

        /// <summary>
        /// Sends one price for a room type over a date range; returns true only when the reply root
        /// is SetPrice and its trimmed text is "True", otherwise false with Error set.
        /// </summary>
        public  bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            // F2 rounds to two decimals in the current culture and the Replace forces a dot, so
            // 149.5 becomes "149,50" under a comma culture and is sent as 149.50; dates go out as
            // yyyy-MM-dd.
            string xml = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<SetPrice>
    <UserToken>
	    <UserID>{0}</UserID>
	    <Password>{1}</Password>
        <HotelID>{2}</HotelID>
    </UserToken>
    <RoomTypeID>{4}</RoomTypeID>
    <DateFrom>{5}</DateFrom>
    <DateTill>{6}</DateTill>
    <Price>{7}</Price>
</SetPrice>

", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd), this._HotelID, this._reatePlanID, SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), price.ToString("F2").Replace(',', '.'));

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml);

            string wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");
            
            wyn = wys;

            try
            {
                req.LoadXml(wyn);
                if (req.DocumentElement.Name == "SetPrice")
                {
                    wyn = req.SelectSingleNode("SetPrice").InnerText.Trim();
                    if (wyn != null && wyn == "True")
                        return true;
                }
            }
            catch (Exception err)
            {
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                return false;
            }
            this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
            return false;
        }

        /// <summary>
        /// Sends the price and the available count for roomType across dtFrom to dtTill, with
        /// available written as a plain integer; success requires root SetPriceAndAllotment with
        /// trimmed text "True".
        /// </summary>
        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            string xml = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<SetPriceAndAllotment>
    <UserToken>
        <UserID>{0}</UserID>
        <Password>{1}</Password>
        <HotelID>{2}</HotelID>
    </UserToken>
    <RoomTypeID>{3}</RoomTypeID>
    <DateFrom>{4}</DateFrom>
    <DateTill>{5}</DateTill>
    <Price>{6}</Price>
    <AvailableAllotment>{7}</AvailableAllotment>
</SetPriceAndAllotment>
", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd), this._HotelID, SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), price.ToString("F2").Replace(',', '.'), available);

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml);

            string wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");
            
            wyn = wys;

            try
            {
                req.LoadXml(wyn);
                if (req.DocumentElement.Name == "SetPriceAndAllotment")
                {
                    wyn = req.SelectSingleNode("SetPriceAndAllotment").InnerText.Trim();
                    if (wyn != null && wyn == "True")
                        return true;
                }
            }
            catch (Exception err)
            {
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                return false;
            }
            this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
            return false;
        }

        /// <summary>
        /// Callers get one of three shapes: a RateInfo table, an empty DataTable when the reply is
        /// blank or has another root, or null on a parse failure (Error set) or when RatesInfo
        /// holds no RateInfo.
        /// </summary>
        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            // Built by concatenation; the indentation inside the verbatim string becomes
            // whitespace-only nodes that LoadXml drops, so it is not part of the InnerXml that is
            // posted.
            string xml = 
@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
            <GetRateAndAllotmentInfo>
                <UserToken>
                    <UserID>" + SecurityElement.Escape(this._user) + @"</UserID>
                    <Password>" + SecurityElement.Escape(this._passwd) + @"</Password>
                    <HotelID>" + this._HotelID + @"</HotelID>
                </UserToken>
                <RatePlanID>" + this._reatePlanID + @"</RatePlanID>
                <RoomTypeID>" + SecurityElement.Escape(roomType) + @"</RoomTypeID>
                <DateFrom>" + dtFrom.ToString("yyyy-MM-dd") + @"</DateFrom>
                <DateTill>" + dtTill.ToString("yyyy-MM-dd") + @"</DateTill>
            </GetRateAndAllotmentInfo>
";

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml);

            string wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");
            
            wyn = wys;
            // A blank or whitespace-only reply counts as no data rather than an error and leaves
            // Error unchanged.
            if (wyn.Trim() == "")
                return new DataTable();

            try
            {
                req.LoadXml(wyn);
                if (req.DocumentElement != null && req.DocumentElement.Name == "RatesInfo")
                {
                    MemoryStream mem_stream = new MemoryStream(Encoding.UTF8.GetBytes(req.InnerXml));
                    DataSet ds = new DataSet();
                    ds.ReadXml(mem_stream);
                    // When the reply has the RatesInfo root but no RateInfo elements, Tables
                    // lookup returns null, so this branch can return null without setting Error.
                    return ds.Tables["RateInfo"];
                }
                return new DataTable();
            }
            catch (Exception err)
            {
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                return null;
            }
        }
        
        /// <summary>
        /// Fetches orders from today onward when GetOrders is on; returns a DataSet on an Orders
        /// reply or an EMPTY Return, and null with Error set otherwise.
        /// </summary>
        public DataSet GetOrder()
        {
            // With fetching off, no request is sent and the caller receives a DataSet read from an
            // empty Orders document.
            if (!this._GetOrders)
            {
                String xml = @"<?xml version=""1.0"" encoding=""UTF-8"" ?><Orders></Orders>";
                MemoryStream mem_stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                DataSet ds = new DataSet();
                ds.ReadXml(mem_stream);

                return ds;
            }
            // Since is the local current day in yyyy-MM-dd, so each call asks again for everything
            // from today onward.
            String xml2 = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<GetOrders>
    <UserToken>
	    <UserID>{0}</UserID>
	    <Password>{1}</Password>
	    <HotelID>{2}</HotelID>
    </UserToken>
    <Since>{3}</Since>
</GetOrders>", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd), this._HotelID, DateTime.Today.ToString("yyyy-MM-dd"));

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml2);

            string wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");
            
            wyn = wys;

            try
            {
                req.LoadXml(wyn);
                if (req.DocumentElement.Name == "Orders")
                {
                    MemoryStream mem_stream = new MemoryStream(Encoding.UTF8.GetBytes(req.InnerXml));
                    DataSet ds = new DataSet();
                    ds.ReadXml(mem_stream);
                    DataTable tab = ds.Tables["Order"];
                    // An empty or missing Order table still returns the DataSet, but Error
                    // receives the exchange text so the empty answer can be inspected.
                    if (tab == null || tab.Rows.Count == 0)
                    {
                        this._err = "Wysłano:\r\n" + xml2 + "\r\n\r\nOdebrano:\r\n" + wys;
                        return ds;
                    }
                    return ds;
                }
                // The root itself matches //Return, so SelectSingleNode cannot return null here;
                // text EMPTY yields a DataSet whose single Order table has no columns or rows.
                if (req.DocumentElement.Name == "Return" && req.SelectSingleNode("//Return").InnerText == "EMPTY")
                {
                    DataSet ds2 = new DataSet();
                    ds2.Tables.Add("Order");
                    return ds2;
                }
            }
            catch (Exception err)
            {
                this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml2 + "\r\n\r\nOdebrano:\r\n" + wys;
                return null;
            }
            // Any other root, including Return with text other than EMPTY, ends here with null.
            this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml2 + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
            return null;
        }

        public DataSet GetAllOrders()
        {
            // Returns null without contacting the portal.
            return null;
        }
        
        /// <summary>
        /// Lists each ID as an OrderID element and returns true only for root SetOrders with
        /// trimmed text "True"; an empty array sends an empty Orders element.
        /// </summary>
        public bool SetOrders(string[] OrderIDs)
        {
            string xml = string.Format(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<SetOrders>
    <UserToken>
	    <UserID>{0}</UserID>
	    <Password>{1}</Password>
        <HotelID>{2}</HotelID>
    </UserToken>
    <Orders>
", SecurityElement.Escape(this._user), SecurityElement.Escape(this._passwd), this._HotelID);

            foreach (String orderID in OrderIDs)
            {
                // Appended in array order, so for n IDs the Orders element gets n OrderID
                // children.
                xml = xml + String.Format("\t    <OrderID>{0}</OrderID>\r\n", orderID);
            }
            xml = xml+@"    </Orders>
</SetOrders>";

            XmlDocument req = new XmlDocument();
            req.XmlResolver = null;
            req.LoadXml(xml);

            String wyn, wys;
            wys = CHttpWeb.PostXml(this._url, req.InnerXml, null, "text/xml");
            
            wyn = wys;

            // An empty reply skips parsing entirely; the error text below then quotes
            // req.InnerXml, which still holds the request rather than a reply.
            if (wyn != "")
                try
                {
                    req.LoadXml(wyn);
                    if (req.DocumentElement.Name == "SetOrders")
                    {
                        wyn = req.SelectSingleNode("SetOrders").InnerText.Trim();
                        if (wyn != null && wyn == "True")
                            return true;
                    }
                }
                catch (Exception err)
                {
                    this._err = err.ToString() + "\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + wys;
                    return false;
                }
            this._err = "Błąd.\r\n\r\nWysłano:\r\n" + xml + "\r\n\r\nOdebrano:\r\n" + req.InnerXml;
            return false;
        }

        public bool SetRatePlan(Rateplan rateplan, String sync_id)
        {
            // Returns false without contacting the portal.
            return false;
        }
    }
}
