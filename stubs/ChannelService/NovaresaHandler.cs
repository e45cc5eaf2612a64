// Small working replacement for the Novaresa service (plug-in 032): <message> XML posted to
// <base>acquittal and <base>orders, with the account's token in the Authorization header.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// Accounts are hotel ids (id_firm) with their token. acquittal stores the inventoryUpdate's
    /// availability and prices per product; orders hands out the bookings put in (each an
    /// &lt;order&gt; as Novaresa sends it; confirmed ones only with display_all='true') or records a
    /// confirmation. A refusal is &lt;errors&gt;&lt;error message='...'/&gt;&lt;/errors&gt;.
    /// </summary>
    public class NovaresaHandler : IChannelHandler
    {
        public string Name { get { return "novaresa"; } }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement call = XElement.Parse(request.Body).Elements().First();
            if (!state.Allowed((string)call.Attribute("id_firm"), request.Headers["Authorization"]))
                return Errors("Invalid token for id_firm " + (string)call.Attribute("id_firm"));
            switch (request.Path + "/" + call.Name.LocalName)
            {
                case "acquittal/inventoryUpdate":
                    foreach (XElement product in call.Elements("product"))
                    {
                        foreach (XElement a in product.Descendants("availability"))
                            state.Set((string)product.Attribute("id"), "", Date(a, "date_from"), Date(a, "date_to"), null, (int)a.Attribute("qty"));
                        foreach (XElement p in product.Descendants("price"))
                            state.Set((string)product.Attribute("id"), "", Date(p, "date_from"), Date(p, "date_to"),
                                decimal.Parse((string)p.Attribute("value"), CultureInfo.InvariantCulture), null);
                    }
                    break;
                case "orders/orders":
                    bool all = (string)call.Attribute("display_all") == "true";
                    return new XElement("message", new XElement("orders",
                        state.List("booking").Where(o => all || !state.Confirmed.Contains((string)o.Attribute("reference"))))).ToString();
                case "orders/confirmation":
                    foreach (XElement order in call.Descendants("order"))
                    {
                        string reference = (string)order.Attribute("reference");
                        if (!state.List("booking").Any(o => (string)o.Attribute("reference") == reference))
                            return Errors("Unknown order " + reference);
                        state.Confirmed.Add(reference);
                    }
                    break;
                default:
                    return Errors("Unknown request " + request.Path + "/" + call.Name.LocalName);
            }
            return new XElement("message", new XElement("success")).ToString();
        }

        static string Errors(string message)
        {
            return new XElement("message", new XElement("errors", new XElement("error", new XAttribute("message", message)))).ToString();
        }

        static DateTime Date(XElement e, string name)
        {
            return DateTime.ParseExact((string)e.Attribute(name), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
