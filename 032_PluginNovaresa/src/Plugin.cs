/*
 * Implements IPlugin to connect a host application to a booking channel that exchanges XML
 * messages over HTTP. Configuration properties hold the endpoint, password and firm id. Each push
 * method builds an XML message with string.Format, can save the request and reply under a logs
 * folder, and posts the message to _url plus "acquittal" or "orders" through
 * CHttpWeb.PostXmlAuthorization. A push returns false when the reply contains an errors element
 * and appends those messages to Error. GetOrder pulls reservations into a DataSet of five related
 * tables, and SetOrders posts order references back in a confirmation message. Every request reads
 * _hotelID as id_firm and _passwd as the credential at call time, so those values must be set
 * before the operations run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using KajWare.IxvaTo.PluginApiInterface;
using System.Xml;
using System.IO;
using System.Data;
using System.Globalization;
using KajWare.IxvaTo;

namespace PluginNovaresa
{
    /// <summary>
    /// Holds no open connection, because each operation is one self-contained request. Apart from
    /// configuration and the host reference, the only state carried between calls is the error text
    /// in _err.
    /// </summary>
    public class PlugIn : IPlugin
    {
        private bool logs;





        DataTable tabRooms;
        DataTable tbaRatePlans;
        DataSet dsRez;

        private IPluginHost m_Host;
        CHttpWeb cHttpWeb = new CHttpWeb();
        private string _Name = "Novaresa API";
        private string _Note = "IxvaTo & Novaresa Integration Spec";
        private string _Version = "0.2";
        private int _id;
        /// <summary>
        /// Base address for requests. The operation names "acquittal" and "orders" are concatenated
        /// directly onto it, so the value needs its trailing slash, as the constructor default has.
        /// </summary>
        private string _url;
        private string _user;
        /// <summary>
        /// Passed as the credential argument to every PostXmlAuthorization call. _user is not sent
        /// in any request and is only kept for the User property.
        /// </summary>
        private string _passwd;
        /// <summary>
        /// Written into the id_firm attribute of every message. It stays 0 until HotelID is
        /// assigned.
        /// </summary>
        private int _hotelID;
        private string _reatePlanID;
        /// <summary>
        /// Text returned by Error. GetOrder replaces it whole when the reply cannot be parsed. The
        /// push and confirm methods append one "message;\r\n" entry per reported error, and no
        /// method here clears it.
        /// </summary>
        private string _err;
        private string _PomStr;
        private int _PomInt;
        private bool _PomBool;
        private bool _GetOrders;
        private bool _KWHUserID;
        private int _KWHMonth;
        private DateTime _KWHLastAllto;
        private string status = "";
        private string token = "";

        #region IPlugin Members

        #region PomInt1
        public string NazwaPomInt1 { get { return ""; } }
        public int PomInt1
        {
            get { return _PomInt; }
            set { _PomInt = value; }
        }
        #endregion
        #region PomStr1
        public string NazwaPomStr1 { get { return ""; } }
        public string PomStr1
        {
            get { return _PomStr; }
            set { _PomStr = value; }
        }
        #endregion
        #region PomBool1
        /// <summary>
        /// Caption the host can show next to the PomBool1 setting.
        /// </summary>
        public string NazwaPomBool1 { get { return "Download Novaresa default rates"; } }
        public bool PomBool1
        {
            get { return _PomBool; }
            set { _PomBool = value; }
        }
        #endregion

        public string Note
        {
            get { return "IxvaTo & Novaresa Integration Spec"; }
        }
        public string Version
        {
            get { return _Version; }
        }

        /// <summary>
        /// Starts with empty credentials, the default endpoint and zeroed helper settings. HotelID
        /// stays 0 until the host assigns it.
        /// </summary>
        public PlugIn()
        {
            _user = "";
            _passwd = "";
            _url = "http://preprod.novaresa.net/api/";
            _PomInt = 0;
            _PomStr = "";
        }
        public bool Payment
        {
            get { return true; }
        }
        public void ConfigForm()
        {
            ConfigForm cf = new ConfigForm();
            cf.ShowDialog();
        }
        public bool VisibleHotelID { get { return true; } }
        public bool VisibleReatePlanID { get { return true; } }

        /// <summary>
        /// Logging is on only while a logs.txt file exists in the application's startup folder.
        /// Because the file is checked on every read, creating or deleting the file switches
        /// logging without a restart.
        /// </summary>
        public bool Logs
        {
            get { return File.Exists(Application.StartupPath + @"\logs.txt"); } set { logs = value; }
        }
        /// <summary>
        /// Builds a timestamp for log file names without zero padding, so a time of 9:05:07 gives
        /// the suffix 9_5_7. Only whole seconds are included, so two logs saved in the same second
        /// get the same name.
        /// </summary>
        public string GetDate()
        {
            return DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second;
        }

        /// <summary>
        /// Assigning a host immediately registers this plugin with it, so the host must be non-null
        /// when the property is set.
        /// </summary>
        public IPluginHost Host
        {
            get
            {
                return m_Host;
            }
            set
            {
                m_Host = value;
                m_Host.Register(this);
            }
        }
        public bool AllowRoomClosing
        {
            get { return false; }
        }
        public string Currency { get; set; }
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }

        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        public string Password
        {
            get { return _passwd; }
            set { _passwd = value; }
        }

        public int HotelID
        {
            get { return _hotelID; }
            set { _hotelID = value; }
        }

        public string ReatePlanID
        {
            get { return _reatePlanID; }
            set { _reatePlanID = value; }
        }
        public string Error
        {
            get { return _err; }
        }
        public bool GetOrders
        {
            get
            {
                return _GetOrders;
            }
            set
            {
                _GetOrders = value;
            }
        }
        public bool KWHUserID
        {
            get
            {
                return _KWHUserID;
            }
            set
            {
                _KWHUserID = value;
            }
        }
        public int KWHMonth
        {
            get
            {
                return _KWHMonth;
            }
            set
            {
                _KWHMonth = value;
            }
        }
        public DateTime KWHLastAllto
        {
            get
            {
                return _KWHLastAllto;
            }
            set
            {
                _KWHLastAllto = value;
            }
        }
        /// <summary>
        /// Callers receive null here, not an empty table.
        /// </summary>
        public DataTable GetPropertyList()
        {
            return null;
        }

        #region Interfejs zapasowy
        public bool MultiSet { get { return true; } }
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
        #endregion

        /// <summary>
        /// No session is opened, because the password travels with every request. This returns true
        /// without contacting the server.
        /// </summary>
        public bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Offers a single fixed plan with RatePlanID 0. The push methods do not put the rate plan
        /// argument into the XML they send.
        /// </summary>
        public DataTable GetRatePlans()
        {
            DataTable tab =new DataTable("RatePlan");
            tab.Columns.Add("RatePlanID");
            tab.Columns.Add("RateName");
            tab.Rows.Add(0, "Novaresa");
            
            return tab;

        }

        /// <summary>
        /// Returns only the ID and Description columns, with no rows.
        /// </summary>
        public DataTable GetRoomTypes()
        {
            DataTable tab = new DataTable();
            tab.Columns.Add("ID");
            tab.Columns.Add("Description");
            return tab;
        }
      
        /// <summary>
        /// Sends one availability range for one product, with the room type as the product id. On
        /// success or on a reported error it also writes a KWLogs entry; the other push methods do
        /// not.
        /// </summary>
        public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            XmlDocument xmlDocGet = new XmlDocument();
            xmlDocGet.XmlResolver = null;
            XmlDeclaration xmldecSend = xmlDocGet.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDocGet.InsertBefore(xmldecSend, xmlDocGet.DocumentElement);

            // Dates use yyyy-MM-dd and the range is inclusive as sent. For example, room type 12
            // with 3 rooms from day 1 to day 5 becomes qty='3' on product id='12'. Values are
            // inserted into single-quoted attributes without escaping.
            string SendXML = string.Format( @"
<message>
<inventoryUpdate id_firm='{4}'>
<product id='{0}'>
    <inventory>
        <availability qty='{1}' date_from='{2}' date_to='{3}'></availability>
    </inventory>
</product>
</inventoryUpdate>
</message>", roomType, available, dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), _hotelID);

            // Parsing the formatted string checks that it is well-formed XML. A parse exception
            // propagates to the caller.
            xmlDocGet.LoadXml(SendXML);
            // Request and reply logs use the prefixes SetAllotmentR_ and SetAllotmentA_. Failures
            // while writing a log are swallowed so they never stop the update.
            if (Logs)
            {
                try
                {
                    Directory.CreateDirectory(Application.StartupPath + @"\logs");
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetAllotmentR_" + GetDate() + ".xml");
                }
                catch { }
            }
            // The reply body replaces the request in the same document. If the reply is not XML,
            // LoadXml throws and the exception leaves the method.
            string returnXML = CHttpWeb.PostXmlAuthorization(_url + "acquittal", xmlDocGet.InnerXml, _passwd, "");
            xmlDocGet.LoadXml(returnXML);
            if (Logs)
            {
                try
                {
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetAllotmentA_" + GetDate() + ".xml");
                }
                catch { }
            }
            // The search runs below the reply's root element. Any errors element there marks the
            // whole update as failed, even if it has no children.
            XmlNode errors = xmlDocGet.DocumentElement.SelectSingleNode(".//errors");

            if (errors != null)
            {
                // Whitespace or text children have no attributes, and neither does an error
                // without a message attribute. The empty catch skips them, so only real messages
                // reach _err.
                foreach (XmlNode error in errors.ChildNodes)
                {
                    try
                    { _err += error.Attributes["message"].Value + ";\r\n"; }
                    catch { }
                }
                // The error text in this log is the whole accumulated _err, which can include
                // messages from earlier calls.
                KWLogs.SaveLog("SetAllotment", string.Format("roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; Wynik: \r\n{4}", roomType, dtFrom.Date.ToShortDateString(), dtTill.Date.ToShortDateString(), available, _err));
                return false;
            }

            KWLogs.SaveLog("SetAllotment", string.Format("roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; Wynik: {4}", roomType, dtFrom.Date.ToShortDateString(), dtTill.Date.ToShortDateString(), available, "OK"));
            return true;
        }

        /// <summary>
        /// Sends availability and price for the same product and date range in one message. This
        /// makes a single round trip instead of calling SetAllotment and SetPrice separately.
        /// </summary>
        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            XmlDocument xmlDocGet = new XmlDocument();
            xmlDocGet.XmlResolver = null;
            XmlDeclaration xmldecSend = xmlDocGet.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDocGet.InsertBefore(xmldecSend, xmlDocGet.DocumentElement);

            // F2 keeps two decimals, and replacing the comma fixes cultures that use a comma
            // decimal separator. For example, 89.5 becomes "89,50" under such a culture and is
            // sent as "89.50".
            string SendXML = string.Format(@"
<message>
<inventoryUpdate id_firm='{4}'>
<product id='{0}'>
    <inventory>
        <availability qty='{1}' date_from='{2}' date_to='{3}'></availability>
    </inventory>
    <prices>
        <price value='{5}' date_from='{2}' date_to='{3}'> </price>
    </prices>
</product>
</inventoryUpdate>
</message>", roomType, available, dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), _hotelID, price.ToString("F2").Replace(",", "."));

            xmlDocGet.LoadXml(SendXML);
            if (Logs)
            {
                try
                {
                    Directory.CreateDirectory(Application.StartupPath + @"\logs");
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetAllotmentR_" + GetDate() + ".xml");
                }
                catch { }
            }

            string returnXML = CHttpWeb.PostXmlAuthorization(_url + "acquittal", xmlDocGet.InnerXml, _passwd, "");
            xmlDocGet.LoadXml(returnXML);
            if (Logs)
            {
                try
                {
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetAllotmentA_" + GetDate() + ".xml");
                }
                catch { }
            }
            XmlNode errors = xmlDocGet.DocumentElement.SelectSingleNode(".//errors");

            if (errors != null)
            {
                foreach (XmlNode error in errors.ChildNodes)
                {
                    try
                    { _err += error.Attributes["message"].Value + ";\r\n"; }
                    catch { }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns only the RatesInfo column layout, with no rows and no request to the server.
        /// </summary>
        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            DataTable dt = new DataTable("RatesInfo");
            dt.Columns.AddRange(new DataColumn[] { new DataColumn("RoomTypeID", System.Type.GetType("System.Int32")), new DataColumn("RatePlanID", System.Type.GetType("System.Int32")), new DataColumn("RateDate", System.Type.GetType("System.DateTime")), new DataColumn("Price", System.Type.GetType("System.Decimal")), new DataColumn("Allotment", System.Type.GetType("System.Int32")) });
            return dt;

        

           
        }

        /// <summary>
        /// Same flow as SetAllotment, but the message carries only a prices element. Logs use the
        /// SetPriceR_ and SetPriceA_ prefixes.
        /// </summary>
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            XmlDocument xmlDocGet = new XmlDocument();
            xmlDocGet.XmlResolver = null;
            XmlDeclaration xmldecSend = xmlDocGet.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDocGet.InsertBefore(xmldecSend, xmlDocGet.DocumentElement);

            string SendXML = string.Format(@"
<message>
<inventoryUpdate id_firm='{4}'>
<product id='{0}'>
    <prices>
        <price value='{1}' date_from='{2}' date_to='{3}'></price>
    </prices>
</product>
</inventoryUpdate>
</message>", roomType, price.ToString("F2").Replace(",", "."), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), _hotelID);

            xmlDocGet.LoadXml(SendXML);
            if (Logs)
            {
                try
                {
                    Directory.CreateDirectory(Application.StartupPath + @"\logs");
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetPriceR_" + GetDate() + ".xml");
                }
                catch { }
            }

            string returnXML = CHttpWeb.PostXmlAuthorization(_url + "acquittal", xmlDocGet.InnerXml, _passwd, "");
            xmlDocGet.LoadXml(returnXML);
            if (Logs)
            {
                try
                {
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetPriceA_" + GetDate() + ".xml");
                }
                catch { }
            }
            XmlNode errors = xmlDocGet.DocumentElement.SelectSingleNode(".//errors");

            if (errors != null)
            {
                foreach (XmlNode error in errors.ChildNodes)
                {
                    try
                    { _err += error.Attributes["message"].Value + ";\r\n"; }
                    catch { }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fetches orders with display_all='true' and builds a DataSet of nested tables: Order to
        /// Rooms to Room to Prices to Price. A reply that cannot be parsed returns null with
        /// details in Error. Missing elements in the reply either leave columns empty or throw,
        /// depending on where they are read.
        /// </summary>
        public DataSet GetOrder()
        {
            DataSet ret = new DataSet();
            XmlDocument xmlDocSend = new XmlDocument();
            XmlDeclaration xmldecSend = xmlDocSend.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlDocument xmlDocGet = new XmlDocument();
            xmlDocGet.XmlResolver = null;
            XmlDeclaration xmldecGet = xmlDocGet.CreateXmlDeclaration("1.0", "utf-8", null);

            xmlDocSend.InsertBefore(xmldecSend, xmlDocSend.DocumentElement);
            xmlDocGet.InsertBefore(xmldecGet, xmlDocGet.DocumentElement);
            int i = 0;
            // The loop body runs exactly once. Its return on a parse failure ends the whole method
            // before any table is built.
            for (i = 0; i < 1; i++)
            {
                xmlDocSend.LoadXml(string.Format(@"<message>
 <orders id_firm='{0}'
display_all='true' />
 </message>", _hotelID));
                if (Logs)
                {
                    try
                    {
                        Directory.CreateDirectory(Application.StartupPath + @"\logs");
                        xmlDocSend.Save(Application.StartupPath + @"\logs\GetOrderR_" + GetDate() + ".xml");
                    }
                    catch { }
                }
                string stringReceive = CHttpWeb.PostXmlAuthorization(_url + "orders", xmlDocSend.InnerXml, _passwd, "");
                try
                {
                    // Replaces the text "</error>\n<errors>" with "</error>\n</errors>" before
                    // parsing, so a reply that reopens <errors> instead of closing it still loads.
                    stringReceive = stringReceive.Replace("</error>\n<errors>", "</error>\n</errors>");
                    xmlDocGet.LoadXml(stringReceive);
                    if (Logs)
                    {
                        try
                        {
                            xmlDocGet.Save(Application.StartupPath + @"\logs\GetOrderA_" + GetDate() + ".xml");
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {

                    // Records the exception, the sent document's text and the raw reply, so the
                    // failure can be diagnosed from Error alone.
                    _err = ex.ToString() + "\r\n\r\nWysłano:\r\n" + xmlDocSend.InnerText + "\r\n\r\nOdebrano:\r\n" + stringReceive;
                    return null;
                }

            }



            // Order holds one row per reservation. Order_Id is a local sequence number, and
            // OrderID holds the channel's reference.
            DataTable tabOrders = new DataTable("Order");
            tabOrders.Columns.AddRange(new DataColumn[] { new DataColumn("Order_Id", System.Type.GetType("System.Int32")), new DataColumn("OrderID", System.Type.GetType("System.String")), new DataColumn("OrderDate", System.Type.GetType("System.DateTime")), new DataColumn("BookFrom", System.Type.GetType("System.DateTime")), new DataColumn("NoNights", System.Type.GetType("System.String")), new DataColumn("Paid", System.Type.GetType("System.Decimal")), new DataColumn("FirstName", System.Type.GetType("System.String")), new DataColumn("LastName", System.Type.GetType("System.String")), new DataColumn("Address", System.Type.GetType("System.String")), new DataColumn("City", System.Type.GetType("System.String")), new DataColumn("Telephone", System.Type.GetType("System.String")), new DataColumn("Email", System.Type.GetType("System.String")), new DataColumn("Comments", System.Type.GetType("System.String")), new DataColumn("CountryCode", System.Type.GetType("System.String")), new DataColumn("Status", System.Type.GetType("System.String")), new DataColumn("Partner", System.Type.GetType("System.String")) });
            DataTable tabRooms = new DataTable("Rooms");
            tabRooms.Columns.AddRange(new DataColumn[] { new DataColumn("Order_Id", System.Type.GetType("System.Int32")), new DataColumn("Rooms_Id", System.Type.GetType("System.Int32")) });
            DataTable tabRoom = new DataTable("Room");
            tabRoom.Columns.AddRange(new DataColumn[] { new DataColumn("Rooms_Id", System.Type.GetType("System.Int32")), new DataColumn("Room_Id", System.Type.GetType("System.Int32")), new DataColumn("RatePlanId", System.Type.GetType("System.String")), new DataColumn("RoomTypeID", System.Type.GetType("System.String")), new DataColumn("RoomType", System.Type.GetType("System.String")), new DataColumn("BookFrom", System.Type.GetType("System.String")), new DataColumn("NoNights", System.Type.GetType("System.Int32")), new DataColumn("RoomPrice", System.Type.GetType("System.Decimal")), new DataColumn("NumberOfRooms", System.Type.GetType("System.Int32")), new DataColumn("NumberOfAdults", System.Type.GetType("System.Int32")), new DataColumn("NumberOfChildren", System.Type.GetType("System.Int32")), new DataColumn("MealType", System.Type.GetType("System.String")) });
            DataTable tabPrices = new DataTable("Prices");
            tabPrices.Columns.AddRange(new DataColumn[] { new DataColumn("Room_Id", System.Type.GetType("System.Int32")), new DataColumn("Prices_Id", System.Type.GetType("System.Int32")) });
            DataTable tabPrice = new DataTable("Price");
            tabPrice.Columns.AddRange(new DataColumn[] { new DataColumn("Prices_Id", System.Type.GetType("System.Int32")), new DataColumn("Price", System.Type.GetType("System.Decimal")), new DataColumn("Date", System.Type.GetType("System.DateTime")) });
            DataSet ds = new DataSet("Orders");
            ds.Tables.Add(tabOrders);
            ds.Tables.Add(tabRooms);
            // Each DataRelation adds a unique constraint on the parent key and a foreign key on
            // the child. Parent rows must therefore be added before their children, and every key
            // counter below must stay unique.
            ds.Relations.Add(new DataRelation("tabOrd_tabRooms", ds.Tables["Order"].Columns["Order_Id"], ds.Tables["Rooms"].Columns["Order_Id"]));

            ds.Tables.Add(tabRoom);
            ds.Relations.Add(new DataRelation("tabRooms_Room", ds.Tables["Rooms"].Columns["Rooms_Id"], ds.Tables["Room"].Columns["Rooms_Id"]));

            ds.Tables.Add(tabPrices);
            ds.Relations.Add(new DataRelation("Room_Prices", ds.Tables["Room"].Columns["Room_Id"], ds.Tables["Prices"].Columns["Room_Id"]));
            ds.Tables.Add(tabPrice);
            ds.Relations.Add(new DataRelation("Prices_Price", ds.Tables["Prices"].Columns["Prices_Id"], ds.Tables["Price"].Columns["Prices_Id"]));

            // Numeric attributes from the reply are parsed with a culture whose decimal separator
            // is a dot. A value like 123.45 then reads the same on any machine.
            CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture.Clone() as CultureInfo;
            ci.NumberFormat.NumberDecimalSeparator = ".";
            // i numbers orders from 1 and serves as both Order_Id and Rooms_Id, giving one Rooms
            // row per order.
            i = 1;
            // pokID counts rooms across all orders. It stays unique as both Room_Id and Prices_Id.
            int pokID = 1;

            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            foreach (XmlNode xmlNode in xmlDocGet.DocumentElement["orders"].ChildNodes)
            {
                DataRow drOrder = tabOrders.NewRow();
                drOrder["Order_Id"] = i;
                DateTime nowDate = DateTime.Now;
                XmlNode xmlCustomer = xmlNode.SelectSingleNode("customer");
                XmlNode xmlArrival = xmlNode.SelectSingleNode("arrival");
                XmlNode xmlComment = xmlNode.SelectSingleNode("comment");
                XmlNode xmlPaymentMessage = xmlNode.SelectSingleNode("payment_message");
                // These lookups sit outside the try block. An order with no customer or products
                // element throws a NullReferenceException that leaves GetOrder.
                XmlNode xmlContact = xmlCustomer["contact"];
                XmlNode xmlAddress = xmlCustomer["address"];
                XmlNode xmlProduct = xmlNode["products"]["product"];
                XmlNode xmlProducts = xmlNode["products"];

                // One missing attribute stops the rest of this block. The row is still added, with
                // the remaining columns left null.
                try
                {
                    drOrder["FirstName"] = xmlCustomer.Attributes["firstname"].Value;
                    drOrder["LastName"] = xmlCustomer.Attributes["lastname"].Value;
                    drOrder["City"] = xmlAddress.Attributes["city"].Value;
                    drOrder["Address"] = xmlAddress.Attributes["cp"].Value + " " + xmlAddress.Attributes["city"].Value + " " + xmlAddress.Attributes["adrs"].Value;

                    drOrder["Telephone"] = xmlContact.Attributes["phone"].Value;
                    drOrder["CountryCode"] = xmlAddress.Attributes["iso_code"].Value;
                    drOrder["Email"] = xmlContact.Attributes["email"].Value;
                    drOrder["OrderID"] = xmlNode.Attributes["reference"].Value;
                    try
                    {
                        // A bad order date shows a message box and continues, leaving OrderDate
                        // empty.
                        drOrder["OrderDate"] = DateTime.ParseExact(xmlNode.Attributes["date"].Value, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                    }
                    catch (Exception ex) { MessageBox.Show("Date conversion error order- " + drOrder["OrderID"].ToString() + ": " + ex.InnerException); }


                    // The order-level arrival date and night count come from the first product
                    // only.
                    DateTime mydateFrom = DateTime.ParseExact(xmlProduct["stays"].Attributes["date_from"].Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    DateTime mydateTo = DateTime.ParseExact(xmlProduct["stays"].Attributes["date_to"].Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    drOrder["BookFrom"] = mydateFrom;
                    // The night count is the difference in whole days. A stay from day 10 to day
                    // 13 gives 3.
                    drOrder["NoNights"] = (mydateTo - mydateFrom).Days;

                    drOrder["Paid"] = decimal.Parse(xmlNode.Attributes["total_paid_ttc"].Value, ci);
                    String comments = "";
                    try
                    {
                        // The arrival hour and paid amount form the first line. The order comment
                        // and payment message are then joined with no separator between them.
                        comments += "Arrival hour: " + xmlArrival.Attributes["hours"].Value + "\r\nPaid: " + xmlNode.Attributes["total_paid_ttc"].Value;
                        comments += "\r\n" + xmlComment.FirstChild.Value + xmlPaymentMessage.FirstChild.Value;
                        drOrder["Comments"] = comments;

                    }
                    catch { drOrder["Comments"] = comments; }

                    drOrder["Partner"] = xmlNode.Attributes["channel_name"].Value;

                    // Only the exact status value "Annulé" maps to Cancelled. Any other value maps
                    // to Confirmed, and a missing status attribute leaves Status null.
                    if (xmlNode.Attributes["status"].Value == "Annulé")
                        drOrder["Status"] = "Cancelled";
                    else
                        drOrder["Status"] = "Confirmed";
                }
                catch { }
                // The order row is added before its Rooms row, which satisfies the foreign key on
                // Order_Id.
                tabOrders.Rows.Add(drOrder);


                DataRow drRooms = tabRooms.NewRow();
                drRooms["Order_Id"] = i;
                drRooms["Rooms_Id"] = i;
                tabRooms.Rows.Add(drRooms);
                // Every child of products becomes a Room row. Unlike the order row, no try block
                // guards these parses, so a missing attribute throws out of GetOrder.
                foreach (XmlNode xmlNod in xmlProducts.ChildNodes)
                {
                    DataRow drRoom = tabRoom.NewRow();
                    drRoom["Rooms_Id"] = i;
                    drRoom["Room_Id"] = pokID;
                    drRoom["RatePlanId"] = DBNull.Value;
                    drRoom["RoomTypeID"] = xmlNod.Attributes["id"].Value;
                    drRoom["RoomType"] = xmlNod.Attributes["name"].Value;
                    drRoom["BookFrom"] = DateTime.ParseExact(xmlNod["stays"].Attributes["date_from"].Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    drRoom["NumberOfRooms"] = Convert.ToInt32(xmlNod.Attributes["quantity"].Value);
                    drRoom["NumberOfAdults"] = Convert.ToInt32(xmlNod.Attributes["nb_adult"].Value);
                    drRoom["NumberOfChildren"] = Convert.ToInt32(xmlNod.Attributes["nb_child"].Value);
                    // The nights for each room come from that product's own stays range, not from
                    // the order's first product.
                    drRoom["NoNights"] = (DateTime.ParseExact(xmlNod["stays"].Attributes["date_to"].Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) - DateTime.ParseExact(xmlNod["stays"].Attributes["date_from"].Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)).Days;

                    // RoomPrice is the product total plus the total of every option except "Taxe
                    // de séjour". For example, 200.00 plus an option named "Petit déjeuner" at
                    // 30.00 and a tax of 5.00 gives 230.00, with MealType set to Breakfast.
                    decimal roomPrice = decimal.Parse(xmlNod.Attributes["total_price"].Value, ci);
                    foreach (XmlNode item in xmlNod["options"].ChildNodes)
                    {
                        if (item.Attributes["name"].Value != "Taxe de séjour")
                        {
                            if (item.Attributes["name"].Value == "Petit déjeuner")//optiony
                                drRoom["MealType"] = "Breakfast";

                            roomPrice += decimal.Parse(item.Attributes["total_price"].Value, ci);
                        }
                    }
                    drRoom["RoomPrice"] = roomPrice;
                    tabRoom.Rows.Add(drRoom);
                    pokID++;




                    // Each room gets one Prices row that reuses its Room_Id as Prices_Id. This
                    // links the room to its nightly Price rows.
                    DataRow drPrices = tabPrices.NewRow();

                    drPrices["Room_Id"] = drRoom["Room_Id"];
                    drPrices["Prices_Id"] = drRoom["Room_Id"];
                    tabPrices.Rows.Add(drPrices);

                    // One Price row is added per child of stays, matched by position j to the j-th
                    // child of each option's stays_o.
                    for (int j = 0; j < xmlNod["stays"].ChildNodes.Count; j++)
                    {

                        DataRow drPrice = tabPrice.NewRow();
                        // Here every option, tax included, is added to the nightly amount. A night
                        // of 100.00 with option entries of 15.00 and 2.50 stores 117.50. An option
                        // with no entry at position j adds 0.
                        decimal price = decimal.Parse(xmlNod["stays"].ChildNodes[j].Attributes["amount"].Value, ci);
                        drPrice["Prices_Id"] = drRoom["Room_Id"];
                        foreach (XmlNode item in xmlNod["options"].ChildNodes)
                        {
                            decimal xa = 0;
                            try
                            {
                                xa = decimal.Parse(item["stays_o"].ChildNodes[j].Attributes["amount"].Value, ci);
                            }
                            catch { }
                            price += xa;
                        }
                        drPrice["Price"] = price;
                        drPrice["Date"] = DateTime.ParseExact(xmlNod["stays"].ChildNodes[j].Attributes["date"].Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        tabPrice.Rows.Add(drPrice);
                    }

                }
                // Advances the order key only after all of its rooms are added.
                i++;
            }
            return ds;
        }
        /// <summary>
        /// Returns null, not an empty DataSet.
        /// </summary>
        public DataSet GetAllOrders()
        {
            return null;
        }
        /// <summary>
        /// Confirms the given order references with the channel by listing them under success in a
        /// confirmation message. Errors in the reply return false and are appended to Error.
        /// </summary>
        public bool SetOrders(string[] OrderIDs)
        {
            // With no references there is nothing to confirm, so true is returned without a
            // request.
            if (OrderIDs.Length == 0)
                return true;

            XmlDocument xmlDocGet = new XmlDocument();
            xmlDocGet.XmlResolver = null;
            XmlDeclaration xmldecSend = xmlDocGet.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDocGet.InsertBefore(xmldecSend, xmlDocGet.DocumentElement);
            string s = "";
            for (int i = 0; i < OrderIDs.Length; i++)
            {
                // Each reference becomes its own order element, placed into single-quoted
                // attributes as given.
                s += string.Format("<order reference='{0}' />", OrderIDs[i]) + "\r\n";
            }
            string xml = string.Format(@"
<message>
 <confirmation id_firm='{0}'>
 <success>
{1}
 </success>
 </confirmation>
 </message>
", _hotelID, s);
            xmlDocGet.LoadXml(xml);
            if (Logs)
            {
                try
                {
                    Directory.CreateDirectory(Application.StartupPath + @"\logs");
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetOrdersR_" + GetDate() + ".xml");
                }
                catch { }
            }

            // Confirmation goes to the same orders endpoint that GetOrder reads from, and is
            // distinguished only by the message content.
            string returnXML = CHttpWeb.PostXmlAuthorization(_url + "orders", xmlDocGet.InnerXml, _passwd, "");
            xmlDocGet.LoadXml(returnXML);
            if (Logs)
            {
                try
                {
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetOrdersA_" + GetDate() + ".xml");

                }
                catch { }
            }
            XmlNode errors = xmlDocGet.DocumentElement.SelectSingleNode(".//errors");

            if (errors != null)
            {
                foreach (XmlNode error in errors.ChildNodes)
                {
                    try
                    { _err += error.Attributes["message"].Value + ";\r\n"; }
                    catch { }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Batches many products into one inventoryUpdate message. The template for each entry
        /// depends on which of price and available are set.
        /// </summary>
        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            string s = "";

            foreach (PriceAndAllot rateplan in sPriceAndAllot)
            {
                string xmlbody = "";
                // With both values set, availability and price are sent together for the entry's
                // range.
                if (rateplan.price != null && rateplan.available != null)
                {
                    xmlbody = string.Format(@"<product id='{0}'>
    <inventory>
        <availability qty='{1}' date_from='{2}' date_to='{3}'></availability>
    </inventory>
    <prices>
        <price value='{5}' date_from='{2}' date_to='{3}'> </price>
    </prices>
</product>", rateplan.roomType, rateplan.available.Value, rateplan.dtFrom.ToString("yyyy-MM-dd"), rateplan.dtTill.ToString("yyyy-MM-dd"), _hotelID, rateplan.price.Value.ToString("F2").Replace(",", "."));
                }
                else if (rateplan.price != null && rateplan.available == null)
                {
                    // With only a price, the inventory element is omitted. The unused availability
                    // argument is never formatted into the text.
                    xmlbody = string.Format(@"<product id='{0}'>
    
    <prices>
        <price value='{5}' date_from='{2}' date_to='{3}'> </price>
    </prices>
</product>", rateplan.roomType, rateplan.available, rateplan.dtFrom.ToString("yyyy-MM-dd"), rateplan.dtTill.ToString("yyyy-MM-dd"), _hotelID, rateplan.price.Value.ToString("F2").Replace(",", "."));
                }
                else if (rateplan.price == null && rateplan.available != null)
                {
                    // With only availability, the prices element is omitted.
                    xmlbody = string.Format(@"<product id='{0}'>
    <inventory>
        <availability qty='{1}' date_from='{2}' date_to='{3}'></availability>
    </inventory>
</product>", rateplan.roomType, rateplan.available.Value, rateplan.dtFrom.ToString("yyyy-MM-dd"), rateplan.dtTill.ToString("yyyy-MM-dd"), _hotelID, rateplan.price);
                }

                // An entry with neither value adds only a line break, so it sends nothing for that
                // product.
                s += xmlbody + "\r\n";
            }

            XmlDocument xmlDocGet = new XmlDocument();
            xmlDocGet.XmlResolver = null;
            XmlDeclaration xmldecSend = xmlDocGet.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDocGet.InsertBefore(xmldecSend, xmlDocGet.DocumentElement);

            // The whole batch is wrapped once with the firm id. An empty input array still posts
            // an inventoryUpdate with no products.
            string SendXML = string.Format(@"
<message>
<inventoryUpdate id_firm='{0}'>
{1}
</inventoryUpdate>
</message>", _hotelID, s);

            xmlDocGet.LoadXml(SendXML);
            if (Logs)
            {
                try
                {
                    Directory.CreateDirectory(Application.StartupPath + @"\logs");
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetAllotmentR_" + GetDate() + ".xml");
                }
                catch { }
            }

            // Logs share the SetAllotmentR_ and SetAllotmentA_ prefixes with the single-product
            // methods. The error handling below matches theirs.
            string returnXML = CHttpWeb.PostXmlAuthorization(_url + "acquittal", xmlDocGet.InnerXml, _passwd, "");
            xmlDocGet.LoadXml(returnXML);
            if (Logs)
            {
                try
                {
                    xmlDocGet.Save(Application.StartupPath + @"\logs\SetAllotmentA_" + GetDate() + ".xml");
                }
                catch { }
            }
            XmlNode errors = xmlDocGet.DocumentElement.SelectSingleNode(".//errors");

            if (errors != null)
            {
                foreach (XmlNode error in errors.ChildNodes)
                {
                    try
                    { _err += error.Attributes["message"].Value + ";\r\n"; }
                    catch { }
                }
                return false;
            }
            return true;
        }

        #endregion
        public bool AllowSendPrices { get { return false; } }

    
        /// <summary>
        /// Returns false without sending anything.
        /// </summary>
        public bool SetRatePlan(Rateplan rateplan, string sync_id)
        {
            return false;
        }
    }

  
}
