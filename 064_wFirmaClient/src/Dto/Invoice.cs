/*
 * Models one invoice for the add request, with property names becoming JSON keys. Enum setters
 * turn choices into the lowercase strings the API expects. SetSerie wraps a series id in
 * InvoiceSeries. AddContent wraps each line so the list serialises as objects with an
 * "invoicecontent" key. The constructor creates that list, so AddContent works on a fresh
 * instance, and price_type always reports "netto", so line prices are net.
 */
using System.Collections.Generic;

namespace wFirmaClient.Dto
{
    public class Invoice
    {

        public enum PaymentMethod
        {
           cash,
           transfer,
           compensation,
           cod, //pobranie
           payment_card
        }

        public enum PaymentState
        {
            paid,
            unpaid
        }

        public enum InvoiceType
        {
            normal,
            proforma,
            receipt_fiscal_normal
        }

        public void SetPaymentState(PaymentState state)
        {
            // Values outside the enum match no case and leave paymentstate as it was.
            switch (state)
            {
                case PaymentState.paid:
                    paymentstate = "paid";
                    break;
                case PaymentState.unpaid:
                    paymentstate = "unpaid";
                    break;
            }
        }

        /// <summary>
        /// cash gotówka
        /// transfer przelew
        /// compensation "kompensata"
        /// cod - "pobranie"
        /// payment_card - "płatność kartą"
        /// </summary>
        /// <param name="method"></param>
        public void SetPaymentMethod(PaymentMethod method)
        {
            // As with payment state, an unmatched value leaves paymentmethod unchanged.
            switch (method)
            {
                case PaymentMethod.cash:
                    paymentmethod = "cash";
                    break;
                case PaymentMethod.cod:
                    paymentmethod = "cod";
                    break;
                case PaymentMethod.compensation:
                    paymentmethod = "compensation";
                    break;
                case PaymentMethod.payment_card:
                    paymentmethod = "payment_card";
                    break;
                case PaymentMethod.transfer:
                    paymentmethod = "transfer";
                    break;
            }
        }

        public void SetContractor(Contractor contractor)
        {
            this.contractor = contractor;
        }

        public void SetSerie(int id)
        {
            this.series = new InvoiceSeries {id = id};
        }

        public void SetType(InvoiceType type)
        {
            // Unlike the other setters, any unmatched value falls back to "normal" rather than
            // leaving type untouched.
            switch (type)
            {
                case InvoiceType.normal:
                    this.type = "normal";
                    break;
                case InvoiceType.proforma:
                    this.type = "proforma";
                    break;
                case InvoiceType.receipt_fiscal_normal:
                    this.type = "receipt_fiscal_normal";
                    break;
                default:
                    this.type = "normal";
                    break;
            }
        }

        public void AddContent(Invoicecontent content)
        {
            // Appends in call order, so line items are sent in the order they were added.
            invoicecontents.Add(new Invoicecontents { invoicecontent = content });
        }

        public string paymentmethod { get; set; }
        public string paymentdate { get; set; }
        public string paymentstate { get; set; }
        public string disposaldate { get; set; }
        public string date { get; set; }
        public string alreadypaid_initial { get; set; }
        /// <summary>
        /// Declared directly before day, so RemoveNumber in AddInvoice cuts exactly this field,
        /// even when it is null, and number is never sent.
        /// </summary>
        public string number { get; set; }
        public string day { get; set; }
        public string month { get; set; }
        public string year { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public string id_external { get; set; }
        /// <summary>
        /// Get-only, yet Json.NET still serialises it, so every invoice carries price_type "netto".
        /// </summary>
        public string price_type { get { return "netto"; } }
        public Contractor contractor { get; set; }

        /// <summary>
        /// Set to an empty list by the constructor. If it is replaced with null, AddContent throws.
        /// </summary>
        public List<Invoicecontents> invoicecontents { get; set; }
        public InvoiceSeries series { get; set; }


        public Invoice()
        {
            invoicecontents = new List<Invoicecontents>();
        }
    }

    /// <summary>
    /// Serialises as {"id": n}, matching the series id that GetSeries reports.
    /// </summary>
    public class InvoiceSeries
    {
        public int id { get; set; }
    }

    /// <summary>
    /// Quantities, VAT rate and price are strings, sent exactly as written, for example count "5"
    /// and price "17".
    /// </summary>
    public class Invoicecontent
    {
        public string name { get; set; }
        public string unit { get; set; }
        public string count { get; set; }
        public string vat { get; set; }
        public string price { get; set; }
    }
}
