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
    public class RequestGetOrdersModel {
        
        private CredentialsModel credentialsField;
        
        private System.Nullable<System.DateTime> submittedSinceField;
        
        private System.Nullable<System.DateTime> submittedTillField;
        
        private System.Nullable<System.DateTime> changedSinceField;
        
        private System.Nullable<System.DateTime> changedTillField;
        
        private System.Nullable<System.DateTime> statusChangedSinceField;
        
        private System.Nullable<System.DateTime> statusChangedTillField;
        
        private System.Nullable<System.DateTime> arrivalSinceField;
        
        private System.Nullable<System.DateTime> arrivalTillField;
        
        private string orderCodeField;
        
        private System.Nullable<bool> onlyNotConfimedByPartnerField;

        public CredentialsModel Credentials {
            get {
                return this.credentialsField;
            }
            set {
                this.credentialsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> SubmittedSince {
            get {
                return this.submittedSinceField;
            }
            set {
                this.submittedSinceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> SubmittedTill {
            get {
                return this.submittedTillField;
            }
            set {
                this.submittedTillField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ChangedSince {
            get {
                return this.changedSinceField;
            }
            set {
                this.changedSinceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ChangedTill {
            get {
                return this.changedTillField;
            }
            set {
                this.changedTillField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> StatusChangedSince {
            get {
                return this.statusChangedSinceField;
            }
            set {
                this.statusChangedSinceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> StatusChangedTill {
            get {
                return this.statusChangedTillField;
            }
            set {
                this.statusChangedTillField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ArrivalSince {
            get {
                return this.arrivalSinceField;
            }
            set {
                this.arrivalSinceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ArrivalTill {
            get {
                return this.arrivalTillField;
            }
            set {
                this.arrivalTillField = value;
            }
        }

        public string OrderCode {
            get {
                return this.orderCodeField;
            }
            set {
                this.orderCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> OnlyNotConfimedByPartner {
            get {
                return this.onlyNotConfimedByPartnerField;
            }
            set {
                this.onlyNotConfimedByPartnerField = value;
            }
        }
    }
}
