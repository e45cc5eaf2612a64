/*
 * Holds contractor fields that Json.NET serialises under their own snake_case names. The enum
 * setter writes the matching lowercase string into tax_id_type. SetTaxId stores any identifier in
 * nip, whatever the chosen type.
 */
namespace wFirmaClient.Dto
{
    public class Contractor
    {
        public string name { get; set; }

        public string tax_id_type { get; set; }

        public string nip { get; set; }

        public string street { get; set; }

        public string zip { get; set; }

        public string city { get; set; }

        public string country { get; set; }

        public string phone { get; set; }

        public string email { get; set; }

        public string url { get; set; }

        public string description { get; set; }

        /// <summary>
        /// A public field is serialised just like the properties, so every contractor is sent with
        /// buyer 1 unless it is changed.
        /// </summary>
        public int buyer = 1;

        public int discount_percent { get; set; }

        public enum TaxIdType
        {
            nip,
            pesel,
            regon,
            custom,
			none
        }

        public void SetTaxIdType(TaxIdType type)
        {
            // A value outside the enum matches no case and leaves tax_id_type unchanged.
            switch (type)
            {
                case TaxIdType.custom:
                    tax_id_type = "custom";
                    break;
                case TaxIdType.nip:
                    tax_id_type = "nip";
                    break;
                case TaxIdType.pesel:
                    tax_id_type = "pesel";
                    break;
                case TaxIdType.regon:
                    tax_id_type = "regon";
                    break;
				case TaxIdType.none:
					tax_id_type = "none";
					break;
            }
        }

        public void SetTaxId(string taxId)
        {
            this.nip = taxId;
        }
    }
}
