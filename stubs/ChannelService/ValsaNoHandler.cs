// Small working replacement for the ValsaNo channel manager's OTA service (web reference 031):
// SOAP 1.1 RPC/encoded, namespace XmlServices, the arguments as multi-reference elements.
using System;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// Accounts are chmgr_login and chmgr_key. setAllotment, setPrice and setAll store the allotment
    /// and price of a room (vr_id) and rate plan (rp_id) on the nights from start_ts to stop_ts (Unix
    /// times, both included); getOrders and getOrder hand out the bookings put in (each an
    /// &lt;OrderType&gt; with the service's order fields), getOrders filtered by o_id, ord_status,
    /// ord_preorder_confirmed and only_actual (not yet departed); setPreorderConfirmation confirms
    /// (status true) or withdraws a booking's confirmation. Other operations and a wrong login answer
    /// status false with errors.
    /// </summary>
    public class ValsaNoHandler : IChannelHandler
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace soapenc = "http://schemas.xmlsoap.org/soap/encoding/";
        static readonly XNamespace tns = "XmlServices";
        static readonly XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

        public string Name { get { return "valsano"; } }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement body = XElement.Parse(request.Body).Element(soap + "Body");
            XElement call = body.Elements().First();
            Func<XElement, string, XElement> arg = (parent, name) =>
            {
                XElement e = parent.Element(name);
                string href = e == null ? null : (string)e.Attribute("href");
                return href == null ? e : body.Elements().First(x => (string)x.Attribute("id") == href.Substring(1));
            };
            XElement auth = arg(call, "auth_chmgr"), p = arg(call, "params");
            string op = call.Name.LocalName;
            if (!state.Allowed((string)auth.Element("chmgr_login"), (string)auth.Element("chmgr_key")))
                return Reply(op, false, "auth", "Invalid chmgr_login or chmgr_key");
            switch (op)
            {
                case "setAllotment":
                case "setPrice":
                case "setAll":
                    XElement range = arg(p, "pr_date_range");
                    DateTime from = Date((int)range.Element("start_ts")), till = Date((int)range.Element("stop_ts"));
                    string room = (string)p.Element("vr_id"), rate = (string)p.Element("rp_id");
                    int inserts = Enumerable.Range(0, (till - from).Days + 1).Count(d => !state.Days.ContainsKey(Tuple.Create(room, rate, from.AddDays(d))));
                    state.Set(room, rate, from, till, Nil(p.Element("pr_price")) ? null : (decimal?)(decimal)p.Element("pr_price"),
                        Nil(p.Element("pr_allotment")) ? null : (int?)p.Element("pr_allotment"));
                    return Reply(op, new XElement("status", "true"), new XElement("operation_info",
                        new XElement("inserts_cnt", inserts), new XElement("updates_cnt", (till - from).Days + 1 - inserts)));
                case "getOrders":
                    var orders = state.List("booking").Select(o => Order(o, state)).Where(o =>
                        (int)o.Element("o_id") == (int)p.Element("o_id")
                        && Match(o, p, "ord_status") && Match(o, p, "ord_preorder_confirmed")
                        && ((bool?)NotNil(p.Element("only_actual")) != true || Date((int)o.Element("ord_date_to_ts")) >= DateTime.UtcNow.Date)).ToList();
                    return Reply(op, new XElement("status", "true"), Array("orders", "tns:OrderType", orders));
                case "getOrder":
                case "setPreorderConfirmation":
                    string id = (string)p.Element("ord_id");
                    XElement order = state.List("booking").FirstOrDefault(o => (string)o.Element("ord_id") == id);
                    if (order == null)
                        return Reply(op, false, "order", "Unknown ord_id " + id);
                    if (op == "getOrder")
                        return Reply(op, new XElement("status", "true"), new XElement(Order(order, state)) { Name = "order" });
                    if ((bool)p.Element("status"))
                        state.Confirmed.Add(id);
                    else
                        state.Confirmed.Remove(id);
                    return Reply(op, new XElement("status", "true"));
            }
            return Reply(op, false, "operation", "Operation " + op + " is not served");
        }

        /// <summary>A booking as handed out: its confirmation as the service holds it, arrays typed.</summary>
        static XElement Order(XElement booking, ChannelState state)
        {
            XElement o = new XElement(booking);
            o.SetElementValue("ord_preorder_confirmed", state.Confirmed.Contains((string)o.Element("ord_id")) ? "true" : "false");
            XElement rooms = o.Element("rooms");
            if (rooms != null)
            {
                rooms.ReplaceWith(Array("rooms", "tns:OrderRoomType", rooms.Elements()));
                foreach (XElement ages in o.Descendants("ordr_childs_ages").ToList())
                    ages.ReplaceWith(Array("ordr_childs_ages", "xsd:int", ages.Elements()));
            }
            return o;
        }

        static XElement Array(string name, string type, System.Collections.Generic.IEnumerable<XElement> items)
        {
            var list = items.Select(i => new XElement("item", i.Nodes())).ToList();
            return new XElement(name, new XAttribute(soapenc + "arrayType", type + "[" + list.Count + "]"), list);
        }

        static bool Nil(XElement e) { return e == null || (bool?)e.Attribute(xsi + "nil") == true; }

        static XElement NotNil(XElement e) { return Nil(e) ? null : e; }

        /// <summary>True when the filter is not given or the order's field has its value.</summary>
        static bool Match(XElement order, XElement p, string field)
        {
            return Nil(p.Element(field)) || (bool)order.Element(field) == (bool)p.Element(field);
        }

        static DateTime Date(int unixTime)
        {
            return new DateTime(1970, 1, 1).AddSeconds(unixTime).Date;
        }

        static string Reply(string op, bool status, string code, string description)
        {
            return Reply(op, new XElement("status", status ? "true" : "false"), Array("errors", "tns:ErrorType",
                new[] { new XElement("ErrorType", new XElement("err_code", code), new XElement("err_description", description)) }));
        }

        static string Reply(string op, params XElement[] fields)
        {
            return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "soapenc", soapenc.NamespaceName), new XAttribute(XNamespace.Xmlns + "tns", tns.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"), new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                new XElement(soap + "Body", new XAttribute(soap + "encodingStyle", soapenc.NamespaceName),
                    new XElement(tns + (op + "Response"), new XElement("return", fields)))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
