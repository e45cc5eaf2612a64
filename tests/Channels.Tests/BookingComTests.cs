/*
 * Checks that BookingComAdapter turns a Rateplan into a request of rooms and dates, and that
 * ClearPrivateData strips card fields from reservation XML.
 */
using System;
using System.Linq;
using KajWare.IxvaTo.PluginApiInterface;
using PluginBookingCom;
using PluginBookingCom.XmlBookingComRateplan;
using Xunit;

namespace Channels.Tests
{
    public class BookingComTests
    {
        [Fact]
        public void Adapter_SendsAWholeRangeOnce_SelectedWeekdaysDayByDay()
        {
            Rateplan plan = new Rateplan();
            plan.Dates.Add(new RateplanPeriod { sync_room_id = "R1", from = new DateTime(2027, 3, 1), to = new DateTime(2027, 3, 3), price = 100 });
            plan.Dates.Add(new RateplanPeriod { sync_room_id = "R1", from = new DateTime(2027, 3, 10), restricted = true, is_cloded = true, price = 90, min_stay = 2 });
            // 2027-03-01 is a Monday: of the two weeks, the Mondays and Fridays.
            plan.Dates.Add(new RateplanPeriod { sync_room_id = "R2", from = new DateTime(2027, 3, 1), to = new DateTime(2027, 3, 14), price = 70, personPrice = 20,
                Monday = true, Friday = true, restricted = true, max_stay = 7 });
            // A period with an empty room id; the room list asserted below shows that it adds no
            // room.
            plan.Dates.Add(new RateplanPeriod { sync_room_id = "", from = new DateTime(2027, 3, 1), price = 1 });

            request request = new BookingComAdapter(plan, "RATE9").Get();

            Assert.Equal(new[] { "R1", "R2" }, request.rooms.Select(r => r.id));
            date range = request.rooms[0].dates[0], closed = request.rooms[0].dates[1];
            // The unrestricted range of 1 to 3 March is sent once, ending one day past its last
            // day, with no closed value.
            Assert.Equal(new[] { "2027-03-01", "2027-03-04", "100", null, "RATE9" }, new[] { range.from, range.to, range.price, range.closed, range.rate.id });
            // With no to, the period covers one day. Restricted with is_cloded set gives closed
            // "1" and no price, and with max_stay unset the maximum stay is expected as "31".
            Assert.Equal(new[] { "2027-03-10", "2027-03-11", null, "1", "2", "31" }, new[] { closed.from, closed.to, closed.price, closed.closed, closed.minimumstay, closed.maximumstay });
            // Mondays 1 and 8 and Fridays 5 and 12 are each sent alone for one night, with
            // personPrice as price1 and closed "0".
            Assert.Equal(new[] { "2027-03-01", "2027-03-05", "2027-03-08", "2027-03-12" }, request.rooms[1].dates.Select(d => d.from));
            Assert.All(request.rooms[1].dates, d =>
            {
                Assert.Equal(DateTime.Parse(d.from).AddDays(1).ToString("yyyy-MM-dd"), d.to);
                Assert.Equal(new[] { "70", "20", "0", "7", "RATE9" }, new[] { d.price, d.price1, d.closed, d.maximumstay, d.rate.id });
            });
        }

        [Fact]
        public void ClearPrivateData_RemovesTheCardFieldsOnly()
        {
            string reservation = "<reservation><id>55</id><customer><cc_cvc>123</cc_cvc><cc_expiration_date>12/29</cc_expiration_date>" +
                "<cc_name>EWA W</cc_name><cc_number>4111111111111111</cc_number><cc_type>Visa</cc_type><first_name>Ewa</first_name></customer></reservation>";
            // All five cc_ elements are removed; id and first_name stay.
            Assert.Equal("<reservation><id>55</id><customer><first_name>Ewa</first_name></customer></reservation>", reservation.ClearPrivateData());
        }
    }
}
