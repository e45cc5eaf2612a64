/*
 * Declares an empty invoices reply type with nothing to bind.
 */
namespace wFirmaClient.Responses
{
    public class Invoices
    {
    }
}
