/*
 * Json.NET targets for a contractor as the API returns it. Nearly every field is a string,
 * including numeric ones such as id and discount_percent. Linked records (reference company,
 * translation language, company account, price group, invoice description, shop buyer) are objects
 * that carry only an id. Contractors pairs a raw contractor value with paging Parameters and
 * deserialises that value on demand.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace wFirmaClient.Responses
{
    /// <summary>
    /// Each of these small classes binds only the id of a linked record; any other keys in the
    /// reply are ignored.
    /// </summary>
    public class ReferenceCompany
    {
        public int id { get; set; }
    }
    public class TranslationLanguage
    {
        public int id { get; set; }
    }
    public class CompanyAccount
    {
        public int id { get; set; }
    }
    public class GoodPriceGroup
    {
        public int id { get; set; }
    }

    public class InvoiceDescription
    {
        public int id { get; set; }
    }

    public class ShopBuyer
    {
        public int id { get; set; }
    }

    /// <summary>
    /// Differs from Dto.Contractor: here buyer and discount_percent are strings, while the Dto
    /// class sends them as ints.
    /// </summary>
    public class Contractor
    {
        public string id { get; set; }
        public string tax_id_type { get; set; }
        public string name { get; set; }
        public string altname { get; set; }
        public string nip { get; set; }
        public string regon { get; set; }
        public string street { get; set; }
        public string zip { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string different_contact_address { get; set; }
        public string contact_name { get; set; }
        public string contact_street { get; set; }
        public string contact_zip { get; set; }
        public string contact_city { get; set; }
        public string contact_country { get; set; }
        public string contact_person { get; set; }
        public string phone { get; set; }
        public string skype { get; set; }
        public string fax { get; set; }
        public string email { get; set; }
        public string url { get; set; }
        public string description { get; set; }
        public string buyer { get; set; }
        public string seller { get; set; }
        public string discount_percent { get; set; }
        public string payment_days { get; set; }
        public string payment_method { get; set; }
        public string account_number { get; set; }
        public ReferenceCompany reference_company { get; set; }
        public TranslationLanguage translation_language { get; set; }
        public CompanyAccount company_account { get; set; }
        public GoodPriceGroup good_price_group { get; set; }
        public InvoiceDescription invoice_description { get; set; }
        public string remind { get; set; }
        public string hash { get; set; }
        public string avatar_filename { get; set; }
        public ShopBuyer shop_buyer { get; set; }
        public string source { get; set; }
        public string tags { get; set; }
        public string notes { get; set; }
        public string documents { get; set; }
        public string created { get; set; }
        public string modified { get; set; }
    }

    /// <summary>
    /// Paging values arrive as strings, matching the page and limit keys that the series request
    /// sends as strings.
    /// </summary>
    public class Parameters
    {
        public string limit { get; set; }
        public string page { get; set; }
        public string total { get; set; }
    }
    public class Contractors
    {
        /// <summary>
        /// Kept as object so that the Contractor property can turn it back into JSON text and
        /// deserialise it.
        /// </summary>
        public object contractor { get; set; }
        public Parameters parameters { get; set; }

        public Contractor Contractor
        {
            get
            {
                // Re-parses on every read; a null contractor makes this throw.
                return JsonConvert.DeserializeObject<Contractor>(contractor.ToString());
            }
        }
    }
}
