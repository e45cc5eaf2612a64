/*
 * Nests one contractor under a "contractor" key for AddCustomerRequest.
 */
namespace wFirmaClient.Dto
{
    public class ContractorWrapper
    {
        public Contractor contractor { get; set; }
    }
}
