/*
 * Runs the wFirma client against a local WFirmaServer on port 18099 that accepts one login and
 * keeps added records in its Data. xUnit builds a new instance for each test, so each test starts
 * its own server in the constructor and stops it in Dispose. The tests add a contractor, an
 * invoice and goods through wFirmaApi, read a canned series list, try a wrong password and check
 * the JSON an invoice request produces.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using wFirmaClient.Api;
using wFirmaClient.Dto;
using wFirmaClient.Requests;
using Xunit;

namespace Tools.Tests
{
    public class WFirmaTests : IDisposable
    {
        private readonly wFirmaServer.WFirmaServer server = new wFirmaServer.WFirmaServer("http://127.0.0.1:18099/", "desk@hotel.example", "pass", null);

        public WFirmaTests()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }

        private static Invoice NewInvoice()
        {
            // Two lines at 8 %: 2 × 100 + 2 × 20 = 240 net, the figure the server stores for the
            // invoice.
            var invoice = new Invoice { date = "2026-01-13", number = "27", paymentdate = "2026-01-20" };
            invoice.SetType(Invoice.InvoiceType.normal);
            invoice.SetPaymentState(Invoice.PaymentState.unpaid);
            invoice.SetPaymentMethod(Invoice.PaymentMethod.transfer);
            invoice.SetSerie(1);
            invoice.SetContractor(new Contractor { name = "Guest Ltd", city = "Krakow" });
            invoice.AddContent(new Invoicecontent { name = "Room", unit = "night", count = "2", price = "100", vat = "8" });
            invoice.AddContent(new Invoicecontent { name = "Breakfast", unit = "pcs", count = "2", price = "20", vat = "8" });
            return invoice;
        }

        [Fact]
        public void Api_AddsContractorInvoiceAndGoods_AndListsSeries()
        {
            var api = new wFirmaApi("desk@hotel.example", "pass");
            Assert.True(api.IsTrialExpired);
            // Registers a canned JSON answer for the series/add path under the Basic header built
            // from the login and password.
            server.Answer("series/add", "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("desk@hotel.example:pass")),
                "{\"series\":[{\"serie\":{\"name\":\"Invoices\",\"template\":\"FV [N]/[Y]\"}}]}");

            var added = api.AddCutomer(new AddCustomerRequest(new Contractor { name = "Guest Ltd", city = "Krakow" }));
            Assert.Equal("Guest Ltd", added.Contractor.name);
            // The id is assigned by the server, since the request's contractor has none.
            Assert.False(string.IsNullOrEmpty(added.Contractor.id));

            var request = new AddInvoiceRequest();
            request.AddInvoice(NewInvoice());
            Assert.True(api.AddInvoice(request));
            // Single requires that the server holds exactly this one invoice, with both content
            // lines.
            var invoice = server.Data["invoices"].Single();
            Assert.Equal(2, invoice["invoicecontents"].Count());
            Assert.Equal(240m, (decimal)invoice["netto"]);

            var goods = new AddGoodsRequest();
            goods.goods.Add(new GoodWraper { good = new Good { name = "Minibar", unit = "pcs", netto = "10", vat = "23" } });
            Assert.True(api.AddGoods(goods));
            Assert.Equal("Minibar", (string)server.Data["goods"].Single()["name"]);
            // Deleting with the same request removes the good the server stored.
            Assert.True(api.DeleteGoods(goods));
            Assert.Empty(server.Data["goods"]);

            var series = api.GetSeries();
            // FullName joins the series name and its template in parentheses.
            Assert.Equal("Invoices (FV [N]/[Y])", series.Single().FullName);
        }

        [Fact]
        public void Api_WrongLogin_IsRefusedWithTheServersMessage()
        {
            var api = new wFirmaApi("desk@hotel.example", "wrong");
            // The server refuses the password; GetSeries throws a plain Exception that carries the
            // server's message text.
            var error = Assert.Throws<Exception>(() => api.GetSeries());
            Assert.Equal("Wrong login or password.", error.Message);
        }

        [Fact]
        public void AddInvoiceRequest_Json_NestsInvoiceLinesAndSeries()
        {
            var request = new AddInvoiceRequest();
            request.AddInvoice(NewInvoice());
            var json = JObject.Parse(request.ToJson());
            var invoice = json["invoices"][0]["invoice"];
            Assert.Equal("transfer", (string)invoice["paymentmethod"]);
            Assert.Equal("unpaid", (string)invoice["paymentstate"]);
            // price_type comes out as netto although NewInvoice never sets it.
            Assert.Equal("netto", (string)invoice["price_type"]);
            // SetSerie(1) ends up as series.id, and each content line is wrapped in its own
            // invoicecontent object.
            Assert.Equal(1, (int)invoice["series"]["id"]);
            Assert.Equal("Guest Ltd", (string)invoice["contractor"]["name"]);
            Assert.Equal("Breakfast", (string)invoice["invoicecontents"][1]["invoicecontent"]["name"]);
        }
    }
}
