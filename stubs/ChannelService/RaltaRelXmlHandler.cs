// Small working replacement for the RaltaRel XML service (plug-in 038): plain XML posted to one address.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// Every request carries userToken (userID, password); a refusal is &lt;errors&gt;&lt;error&gt;.
    /// The login alone answers the PropertyList. Hotels, rate plans and room types are the
    /// &lt;Property&gt;, &lt;RatePlan&gt; and &lt;RoomType&gt; elements put in as kinds "property",
    /// "rateplan" and "roomtype". SetRateAndAllotment stores the allotment and
    /// SetRateAndAllotmentInfo the price per room type, rate plan and night, which
    /// GetRateAndAllotmentInfo reads back. GetOrders hands out, with the order layout's schema,
    /// the bookings put in (each an &lt;Order&gt; with its TOLNumber) whose OrderDate is not before
    /// "since", or &lt;return&gt;EMPTY&lt;/return&gt;.
    /// </summary>
    public class RaltaRelXmlHandler : IChannelHandler
    {
        /// <summary>The host's order layout, which this service sends with the number as TOLNumber.</summary>
        static readonly XElement schema = OrderSchema();

        public string Name { get { return "raltarelxml"; } }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement root = XElement.Parse(request.Body);
            XElement token = root.Name == "userToken" ? root : root.Element("userToken");
            if (!state.Allowed((string)token.Element("userID"), (string)token.Element("password")))
                return Error("Invalid user or password");
            switch (root.Name.LocalName)
            {
                case "userToken":
                case "GetPropertyList":
                    return new XElement("PropertyList", state.List("property")).ToString();
                case "GetRatePlans":
                    return new XElement("RatePlans", state.List("rateplan")).ToString();
                case "GetRoomTypes":
                    return new XElement("RoomTypes", state.List("roomtype")).ToString();
                case "SetRateAndAllotment":
                    state.Set((string)root.Element("roomTypeID"), (string)root.Element("ratePlanID"), Date(root, "dateFrom"), Date(root, "dateTill"),
                        null, (int)root.Element("availableAllotment"));
                    return new XElement("return", "True").ToString();
                case "SetRateAndAllotmentInfo":
                    state.Set((string)root.Element("roomTypeID"), (string)root.Element("ratePlanID"), Date(root, "dateFrom"), Date(root, "dateTill"),
                        decimal.Parse((string)root.Element("Price"), CultureInfo.InvariantCulture), null);
                    return new XElement("SetPrice", "True").ToString();
                case "GetRateAndAllotmentInfo":
                    string room = (string)root.Element("roomTypeID"), rate = (string)root.Element("ratePlanID");
                    DateTime from = Date(root, "dateFrom"), till = Date(root, "dateTill");
                    return new XElement("RatesInfo", state.Days.Where(d => d.Key.Item1 == room && d.Key.Item2 == rate && d.Key.Item3 >= from && d.Key.Item3 <= till)
                        .Select(d => new XElement("RateInfo", new XElement("RoomTypeID", room), new XElement("RatePlanID", rate),
                            new XElement("RateDate", d.Key.Item3.ToString("yyyy-MM-dd")), new XElement("Price", d.Value.Price), new XElement("Allotment", d.Value.Allotment)))).ToString();
                case "GetOrders":
                    DateTime since = Date(root, "since");
                    var orders = state.List("booking").Where(o => o.Element("OrderDate") == null || ((DateTime)o.Element("OrderDate")).Date >= since).ToList();
                    return (orders.Count == 0 ? new XElement("return", "EMPTY") : new XElement("Orders", schema, orders)).ToString();
                default:
                    return Error("Unknown request " + root.Name.LocalName);
            }
        }

        static XElement OrderSchema()
        {
            XElement xsd = XElement.Load(typeof(RaltaRelXmlHandler).Assembly.GetManifestResourceStream("AgroBookingOrders.xsd"));
            xsd.Descendants().Single(e => (string)e.Attribute("name") == "OrderID").SetAttributeValue("name", "TOLNumber");
            return xsd;
        }

        static string Error(string message)
        {
            return new XElement("errors", new XElement("error", message)).ToString();
        }

        static DateTime Date(XElement root, string name)
        {
            return DateTime.ParseExact((string)root.Element(name), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
