/*
 * Calls the generated api_ota client directly, with no plug-in or dialog, against the "valsano"
 * endpoint of Harness. It checks how date ranges turn into stored days, the filter for unconfirmed
 * orders with its confirmation step, and error replies. Every call passes the shared auth object,
 * and Client seeds the matching account.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PluginValsaNo.valsano;
using Xunit;

namespace Channels.Tests
{
    public class ValsaNoTests
    {
        /// <summary>
        /// The login and key here must match the account that Client seeds, or every call is
        /// refused.
        /// </summary>
        static readonly AuthChannelManager auth = new AuthChannelManager { chmgr_login = "vn", chmgr_key = "key" };

        /// <summary>
        /// Turns a day of January 2027 into Unix seconds. For example, Ts(1) is 20819 days × 86400
        /// = 1798761600, which still fits in an int.
        /// </summary>
        static int Ts(int day) { return (int)(new DateTime(2027, 1, day) - new DateTime(1970, 1, 1)).TotalSeconds; }

        /// <summary>
        /// Seeds the account and returns a client pointed at the valsano path of this harness.
        /// </summary>
        static api_ota Client(Harness h)
        {
            h.State("valsano").Accounts["vn"] = "key";
            return new api_ota { Url = h.Base + "valsano/" };
        }

        [Fact]
        public void SetAllotmentAndPrice_ServiceHoldsEveryNight()
        {
            using (Harness h = new Harness())
            {
                api_ota client = Client(h);
                // Allotment 4 for days 10–11 counts both ends, so it gives 2 inserts and 0
                // updates. Price 99.5 for days 11–12 updates day 11 and inserts day 12, giving 1
                // and 1. Stored days print as vr/rp/day/allotment/price, and day 12 has no
                // allotment.
                setAllotmentReturn allotment = client.setAllotment(auth, new setAllotmentParams { vr_id = 11, rp_id = 3, pr_allotment = 4, pr_date_range = new DateRange { start_ts = Ts(10), stop_ts = Ts(11) } });
                setPriceReturn price = client.setPrice(auth, new setPriceParams { vr_id = 11, rp_id = 3, pr_price = 99.5f, pr_date_range = new DateRange { start_ts = Ts(11), stop_ts = Ts(12) } });

                Assert.True(allotment.status);
                Assert.Equal(new[] { 2, 0 }, new[] { allotment.operation_info.inserts_cnt, allotment.operation_info.updates_cnt });
                Assert.Equal(new[] { 1, 1 }, new[] { price.operation_info.inserts_cnt, price.operation_info.updates_cnt });
                Assert.Equal(new[] { "11/3/10/4/", "11/3/11/4/99.5", "11/3/12//99.5" },
                    h.State("valsano").Days.Select(d => string.Join("/", d.Key.Item1, d.Key.Item2, d.Key.Item3.Day, d.Value.Allotment, d.Value.Price)));
            }
        }

        [Fact]
        public void GetOrders_ConfirmedPreordersLeaveTheUnconfirmedList()
        {
            using (Harness h = new Harness())
            {
                api_ota client = Client(h);
                h.State("valsano").List("booking").Add(XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bookings", "valsano.xml")));
                // With ord_preorder_confirmed false, the query returns only unconfirmed orders;
                // the loaded booking is the single match. The asserts cover its total, its arrival
                // timestamp Ts(23), and the first room's first child's age.
                getOrdersParams unconfirmed = new getOrdersParams { o_id = 1, ord_preorder_confirmed = false };
                OrderType order = client.getOrders(auth, unconfirmed).orders.Single();
                Assert.Equal(new object[] { 501, "Zielińska", 420.5f, Ts(23), 11, 6 },
                    new object[] { order.ord_id, order.ord_lastname, order.ord_total_price, order.ord_date_from_ts, order.rooms[0].vr_id, order.rooms[0].ordr_childs_ages[0] });

                // Once order 501 is confirmed, the same query returns no orders. getOrder reports
                // it as confirmed, and an unknown ord_id comes back as an error entry, not an
                // exception.
                Assert.True(client.setPreorderConfirmation(auth, new setPreorderConfirmationParams { ord_id = 501, status = true }).status);
                Assert.Empty(client.getOrders(auth, unconfirmed).orders);
                Assert.True(client.getOrder(auth, new getOrderParams { ord_id = 501 }).order.ord_preorder_confirmed);
                Assert.Equal("Unknown ord_id 9", client.getOrder(auth, new getOrderParams { ord_id = 9 }).errors.Single().err_description);
            }
        }

        [Fact]
        public void WrongKey_IsRefused()
        {
            using (Harness h = new Harness())
            {
                // Client is called only to seed the account. A second client sends the wrong key
                // and gets status false with error code "auth", and no day is stored.
                Client(h);
                setAllotmentReturn r = new api_ota { Url = h.Base + "valsano/" }.setAllotment(new AuthChannelManager { chmgr_login = "vn", chmgr_key = "bad" },
                    new setAllotmentParams { vr_id = 1, rp_id = 1, pr_date_range = new DateRange { start_ts = Ts(1), stop_ts = Ts(1) } });
                Assert.False(r.status);
                Assert.Equal("auth", r.errors.Single().err_code);
                Assert.Empty(h.State("valsano").Days);
            }
        }
    }
}
