namespace PluginBelteLin.com.beltelin.www {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="/Controllers/ApiYP/Api.asmx")]
    public class Order {
        
        private System.Guid idField;
        
        private System.Nullable<int> partnerIdField;
        
        private string partnerNameField;
        
        private string codeField;
        
        private System.DateTime orderDateField;
        
        private System.Nullable<System.DateTime> arrivalField;
        
        private System.Nullable<System.DateTime> departureField;
        
        private string customerFirstNameField;
        
        private string customerNameField;
        
        private string customerCountryCodeField;
        
        private string customerAddressField;
        
        private string customerCityField;
        
        private string customerZipField;
        
        private string customerEmailField;
        
        private string customerPhoneField;
        
        private string customerCommentsField;
        
        private string ccTypeField;
        
        private string ccNumberField;
        
        private System.Nullable<System.DateTime> ccExpireDateField;
        
        private string ccCVVField;
        
        private string ccHolderNameField;
        
        private decimal totalPriceField;
        
        private string currencyField;
        
        private ResPaymentType paymentTypeField;
        
        private ReservationStatus resStatusField;
        
        private System.Nullable<System.DateTime> lastChangedField;
        
        private System.Nullable<System.DateTime> lastStatusChangedField;
        
        private OrderRoom[] roomsField;

        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PartnerId {
            get {
                return this.partnerIdField;
            }
            set {
                this.partnerIdField = value;
            }
        }

        public string PartnerName {
            get {
                return this.partnerNameField;
            }
            set {
                this.partnerNameField = value;
            }
        }

        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }

        public System.DateTime OrderDate {
            get {
                return this.orderDateField;
            }
            set {
                this.orderDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> Arrival {
            get {
                return this.arrivalField;
            }
            set {
                this.arrivalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> Departure {
            get {
                return this.departureField;
            }
            set {
                this.departureField = value;
            }
        }

        public string CustomerFirstName {
            get {
                return this.customerFirstNameField;
            }
            set {
                this.customerFirstNameField = value;
            }
        }
        
        public string CustomerName {
            get {
                return this.customerNameField;
            }
            set {
                this.customerNameField = value;
            }
        }
        
        public string CustomerCountryCode {
            get {
                return this.customerCountryCodeField;
            }
            set {
                this.customerCountryCodeField = value;
            }
        }
        
        public string CustomerAddress {
            get {
                return this.customerAddressField;
            }
            set {
                this.customerAddressField = value;
            }
        }
        
        public string CustomerCity {
            get {
                return this.customerCityField;
            }
            set {
                this.customerCityField = value;
            }
        }
        
        public string CustomerZip {
            get {
                return this.customerZipField;
            }
            set {
                this.customerZipField = value;
            }
        }
        
        public string CustomerEmail {
            get {
                return this.customerEmailField;
            }
            set {
                this.customerEmailField = value;
            }
        }
        
        public string CustomerPhone {
            get {
                return this.customerPhoneField;
            }
            set {
                this.customerPhoneField = value;
            }
        }
        
        public string CustomerComments {
            get {
                return this.customerCommentsField;
            }
            set {
                this.customerCommentsField = value;
            }
        }
        
        public string ccType {
            get {
                return this.ccTypeField;
            }
            set {
                this.ccTypeField = value;
            }
        }
        
        public string ccNumber {
            get {
                return this.ccNumberField;
            }
            set {
                this.ccNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ccExpireDate {
            get {
                return this.ccExpireDateField;
            }
            set {
                this.ccExpireDateField = value;
            }
        }
        
        public string ccCVV {
            get {
                return this.ccCVVField;
            }
            set {
                this.ccCVVField = value;
            }
        }
        
        public string ccHolderName {
            get {
                return this.ccHolderNameField;
            }
            set {
                this.ccHolderNameField = value;
            }
        }
        
        public decimal TotalPrice {
            get {
                return this.totalPriceField;
            }
            set {
                this.totalPriceField = value;
            }
        }
        
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public ResPaymentType PaymentType {
            get {
                return this.paymentTypeField;
            }
            set {
                this.paymentTypeField = value;
            }
        }
        
        public ReservationStatus ResStatus {
            get {
                return this.resStatusField;
            }
            set {
                this.resStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastChanged {
            get {
                return this.lastChangedField;
            }
            set {
                this.lastChangedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastStatusChanged {
            get {
                return this.lastStatusChangedField;
            }
            set {
                this.lastStatusChangedField = value;
            }
        }
        
        public OrderRoom[] Rooms {
            get {
                return this.roomsField;
            }
            set {
                this.roomsField = value;
            }
        }
    }
}
