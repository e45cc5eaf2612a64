/*
 * Wraps one line item under an "invoicecontent" key.
 */
namespace wFirmaClient.Dto
{
    public class Invoicecontents
    {
        public Invoicecontent invoicecontent { get; set; }
    }
}
