// Replacement for the hotel program's booking-channel plug-in contract (KajWare.IxvaTo.PluginApiInterface),
// which is not available here. Written from what the channel plug-ins implement and what the channel
// tester (001) calls; spellings such as ReatePlanID, Thurday and is_cloded are the contract's own.
using System;
using System.Collections.Generic;
using System.Data;

namespace KajWare.IxvaTo.PluginApiInterface
{
    /// <summary>The program that loads a plug-in; a plug-in registers itself when its Host is set.</summary>
    public interface IPluginHost
    {
        void Register(IPlugin plugin);
    }

    /// <summary>A booking channel. Methods return null or false on failure and leave the reason in Error.</summary>
    public interface IPlugin
    {
        string Name { get; set; }
        string Note { get; }
        string Version { get; }
        int ID { get; set; }
        IPluginHost Host { get; set; }

        string URL { get; set; }
        string User { get; set; }
        string Password { get; set; }
        int HotelID { get; set; }
        string ReatePlanID { get; set; }
        string Currency { get; set; }
        string Error { get; }

        bool Payment { get; }
        bool VisibleHotelID { get; }
        bool VisibleReatePlanID { get; }
        bool MultiSet { get; }
        bool NeedSetOrders { get; }
        bool AllowRoomClosing { get; }
        bool AllowSendPrices { get; }

        string PomStr1 { get; set; }
        string PomStr2 { get; set; }
        string PomStr3 { get; set; }
        int PomInt1 { get; set; }
        int PomInt2 { get; set; }
        int PomInt3 { get; set; }
        bool PomBool1 { get; set; }
        bool PomBool2 { get; set; }
        bool PomBool3 { get; set; }
        string NazwaPomStr1 { get; }
        string NazwaPomStr2 { get; }
        string NazwaPomStr3 { get; }
        string NazwaPomInt1 { get; }
        string NazwaPomInt2 { get; }
        string NazwaPomInt3 { get; }
        string NazwaPomBool1 { get; }
        string NazwaPomBool2 { get; }
        string NazwaPomBool3 { get; }

        bool GetOrders { get; set; }
        bool KWHUserID { get; set; }
        int KWHMonth { get; set; }
        DateTime KWHLastAllto { get; set; }
        DateTime DateLastGetOrder { get; set; }
        bool DefPrice { get; set; }

        void ConfigForm();
        bool Connect();
        /// <summary>Columns Name, HotelID.</summary>
        DataTable GetPropertyList();
        /// <summary>Columns RatePlanID, RateName.</summary>
        DataTable GetRatePlans();
        /// <summary>Columns ID, Description.</summary>
        DataTable GetRoomTypes();
        bool SetAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, int available);
        bool SetPrice(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price);
        bool SetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill, decimal price, int available);
        /// <summary>Many ranges at once; the host uses it when MultiSet is true.</summary>
        bool SetPriceAndAllotment(PriceAndAllot[] sPriceAndAllot);
        /// <summary>Table RatesInfo: RoomTypeID, RatePlanID, RateDate, Price, Allotment.</summary>
        DataTable GetPriceAndAllotment(string roomType, string reatePlanID, DateTime dtFrom, DateTime dtTill);
        /// <summary>DataSet Orders: tables Order, Rooms, Room, Prices, Price.</summary>
        DataSet GetOrder();
        DataSet GetAllOrders();
        /// <summary>Confirms downloaded orders by OrderID.</summary>
        bool SetOrders(string[] OrderIDs);
        bool SetRatePlan(Rateplan rateplan, string sync_id);
    }

    /// <summary>One range of a bulk update; a null price or availability is not sent.</summary>
    public class PriceAndAllot
    {
        public string roomType;
        public string reatePlanID;
        public DateTime dtFrom;
        public DateTime dtTill;
        public decimal? price;
        public int? available;
    }

    public class Rateplan
    {
        public List<RateplanPeriod> Dates = new List<RateplanPeriod>();
    }

    /// <summary>A rate plan's price and restrictions for one room type over a range; the weekdays limit it to those days.</summary>
    public class RateplanPeriod
    {
        public string sync_room_id;
        public DateTime from;
        public DateTime? to;
        public decimal price;
        public decimal personPrice;
        public bool restricted;
        public bool is_cloded;
        public int min_stay;
        public int max_stay;
        public bool? Monday, Tuesday, Wednesday, Thurday, Friday, Saturday, Sunday;

        /// <summary>True when any weekday is chosen, so the period applies to those days only.</summary>
        public bool IsDaySetted()
        {
            return Monday == true || Tuesday == true || Wednesday == true || Thurday == true || Friday == true || Saturday == true || Sunday == true;
        }

        public RateplanPeriod Clone()
        {
            return (RateplanPeriod)MemberwiseClone();
        }
    }
}
