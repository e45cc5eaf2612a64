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
    public class RateInfo {
        
        private long roomIdField;
        
        private long ratePlanIdField;
        
        private System.DateTime dateField;
        
        private System.Nullable<decimal> priceField;
        
        private string currencyField;
        
        private int allotmentField;
        
        private System.Nullable<int> minimumStayField;
        
        private System.Nullable<short> releaseDaysField;
        
        private System.Nullable<bool> closeToArrivalField;
        
        private System.Nullable<System.DateTime> modificationDateField;

        public long RoomId {
            get {
                return this.roomIdField;
            }
            set {
                this.roomIdField = value;
            }
        }
        
        public long RatePlanId {
            get {
                return this.ratePlanIdField;
            }
            set {
                this.ratePlanIdField = value;
            }
        }

        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> Price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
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
        
        public int Allotment {
            get {
                return this.allotmentField;
            }
            set {
                this.allotmentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MinimumStay {
            get {
                return this.minimumStayField;
            }
            set {
                this.minimumStayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<short> ReleaseDays {
            get {
                return this.releaseDaysField;
            }
            set {
                this.releaseDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> CloseToArrival {
            get {
                return this.closeToArrivalField;
            }
            set {
                this.closeToArrivalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ModificationDate {
            get {
                return this.modificationDateField;
            }
            set {
                this.modificationDateField = value;
            }
        }
    }
}
