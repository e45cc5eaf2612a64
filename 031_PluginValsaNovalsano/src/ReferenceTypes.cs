// The data types that api_ota names and Reference.cs lacks. setPrice's take the shape of the other
// set* operations (setAllotment's, with setAll's price); the get* catalogue operations' messages
// are not known beyond the status and errors that every return carries.
namespace PluginValsaNo.valsano {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Request message of setPrice; SoapType places it in the XmlServices namespace when the
    /// serializer writes SOAP-encoded XML, as with every type in this file.
    /// </summary>
    [SoapType(Namespace="XmlServices")]
    public class setPriceParams {
        public int vr_id { get; set; }
        public int rp_id { get; set; }
        public DateRange pr_date_range { get; set; }
        /// <summary>
        /// A float holds about seven significant digits, so a price such as 1234.56 is carried only
        /// approximately.
        /// </summary>
        public float pr_price { get; set; }
    }
    
    /// <summary>
    /// Has status and errors like getReturn but does not derive from it, so it cannot be handled as
    /// a getReturn; it adds operation_info.
    /// </summary>
    [SoapType(Namespace="XmlServices")]
    public class setPriceReturn {
        public bool status { get; set; }
        public ErrorType[] errors { get; set; }
        public OperationInfo operation_info { get; set; }
    }
    
    /// <summary>
    /// Base of all seven get* return types below, none of which adds a member, so a caller of a
    /// get* operation sees only these two.
    /// </summary>
    [SoapType(Namespace="XmlServices")]
    public class getReturn {
        public bool status { get; set; }
        public ErrorType[] errors { get; set; }
    }
    
    /// <summary>
    /// Has no members, so it serializes as an empty element.
    /// </summary>
    [SoapType(Namespace="XmlServices")]
    public class RecType {
    }
    
    /// <summary>
    /// The get* parameter types are empty, so each such request carries no arguments.
    /// </summary>
    [SoapType(Namespace="XmlServices")] public class getObjectsParams { }
    [SoapType(Namespace="XmlServices")] public class getObjectParams { }
    [SoapType(Namespace="XmlServices")] public class getRoomsParams { }
    [SoapType(Namespace="XmlServices")] public class getRoomParams { }
    [SoapType(Namespace="XmlServices")] public class getRateplansParams { }
    [SoapType(Namespace="XmlServices")] public class getRateplanParams { }
    [SoapType(Namespace="XmlServices")] public class getAllParams { }
    [SoapType(Namespace="XmlServices")] public class getObjectsReturn : getReturn { }
    [SoapType(Namespace="XmlServices")] public class getObjectReturn : getReturn { }
    [SoapType(Namespace="XmlServices")] public class getRoomsReturn : getReturn { }
    [SoapType(Namespace="XmlServices")] public class getRoomReturn : getReturn { }
    [SoapType(Namespace="XmlServices")] public class getRateplansReturn : getReturn { }
    [SoapType(Namespace="XmlServices")] public class getRateplanReturn : getReturn { }
    [SoapType(Namespace="XmlServices")] public class getAllReturn : getReturn { }
}
