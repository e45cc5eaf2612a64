// Small working replacement for the WuBook service (plug-in 036): XML-RPC posted to one address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>
    /// Every reply is an array [status, payload]: 0 done, -1 a token the service does not hold or
    /// that has expired, -2 a refused login, -3 a request it cannot serve. acquire_token gives a
    /// token to an account (any provider key); it serves TokenUses calls, which is_token_valid
    /// checks, and release_token drops it. Room types, rate
    /// plans and bookings are XML-RPC &lt;struct&gt;s put in as kinds "room", "plan" and "booking";
    /// fetch_new_bookings hands out the bookings not yet marked (marking them when its last
    /// parameter is 1), mark_bookings marks them by reservation_code. The update calls store
    /// prices and availability per room id and day, which fetch_rooms_values reads back.
    /// </summary>
    public class WuBookHandler : IChannelHandler
    {
        public string Name { get { return "wubook"; } }

        /// <summary>Calls a token serves before it expires.</summary>
        public int TokenUses = 100;

        public string Handle(ChannelRequest request, ChannelState state)
        {
            XElement call = XElement.Parse(request.Body);
            string method = (string)call.Element("methodName");
            List<object> args = call.Element("params").Elements("param").Select(p => Decode(p.Element("value"))).ToList();
            List<XElement> tokens = state.List("token");
            if (method == "acquire_token")
            {
                if (!state.Allowed((string)args[0], (string)args[1]))
                    return Reply(-2, "Invalid login");
                XElement token = new XElement("token", new XAttribute("uses", 0), Guid.NewGuid().ToString("N"));
                tokens.Add(token);
                return Reply(0, token.Value);
            }
            XElement held = tokens.FirstOrDefault(t => t.Value == (string)args[0]);
            if (held == null)
                return Reply(-1, "Invalid token");
            if (method == "release_token")
            {
                tokens.Remove(held);
                return Reply(0, "");
            }
            if ((int)held.Attribute("uses") >= TokenUses)
                return Reply(-1, "Token expired");
            held.SetAttributeValue("uses", (int)held.Attribute("uses") + 1);
            switch (method)
            {
                case "is_token_valid":
                    break;
                case "fetch_rooms":
                    return Reply(0, Array(state.List("room")));
                case "get_plans":
                    return Reply(0, Array(state.List("plan")));
                case "update_rooms_values":
                    foreach (Dictionary<string, object> room in (List<object>)args[3])
                    {
                        DateTime day = Date(args[2]);
                        foreach (Dictionary<string, object> values in (List<object>)room["days"])
                        {
                            Set(state, room["id"], day, values);
                            day = day.AddDays(1);
                        }
                    }
                    break;
                case "update_sparse_rooms_values":
                    foreach (Dictionary<string, object> room in (List<object>)args[2])
                        foreach (Dictionary<string, object> values in (List<object>)room["days"])
                            Set(state, room["id"], Date(values["date"]), values);
                    break;
                case "fetch_rooms_values":
                    return Reply(0, new XElement("struct", ((List<object>)args[4]).Select(id => Member(id.ToString(), Array(
                        Nights(Date(args[2]), Date(args[3])).Select(d => Values(state, id.ToString(), d)))))));
                case "fetch_new_bookings":
                    List<XElement> bookings = state.List("booking").Where(b => !state.Confirmed.Contains(Code(b))).ToList();
                    if ((int)args[3] == 1)
                        state.Confirmed.UnionWith(bookings.Select(Code));
                    return Reply(0, Array(bookings));
                case "mark_bookings":
                    foreach (object id in (List<object>)args[2])
                    {
                        if (!state.List("booking").Any(b => Code(b) == id.ToString()))
                            return Reply(-3, "Unknown booking " + id);
                        state.Confirmed.Add(id.ToString());
                    }
                    break;
                default:
                    return Reply(-3, "Unknown method " + method);
            }
            return Reply(0, "");
        }

        static IEnumerable<DateTime> Nights(DateTime from, DateTime till)
        {
            for (DateTime d = from; d <= till; d = d.AddDays(1))
                yield return d;
        }

        /// <summary>A day's held values as {avail: int, price: double}, only those held.</summary>
        static XElement Values(ChannelState state, string room, DateTime date)
        {
            Day day;
            state.Days.TryGetValue(Tuple.Create(room, "", date), out day);
            return new XElement("struct",
                day == null || day.Allotment == null ? null : Member("avail", new XElement("int", day.Allotment)),
                day == null || day.Price == null ? null : Member("price", new XElement("double", day.Price.Value.ToString(CultureInfo.InvariantCulture))));
        }

        static void Set(ChannelState state, object room, DateTime day, Dictionary<string, object> values)
        {
            object price, avail;
            values.TryGetValue("price", out price);
            values.TryGetValue("avail", out avail);
            state.Set(room.ToString(), "", day, day, (decimal?)price, avail == null ? (int?)null : Convert.ToInt32(avail));
        }

        static string Code(XElement booking)
        {
            return booking.Elements("member").Where(m => (string)m.Element("name") == "reservation_code").Select(m => m.Element("value").Value).FirstOrDefault();
        }

        static DateTime Date(object text)
        {
            return DateTime.ParseExact((string)text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>An XML-RPC value: string, int, double (as decimal), array (List) or struct (Dictionary); an empty one is null.</summary>
        static object Decode(XElement value)
        {
            XElement typed = value.Elements().FirstOrDefault();
            if (typed == null)
                return value.Value;
            switch (typed.Name.LocalName)
            {
                case "int":
                case "i4":
                    return int.Parse(typed.Value.Trim());
                case "double":
                    return decimal.Parse(typed.Value.Trim(), CultureInfo.InvariantCulture);
                case "array":
                    return typed.Element("data").Elements("value").Select(Decode).ToList();
                case "struct":
                    return typed.Elements("member").ToDictionary(m => (string)m.Element("name"), m => Decode(m.Element("value")));
                default:
                    return typed.Value == "" ? null : typed.Value;
            }
        }

        static XElement Member(string name, XElement typed)
        {
            return new XElement("member", new XElement("name", name), new XElement("value", typed));
        }

        static XElement Array(IEnumerable<XElement> typed)
        {
            return new XElement("array", new XElement("data", typed.Select(t => new XElement("value", t))));
        }

        static string Reply(int status, object payload)
        {
            XElement typed = payload as XElement ?? new XElement("string", payload);
            return new XElement("methodResponse", new XElement("params", new XElement("param", new XElement("value",
                Array(new[] { new XElement("int", status), typed }))))).ToString();
        }
    }
}
