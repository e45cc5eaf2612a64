/*
 * Wraps one invoice under an "invoice" key in AddInvoiceRequest.
 */
namespace wFirmaClient.Dto
{
    public class Invoices
    {
        public Invoice invoice { get; set; }
    }
}
