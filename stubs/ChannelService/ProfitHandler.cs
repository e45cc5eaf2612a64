// Small working replacement for the ProfitRoom service (plug-in 033): OpenTravel (OTA 2003/05) XML
// in the form field XML, posted with UserName and Password to <base><call>/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// rateplan_notif and inventory_notif list the RatePlan and SellableProduct elements put in
    /// (kinds "rateplan", "roomtype"); update_avail stores the counts per room type, update_rates
    /// the amounts per room type and rate plan; notif_report reads either back night by night;
    /// collect_bookings hands out the HotelReservation elements put in and not confirmed (a Status
    /// when there are none); confirm_bookings confirms one by its ResID_Value. A refusal is
    /// &lt;errors&gt;&lt;error&gt;.
    /// </summary>
    public class ProfitHandler : IChannelHandler
    {
        static readonly XNamespace ota = "http://www.opentravel.org/OTA/2003/05";

        public string Name { get { return "profit"; } }

        public string Handle(ChannelRequest request, ChannelState state)
        {
            Dictionary<string, string> form = request.Form();
            string user, password, xml;
            form.TryGetValue("UserName", out user);
            form.TryGetValue("Password", out password);
            if (!state.Allowed(user, password))
                return Errors("Authentication failed for " + user);
            XElement call = form.TryGetValue("XML", out xml) ? XElement.Parse(xml) : null;
            switch (request.Path)
            {
                case "rateplan_notif":
                    return Ota("OTA_HotelRatePlanNotifRQ", new XElement(ota + "RatePlans", state.List("rateplan")));
                case "inventory_notif":
                    return Ota("OTA_HotelInvNotifRQ", new XElement(ota + "SellableProducts", state.List("roomtype")));
                case "update_avail":
                    foreach (XElement inventory in call.Descendants(ota + "Inventory"))
                    {
                        XElement control = inventory.Element(ota + "StatusApplicationControl");
                        state.Set((string)control.Attribute("InvCode"), "", Date(control, "Start"), Date(control, "End"), null,
                            (int)inventory.Descendants(ota + "InvCount").First().Attribute("Count"));
                    }
                    return Status();
                case "update_rates":
                    foreach (XElement message in call.Descendants(ota + "RateAmountMessage"))
                    {
                        XElement control = message.Element(ota + "StatusApplicationControl");
                        foreach (XElement rate in message.Descendants(ota + "Rate"))
                            state.Set((string)control.Attribute("InvCode"), (string)control.Attribute("RatePlanCode"), Date(rate, "Start"), Date(rate, "End"),
                                decimal.Parse((string)rate.Descendants(ota + "BaseByGuestAmt").First().Attribute("AmountAfterTax"), CultureInfo.InvariantCulture), null);
                    }
                    return Status();
                case "notif_report":
                    return Report(call, state);
                case "collect_bookings":
                    List<XElement> open = state.List("booking").Where(b => !state.Confirmed.Contains(Id(b))).ToList();
                    return open.Count == 0 ? Status() : Ota("OTA_HotelResNotifRQ", new XElement(ota + "HotelReservations", open));
                case "confirm_bookings":
                    string id = (string)call.Descendants(ota + "HotelReservationID").First().Attribute("ResID_Value");
                    if (!state.List("booking").Any(b => Id(b) == id))
                        return Errors("Unknown reservation " + id);
                    state.Confirmed.Add(id);
                    return Status();
            }
            return Errors("Unknown call " + request.Path);
        }

        /// <summary>Each night of the span: its count (AvailRequest true) or its amount for the rate plan; 0 where none is held.</summary>
        static string Report(XElement call, ChannelState state)
        {
            XElement span = call.Descendants(ota + "ReservationTimeSpan").First();
            XElement rooms = call.Descendants(ota + "Rooms").First();
            string room = (string)rooms.Element(ota + "InvCode"), rate = (string)rooms.Attribute("RatePlanCode");
            bool avail = (bool)call.Descendants(ota + "ReadRooms").First().Attribute("AvailRequest");
            List<XElement> nights = new List<XElement>();
            for (DateTime d = Date(span, "Start"); d <= Date(span, "End"); d = d.AddDays(1))
            {
                Day day;
                state.Days.TryGetValue(Tuple.Create(room, avail ? "" : rate, d), out day);
                XElement control = new XElement(ota + "StatusApplicationControl", new XAttribute("Start", d.ToString("yyyy-MM-dd")),
                    new XAttribute("End", d.ToString("yyyy-MM-dd")), new XAttribute("InvCode", room), avail ? null : new XAttribute("RatePlanCode", rate));
                nights.Add(avail
                    ? new XElement(ota + "AvailStatusMessage", new XAttribute("BookingLimit", day?.Allotment ?? 0), control)
                    : new XElement(ota + "RateAmountMessage", control, new XElement(ota + "Rates", new XElement(ota + "Rate", new XElement(ota + "BaseByGuestAmts",
                        new XElement(ota + "BaseByGuestAmt", new XAttribute("AmountAfterTax", day?.Price ?? 0), new XAttribute("NumberOfGuests", 1)))))));
            }
            return Ota("OTA_NotifReportRQ", new XElement(ota + (avail ? "AvailStatusMessages" : "RateAmountMessages"), nights));
        }

        static string Id(XElement booking)
        {
            return (string)booking.Descendants().First(e => e.Name.LocalName == "HotelReservationID").Attribute("ResID_Value");
        }

        static string Ota(string root, XElement content)
        {
            return new XElement(ota + root, new XAttribute("Version", "1.0"), content).ToString();
        }

        static string Status()
        {
            return new XElement("Status", new XAttribute("StatusCode", "OK")).ToString();
        }

        static string Errors(string message)
        {
            return new XElement("errors", new XElement("error", message)).ToString();
        }

        static DateTime Date(XElement e, string name)
        {
            return DateTime.ParseExact((string)e.Attribute(name), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
