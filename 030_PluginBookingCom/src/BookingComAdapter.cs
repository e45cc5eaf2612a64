/*
 * Builds a Booking.com rate request from a rateplan. The constructor groups the rateplan's dates
 * by sync_room_id and builds one room per group. For each period it fills a template date entry
 * whose price, closed flag and stay limits depend on restricted, is_cloded and price.
 * GenerateDates then turns that template into one from/to range or one entry per selected weekday.
 * All the work happens in the constructor, and Get only returns the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KajWare.IxvaTo.PluginApiInterface;
using PluginBookingCom.XmlBookingComRateplan;

namespace PluginBookingCom
{
    class BookingComAdapter
    {
        request request { get; set; }

        /// <summary>
        /// sync_id becomes the rate id on every generated entry; dates with a null or empty
        /// sync_room_id are dropped before grouping and never reach the request.
        /// </summary>
        public BookingComAdapter(Rateplan rateplan, string sync_id )
        {
            request = new request();
            // В Booking.com отдельные тарифы на каждый тип номера
            var grouped_rateplan_types = rateplan.Dates.Where(d => !string.IsNullOrEmpty(d.sync_room_id)).GroupBy(d => d.sync_room_id).ToList();

            foreach (var rp in grouped_rateplan_types)
            {
                var booking_room = new room();
                // Every item in a group shares the key, so the first one supplies the room id.
                booking_room.id = rp.First().sync_room_id;
                var rp_periods = rp;

                foreach (var rp_period in rp_periods)
                {                    
                    var common_date = new date();
                    common_date.rate = new rate();
                    common_date.rate.id = sync_id;

                    // Zero max_stay is written back onto the input period as 31, so the caller's
                    // rateplan is changed too.
                    if (rp_period.max_stay == 0)
                        rp_period.max_stay = 31;

                    // These branches are not exclusive and run in order. An unrestricted priced
                    // period gets only price, plus price1 when personPrice is positive. A
                    // restricted open period gets closed 0, prices and stay limits. A restricted
                    // closed period gets closed 1 and stay limits but no price. An unrestricted
                    // zero-price period gets only closed 0.
                    if (!rp_period.restricted && rp_period.price != 0)
                    {
                        common_date.price =  rp_period.price.ToString();
                        if(rp_period.personPrice > 0)
                            common_date.price1 =  rp_period.personPrice.ToString();
                    }

                    if (rp_period.restricted && !rp_period.is_cloded)
                    {
                        common_date.closed = "0";
                        common_date.price =  rp_period.price.ToString();
                        if (rp_period.personPrice > 0)
                            common_date.price1 = rp_period.personPrice.ToString();
                        common_date.maximumstay =  rp_period.max_stay.ToString();
                        common_date.minimumstay = rp_period.min_stay.ToString();
                    }

                    // Runs for every restricted period, including the open ones handled above, and
                    // rewrites closed and the stay limits with the same values.
                    if (rp_period.restricted)
                    {
                        common_date.closed = rp_period.is_cloded ? "1" : "0"; 
                        common_date.maximumstay = rp_period.max_stay.ToString();
                        common_date.minimumstay= rp_period.min_stay.ToString();    
                    }

                    if (!rp_period.restricted && rp_period.price == 0)
                    {
                        common_date.closed = "0";
                    }
                    
                    List<date> dates = GenerateDates(rp_period, common_date);
                    booking_room.dates.AddRange(dates);
                }
                request.rooms.Add(booking_room);
            }
        }

        /// <summary>
        /// to is exclusive: it is period.to plus one day, or from plus one day when to is missing.
        /// For example, a Monday-to-Wednesday period gives Thursday, so the loop visits Monday,
        /// Tuesday and Wednesday.
        /// </summary>
        private List<date> GenerateDates(RateplanPeriod period, date common_date)
        {
            var result = new List<date>();

            var to = period.to == null ? period.from.AddDays(1) : period.to.Value.AddDays(1);

            // Without weekday flags the template itself is stamped with the range and becomes the
            // only entry.
            if (!period.IsDaySetted())
            {
                common_date.from = period.from.ToString("yyyy-MM-dd");
                common_date.to = to.ToString("yyyy-MM-dd");
                result.Add(common_date);
            }
            else
            {
                DateTime date_pointer = period.from;

                while (date_pointer < to)
                {
                    // A weekday whose flag is not true leaves this null, so that day produces no
                    // entry.
                    date date_for_day = null;

                    switch (date_pointer.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            if (period.Monday == true)
                                date_for_day = common_date.CloneForCertainDate(date_pointer);
                            break;
                        case DayOfWeek.Tuesday:
                            if (period.Tuesday == true)
                                date_for_day = common_date.CloneForCertainDate(date_pointer);
                            break;
                        case DayOfWeek.Wednesday:
                            if (period.Wednesday == true)
                                date_for_day = common_date.CloneForCertainDate(date_pointer);
                            break;
                        case DayOfWeek.Thursday:
                            if (period.Thurday == true)
                                date_for_day = common_date.CloneForCertainDate(date_pointer);
                            break;
                        case DayOfWeek.Friday:
                            if (period.Friday == true)
                                date_for_day = common_date.CloneForCertainDate(date_pointer);

                            break;
                        case DayOfWeek.Saturday:
                            if (period.Saturday == true)
                                date_for_day = common_date.CloneForCertainDate(date_pointer);
                            break;
                        case DayOfWeek.Sunday:
                            if (period.Sunday == true)
                                date_for_day = common_date.CloneForCertainDate(date_pointer);
                            break;
                        default:
                            break;
                    }

                    if (date_for_day != null)
                    {                         
                        result.Add(date_for_day);
                    }

                    date_pointer = date_pointer.AddDays(1);
                }


            }
                
            
    
            return result;
        }

        /// <summary>
        /// Returns the request built in the constructor; repeated calls return the same instance.
        /// </summary>
        public request Get()
        {
            return request;
        }
    }
}
