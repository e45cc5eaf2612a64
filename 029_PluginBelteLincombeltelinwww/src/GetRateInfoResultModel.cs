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
    public class GetRateInfoResultModel {
        
        private StatusModel statusField;
        
        private RateInfo[] ratesInfoField;

        public StatusModel Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }

        public RateInfo[] RatesInfo {
            get {
                return this.ratesInfoField;
            }
            set {
                this.ratesInfoField = value;
            }
        }
    }
}
