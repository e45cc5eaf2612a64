/*
 * Keeps the contractors reply as a raw object. Contractor parses it on every access, takes the "0"
 * entry's first inner value and deserialises it into Responses.Contractor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace wFirmaClient.Responses
{
    public class AddedCustomerResponse
    {
        public object contractors { get; set; }

        public Status status { get; set; }

        public Contractor Contractor
        {
            get
            {
               return ParseContractors(contractors);
            }
        }


        private Contractor ParseContractors(object contractors)
        {
            var str = contractors.ToString();
            // Goes from the "0" entry to its first property, the wrapped contractor, and then to
            // that property's object value.
            str = JObject.Parse(str)["0"].First.First.ToString();
            var deserialialized = JsonConvert.DeserializeObject<Contractor>(str);
            return deserialialized;
        }
    }
}
