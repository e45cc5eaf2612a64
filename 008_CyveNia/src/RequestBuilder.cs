/*
 * Builds SOAP envelope text with a WS-Security username token in the header and an OTA hotel
 * message in the body. The constructor stores the credentials, Content holds the body, and
 * ToString assembles header, body and envelope anew on each call. The two Build methods only
 * return OTA fragments without storing them, so a caller passes their result to SetContent before
 * calling ToString.
 */
using System;
using System.Globalization;

namespace CyveNia
{
    class RequestBuilder
    {
        private string user { get; set; }
        private string password { get; set; }
        /// <summary>
        /// Recomputed from the stored user and password on every read.
        /// </summary>
        private string Header
        {
            get
            {
                return string.Format(
@"<soapenv:Header><wsse:Security xmlns:wsse=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd""><wsse:UsernameToken><wsse:Username>{0}</wsse:Username><wsse:Password>{1}</wsse:Password></wsse:UsernameToken></wsse:Security></soapenv:Header>",
                    user, password);
            }
        }
        public string Content { get; set; }
        /// <summary>
        /// A null Content is formatted as empty text, giving an empty Body element.
        /// </summary>
        private string Body => string.Format("<soapenv:Body>{0}</soapenv:Body>", Content);
        private string Request => string.Format(request, Header, Body);
        /// <summary>
        /// The template has no literal braces, so string.Format only fills the two slots: header
        /// then body.
        /// </summary>
        string request = @"<?xml version=""1.0"" encoding=""utf-8""?><soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/"">{0}{1}</soapenv:Envelope>";

        public RequestBuilder(string user, string password)
        {
            this.user = user;
            this.password = password;
        }
        public void SetContent(string content)
        {
            Content = content;
        }

        public override string ToString()
        {
            return Request;
        }
        /// <summary>
        /// Only the date part of each DateTime is written; the time of day is dropped. Example:
        /// available 4 gives Count="4".
        /// </summary>
        public string BuildSetAllotment(string roomType, DateTime dtFrom, DateTime dtTill, int available)
        {
            var buildSetAllotment = 
@"<OTA_HotelInvCountNotifRQ><Inventories><Inventory><StatusApplicationControl Start=""{0}"" End=""{1}"" InvTypeCode=""{2}"" /><InvCounts><InvCount ActionType=""Allocation"" Count=""{3}"" /></InvCounts></Inventory></Inventories></OTA_HotelInvCountNotifRQ>";

            // Dates use the year-month-day pattern, so the Start and End text does not
            // depend on the machine's regional settings.
            return string.Format(CultureInfo.InvariantCulture, buildSetAllotment, dtFrom.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), dtTill.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), roomType, available);
        }
        /// <summary>
        /// Decimal formatting keeps the value's scale, so 12.50m is written as
        /// AmountAfterTax="12.50" and 12.5m as "12.5".
        /// </summary>
        internal string BuildSetPrice(string roomType, string rateID, DateTime dtFrom, DateTime dtTill, decimal price)
        {
            var buildSetRate =
@"<OTA_HotelRateAmountNotifRQ><RateAmountMessages><RateAmountMessage><StatusApplicationControl InvTypeCode=""{0}"" RatePlanID=""{1}"" /><Rates><Rate Start=""{2}"" End=""{3}""><BaseByGuestAmts><BaseByGuestAmt AmountAfterTax=""{4}""  /></BaseByGuestAmts></Rate></Rates></RateAmountMessage></RateAmountMessages></OTA_HotelRateAmountNotifRQ>";

            // The price is formatted with the invariant culture, so its decimal separator is
            // the same on every machine.
            return string.Format(CultureInfo.InvariantCulture, buildSetRate, roomType, rateID, dtFrom.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), dtTill.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), price);
        }
    }
}
