// Small working replacement for the booking channels' web services (not reachable here), on 127.0.0.1.
// One listener; the first path segment names the channel and its IChannelHandler answers in that
// channel's own message format from what was posted to it. Besides the channels' own calls, every
// channel takes:
//   POST /<channel>/_account?user=U&password=P   an account the channel accepts (user = login or hotel id)
//   POST /<channel>/_put/<kind>                  stores the posted XML element (kind "booking": a booking)
//   GET  /<channel>/_state                       everything held, as XML
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ChannelService
{
    /// <summary>A channel's service: answers the body posted to /&lt;Name&gt;/&lt;Path&gt;.</summary>
    public interface IChannelHandler
    {
        string Name { get; }
        string Handle(ChannelRequest request, ChannelState state);
    }

    public class ChannelRequest
    {
        /// <summary>Path after the channel's name, e.g. "orders".</summary>
        public string Path;
        public string Body;
        public string ContentType;
        public System.Collections.Specialized.NameValueCollection Headers;
        public System.Collections.Specialized.NameValueCollection Query;

        /// <summary>Fields of a form-encoded body.</summary>
        public Dictionary<string, string> Form()
        {
            return Body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
        }
    }

    /// <summary>A held price and allotment of one room type, rate plan and night.</summary>
    public class Day
    {
        public decimal? Price;
        public int? Allotment;
    }

    /// <summary>What one channel holds.</summary>
    public class ChannelState
    {
        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();
        /// <summary>Key: room type, rate plan ("" when the channel has none), night.</summary>
        public readonly SortedDictionary<Tuple<string, string, DateTime>, Day> Days = new SortedDictionary<Tuple<string, string, DateTime>, Day>();
        /// <summary>Elements put in or posted, by kind: "booking", "roomtype", "rateplan", "property", ...</summary>
        public readonly Dictionary<string, List<XElement>> Items = new Dictionary<string, List<XElement>>();
        /// <summary>Confirmed booking references.</summary>
        public readonly HashSet<string> Confirmed = new HashSet<string>();

        public bool Allowed(string user, string password)
        {
            string p;
            return user != null && Accounts.TryGetValue(user, out p) && p == password;
        }

        public List<XElement> List(string kind)
        {
            List<XElement> list;
            if (!Items.TryGetValue(kind, out list))
                Items[kind] = list = new List<XElement>();
            return list;
        }

        /// <summary>Sets price and/or allotment on every night from dtFrom to dtTill, both included.</summary>
        public void Set(string roomType, string ratePlan, DateTime dtFrom, DateTime dtTill, decimal? price, int? allotment)
        {
            for (DateTime d = dtFrom.Date; d <= dtTill.Date; d = d.AddDays(1))
            {
                var key = Tuple.Create(roomType ?? "", ratePlan ?? "", d);
                Day day;
                if (!Days.TryGetValue(key, out day))
                    Days[key] = day = new Day();
                if (price != null) day.Price = price;
                if (allotment != null) day.Allotment = allotment;
            }
        }

        public XElement ToXml(string channel)
        {
            return new XElement("state", new XAttribute("channel", channel),
                Days.Select(d => new XElement("day", new XAttribute("room", d.Key.Item1), new XAttribute("rate", d.Key.Item2),
                    new XAttribute("date", d.Key.Item3.ToString("yyyy-MM-dd")),
                    d.Value.Price == null ? null : new XAttribute("price", d.Value.Price.Value.ToString(CultureInfo.InvariantCulture)),
                    d.Value.Allotment == null ? null : new XAttribute("allotment", d.Value.Allotment))),
                Items.Select(i => new XElement("items", new XAttribute("kind", i.Key), i.Value)),
                Confirmed.Select(c => new XElement("confirmed", new XAttribute("id", c))));
        }
    }

    /// <summary>Listens on http://127.0.0.1:port/ and hands each request to its channel's handler, one at a time.</summary>
    public class ChannelServer
    {
        public readonly Dictionary<string, IChannelHandler> Handlers = new Dictionary<string, IChannelHandler>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, ChannelState> States = new Dictionary<string, ChannelState>(StringComparer.OrdinalIgnoreCase);
        readonly HttpListener listener = new HttpListener();
        public TextWriter Log = TextWriter.Null;

        public ChannelServer(int port, params IChannelHandler[] handlers)
        {
            foreach (IChannelHandler h in handlers)
            {
                Handlers[h.Name] = h;
                States[h.Name] = new ChannelState();
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    Reply(context);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(ex.Message);
                }
            }
        }

        void Reply(HttpListenerContext context)
        {
            int status = 200;
            string reply;
            try
            {
                lock (States)
                    reply = Answer(context.Request, ref status);
            }
            catch (Exception ex)
            {
                status = 500;
                reply = ex.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        string Answer(HttpListenerRequest http, ref int status)
        {
            string[] path = http.Url.AbsolutePath.Trim('/').Split(new[] { '/' }, 2);
            IChannelHandler handler;
            if (!Handlers.TryGetValue(path[0], out handler))
            {
                status = 404;
                return "No channel " + path[0];
            }
            ChannelState state = States[handler.Name];
            ChannelRequest request = new ChannelRequest { Path = path.Length > 1 ? path[1] : "", Headers = http.Headers, Query = http.QueryString, ContentType = http.ContentType };
            using (StreamReader r = new StreamReader(http.InputStream, Encoding.UTF8))
                request.Body = r.ReadToEnd();
            Log.WriteLine("{0} {1} {2}", http.HttpMethod, http.Url.AbsolutePath, request.Body.Length > 300 ? request.Body.Substring(0, 300) + "..." : request.Body);

            if (request.Path == "_account")
            {
                state.Accounts[request.Query["user"]] = request.Query["password"];
                return "<ok/>";
            }
            if (request.Path.StartsWith("_put/"))
            {
                state.List(request.Path.Substring(5)).Add(XElement.Parse(request.Body));
                return "<ok/>";
            }
            if (request.Path == "_state")
                return state.ToXml(handler.Name).ToString();
            return handler.Handle(request, state);
        }
    }
}
