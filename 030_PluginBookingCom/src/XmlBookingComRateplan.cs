using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PluginBookingCom.XmlBookingComRateplan
{
    /// <summary>An availability and rates request: one room element per room type.</summary>
    [XmlRoot("request")]
    public class request
    {
        [XmlElement("room")]
        public List<room> rooms = new List<room>();
    }

    /// <summary>A room type with its date ranges.</summary>
    public class room
    {
        [XmlAttribute]
        public string id;

        [XmlElement("date")]
        public List<date> dates = new List<date>();
    }

    /// <summary>Rate, prices, closing and stay limits from the day "from" up to, not including, the day "to".</summary>
    public class date
    {
        [XmlAttribute]
        public string from;
        [XmlAttribute]
        public string to;

        public rate rate;
        public string price;
        public string price1;
        public string closed;
        public string minimumstay;
        public string maximumstay;

        /// <summary>A copy of this entry for the one day given.</summary>
        public date CloneForCertainDate(DateTime day)
        {
            date copy = (date)MemberwiseClone();
            copy.from = day.ToString("yyyy-MM-dd");
            copy.to = day.AddDays(1).ToString("yyyy-MM-dd");
            return copy;
        }
    }

    public class rate
    {
        [XmlAttribute]
        public string id;
    }
}
