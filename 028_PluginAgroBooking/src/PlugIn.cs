/*
 * Implements the host's plugin interface for a room booking service: Connect, SetAllotment,
 * SetPrice and GetOrder each build an XML request carrying the escaped user and password, post it
 * to the URL held in _url, and parse the XML reply. A reply counts as success only when its root
 * element has the expected name and, for the three setters, its text is exactly "True" after any
 * trimming the method does. Every failure writes the request (password masked by HidePassword) and
 * the reply into _err, which the host reads through Error. URL, User and Password must be set
 * before any call. The remaining interface members are fixed flags or stubs that report nothing to
 * sync.
 */
using System;
using System.Text;
using System.Xml;
using System.Data;
using System.IO;
using System.Security;
using System.Windows.Forms;

using KajWare.IxvaTo.PluginApiInterface;

using KajWare.IxvaTo;

namespace PluginAgroBooking
{
    /// <summary>
    /// Holds connection settings and auxiliary fields as plain properties. Only the four XML
    /// methods and HidePassword contain real logic.
    /// </summary>
    public class PlugIn: KajWare.IxvaTo.PluginApiInterface.IPlugin
    {
        public string Note { get { return _Note; } }
        public string Version { get { return _Version; } }
        string _Name = "AgroBooking.pl";
        string _Note = "Opracowane przez firmę KajWare API, służące do synchronizacji z AgroBooking.pl";
        string _Version = "0.1";

        public bool Payment { get { return false; } }
        public string NazwaPomInt1 { get { return ""; } }
        public string NazwaPomStr1 { get { return ""; } }
        /// <summary>
        /// This labels PomBool1, which GetOrder checks together with GetOrders before it contacts
        /// the service.
        /// </summary>
        public string NazwaPomBool1 { get { return "Włącz pobieranie rezerwacji (opcja niedostępna)"; } }

        public bool VisibleHotelID { get { return false; } }
        public bool VisibleReatePlanID { get { return false; } }
        public string Currency { get; set; }

        private IPluginHost m_Host;
        private int _id;
        private string _url;
        private string _user;
        private string _passwd;
        private int _HotelID;//numer hotelu   
        private string _reatePlanID;
        /// <summary>
        /// Holds only the text of the most recent failure. Successful calls do not clear it, so
        /// Error can show a failure from an earlier call.
        /// </summary>
        private string _err;  //informacja o opatniej wykonanej obsłudze API
        private string _PomStr;
        private int _PomInt;
        private bool _PomBool;
        private bool _GetOrders;
        private bool _KWHUserID;
        private int _KWHMonth;
        private DateTime _KWHLastAllto;        

        /// <summary>
        /// Setting the host also calls Register(this) on it, so the value must be non-null.
        /// </summary>
        public IPluginHost Host { get { return m_Host; } set { m_Host = value; m_Host.Register(this); } }

        public int ID { get { return _id; } set { _id = value; } }

        public string Name { get { return _Name; } set { _Name = value; } }

        public string URL { get { return _url; } set { _url = value; } }

        public string User { get { return _user; } set { _user = value; } }

        public string Password { get { return _passwd; } set { _passwd = value; } }

        public int HotelID { get { return _HotelID; } set { _HotelID = value; } }//numer hotelu

        public string ReatePlanID { get { return _reatePlanID; } set { _reatePlanID = value; } }

        public string Error { get { return _err; } }

        public string PomStr1 { get { return _PomStr; } set { _PomStr = value; } }

        public int PomInt1 { get { return _PomInt; } set { _PomInt = value; } }       

        public bool PomBool1 { get { return _PomBool; } set { _PomBool = value; } }

        public bool GetOrders { get { return _GetOrders; } set { _GetOrders = value; } }

        public bool KWHUserID { get { return _KWHUserID; } set { _KWHUserID = value; } }

        public int KWHMonth { get { return _KWHMonth; } set { _KWHMonth = value; } }

        public DateTime KWHLastAllto { get { return _KWHLastAllto; } set { _KWHLastAllto = value; } }

        public bool MultiSet
        {
            get { return false; }
        }

        public bool NeedSetOrders
        {
            get { return true; }
        }
        public DateTime DateLastGetOrder
        {
            get;
            set;
        }

        public bool DefPrice { get; set; }

        #region RC7
        ///dodatkowe pole do wykorzystania przyszłościowego
        public string PomStr2 { get; set; }
        public string PomStr3 { get; set; }
        ///dodatkowe pole do wykorzystania przyszłościowego
        public int PomInt2 { get; set; }
        public int PomInt3 { get; set; }
        ///dodatkowe pole do wykorzystania przyszłościowego
        public bool PomBool2 { get; set; }
        public bool PomBool3 { get; set; }
        ///dodatkowe pole do wykorzystania przyszłościowego
        public string NazwaPomInt2 { get { return ""; } } //opis dodatkowego pola do wykorzystania przyszłościowego
        public string NazwaPomInt3 { get { return ""; } }
        public string NazwaPomStr2 { get { return ""; } }//opis dodatkowego pola do wykorzystania przyszłościowego
        public string NazwaPomStr3 { get { return ""; } }
        public string NazwaPomBool2 { get { return ""; } }//opis dodatkowego pola do wykorzystania przyszłościowego
        public string NazwaPomBool3 { get { return ""; } }

        /// <summary>
        /// This array overload always reports failure without sending anything, and AllowSendPrices
        /// is false.
        /// </summary>
        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            return false;
        }
        #endregion

        #region RC11
        /// <summary>
        /// Określa czy wtyczka obsługuje wunkcjonalność eboracji pokoi.
        /// </summary>
        public bool AllowRoomClosing {
            get { return false;}
        }
        #endregion
        
        //konstruktor klasy
        public PlugIn()
        {            
            // Starting the credentials and URL as empty strings means HidePassword finds an empty
            // password and returns text unchanged until Password is set.
            _user = "";
            _passwd = "";
            _url = "";
            _PomInt = 0;
            _PomStr = "";
        }

        public void ConfigForm()
        {
            // Opens the settings dialog modally. Nothing from the form is read back in this
            // method.
            ConfigForm form = new ConfigForm();
            form.ShowDialog();
        }

        /// <summary>
        /// Masks the password in diagnostic text by matching the exact password element that the
        /// request methods build. It returns text unchanged when either the text or the escaped
        /// password is empty.
        /// </summary>
        private string HidePassword(string text)
        {
            // The password is escaped the same way the requests escape it, so the substring
            // matches. For example, "a<b" appears in the request as "a&lt;b", and only that form
            // is found and replaced.
            string escaped = SecurityElement.Escape(_passwd);
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(escaped))
                return text;
            return text.Replace("<password>" + escaped + "</password>", "<password>***</password>");
        }

        public bool Connect()
        {
            // Connect sends only the userToken element, so it acts as a credential check against
            // the service.
            string soap_request = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n<userToken>\r\n\t<userID>{0}</userID>\r\n\t<password>{1}</password>\r\n</userToken>",
                SecurityElement.Escape(_user), SecurityElement.Escape(_passwd));
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities, both for this
            // request and for the reply later loaded into the same document.
            doc.XmlResolver = null;
            // Loading the string before posting checks that it is well-formed XML, and the body
            // that is sent is the document's InnerXml rather than the raw string. This load and
            // the post sit outside the try, so their exceptions reach the caller.
            doc.LoadXml(soap_request);
            String soap_response = KajWare.IxvaTo.CHttpWeb.PostXml(_url, doc.InnerXml, null, "text/xml");
            string result = soap_response;
            try
            {
                // znajdź userToken w xml
                doc.LoadXml(result);
                if (doc.DocumentElement.Name == "userToken")
                {
                    result = doc.SelectSingleNode("userToken").InnerText;
                    // Connect does not trim the text, so a reply of "<userToken> True
                    // </userToken>" returns false. SetAllotment and SetPrice trim first.
                    if (result != null && result == "True")
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // When parsing throws, the raw reply string is logged because the document may not
                // hold it.
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + soap_response;
                return false;
            }
            // This is reached when the reply parsed but had another root name or text other than
            // "True". The log then shows the parsed reply from doc.InnerXml.
            _err = "Błąd.\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + doc.InnerXml;
            return false;
        }

        /// <summary>
        /// These lookup methods return null, so callers get no property, rate plan or room type
        /// lists from this plugin.
        /// </summary>
        public DataTable GetPropertyList()
        {
            return null;
         }
        
        public DataTable GetRatePlans()
        {
            return null;
        }

        public DataTable GetRoomTypes(){
            return null;
        }
        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available){
            return false;
        }
        /// <summary>
        /// This returns an empty table rather than null, so callers can read it as "no rows".
        /// </summary>
        public DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            return new DataTable();
        }

        public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            // reatePlanID is not sent. Dates are formatted as yyyy-MM-dd, so any time of day is
            // dropped and the range is whole days.
            String soap_request = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n<SetAllotment>\r\n    <userToken>\r\n\t    <userID>{0}</userID>\r\n\t    <password>{1}</password>\r\n    </userToken>\r\n    <roomTypeID>{2}</roomTypeID>\r\n    <dateFrom>{3}</dateFrom>\r\n    <dateTill>{4}</dateTill>\r\n    <availableAllotment>{5}</availableAllotment>\r\n</SetAllotment>\r\n\r\n",
                SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), available);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(soap_request);
            String soap_response = KajWare.IxvaTo.CHttpWeb.PostXml(_url, doc.InnerXml, null, "text/xml");
            string result = soap_response;
            try
            {
                doc.LoadXml(result);
                if (doc.DocumentElement.Name == "SetAllotment")
                {
                    // The text is trimmed, so a reply with whitespace around True still counts as
                    // success.
                    result = doc.SelectSingleNode("SetAllotment").InnerText.Trim();
                    if (result != null && result == "True")
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + soap_response;
                return false;
            }
            _err = "Błąd.\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + doc.InnerXml;
            return false;
        }
        
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            string soap_request = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n<SetPrice>\r\n    <userToken>\r\n\t    <userID>{0}</userID>\r\n\t    <password>{1}</password>\r\n    </userToken>\r\n    <roomTypeID>{2}</roomTypeID>\r\n    <dateFrom>{3}</dateFrom>\r\n    <dateTill>{4}</dateTill>\r\n    <Price>{5}</Price>\r\n</SetPrice>\r\n\r\n",
                SecurityElement.Escape(_user), SecurityElement.Escape(_passwd), SecurityElement.Escape(roomType), dtFrom.ToString("yyyy-MM-dd"), dtTill.ToString("yyyy-MM-dd"), price.ToString("F2").Replace(',', '.'));
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(soap_request);
            string soap_response = KajWare.IxvaTo.CHttpWeb.PostXml(_url, doc.InnerXml, null, "text/xml");
            string result = soap_response;
            try
            {
                doc.LoadXml(result);
                // Success requires the reply root to be SetPrice with trimmed text "True". Any
                // other reply falls through and fills _err.
                if (doc.DocumentElement.Name == "SetPrice")
                {
                    result = doc.SelectSingleNode("SetPrice").InnerText.Trim();
                    if (result != null && result == "True")
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + soap_response;
                return false;
            }
            _err = "Błąd.\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + doc.InnerXml;
            return false;
        }

        public DataSet GetOrder()
        {
            // Both PomBool1 and GetOrders must be true to query the service. Otherwise a DataSet
            // is read from a fixed document containing EMPTY, and nothing is posted.
            if (!PomBool1 || !_GetOrders)//nie pobieramy rezerwacji
            {
                const string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><return>EMPTY</return>";
                MemoryStream ds_stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                DataSet ds = new DataSet();
                ds.ReadXml(ds_stream);
                return ds;
            }
            string soap_request = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n<GetOrders>\r\n    <userToken>\r\n\t    <userID>{0}</userID>\r\n\t    <password>{1}</password>\r\n    </userToken>\r\n</GetOrders>",
                SecurityElement.Escape(_user), SecurityElement.Escape(_passwd));
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(soap_request);
            string soap_response = KajWare.IxvaTo.CHttpWeb.PostXml(_url, doc.InnerXml, null, "text/xml");
            string result = soap_response;
            try
            {
                doc.LoadXml(result);
                // Only a reply whose root is Orders is turned into a DataSet. Any other root falls
                // through, sets _err and returns null.
                if (doc.DocumentElement.Name == "Orders")
                {
                    // The parsed reply is serialized again to UTF-8 bytes so that DataSet.ReadXml
                    // can infer its tables from the stream.
                    System.IO.MemoryStream orders_stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(doc.InnerXml));
                    System.Data.DataSet orders = new System.Data.DataSet();
                    orders.ReadXml(orders_stream);
                    return orders;
                }
            }
            catch (Exception ex)
            {
                _err = ex.ToString() + "\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + soap_response;
                return null;
            }
            _err = "Błąd.\r\n\r\nWysłano:\r\n" + HidePassword(soap_request) + "\r\n\r\nOdebrano:\r\n" + doc.InnerXml;
            return null;
        }

        public System.Data.DataSet GetAllOrders()
        {
            return null;
        }

        

        /// <summary>
        /// This returns true without sending anything, even though NeedSetOrders is true.
        /// </summary>
        public bool SetOrders(string[] OrderIDs)
        {
            return true;
        }

        public bool AllowSendPrices
        {
            get { return false; }
        }

        /// <summary>
        /// Rate plans are not sent, and this always returns false.
        /// </summary>
        public bool SetRatePlan(Rateplan rateplan, string sync_id)
        {
            return false;
        }
    }
}
