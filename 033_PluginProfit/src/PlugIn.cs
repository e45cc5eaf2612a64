/*
 * Connects the host program to a remote hotel booking service over HTTP: it reads room types and
 * rate plans, pushes availability and prices, reads both back per day, and downloads and confirms
 * reservations. Each operation posts the stored user name and password (plus, where needed, an
 * OTA-style XML document built from a string template) to an endpoint path appended to URL, then
 * parses the XML reply. Replies are patched as text before parsing, checked by root element name,
 * and then either turned into DataTables through DataSet.ReadXml or walked node by node. Failures
 * are reported by returning null or false and leaving a message in the Error property. GetOrder
 * builds a related DataSet of orders, rooms, daily prices and additions, and may call SetOrders
 * while it runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.IO;

using KajWare.IxvaTo.PluginApiInterface;
using KajWare.IxvaTo;
using PluginProfit;

namespace PluginProfit
{
    /// <summary>
    /// Plugin object the host creates and configures through properties (URL, User, Password,
    /// HotelID) before calling the data methods; every call reads those values at the moment it
    /// runs, so changing them takes effect on the next request.
    /// </summary>
    public class PlugIn : IPlugin 
    {
        //domyślne
        private CHttpWeb cHttpWeb = new CHttpWeb();
		
        //Pola do implementacji interejsu
        private DataTable tabRooms;
        private DataTable tbaRatePlans;
        /// <summary>
        /// Reservation DataSet, built from scratch on every GetOrder call and returned to the
        /// caller.
        /// </summary>
        private DataSet dsRez;
        private IPluginHost m_Host;

        private int _id;
        private string _Name = "ProfitRoom API";
        private string _url;
        private string _user;
        private string _passwd;
        private int _hotelID;
        private string _reatePlanID;
        private string _Note = "IxvaTo & ProfitRoom Integration Spec";
        private string _Version = "0.3";
        private string _err;
        private string _PomStr;
        private int _PomInt;
        private bool _GetOrders;
        private bool _KWHUserID;
        private int _KWHMonth;
        private DateTime _KWHLastAllto;
        private string status = "";

        /// <summary>
        /// Only the credentials, the base address and the first helper int and string get defaults
        /// here; HotelID starts at 0 and must be set before any request that puts it into
        /// HotelCode. Endpoint names are appended directly to URL, so the base address has to end
        /// with a slash.
        /// </summary>
        public PlugIn()
        {
            this._user = "";
            this._passwd = "";
            this._url = "https://api.profitroom.pl/";
            this._PomInt = 0;
            this._PomStr = "";
        }

        private string PomIntToString(string reatePlanID)
        {
            return reatePlanID;
        }

        #region IPlugin Members

        public string Note
        {
            get { return "IxvaTo & ProfitRoom Integration Spec"; }
        }

        public string Version
        {
            get { return _Version; }
        }

        public bool Payment
        {
            get { return true; }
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
            get { return "Download ProfitRoom default rates"; }
        }

        public bool VisibleHotelID
        {
            get { return true; }
        }

        public bool VisibleReatePlanID
        {
            get { return true; }
        }

        public bool AllowRoomClosing
        {
            get { return false; }
        }

        public string Currency { get; set; }

        /// <summary>
        /// Setting Host also registers this plugin with that host, once per assignment, so
        /// assigning the same host twice registers twice.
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

        /// <summary>
        /// Holds the message from the most recent failed call; successful calls do not clear it, so
        /// it is meaningful only right after a null or false result.
        /// </summary>
        public string Error
        {
            get { return _err; }
        }

        public string PomStr1
        {
            get { return _PomStr; }
            set { _PomStr = value; }
        }

        public int PomInt1
        {
            get { return _PomInt; }
            set { _PomInt = value; }
        }

        /// <summary>
        /// Reads always return true and writes are ignored, so the host's switch for this option
        /// has no effect on the plugin's state.
        /// </summary>
        public bool PomBool1
        {
            get { return true; }
            set { }
        }

        public bool GetOrders
        {
            get { return _GetOrders; }
            set { _GetOrders = value; }
        }

        public bool KWHUserID
        {
            get { return _KWHUserID; }
            set { _KWHUserID = value; }
        }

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

        //Obsługa wielu kodów hotelu
        public bool MultiSet { get { return false; } }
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

        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            return false;
        }



        /// <summary>
        /// Shows the configuration dialog modally; nothing from it is read back into this object
        /// here.
        /// </summary>
        public void ConfigForm()
        {
            ConfigForm cf = new ConfigForm();
            cf.ShowDialog();
        }


        //Connection
        public bool Connect()
        {
            //jeszcze nie jest zaimplementowane
            return true;
        }


        public DataTable GetPropertyList()
        {
            return null;
        }

        /// <summary>
        /// Downloads the rate plan list and returns the RatePlan table with its code column renamed
        /// to RatePlanID and an added RateName column, or null with Error set.
        /// </summary>
        public DataTable GetRatePlans()
        {
            // przetwarzanie komendy na stringa
            List<PostParam> postParams = new List<PostParam>();
            postParams.Add(new PostParam("UserName", _user));
            postParams.Add(new PostParam("Password", _passwd));

            // The request carries only the credentials; the reply is expected to be an
            // OTA_HotelRatePlanNotifRQ document.
            string result = CHttpWeb.Post(_url + "rateplan_notif/", postParams, null, "POST");
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver= null;

            string xmlResponse = result;
            try
            {
                // Rewrites a second opening errors tag after an error into a closing tag, so a
                // reply that lists errors becomes well-formed enough for LoadXml.
                xmlResponse = xmlResponse.Replace("</error>\n<errors>", "</error>\n</errors>");
                // Unescaping first and then escaping every '&' gives one form for both cases. "A &
                // B" and "A &amp; B" both end up as "A &amp; B", so a bare ampersand cannot break
                // LoadXml.
                xmlResponse = xmlResponse.Replace("&amp;", "&");
                xmlResponse = xmlResponse.Replace("&", "&amp;");

                //usuwanie tekstu po drugim xml
                int StopString = xmlResponse.IndexOf("<?xml version=\"1.0\" encoding=\"utf-8\"?>", 10);
                // The search starts at index 10 so the declaration at the start of the reply is
                // not matched; any second declaration and everything after it are cut off, leaving
                // one document.
                if (StopString != -1)
                {
                    xmlResponse = xmlResponse.Remove(StopString);
                }

                // Parsing with XmlResolver set to null keeps LoadXml from fetching any external
                // DTD or entity named in the reply.
                xDoc.LoadXml(xmlResponse);

                // An errors root carries the service's own message; any root other than the
                // expected one is reported with the whole reply text.
                if (xDoc.DocumentElement.Name == "errors")
                {
                    _err = xDoc.SelectSingleNode("//errors/error").InnerText;
                    return null;
                }
                else
                    if (xDoc.DocumentElement.Name != "OTA_HotelRatePlanNotifRQ")
                    {
                        _err = "Błąd.\r\n\r\nWysłano:\r\nrateplan_notif\r\n\r\nOdebrano:\r\n" + xDoc.InnerXml;
                        return null;
                    }

                // The parsed document is written back to UTF-8 bytes so DataSet.ReadXml can infer
                // tables from element names, one table per repeated element such as RatePlan or
                // Description.
                MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xDoc.InnerXml));

                DataSet xmlDataSet = new DataSet();
                xmlDataSet.ReadXml(stream);

                DataTable roomTable = xmlDataSet.Tables["RatePlan"];
                DataTable roomHelpTable = xmlDataSet.Tables["Description"];

                if (roomTable == null || roomTable.Rows.Count == 0)
                {
                    _err = "No rate plan";
                    return null;
                }

                // dodatkowe pola
                roomTable.Columns["RatePlanCode"].ColumnName = "RatePlanID";
                roomTable.Columns.Add("RateName");

                // Names are matched by position: rate plan row i takes the Text of Description row
                // i. If there are fewer Description rows, or none, the exception is caught below
                // and the method returns null.
                for (int i = 0; i < roomTable.Rows.Count; i++)
                {
                    roomTable.Rows[i]["RateName"] = roomHelpTable.Rows[i]["Text"];
                }

                return roomTable;
            }
            catch (Exception ex)
            {
                // Any exception while patching, parsing or shaping the reply ends up here, with
                // the raw reply attached to the message.
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\nrateplan_notif\r\n\r\nOdebrano:\r\n" + result;
                return null;
            }
        }

        /// <summary>
        /// Downloads the inventory list and returns a two-column table (ID, Description) with one
        /// row per sellable product marked as a room; non-room products are left out.
        /// </summary>
        public DataTable GetRoomTypes()
        {
            // przetwarzanie komendy na stringa
            List<PostParam> postParams = new List<PostParam>();
            postParams.Add(new PostParam("UserName", _user));
            postParams.Add(new PostParam("Password", _passwd));

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver= null;

            string result = CHttpWeb.Post(_url + "inventory_notif/", postParams, null, "POST");

            string xmlResponse = result;
            try
            {
                // Same reply patching as in GetRatePlans, except that ampersands are not
                // normalised here, so a bare ampersand in a name makes LoadXml throw and the
                // method return null.
                xmlResponse = xmlResponse.Replace("</error>\n<errors>", "</error>\n</errors>");

                //usuwanie tekstu po drugim xml
                int StopString = xmlResponse.IndexOf("<?xml version=\"1.0\" encoding=\"utf-8\"?>", 10);
                if (StopString != -1)
                {
                    xmlResponse = xmlResponse.Remove(StopString);
                }

                xDoc.LoadXml(xmlResponse);

                if (xDoc.DocumentElement.Name == "errors")
                {
                    _err = xDoc.SelectSingleNode("//errors/error").InnerText;
                    return null;
                }
                else
                    if (xDoc.DocumentElement.Name != "OTA_HotelInvNotifRQ")
                    {
                        _err = "Błąd.\r\n\r\nWysłano:\r\ninventory_notif\r\n\r\nOdebrano:\r\n" + xDoc.InnerXml;
                        return null;
                    }

                MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xDoc.InnerXml));

                DataSet xmlDataSet = new DataSet();
                xmlDataSet.ReadXml(stream);

                // SellableProduct rows are the candidates; the Description and Room tables are
                // read by the same row index to supply each room's name and room type code.
                DataTable roomTable = xmlDataSet.Tables["SellableProduct"];
                DataTable roomHelpTable = xmlDataSet.Tables["Description"];
                DataTable roomHelpTable2 = xmlDataSet.Tables["Room"];

                if (roomTable == null || roomTable.Rows.Count == 0)
                {
                    _err = "No Room Type";
                    return null;
                }

                // dodatkowe pola
                roomTable.Columns.Add("Name");
                roomTable.Columns.Add("RoomType");

                // Only rows whose IsRoom text is exactly "true" get a Name and RoomType;
                // comparison is case-sensitive, so "True" would count as not a room.
                for (int i = 0; i < roomTable.Rows.Count; i++)
                {
                    if (roomTable.Rows[i]["IsRoom"].ToString() == "true")
                    {
                        roomTable.Rows[i]["Name"] = roomHelpTable.Rows[i]["Text"];
                        roomTable.Rows[i]["RoomType"] = roomHelpTable2.Rows[i]["RoomType"];
                    }
                }

                // A new local table is built here; the tabRooms field of the same name is not
                // touched.
                DataTable tabRooms = new DataTable();
                tabRooms.Columns.Add("ID");
                tabRooms.Columns.Add("Description");
                for (int i = 0; i < roomTable.Rows.Count; i++)
                {
                    if (roomTable.Rows[i]["IsRoom"].ToString() == "true")
                    {
                        tabRooms.Rows.Add(roomTable.Rows[i]["RoomType"], roomTable.Rows[i]["Name"]);
                    }
                }


                return tabRooms;
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\ninventory_notif\r\n\r\nOdebrano:\r\n" + result;
                return null;
            }
        }
		
		/// <summary>
		/// Sends one availability count for a room type over a date range and returns true only if
		/// the service answers with a Status root whose StatusCode is OK; the rate plan argument is
		/// not placed in the request.
		/// </summary>
		public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            reatePlanID = PomIntToString(reatePlanID);
            List<PostParam> postParams = new List<PostParam>();
            postParams.Add(new PostParam("UserName", _user));
            postParams.Add(new PostParam("Password", _passwd));

            XmlDocument xD = new XmlDocument();

            XmlDeclaration xDec = xD.CreateXmlDeclaration("1.0", "utf-8", null);
            xD.InsertBefore(xDec, xD.DocumentElement);

            // Dates go out as yyyy-MM-dd, with the time dropped through .Date. HotelID fills
            // HotelCode and roomType fills InvCode, so 5 rooms from the 1st to the 3rd becomes one
            // InvCount of 5 for that span.
            xD.LoadXml(
                string.Format(
@"<?xml version=""1.0"" encoding=""UTF-8""?>
 <OTA_HotelInvCountNotifRQ xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
 xmlns=""http://www.opentravel.org/OTA/2003/05""
 xsi:schemaLocation=""http://www.opentravel.org/OTA/2003/05 OTA_HotelInvCountNotifRQ.xsd""
 TimeStamp=""2010-05-01T06:39:09"" Target=""Production"" Version=""2.001"">
   <Inventories HotelCode=""{0}"">
 <Inventory>
      <StatusApplicationControl InvCode=""{1}"" Start=""{2}"" End=""{3}""/>
      <InvCounts>
      <InvCount Count=""{4}"" />
      </InvCounts>
    </Inventory>
  </Inventories>
 </OTA_HotelInvCountNotifRQ>",
                this._hotelID, roomType, dtFrom.Date.ToString("yyyy-MM-dd"), dtTill.Date.ToString("yyyy-MM-dd"), available));
            // The finished XML goes as a form field named XML next to the credentials.
            postParams.Add(new PostParam("XML", xD.InnerXml));
            try
            {                
                string result = CHttpWeb.Post(_url + "update_avail/", postParams, null, "POST");
                XmlDocument xDoc2 = new XmlDocument();
                xDoc2.XmlResolver = null;
                xDoc2.LoadXml(result);
                // A reply that parses but lacks a Status root or a StatusCode of OK falls through
                // to the error branch; a missing StatusCode attribute throws and lands in the
                // catch instead.
                if (xDoc2.DocumentElement.Name == "Status" && xDoc2.DocumentElement.Attributes["StatusCode"].Value == "OK")
                {
                    KWLogs.SaveLog("SetAllotment", string.Format(
                            "roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; Wynik: OK",
                            roomType, dtFrom.Date.ToString("yyyy-MM-dd"), dtTill.Date.ToString("yyyy-MM-dd"), available));
                    return true;
                }
                else
                {
                    // The message puts the sent XML (argument 5) before the received reply
                    // (argument 4), both with CRLF pairs removed, and the same text is written to
                    // the log.
                    _err = string.Format(
                        "roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; \r\n{5}\r\n {4};",
                        roomType, dtFrom.Date.ToString("yyyy-MM-dd"), dtTill.Date.ToString("yyyy-MM-dd"), available, result.Replace("\r\n",""),xD.InnerXml.Replace("\r\n",""));
                    KWLogs.SaveLog("SetAllotment", _err);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // On an exception the log gets the details, but Error keeps whatever it held
                // before.
                KWLogs.SaveLog("SetAllotment", string.Format(
                        "roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; \r\n {4};",
                        roomType, dtFrom.Date.ToString("yyyy-MM-dd"), dtTill.Date.ToString("yyyy-MM-dd"), available, ex.ToString()));
                return false;
            }
        }


        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            reatePlanID = PomIntToString(reatePlanID);
            // The && makes the calls sequential: the price is sent only after availability
            // succeeds, and if availability fails nothing is priced and false is returned.
            if (SetAllotment(roomType, reatePlanID, dtFrom, dtTill, available) &&
                SetPrice(roomType, reatePlanID, dtFrom, dtTill, price))
                return true;

            return false;
        }

        /// <summary>
        /// Builds one row per day with allotment and price by making two report requests: the first
        /// (AvailRequest true) gives booking limits and dates, and the second (AvailRequest false)
        /// gives amounts. Row i of the second reply is written into row i of the first, so both
        /// replies must list days in the same order.
        /// </summary>
        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {

            reatePlanID = PomIntToString(reatePlanID);
            List<PostParam> postParams = new List<PostParam>();
            postParams.Add(new PostParam("UserName", _user));
            postParams.Add(new PostParam("Password", _passwd));

            // Price stays DBNull after the first request and is filled, or set to 0, by the
            // second.
            DataTable response = new DataTable("RatesInfo");

            response.Columns.AddRange(new[]
                {
                    new DataColumn("RoomTypeID", typeof(string)),
                    new DataColumn("RatePlanID", typeof(string)),
                    new DataColumn("RateDate", typeof(DateTime)),
                    new DataColumn("Price", typeof(decimal)),
                    new DataColumn("Allotment", typeof(int))
                });



            XmlDocument xD2 = new XmlDocument();

            XmlDeclaration xDec2 = xD2.CreateXmlDeclaration("1.0", "utf-8", null);
            xD2.InsertBefore(xDec2, xD2.DocumentElement);
            // Unlike the other writers, this request formats dtFrom and dtTill without .Date; the
            // yyyy-MM-dd format drops the time anyway.
            xD2.LoadXml(string.Format(
                        @"<?xml version=""1.0"" encoding=""UTF-8""?><OTA_ReadRQ xmlns=""http://www.opentravel.org/OTA/2003/05"">
  <ReadRequests>
    <HotelReadRequest HotelCode=""{0}"">
<Verification>
  <ReservationTimeSpan Start=""{2}"" End=""{3}""/>
</Verification>
<TPA_Extensions>
  <ReadRooms AvailRequest=""true"">
    <Rooms RatePlanCode=""{4}"">
<InvCode>{1}</InvCode>
    </Rooms>
  </ReadRooms>
</TPA_Extensions>
    </HotelReadRequest>
  </ReadRequests>
</OTA_ReadRQ>",
                        _hotelID, roomType, dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), reatePlanID));
            try
            {
                // Copies of requests and replies are written next to the executable; a failed
                // write is ignored so it never stops the request.
                xD2.Save(Application.StartupPath + "\\request1.xml");
            }
            catch { }
            postParams.Add(new PostParam("XML", xD2.InnerXml));

            string result = CHttpWeb.Post(_url + "notif_report/", postParams, null, "POST");

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;

            string xmlResponse = result;

            bool err = false;
            try
            {
                xmlResponse = xmlResponse.Replace("</error>\n<errors>", "</error>\n</errors>");
                
                xDoc.LoadXml(xmlResponse);
                try
                {
                    xDoc.Save(Application.StartupPath + "\\response1.xml");
                }
                catch { }
                // Errors in the first reply end the method with null, because without it there are
                // no rows to return.
                if (xDoc.DocumentElement.Name == "errors")
                {
                    _err = xDoc.SelectSingleNode("//errors/error").InnerText;
                    return null;
                }
                else
                    if (xDoc.DocumentElement.Name != "OTA_NotifReportRQ")
                    {
                        _err = string.Format(
                            "Błąd\r\nRoomCode: {0}, RatePlan: {1}, Daty: {2:dd/MM/yyyy} - {3:dd/MM/yyyy}\r\n\r\nWysłano:\r\n notif_report \r\n\r\nOdebrano:\r\n{4}",
                            roomType, reatePlanID, dtFrom, dtTill, xDoc.InnerXml);

                        return null;
                    }

                // ReadXml splits the reply into AvailStatusMessage rows (BookingLimit) and
                // StatusApplicationControl rows (Start), and the loop pairs them by index into one
                // output row per day.
                MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xDoc.InnerXml));

                DataSet xmlDataSet = new DataSet();
                xmlDataSet.ReadXml(stream);

                DataTable roomData = xmlDataSet.Tables["AvailStatusMessage"];
                DataTable dateData = xmlDataSet.Tables["StatusApplicationControl"];
                DataTable closeData = xmlDataSet.Tables["RestrictionStatus"];

                if (roomData == null || roomData.Rows.Count == 0)
                {
                    _err = "No Room Type";
                    return null;
                }

                for (int i = 0; i < roomData.Rows.Count; i++)
                {
                    response.Rows.Add(roomType, reatePlanID, dateData.Rows[i]["Start"], DBNull.Value,
                                      roomData.Rows[i]["BookingLimit"]);
                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\ninventory_notif\r\n\r\nOdebrano:\r\n" + result;
                return null;
            }


            //. - pobieranie ceny na danej dacie - gdy nie przekazano cena = 0
            xD2.LoadXml(string.Format(
                        @"<?xml version=""1.0"" encoding=""UTF-8""?><OTA_ReadRQ xmlns=""http://www.opentravel.org/OTA/2003/05"">
  <ReadRequests>
    <HotelReadRequest HotelCode=""{0}"">
<Verification>
  <ReservationTimeSpan Start=""{2}"" End=""{3}""/>
</Verification>
<TPA_Extensions>
  <ReadRooms AvailRequest=""false"">
    <Rooms RatePlanCode=""{4}"">
<InvCode>{1}</InvCode>
    </Rooms>
  </ReadRooms>
</TPA_Extensions>
    </HotelReadRequest>
  </ReadRequests>
</OTA_ReadRQ>",
                        _hotelID, roomType, dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), reatePlanID));

            // This second request reuses postParams, which already holds the XML field from the
            // first request, so the post now carries two XML fields.
            try
            {
                xD2.Save(Application.StartupPath + "\\request2.xml");
            }
            catch { }
            postParams.Add(new PostParam("XML", xD2.InnerXml));

            result = CHttpWeb.Post(_url + "notif_report/", postParams, null, "POST");

            xDoc = new XmlDocument();
            xDoc.XmlResolver = null;

            xmlResponse = result;

            try
            {
                xmlResponse = xmlResponse.Replace("</error>\n<errors>", "</error>\n</errors>");


                xDoc.LoadXml(xmlResponse);
                try
                {
                    xDoc.Save(Application.StartupPath + "\\response2.xml");
                }
                catch { }
                // Errors in the second reply do not discard the availability already read: prices
                // are set to 0, err stops the parsing below, and the table is still returned with
                // Error set.
                if (xDoc.DocumentElement.Name == "errors")
                {
                    _err = xDoc.SelectSingleNode("//errors/error").InnerText;
                    err = true;
                    ZerujCeny(response);
                }
                else
                    if (xDoc.DocumentElement.Name != "OTA_NotifReportRQ")
                    {
                        _err = string.Format(
                            "Błąd\r\nRoomCode: {0}, RatePlan: {1}, Daty: {2:dd/MM/yyyy} - {3:dd/MM/yyyy}\r\n\r\nWysłano:\r\n inventory_notif \r\n\r\nOdebrano:\r\n{4}",
                            roomType, reatePlanID, dtFrom, dtTill, xDoc.InnerXml);
                        err = true;
                        ZerujCeny(response);
                    }

                if (!err)
                {
                    MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xDoc.InnerXml));

                    DataSet xmlDataSet = new DataSet();
                    xmlDataSet.ReadXml(stream);

                    // BaseByGuestAmt rows hold AmountAfterTax per day; no such rows means null is
                    // returned even though availability was read.
                    DataTable roomData = xmlDataSet.Tables["BaseByGuestAmt"];

                    if (roomData == null || roomData.Rows.Count == 0)
                    {
                        _err = "No Room Type";
                        return null;
                    }

                    for (int i = 0; i < roomData.Rows.Count; i++)
                    {
                        string x1 = roomData.Rows[i]["AmountAfterTax"].ToString();
                        decimal x2;

                        if (roomData.Rows[i]["AmountAfterTax"] != DBNull.Value &&
                            roomData.Rows[i]["AmountAfterTax"].ToString() != "")
                        {
                            // The reply uses a dot as decimal point, but decimal.TryParse follows
                            // the current culture. Character 1 of 0.01 formatted as F2 is that
                            // culture's separator, so under a comma culture "120.50" becomes
                            // "120,50" and parses as 120.50.
                            if (decimal.TryParse(roomData.Rows[i]["AmountAfterTax"].ToString().Replace('.', (0.01).ToString("F2")[1]), out x2))
                            {
                                response.Rows[i]["Price"] = Convert.ToDecimal(roomData.Rows[i]["AmountAfterTax"].ToString().Replace('.', (0.01).ToString("F2")[1]));
                                continue;
                            }
                        }
                        // Empty, missing or unparsable amounts give a price of 0 instead of
                        // leaving DBNull.
                        response.Rows[i]["Price"] = 0;
                    }


                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\ninventory_notif\r\n\r\nOdebrano:\r\n" + result;
                return null;
            }
            // Reached after both requests; with a price error the rows carry prices of 0 and Error
            // explains why.
            return response;
        }

        /// <summary>
        /// Sets Price to 0 in every row of the given table, which must have a Price column; an
        /// empty table is left unchanged.
        /// </summary>
        private void ZerujCeny(DataTable tab)
        {
            foreach (DataRow item in tab.Rows)
            {
                item["Price"] = 0;
            }
        }

        /// <summary>
        /// Sends one nightly price for a room type and rate plan over a date range and returns true
        /// only on a Status root with StatusCode OK; otherwise Error holds the raw reply.
        /// </summary>
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            reatePlanID = PomIntToString(reatePlanID);
            List<PostParam> postParams = new List<PostParam>();
            postParams.Add(new PostParam("UserName", _user));
            postParams.Add(new PostParam("Password", _passwd));

            XmlDocument xD = new XmlDocument();

            XmlDeclaration xDec = xD.CreateXmlDeclaration("1.0", "utf-8", null);
            xD.InsertBefore(xDec, xD.DocumentElement);

            // The amount is formatted with F0, so only whole units are sent: 149.4 goes out as
            // 149. The price applies to NumberOfGuests 1 with the currency code fixed in the
            // template.
            xD.LoadXml(
                string.Format(
@"<?xml version=""1.0"" encoding=""UTF-8""?>
<OTA_HotelRateAmountNotifRQ xmlns=""http://www.opentravel.org/OTA/2003/05"" >
  <RateAmountMessages HotelCode=""{0}"">
    <RateAmountMessage>
<StatusApplicationControl RatePlanCode=""{4}"" InvCode=""{1}"" />
<Rates>
  <Rate RateTimeUnit=""Day"" Start=""{2}"" End=""{3}""
CurrencyCode=""PLN"" InvCode=""{1}"">
    <BaseByGuestAmts>
     <BaseByGuestAmt AmountAfterTax=""{5}"" NumberOfGuests=""1""/>
    </BaseByGuestAmts>
        </Rate>
</Rates>
    </RateAmountMessage>
  </RateAmountMessages>
</OTA_HotelRateAmountNotifRQ>",
                this._hotelID, roomType, dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), reatePlanID, price.ToString("F0")));
            // The request is also saved to a file next to the executable; a failed save is
            // ignored.
            string request = Application.StartupPath + "\\request.xml";
            try
            {
                xD.Save(request);
            }
            catch { }
            postParams.Add(new PostParam("XML", xD.InnerXml));                       
            string result = CHttpWeb.Post(_url + "update_rates/", postParams, null, "POST");
            try
            {
                XmlDocument xDoc2 = new XmlDocument();
                xDoc2.XmlResolver = null;
                xDoc2.LoadXml(result);
                // A parse failure and a non-OK status both fall through to the two lines below, so
                // both return false with the raw reply in Error.
                if (xDoc2.DocumentElement.Name == "Status" && xDoc2.DocumentElement.Attributes["StatusCode"].Value == "OK")
                    return true;
            }
            catch { }
            _err = result;
            return false;
        }

        /// <summary>
        /// Pobranie rezerwacji
        /// </summary>
        public DataSet GetOrder()
        {
            // Fetches pending reservations and turns them into a DataSet of related tables;
            // returns null with Error set when the reply is empty, is an error, or cannot be
            // parsed.
            XmlDocument xD = new XmlDocument();

            XmlDeclaration xDec = xD.CreateXmlDeclaration("1.0", "utf-8", null);
            xD.InsertBefore(xDec, xD.DocumentElement);


            List<PostParam> postParams = new List<PostParam>();
            postParams.Add(new PostParam("UserName", _user));
            postParams.Add(new PostParam("Password", _passwd));
            // The read/write timeout is a static setting on CHttpWeb, raised only around this
            // download and set back to 1 afterwards, so it also affects any other caller in the
            // same process.
            CHttpWeb.ReadWriteTimeout = 10;
            string result = CHttpWeb.Post(_url + "collect_bookings/", postParams, null, "POST");
            // oldLog is static, so the full reply is logged only when it differs from the reply of
            // the previous call in this process; a repeated reply produces an empty log entry.
            if (oldLog == result)
                KWLogs.SaveLog("GetOrder", "");
            else
            {
                oldLog = result;
                KWLogs.SaveLog("GetOrder", "Res:\r\n" + result);
            }
            CHttpWeb.ReadWriteTimeout = 1;

            // An empty reply is treated as a transport failure, and the error text comes from
            // CHttpWeb.
            if (result == "")
            {
                _err = CHttpWeb.PostXmlError;
                return null;
            }
            
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;

            try
            {
                // Uuml and uuml are HTML entity names, not predefined XML entities, so they are
                // replaced with the literal characters before LoadXml, which would otherwise
                // reject them.
                result = result.Replace("</error>\n<errors>", "</error>\n</errors>");
                result = result.Replace("&Uuml;", "Ü");
                result = result.Replace("&uuml;", "ü");


                //usuwanie tekstu po drugim xml
                int StopString = result.IndexOf("<?xml version=\"1.0\" encoding=\"utf-8\"?>", 10);
                // As in GetRatePlans, any second XML declaration and the text after it are dropped
                // so only the first document is parsed.
                if (StopString != -1)
                {
                    result = result.Remove(StopString);
                }

                xDoc.LoadXml(result);

                if (xDoc.DocumentElement.Name == "errors")
                {
                    _err = xDoc.SelectSingleNode("//errors/error").InnerText;
                    return null;
                }
                else
                    if (xDoc.DocumentElement.Name != "Status" && xDoc.DocumentElement.Name != "OTA_HotelResNotifRQ")
                    {
                        // Both Status and OTA_HotelResNotifRQ roots are accepted; a Status root
                        // has no HotelReservation elements, so the loop below adds no rows and the
                        // empty DataSet is returned.
                        _err = "Błąd.\r\n\r\nWysłano:\r\ncollect_bookings\r\n\r\nOdebrano:\r\n" + xDoc.InnerXml;
                        return null;
                    }

                    // For reservation documents the first child node of every RatePlan element is
                    // removed before the nodes are read.
                    if (xDoc.DocumentElement.Name != "Status")
                    {
                        foreach (XmlNode node in xDoc.GetElementsByTagName("RatePlan"))
                        {
                            if (node.FirstChild != null)
                                node.RemoveChild(node.FirstChild);
                        }
                    }               

                MemoryStream stream = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xDoc.InnerXml));
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\ncollect_bookings\r\n\r\nOdebrano:\r\n" + result;
                return null;
            }
            try
            {
                // A copy is saved to the working directory only when at least one HotelReservation
                // exists; the loop body runs once at most because of the break.
                foreach (XmlNode node in xDoc.GetElementsByTagName("HotelReservation"))
                {
                    xDoc.Save("GetOrder.xml");
                    break;
                }
            }
            catch { }

            #region tworzenie struktury

            // The tables form a chain Order to Rooms to Room, with Room branching to Prices to
            // Price and to Additions to Addition, linked by the relations added below.
            DataTable orders = new DataTable("Order");
            orders.Columns.AddRange(new[]
                {
                    new DataColumn("Order_Id", typeof(int)),
                    new DataColumn("OrderID", typeof(string)),
                    new DataColumn("OrderDate", typeof(DateTime)),
                    new DataColumn("BookFrom", typeof(DateTime)),
                    new DataColumn("NoNights", typeof(string)),
                    new DataColumn("Paid", typeof(decimal)),
                    new DataColumn("FirstName", typeof(string)),
                    new DataColumn("LastName", typeof(string)),
                    new DataColumn("Address", typeof(string)),
                    new DataColumn("City", typeof(string)),
                    new DataColumn("Telephone", typeof(string)),
                    new DataColumn("Email", typeof(string)),
                    new DataColumn("Comments", typeof(string)),
                    new DataColumn("CountryCode", typeof(string)),
                    new DataColumn("Status", typeof(string)),
                    new DataColumn("Partner", typeof(string))
                });

            DataTable rooms = new DataTable("Rooms");
            rooms.Columns.AddRange(new[]
                {
                    new DataColumn("Order_Id", typeof(int)),
                    new DataColumn("Rooms_Id", typeof(int))
                });

            DataTable room = new DataTable("Room");
            room.Columns.AddRange(new[]
                {
                    new DataColumn("Rooms_Id", typeof(int)),
                    new DataColumn("Room_Id", typeof(int)),
                    new DataColumn("RatePlanId", typeof(string)),
                    new DataColumn("RoomTypeID", typeof(string)),
                    new DataColumn("RoomType", typeof(string)),
                    new DataColumn("BookFrom", typeof(string)),
                    new DataColumn("NoNights", typeof(int)),
                    new DataColumn("RoomPrice", typeof(decimal)),
                    new DataColumn("NumberOfRooms", typeof(int)),
                    new DataColumn("NumberOfAdults", typeof(int)),
                    new DataColumn("NumberOfChildren", typeof(int)),
                    new DataColumn("MealType", typeof(string))
                });

            DataTable additions = new DataTable("Additions");
            additions.Columns.AddRange(new[]
                {
                    new DataColumn("Room_Id", typeof(int)),
                    new DataColumn("Additions_Id", typeof(int))
                });

            DataTable addition = new DataTable("Addition");
            addition.Columns.AddRange(new[]
                {
                    new DataColumn("Additions_Id", typeof(int)),
                    new DataColumn("Price", typeof(decimal)),
                    new DataColumn("Addition", typeof(string))
                });

            DataTable prices = new DataTable("Prices");
            prices.Columns.AddRange(new[]
                {
                    new DataColumn("Room_Id", typeof(int)),
                    new DataColumn("Prices_Id", typeof(int))
                });

            DataTable price = new DataTable("Price");
            price.Columns.AddRange(new[]
                {
                    new DataColumn("Prices_Id", typeof(int)),
                    new DataColumn("Price", typeof(decimal)),
                    new DataColumn("Date", typeof(DateTime))
                });

            // Each relation needs its parent table added first, which is why tables and relations
            // are added alternately in this order.
            dsRez = new DataSet("Orders");

            dsRez.Tables.Add(orders);
            dsRez.Tables.Add(rooms);
            dsRez.Relations.Add(new DataRelation("tabOrd_tabRooms", dsRez.Tables["Order"].Columns["Order_Id"],
                                                 dsRez.Tables["Rooms"].Columns["Order_Id"]));
            dsRez.Tables.Add(room);
            dsRez.Relations.Add(new DataRelation("tabRooms_Room", dsRez.Tables["Rooms"].Columns["Rooms_Id"],
                                                 dsRez.Tables["Room"].Columns["Rooms_Id"]));
            dsRez.Tables.Add(prices);
            dsRez.Relations.Add(new DataRelation("Room_Prices", dsRez.Tables["Room"].Columns["Room_Id"],
                                                 dsRez.Tables["Prices"].Columns["Room_Id"]));
            dsRez.Tables.Add(price);
            dsRez.Relations.Add(new DataRelation("Prices_Price", dsRez.Tables["Prices"].Columns["Prices_Id"],
                                                 dsRez.Tables["Price"].Columns["Prices_Id"]));

            dsRez.Tables.Add(additions);
            dsRez.Relations.Add(new DataRelation("Room_Additions", dsRez.Tables["Room"].Columns["Room_Id"],
                                                 dsRez.Tables["Additions"].Columns["Room_Id"]));
            dsRez.Tables.Add(addition);
            dsRez.Relations.Add(new DataRelation("Additions_Addition", dsRez.Tables["Additions"].Columns["Additions_Id"],
                                                 dsRez.Tables["Addition"].Columns["Additions_Id"]));

            #endregion

            // ord_id keys Order and Rooms rows (Rooms_Id equals Order_Id, one Rooms row per
            // order); r_id keys Room, Prices and Additions rows (Prices_Id and Additions_Id equal
            // Room_Id).
            int ord_id = 1;
            int r_id = 1;

            // The element list is looked up again by index on each pass; the document is not
            // restructured inside the loop, so index i stays stable.
            for (int i = 0; i < xDoc.GetElementsByTagName("HotelReservation").Count; i++)
            {
                XmlNode node = xDoc.GetElementsByTagName("HotelReservation")[i];
                
                string companyName = "";
                try
                {
                    // Any missing node along this path throws and leaves companyName empty, which
                    // selects the default partner later.
                    companyName = node["POS"]["BookingChannel"]["CompanyName"].FirstChild.Value;
                }
                catch { }
                try
                {
                    // A cancellation followed directly by a live reservation with the same number
                    // is read as a modification: the cancellation is confirmed to the service and
                    // skipped, and the next reservation is relabelled Modified.
                    if (i + 1 < xDoc.GetElementsByTagName("HotelReservation").Count && node.Attributes["ResStatus"].Value == "Cancel")
                    {
                        XmlNode node2 = xDoc.GetElementsByTagName("HotelReservation")[i + 1];
                        //<HotelReservationID ResID_Value="[22923936]-[2011-10-21]" 
                        string id1 = node["ResGlobalInfo"]["HotelReservationIDs"]["HotelReservationID"].Attributes["ResID_Value"].Value;
                        string id2 = node2["ResGlobalInfo"]["HotelReservationIDs"]["HotelReservationID"].Attributes["ResID_Value"].Value;
                        // Splitting on both brackets makes element 1 the reservation number:
                        // "[123]-[x]" splits into "", "123", "-", "x", "", so only "123" is
                        // compared.
                        char[] charsToTrim = new char[2] { '[', ']' };
                        if (id1.Split(charsToTrim)[1] == id2.Split(charsToTrim)[1] && 
                            node2.Attributes["ResStatus"].Value!="Cancel")
                        {
                            // The skipped cancellation still uses up an order id, so Order_Id
                            // values can have gaps.
                            ord_id++;
                            node2.Attributes["ResStatus"].Value = "Modified";
                            this.SetOrders(new string[1] { id1 });
                            continue;
                        }
                    }
                }
                catch { }

                // The row is filled in two guarded steps: dates first, with fallbacks, and then
                // the rest, where any failure drops the whole reservation into the outer catch.
                var orderRow = orders.NewRow();

                try
                {
                    // Nights are the whole-day difference between End and Start of the first
                    // RoomStay: Start 2nd and End 5th give 3.
                    orderRow["BookFrom"] = DateTime.ParseExact(node["RoomStays"]["RoomStay"]["TimeSpan"].Attributes["Start"].Value, "yyyy-MM-dd", null);
                    orderRow["NoNights"] = (DateTime.ParseExact(node["RoomStays"]["RoomStay"]["TimeSpan"].Attributes["End"].Value, "yyyy-MM-dd", null) - DateTime.ParseExact(node["RoomStays"]["RoomStay"]["TimeSpan"].Attributes["Start"].Value, "yyyy-MM-dd", null)).Days;
                }
                catch
                {
                    // A missing or malformed stay span defaults to today and one night; only live
                    // reservations trigger the warning message, since cancellations often arrive
                    // without full data.
                    orderRow["BookFrom"] = DateTime.Today;
                    orderRow["NoNights"] = 1;

                    if (node.Attributes["ResStatus"].Value != "Cancel")
                        MessageBox.Show("Otrzymano niekompletną rezerwację z ProfitRoom o numerze: " + node["ResGlobalInfo"]["HotelReservationIDs"]["HotelReservationID"].Attributes["ResID_Value"].Value);
                }

                try
                {
                    XmlNode cust = node["ResGlobalInfo"]["Profiles"]["ProfileInfo"]["Profile"];

                    // OrderDate gets the ResID_Date text and is converted by the DateTime column,
                    // so an unparsable date throws and drops the reservation.
                    orderRow["Order_Id"] = ord_id;
                    orderRow["OrderID"] = node["ResGlobalInfo"]["HotelReservationIDs"]["HotelReservationID"].Attributes["ResID_Value"].Value;
                    orderRow["OrderDate"] = node["ResGlobalInfo"]["HotelReservationIDs"]["HotelReservationID"].Attributes["ResID_Date"].Value;

                    //"AmountAfterTax":"12150"
                    orderRow["Paid"] =
                        Convert.ToDecimal(
                            node["ResGlobalInfo"]["Total"].Attributes["AmountAfterTax"].Value) / 100;

                    // The name is read by position under the profile: the first and last children
                    // of the first grandchild hold the given name and surname. If the first name
                    // has no text, only the placeholder name is set and address, phone and email
                    // stay empty.
                    if (cust.FirstChild.FirstChild.FirstChild.FirstChild != null)
                    {
                        orderRow["FirstName"] = cust.FirstChild.FirstChild.FirstChild.FirstChild.Value;
                        orderRow["LastName"] = cust.FirstChild.FirstChild.LastChild.FirstChild.Value;
                        if (cust["Customer"]["Address"]["AddressLine"].FirstChild != null)
                            orderRow["Address"] =
                                cust["Customer"]["Address"]["AddressLine"].
                                    FirstChild.Value;

                        if (cust["Customer"]["Address"]["CityName"].FirstChild != null)
                            orderRow["City"] =
                                cust["Customer"]["Address"]["CityName"].
                                    FirstChild.Value;

                        // The phone is taken from the PhoneNumber attribute of the second child of
                        // Customer; a missing element or attribute throws.
                        orderRow["Telephone"] = ((XmlElement)cust.FirstChild.ChildNodes[1]).Attributes["PhoneNumber"].Value;

                        if (cust["Customer"]["Email"].FirstChild != null)
                            orderRow["Email"] =
                                cust["Customer"]["Email"].FirstChild.Value;
                    }
                    else
                    {
                        // Placeholder first name for reservations that carry no guest name.
                        orderRow["FirstName"] = "XXX";
                    }


                    // Comments repeat the reservation number so it stays visible to the host.
                    orderRow["Comments"] =
                        node["ResGlobalInfo"]["HotelReservationIDs"][
                            "HotelReservationID"].Attributes["ResID_Value"].Value;

                    orderRow["CountryCode"] =
                        cust["Customer"]["Address"]["CountryName"].Attributes[
                            "Code"].Value;

                    //Status
                    if (node.Attributes["ResStatus"].Value == "Cancel")
                        orderRow["Status"] = "Cancelled";
                    else
                        if (node.Attributes["ResStatus"].Value == "Modified")
                            orderRow["Status"] = "Modified";
                        else
                            orderRow["Status"] = "Confirmed";

                    // Bookings with a channel company keep that name as partner; all others get
                    // the fixed default name.
                    if (companyName != null && companyName != "")
                        orderRow["Partner"] = companyName;
                    else
                        orderRow["Partner"] = "Profitroom";


                    orders.Rows.Add(orderRow);

                    // Exactly one Rooms row per order, keyed by the same ord_id, groups all of
                    // that order's Room rows.
                    var roomsRow = rooms.NewRow();

                    roomsRow["Order_Id"] = ord_id;
                    roomsRow["Rooms_Id"] = ord_id;

                    rooms.Rows.Add(roomsRow);

                    // Every child of RoomStays becomes one Room row with its own r_id;
                    // NumberOfRooms is always 1, so a booking of two rooms arrives as two RoomStay
                    // children.
                    foreach (XmlNode item in node["RoomStays"].ChildNodes)
                    {

                        var roomRow = room.NewRow();

                        roomRow["Rooms_Id"] = ord_id;
                        roomRow["Room_Id"] = r_id;
                        // RoomType receives the same room code as RoomTypeID, so both columns hold
                        // the code.
                        roomRow["RatePlanId"] =
                            item["RatePlans"]["RatePlan"].Attributes[
                                         "RatePlanCode"].Value;
                        roomRow["RoomTypeID"] =
                            item["RoomTypes"]["RoomType"].Attributes["RoomCode"]
                                .Value;
                        roomRow["RoomType"] =
                            item["RoomTypes"]["RoomType"].Attributes["RoomCode"]
                                .Value; //!

                        // Dates and nights are taken from this stay's own span, which may differ
                        // from the order-level values read from the first stay.
                        roomRow["BookFrom"] = DateTime.ParseExact(item["TimeSpan"].Attributes["Start"].Value, "yyyy-MM-dd", null);
                        roomRow["NoNights"] = (DateTime.ParseExact(item["TimeSpan"].Attributes["End"].Value, "yyyy-MM-dd", null) - DateTime.ParseExact(item["TimeSpan"].Attributes["Start"].Value, "yyyy-MM-dd", null)).Days;

                        roomRow["NumberOfRooms"] = 1;
                        roomRow["NumberOfAdults"] =
                            item["GuestCounts"]["GuestCount"].Attributes["Count"]
                                .Value;
                        roomRow["NumberOfChildren"] = DBNull.Value;
                        roomRow["MealType"] = "";
                        room.Rows.Add(roomRow);

                        // One Prices row and one Additions row per room, keyed by r_id, link the
                        // daily Price rows and the Addition rows to that room.
                        var roomPrice = prices.NewRow();
                        roomPrice["Room_Id"] = r_id;
                        roomPrice["Prices_Id"] = r_id;
                        prices.Rows.Add(roomPrice);

                        //Additions
                        var additionRow = additions.NewRow();
                        additionRow["Room_Id"] = r_id;
                        additionRow["Additions_Id"] = r_id;
                        additions.Rows.Add(additionRow);



                        // Each RoomRate child gives one Price row for its EffectiveDate, holding
                        // the sum of its Rate totals; the totals are in hundredths, so "10000" and
                        // "2500" on one day give 125.
                        decimal price_sum = 0;
                        foreach (XmlNode roomItem in item["RoomRates"].ChildNodes)
                        {

                            var priceRow = price.NewRow();
                            priceRow["Prices_Id"] = r_id;
                            decimal pr1 = 0;
                            foreach (XmlNode priceItem in roomItem["Rates"].ChildNodes)
                            {
                                pr1 += Convert.ToDecimal(
                                    priceItem["Total"].Attributes["AmountAfterTax"].Value) / 100;

                                // Rate elements with any attribute also become Addition rows with
                                // the same amount and the description text, so those amounts count
                                // both in the daily price and as additions.
                                if (((XmlElement)priceItem).Attributes.Count >= 1)
                                {
                                    var additionItem = addition.NewRow();
                                    additionItem["Additions_Id"] = r_id;
                                    additionItem["Price"] =
                                        Convert.ToDecimal(
                                            priceItem["Total"].Attributes["AmountAfterTax"].
                                                Value) / 100;
                                    additionItem["Addition"] =
                                        priceItem["Total"]["RateDescription"][
                                            "Text"].FirstChild.Value;

                                    addition.Rows.Add(additionItem);
                                }
                            }
                            priceRow["Price"] = pr1;
                            price_sum += pr1;
                            priceRow["Date"] = roomItem.Attributes["EffectiveDate"].Value;
                            price.Rows.Add(priceRow);

                            
                        }
                        

                        // RoomPrice is the sum of all daily prices for the stay: two nights of 200
                        // give 400.
                        roomRow["RoomPrice"] = price_sum;

                        r_id++;
                    }

                    // The order counter advances after each reservation; a failed one advances
                    // the counters in the catch below, so its keys are not reused.
                    ord_id++;
                }
                catch (Exception ex)
                {
                    // Both counters advance so later reservations never reuse keys of the failed
                    // one; rows added before the failure stay in the tables, and the document is
                    // saved for inspection.
                    ord_id++;
                    r_id++;
                    MessageBox.Show("Rezerwacja przesłana przez ProfitRoom zawiera błędy.");
                    xDoc.Save("GetOrderErr.xml");
                }
                // Runs after every reservation, passing the whole DataSet to PriceCorrector and
                // keeping the DataSet it returns; with no reservations it never runs.
                PriceCorrector pc = new PriceCorrector(dsRez);
                dsRez = pc.Correct();
            }
            // The DataSet is returned even when some reservations failed; those only produce the
            // message and the saved file.
            return dsRez;

        }

        public DataSet GetAllOrders()
        {
            return null;
        }

        /// <summary>
        /// Confirms one reservation to the service, sending only the first element of OrderIDs, and
        /// returns true only when the reply's root Status has StatusCode OK; an empty array throws.
        /// </summary>
        public bool SetOrders(string[] OrderIDs)
        {

            XmlDocument xD = new XmlDocument();
            xD.XmlResolver = null;

            XmlDeclaration xDec = xD.CreateXmlDeclaration("1.0", "utf-8", null);
            xD.InsertBefore(xDec, xD.DocumentElement);

            // ResID_Source PMS_REFERENCE is used with ResStatus Book, and HotelID fills HotelCode.
            xD.LoadXml(string.Format(
                @"<?xml version=""1.0"" encoding=""UTF-8""?>
<OTA_HotelResNotifRQ xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
xmlns=""http://www.opentravel.org/OTA/2003/05""
xsi:schemaLocation=""http://www.opentravel.org/OTA/2003/05 OTA_HotelResNotifRQ.xsd""
TimeStamp=""2010-05-01T06:39:09"" Target=""Production"" Version=""2.001"">
  <HotelReservations>
     <HotelReservation HotelCode=""{1}"" ResStatus=""Book"">
      <ResGlobalInfo>
        <HotelReservationIDs>
          <HotelReservationID ResID_Value=""{0}"" ResID_Source=""PMS_REFERENCE""/>
        </HotelReservationIDs>
      </ResGlobalInfo>
    </HotelReservation>
  </HotelReservations></OTA_HotelResNotifRQ>", OrderIDs[0], this._hotelID));

            List<PostParam> postParams = new List<PostParam>();
            postParams.Add(new PostParam("UserName", _user));
            postParams.Add(new PostParam("Password", _passwd));

            postParams.Add(new PostParam("XML", xD.InnerXml));

            // The request and reply are both logged whatever the outcome.
            string result = CHttpWeb.Post(_url + "confirm_bookings/", postParams, null, "POST");
            KWLogs.SaveLog("SetOrders", xD.InnerXml+"\r\nRes:\r\n" + result);
            string response = result;
            // An empty reply, a reply that does not parse, or a reply without an OK Status all
            // return false; Error is not set on this path.
            if (response != "")
            {
                try
                {
                    xD.LoadXml(response);

                    // xD is reused for the reply, so after this line it no longer holds the
                    // request.
                    if (xD["Status"].Attributes["StatusCode"].Value.ToString() == "OK")
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }
            }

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

        #endregion
        /// <summary>
        /// Static, so shared by every instance; the starting value only has to differ from the
        /// first real reply so that reply gets logged in full.
        /// </summary>
        private static string oldLog = "%%%%";
    }
}
