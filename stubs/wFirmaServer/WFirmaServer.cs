// Small working replacement of the online accounting API used by 064_wFirmaClient, on 127.0.0.1.
// It keeps the contractors, invoices, goods and series posted to it (in memory and in a JSON file)
// and answers from them; one account (login and password given at start) is let in, others are refused.
// It also answers GET utc/now with this machine's current UTC time (the client's time source).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace wFirmaServer
{
    /// <summary>
    /// The constructor loads the data file, or starts an empty store whose nextId feeds the ids of
    /// all four lists. Start begins an accept loop in which OnContext asks for the next request
    /// before handling the current one, so requests can overlap. Each request runs Answer under a
    /// lock on Data, and any exception becomes an ERROR status. Answer lets utc/now through
    /// unchecked and compares the Authorization header of every other request with the Basic value
    /// built from the login and password. It then dispatches on the path and, after a known action,
    /// rewrites the whole data file. OK replies key their items "0", "1" and so on.
    /// </summary>
    public class WFirmaServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string authorization;
        private readonly string dataFile;
        public JObject Data { get; private set; }

        public WFirmaServer(string prefix, string login, string password, string dataFile)
        {
            listener.Prefixes.Add(prefix);
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            this.dataFile = dataFile;
            Data = dataFile != null && File.Exists(dataFile) ? JObject.Parse(File.ReadAllText(dataFile))
                : new JObject { ["nextId"] = 1, ["contractors"] = new JArray(), ["invoices"] = new JArray(), ["goods"] = new JArray(), ["series"] = new JArray() };
        }

        public static void Main(string[] args)
        {
            var server = new WFirmaServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8099/",
                args.Length > 1 ? args[1] : "your-login@example.example", args.Length > 2 ? args[2] : "your-password",
                args.Length > 3 ? args[3] : "wfirma-data.json");
            server.Start();
            Console.WriteLine("wFirmaServer listening on " + (args.Length > 0 ? args[0] : "http://127.0.0.1:8099/"));
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(ar); listener.BeginGetContext(OnContext, null); }
            catch (Exception) { return; }
            string answer;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                lock (Data)
                    answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.Headers["Authorization"], body);
            }
            catch (Exception ex)
            {
                answer = Status("ERROR", ex.Message).ToString(Formatting.None);
            }
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public string Answer(string action, string auth, string body)
        {
            if (action == "utc/now")
                return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            if (auth != authorization)
                return Status("AUTH", "Wrong login or password.").ToString(Formatting.None);
            var request = JObject.Parse(body);
            JObject reply;
            switch (action)
            {
                case "contractors/add": reply = Add(request, "contractors", "contractor", "name"); break;
                case "goods/add": reply = Add(request, "goods", "good", "name"); break;
                case "series/add": reply = Add(request, "series", "serie", "name"); break;
                case "invoices/add": reply = AddInvoices(request); break;
                case "goods/delete": reply = DeleteGoods(request); break;
                case "series/find": reply = FindSeries(request); break;
                default: return Status("ERROR", "Unknown action " + action).ToString(Formatting.None);
            }
            if (dataFile != null)
                File.WriteAllText(dataFile, Data.ToString());
            return reply.ToString(Formatting.None);
        }

        // Adds each {"<item>": {...}} of request[list] with a new id; every one needs the required field.
        private JObject Add(JObject request, string list, string item, string required)
        {
            var added = new JObject();
            foreach (var entry in (JArray)request[list])
            {
                var record = (JObject)entry[item];
                if (string.IsNullOrEmpty((string)record[required]))
                    return Status("ERROR", "Field " + required + " of " + item + " is required.");
                record["id"] = NewId();
                ((JArray)Data[list]).Add(record);
                added[added.Count.ToString()] = new JObject { [item] = record };
            }
            return Ok(list, added);
        }

        private JObject AddInvoices(JObject request)
        {
            var added = new JObject();
            foreach (var entry in (JArray)request["invoices"])
            {
                var invoice = (JObject)entry["invoice"];
                if (invoice["contractor"] == null || !invoice["invoicecontents"].Any())
                    return Status("ERROR", "An invoice needs a contractor and at least one line.");
                int serie = (int?)invoice["series"]?["id"] ?? 0;
                invoice["id"] = NewId();
                invoice["number"] = Data["invoices"].Count(i => ((int?)i["series"]?["id"] ?? 0) == serie) + 1;
                decimal netto = 0, brutto = 0;
                foreach (var content in invoice["invoicecontents"].Select(c => c["invoicecontent"]))
                {
                    decimal line = decimal.Parse((string)content["count"], System.Globalization.CultureInfo.InvariantCulture)
                        * decimal.Parse((string)content["price"], System.Globalization.CultureInfo.InvariantCulture);
                    netto += line;
                    decimal vat;
                    brutto += decimal.TryParse((string)content["vat"], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out vat) ? line * (100 + vat) / 100 : line;
                }
                invoice["netto"] = netto;
                invoice["brutto"] = Math.Round(brutto, 2);
                ((JArray)Data["invoices"]).Add(invoice);
                added[added.Count.ToString()] = new JObject { ["invoice"] = invoice };
            }
            return Ok("invoices", added);
        }

        // Goods are told by name: the request carries no ids.
        private JObject DeleteGoods(JObject request)
        {
            var goods = (JArray)Data["goods"];
            foreach (var entry in (JArray)request["goods"])
            {
                var name = (string)entry["good"]["name"];
                var found = goods.FirstOrDefault(g => (string)g["name"] == name);
                if (found == null)
                    return Status("NOT FOUND", "No good named " + name + ".");
                found.Remove();
            }
            return Ok("goods", new JObject());
        }

        private JObject FindSeries(JObject request)
        {
            var parameters = request["series"]?["parameters"];
            int limit = (int?)parameters?["limit"] ?? 20, page = (int?)parameters?["page"] ?? 1;
            var found = new JObject();
            foreach (var serie in Data["series"].Skip((page - 1) * limit).Take(limit))
                found[found.Count.ToString()] = new JObject { ["serie"] = serie };
            found["parameters"] = new JObject { ["limit"] = limit.ToString(), ["page"] = page.ToString(), ["total"] = Data["series"].Count().ToString() };
            return Ok("series", found);
        }

        private int NewId()
        {
            int id = (int)Data["nextId"];
            Data["nextId"] = id + 1;
            return id;
        }

        private static JObject Ok(string list, JObject items)
        {
            return new JObject { [list] = items, ["status"] = new JObject { ["code"] = "OK" } };
        }

        // The message comes before the code, as the client reads it.
        private static JObject Status(string code, string message)
        {
            var status = new JObject();
            if (message != null)
                status["message"] = message;
            status["code"] = code;
            return new JObject { ["status"] = status };
        }
    }
}
