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
    public class RequestGetRateInfoModel {
        
        private CredentialsModel credentialsField;
        
        private long roomIdField;
        
        private long ratePlanIdField;
        
        private System.DateTime dateFromField;
        
        private System.DateTime dateTillField;
        
        public CredentialsModel Credentials {
            get {
                return this.credentialsField;
            }
            set {
                this.credentialsField = value;
            }
        }
        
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
        
        public System.DateTime DateFrom {
            get {
                return this.dateFromField;
            }
            set {
                this.dateFromField = value;
            }
        }
        
        public System.DateTime DateTill {
            get {
                return this.dateTillField;
            }
            set {
                this.dateTillField = value;
            }
        }
    }
}
