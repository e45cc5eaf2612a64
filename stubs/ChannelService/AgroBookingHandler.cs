// Small working replacement for the AgroBooking.pl service (plug-in 028): plain XML posted to one address.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// Every request carries userToken (userID, password). Connect answers &lt;userToken&gt;True|False,
    /// SetAllotment and SetPrice store the range and answer True, GetOrders answers &lt;Orders&gt; with
    /// the order layout's schema and the bookings put in (each an &lt;Order&gt; in that layout).
    /// </summary>
    public class AgroBookingHandler : IChannelHandler
    {
        static readonly XElement schema = XElement.Load(typeof(AgroBookingHandler).Assembly.GetManifestResourceStream("AgroBookingOrders.xsd"));

        public string Name { get { return "agrobooking"; } }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement root = XElement.Parse(request.Body);
            XElement token = root.Name == "userToken" ? root : root.Element("userToken");
            bool allowed = token != null && state.Allowed((string)token.Element("userID"), (string)token.Element("password"));
            string name = root.Name.LocalName;
            if (!allowed)
                return new XElement(name == "GetOrders" ? "error" : name, "False").ToString();
            switch (name)
            {
                case "userToken":
                    break;
                case "SetAllotment":
                case "SetPrice":
                    state.Set((string)root.Element("roomTypeID"), "", Date(root, "dateFrom"), Date(root, "dateTill"),
                        name == "SetPrice" ? decimal.Parse((string)root.Element("Price"), CultureInfo.InvariantCulture) : (decimal?)null,
                        name == "SetAllotment" ? (int)root.Element("availableAllotment") : (int?)null);
                    break;
                case "GetOrders":
                    return new XElement("Orders", schema, state.List("booking")).ToString();
                default:
                    return new XElement("error", "Unknown request " + name).ToString();
            }
            return new XElement(name, "True").ToString();
        }

        static DateTime Date(XElement root, string name)
        {
            return DateTime.ParseExact((string)root.Element(name), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
