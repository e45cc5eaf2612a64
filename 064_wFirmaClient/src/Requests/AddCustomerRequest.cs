/*
 * Builds the contractor-add payload: a contractors list holding exactly one wrapped contractor,
 * serialised by Request.ToJson.
 */
using System.Collections.Generic;
using wFirmaClient.Dto;

namespace wFirmaClient.Requests
{
    public class AddCustomerRequest : Request
    {
        public List<ContractorWrapper> contractors { get; set; }

        public AddCustomerRequest(Contractor contractor)
        {
            contractors = new List<ContractorWrapper>
            {
                new ContractorWrapper{contractor = contractor}
            };
        }
    }
}
