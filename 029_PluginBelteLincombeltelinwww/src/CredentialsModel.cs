// The types that the web reference's data classes name and that this fragment lacks. No member is
// read or written anywhere in the part, so they hold none.
namespace PluginBelteLin.com.beltelin.www {
    using System;
    using System.Xml.Serialization;
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="/Controllers/ApiYP/Api.asmx")]
    public class CredentialsModel {
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="/Controllers/ApiYP/Api.asmx")]
    public enum ResPaymentType {
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="/Controllers/ApiYP/Api.asmx")]
    public enum ReservationStatus {
    }
}
