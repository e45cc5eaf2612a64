/*
 * Connects a hotel system to the RaltaRel ChannelManager SOAP service: it reads hotels, rate
 * plans, rooms, daily rate info and orders from the service, and writes prices, allotments and
 * rate-plan periods back to it. Each service method builds a new ChannelManager pointed at URL and
 * fills a credentials object from User and Password, adding HotelID for hotel-level calls. It then
 * sends one request (SetRatePlan sends one per period) and turns the typed response into a
 * DataTable, a DataSet or a bool. URL, User, Password and HotelID must therefore be set before any
 * service call. GetOrder is the longest path: two static fields carry state across calls and
 * instances, and each order is spread over five related tables.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PluginRaltaRel.com.raltarel;
using KajWare.IxvaTo.PluginApiInterface;

namespace PluginRaltaRel
{
    /// <summary>
    /// Host plugin that connects the hotel system to the RaltaRel channel manager through the
    /// generated SOAP client. Every service call sends the stored user and password, plus the hotel
    /// id where the call needs one. Failures never throw to the caller: methods return false or
    /// null, and Error holds the service message or the full exception text.
    /// </summary>
    public class PlugIn : IPlugin
    {
        /// <summary>
        /// Assigned only through the Host setter, which also registers this plugin with the host.
        /// </summary>
        private IPluginHost m_Host;
        private string _url;
        private string _user;
        private string _passwd;
        /// <summary>
        /// Sent in HotelCredentials by every hotel-level call (rate plans, rooms, rates, orders).
        /// GetPropertyList is the call that lists the ids a user can choose from, in its HotelID
        /// column.
        /// </summary>
        private int _hotelID;
        /// <summary>
        /// Exposed through ReatePlanID. The rate methods in this class take their rate plan id as a
        /// string parameter instead.
        /// </summary>
        private string _reatePlanID;
        /// <summary>
        /// Reset at the start of most service methods and set to the service's ErrorMsg or the
        /// exception text on failure. GetOrder and SetRatePlan use it differently; see those
        /// methods.
        /// </summary>
        private string _err;
        private string _Name = "RaltaRel API New";
        private string _Note = "IxvaTo & RaltaRel Integration Spec";
        private string _Version = "0.2";
        private int _id = 0;
        private string _PomStr;
        private int _PomInt;
        /// <summary>
        /// Starts as true. Its caption in NazwaPomBool1 is the only non-empty Pom caption in this
        /// class.
        /// </summary>
        private bool _PomBool = true;
        private bool _GetOrders;
        private bool _KWHUserID;
        private int _KWHMonth;
        private DateTime _KWHLastAllto;
        /// <summary>
        /// Static, so it is shared by every PlugIn instance in the process. Only the first GetOrder
        /// call in the process sees true, and that call looks further back for orders.
        /// </summary>
        private static bool firstGetOrder = true;
        /// <summary>
        /// Static text of the order list from the previous successful GetOrder call. GetOrder
        /// compares against it so the full list is logged only when it changes.
        /// </summary>
        private static string oldLog = "";

        public string Note
        {
            get { return "IxvaTo & RaltaRel Integration Spec"; }
        }


        public string Version
        {
            get { return _Version; }
        }
        public bool Payment
        {
            get { return true; }
        }
        /// <summary>
        /// An empty caption is returned here and by the other NazwaPom members, except
        /// NazwaPomBool1.
        /// </summary>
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
            get { return "Download RaltaRel default rates"; }
        }
        public bool VisibleHotelID
        {
            get { return true; }
        }

        public bool VisibleReatePlanID
        {
            get { return true; }
        }
        public string Currency { get; set; }
        /// <summary>
        /// Assigning a host registers this instance with it. A null value throws
        /// NullReferenceException at the Register call, and assigning the same host again registers
        /// again.
        /// </summary>
        public IPluginHost Host
        {
            get { return m_Host; }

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

        public string Error
        {
            get { return _err; }
        }

        public string PomStr1
        {
            get
            {
                return _PomStr;
            }

            set
            {
                _PomStr = value;
            }
        }

        public int PomInt1
        {
            get
            {
                return _PomInt;
            }

            set
            {
                _PomInt = value;
            }
        }
        /// <summary>
        /// Backed by _PomBool, so it reads true until the host sets it.
        /// </summary>
        public bool PomBool1
        {
            get
            {
                return _PomBool;
            }

            set
            {
                _PomBool = value;
            }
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

        public bool MultiSet
        {
            get { return false; }
        }

        public bool NeedSetOrders
        {
            get { return false; }
        }

        public DateTime DateLastGetOrder { get; set; }
        public bool DefPrice { get; set; }

        public string PomStr2 { get; set; }

        public string PomStr3 { get; set; }

        public int PomInt2 { get; set; }

        public int PomInt3 { get; set; }

        public bool PomBool2 { get; set; }

        public bool PomBool3 { get; set; }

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

        /// <summary>
        /// This array overload returns false without calling the service. The per-room overload
        /// with a price and allotment does the actual update.
        /// </summary>
        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            return false;
        }


        /// <summary>
        /// Sets the default service endpoint and empty credentials. HotelID stays 0 until set, and
        /// hotel-level calls send whatever value it holds.
        /// </summary>
        public PlugIn()
        {

            _user = "";
            _passwd = "";
            _url = "http://raltarel.com/xmlServices/ChannelManager.asmx";
            _PomInt = 0;
            _PomStr = "";
        }


        /// <summary>
        /// Shows the configuration form modally. Nothing is read back from the form here.
        /// </summary>
        public void ConfigForm()
        {
            ConfigForm f = new ConfigForm();
            f.ShowDialog();
        }

        public void wynik(PluginRaltaRel.com.raltarel.GetPropertiesCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Checks the credentials with a GetProperties call and discards the hotel list. It returns
        /// true only when the service reports Success, and never sends HotelID.
        /// </summary>
        public bool Connect()
        {
            try
            {
                _err = "";
                PluginRaltaRel.com.raltarel.UserCredentials uc = new PluginRaltaRel.com.raltarel.UserCredentials();
                uc.UserName = _user;
                uc.Password = _passwd;
                GetPropertiesRequest propertyrequest = new GetPropertiesRequest();
                propertyrequest.Credentials = uc;
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                GetPropertiesResponse response = cm.GetProperties(propertyrequest);
                if (response.Status.Success)
                {
                    return true;
                }
                else
                    _err = response.Status.ErrorMsg;
            }
            catch (Exception e)
            {
                _err = e.ToString();
            }
            return false;
        }

        /// <summary>
        /// Returns one row per hotel the user can access, with HotelID and Name columns, or null on
        /// failure. An empty Properties array gives a table with columns and no rows.
        /// </summary>
        public DataTable GetPropertyList()
        {
            _err = "";
            try
            {
                PluginRaltaRel.com.raltarel.UserCredentials uc = new PluginRaltaRel.com.raltarel.UserCredentials();
                uc.UserName = _user;
                uc.Password = _passwd;
                GetPropertiesRequest propertyrequest = new GetPropertiesRequest();
                propertyrequest.Credentials = uc;
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                GetPropertiesResponse response = cm.GetProperties(propertyrequest);
                if (response.Status.Success)
                {
                    PluginRaltaRel.com.raltarel.Hotel[] hotels = response.Properties;

                    DataTable d = new DataTable();
                    // Type.GetType("System.Int32") resolves to the same type as typeof(int), so
                    // these are ordinary Int32 and String columns.
                    d.Columns.AddRange(new DataColumn[] { new DataColumn("HotelID", System.Type.GetType("System.Int32")),
                                     new DataColumn("Name", System.Type.GetType("System.String"))});
                    foreach (PluginRaltaRel.com.raltarel.Hotel h in hotels)
                        d.Rows.Add(new object[] { h.Id, h.Name });
                    return d;

                }
                else
                    _err = response.Status.ErrorMsg;
            }
            catch (Exception e)
            {
                _err = e.ToString();
            }
            return null;


        }

        /// <summary>
        /// Lists the rate plans of HotelID as a table named "RatePlan" with RatePlanID and RateName
        /// columns. It returns null when the service reports failure or anything throws.
        /// </summary>
        public DataTable GetRatePlans()
        {
            _err = "";
            try
            {
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                GetRatePlansRequest ratesstatusrequest = new GetRatePlansRequest();
                ratesstatusrequest.Credentials = hc;
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                GetRatePlansResponse response = cm.GetRatePlans(ratesstatusrequest);
                if (response.Status.Success)
                {
                    PluginRaltaRel.com.raltarel.RatePlan[] ratesph = response.RatePlans;

                    DataTable d = new DataTable("RatePlan");
                    d.Columns.AddRange(new DataColumn[] { new DataColumn("RatePlanID", System.Type.GetType("System.Int32")),
                                     new DataColumn("RateName", System.Type.GetType("System.String"))});
                    foreach (PluginRaltaRel.com.raltarel.RatePlan rp in ratesph)
                        d.Rows.Add(new object[] { rp.Id, rp.Name });
                    return d;
                }
                else
                    _err = response.Status.ErrorMsg;
            }
            catch (Exception e)
            {
                _err = e.ToString();
            }
            return null;
        }

        /// <summary>
        /// Lists the rooms of HotelID. Each room's Name goes into a column called Description and
        /// its Id into ID, so callers must read those column names.
        /// </summary>
        public DataTable GetRoomTypes()
        {
            _err = "";
            try
            {
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                GetRoomsRequest roomrequest = new GetRoomsRequest();
                roomrequest.Credentials = hc;
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                GetRoomsResponse response = cm.GetRooms(roomrequest);
                if (response.Status.Success)
                {
                    PluginRaltaRel.com.raltarel.Room[] roomids = response.Rooms;

                    DataTable d = new DataTable();
                    d.Columns.AddRange(new DataColumn[] { new DataColumn("ID", System.Type.GetType("System.Int32")),
                                     new DataColumn("Description", System.Type.GetType("System.String"))});
                    foreach (PluginRaltaRel.com.raltarel.Room r in roomids)
                        d.Rows.Add(new object[] { r.Id, r.Name });
                    return d;
                }
                else
                    _err = response.Status.ErrorMsg;

            }
            catch (Exception e)
            {
                _err = e.ToString();
            }
            return null;

        }

        /// <summary>
        /// Sends a SetRate request carrying only the allotment, with no price, for one room and
        /// rate plan over a date range. The dates keep their time part, and the request and its
        /// outcome are written to the log.
        /// </summary>
        public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            _err = "";
            try
            {
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                SetRateRequest ratesstatusrequest = new SetRateRequest();
                ratesstatusrequest.Credentials = hc;
                // Both ids arrive as strings. Text that is not a valid Int32 throws
                // FormatException, which the catch turns into false with the exception text in
                // Error.
                ratesstatusrequest.RatePlanId = Int32.Parse(reatePlanID);
                ratesstatusrequest.RoomId = Int32.Parse(roomType);
                ratesstatusrequest.DateFrom = dtFrom;
                ratesstatusrequest.DateTill = dtTill;

                // The cast keeps only the low byte. In an unchecked context an available count of
                // 300 is sent as 44, and -1 as 255.
                ratesstatusrequest.Allotment = (byte)available;
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                SetRateResponse response = cm.SetRate(ratesstatusrequest);
                // The log is written before the Success check, so both accepted and refused
                // updates are recorded with the service's message.
                KajWare.IxvaTo.KWLogs.SaveLog("SetAllotment", string.Format("RatePlanId: {0}; RoomId: {1}; DateFrom: {2}; DateTill: {3}; Allotment: {4}; Res: Success: {5}; Error: {6}",
                   reatePlanID, roomType, dtFrom, dtTill, available, response.Status.Success.ToString(), response.Status.ErrorMsg));

                if (response.Status.Success)
                    return true;
                else
                    _err = response.Status.ErrorMsg;
            }
            catch (Exception e)
            {
                // Only the exception message is logged, while Error keeps the full exception text
                // including the stack trace.
                KajWare.IxvaTo.KWLogs.SaveLog("SetAllotment", "Res: " + e.Message);
                _err = e.ToString();
            }
            return false;

        }

        /// <summary>
        /// Sets price and allotment together in one SetRate request. Unlike SetAllotment and
        /// SetPrice, it cuts both dates to midnight first.
        /// </summary>
        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            _err = "";
            try
            {
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                SetRateRequest ratesstatusrequest = new SetRateRequest();
                ratesstatusrequest.Credentials = hc;
                ratesstatusrequest.RatePlanId = Int32.Parse(reatePlanID);
                ratesstatusrequest.RoomId = Int32.Parse(roomType);
                // Date drops the time of day, so 2024-05-03 14:30 is sent as 2024-05-03 00:00.
                ratesstatusrequest.DateFrom = dtFrom.Date;
                ratesstatusrequest.DateTill = dtTill.Date;

                // The same byte truncation as in SetAllotment applies to available.
                ratesstatusrequest.Allotment = (byte)available;
                ratesstatusrequest.Price = price;

                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                SetRateResponse response = cm.SetRate(ratesstatusrequest);
                if (response.Status.Success)
                    return true;
                else
                    _err = response.Status.ErrorMsg;
            }
            catch (Exception e)
            {
                _err = e.ToString();
            }
            return false;

        }

        /// <summary>
        /// Returns one row per RateInfo entry for one room and rate plan across the range, or null
        /// on failure. Error is not cleared on entry, so after a success it still holds whatever an
        /// earlier call left there.
        /// </summary>
        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            try
            {
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                GetRateInfoRequest ratesstatusrequest = new GetRateInfoRequest();
                ratesstatusrequest.Credentials = hc;
                ratesstatusrequest.DateFrom = dtFrom;
                ratesstatusrequest.DateTill = dtTill;
                ratesstatusrequest.RatePlanId = Int32.Parse(reatePlanID);
                ratesstatusrequest.RoomId = Int32.Parse(roomType);
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                GetRateInfoResponse response = cm.GetRateInfo(ratesstatusrequest);
                if (response.Status.Success)
                {
                    RateInfo[] rates = response.RatesInfo;

                    // The table is named "RatesInfo". RoomTypeID, RatePlanID, RateDate, Price and
                    // Allotment are filled positionally from each RateInfo's RoomId, RatePlanId,
                    // Date, Price and Allotment.
                    DataTable d = new DataTable("RatesInfo");
                    d.Columns.AddRange(new DataColumn[] { new DataColumn("RoomTypeID", System.Type.GetType("System.Int32")),
                                     new DataColumn("RatePlanID", System.Type.GetType("System.Int32")),
                                     new DataColumn("RateDate", System.Type.GetType("System.DateTime")),
                                     new DataColumn("Price", System.Type.GetType("System.Decimal")),
                                     new DataColumn("Allotment", System.Type.GetType("System.Int32"))
                    });
                    foreach (RateInfo r in rates)
                        d.Rows.Add(new object[] { r.RoomId, r.RatePlanId, r.Date, r.Price, r.Allotment });
                    return d;
                }
                else
                    _err = response.Status.ErrorMsg;
            }
            catch (Exception e)
            {
                _err = e.ToString();
            }
            return null;

        }

        /// <summary>
        /// Sends only a price for the range. Allotment is left unassigned on the request, and the
        /// dates keep their time part.
        /// </summary>
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            _err = "";
            try
            {
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                SetRateRequest ratesstatusrequest = new SetRateRequest();
                ratesstatusrequest.Credentials = hc;
                ratesstatusrequest.RatePlanId = Int32.Parse(reatePlanID);
                ratesstatusrequest.RoomId = Int32.Parse(roomType);
                ratesstatusrequest.DateFrom = dtFrom;
                ratesstatusrequest.DateTill = dtTill;
                ratesstatusrequest.Price = price;
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                SetRateResponse response = cm.SetRate(ratesstatusrequest);
                if (response.Status.Success)
                    return true;
                else
                    _err = response.Status.ErrorMsg;

            }
            catch (Exception e)
            {
                _err = e.ToString();
            }
            return false;
        }

        /// <summary>
        /// Fetches orders whose status changed since a start date and returns them as an "Orders"
        /// DataSet of five tables. The tables are linked as Order → Rooms → Room → Prices → Price.
        /// It returns null on service failure or any exception, logging the message in both cases.
        /// </summary>
        public DataSet GetOrder()
        {
            DateTime sdt;
            // Later calls look back one day. Only the first call in the process, tracked by the
            // static firstGetOrder, looks back four days.
            sdt = DateTime.Today.AddDays(-1);
            if (firstGetOrder)
            {
                sdt = DateTime.Today.AddDays(-4);
                firstGetOrder = false;
            }
            _err = "";
            try
            {
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                GetOrdersRequest getor = new GetOrdersRequest();
                getor.Credentials = hc;
                getor.StatusChangedSince = sdt;
                // Error is set to the start date here and is not reset on success. After a
                // successful call it holds that short date string, not an empty value.
                _err = sdt.ToShortDateString();
                PluginRaltaRel.com.raltarel.ChannelManager cm = new PluginRaltaRel.com.raltarel.ChannelManager { Url = _url };
                GetOrdersResponse response = cm.GetOrders(getor);

                if (response.Status.Success)
                {
                    PluginRaltaRel.com.raltarel.Order[] ordph = response.Orders;

                    string log = "";
                    // Builds a single string of partner and order code for every returned order.
                    // This is used only for logging.
                    foreach (PluginRaltaRel.com.raltarel.Order ord in ordph)
                        log += string.Format("\tPartner: {0} ID: {1}", ord.PartnerName, ord.Code);

                    // When the list matches the previous call, an empty entry is still logged. The
                    // log therefore records every poll, but repeats the full list only when it
                    // changes.
                    if (oldLog != log)
                    {
                        oldLog = log;
                        KajWare.IxvaTo.KWLogs.SaveLog("GetOrder", "Res:\r\n" + log);
                    }
                    else
                        KajWare.IxvaTo.KWLogs.SaveLog("GetOrder", "");

                    // NoNights is a String column in this table. The integer night count assigned
                    // to it is stored as text, while the Room table keeps NoNights as Int32.
                    DataTable tabOrder = new DataTable("Order");
                    tabOrder.Columns.AddRange(new DataColumn[] { new DataColumn("Order_Id", System.Type.GetType("System.Int32")),
                                     new DataColumn("OrderID", System.Type.GetType("System.String")),
                                     new DataColumn("OrderDate", System.Type.GetType("System.DateTime")),
                                     new DataColumn("BookFrom", System.Type.GetType("System.DateTime")),
                                     new DataColumn("NoNights", System.Type.GetType("System.String")),
                                     new DataColumn("Paid", System.Type.GetType("System.Decimal")),
                                     new DataColumn("FirstName", System.Type.GetType("System.String")),
                                     new DataColumn("LastName", System.Type.GetType("System.String")),
                                     new DataColumn("Address", System.Type.GetType("System.String")),
                                     new DataColumn("City", System.Type.GetType("System.String")),
                                     new DataColumn("Telephone", System.Type.GetType("System.String")),
                                     new DataColumn("Email", System.Type.GetType("System.String")),
                                     new DataColumn("Comments", System.Type.GetType("System.String")),                                    
                                     new DataColumn("CountryCode", System.Type.GetType("System.String")),
                                     new DataColumn("Status", System.Type.GetType("System.String")),
                                     new DataColumn("Partner", System.Type.GetType("System.String"))
                });
                    // Rooms is an intermediate table with one row per order. Its Rooms_Id equals
                    // the order's Order_Id.
                    DataTable tabRooms = new DataTable("Rooms");
                    tabRooms.Columns.AddRange(new DataColumn[] { new DataColumn("Order_Id", System.Type.GetType("System.Int32")),                                     
                                 new DataColumn("Rooms_Id", System.Type.GetType("System.Int32"))});

                    DataTable tabRoom = new DataTable("Room");
                    tabRoom.Columns.AddRange(new DataColumn[] { new DataColumn("Rooms_Id", System.Type.GetType("System.Int32")),
                                 new DataColumn("Room_Id", System.Type.GetType("System.Int32")),
                                 new DataColumn("RatePlanId", System.Type.GetType("System.String")),
                                 new DataColumn("RoomTypeID", System.Type.GetType("System.String")),
                                 new DataColumn("RoomType", System.Type.GetType("System.String")),
                                 new DataColumn("BookFrom", System.Type.GetType("System.String")),
                                 new DataColumn("NoNights", System.Type.GetType("System.Int32")),
                                 new DataColumn("RoomPrice", System.Type.GetType("System.Decimal")),
                                 new DataColumn("NumberOfRooms", System.Type.GetType("System.Int32")),
                                 new DataColumn("NumberOfAdults", System.Type.GetType("System.Int32")),
                                 new DataColumn("NumberOfChildren", System.Type.GetType("System.Int32")),
                                 new DataColumn("MealType", System.Type.GetType("System.String"))});

                    // Prices is the same kind of link table, with one row per room line. Its
                    // Prices_Id equals that line's Room_Id.
                    DataTable tabPrices = new DataTable("Prices");
                    tabPrices.Columns.AddRange(new DataColumn[] { new DataColumn("Room_Id", System.Type.GetType("System.Int32")),
                                 new DataColumn("Prices_Id", System.Type.GetType("System.Int32"))});

                    DataTable tabPrice = new DataTable("Price");
                    tabPrice.Columns.AddRange(new DataColumn[] { new DataColumn("Prices_Id", System.Type.GetType("System.Int32")),
                                 new DataColumn("Price", System.Type.GetType("System.Decimal")),
                                 new DataColumn("Date", System.Type.GetType("System.DateTime")) 
                    });

                    // Each DataRelation also adds constraints. The parent column must hold unique
                    // values, and every child row must reference an existing parent. This is why
                    // each id below is unique within its table and why parent rows are added
                    // before their children.
                    DataSet ds = new DataSet("Orders");
                    ds.Tables.Add(tabOrder);
                    ds.Tables.Add(tabRooms);
                    ds.Relations.Add(new DataRelation("tabOrd_tabRooms", ds.Tables["Order"].Columns["Order_Id"], ds.Tables["Rooms"].Columns["Order_Id"]));
                    ds.Tables.Add(tabRoom);
                    ds.Relations.Add(new DataRelation("tabRooms_Room", ds.Tables["Rooms"].Columns["Rooms_Id"], ds.Tables["Room"].Columns["Rooms_Id"]));
                    ds.Tables.Add(tabPrices);
                    ds.Relations.Add(new DataRelation("Room_Prices", ds.Tables["Room"].Columns["Room_Id"], ds.Tables["Prices"].Columns["Room_Id"]));
                    ds.Tables.Add(tabPrice);
                    ds.Relations.Add(new DataRelation("Prices_Price", ds.Tables["Prices"].Columns["Prices_Id"], ds.Tables["Price"].Columns["Prices_Id"]));

                    // Running count across all orders in this call. It gives each room line a
                    // unique Room_Id and Prices_Id: with two orders of two rooms each, the room
                    // lines get ids 1 to 4.
                    int roomcount = 0;
                    int rooms_id = 0;
                    for (int ord = 0; ord < ordph.Length; ord++)
                    {
                        decimal prices = 0;
                        decimal rooms = 0;
                        PluginRaltaRel.com.raltarel.Order phord = ordph[ord];
                        DataRow drO = tabOrder.NewRow();
                        // Ids start at 1 and follow array order, so the third order gets Order_Id
                        // 3. These ids are local to this DataSet, while the service's order code
                        // goes into OrderID.
                        drO["Order_Id"] = ord + 1;
                        drO["OrderID"] = phord.Code;
                        drO["OrderDate"] = phord.OrderDate;
                        drO["BookFrom"] = phord.Arrival;
                        // The night count is the whole days between arrival and departure. Arrival
                        // on the 10th and departure on the 13th gives 3.
                        drO["NoNights"] = (phord.Departure - phord.Arrival).Days;
                        drO["Paid"] = phord.TotalPrice;
                        drO["FirstName"] = phord.CustomerFirstName;
                        drO["LastName"] = phord.CustomerName;
                        drO["Address"] = phord.CustomerAddress;
                        // A null CustomerZip or CustomerComments throws here. The outer catch then
                        // makes the whole call return null, so no order from that response is
                        // delivered.
                        if (phord.CustomerZip.Length > 0)
                            drO["City"] = phord.CustomerZip + " " + phord.CustomerCity;
                        else
                            drO["City"] = phord.CustomerCity;
                        drO["Telephone"] = phord.CustomerPhone;
                        drO["Email"] = phord.CustomerEmail;

                        // This emoji character is replaced by the text ":)". Other characters in
                        // the comments pass through unchanged.
                        String clean = phord.CustomerComments.Replace("😊", ":)");

                        drO["Comments"] = clean;
                        drO["CountryCode"] = phord.CustomerCountryCode;
                        drO["Status"] = phord.Status.ToString();
                        // For modified orders, OrderDate is overwritten with the time of the last
                        // status change in place of the original order date.
                        if (phord.Status == OrderStatus.Modified)
                            drO["OrderDate"] = phord.LastStatusChanged;
                        drO["Partner"] = phord.PartnerName;
                        tabOrder.Rows.Add(drO);

                        // The parent row must exist before Room rows pointing to Rooms_Id ord + 1
                        // are added, or the relation's foreign-key constraint rejects them.
                        DataRow drRs = tabRooms.NewRow();
                        drRs["Order_Id"] = ord + 1;
                        drRs["Rooms_Id"] = ord + 1;
                        tabRooms.Rows.Add(drRs);

                        for (int roo = 0; roo < phord.Rooms.Length; roo++)
                        {
                            DataRow dr = tabRoom.NewRow();
                            dr["Rooms_Id"] = ord + 1;
                            roomcount += 1;
                            dr["Room_Id"] = roomcount;
                            dr["RatePlanId"] = phord.Rooms[roo].RatePlanId;
                            dr["RoomTypeID"] = phord.Rooms[roo].RoomId;
                            dr["RoomType"] = phord.Rooms[roo].Name;
                            // These start from the order-level values and may be replaced after
                            // the price loop. BookFrom is stored as text because this column is
                            // typed String.
                            dr["BookFrom"] = drO["BookFrom"];
                            dr["NoNights"] = drO["NoNights"];
                            // A NumRooms of zero or less is recorded as one room. The same rule is
                            // used below when counting rooms for the price check.
                            if (phord.Rooms[roo].NumRooms > 0)
                                dr["NumberOfRooms"] = phord.Rooms[roo].NumRooms;
                            else dr["NumberOfRooms"] = 1;

                            dr["NumberOfAdults"] = phord.Rooms[roo].NumAdults;
                            dr["NumberOfChildren"] = phord.Rooms[roo].NumChildren;
                            dr["MealType"] = phord.Rooms[roo].MealType;
                            // This applies only to orders with PartnerId 1402. When the adult
                            // count equals the room count, NumberOfAdults is set to 1.
                            if (phord.PartnerId == 1402 && phord.Rooms[roo].NumAdults == phord.Rooms[roo].NumRooms)
                                dr["NumberOfAdults"] = 1;
                            tabRoom.Rows.Add(dr);

                            // The Prices link row gets the same number as the room line, so each
                            // room line owns exactly one Prices row.
                            DataRow drP = tabPrices.NewRow();
                            drP["Room_Id"] = roomcount;
                            drP["Prices_Id"] = roomcount;
                            tabPrices.Rows.Add(drP);

                            decimal room = 0;
                            // Adds one Price row per nightly price and sums the prices into room,
                            // the total for one unit of this room line.
                            for (int pri = 0; pri < phord.Rooms[roo].Prices.Length; pri++)
                            {
                                DataRow drPr = tabPrice.NewRow();
                                drPr["Prices_Id"] = roomcount;
                                drPr["Price"] = phord.Rooms[roo].Prices[pri].Price;
                                drPr["Date"] = phord.Rooms[roo].Prices[pri].Date;
                                tabPrice.Rows.Add(drPr);
                                room += phord.Rooms[roo].Prices[pri].Price;
                            }
                            // The room line's own dates are used only when its nightly prices form
                            // an unbroken run. For example, entries for the 10th, 11th and 12th
                            // give (12 − 10) + 1 = 3, which matches 3 entries, so NoNights becomes
                            // 3 and BookFrom the 10th. With entries for the 10th and 12th, 3 does
                            // not match 2 and the order-level values stay.
                            if (phord.Rooms[roo].Prices.Length > 0)
                            {
                                int nonights = (phord.Rooms[roo].Prices[phord.Rooms[roo].Prices.Length - 1].Date - phord.Rooms[roo].Prices[0].Date).Days + 1;
                                if (nonights == phord.Rooms[roo].Prices.Length)
                                {
                                    dr["NoNights"] = nonights;
                                    dr["BookFrom"] = phord.Rooms[roo].Prices[0].Date;
                                }
                            }
                            dr["RoomPrice"] = room;
                            // Order total as computed from the room lines: the per-unit sum times
                            // NumberOfRooms. For example, lines of 100 × 2 rooms and 50 × 1 room
                            // give 250.
                            prices += (room * Convert.ToInt32(dr["NumberOfRooms"]));
                            if (phord.Rooms[roo].NumRooms > 0)
                                rooms += phord.Rooms[roo].NumRooms;
                            else
                                rooms += 1;
                        }
                        // When the computed total differs from TotalPrice, every room line of the
                        // order gets TotalPrice spread evenly over all rooms. With TotalPrice 270
                        // and 3 rooms, each RoomPrice becomes 90. The nightly Price rows are left
                        // as they were.
                        if (prices != phord.TotalPrice)
                        {
                            DataRow[] drt = tabRoom.Select("Rooms_Id=" + (ord + 1).ToString());
                            if (drt.Length > 0)
                                foreach (DataRow dr in drt)
                                    dr["RoomPrice"] = phord.TotalPrice / rooms;
                        }
                    }
                    return ds;
                }
                else
                {
                    KajWare.IxvaTo.KWLogs.SaveLog("GetOrder", response.Status.ErrorMsg);
                    _err = response.Status.ErrorMsg;
                }

            }
            catch (Exception e)
            {
                KajWare.IxvaTo.KWLogs.SaveLog("GetOrder", e.Message);
                _err = e.ToString();
            }
            return null;
        }

        /// <summary>
        /// Returns null without calling the service. Orders are only obtained through GetOrder.
        /// </summary>
        public DataSet GetAllOrders()
        {
            return null;
        }

        /// <summary>
        /// Returns true without calling the service. NeedSetOrders reports false for this plugin.
        /// </summary>
        public bool SetOrders(string[] OrderIDs)
        {
            return true;
        }

        public bool AllowSendPrices
        {
            get { return true; }
        }

        public bool AllowRoomClosing
        {
            get { return false; }
        }

        /// <summary>
        /// Sends one SetRate request per period of the rate plan, reusing one client and one
        /// credentials object. Failures do not stop the loop, so later periods are still sent after
        /// one is refused.
        /// </summary>
        public bool SetRatePlan(Rateplan rateplan, string sync_id)
        {
            try
            {
                // Stays true only if every period succeeds. Error is not cleared first, so refusal
                // messages are appended, one per line, after whatever Error held before.
                bool ret = true;

                ChannelManager cm = new ChannelManager { Url = _url };
                PluginRaltaRel.com.raltarel.HotelCredentials hc = new PluginRaltaRel.com.raltarel.HotelCredentials();
                hc.HotelId = _hotelID;
                hc.UserName = _user;
                hc.Password = _passwd;
                foreach (RateplanPeriod rp in rateplan.Dates)
                {
                    // An open-ended period (null to) is sent with the current date and time as its
                    // end. The seven weekday flags pass through unchanged. Allotment and the other
                    // optional fields are sent as null, so this request changes price and
                    // restrictions only.
                    SetRateRequest ratesstatusrequest = new SetRateRequest()
                    {
                        Credentials = hc,
                        Allotment = null,
                        DateFrom = rp.from,
                        DateTill = rp.to ?? DateTime.Now,
                        Fri = rp.Friday,
                        Mon = rp.Monday,
                        PartnerId = null,
                        Price = rp.price,
                        RatePlanId = Int32.Parse(sync_id),
                        RecalculateInheritedPrices = null,
                        RoomId = Int32.Parse(rp.sync_room_id),
                        Sat = rp.Saturday,
                        SetAllotmentForAllRatePlans = null,
                        Sun = rp.Sunday,
                        Thu = rp.Thurday,
                        Tue = rp.Tuesday,
                        Wed = rp.Wednesday
                    };

                    // Restrictions are sent only for restricted periods. min_stay goes to
                    // MinNightStay and max_stay to ReleaseDays, each cast to byte, so values above
                    // 255 wrap in an unchecked context.
                    if (rp.restricted)
                    {
                        ratesstatusrequest.CloseToArrival = rp.is_cloded;
                        ratesstatusrequest.MinNightStay = (byte)rp.min_stay;
                        ratesstatusrequest.ReleaseDays = (byte)rp.max_stay;
                    }

                    SetRateResponse response = cm.SetRate(ratesstatusrequest);
                    if (!response.Status.Success)
                    {
                        _err += response.Status.ErrorMsg + System.Environment.NewLine;
                        ret = false;
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                _err = ex.Message;
                return false;
            }
        }
    }

}
