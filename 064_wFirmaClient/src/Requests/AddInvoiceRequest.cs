/*
 * Collects invoices into a list, each wrapped under an "invoice" key. The constructor creates the
 * list, so AddInvoice can append at once.
 */
using System.Collections.Generic;
using wFirmaClient.Dto;

namespace wFirmaClient.Requests
{
    public class AddInvoiceRequest : Request
    {
        public List<Dto.Invoices> invoices { get; set; }

        public AddInvoiceRequest()
        {
            invoices = new List<Dto.Invoices>();
        }

        public void AddInvoice(Dto.Invoice invoice)
        {
            invoices.Add(new Dto.Invoices{ invoice = invoice});
        }
    }
}
