// Small working replacements for the SleepOK service (plug-in 034: plain XML posted to one address)
// and the Update247 service (plug-in 035: the same messages, each posted to its own PHP script).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// The root element names the call and carries &lt;UserToken&gt; (UserID, Password, HotelID), or is
    /// the UserToken itself (connect). The lists are the elements put in (kinds "property",
    /// "rateplan", "roomtype"), the bookings the &lt;Order&gt; elements put in and not confirmed,
    /// after the host's order layout (&lt;Return&gt;EMPTY when there are none); a call that changes
    /// something answers &lt;Call&gt;True. A refusal is &lt;Errors&gt;&lt;Error&gt;.
    /// </summary>
    public class SleepOKHandler : IChannelHandler
    {
        public virtual string Name { get { return "sleepok"; } }

        /// <summary>The order layout sent inline before the bookings.</summary>
        protected virtual XElement Schema()
        {
            return AgroBookingHandler.schema;
        }

        /// <summary>The call that the request's path serves, or null.</summary>
        protected virtual string Call(string path, string root)
        {
            return path == "" ? root : null;
        }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement call = XElement.Parse(request.Body);
            XElement token = call.Name == "UserToken" ? call : call.Element("UserToken");
            if (token == null || !state.Allowed((string)token.Element("UserID"), (string)token.Element("Password")))
                return Errors("Authentication Failed");
            string name = Call(request.Path, call.Name.LocalName);
            switch (name)
            {
                case "UserToken":
                    break;
                case "GetPropertyList":
                    return new XElement("PropertyList", state.List("property")).ToString();
                case "GetRatePlans":
                    return new XElement("RatePlans", state.List("rateplan")).ToString();
                case "GetRoomTypes":
                    return new XElement("RoomTypes", state.List("roomtype")).ToString();
                case "SetAllotment":
                case "SetPrice":
                case "SetPriceAndAllotment":
                    state.Set((string)call.Element("RoomTypeID"), "", Date(call, "DateFrom"), Date(call, "DateTill"),
                        call.Element("Price") == null ? (decimal?)null : decimal.Parse((string)call.Element("Price"), CultureInfo.InvariantCulture),
                        (int?)call.Element("AvailableAllotment"));
                    break;
                case "GetRateAndAllotmentInfo":
                    string room = (string)call.Element("RoomTypeID");
                    return new XElement("RatesInfo", state.Days
                        .Where(d => d.Key.Item1 == room && d.Key.Item3 >= Date(call, "DateFrom") && d.Key.Item3 <= Date(call, "DateTill"))
                        .Select(d => new XElement("RateInfo", new XElement("RoomTypeID", room), call.Element("RatePlanID"),
                            new XElement("RateDate", d.Key.Item3.ToString("yyyy-MM-dd")), new XElement("Price", d.Value.Price), new XElement("Allotment", d.Value.Allotment)))).ToString();
                case "GetOrders":
                    List<XElement> open = state.List("booking").Where(o => !state.Confirmed.Contains(Id(o))).ToList();
                    return (open.Count == 0 ? new XElement("Return", "EMPTY") : new XElement("Orders", Schema(), open)).ToString();
                case "SetOrders":
                    foreach (string id in call.Descendants("OrderID").Select(e => (string)e))
                    {
                        if (!state.List("booking").Any(o => Id(o) == id))
                            return Errors("Unknown order " + id);
                        state.Confirmed.Add(id);
                    }
                    break;
                default:
                    return Errors("Unknown request " + request.Path + " " + call.Name.LocalName);
            }
            return new XElement(call.Name, "True").ToString();
        }

        /// <summary>The booking's number: OrderID, or Update247's TOLNumber.</summary>
        static string Id(XElement order)
        {
            return (string)(order.Element("OrderID") ?? order.Element("TOLNumber"));
        }

        static string Errors(string message)
        {
            return new XElement("Errors", new XElement("Error", message)).ToString();
        }

        static DateTime Date(XElement e, string name)
        {
            return DateTime.ParseExact((string)e.Element(name), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Update247: the same calls, each at its own script; the hotel list at the base address.</summary>
    public class Update247Handler : SleepOKHandler
    {
        static readonly Dictionary<string, string> scripts = new Dictionary<string, string>
        {
            { "", "GetPropertyList" }, { "get_roomtypes.php", "GetRoomTypes" }, { "set_allotment.php", "SetAllotment" },
            { "set_rate.php", "SetPrice" }, { "get_bookings.php", "GetOrders" }, { "acknowledge_booking.php", "SetOrders" },
        };

        public override string Name { get { return "update247"; } }

        /// <summary>The host's layout with the booking's number as TOLNumber.</summary>
        protected override XElement Schema()
        {
            XElement schema = new XElement(base.Schema());
            schema.Descendants().First(e => (string)e.Attribute("name") == "OrderID").SetAttributeValue("name", "TOLNumber");
            return schema;
        }

        protected override string Call(string path, string root)
        {
            string call;
            return scripts.TryGetValue(path, out call) && call == root ? root : null;
        }
    }
}
