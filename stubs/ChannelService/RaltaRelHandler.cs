// Small working replacement for the RaltaRel channel manager's SOAP service (plug-in 037):
// document/literal SOAP 1.1, one operation a message, every message in the namespace below.
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// Accounts are the credentials' UserName and Password. GetProperties, GetRatePlans and GetRooms
    /// list what was put in (kinds "property", "rateplan", "roomtype": Hotel, RatePlan or Room
    /// elements with Id and Name); SetRate stores the price and allotment it carries on the nights of
    /// its range (only the weekdays flagged true when any flag is sent); GetRateInfo reads them back;
    /// GetOrders hands out the bookings put in (each an Order) whose LastStatusChanged, or the time of
    /// asking when there is none, is not before StatusChangedSince. A refusal is Status Success false.
    /// </summary>
    public class RaltaRelHandler : IChannelHandler
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        static readonly XNamespace ns = "http://raltarel.com/xmlServices/";

        public string Name { get { return "raltarel"; } }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement call = XElement.Parse(request.Body).Element(soap + "Body").Elements().First();
            XElement req = call.Element(ns + "request");
            XElement credentials = req.Element(ns + "Credentials");
            string op = call.Name.LocalName;
            if (!state.Allowed(Value(credentials, "UserName"), Value(credentials, "Password")))
                return Reply(op, Status(false, "Invalid user name or password"));
            switch (op)
            {
                case "GetProperties":
                    return Reply(op, Status(true, null), new XElement(ns + "Properties", state.List("property").Select(InNs)));
                case "GetRatePlans":
                    return Reply(op, Status(true, null), new XElement(ns + "RatePlans", state.List("rateplan").Select(InNs)));
                case "GetRooms":
                    return Reply(op, Status(true, null), new XElement(ns + "Rooms", state.List("roomtype").Select(InNs)));
                case "SetRate":
                    string price = Value(req, "Price"), allotment = Value(req, "Allotment");
                    string[] flags = new[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" }.Select(d => Value(req, d)).ToArray();
                    for (DateTime d = Date(req, "DateFrom"); d <= Date(req, "DateTill"); d = d.AddDays(1))
                        if (flags.All(f => f == null) || flags[(int)d.DayOfWeek] == "true")
                            state.Set(Value(req, "RoomId"), Value(req, "RatePlanId"), d, d,
                                price == null ? (decimal?)null : XmlConvert.ToDecimal(price), allotment == null ? (int?)null : XmlConvert.ToInt32(allotment));
                    return Reply(op, Status(true, null));
                case "GetRateInfo":
                    string room = Value(req, "RoomId"), rate = Value(req, "RatePlanId");
                    return Reply(op, Status(true, null), new XElement(ns + "RatesInfo", state.Days
                        .Where(d => d.Key.Item1 == room && d.Key.Item2 == rate && d.Key.Item3 >= Date(req, "DateFrom").Date && d.Key.Item3 <= Date(req, "DateTill"))
                        .Select(d => new XElement(ns + "RateInfo", new XElement(ns + "RoomId", room), new XElement(ns + "RatePlanId", rate),
                            new XElement(ns + "Date", XmlConvert.ToString(d.Key.Item3, "yyyy-MM-ddTHH:mm:ss")),
                            new XElement(ns + "Price", XmlConvert.ToString(d.Value.Price ?? 0)), new XElement(ns + "Allotment", d.Value.Allotment ?? 0)))));
                case "GetOrders":
                    DateTime since = Date(req, "StatusChangedSince");
                    return Reply(op, Status(true, null), new XElement(ns + "Orders", state.List("booking")
                        .Where(o => ((DateTime?)o.Element("LastStatusChanged") ?? DateTime.Now) >= since).Select(InNs)));
            }
            return Reply(op, Status(false, "Unknown operation " + op));
        }

        static string Value(XElement parent, string name)
        {
            XElement e = parent == null ? null : parent.Element(ns + name);
            return e == null || (bool?)e.Attribute(xsi + "nil") == true ? null : e.Value;
        }

        static DateTime Date(XElement parent, string name)
        {
            return XmlConvert.ToDateTime(Value(parent, name), XmlDateTimeSerializationMode.Unspecified);
        }

        static XElement Status(bool success, string error)
        {
            return new XElement(ns + "Status", new XElement(ns + "Success", success ? "true" : "false"), error == null ? null : new XElement(ns + "ErrorMsg", error));
        }

        /// <summary>The element put in, moved into the service's namespace.</summary>
        static XElement InNs(XElement e)
        {
            return new XElement(ns + e.Name.LocalName, e.Attributes(), e.Nodes().Select(n => n is XElement ? InNs((XElement)n) : n));
        }

        static string Reply(string op, params XElement[] result)
        {
            return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                new XElement(soap + "Body", new XElement(ns + (op + "Response"), new XElement(ns + (op + "Result"), result))))
                .ToString(SaveOptions.DisableFormatting);
        }
    }
}
