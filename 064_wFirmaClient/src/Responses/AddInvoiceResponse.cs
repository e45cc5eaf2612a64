/*
 * Binds an invoice-add reply: the raw invoices array and its status.
 */
using Newtonsoft.Json.Linq;

namespace wFirmaClient.Responses
{
    public class AddInvoiceResponse
    {
        public JArray invoices { get; set; }

        public Status status { get; set; }
    }
}
