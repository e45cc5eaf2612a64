// The web-reference proxy of the channel manager's SOAP service (document/literal over
// SoapHttpClientProtocol), written from what PlugIn calls: the six operations and their messages.
// The service description is not available; element names are the member names, in the namespace
// below. The address is the Url that PlugIn hands it from its URL setting.
namespace PluginRaltaRel.com.raltarel {
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    /// <summary>
    /// Binding ChannelManagerSoap in namespace Ns; each method below hands its one request object
    /// to the base class's Invoke, which serializes it, posts it to Url and deserializes the reply
    /// into the declared response type.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="ChannelManagerSoap", Namespace=ChannelManager.Ns)]
    public class ChannelManager : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Ns serves three roles at once: prefix of every SOAPAction, namespace of the request and
        /// response wrapper elements, and XmlType namespace of every data class below, so changing
        /// it changes all of them together.
        /// </summary>
        public const string Ns = "http://raltarel.com/xmlServices/";
        
        /// <summary>
        /// SOAPAction is Ns followed by the operation name; Wrapped puts the argument as an element
        /// named request inside a GetProperties element, written literally rather than
        /// SOAP-encoded.
        /// </summary>
        [SoapDocumentMethodAttribute(Ns + "GetProperties", RequestNamespace=Ns, ResponseNamespace=Ns, Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GetPropertiesResponse GetProperties(GetPropertiesRequest request) {
            // Invoke returns the reply's values as an array whose first item is the return value;
            // a SOAP fault surfaces as a SoapException instead of a response.
            return (GetPropertiesResponse)this.Invoke("GetProperties", new object[] { request })[0];
        }
        
        [SoapDocumentMethodAttribute(Ns + "GetRatePlans", RequestNamespace=Ns, ResponseNamespace=Ns, Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GetRatePlansResponse GetRatePlans(GetRatePlansRequest request) {
            // Same pattern for rate plans, but keyed by HotelCredentials instead of the
            // account-level UserCredentials.
            return (GetRatePlansResponse)this.Invoke("GetRatePlans", new object[] { request })[0];
        }
        
        [SoapDocumentMethodAttribute(Ns + "GetRooms", RequestNamespace=Ns, ResponseNamespace=Ns, Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GetRoomsResponse GetRooms(GetRoomsRequest request) {
            return (GetRoomsResponse)this.Invoke("GetRooms", new object[] { request })[0];
        }
        
        [SoapDocumentMethodAttribute(Ns + "SetRate", RequestNamespace=Ns, ResponseNamespace=Ns, Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SetRateResponse SetRate(SetRateRequest request) {
            // The only write operation here; SetRateResponse holds nothing but a Status, so
            // success is read from Status.
            return (SetRateResponse)this.Invoke("SetRate", new object[] { request })[0];
        }
        
        [SoapDocumentMethodAttribute(Ns + "GetRateInfo", RequestNamespace=Ns, ResponseNamespace=Ns, Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GetRateInfoResponse GetRateInfo(GetRateInfoRequest request) {
            // Reads back prices and allotments for a date range, one RateInfo per returned entry.
            return (GetRateInfoResponse)this.Invoke("GetRateInfo", new object[] { request })[0];
        }
        
        [SoapDocumentMethodAttribute(Ns + "GetOrders", RequestNamespace=Ns, ResponseNamespace=Ns, Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public GetOrdersResponse GetOrders(GetOrdersRequest request) {
            // Orders whose status changed since the given moment, each with its rooms and per-day
            // prices nested inside.
            return (GetOrdersResponse)this.Invoke("GetOrders", new object[] { request })[0];
        }
    }
    
    /// <summary>
    /// Holds only what AsyncCompletedEventArgs holds, the error, the cancelled flag and the user
    /// state; its constructor is internal.
    /// </summary>
    public class GetPropertiesCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetPropertiesCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// Account-level login, sent only with GetProperties; every other request here takes
    /// HotelCredentials.
    /// </summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public class UserCredentials {
        public string UserName;
        public string Password;
    }
    
    /// <summary>
    /// Adds HotelId to the login pair; each of the five hotel-level requests in this file carries
    /// one.
    /// </summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public class HotelCredentials {
        public int HotelId;
        public string UserName;
        public string Password;
    }
    
    /// <summary>
    /// Every response type in this file begins with a Status.
    /// </summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public class Status {
        public bool Success;
        public string ErrorMsg;
    }
    
    /// <summary>
    /// Hotel, RatePlan and Room share this Id and Name shape but are separate XML types.
    /// </summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public class Hotel {
        public int Id;
        public string Name;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class RatePlan {
        public int Id;
        public string Name;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class Room {
        public int Id;
        public string Name;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetPropertiesRequest {
        public UserCredentials Credentials;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetPropertiesResponse {
        public Status Status;
        public Hotel[] Properties;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetRatePlansRequest {
        public HotelCredentials Credentials;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetRatePlansResponse {
        public Status Status;
        public RatePlan[] RatePlans;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetRoomsRequest {
        public HotelCredentials Credentials;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetRoomsResponse {
        public Status Status;
        public Room[] Rooms;
    }
    
    /// <summary>A null member is sent as nil: the service keeps its own value.</summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public class SetRateRequest {
        /// <summary>
        /// Credentials, both ids and both dates are not nullable, so they are always written, even
        /// when left at 0 or DateTime.MinValue.
        /// </summary>
        public HotelCredentials Credentials;
        public int RatePlanId;
        public int RoomId;
        /// <summary>
        /// XmlSerializer writes DateTime as xs:dateTime with its time of day; a Local value gets
        /// the machine's UTC offset, a Utc value a Z suffix, an Unspecified value neither.
        /// </summary>
        public DateTime DateFrom;
        public DateTime DateTill;
        /// <summary>
        /// A byte? limits the value to 0 through 255, as with MinNightStay and ReleaseDays;
        /// IsNullable makes a null appear as an element marked xsi:nil instead of being left out.
        /// </summary>
        [XmlElement(IsNullable=true)] public byte? Allotment;
        /// <summary>
        /// decimal keeps a price such as 149.90 exactly, unlike float or double.
        /// </summary>
        [XmlElement(IsNullable=true)] public decimal? Price;
        [XmlElement(IsNullable=true)] public bool? Mon;
        [XmlElement(IsNullable=true)] public bool? Tue;
        [XmlElement(IsNullable=true)] public bool? Wed;
        [XmlElement(IsNullable=true)] public bool? Thu;
        [XmlElement(IsNullable=true)] public bool? Fri;
        [XmlElement(IsNullable=true)] public bool? Sat;
        [XmlElement(IsNullable=true)] public bool? Sun;
        [XmlElement(IsNullable=true)] public int? PartnerId;
        [XmlElement(IsNullable=true)] public bool? RecalculateInheritedPrices;
        [XmlElement(IsNullable=true)] public bool? SetAllotmentForAllRatePlans;
        [XmlElement(IsNullable=true)] public bool? CloseToArrival;
        [XmlElement(IsNullable=true)] public byte? MinNightStay;
        [XmlElement(IsNullable=true)] public byte? ReleaseDays;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class SetRateResponse {
        public Status Status;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetRateInfoRequest {
        public HotelCredentials Credentials;
        /// <summary>
        /// The same key fields as SetRateRequest, without any of the values to set.
        /// </summary>
        public int RatePlanId;
        public int RoomId;
        public DateTime DateFrom;
        public DateTime DateTill;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetRateInfoResponse {
        public Status Status;
        /// <summary>
        /// Price and Allotment in RateInfo are not nullable, so an element missing from the reply
        /// reads as 0.
        /// </summary>
        public RateInfo[] RatesInfo;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class RateInfo {
        public int RoomId;
        public int RatePlanId;
        public DateTime Date;
        public decimal Price;
        public int Allotment;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetOrdersRequest {
        public HotelCredentials Credentials;
        public DateTime StatusChangedSince;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class GetOrdersResponse {
        public Status Status;
        public Order[] Orders;
    }
    
    /// <summary>
    /// Serialized by member name; a status text in a reply that matches none of the three makes
    /// deserialization throw an InvalidOperationException.
    /// </summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public enum OrderStatus {
        Confirmed,
        Modified,
        Cancelled,
    }
    
    /// <summary>
    /// One order with its customer fields; Rooms lists the booked room lines, each carrying its own
    /// per-day prices.
    /// </summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public class Order {
        public string Code;
        public OrderStatus Status;
        public int PartnerId;
        public string PartnerName;
        public DateTime OrderDate;
        public DateTime LastStatusChanged;
        public DateTime Arrival;
        public DateTime Departure;
        public decimal TotalPrice;
        public string CustomerFirstName;
        public string CustomerName;
        public string CustomerAddress;
        public string CustomerZip;
        public string CustomerCity;
        public string CustomerCountryCode;
        public string CustomerPhone;
        public string CustomerEmail;
        public string CustomerComments;
        public OrderRoom[] Rooms;
    }
    
    /// <summary>
    /// Prices holds the DayPrice entries sent for this room line, each a Date with its Price.
    /// </summary>
    [XmlType(Namespace=ChannelManager.Ns)]
    public class OrderRoom {
        public int RoomId;
        public int RatePlanId;
        public string Name;
        public int NumRooms;
        public int NumAdults;
        public int NumChildren;
        public string MealType;
        public DayPrice[] Prices;
    }
    
    [XmlType(Namespace=ChannelManager.Ns)]
    public class DayPrice {
        public DateTime Date;
        public decimal Price;
    }
}
