// Replacement for the hotel program's HTTP helper (KajWare.IxvaTo.CHttpWeb), which is not available here.
// The posts go out for real over HttpWebRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace KajWare.IxvaTo
{
    /// <summary>A form field of CHttpWeb.Post.</summary>
    public class PostParam
    {
        public string Name;
        public string Value;

        public PostParam(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Posts to the channels' services and returns the reply text. A failed request returns the
    /// reply body the server sent with its error status, or "" when there was none; the reason is
    /// kept in PostXmlError.
    /// </summary>
    public class CHttpWeb
    {
        /// <summary>Read/write timeout of a request, in minutes.</summary>
        public static int ReadWriteTimeout { get; set; } = 1;

        /// <summary>Reason of the last failed request.</summary>
        public static string PostXmlError { get; private set; } = "";

        public static string PostXml(string url, string xml)
        {
            return PostXml(url, xml, null, "text/xml");
        }

        public static string PostXml(string url, string xml, ICredentials credentials, string contentType)
        {
            return Send(url, Encoding.UTF8.GetBytes(xml), credentials, contentType, "POST", null);
        }

        /// <summary>Posts the XML with auth as the Authorization header.</summary>
        public static string PostXmlAuthorization(string url, string xml, string auth, string contentType)
        {
            return Send(url, Encoding.UTF8.GetBytes(xml), null, contentType == "" ? "text/xml" : contentType, "POST", auth);
        }

        public static string Post(string url, List<PostParam> param)
        {
            return Post(url, param, null, "POST");
        }

        /// <summary>Sends the fields form-encoded.</summary>
        public static string Post(string url, List<PostParam> param, ICredentials credentials, string method)
        {
            StringBuilder body = new StringBuilder();
            foreach (PostParam p in param)
                body.Append(body.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(p.Name)).Append('=').Append(Uri.EscapeDataString(p.Value ?? ""));
            return Send(url, Encoding.UTF8.GetBytes(body.ToString()), credentials, "application/x-www-form-urlencoded", method, null);
        }

        static string Send(string url, byte[] body, ICredentials credentials, string contentType, string method, string auth)
        {
            PostXmlError = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.ContentType = contentType + "; charset=utf-8";
                request.ReadWriteTimeout = ReadWriteTimeout * 60000;
                if (credentials != null)
                    request.Credentials = credentials;
                if (auth != null)
                    request.Headers[HttpRequestHeader.Authorization] = auth;
                request.ContentLength = body.Length;
                using (Stream s = request.GetRequestStream())
                    s.Write(body, 0, body.Length);
                using (WebResponse response = request.GetResponse())
                    return Read(response);
            }
            catch (WebException ex)
            {
                PostXmlError = ex.Message;
                return ex.Response == null ? "" : Read(ex.Response);
            }
            catch (Exception ex)
            {
                PostXmlError = ex.Message;
                return "";
            }
        }

        static string Read(WebResponse response)
        {
            using (StreamReader r = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return r.ReadToEnd();
        }
    }
}
