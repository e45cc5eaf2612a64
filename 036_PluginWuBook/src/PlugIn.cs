/*
 * Connects the host application to the WuBook booking service over XML-RPC, exposing room types,
 * rate plans, daily prices and availability, and new bookings through the IPlugin contract. Each
 * operation builds a methodCall string, posts it to _url through CHttpWeb.PostXml, loads the reply
 * into an XmlDocument and reads the first int of the reply's data array as a status code: 0 means
 * success and -1 an invalid token. Connect obtains a session token and caches it in the token
 * field, which every later request embeds as its first parameter. Most public operations call
 * Connect first and, on a -1 reply, clear the token, reconnect and make one more pass of a
 * two-pass loop. Many failures are reported by storing text in _err, read through Error, and
 * returning null or false. When a logs.txt file sits next to the executable, requests and replies
 * are also saved as XML files under a logs folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;
using System.IO;

using System.Xml.Serialization;
using System.Windows.Forms;
using KajWare.IxvaTo;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using KajWare.IxvaTo.PluginApiInterface;

namespace PluginWuBook
{
    /// <summary>
    /// Session state (token, credentials, hotel id, last error) lives on the instance, but
    /// firstGetOrder and oldLog are static and so are shared by every PlugIn object in the process.
    /// </summary>
    public class PlugIn : IPlugin
    {
        #region IPlugIn Members

        CHttpWeb cHttpWeb = new CHttpWeb();

        /// <summary>
        /// Name returns this value and its setter replaces it; Version returns _Version in the same
        /// way.
        /// </summary>
        string _Name = "WuBook API";
        string _Note = "IxvaTo & WuBook Integration Spec";
        string _Version = "0.2";
        string status = "";

        /// <summary>
        /// Session token returned by acquire_token; an empty string means none is held. Connect
        /// fills it, release_token and the invalid-token branches empty it, and every request
        /// except acquire_token sends it as the first parameter.
        /// </summary>
        string token = "";

        private static bool firstGetOrder = true;
        /// <summary>
        /// Raw text of the last GetOrder reply that was written in full to KWLogs. Because it is
        /// static, an identical reply seen by another instance also counts as already logged. The
        /// starting value only has to differ from any real reply.
        /// </summary>
        private static string oldLog = "%%%%";
        /// <summary>
        /// Sent, escaped, as the third acquire_token parameter in Connect; it is public, so the
        /// host can replace it before the first Connect.
        /// </summary>
        public string prvKey = "YOUR_PROVIDER_KEY";

        /// <summary>
        /// Sets the default endpoint and empty credentials; _hotelID starts at 0 and _reatePlanID
        /// at null until the host sets them.
        /// </summary>
        public PlugIn()
        {
            _user = "";
            _passwd = "";
            _url = "https://wubook.net/xrws/";
            _PomInt = 0;
            _PomStr = "";
        }

        /// <summary>
        /// Shows the configuration dialog modally, so the call returns only after the dialog
        /// closes.
        /// </summary>
        public void ConfigForm()
        {
            ConfigForm cf = new ConfigForm();
            cf.ShowDialog();
        }

        bool logs = false;

        /// <summary>
        /// Builds the timestamp used in log file names, with no zero padding: month 3, day 5 at
        /// 9:07:03 gives "-3-5_9_7_3" after the year. Two logs of the same kind written within one
        /// second get the same name, and the later save replaces the earlier file.
        /// </summary>
        public string GetDate()
        {
            return System.DateTime.Now.Year + "-" + System.DateTime.Now.Month + "-" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second;
        }
        
        /// <summary>
        /// Returns false at once, with no request, when no token is held. Otherwise it asks the
        /// server with is_token_valid and returns true only for status 0. On any other status it
        /// stores the reply in _err and, when logging is on, saves it as TokenA_. A reply that
        /// lacks the expected element path throws a NullReferenceException, which nothing here
        /// catches.
        /// </summary>
        private bool is_token_valid()
        {
            if (token != "")
            {
                XmlDocument myxmledit = new XmlDocument();
                XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
                myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);
                // LoadXml replaces every node of the document, so the declaration inserted above
                // is dropped and the posted text is exactly this methodCall. The token is inserted
                // without escaping, so it must not contain XML markup characters.
                myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>is_token_valid</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
  </params>
</methodCall>", token));

                // Reading Logs also runs its pruning step, which may empty the logs folder before
                // anything else is saved.
                bool tmpLogs = Logs;

                string pathReq = Application.StartupPath + "\\request.xml";
                // The reply text is parsed next. A reply that is not well-formed XML makes LoadXml
                // throw, and this method does not catch that.
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                myxmledit.LoadXml(responseFromServer);

                // The XmlElement indexer returns the first child with the given name, so this
                // walks methodResponse/params/param/value/array/data to the first value of the
                // data array and reads its int as the status code.
                if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                {
                    _err = @"Błędne dane połączenia:
                    " + myxmledit.InnerXml;
                    // Log saving is best effort: any exception, such as a missing logs folder, is
                    // swallowed. This method never creates the folder; only Connect's logging and
                    // the batch SetPriceAndAllotment do.
                    if (Logs)
                        try { myxmledit.Save(Application.StartupPath + "\\logs\\TokenA_" + GetDate() + ".xml"); }
                        catch { }
                    return false;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Sends release_token for the current token. The token is emptied only on status 0; on any
        /// other status it stays as it was and the reply goes to _err. Connect calls this before
        /// acquiring a replacement for a token the server reports as invalid.
        /// </summary>
        private void release_token()
        {
            XmlDocument myxmledit = new XmlDocument();
            XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
            myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);
            myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>release_token</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
  </params>
</methodCall>", token));

            bool tmpLogs = Logs;
            string pathReq = Application.StartupPath + "\\request.xml";
            string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

            myxmledit.LoadXml(responseFromServer);

            if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
            {
                _err = @"Błędne dane połączenia:
                    " + myxmledit.InnerXml;
                if (Logs)
                    try
                    {
                        myxmledit.Save(Application.StartupPath + "\\logs\\TokenA_" + GetDate() + ".xml");
                    }
                    catch { }
                return;
            }
            // Emptying the token here means a later is_token_valid returns false without a network
            // call.
            token = "";
        }

        /// <summary>
        /// Counts Connect calls since the last new token: each Connect increments it and a
        /// successful acquire resets it to 0, so a value of 3 means three Connect calls in a row
        /// found the token still valid.
        /// </summary>
        public int token_operation = 0;

        /// <summary>
        /// Ensures a valid token and returns whether one is held. A token the server accepts costs
        /// one round trip and returns true. Otherwise any old token is released and acquire_token
        /// is sent with user, password and provider key; status 0 stores the new token. A nonzero
        /// status returns false with _err set. The callers in this class carry on even when it
        /// returns false, so their next request carries the old or empty token and fails on the
        /// server's status.
        /// </summary>
        public bool Connect()
        {
            token_operation++;
            if (!is_token_valid())
            {
                // A held token that the server rejected is released first; with an empty token the
                // release request is skipped.
                if (token != "")
                {
                    release_token();
                }

                XmlDocument myxmledita = new XmlDocument();
                XmlDeclaration xmldedit = myxmledita.CreateXmlDeclaration("1.0", "utf-8", null);
                myxmledita.InsertBefore(xmldedit, myxmledita.DocumentElement);

                // The credentials and provider key are escaped with SecurityElement.Escape, so
                // characters such as & or < in a password do not break the XML and reach the
                // server as sent.
                myxmledita.LoadXml(String.Format(@"<methodCall>
  <methodName>acquire_token</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><string>{1}</string></value>
    </param>
    <param>
      <value><string>{2}</string></value>
    </param>
  </params>
</methodCall>", System.Security.SecurityElement.Escape(_user), System.Security.SecurityElement.Escape(_passwd), System.Security.SecurityElement.Escape(prvKey)));
                if (Logs)
                {
                    try
                    {
                        // The log copy is a deep clone in which the second and third string
                        // elements, password and provider key, are replaced by *** before saving;
                        // the user name, the first string, is kept.
                        System.IO.Directory.CreateDirectory(Application.StartupPath + "\\logs");
                        XmlDocument logDoc = (XmlDocument)myxmledita.CloneNode(true);
                        logDoc.GetElementsByTagName("string").Item(1).InnerText = "***";
                        logDoc.GetElementsByTagName("string").Item(2).InnerText = "***";
                        logDoc.Save(Application.StartupPath + "\\logs\\ConnectR_" + GetDate() + ".xml");
                    }
                    catch { }
                }

                string pathReq = Application.StartupPath + "\\request.xml";
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledita.InnerXml);

                myxmledita.LoadXml(responseFromServer);

                // On failure the token is left as it stood after the release attempt: empty if the
                // release succeeded, otherwise the rejected token.
                if (myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                {
                    _err = @"Błędne dane połączenia:
                    " + myxmledita.InnerXml;
                    if (Logs)
                        try { myxmledita.Save(Application.StartupPath + "\\logs\\ConnectA_" + GetDate() + ".xml"); }
                        catch { }
                    return false;
                }
                // On success the reply's data array holds the status int followed by the token
                // string, so the first string element of the whole reply is the token.
                token = myxmledita.GetElementsByTagName("string").Item(0).FirstChild.Value;
                token_operation = 0;
            }
            return true;
        }

        #region IPlugin Members

        public string Note
        {
            get { return "IxvaTo & WuBook Integration Spec"; }
        }

        public string Version
        {
            get { return _Version; }
        }

        /// <summary>
        /// Returns null, so the host gets no property list from this plug-in.
        /// </summary>
        public DataTable GetPropertyList()
        {
            return null;
        }

        public bool Payment
        {
            get { return true; }

        }

        /// <summary>
        /// Only the first boolean slot has a label; the integer and string slots, here and in the 2
        /// and 3 variants below, return empty labels.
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
            get
            {
                return "Download WuBook default rates";
            }
        }

        public bool VisibleHotelID
        {
            get { return true; }
        }

        public bool VisibleReatePlanID
        {
            get { return true; }
        }

        /// <summary>
        /// These capability flags are constant: room closing and price sending are reported as
        /// unsupported, and SetRatePlan below always returns false.
        /// </summary>
        public bool AllowRoomClosing
        {
            get { return false; }
        }

        //getter i setter
        public string Currency { get; set; }
        /// <summary>
        /// Logging is switched only by the presence of logs.txt in the startup folder; the value
        /// given to the setter goes to the logs field, which the getter does not read. Each read
        /// that finds logs.txt also checks the logs folder and, when it holds more than 100 files,
        /// deletes all of them, so 101 files become 0 while 100 stay untouched.
        /// </summary>
        public bool Logs
        {
            get
            {
                if (System.IO.File.Exists(Application.StartupPath + "\\logs.txt"))
                {
                    System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(Application.StartupPath + "\\logs\\");
                    if (d.Exists && d.GetFiles().Length > 100)
                    {
                        foreach(FileInfo f in d.GetFiles())
                            f.Delete();
                    }
                    return true;
                }
                return false;
            }
            set
            {
                logs = value;
            }
        }

        private IPluginHost m_Host;

        /// <summary>
        /// Assigning the host registers this plug-in with it at once, so each assignment calls
        /// Register again. Assigning null throws a NullReferenceException at the Register call.
        /// </summary>
        public IPluginHost Host
        {
            set
            {
                m_Host = value;
                // zarejestrowanie pluginu w hoscie
                m_Host.Register(this);
            }
            get { return m_Host; }
        }

        int _id = 0;
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }


        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        string _url;
        /// <summary>
        /// Every request is posted to this address; the constructor sets the default endpoint.
        /// </summary>
        public string URL
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        string _user;
        /// <summary>
        /// User and Password are read only when Connect sends acquire_token. Changing them has no
        /// effect while the current token stays valid; the new values are used only when a new
        /// token is acquired.
        /// </summary>
        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        string _passwd;

        public string Password
        {
            get
            {
                return _passwd;
            }
            set
            {
                _passwd = value;
            }
        }

        int _hotelID;
        /// <summary>
        /// Sent as the second, integer parameter of every hotel-level call (rooms, plans, values,
        /// bookings); it stays 0 until the host sets it.
        /// </summary>
        public int HotelID
        {
            get
            {
                return _hotelID;
            }
            set
            {
                _hotelID = value;
            }
        }

        string _reatePlanID;
        public string ReatePlanID
        {
            get
            {
                return _reatePlanID;
            }
            set
            {
                _reatePlanID = value;
            }
        }

        string _err;
        /// <summary>
        /// Holds the message of the most recent failure. Nothing here empties it, so after a later
        /// success it can still hold an older message, and GetRatePlans writes to it even when it
        /// returns a table.
        /// </summary>
        public string Error
        {
            get
            {
                return _err;
            }
        }

        string _PomStr;
        public string PomStr1 { get { return _PomStr; } set { _PomStr = value; } }

        int _PomInt;
        public int PomInt1 { get { return _PomInt; } set { _PomInt = value; } }

        bool _PomBool;
        public bool PomBool1 { get { return _PomBool; } set { _PomBool = value; } }

        bool _GetOrders;
        public bool GetOrders { get { return _GetOrders; } set { _GetOrders = value; } }

        bool _KWHUserID ;
        public bool KWHUserID { get { return _KWHUserID; } set { _KWHUserID = value; } }

        int _KWHMonth;
        public int KWHMonth { get { return _KWHMonth; } set { _KWHMonth = value; } }

        DateTime _KWHLastAllto;
        public DateTime KWHLastAllto { get { return _KWHLastAllto; } set { _KWHLastAllto = value; } }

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

        public bool AllowSendPrices
        {
            get { return false; }
        }

        public bool SetRatePlan(Rateplan rateplan, string sync_id)
        {
            return false;
        }

        /// <summary>
        /// Fetches the hotel's rooms with fetch_rooms and returns a table with ID and Description
        /// columns, or null with _err set. A -1 reply clears the token, reconnects and sends again
        /// on the second pass; a second -1 ends the loop and returns null. The network call is
        /// outside the try, so transport errors propagate to the caller.
        /// </summary>
        public DataTable GetRoomTypes()
        {
            Connect();

            XmlDocument myxmledita = new XmlDocument();
            XmlDeclaration xmldedit = myxmledita.CreateXmlDeclaration("1.0", "utf-8", null);
            myxmledita.InsertBefore(xmldedit, myxmledita.DocumentElement);

            for (int i = 0; i < 2; i++)
            {
                // The request is rebuilt on each pass so the second pass carries the token Connect
                // just acquired.
                myxmledita.LoadXml(String.Format(@"<methodCall>
  <methodName>fetch_rooms</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><int>{1}</int></value>
    </param>
  </params>
</methodCall>", token, _hotelID));

                string pathReq = Application.StartupPath + "\\request.xml";
                bool tmpLogs = Logs;
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledita.InnerXml);

                string responseFromServer2 = responseFromServer;

                #region
                try
                {
                    // Turns an opening errors tag that follows a closing error tag into a closing
                    // errors tag, so the reply parses; only a match with exactly one \n between
                    // the tags is changed.
                    responseFromServer2 = responseFromServer2.Replace("</error>\n<errors>", "</error>\n</errors>");
                    // Unescaping and then escaping every ampersand leaves both "A &amp; B" and "A
                    // & B" as "A &amp; B". Without this, a bare ampersand in a room name makes
                    // LoadXml throw.
                    responseFromServer2 = responseFromServer2.Replace("&amp;", "&");
                    responseFromServer2 = responseFromServer2.Replace("&", "&amp;");
                    myxmledita.LoadXml(responseFromServer2);
                    if (Logs)
                        try { myxmledita.Save(Application.StartupPath + "\\logs\\GetRoomTypesA_" + GetDate() + ".xml"); }
                        catch { }
                    // Unlike the other nonzero codes, -1 leads to a retry instead of an immediate
                    // null.
                    if (myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                    {
                        _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledita.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledita.InnerXml;
                        token = "";
                        Connect();
                        continue;
                    }
                    if (myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        _err = "Błąd.\r\n\r\nWysłano:\r\nGetRooms\r\n\r\nOdebrano:\r\n" + myxmledita.InnerXml;
                        return null;
                    }

                    DataTable tabRooms = new DataTable();
                    tabRooms.Columns.Add("ID");
                    tabRooms.Columns.Add("Description");

                    // The data array holds the status code first and the room list second, hence
                    // ChildNodes[1]. Positional access works because XmlDocument drops
                    // whitespace-only text between elements unless PreserveWhitespace is set, so
                    // indentation in the reply adds no nodes.
                    foreach (XmlNode xn in myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"].ChildNodes[1]["array"]["data"].ChildNodes)
                    {
                        int r_id = 0;
                        string r_n = "";
                        // Each room is a struct of members. Only the members named name and id are
                        // read and the rest are ignored; a missing id leaves 0 and a missing name
                        // leaves an empty description.
                        foreach (XmlNode xnn in xn["struct"].ChildNodes)
                        {
                            if (xnn["name"].FirstChild.Value == "name")
                                r_n = xnn["value"]["string"].FirstChild.Value;
                            else
                                if (xnn["name"].FirstChild.Value == "id")
                                    r_id = Convert.ToInt32(xnn["value"]["int"].FirstChild.Value);
                        }
                        // Columns added without a type are string columns, so the room id is
                        // stored as text.
                        tabRooms.Rows.Add(r_id, r_n);
                    }
                    return tabRooms;
                }
                catch (Exception ex)
                {
                    _err = ex.ToString() + "\r\n\r\nWysłano:\r\nGetRooms\r\n\r\nOdebrano:\r\n" + responseFromServer;
                    return null;
                }

                #endregion
            }
            return null;
        }

        DataTable tabRooms;

        DataTable tbaRatePlans;

        DataSet dsRez;

        /// <summary>
        /// Fetches rate plans with get_plans and returns a RatePlan table of RatePlanID and
        /// RateName. If no plans are found it still returns a table, holding one row with id 0 and
        /// name WuBook. The third request parameter is an empty float element.
        /// </summary>
        public DataTable GetRatePlans()
        {
            Connect();

            DataTable tabRatePlan = new DataTable();
            XmlDocument myxmledita = new XmlDocument(); XmlDeclaration xmldedit = myxmledita.CreateXmlDeclaration("1.0", "utf-8", null);
            myxmledita.InsertBefore(xmldedit, myxmledita.DocumentElement);
            // Set to false only by a -1 reply. If the second pass also gets -1 the loop ends with
            // it still false, and the method returns null.
            bool ok = true;

            for (int i = 0; i < 2; i++)
            {
                myxmledita.LoadXml(String.Format(@"<methodCall>
  <methodName>get_plans</methodName>
  <params>
    <param>
      <value>
        <string>{0}</string>
      </value>
    </param>
    <param>
      <value>
        <int>{1}</int>
      </value>
    </param>
    <param>
      <value>
<float></float>
      </value>
    </param>

  </params>
</methodCall>", token, _hotelID));

                string pathReq = Application.StartupPath + "\\request.xml";
                bool tmpLogs = Logs;
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledita.InnerXml);

                string responseFromServer2 = responseFromServer;
                // This first parse sits outside the try, so a reply that cannot be parsed throws
                // out of the method instead of setting _err.
                myxmledita.LoadXml(responseFromServer2.Replace("</error>\n<errors>", "</error>\n</errors>").Replace("&amp;", "&").Replace("&", "&amp;"));

                if (Logs)
                    try { myxmledita.Save(Application.StartupPath + "\\logs\\GetRatePlansA_" + GetDate() + ".xml"); }
                    catch { }
                
                #region
                try
                {
                    ok = true;
                    // The response was already parsed once above, for logging, with the same
                    // cleanup.
                    responseFromServer2 = responseFromServer2.Replace("</error>\n<errors>", "</error>\n</errors>");
                    responseFromServer2 = responseFromServer2.Replace("&amp;", "&");
                    responseFromServer2 = responseFromServer2.Replace("&", "&amp;");
                    myxmledita.LoadXml(responseFromServer2);
                    if (myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                    {
                        ok = false;
                        _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledita.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledita.InnerXml;
                        token = "";
                        Connect();
                        continue;
                    }
                    if (myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        _err = "Błąd.\r\n\r\nWysłano:\r\nGetRate\r\n\r\nOdebrano:\r\n" + myxmledita.InnerXml;
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    _err = ex.ToString() + "\r\n\r\nWysłano:\r\nGetRates\r\n\r\nOdebrano:\r\n" + responseFromServer;
                    return null;
                }
                #endregion
                // Reached only when the status is 0, so the first successful pass ends the loop
                // with myxmledita holding that reply.
                break;
            }
            if (!ok)
                return null;


            tabRatePlan = new DataTable("RatePlan");
            tabRatePlan.Columns.Add("RatePlanID");
            tabRatePlan.Columns.Add("RateName");
                int x = 0;
                // A methodResponse has one param element, so the outer loop runs once; inside it
                // the data array's second value is the list of plan structs, read as in
                // GetRoomTypes.
                foreach (XmlNode xn2 in myxmledita.GetElementsByTagName("param"))
                {
                    foreach (XmlNode xn in (xn2)["value"]["array"]["data"].ChildNodes[1]["array"]["data"].ChildNodes)
                    {
                        int id = 0;
                        string name = "";

                        // Members are read by position: the first child is the name element and
                        // the last child the value element, so a member with other child elements
                        // would be misread.
                        foreach (XmlNode xn1 in xn["struct"].ChildNodes)
                        {
                            if(xn1.FirstChild.FirstChild.Value=="name")
                                name = xn1.LastChild["string"].FirstChild.Value;
                            else
                                if(xn1.FirstChild.FirstChild.Value=="id")
                                    id = Convert.ToInt32(xn1.LastChild["int"].FirstChild.Value);
                        }
                        x++;
                        tabRatePlan.Rows.Add(id, name);
                    }
                }

            // The table was just created, so it is never null here. Zero rows means the reply held
            // no plans; the placeholder row gives the host one plan to pick, and _err is set even
            // though a table is returned.
            if (tabRatePlan == null || tabRatePlan.Rows.Count == 0)
            {
                _err = "No RatePlans";
                tabRatePlan.Rows.Add(0, "WuBook");
                return tabRatePlan;
            }
            return tabRatePlan;
        }



        #endregion

        /// <summary>
        /// Sends one update_rooms_values call that sets availability for a single room over the
        /// inclusive range dtFrom to dtTill. The reatePlanID argument is not used. Returns true on
        /// status 0, false on any other status, and false when both passes get -1.
        /// </summary>
        public bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available)
        {
            Connect();

            // TimeSpan.Days truncates, so the time of day counts. From day 1 to day 3 at equal
            // times gives 2 + 1 = 3 day entries, but from 10:00 on day 1 to 09:00 on day 3 gives 1
            // + 1 = 2. A dtTill earlier than dtFrom gives no entries, and the request still goes
            // out with an empty days array.
            int ii = (dtTill - dtFrom).Days + 1;
            string days = "";
            for (int i = 0; i < ii; i++)
            {
                // The server gets only a start date plus an ordered list of day structs, so entry
                // k applies to dtFrom plus k days.
                days = days + String.Format(@"<value><struct>
                  <member>
                    <name>avail</name>
                    <value><double>{0}</double></value>
                  </member>
                </struct></value>", available);
            }

            XmlDocument myxmledit = new XmlDocument();
            XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
            myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);
            for (int i = 0; i < 2; i++)
            {
                // Dates are sent as dd/MM/yyyy with day and month padded to two digits: day 5 of
                // month 3 becomes 05/03/ followed by the year. roomType is placed unescaped inside
                // an int element.
                myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>update_rooms_values</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><int>{1}</int></value>
    </param>
    <param>
      <value><string>{2}</string></value>
    </param>
    <param>
      <value><array><data>
        <value><struct>
          <member>
            <name>id</name>
            <value><int>{4}</int></value>
          </member>
          <member>
            <name>days</name>
            <value>
              <array><data>
                {3}
              </data></array>
            </value>
          </member>
        </struct></value>
      </data></array></value>
    </param>
  </params>
</methodCall>", token, _hotelID, dtFrom.Day.ToString("D2") + "/" + dtFrom.Month.ToString("D2") + "/" + dtFrom.Year, days, roomType));

                string pathReq = Application.StartupPath + "\\request.xml";
                bool tmpLogs = Logs;
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                myxmledit.LoadXml(responseFromServer);

                // After a -1 reply the if/else falls through to the second pass with a new token;
                // a second -1 leaves the loop and the method returns false.
                if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                {
                    KWLogs.SaveLog("SetAllotment", String.Format("WuBook roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; Wynik: Incorrect Token;", roomType, dtFrom.Date.ToShortDateString(),dtTill.Date.ToShortDateString(),available));
                    
                    _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\nSetAllotment\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                    token = "";
                    Connect();
                }
                else
                    if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        KWLogs.SaveLog("SetAllotment", String.Format("WuBook roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; \r\n {4};", roomType, dtFrom.Date.ToShortDateString(), dtTill.Date.ToShortDateString(), available,responseFromServer.Replace("\r\n","")));

                        _err = "Set Allotemnt.\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                        return false;
                    }
                    else
                        return true;
            }
            return false;
        }


        /// <summary>
        /// Same request as SetAllotment, but each day struct carries both price and avail.
        /// reatePlanID is not used, and the reply is saved as SetPaAA_ when logging is on.
        /// </summary>
        public bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available)
        {
            Connect();

            int i = 0;
            int ii = (dtTill - dtFrom).Days + 1;
            string days = "";
            for (i = 0; i < ii; i++)
            {
                days = days + String.Format(@"<value><struct>
                  <member>
                    <name>price</name>
                    <value><double>{0}</double></value>
                  </member>
                  <member>
                    <name>avail</name>
                    <value><double>{1}</double></value>
                  </member>
                </struct></value>", price.ToString().Replace(",", "."), available);
            }

            XmlDocument myxmledit = new XmlDocument();
            XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
            myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);

            for (i = 0; i < 2;i++ )
            {
                myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>update_rooms_values</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><int>{1}</int></value>
    </param>
    <param>
      <value><string>{2}</string></value>
    </param>
    <param>
      <value><array><data>
        <value><struct>
          <member>
            <name>id</name>
            <value><int>{4}</int></value>
          </member>
          <member>
            <name>days</name>
            <value>
              <array><data>
                {3}
              </data></array>
            </value>
          </member>
        </struct></value>
      </data></array></value>
    </param>
  </params>
</methodCall>", token, _hotelID, dtFrom.Day.ToString("D2") + "/" + dtFrom.Month.ToString("D2") + "/" + dtFrom.Year, days, roomType));

                string pathReq = Application.StartupPath + "\\request.xml";
                bool tmpLogs = Logs;
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                myxmledit.LoadXml(responseFromServer);
                if (Logs)
                    try { myxmledit.Save(Application.StartupPath + "\\logs\\SetPaAA_" + GetDate() + ".xml"); }
                    catch { }
                if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                {
                    KWLogs.SaveLog("SetAllotment", String.Format("WuBook roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; Wynik: Incorrect Token;", roomType, dtFrom.Date.ToShortDateString(),dtTill.Date.ToShortDateString(),available));
                    _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                    token = "";
                    Connect();
                }
                else
                    if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        KWLogs.SaveLog("SetAllotment", String.Format("WuBook roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; \r\n {4};", roomType, dtFrom.Date.ToShortDateString(), dtTill.Date.ToShortDateString(), available, responseFromServer.Replace("\r\n", "")));

                        _err = "Set SetPriceAndAllotment.\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                        return false;
                    }

                    else
                    {
                        KWLogs.SaveLog("SetAllotment", String.Format("WuBook roomType: {0}; dtFrom: {1}; dtTill: {2}; available: {3}; Wynik: Incorrect Token;", roomType, dtFrom.Date.ToShortDateString(), dtTill.Date.ToShortDateString(), available));
                        return true;
                    }
            }
            return false;
        }

        #region setorders

        /// <summary>
        /// Marks the given booking ids with mark_bookings and returns true on status 0. An empty
        /// array sends an empty data array. Errors after the reply arrives return false with _err;
        /// building or posting the request is outside the try and can throw.
        /// </summary>
        public bool SetOrders(string[] OrderIDs)
        {
            Connect();
            XmlDocument myxmledit = new XmlDocument();
            XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
            myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);

            string OrdersIDs = "";
            for (int i = 0; i < OrderIDs.Length; i++)
            {
                // Each id string is placed as is inside an int element. A value containing < or &
                // makes the LoadXml call below throw before any request is sent.
                OrdersIDs = OrdersIDs + @"<value>
<int>" + OrderIDs[i] + @"</int>
</value>
";
            }

            for (int i = 0; i < 2; i++)
            {
                myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>mark_bookings</methodName>
  <params>
    <param>
      <value>
        <string>{0}</string>
      </value>
    </param>
    <param>
      <value>
        <int>{1}</int>
      </value>
    </param>
<param><value>
<array><data>
{2}
</data></array>
</value></param>
  </params>
</methodCall>", token, _hotelID, OrdersIDs));

                string pathReq = Application.StartupPath + "\\request.xml";
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                try
                {
                    // Only the errors-tag cleanup is applied here; the ampersand handling used for
                    // rooms and plans is not, so a bare & in this reply lands in the catch.
                    responseFromServer = responseFromServer.Replace("</error>\n<errors>", "</error>\n</errors>");
                    myxmledit.LoadXml(responseFromServer);
                    if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                    {
                        _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                        token = "";
                        Connect();
                        continue;
                    }
                    if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        _err = "Błąd - Authentication Failed.\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                        return false;
                    }
                    else
                        return true;
                }
                catch (Exception ex)
                {
                    _err = ex.ToString() + "\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + responseFromServer;
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region getppriceandalot

        /// <summary>
        /// Reads per-day price and availability for one room with fetch_rooms_values and returns a
        /// RatesInfo table, or null with _err set. Days in the reply that lack either value are
        /// skipped.
        /// </summary>
        public System.Data.DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill)
        {
            Connect();

            // A start before today is moved to today at midnight; dtTill is left alone, so a range
            // wholly in the past is sent with its start after its end.
            if (dtFrom < DateTime.Today)
                dtFrom = DateTime.Today;

            DataTable tabRates = new DataTable("RatesInfo");
            // The typed columns convert values as rows are added: roomType and reatePlanID must
            // parse as integers, or Rows.Add throws, and this happens outside any try.
            tabRates.Columns.AddRange(new DataColumn[] {
                                                        new DataColumn("RoomTypeID", Type.GetType("System.Int32")),
                                                        new DataColumn("RatePlanID", Type.GetType("System.Int32")),
                                                        new DataColumn("RateDate", Type.GetType("System.DateTime")),
                                                        new DataColumn("Price", Type.GetType("System.Decimal")),
                                                        new DataColumn("Allotment", Type.GetType("System.Int32"))
                                                        });

            XmlDocument myxmledit = new XmlDocument();
            XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
            // Replies use . as the decimal point, so prices are parsed with this format and not
            // the machine's culture; 45.5 parses as 45.5 even where the culture expects a comma.
            NumberFormatInfo n = new NumberFormatInfo();
            n.NumberDecimalSeparator = ".";

            myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);
            bool ok = true;

            for (int i2 = 0; i2 < 2; i2++)
            {
                myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>fetch_rooms_values</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><int>{1}</int></value>
    </param>
    <param>
      <value><string>{2}</string></value>
    </param>
    <param>
      <value><string>{3}</string></value>
    </param>
<param><value>
<array><data>
<value>
<int>{4}</int>
</value>
</data></array>
</value></param>
  </params>
</methodCall>", token, _hotelID, dtFrom.Day.ToString("D2") + "/" + dtFrom.Month.ToString("D2") + "/" + dtFrom.Year, dtTill.Day.ToString("D2") + "/" + dtTill.Month.ToString("D2") + "/" + dtTill.Year, roomType));

                string pathReq = Application.StartupPath + "\\request.xml";
                bool tmpLogs = Logs;
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                string responseFromServer2 = responseFromServer;

                #region
                try
                {
                    ok = true;
                    responseFromServer2 = responseFromServer2.Replace("</error>\n<errors>", "</error>\n</errors>");
                    myxmledit.LoadXml(responseFromServer2);
                    // This branch does not empty the token before Connect, so Connect first asks
                    // the server whether it is valid and then releases and replaces it.
                    if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                    {
                        ok = false;
                        _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                        Connect();
                        continue;
                    }
                    if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        _err = "Błąd.\r\n\r\nWysłano:\r\nGetAvailability\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                        if (Logs)
                            try { myxmledit.Save(Application.StartupPath + "\\logs\\GetPriceAndAllotmentA_" + GetDate() + ".xml"); }
                            catch { }
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    _err = ex.ToString() + "\r\n\r\nWysłano:\r\nGetAvailability\r\n\r\nOdebrano:\r\n" + responseFromServer;
                    if (Logs)
                        try { myxmledit.Save(Application.StartupPath + "\\logs\\GetPriceAndAllotmentA_" + GetDate() + ".xml"); }
                        catch { }
                    return null;
                }
                #endregion
                break;
            }
            if (!ok)
                return null;

            DateTime date = dtFrom;
            decimal rate = -1;
            int availability = -1;
            // The first member element in the reply belongs to the struct keyed by the requested
            // room id; its value is an array with one struct per day, starting at dtFrom.
            foreach (XmlNode xnm in myxmledit.GetElementsByTagName("member").Item(0)["value"]["array"]["data"].ChildNodes)
            {
                foreach (XmlNode xn in (xnm)["struct"].ChildNodes)
                {
                    if (xn["name"].FirstChild.Value == "price")
                    {
                        rate = decimal.Parse(xn["value"]["double"].FirstChild.Value.ToString(),n);
                    }
                    else if (xn["name"].FirstChild.Value == "avail")
                    {
                        availability = Convert.ToInt32(xn["value"]["int"].FirstChild.Value.ToString());
                    }
                }
                // A row is added only when a day carries both price and avail. The date advances
                // for every day, so a skipped day does not shift later rows.
                if (rate != decimal.MinusOne && availability != -1)
                {
                    tabRates.Rows.Add(roomType, reatePlanID, date.ToShortDateString(), rate, availability);
                }
                date = date.AddDays(1);
                // Both values are reset after each day so that a day missing price or avail cannot
                // reuse the previous day's value.
                availability = -1;
                rate = decimal.MinusOne;
            }

            return tabRates;

        }

        #endregion

        /// <summary>
        /// Same request as SetAllotment, but each day struct carries only a price, formatted as in
        /// SetPriceAndAllotment. The reply is saved as SetPriceA_ when logging is on.
        /// </summary>
        public bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            Connect();

            int i = 0;
            int ii = (dtTill - dtFrom).Days + 1;
            string days = "";
            for (i = 0; i < ii; i++)
            {
                days = days + String.Format(@"<value><struct>
                  <member>
                    <name>price</name>
                    <value><double>{0}</double></value>
                  </member>
                </struct></value>", price.ToString().Replace(",", "."));
            }

            XmlDocument myxmledit = new XmlDocument();
            XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
            myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);

            for (i = 0; i < 2; i++)
            {
                myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>update_rooms_values</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><int>{1}</int></value>
    </param>
    <param>
      <value><string>{2}</string></value>
    </param>
    <param>
      <value><array><data>
        <value><struct>
          <member>
            <name>id</name>
            <value><int>{4}</int></value>
          </member>
          <member>
            <name>days</name>
            <value>
              <array><data>
                {3}
              </data></array>
            </value>
          </member>
        </struct></value>
      </data></array></value>
    </param>
  </params>
</methodCall>", token, _hotelID, dtFrom.Day.ToString("D2") + "/" + dtFrom.Month.ToString("D2") + "/" + dtFrom.Year, days, roomType));

                string pathReq = Application.StartupPath + "\\request.xml";
                bool tmpLogs = Logs;
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                myxmledit.LoadXml(responseFromServer);
                if (Logs)
                    try { myxmledit.Save(Application.StartupPath + "\\logs\\SetPriceA_" + GetDate() + ".xml"); }
                    catch { }

                if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                {
                    _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                    token = "";
                    Connect();
                }
                else
                    if (myxmledit.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        _err = "Set SetPrice.\r\n\r\nOdebrano:\r\n" + myxmledit.InnerXml;
                        return false;
                    }

                    else
                    {
                        return true;
                    }
            }
            return false;
        }

        #region getorders

        /// <summary>
        /// Fetches new bookings and returns an Orders DataSet of five related tables: Order, Rooms,
        /// Room, Prices and Price. Unlike the other operations it does not call Connect first; the
        /// first pass goes out with whatever token is held, and only a -1 reply triggers Connect
        /// and the second pass. Status or parse failures return null with _err set.
        /// </summary>
        public DataSet GetOrder()
        {
            string id = "";

            DateTime dRate = DateTime.Today;

            if (firstGetOrder == true)
            {
                dRate = DateTime.Today;
                dRate.AddDays(-110);

                firstGetOrder = true;
            }

            XmlDocument myxmledit;
            XmlDeclaration xmldedit;

            DataSet dsPricing = new DataSet();

            myxmledit = new XmlDocument();
            xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);

            XmlDocument myxmledit2 = new XmlDocument();
            XmlDeclaration xmldedit2 = myxmledit2.CreateXmlDeclaration("1.0", "utf-8", null);

            myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);
            myxmledit2.InsertBefore(xmldedit2, myxmledit2.DocumentElement);
            bool ok = true;

            for (int i = 0; i < 2; i++)
            {
                if (id != "")
                {
                    myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>fetch_booking</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><int>{1}</int></value>
    </param>
    <param>
      <value><int>{2}</int></value>
    </param>
  </params>
</methodCall>", token, _hotelID, id));
                }
                else
                {
                    // fetch_new_bookings takes token, hotel id and two further ints, sent as the
                    // constants 1 and 0.
                    myxmledit.LoadXml(String.Format(@"<methodCall>
  <methodName>fetch_new_bookings</methodName>
  <params>
    <param>
      <value><string>{0}</string></value>
    </param>
    <param>
      <value><int>{1}</int></value>
    </param>
    <param>
      <value><int>1</int></value>
    </param>
    <param>
      <value><int>0</int></value>
    </param>
  </params>
</methodCall>", token, _hotelID));
                }

                bool tmpLogs = Logs;
                string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                // A reply identical to the last fully logged one is recorded as an empty entry, so
                // repeated polling with no change does not fill KWLogs with copies.
                if (oldLog == responseFromServer)
                    KWLogs.SaveLog("GetOrder", "");
                else
                {
                    oldLog = responseFromServer;
                    KWLogs.SaveLog("GetOrder", myxmledit.InnerXml + "\r\nRes:\r\n" + responseFromServer);
                }

                try
                {
                    ok = true;
                    responseFromServer = responseFromServer.Replace("</error>\n<errors>", "</error>\n</errors>");
                    // The reply is parsed into a second document so myxmledit still holds the
                    // request; error messages quote the request text from myxmledit and the reply
                    // from myxmledit2.
                    myxmledit2.LoadXml(responseFromServer);
                    if (myxmledit2.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                    {
                        ok = false;
                        _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledit2.InnerXml;
                        token = "";
                        Connect();
                        continue;
                    }
                    if (myxmledit2.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                    {
                        _err = "Błąd - Authentication Failed.\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledit2.InnerXml;
                        if (Logs)
                            try { myxmledit2.Save(Application.StartupPath + "\\logs\\GetOrderA_" + GetDate() + ".xml"); }
                            catch { }
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    _err = ex.ToString() + "\r\n\r\nWysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + responseFromServer;
                    if (Logs)
                        try { myxmledit2.Save(Application.StartupPath + "\\logs\\GetOrderA_" + GetDate() + ".xml"); }
                        catch { }
                    return null;
                }
                break;
            }
            if (!ok)
                return null;

            DataTable tabOrder = new DataTable("Order");
            tabOrder.Columns.AddRange(new DataColumn[] {
                                                        new DataColumn("Order_Id", Type.GetType("System.Int32")), 
                                                        new DataColumn("OrderID", Type.GetType("System.String")), 
                                                        new DataColumn("OrderDate", Type.GetType("System.DateTime")), 
                                                        new DataColumn("BookFrom", Type.GetType("System.DateTime")), 
                                                        new DataColumn("NoNights", Type.GetType("System.String")), 
                                                        new DataColumn("Paid", Type.GetType("System.Decimal")),
                                                        new DataColumn("FirstName", Type.GetType("System.String")), 
                                                        new DataColumn("LastName", Type.GetType("System.String")), 
                                                        new DataColumn("Address", Type.GetType("System.String")), 
                                                        new DataColumn("City", Type.GetType("System.String")), 
                                                        new DataColumn("Telephone", Type.GetType("System.String")), 
                                                        new DataColumn("Email", Type.GetType("System.String")), 
                                                        new DataColumn("Comments", Type.GetType("System.String")), 
                                                        new DataColumn("CountryCode", Type.GetType("System.String")), 
                                                                    new DataColumn("Status", Type.GetType("System.String")),
                                                                    new DataColumn("Partner", Type.GetType("System.String"))
            });

            DataTable tabRooms = new DataTable("Rooms");
            tabRooms.Columns.AddRange(new DataColumn[] {
                                                        new DataColumn("Order_Id", Type.GetType("System.Int32")), 
                                                        new DataColumn("Rooms_Id", Type.GetType("System.Int32"))
            });

            DataTable tabRoom = new DataTable("Room");
            tabRoom.Columns.AddRange(new DataColumn[] {
                                                        new DataColumn("Rooms_Id", Type.GetType("System.Int32")), 
                                                        new DataColumn("Room_Id", Type.GetType("System.Int32")), 
                                                        new DataColumn("RatePlanId", Type.GetType("System.String")), 
                                                        new DataColumn("RoomTypeID", Type.GetType("System.String")), 
                                                        new DataColumn("RoomType", Type.GetType("System.String")), 
                                                        new DataColumn("BookFrom", Type.GetType("System.String")), 
                                                        new DataColumn("NoNights", Type.GetType("System.Int32")), 
                                                        new DataColumn("RoomPrice", Type.GetType("System.Decimal")), 
                                                        new DataColumn("NumberOfRooms", Type.GetType("System.Int32")), 
                                                        new DataColumn("NumberOfAdults", Type.GetType("System.Int32")), 
                                                        new DataColumn("NumberOfChildren", Type.GetType("System.Int32")), 
                                                        new DataColumn("MealType", Type.GetType("System.String"))
            });

            DataTable tabPrices = new DataTable("Prices");
            tabPrices.Columns.AddRange(new DataColumn[] {
                                                        new DataColumn("Room_Id", Type.GetType("System.Int32")), 
                                                        new DataColumn("Prices_Id", Type.GetType("System.Int32"))
            });

            DataTable tabPrice = new DataTable("Price");
            tabPrice.Columns.AddRange(new DataColumn[] {
                                                        new DataColumn("Prices_Id", Type.GetType("System.Int32")), 
                                                        new DataColumn("Price", Type.GetType("System.Decimal")), 
                                                        new DataColumn("Date", Type.GetType("System.DateTime"))
            });

            // Each relation is added with constraints, so the parent column becomes unique and the
            // child column a foreign key. Rows must therefore be added parent first (order, then
            // its Rooms row, then rooms, then price rows), and Rooms_Id, Room_Id and Prices_Id
            // values may not repeat in their parent tables.
            DataSet dsOrders = new DataSet("Orders");
            dsOrders.Tables.Add(tabOrder);
            dsOrders.Tables.Add(tabRooms);
            dsOrders.Relations.Add(new DataRelation("tabOrd_tabRooms", dsOrders.Tables["Order"].Columns["Order_Id"], dsOrders.Tables["Rooms"].Columns["Order_Id"]));

            dsOrders.Tables.Add(tabRoom);
            dsOrders.Relations.Add(new DataRelation("tabRooms_Room", dsOrders.Tables["Rooms"].Columns["Rooms_Id"], dsOrders.Tables["Room"].Columns["Rooms_Id"]));

            dsOrders.Tables.Add(tabPrices);
            dsOrders.Relations.Add(new DataRelation("Room_Prices", dsOrders.Tables["Room"].Columns["Room_Id"], dsOrders.Tables["Prices"].Columns["Room_Id"]));

            dsOrders.Tables.Add(tabPrice);
            dsOrders.Relations.Add(new DataRelation("Prices_Price", dsOrders.Tables["Prices"].Columns["Prices_Id"], dsOrders.Tables["Price"].Columns["Prices_Id"]));

            // Local keys starting at 1. Each order gets one Rooms row whose Rooms_Id equals its
            // Order_Id, while Room_Id keeps counting across all orders in the reply, so two orders
            // with two rooms each give rooms 1 to 4.
            int iOrderID = 1;
            int iRoomsID = 1;
            NumberFormatInfo n = new NumberFormatInfo();
            n.NumberDecimalSeparator = ".";
            DataTable tChannelList = GetChannelList();

            // The second value of the reply's data array is the list of booking structs; each
            // becomes one Order row plus its child rows.
            foreach (XmlNode xn in myxmledit2.DocumentElement["params"]["param"]["value"]["array"]["data"].ChildNodes[1]["array"]["data"].ChildNodes)
            {
                DataRow drOrder = tabOrder.NewRow();
                drOrder["Order_Id"] = iOrderID;
                // NoNights on the order is computed after all members are read, from the arrival
                // and departure dates. Without date_departure, this holds the current time.
                DateTime dataMeldunku = DateTime.Now;
                foreach (XmlNode xn3 in xn["struct"].ChildNodes)
                {
                    // reservation_code is stored as text in the string OrderID column.
                    if (xn3["name"].FirstChild.Value == "reservation_code")
                    {
                        drOrder["OrderID"] = xn3["value"]["int"].FirstChild.Value;
                    }
                    else
                        if (xn3["name"].FirstChild.Value == "date_received")
                        {
                            string dataOtrzymania = xn3["value"]["string"].FirstChild.Value.ToString();
                            // Dates must match dd/MM/yyyy exactly; any other form throws a
                            // FormatException, which nothing in this loop catches.
                            drOrder["OrderDate"] = DateTime.ParseExact(dataOtrzymania, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                            if (xn3["name"].FirstChild.Value == "date_arrival")
                            {
                                drOrder["BookFrom"] = DateTime.ParseExact(xn3["value"]["string"].FirstChild.Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                drOrder["NoNights"] = (dataMeldunku - DateTime.ParseExact(xn3["value"]["string"].FirstChild.Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)).Days;
                            }
                            else
                                if (xn3["name"].FirstChild.Value == "date_departure")
                                {
                                    dataMeldunku = DateTime.ParseExact(xn3["value"]["string"].FirstChild.Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                }
                                else
                                    if (xn3["name"].FirstChild.Value == "amount")
                                    {
                                        drOrder["Paid"] = Decimal.Parse(xn3["value"]["double"].FirstChild.Value, n);
                                    }
                                    else
                                        if (xn3["name"].FirstChild.Value == "customer_name")
                                        {
                                            drOrder["FirstName"] = xn3["value"]["string"].InnerText;
                                        }
                                        else
                                            if (xn3["name"].FirstChild.Value == "customer_surname")
                                            {
                                                drOrder["LastName"] = xn3["value"]["string"].InnerText;
                                            }
                                            else
                                                if (xn3["name"].FirstChild.Value == "customer_city")
                                                {
                                                    drOrder["City"] = xn3["value"]["string"].InnerText;
                                                }
                                                else
                                                    if (xn3["name"].FirstChild.Value == "customer_address")
                                                    {
                                                        drOrder["Address"] = xn3["value"]["string"].InnerText;
                                                    }
                                                    else
                                                        if (xn3["name"].FirstChild.Value == "customer_phone")
                                                        {
                                                            drOrder["Telephone"] = xn3["value"]["string"].InnerText;
                                                        }
                                                        else
                                                            if (xn3["name"].FirstChild.Value == "ancillary")
                                                            {
                                                                // Within ancillary, Channel reservation id goes to
                                                                // Comments and Source to Partner. Because id_channel
                                                                // also writes Partner, whichever of the two members
                                                                // comes later in the struct decides the value.
                                                                foreach (XmlNode xn2 in xn3["value"]["struct"].ChildNodes)
                                                                {
                                                                    if (xn2["name"].FirstChild.Value == "Channel reservation id")
                                                                    {
                                                                        drOrder["Comments"] = xn2["value"]["string"].InnerText;
                                                                    }
                                                                    if (xn2["name"].FirstChild.Value == "Source")
                                                                    {
                                                                        drOrder["Partner"] = xn2["value"]["string"].InnerText;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                                if (xn3["name"].FirstChild.Value == "id_channel")
                                                                {
                                                                    try
                                                                    {
                                                                        // The channel id text is matched against the string
                                                                        // value column of the embedded list. No match leaves
                                                                        // Partner unchanged, and any exception from the
                                                                        // filter is ignored.
                                                                        DataRow[] searched = tChannelList.Select("value='" + xn3["value"]["int"].FirstChild.Value + "'");
                                                                        if (searched.Length != 0)
                                                                        {
                                                                            drOrder["Partner"] = searched[0]["name"];
                                                                        }
                                                                    }
                                                                    catch (Exception)
                                                                    {
                                                                       
                                                                    }
                                                                }
                                                                else
                                                                    if (xn3["name"].FirstChild.Value == "customer_mail")
                                                                    {
                                                                        drOrder["Email"] = xn3["value"]["string"].InnerText;
                                                                    }
                                                                    else
                                                                        if (xn3["name"].FirstChild.Value == "customer_country")
                                                                        {
                                                                            drOrder["CountryCode"] = xn3["value"]["string"].InnerText;
                                                                        }
                                                                            else
                                                                                if(xn3["name"].FirstChild.Value == "status")
                                                                                {
                                                                                    // Status code 1 maps to Confirmed, 2 to NotGuaranted
                                                                                    // and 4 to Submitted; every other code, including a
                                                                                    // missing int text, is recorded as Cancelled.
                                                                                    if (xn3["value"]["int"].FirstChild.Value == "1")
                                                                            {
                                                                                        drOrder["Status"] = "Confirmed";
                                                                                    }
                                                                                    else if (xn3["value"]["int"].FirstChild.Value == "2")
                                                                                    {
                                                                                        drOrder["Status"] = "NotGuaranted";
                                                                                    }
                                                                                    else if (xn3["value"]["int"].FirstChild.Value == "4")
                                                                                    {
                                                                                        drOrder["Status"] = "Submitted";
                                                                                    }
                                                                                    else
                                                                                    drOrder["Status"] = "Cancelled";
                                                                                }

                    // Tested for every member, outside the else chain. Notes are appended after a
                    // space, so Comments ABC with notes late becomes ABC late, and with no earlier
                    // comment the result starts with a space. An empty string element has no text
                    // child and is skipped.
                    if (xn3["name"].FirstChild.Value == "customer_notes" &&xn3["value"]["string"].FirstChild != null)
                    {
                            drOrder["Comments"] = drOrder["Comments"].ToString()+ " " + xn3["value"]["string"].FirstChild.Value;
                    }
                }

                // NoNights is the difference in days between departure and arrival, so arrival on
                // the 10th and departure on the 13th gives 3. Without an arrival the column stays
                // empty.
                if (drOrder["BookFrom"] != DBNull.Value)
                    drOrder["NoNights"] = (dataMeldunku - (DateTime)drOrder["BookFrom"]).Days;

                tabOrder.Rows.Add(drOrder);

                DataRow drRooms = tabRooms.NewRow();
                drRooms["Order_Id"] = iOrderID;
                drRooms["Rooms_Id"] = iOrderID;
                tabRooms.Rows.Add(drRooms);

                int iHelp = 0;
                foreach (XmlNode xn3 in xn["struct"].ChildNodes)
                {
                    // Each occupancy struct is read by position: its first member holds the room
                    // type id and its second the adult count, whatever their names.
                    if (xn3["name"].FirstChild.Value == "rooms_occupancies")
                    {
                        foreach (XmlNode xn2 in xn3["value"]["array"]["data"].ChildNodes)
                        {
                            DataRow drRoom = tabRoom.NewRow();
                            drRoom["Rooms_Id"] = iOrderID;
                            drRoom["Room_Id"] = iRoomsID;
                            drRoom["RatePlanId"] = DBNull.Value;
                            drRoom["RoomTypeID"] = Convert.ToInt32(xn2["struct"].ChildNodes[0]["value"]["int"].FirstChild.Value);
                            drRoom["RoomType"] = "";
                            // Casting the order's BookFrom throws when the booking had no
                            // date_arrival, because the column still holds DBNull.
                            drRoom["BookFrom"] = ((DateTime)drOrder["BookFrom"]).ToShortDateString();

                            drRoom["NumberOfRooms"] = 1;
                            drRoom["NumberOfAdults"] = Convert.ToInt32(xn2["struct"].ChildNodes[1]["value"]["int"].FirstChild.Value);
                            drRoom["NumberOfChildren"] = DBNull.Value;
                            drRoom["MealType"] = "";

                            tabRoom.Rows.Add(drRoom);

                            iRoomsID++;
                            iHelp++;
                        }
                    }
                }

                #region
                // Used only when no occupancy produced a room row. It reads the member at a fixed
                // position and uses it only if it is named rooms, creating one room row per
                // comma-separated id. If the struct has fewer members, ChildNodes returns null and
                // the name lookup throws outside the try.
                if (iHelp == 0)
                {
                    XmlNode xn3 = xn["struct"].ChildNodes[6];
                    if (xn3["name"].FirstChild.Value == "rooms")
                    {
                        try
                        {
                            foreach (string strId in xn3["value"]["string"].FirstChild.Value.Split(','))
                            {
                                DataRow drRoom = tabRoom.NewRow();
                                drRoom["Rooms_Id"] = iOrderID;
                                drRoom["Room_Id"] = iRoomsID;
                                drRoom["RatePlanId"] = DBNull.Value;
                                drRoom["RoomTypeID"] = strId;
                                drRoom["RoomType"] = "";
                                drRoom["BookFrom"] = ((DateTime)drOrder["BookFrom"]).ToShortDateString();

                                drRoom["NumberOfRooms"] = 1;
                                // The adult count comes from the member at another fixed position
                                // when it is named men; otherwise, or on any error, it defaults to
                                // 1.
                                try
                                {
                                        XmlNode xn4 = xn["struct"].ChildNodes[28];
                                        if (xn4["name"].FirstChild.Value == "men")
                                            drRoom["NumberOfAdults"] = Convert.ToInt32(xn4["value"]["int"].FirstChild.Value);
                                        else
                                            drRoom["NumberOfAdults"] = 1;
                                }
                                catch
                                {
                                    drRoom["NumberOfAdults"] = 1;
                                }
                                drRoom["NumberOfChildren"] = DBNull.Value;
                                drRoom["MealType"] = "";

                                tabRoom.Rows.Add(drRoom);

                                iRoomsID++;
                            }
                        }
                        catch { }
                    }
                }
                #endregion
                // The nightly prices are taken from the member at a fixed position of the booking
                // struct, expected to be a struct keyed by room type id, each holding an array of
                // prices.
                XmlNode xnPrices = xn["struct"].ChildNodes[3];

                string numerKolPokoi = "";
                foreach (DataRow row in tabRooms.Select(String.Format("Order_Id={0}", iOrderID)))
                {
                    numerKolPokoi += row["Rooms_Id"].ToString() + ",";
                }
                // The order has exactly one Rooms row, so the list is a single id such as 5, and
                // removing the trailing comma gives the filter Rooms_Id in (5).
                numerKolPokoi = numerKolPokoi.Remove(numerKolPokoi.LastIndexOf(","));

                foreach (DataRow row in tabRoom.Select("Rooms_Id in (" + numerKolPokoi + ")"))
                {

                    foreach (XmlNode xn4 in xnPrices["value"]["struct"].ChildNodes)
                    {
                        // A room gets prices only when a price member's name equals its
                        // RoomTypeID; rooms without a match keep RoomPrice empty and keep the
                        // NoNights set earlier, if any.
                        if (xn4["name"].FirstChild.Value.ToString() == row["RoomTypeID"].ToString())
                        {
                            DataRow drPrices = tabPrices.NewRow();
                            drPrices["Room_Id"] = row["Room_Id"];
                            drPrices["Prices_Id"] = row["Room_Id"];
                            tabPrices.Rows.Add(drPrices);

                            decimal cena = 0;
                            int noNigths = 0;
                            // BookFrom was stored as a short date string in the current culture,
                            // so parsing it back in that culture returns the arrival date.
                            DateTime helpDT = DateTime.Parse(row["BookFrom"].ToString());

                            // Each array entry is one night, starting at arrival. Prices 100.00
                            // and 120.50 give two Price rows dated arrival and arrival plus one,
                            // RoomPrice 220.50 and NoNights 2.
                            foreach (XmlNode xn3 in xn4["value"]["array"]["data"].ChildNodes)
                            {
                                DataRow drPrice = tabPrice.NewRow();

                                drPrice["Prices_Id"] = row["Room_Id"];
                                decimal p = decimal.Parse(xn3["double"].FirstChild.Value, n);
                                drPrice["Price"] = p;
                                drPrice["Date"] = helpDT.ToShortDateString();
                                tabPrice.Rows.Add(drPrice);
                                cena += p;
                                noNigths++;
                                helpDT = helpDT.AddDays(1);
                            }
                            row["RoomPrice"] = cena;
                            row["NoNights"] = noNigths;
                        }
                    }
                }
                iOrderID++;
            }

            var tabView = tabOrder.DefaultView;
            tabView.Sort = "OrderID";
            tabOrder = tabView.ToTable();

            return dsOrders;
        }

        public DataSet GetAllOrders()
        {
            return null;
        }

        #endregion





        #region setpriceandallot

        /// <summary>
        /// Sends sparse per-day updates with update_sparse_rooms_values in batches of 20 entries.
        /// Each day carries an explicit date and only the fields that have values. Returns false on
        /// a status other than 0 or after a second -1 on one batch, and true once the batch loop
        /// ends.
        /// </summary>
        public bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot)
        {
            Connect();
            int i = 0;
            string rooms = "";

            // Batches start at 0, 20, 40 and so on, and the loop ends once the start passes the
            // array length. With 45 entries the batches are 0-19, 20-39 and 40-44, and the start
            // 60 breaks. With 40 entries the start 40 gives an empty batch that the rooms check
            // skips. An empty array sends nothing and returns true.
            for (int sta = 0; sta < sPriceAndAllot.Length + 100; sta += 20)
            {
                int eeee = sta + 20;
                rooms = "";
                if (sta > sPriceAndAllot.Length)
                    break;
                if (sta + 20 > sPriceAndAllot.Length)
                    eeee = sPriceAndAllot.Length;

                // Each entry becomes one room struct, so a batch can hold several structs for the
                // same room type.
                for (int r = sta; r < eeee; r++)
                {
                    int ii = (sPriceAndAllot[r].dtTill - sPriceAndAllot[r].dtFrom).Days + 1;
                    string days = "";
                    for (i = 0; i < ii; i++)
                    {
                        DateTime day = sPriceAndAllot[r].dtFrom.AddDays(i);
                        days = days + "<value><struct>";
                        // avail and price are written only when present, so a day with neither
                        // sends just its date, and avail is sent as an int here instead of the
                        // double used by the single-range methods.
                        if (sPriceAndAllot[r].available.HasValue)
                        {
                            days = days + String.Format(@"
                        <member>
                        <name>avail</name>
                        <value><int>{0}</int></value>
                        </member>", sPriceAndAllot[r].available);
                        }
                        if (sPriceAndAllot[r].price.HasValue)
                        {
                            days = days + String.Format(@"
                        <member>
                        <name>price</name>
                        <value><double>{0}</double></value>
                        </member>", sPriceAndAllot[r].price.Value.ToString().Replace(",", "."));
                        }
                        days = days + String.Format(@"
                        <member>
                        <name>date</name>
                        <value><string>{0}</string></value>
                        </member></struct></value>", day.Day.ToString("D2") + "/" + day.Month.ToString("D2") + "/" + day.Year);
                    }
                    rooms = rooms + String.Format(@"<value><struct>
                <member>
                <name>id</name>
                <value><int>{0}</int></value>
                </member>
                <member>
                <name>days</name>
                <value>
                    <array><data>
                        {1}
                    </data></array>
                </value>
                </member>
            </struct></value>
    ", sPriceAndAllot[r].roomType, days);
                }

                // A fresh document per batch, so a failed batch stops the method without any later
                // batch being sent.
                XmlDocument myxmledit = new XmlDocument();
                XmlDeclaration xmldedit = myxmledit.CreateXmlDeclaration("1.0", "utf-8", null);
                myxmledit.InsertBefore(xmldedit, myxmledit.DocumentElement);

                if (rooms != "")
                {
                    for (i = 0; i < 2; i++)
                    {
                        myxmledit.LoadXml(String.Format(@"<methodCall>
        <methodName>update_sparse_rooms_values</methodName>
        <params>
        <param>
            <value><string>{0}</string></value>
        </param>
        <param>
            <value><int>{1}</int></value>
        </param>
        <param>
            <value><array><data>
                {2}
            </data></array></value>
        </param>
        </params>
    </methodCall>", token, _hotelID, rooms));

                        string pathReq = Application.StartupPath + "\\request.xml";
                        bool tmpLogs = Logs;
                        string responseFromServer = CHttpWeb.PostXml(_url, myxmledit.InnerXml);

                        XmlDocument myxmledita = new XmlDocument();
                        myxmledita.LoadXml(responseFromServer);

                        // On an invalid token a new one is acquired and the same batch is sent
                        // again on the second pass. If the second pass also fails with -1, the
                        // method returns false.
                        if (myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value == "-1")
                        {
                            _err = "Błąd - Incorrect Token.\r\n\r\nWysłano:\r\n" + myxmledita.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledita.InnerXml;
                            token = "";
                            if (i == 1)
                                return false;
                            Connect();
                        }
                        else
                            if (myxmledita.DocumentElement["params"]["param"]["value"]["array"]["data"]["value"]["int"].FirstChild.Value != "0")
                            {
                                // The logs folder is created before each save, so these error
                                // files are written even on a first run; both the sent request and
                                // the reply are kept.
                                if (Logs)
                                {
                                    try
                                    {
                                        System.IO.Directory.CreateDirectory(Application.StartupPath + "\\logs");
                                        myxmledit.Save(Application.StartupPath + "\\logs\\SetPriceTAErr_" + GetDate() + ".xml");
                                    }
                                    catch { }
                                    try
                                    {
                                        System.IO.Directory.CreateDirectory(Application.StartupPath + "\\logs");
                                        myxmledita.Save(Application.StartupPath + "\\logs\\SetPriceTErr_" + GetDate() + ".xml");
                                    }
                                    catch { }
                                }
                                _err = "Wysłano:\r\n" + myxmledit.InnerText + "\r\n\r\nOdebrano:\r\n" + myxmledita.InnerXml;
                                return false;
                            }
                    }
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Builds the channel table used by GetOrder to turn an id_channel number into a partner
        /// name. Columns come from the child element names of the first Channel, giving name and
        /// value, both strings, and each Channel adds one row. Names are not unique in the list;
        /// lookups go by value. Any exception leaves the table as built so far.
        /// </summary>
        private DataTable GetChannelList()
        {
            DataTable tChannels = new DataTable();
            XmlDocument xmlChannels = new XmlDocument();
            xmlChannels.LoadXml(@"
<Channels>
  <Channel>
    <name>Budgetplaces</name>
    <value>24</value>
  </Channel>
  <Channel>
    <name>Orbitz</name>
    <value>25</value>
  </Channel>
  <Channel>
    <name>LateRooms</name>
    <value>26</value>
  </Channel>
  <Channel>
    <name>InToscana</name>
    <value>27</value>
  </Channel>
  <Channel>
    <name>HostelsClub</name>
    <value>20</value>
  </Channel>
  <Channel>
    <name>Lastminute (Sabre)</name>
    <value>21</value>
  </Channel>
  <Channel>
    <name>Travelocity (Sabre)</name>
    <value>22</value>
  </Channel>
  <Channel>
    <name>Lastminute</name>
    <value>23</value>
  </Channel>
  <Channel>
    <name>HostelWorld</name>
    <value>28</value>
  </Channel>
  <Channel>
    <name>HostelBookers</name>
    <value>29</value>
  </Channel>
  <Channel>
    <name>Itwg</name>
    <value>4</value>
  </Channel>
  <Channel>
    <name>Accomodationz.com</name>
    <value>8</value>
  </Channel>
  <Channel>
    <name>Flat Club</name>
    <value>59</value>
  </Channel>
  <Channel>
    <name>Elong (Expedia)</name>
    <value>58</value>
  </Channel>
  <Channel>
    <name>Erfgoed</name>
    <value>55</value>
  </Channel>
  <Channel>
    <name>Be My Guest</name>
    <value>54</value>
  </Channel>
  <Channel>
    <name>Only Apartments</name>
    <value>57</value>
  </Channel>
  <Channel>
    <name>Loving Apartments</name>
    <value>56</value>
  </Channel>
  <Channel>
    <name>Gay-Ville</name>
    <value>51</value>
  </Channel>
  <Channel>
    <name>9Flats</name>
    <value>50</value>
  </Channel>
  <Channel>
    <name>Apartments Unlimited</name>
    <value>53</value>
  </Channel>
  <Channel>
    <name>Amsterdam bed and breakfasts</name>
    <value>52</value>
  </Channel>
  <Channel>
    <name>Malapronta</name>
    <value>88</value>
  </Channel>
  <Channel>
    <name>Charme &amp; Relax</name>
    <value>89</value>
  </Channel>
  <Channel>
    <name>Moena</name>
    <value>82</value>
  </Channel>
  <Channel>
    <name>Italcamel</name>
    <value>83</value>
  </Channel>
  <Channel>
    <name>Bestday</name>
    <value>80</value>
  </Channel>
  <Channel>
    <name>JacTravel</name>
    <value>81</value>
  </Channel>
  <Channel>
    <name>MaxMind</name>
    <value>86</value>
  </Channel>
  <Channel>
    <name>Prestigia</name>
    <value>87</value>
  </Channel>
  <Channel>
    <name>RusRooms</name>
    <value>84</value>
  </Channel>
  <Channel>
    <name>Revato (Roomguru)</name>
    <value>85</value>
  </Channel>
  <Channel>
    <name>Hotel.de</name>
    <value>3</value>
  </Channel>
  <Channel>
    <name>Reserver.it</name>
    <value>7</value>
  </Channel>
  <Channel>
    <name>SunHotels</name>
    <value>102</value>
  </Channel>
  <Channel>
    <name>LiForYou</name>
    <value>100</value>
  </Channel>
  <Channel>
    <name>TopHotels</name>
    <value>101</value>
  </Channel>
  <Channel>
    <name>Easytobook</name>
    <value>39</value>
  </Channel>
  <Channel>
    <name>Tablethotels</name>
    <value>38</value>
  </Channel>
  <Channel>
    <name>SleepingIn</name>
    <value>33</value>
  </Channel>
  <Channel>
    <name>Vashotel</name>
    <value>32</value>
  </Channel>
  <Channel>
    <name>I Castelli</name>
    <value>31</value>
  </Channel>
  <Channel>
    <name>Hotelita</name>
    <value>30</value>
  </Channel>
  <Channel>
    <name>Synxis</name>
    <value>37</value>
  </Channel>
  <Channel>
    <name>Fenilot</name>
    <value>36</value>
  </Channel>
  <Channel>
    <name>Feratel</name>
    <value>35</value>
  </Channel>
  <Channel>
    <name>OkToGo</name>
    <value>34</value>
  </Channel>
  <Channel>
    <name>TravelRepublic</name>
    <value>60</value>
  </Channel>
  <Channel>
    <name>101 hotels</name>
    <value>61</value>
  </Channel>
  <Channel>
    <name>BedAndBreakfast.eu</name>
    <value>62</value>
  </Channel>
  <Channel>
    <name>ItalyHotels (Federalberghi)</name>
    <value>63</value>
  </Channel>
  <Channel>
    <name>Capri Online</name>
    <value>64</value>
  </Channel>
  <Channel>
    <name>Bed-And-Breakfast.it</name>
    <value>65</value>
  </Channel>
  <Channel>
    <name>Bronevik</name>
    <value>66</value>
  </Channel>
  <Channel>
    <name>Gardapass</name>
    <value>67</value>
  </Channel>
  <Channel>
    <name>Positano.com (Caprionline)</name>
    <value>68</value>
  </Channel>
  <Channel>
    <name>ItalyTraveller (Caprionline)</name>
    <value>69</value>
  </Channel>
  <Channel>
    <name>Booking.com</name>
    <value>2</value>
  </Channel>
  <Channel>
    <name>Hotels.com (Expedia)</name>
    <value>6</value>
  </Channel>
  <Channel>
    <name>Despegar</name>
    <value>99</value>
  </Channel>
  <Channel>
    <name>Atel-Hotels</name>
    <value>98</value>
  </Channel>
  <Channel>
    <name>HotelDO (Bestday)</name>
    <value>91</value>
  </Channel>
  <Channel>
    <name>Lovevda</name>
    <value>90</value>
  </Channel>
  <Channel>
    <name>Aja</name>
    <value>93</value>
  </Channel>
  <Channel>
    <name>HostelCulture</name>
    <value>92</value>
  </Channel>
  <Channel>
    <name>World Hostels</name>
    <value>95</value>
  </Channel>
  <Channel>
    <name>GTA Travel</name>
    <value>94</value>
  </Channel>
  <Channel>
    <name>UTS Trave</name>
    <value>97</value>
  </Channel>
  <Channel>
    <name>Ozon Travel</name>
    <value>96</value>
  </Channel>
  <Channel>
    <name>Hrs.com</name>
    <value>11</value>
  </Channel>
  <Channel>
    <name>Venere (Expedia)</name>
    <value>10</value>
  </Channel>
  <Channel>
    <name>Atrapalo</name>
    <value>13</value>
  </Channel>
  <Channel>
    <name>TravelEurope</name>
    <value>12</value>
  </Channel>
  <Channel>
    <name>Escapio</name>
    <value>15</value>
  </Channel>
  <Channel>
    <name>MBeTravel</name>
    <value>14</value>
  </Channel>
  <Channel>
    <name>BBPlanet</name>
    <value>17</value>
  </Channel>
  <Channel>
    <name>Agoda</name>
    <value>19</value>
  </Channel>
  <Channel>
    <name>Splendia</name>
    <value>18</value>
  </Channel>
  <Channel>
    <name>Holiday Velvet</name>
    <value>48</value>
  </Channel>
  <Channel>
    <name>FlipKey</name>
    <value>49</value>
  </Channel>
  <Channel>
    <name>House Trip</name>
    <value>46</value>
  </Channel>
  <Channel>
    <name>HomeAway</name>
    <value>47</value>
  </Channel>
  <Channel>
    <name>ClearingStation</name>
    <value>44</value>
  </Channel>
  <Channel>
    <name>Wimdu</name>
    <value>45</value>
  </Channel>
  <Channel>
    <name>Hotusa</name>
    <value>42</value>
  </Channel>
  <Channel>
    <name>AirBnB</name>
    <value>43</value>
  </Channel>
  <Channel>
    <name>VivaFirenze</name>
    <value>40</value>
  </Channel>
  <Channel>
    <name>Ostrovok</name>
    <value>41</value>
  </Channel>
  <Channel>
    <name>Expedia</name>
    <value>1</value>
  </Channel>
  <Channel>
    <name>InItalia</name>
    <value>5</value>
  </Channel>
  <Channel>
    <name>HotelBeds</name>
    <value>9</value>
  </Channel>
  <Channel>
    <name>Travel Guru</name>
    <value>77</value>
  </Channel>
  <Channel>
    <name>Cleartrip</name>
    <value>76</value>
  </Channel>
  <Channel>
    <name>TheBestSpaHotels</name>
    <value>75</value>
  </Channel>
  <Channel>
    <name>HotelInn</name>
    <value>74</value>
  </Channel>
  <Channel>
    <name>Mr and Mrs Smith</name>
    <value>73</value>
  </Channel>
  <Channel>
    <name>Inntopia</name>
    <value>72</value>
  </Channel>
  <Channel>
    <name>Capri.net (Caprionline)</name>
    <value>71</value>
  </Channel>
  <Channel>
    <name>Capri.it (Caprionline)</name>
    <value>70</value>
  </Channel>
  <Channel>
    <name>Booking Piemonte</name>
    <value>79</value>
  </Channel>
  <Channel>
    <name>AirBnB</name>
    <value>78</value>
  </Channel>
</Channels>
");
            try
            {
                // The leading newline of the embedded text is ignored as whitespace before the
                // root, so FirstChild is the Channels element and its first child the first
                // Channel.
                foreach (XmlNode xnColumn in xmlChannels.FirstChild.FirstChild.ChildNodes)
                    tChannels.Columns.Add(xnColumn.Name, typeof(string));

                foreach (XmlNode xnChannel in xmlChannels.FirstChild.ChildNodes)
                {
                    List<string> values = new List<string>();
                    foreach (XmlNode xnValue in xnChannel.ChildNodes)
                        values.Add(xnValue.InnerText);
                    tChannels.Rows.Add(values.ToArray());
                }
            }
            catch (Exception)
            {
            }
            return tChannels;
        }

        #endregion
    }
}
