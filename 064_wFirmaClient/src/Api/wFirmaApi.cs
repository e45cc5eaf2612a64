/*
 * Wraps wFirma endpoints. Each method builds an action path, appends it to Host, turns a request
 * into JSON and posts it through one HttpClient created with the login and password. The
 * bool-returning methods throw an Exception carrying the client's last error message when the
 * reply status is not OK, so true is the only value they return. GetSeries reads the raw body
 * through GetResponse, which returns whatever the most recent Post stored, so it must run right
 * after that Post.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Newtonsoft.Json.Linq;
using wFirmaClient.Dto;
using wFirmaClient.Requests;
using wFirmaClient.Responses;

namespace wFirmaClient.Api
{
    public class wFirmaApi
    {
        private readonly string login;
        private readonly string password;
        private readonly HttpClient client;

        public string Host
        {
            // Falls back to the default host when the app setting is absent. The value ends in a
            // slash because the action paths have none.
            get { return ConfigurationManager.AppSettings["wFirmaHost"] ?? "https://api2.wfirma.pl/"; }
        }

        public bool IsTrialExpired
        {
            // Each read makes a network request. If that request fails, the comparison uses local
            // machine time instead.
            get { return client.GetServerTime() >= new DateTime(2016, 2, 20); }
        }


        public wFirmaApi(string login, string password)
        {
            this.login = login;
            this.password = password;
            client = new HttpClient(this.login, this.password);
        }

        public AddedCustomerResponse AddCutomer(AddCustomerRequest parameters)
        {
            var action = "contractors/add?inputFormat=json";
            var payload = parameters.ToJson();
            // The whole body is deserialised without a status check, so a rejected request still
            // returns an object whose status.code tells the outcome.
            var responce = client.Post<AddedCustomerResponse>(Host + action, payload);
            return responce;
        }

        public bool AddInvoice(AddInvoiceRequest parameters)
        {
            var action = "invoices/add?inputFormat=json";
            // RemoveNumber strips the serialised invoice number field before posting.
            var payload = parameters.ToJson().RemoveNumber();
            var result = client.Post(Host + action, payload);

            if (!result)
            {
                throw new Exception(client.GetErrorMessage());
            }

            return result;
        }

        public List<ExtendedSerie> GetSeries()
        {
            var action = "series/find?inputFormat=json";
            // Asks for the first page of at most 100 series; series beyond that are not returned.
            var result = client.Post(Host + action, "{\"series\": {\"parameters\": {\"page\":\"1\", \"limit\": \"100\"}}}");

            if (!result)
            {
                throw new Exception(client.GetErrorMessage());
            }

            var responce = client.GetResponse();

            var series = new List<ExtendedSerie>();

            var json = JObject.Parse(responce);

            // Children are properties such as "0", "1" and a trailing "parameters". For a series
            // entry, child.First.First.First goes from the property to its value object, then to
            // that object's inner property, then to that property's value, the series object
            // itself.
            foreach (var child in json["series"].Children())
            {
                var node = child.First.First.First;

                // For the "parameters" entry the same descent lands on the value of its first key.
                // This stop therefore relies on "limit" being the first key in parameters.
                if (node.Path.Equals("series.parameters.limit"))
                {
                    // Stop we dont' care about parameteres, which are at the end.
                    break;
                }
                var serie = new Serie { id = node["id"].ToObject<int>(), name = node["name"].ToString(), template = node["template"].ToString() };
                series.Add(new ExtendedSerie(serie));
            }

            // Reverses the order the reply listed the series in, so the last one listed comes
            // first.
            series.Reverse();

            return series;
        }

        public bool AddGoods(AddGoodsRequest parameters)
        {
            var action = "goods/add?inputFormat=json";
            var payload = parameters.ToJson();
            var result = client.Post(Host + action, payload);

            if (!result)
            {
                throw new Exception(client.GetErrorMessage());
            }

            return result;
        }

        public bool DeleteGoods(AddGoodsRequest parameters)
        {
            // Reuses the AddGoodsRequest shape as the payload for deletion.
            var action = "goods/delete?inputFormat=json";
            var payload = parameters.ToJson();
            var result = client.Post(Host + action, payload);

            if (!result)
            {
                throw new Exception(client.GetErrorMessage());
            }
            return result;
        }
    }
}
