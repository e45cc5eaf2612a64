/*
 * Runs a sample session. It creates the API client, prints whether the trial cutoff has passed,
 * and builds a contractor without a tax id plus an invoice with two line items. It then posts the
 * invoice and lists the account's series before waiting for a key. AddInvoice throws when the
 * server rejects the invoice, so GetSeries runs only after a successful add.
 */
using System;
using Newtonsoft.Json;
using wFirmaClient.Api;
using wFirmaClient.Dto;
using wFirmaClient.Requests;
using Contractor = wFirmaClient.Dto.Contractor;
using AddCustomerRequest = wFirmaClient.Requests.AddCustomerRequest;
using AddGoodsRequest = wFirmaClient.Requests.AddGoodsRequest;

namespace wFirmaClient
{
    class Program
    {
        public static void Main(string[] args)
        {
            var w = new wFirmaApi("your-login@example.example", "your-password");

            // Makes a network request to the time URL before any API call.
            Console.WriteLine(w.IsTrialExpired);
          
            /*Creating contractor*/
            var contractor = new Contractor
            {
                city = "London",
                country = "GB",
                name = "Sample Customer",
                description = "da",
                email = "customer@mail.example",
                phone = "555000111",
                street = "Sample street",
                zip = "30-072"
            };
            // Type "none" together with an empty nip sends a contractor without a tax identifier.
            contractor.SetTaxIdType(Contractor.TaxIdType.none);
            contractor.SetTaxId("");

            /*Creating invoice contents*/
            var content = new Invoicecontent
            {
                count = "5",
                name = "Keyboard gm342",
                price = "17",
                unit = "szt",
                vat = "23"
            };
            var content1 = new Invoicecontent
            {
                count = "6",
                name = "Mouse gm432",
                price = "14",
                unit = "szt",
                vat = "23"
            };

            /*Creating invoice*/
            var invoice = new Invoice
            {
                alreadypaid_initial = "0",
                date = "2016-01-13",
                description = "some description",             
                disposaldate = "2016-01-13",
                id_external = "1",                           
                month = "12",
                number = "27",
                paymentdate = "2016-01-13",
                year = "2014",
            };
            // These setters are independent of one another and may run in any order. Only the
            // AddContent calls decide the order of the lines.
            invoice.SetType(Invoice.InvoiceType.normal);
            invoice.SetPaymentState(Invoice.PaymentState.unpaid);
            invoice.SetPaymentMethod(Invoice.PaymentMethod.cash);
            // Wraps the series id. GetSeries lists the ids available for this login.
            invoice.SetSerie(2604471);
            invoice.SetContractor(contractor);
            invoice.AddContent(content);
            invoice.AddContent(content1);
            // The request keeps a list, so several invoices could be added before the single post.
            var addInvoiceRequest = new Requests.AddInvoiceRequest();
            addInvoiceRequest.AddInvoice(invoice);
            // Returns true or throws with the server's error message. The number set above is
            // stripped before sending.
            w.AddInvoice(addInvoiceRequest);

            var serie = w.GetSeries();

            // Keeps the console open until a key is pressed.
            Console.ReadKey();
        }
    }
}
