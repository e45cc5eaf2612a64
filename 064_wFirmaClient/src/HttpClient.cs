/*
 * Sends POST requests with Basic authentication and keeps the last body and last error message in
 * fields that GetResponse and GetErrorMessage read back. Those getters must follow the Post they
 * refer to, before the next one overwrites the fields. Generic Post deserialises the body; bool
 * Post checks status.code for "OK" and otherwise pulls the message out with a regex. Requests and
 * responses are appended to wFirmaApi.log only when that file already exists. GetServerTime reads
 * the time from a configurable URL and falls back to local time.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using wFirmaClient.Responses;

namespace wFirmaClient
{
    internal class HttpClient
    {
        private string login { get; set; }

        private string password { get; set; }

        private string message { get; set; }

        private string response { get; set; }

        /// <summary>
        /// Checked on every access, so creating or deleting the file turns logging on or off while
        /// the program runs.
        /// </summary>
        private bool LogsEnabled { get{ return File.Exists("wFirmaApi.log"); } }


        internal HttpClient(string login, string password)
        {
            this.login = login;
            this.password = password;
        }

        internal T Post<T>(string url, string payload)
        {
            var responce = ExecutePost(url, payload);
            return JsonConvert.DeserializeObject<T>(responce);
        }

        internal bool Post(string url, string payload)
        {
            var responce = ExecutePost(url, payload);
            var json = JObject.Parse(responce);

            // A body without status.code makes this line throw instead of returning false.
            var statuscode = json["status"]["code"].Value<string>();

            if (statuscode.Equals("OK"))
            {
                return true;    
            }

            Console.WriteLine(responce);
            // Captures the text of the "message" value. If nothing matches, the group is empty and
            // the stored message becomes an empty string. Unescape then turns JSON escape
            // sequences into characters.
            message = Regex.Match(responce, @"\""message\"":\""(.*)\"",").Groups[1].Value;
            message = Regex.Unescape(message);

            return false;
        }

        internal string GetErrorMessage()
        {
            return message;
        }

        internal string GetResponse()
        {
            return response;
        }

        internal DateTime GetServerTime()
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Headers.Add("User-Agent", "Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/47.0.2526.106 Safari/537.36");
                    var date = wc.DownloadString(ConfigurationManager.AppSettings["TimeUrl"] ?? "http://www.timeapi.org/utc/now");
                    // The response body must be a date string that DateTime.Parse accepts. A parse
                    // error lands in the catch below, just like a network error.
                    return DateTime.Parse(date);
                }
            }
            catch (Exception)
            {
                // Any failure yields local time, so IsTrialExpired then depends on the machine
                // clock.
                return DateTime.Now;
            }
        }

        private string ExecutePost(string url, string payload)
        {
             if (LogsEnabled)
             {
                 File.AppendAllText("wFirmaApi.log", String.Format("{0}  request: {1}{2}", DateTime.Now, payload, Environment.NewLine));
             }

             byte[] byteArray = Encoding.UTF8.GetBytes(payload);
             HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
             request.Method = "POST";
             // Declared as plain text even though the payload is JSON; the action URLs state
             // inputFormat=json instead.
             request.ContentType = "text/plain";
             request.UserAgent = "Mozilla/5.0 (Windows NT 5.1; rv:28.0) Gecko/20100101 Firefox/28.0";
             // Uses the UTF-8 byte count, not the character count; for example, "ó" counts as 2.
             request.ContentLength = byteArray.Length;

             // Builds the Basic header by hand: "login:password" is UTF-8 encoded, then Base64
             // encoded, then prefixed with "Basic ".
             var Credentials = String.Format("{0}:{1}", login, password);
             byte[] Bytes = Encoding.UTF8.GetBytes(Credentials);
             Credentials = Convert.ToBase64String(Bytes);
             Credentials = "Basic " + Credentials;
             request.Headers.Add("AUTHORIZATION", Credentials);

             using (Stream dataStream = request.GetRequestStream())
             {
                 dataStream.Write(byteArray, 0, byteArray.Length);
             }
             // Cleared before reading, so if GetResponse throws, GetResponse later returns an
             // empty string rather than the previous body.
             response = String.Empty;

             // HttpWebRequest throws WebException for HTTP error statuses, so those never reach
             // the status check in Post.
             var webResponse = (HttpWebResponse)request.GetResponse();
             using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
             {
                 response = reader.ReadToEnd();
                 reader.Close();
             }

             if (LogsEnabled)
             {
                 File.AppendAllText("wFirmaApi.log", String.Format("{0}   response: {1}{2}", DateTime.Now, response, Environment.NewLine));
             }

             return response;
        }
    }
}
