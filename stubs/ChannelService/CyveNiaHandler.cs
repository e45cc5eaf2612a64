// Small working replacement for the Cyvenia service (plug-in 008): a SOAP envelope with a
// WS-Security UsernameToken, posted as the form field "request", carrying HS_* or OTA messages.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// Accounts are the token's Username and Password. HS_PingRQ answers Success; HS_ConfigurationRQ
    /// lists the rate plans and room types put in (kinds "rateplan" and "roomtype", each an element
    /// with ItemCode and the name as text); HS_ReservationsRQ hands out the bookings put in (each an
    /// OTA HotelReservation); OTA_HotelInvCountNotifRQ and OTA_HotelRateAmountNotifRQ store the
    /// counts and amounts. Dates and amounts are read in the invariant culture, as OTA writes
    /// them. A refusal is a SOAP fault.
    /// </summary>
    public class CyveNiaHandler : IChannelHandler
    {
        static readonly XNamespace soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        public string Name { get { return "cyvenia"; } }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement envelope = XElement.Parse(request.Form()["request"]);
            XElement token = envelope.Element(soapenv + "Header").Element(wsse + "Security").Element(wsse + "UsernameToken");
            if (!state.Allowed((string)token.Element(wsse + "Username"), (string)token.Element(wsse + "Password")))
                return Envelope(new XElement(soapenv + "Fault", new XElement("faultcode", "wsse:FailedAuthentication"),
                    new XElement("faultstring", "Invalid username or password")));
            XElement call = envelope.Element(soapenv + "Body").Elements().First();
            switch (call.Name.LocalName)
            {
                case "HS_PingRQ":
                    return Envelope(new XElement("HS_PingRS", new XElement("Success")));
                case "HS_ConfigurationRQ":
                    return Envelope(new XElement("HS_ConfigurationRS", new XElement("RatePlans", state.List("rateplan")),
                        new XElement("RoomsTypes", state.List("roomtype"))));
                case "HS_ReservationsRQ":
                    return Envelope(new XElement("OTA_HotelResNotifRQ", new XElement("HotelReservations", state.List("booking"))));
                case "OTA_HotelInvCountNotifRQ":
                    foreach (XElement inventory in call.Descendants("Inventory"))
                    {
                        XElement control = inventory.Element("StatusApplicationControl");
                        state.Set((string)control.Attribute("InvTypeCode"), "", Date(control, "Start"), Date(control, "End"), null,
                            (int)inventory.Element("InvCounts").Element("InvCount").Attribute("Count"));
                    }
                    return Envelope(new XElement("OTA_HotelInvCountNotifRS", new XElement("Success")));
                case "OTA_HotelRateAmountNotifRQ":
                    foreach (XElement message in call.Descendants("RateAmountMessage"))
                    {
                        XElement control = message.Element("StatusApplicationControl");
                        foreach (XElement rate in message.Descendants("Rate"))
                            state.Set((string)control.Attribute("InvTypeCode"), (string)control.Attribute("RatePlanID"), Date(rate, "Start"), Date(rate, "End"),
                                decimal.Parse((string)rate.Descendants("BaseByGuestAmt").First().Attribute("AmountAfterTax"), CultureInfo.InvariantCulture), null);
                    }
                    return Envelope(new XElement("OTA_HotelRateAmountNotifRS", new XElement("Success")));
            }
            return Envelope(new XElement(soapenv + "Fault", new XElement("faultcode", "soapenv:Client"),
                new XElement("faultstring", "Unknown request " + call.Name.LocalName)));
        }

        static string Envelope(XElement body)
        {
            return new XElement(soapenv + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", soapenv.NamespaceName),
                new XElement(soapenv + "Body", body)).ToString(SaveOptions.DisableFormatting);
        }

        static DateTime Date(XElement e, string name)
        {
            return DateTime.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture);
        }
    }
}
