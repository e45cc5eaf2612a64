/*
 * Connects a host application, through IPlugin, to a remote hotel system that takes XML requests
 * over HTTP POST. Each remote call runs the same way: a RequestBuilder is made from User and
 * Password, given a request body, serialized into one form field named "request", posted to URL by
 * CHttpWeb.Post, and the reply is loaded as a SOAP envelope whose body element decides the result.
 * GetOrder turns the reservation reply into a five-table DataSet joined by relations, and
 * GetRatePlans and GetRoomTypes read one configuration reply into simple tables. SetPrice and
 * SetAllotment push rates and availability, and SetPriceAndAllotment and SetRatePlan fan out over
 * them. User, Password and URL are read again on every call, so changing them affects the next
 * request.
 */
using System;
using System.Collections.Generic;
using KajWare.IxvaTo;
using KajWare.IxvaTo.PluginApiInterface;
using System.Data;
using System.Xml;

namespace CyveNia
{
    public class PlugIn : IPlugin
    {
        /// <summary>
        /// Backing fields for settings that are only stored and returned through their properties;
        /// nothing else in this class reads them.
        /// </summary>
        private string _currency; private bool _defPrice; private bool _pomBool2; private bool _pomBool3; private int _pomInt2; private int _pomInt3; private string _pomStr2; private string _pomStr3;

        public string Currency { get => _currency; set => _currency = value; }
        public bool AllowSendPrices { get { return true; } }
        public bool DefPrice { get => _defPrice; set => _defPrice = value; }
        public string Error { get { return _err; } }
        public bool GetOrders { get { return _GetOrders; } set { _GetOrders = value; } }
        /// <summary>
        /// Each assignment calls Register on the new host with this plugin, so the value assigned
        /// must not be null.
        /// </summary>
        public IPluginHost Host { get { return m_Host; } set { m_Host = value; m_Host.Register(this); } }
        public int HotelID { get { return _hotelID; } set { _hotelID = value; } }
        public int ID { get { return _id; } set { _id = value; } }
        public DateTime KWHLastAllto { get { return _KWHLastAllto; } set { _KWHLastAllto = value; } }
        public int KWHMonth { get { return _KWHMonth; } set { _KWHMonth = value; } }
        public bool KWHUserID { get { return _KWHUserID; } set { _KWHUserID = value; } }
        public bool MultiSet { get { return false; } }
        public bool AllowRoomClosing { get { return false; } }
        public DateTime DateLastGetOrder { get; set; }
        public bool NeedSetOrders { get { return false; } }
        public DataSet GetAllOrders() { return null; }
        /// <summary>
        /// The setter discards its value, so the name stays fixed.
        /// </summary>
        public string Name { get { return "Cyvenia"; } set {} }
        /// <summary>
        /// Label shown for PomBool1; the other Nazwa labels are empty strings.
        /// </summary>
        public string NazwaPomBool1 { get { return "Download Hotel System's default rates"; } }
        public string NazwaPomBool2 { get { return ""; } }
        public string NazwaPomBool3 { get { return ""; } }
        public string NazwaPomInt1 { get { return ""; } }
        public string NazwaPomInt2 { get { return ""; } }
        public string NazwaPomInt3 { get { return ""; } }
        public string NazwaPomStr1 { get { return ""; } }
        public string NazwaPomStr2 { get { return ""; } }
        public string NazwaPomStr3 { get { return ""; } }
        public string Note { get { return "IxvaTo & Hotel System Integration Spec"; } }
        public string Password { get { return _passwd; } set { _passwd = value; } }
        public bool Payment { get { return true; } }
        /// <summary>
        /// Holds the option labelled by NazwaPomBool1; this class stores it but does not read it
        /// when building requests or parsing orders.
        /// </summary>
        public bool PomBool1 { get { return _PomBool; } set { _PomBool = value; } }
        public bool PomBool2 { get => _pomBool2; set => _pomBool2 = value; }
        public bool PomBool3 { get => _pomBool3; set => _pomBool3 = value; }
        public int PomInt1 { get { return _PomInt; } set { _PomInt = value; } }
        public int PomInt2 { get => _pomInt2; set => _pomInt2 = value; }
        public int PomInt3 { get => _pomInt3; set => _pomInt3 = value; }
        public string PomStr1 { get { return _PomStr; } set { _PomStr = value; } }
        public string PomStr2 { get => _pomStr2; set => _pomStr2 = value; }
        public string PomStr3 { get => _pomStr3; set => _pomStr3 = value; }
        /// <summary>
        /// Stored for the host; the price and allotment methods take the rate plan as a parameter
        /// instead of reading this property.
        /// </summary>
        public string ReatePlanID { get { return _reatePlanID; } set { _reatePlanID = value; } }
        public string URL { get { return _url; } set { _url = value; } }
        public string User { get { return _user; } set { _user = value; } }
        public string Version { get { return _Version; } }
        public bool VisibleHotelID { get { return true; } }
        public bool VisibleReatePlanID { get { return true; } }

        #region Variables

        /// <summary>
        /// Default hotel number, used until the host sets HotelID.
        /// </summary>
        int _hotelID = 1;

        int _id = 0;

        /// <summary>
        /// Default endpoint, replaced through the URL property; every request in this class is
        /// posted to whatever this holds at call time.
        /// </summary>
        string _url = "https://pms.cyvenia.example/interface/ota/168";
        string _user;
        string _passwd;
        string _err;
        string _reatePlanID;

        bool _PomBool;
        int _PomInt;
        string _PomStr;

        string _Version = "0.1";

        bool _KWHUserID;
        DateTime _KWHLastAllto;
        int _KWHMonth;
        bool _GetOrders;

        IPluginHost m_Host;

        #endregion

        #region Standard IPlugin Functions

        public void ConfigForm()
        {
        }

        /// <summary>
        /// Returns true only when the ping reply's HS_PingRS element has a first child named
        /// Success. A missing HS_PingRS gives false. The Envelope and Body lookups have no null
        /// check, so a reply without them, or a reply that is not XML, reaches the caller as an
        /// exception.
        /// </summary>
        public bool Connect()
        {
            //hs ma autoryzację w tresci rządania
            RequestBuilder req = new RequestBuilder(User, Password);
            req.SetContent("<HS_PingRQ />");
            List<PostParam> par = new List<PostParam>();
            par.Add(new PostParam("request", req.ToString()));
            string response = CHttpWeb.Post(URL, par);
            XmlDocument doc = new XmlDocument();
            // With no resolver the parser does not fetch external resources named in the reply.
            doc.XmlResolver = null;
            doc.LoadXml(response);
            // XmlDocument's indexer matches the qualified name as written, so the reply must use
            // the soapenv prefix for the envelope and body to be found.
            XmlElement resp = (XmlElement)doc["soapenv:Envelope"]["soapenv:Body"]["HS_PingRS"];
            if (resp == null)
                return false;
            // The outcome is the name of the first child node: an empty Success element gives
            // true, and any other first child gives false.
            string pingValue = resp.FirstChild.Name;
            if (pingValue == "Success")
                return true;

            return false;
        }

        /// <summary>
        /// Builds an empty five-table DataSet first, so the same structure is returned whether or
        /// not reservations arrive. It then requests reservations and fills the tables. Order_Id,
        /// Rooms_Id, Room_Id and Prices_Id are counters made here, not identifiers from the remote
        /// system.
        /// </summary>
        public DataSet GetOrder()
        {
            /*  #######################   Define DataSet
                #
                #
                #   Structure is as below 
                #                                                                      <-------------------------------->
                #    +----------+        +----------+       +---------+       +---------+       +----------+
                #    |  Orders  |------- |  Rooms   |------ |  Room   |------ |  Prices |------ |  Price   |
                #    +--- ------+        +----------+       +---------+       +---------+       +----------+
                #
                #    |----------|        |----------|       |---------|       |---------|       |----------|
                #    | *Order_Id| 1    1 | *Order_Id| 1   1 |Rooms_Id | 1   1 |Room_Id  | 1   1 |Prices_Id |
                #    | OrderID  |        | Rooms_Id | 1   1 |*Room_Id |       |*Prices_Id       |Price     |         
                #    | OrderDate|        +----------+       |RatePlanId       +---------+       |Date      |
                #    | BookFrom |                           |RoomTypeID                         +----------+
                #    | NoNights |                           |RoomType |
                #    | Paid     |                           |BookFrom |
                #    | FirstName|                           |NoNights |
                #    | LastName |                           |RoomPrice|
                #    | Address  |                           |NumOfRooms
                #    | City     |                           |NumOfAdult
                #    | Telephone|                           |NumOfChildr
                #    | Email    |                           |MealType |
                #    | Comments |                           +---------+
                #    | CountryCode
                #    | Status   |
                #    | Partner  |
                #    +----------+                 
                #   '-' oznacza klucz glowny
                #   '*' oznacza klucz łączący tabele ze soba   
                #
                # Użyj pola Partner, aby określić od jakiego partnera rezerwacja przyszla
                # Uzyj pola status dla statusow odwolanych i ew. dla jakiś dodatkowych informacji
                # ##################################################################
                #
            */
            #region Define DataSet
            #region Orders
            System.Data.DataTable tabOrders = new System.Data.DataTable("Order");
            // NoNights is a string column here but an Int32 column in Room; the integer night
            // counts written later are converted to text by the column.
            System.Data.DataColumnCollection ColOrd = tabOrders.Columns;
            ColOrd.AddRange(new System.Data.DataColumn[] {
			   new System.Data.DataColumn("Order_Id",System.Type.GetType("System.Int32")),
			   new System.Data.DataColumn("OrderID",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("OrderDate",System.Type.GetType("System.DateTime")),
			   new System.Data.DataColumn("BookFrom",System.Type.GetType("System.DateTime")),
			   new System.Data.DataColumn("NoNights",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("Paid",System.Type.GetType("System.Decimal")),
			   new System.Data.DataColumn("FirstName",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("LastName",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("Address",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("City",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("Telephone",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("Email",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("Comments",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("CountryCode",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("Status",System.Type.GetType("System.String")),
			   new System.Data.DataColumn("Partner",System.Type.GetType("System.String"))
		  });

            // Link table holding one row per order, with Rooms_Id set equal to Order_Id.
            System.Data.DataTable tabRooms = new System.Data.DataTable("Rooms");
            System.Data.DataColumnCollection ColRooms = tabRooms.Columns;
            ColRooms.AddRange(new System.Data.DataColumn[] {
              new System.Data.DataColumn("Order_Id",System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("Rooms_Id",System.Type.GetType("System.Int32"))});

            // BookFrom is a string column, so the arrival DateTime written later is stored as its
            // text form.
            System.Data.DataTable tabRoom = new System.Data.DataTable("Room");
            System.Data.DataColumnCollection ColRoom = tabRoom.Columns;
            ColRoom.AddRange(new System.Data.DataColumn[] {
			  new System.Data.DataColumn("Rooms_Id",System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("Room_Id",System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("RatePlanId",System.Type.GetType("System.String")),
			  new System.Data.DataColumn("RoomTypeID",System.Type.GetType("System.String")),
			  new System.Data.DataColumn("RoomType",System.Type.GetType("System.String")),
			  new System.Data.DataColumn("BookFrom", System.Type.GetType("System.String")),
			  new System.Data.DataColumn("NoNights", System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("RoomPrice",System.Type.GetType("System.Decimal")),
			  new System.Data.DataColumn("NumberOfRooms",System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("NumberOfAdults",System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("NumberOfChildren",System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("MealType",System.Type.GetType("System.String"))});

            System.Data.DataTable tabPrices = new System.Data.DataTable("Prices");
            System.Data.DataColumnCollection ColPrices = tabPrices.Columns;
            ColPrices.AddRange(new System.Data.DataColumn[] {
			  new System.Data.DataColumn("Room_Id",System.Type.GetType("System.Int32")),
			  new System.Data.DataColumn("Prices_Id",System.Type.GetType("System.Int32"))});
            
            System.Data.DataTable tabPrice = new System.Data.DataTable("Price");
            System.Data.DataColumnCollection ColPrice = tabPrice.Columns;
            ColPrice.AddRange(new System.Data.DataColumn[] {
              new System.Data.DataColumn("Prices_Id",System.Type.GetType("System.Int32")),  
			  new System.Data.DataColumn("Price", System.Type.GetType("System.Decimal")),
			  new System.Data.DataColumn("Date", System.Type.GetType("System.DateTime"))});

            // Each table is added before the relation that names it, because the relations look
            // their columns up through dsGetOrdersOutput.Tables. A DataRelation made this way also
            // adds a unique constraint on the parent column and a foreign key constraint on the
            // child column, so parent rows must be added before the child rows that point to them.
            System.Data.DataSet dsGetOrdersOutput = new System.Data.DataSet("Orders");
            dsGetOrdersOutput.Tables.Add(tabOrders);
            dsGetOrdersOutput.Tables.Add(tabRooms);
            dsGetOrdersOutput.Relations.Add(new DataRelation("tabOrd_tabRooms", dsGetOrdersOutput.Tables["Order"].Columns["Order_Id"], dsGetOrdersOutput.Tables["Rooms"].Columns["Order_Id"]));
            dsGetOrdersOutput.Tables.Add(tabRoom);
            dsGetOrdersOutput.Relations.Add(new DataRelation("tabRooms_Room", dsGetOrdersOutput.Tables["Rooms"].Columns["Rooms_Id"], dsGetOrdersOutput.Tables["Room"].Columns["Rooms_Id"]));
            dsGetOrdersOutput.Tables.Add(tabPrices);
            dsGetOrdersOutput.Relations.Add(new DataRelation("Room_Prices", dsGetOrdersOutput.Tables["Room"].Columns["Room_Id"], dsGetOrdersOutput.Tables["Prices"].Columns["Room_Id"]));
            dsGetOrdersOutput.Tables.Add(tabPrice);
            dsGetOrdersOutput.Relations.Add(new DataRelation("Prices_Price", dsGetOrdersOutput.Tables["Prices"].Columns["Prices_Id"], dsGetOrdersOutput.Tables["Price"].Columns["Prices_Id"])); 
            #endregion
            #endregion
            #region Get Reservations
            // The body is only the HS_ReservationsRQ element, so the request carries no date range
            // or filter.
            RequestBuilder req = new RequestBuilder(User, Password);
            req.SetContent("<HS_ReservationsRQ />");
            List<PostParam> par = new List<PostParam>();
            par.Add(new PostParam("request", req.ToString()));
            string response = CHttpWeb.Post(URL, par);
            XmlDocument resElement = new XmlDocument();
            resElement.XmlResolver = null;
            resElement.LoadXml(response);
            // The reservations are read from an OTA_HotelResNotifRQ element inside the SOAP body.
            XmlElement reservations = (XmlElement)resElement["soapenv:Envelope"]["soapenv:Body"]["OTA_HotelResNotifRQ"];
            // #################   Jeżeli nie  ma rezerwacji zwraca zwykły DataSet z pustymi tabelami
            if (reservations == null)
            {
                return dsGetOrdersOutput;
            }
            // ###########################################################################################
            #region Parsing Reservation to DataSet
            int ordIndex=1;
            // ordIndex moves once per reservation and keys Order, Rooms and Room.Rooms_Id.
            // roomIndex runs across all reservations, so Room_Id and Prices_Id stay unique in the
            // whole set. For example, two reservations with two stays and then one stay give
            // Room_Id 1, 2 and 3.
            int roomIndex=1;
            DataTable tRoom = tabRoom;
            // Every child of HotelReservations is treated as one reservation and must carry
            // UniqueID, CreateDateTime and ResStatus attributes.
            foreach (XmlNode reservation in reservations["HotelReservations"].ChildNodes)
            {
                DataRow rOrd=tabOrders.NewRow();
                rOrd["Order_Id"]=ordIndex;
                rOrd["OrderID"]=reservation.Attributes["UniqueID"].Value;
                string createdOn = reservation.Attributes["CreateDateTime"].Value;                
                // DateTime.Parse uses the current culture, and if the text carries an offset or Z
                // it is converted to local time.
                rOrd["OrderDate"]=DateTime.Parse(createdOn);
                // The result is either the integer 0 or the amount text from the reply, and the
                // Decimal column converts it.
                rOrd["Paid"] = GetGuaranteePayment(reservation);
                // Fills the name, address, telephone and email columns of the same row and returns
                // that row.
                rOrd=GetCustomerInfo(rOrd, reservation);
                rOrd["CountryCode"] = "";
                //Wyciągamy status rezerwacji i wpisujemy do pola Status
                //jezeli rezerwacja jest odwołana to dodatkowo wpisujemy ilość dni do 0
                // i zmieniamy datę na datę bieżącą - jeżeli aplikacja nadal tego nie obsluguje
                //  nasze odwołane rezerwacje będą widoczne jako nowe dla bieżacego dnia
                string status=GetStatus(reservation);
                // An unknown ResStatus gives an empty status, which is handled like a confirmed
                // booking below.
                rOrd["Status"]=status;
                // Partner is a fixed constant for every order from this source.
                rOrd["Partner"] = "cyveNia";
                if (status != "Cancelled")
                {
                    // The order's BookFrom comes from the first RoomStay element only, even when
                    // the reservation has several stays.
                    string bookFrom = reservation["RoomStays"]["RoomStay"]["TimeSpan"].Attributes["Start"].Value;
                    rOrd["BookFrom"] = DateTime.Parse(bookFrom);
                }
                else
                {
                    // Zero nights marks the cancellation; the room-stay loop below keeps it even
                    // if the cancelled reservation still lists stays.
                    rOrd["NoNights"] = 0;
                    rOrd["BookFrom"] = DateTime.Now.Date;
                }
                // The order row must be in the table before its Rooms row is added, or the foreign
                // key constraint rejects the child.
                tabOrders.Rows.Add(rOrd);

                // One Rooms row per order, whatever the number of stays.
                DataRow rRooms = tabRooms.NewRow();
                rRooms["Order_Id"]=ordIndex;                
                rRooms["Rooms_Id"]=ordIndex;
                tabRooms.Rows.Add(rRooms);
                string comments = string.Empty;
                // Each child of RoomStays becomes one Room row, one Prices row and one Price row
                // per night.
                foreach (XmlNode roomStay in reservation["RoomStays"].ChildNodes)
                {
                    DateTime ArrivalDate = DateTime.Parse(roomStay["TimeSpan"].Attributes["Start"].Value); 
                    DateTime DepartureDate = DateTime.Parse(roomStay["TimeSpan"].Attributes["End"].Value);
                    // Days counts whole days between the two moments, so a stay from the 10th to
                    // the 13th gives 3. If the end time of day is earlier than the start time, a
                    // partial day is dropped.
                    int NumberOfNights = (DepartureDate - ArrivalDate).Days;
                    // The order keeps the night count of the last room stay; cancelled orders
                    // keep their 0.
                    if (status != "Cancelled")
                        rOrd["NoNights"] = NumberOfNights;
                    // double.Parse follows the current culture's decimal separator.
                    double amount = double.Parse(roomStay["Total"].Attributes["AmountAfterTax"].Value);
                    DataRow rRoom = tRoom.NewRow();
                    rRoom["Rooms_Id"]=ordIndex;
                    rRoom["Room_Id"]=roomIndex;
                    rRoom["RatePlanId"] = roomStay["RatePlans"]["RatePlan"].Attributes["RatePlanID"].Value;
                    rRoom["RoomTypeID"] = roomStay["RoomTypes"]["RoomType"].Attributes["RoomID"].Value;
                    // RoomType receives the running room counter as text, for example 3 for the
                    // third stay in the reply, not a type name from the reply.
                    rRoom["RoomType"] = roomIndex;
                    rRoom["BookFrom"] = ArrivalDate;
                    rRoom["NoNights"] = NumberOfNights;
                    // Each stay counts as exactly one room.
                    rRoom["NumberOfRooms"]=1;
                    // The amount is rounded to at most two decimals before the Decimal column
                    // converts the text, so 250.456 becomes 250.46 and 250.5 stays 250.5.
                    rRoom["RoomPrice"] = amount.ToString("0.##");
                    // The guest count is taken from the first GuestCount element and converted by
                    // the Int32 column; children are always recorded as 0.
                    rRoom["NumberOfAdults"] = roomStay["GuestCounts"]["GuestCount"].Attributes["Count"].Value;
                    rRoom["NumberOfChildren"] = 0;
                    rRoom["MealType"] = "";
                    tRoom.Rows.Add(rRoom);
                    // SpecialRequests is optional. When present, only the first SpecialRequest's
                    // Text is taken, and the texts of all stays are joined, each followed by a
                    // newline, into the order's Comments.
                    if (roomStay["SpecialRequests"] != null)
                    {
                        comments = comments + roomStay["SpecialRequests"]["SpecialRequest"]["Text"].InnerText + Environment.NewLine;
                    }
                    // Prices_Id is set equal to Room_Id, so each stay has exactly one Prices row
                    // linking it to its nightly prices.
                    DataRow rPrices=tabPrices.NewRow();
                    rPrices["Room_Id"] = roomIndex;
                    rPrices["Prices_Id"] = roomIndex;
                    tabPrices.Rows.Add(rPrices);
                    // The stay total is spread evenly over its nights, so 300 over 3 nights gives
                    // three Price rows of 100 dated the arrival day and the next two days. A stay
                    // of zero nights gets no Price rows.
                    for (int i = 0; i < NumberOfNights; i++)
                    {
                        int perDay = NumberOfNights>0 ? NumberOfNights : 1;
                        DataRow rPrice=tabPrice.NewRow();
                        rPrice["Prices_Id"]=roomIndex;
                        rPrice["Price"]=amount/perDay;
                        rPrice["Date"]=ArrivalDate.AddDays(i);
                        tabPrice.Rows.Add(rPrice);
                    }
                    roomIndex++;
                }


                // Comments is written after the stay loop because it collects text from every
                // stay.
                rOrd["Comments"]=comments;
                ordIndex++;
            }
            
            #endregion
            #endregion
            return dsGetOrdersOutput;
        }

        /// <summary>
        /// Maps Book, Modify and Cancel to Confirmed, Modified and Cancelled; any other value gives
        /// an empty string. A missing ResStatus attribute throws.
        /// </summary>
        private string GetStatus(XmlNode reservation)
        {
            string status = "";

            switch (reservation.Attributes["ResStatus"].Value)
            {
                case "Book":
                    status = "Confirmed";
                    break;
                case "Modify":
                    status = "Modified";
                    break;
                case "Cancel":
                    status = "Cancelled";
                    break;
            }
            return status;
        }

        /// <summary>
        /// Every element on the path must exist and have a first child, or a NullReferenceException
        /// is thrown. Address joins AddressLine and StreetNmbr with one space, so "Main St" and "5"
        /// give "Main St 5".
        /// </summary>
        private DataRow GetCustomerInfo(DataRow rOrd, XmlNode reservation)
        {
            XmlElement customer = reservation["ResGlobalInfo"]["Profiles"]["ProfileInfo"]["Profile"]["Customer"];
            rOrd["FirstName"] = customer["PersonName"]["GivenName"].FirstChild.Value;
            rOrd["LastName"] = customer["PersonName"]["Surname"].FirstChild.Value;
            rOrd["Address"] = customer["Address"]["AddressLine"].FirstChild.Value + " " + customer["Address"]["StreetNmbr"].FirstChild.Value;
            rOrd["City"] = customer["Address"]["CityName"].FirstChild.Value;
            rOrd["Telephone"] = customer["Telephone"].Attributes["PhoneNumber"].Value;
            rOrd["Email"] = customer["Email"].FirstChild.Value;
            return rOrd;
        }

        /// <summary>
        /// Only GuaranteeType DepositRequired can yield a nonzero value. Without DepositPayments it
        /// gives 0. Otherwise the Amount attribute of GuaranteePayment is used, and if that is
        /// missing, the Amount attribute of its AmountPercent child. The amount is returned as text
        /// from the reply. CC and every other type give 0.
        /// </summary>
        private object GetGuaranteePayment(XmlNode reservation)
        {
            XmlElement guarantee = reservation["ResGlobalInfo"]["Guarantee"];
            string value = guarantee.Attributes["GuaranteeType"].Value;
            switch (value)
            {
                case "DepositRequired":
                    XmlElement depositPayment = reservation["ResGlobalInfo"]["DepositPayments"];
                    if (depositPayment == null) 
                        return 0;
                    if (depositPayment["GuaranteePayment"].Attributes["Amount"] != null)
                        return depositPayment["GuaranteePayment"].Attributes["Amount"].Value;
                    else
                        return depositPayment["GuaranteePayment"]["AmountPercent"].Attributes["Amount"].Value;

                case "CC":
                    return 0;
            }
            return 0;
        }

        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            return null;
        }

        public DataTable GetPropertyList()
        {
            return null;
        }

        /// <summary>
        /// Sends the same configuration request as GetRoomTypes and reads its RatePlans section. It
        /// returns null when the body element or the section is missing. Each child becomes a row
        /// holding its ItemCode attribute and its first child's text.
        /// </summary>
        public DataTable GetRatePlans()
        {
            //hs ma autoryzację w tresci rządania
            RequestBuilder req = new RequestBuilder(User, Password);
            req.SetContent("<HS_ConfigurationRQ  />");
            List<PostParam> par = new List<PostParam>();
            par.Add(new PostParam("request", req.ToString()));
            string response = CHttpWeb.Post(URL, par);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(response);
            XmlElement resp = (XmlElement)doc["soapenv:Envelope"]["soapenv:Body"]["HS_ConfigurationRS"];
            if (resp == null)
                return null;
            XmlElement rplans = resp["RatePlans"];
            if (rplans == null)
                return null;
            DataTable ret = new DataTable("RatePlan");
            // Columns added by name only are string columns.
            ret.Columns.Add("RatePlanID");
            ret.Columns.Add("RateName");
            foreach (XmlNode node in rplans.ChildNodes)
            {
                DataRow dr = ret.NewRow();
                dr["RatePlanID"] = node.Attributes["ItemCode"].Value;
                dr["RateName"] = node.FirstChild.Value;
                ret.Rows.Add(dr);
            }
            return ret;
        }

        /// <summary>
        /// Sends the same configuration request as GetRatePlans but reads the RoomsTypes section
        /// into an unnamed table with ID and Description columns. It returns null when the body
        /// element or the section is missing.
        /// </summary>
        public DataTable GetRoomTypes()
        {
            //hs ma autoryzację w tresci rządania
            RequestBuilder req = new RequestBuilder(User, Password);
            req.SetContent("<HS_ConfigurationRQ  />");
            List<PostParam> par = new List<PostParam>();
            par.Add(new PostParam("request", req.ToString()));
            string response = CHttpWeb.Post(URL, par);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(response);
            XmlElement resp = (XmlElement)doc["soapenv:Envelope"]["soapenv:Body"]["HS_ConfigurationRS"];
            if (resp == null)
                return null;
            XmlElement rtypes = resp["RoomsTypes"];
            if (rtypes == null)
                return null;
            DataTable ret = new DataTable();
            ret.Columns.Add("ID");
            ret.Columns.Add("Description");
            foreach (XmlNode node in rtypes.ChildNodes)
            {
                DataRow dr = ret.NewRow();
                dr["ID"] = node.Attributes["ItemCode"].Value;
                dr["Description"] = node.FirstChild.Value;
                ret.Rows.Add(dr);
            }
            return ret;
        }

        /// <summary>
        /// The request body comes from RequestBuilder.BuildSetAllotment. The result follows the
        /// same Success rule as Connect, checked on OTA_HotelInvCountNotifRS.
        /// </summary>
        public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            /*hs ma autoryzację w tresci rządania*/
            RequestBuilder req = new RequestBuilder(User, Password);
            string content = req.BuildSetAllotment(roomType, dtFrom, dtTill, available);
            req.SetContent(content);
            List<PostParam> par = new List<PostParam>();
            par.Add(new PostParam("request", req.ToString()));
            string response = CHttpWeb.Post(URL, par);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(response);
            XmlElement resp = (XmlElement)doc["soapenv:Envelope"]["soapenv:Body"]["OTA_HotelInvCountNotifRS"];
            if (resp == null)
                return false;
            string pingValue = resp.FirstChild.Name;
            if (pingValue == "Success")
                return true;

            return false;
        }

        public bool SetOrders(string[] OrderIDs)
        {
            return false;
        }

        /// <summary>
        /// The request body comes from RequestBuilder.BuildSetPrice. The result follows the same
        /// Success rule as Connect, checked on OTA_HotelRateAmountNotifRS.
        /// </summary>
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            /*hs ma autoryzację w tresci rządania*/
            RequestBuilder req = new RequestBuilder(User, Password);
            string content = req.BuildSetPrice(roomType,reatePlanID, dtFrom, dtTill, price);
            req.SetContent(content);
            List<PostParam> par = new List<PostParam>();
            par.Add(new PostParam("request", req.ToString()));
            string response = CHttpWeb.Post(URL, par);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(response);
            XmlElement resp = (XmlElement)doc["soapenv:Envelope"]["soapenv:Body"]["OTA_HotelRateAmountNotifRS"];
            if (resp == null)
                return false;
            string pingValue = resp.FirstChild.Name;
            if (pingValue == "Success")
                return true;

            return false;
        }

        /// <summary>
        /// Every item is sent even after an earlier one fails, and the result is true only when all
        /// succeed. Items without a price send only availability, items with a price but no
        /// availability send only the price, and items with both send both. A null array throws.
        /// </summary>
        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            bool ret = true;            
            foreach (PriceAndAllot item in sPriceAndAllot)
            {
                bool currentRet = true;
                if (!item.price.HasValue)
                {
                    // An item with neither value set reaches this branch and sends availability 0.
                    currentRet =SetAllotment(item.roomType, item.reatePlanID, item.dtFrom, item.dtTill, item.available.HasValue ? item.available.Value : 0);
                    if (!currentRet)
                        ret = false;
                }
                else
                    if (!item.available.HasValue)
                    {
                        currentRet =SetPrice(item.roomType, item.reatePlanID, item.dtFrom, item.dtTill, item.price.HasValue ? item.price.Value : 0);
                        if (!currentRet)
                            ret = false;
                    }
                    else
                    {
                        currentRet = SetPriceAndAllotment(item.roomType, item.reatePlanID, item.dtFrom, item.dtTill, item.price.HasValue ? item.price.Value : 0, item.available.HasValue ? item.available.Value : 0);
                        if (!currentRet)
                            ret = false;
                    }
            }
            return ret;
        }

        /// <summary>
        /// SetAllotment runs even when SetPrice has failed, so availability is still sent. The
        /// result is true only when both calls succeed.
        /// </summary>
        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            bool retVal=SetPrice(roomType, reatePlanID, dtFrom, dtTill, price);
            if (!SetAllotment(roomType, reatePlanID, dtFrom, dtTill, available))
                return false;
            return retVal;
        }

        /// <summary>
        /// Every period is sent; false is returned when any SetPrice fails or an exception is
        /// thrown, and periods sent before it remain applied.
        /// </summary>
        public bool SetRatePlan(Rateplan rateplan, string sync_id)
        {
            try
            {
                bool ret = true;
                foreach (RateplanPeriod item in rateplan.Dates)
                {
                    // sync_id is passed as the rate plan. A period with no end date runs until
                    // DateTime.Now, including the current time of day.
                    if (!SetPrice(item.sync_room_id, sync_id, item.from, item.to ?? DateTime.Now, item.price))
                        ret = false;
                }
                return ret;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
