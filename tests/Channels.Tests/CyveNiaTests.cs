/*
 * Exercises one channel plugin against a local ChannelServer. The tests cover connecting and
 * listing rate plans and room types, refused logins, allotments and prices written per night, a
 * price written under a comma-decimal culture, and reservations downloaded into the order DataSet.
 * Service() registers the "hs"/"pw" account before any plugin is created, and each test disposes
 * its Harness through using. Rate plans, room types and bookings go into the state lists as
 * XElements before the tester connects. Results are read back from the state's Days and from the
 * grids and DataSets the forms show.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ApiRezOnLine;
using KajWare.IxvaTo.PluginApiInterface;
using Xunit;
using static Channels.Tests.Harness;

namespace Channels.Tests
{
    public class CyveNiaTests
    {
        static DateTime D(int day) { return new DateTime(2027, 1, day); }

        /// <summary>
        /// Returns a started Harness that already holds the login used by every test here; the
        /// caller owns it and must dispose it to stop the server.
        /// </summary>
        static Harness Service()
        {
            Harness h = new Harness();
            h.State("cyvenia").Accounts["hs"] = "pw";
            return h;
        }

        [Fact]
        public void ConnectsAndListsRatePlansAndRoomTypes()
        {
            using (Harness h = Service())
            {
                // Rate plans and room types are elements whose ItemCode attribute is the id and
                // whose text is the name, as the asserts below read them back.
                h.State("cyvenia").List("rateplan").Add(XElement.Parse("<RatePlan ItemCode='BAR'>Best rate</RatePlan>"));
                h.State("cyvenia").List("roomtype").Add(XElement.Parse("<RoomType ItemCode='DBL'>Double room</RoomType>"));
                btnKonf tester = Tester("CyveNia.dll", h.Base + "cyvenia/", "hs", "pw", 1);
                Click(tester, "btnPolacz_Click");
                // A visible lblPolaczono is taken as the sign that connecting succeeded.
                Assert.True(Get<Label>(tester, "lblPolaczono").Visible);
                // After connecting, ReatePlanID holds the ItemCode of the single rate plan listed.
                Assert.Equal("BAR", Get<IPlugin>(tester, "ipi").ReatePlanID);
                DataTable rooms = (DataTable)Get<DataGridView>(Modal(() => Click(tester, "brnGetRooms_Click")), "dgvTabela").DataSource;
                // Each room row holds exactly the id and the name, in that order.
                Assert.Equal(new object[] { "DBL", "Double room" }, rooms.Rows[0].ItemArray);
            }
        }

        [Fact]
        public void Connect_WithNoRatePlans_LeavesTheListEmpty()
        {
            using (Harness h = Service())
            {
                btnKonf tester = Tester("CyveNia.dll", h.Base + "cyvenia/", "hs", "pw", 1);
                // The value is set before the click and reset right after it, ahead of the
                // asserts, so the static is back to "0" for later tests even if an assert fails.
                Settings.Glowne.rateID = "BAR";
                Click(tester, "btnPolacz_Click");
                Settings.Glowne.rateID = "0";
                Assert.True(Get<Label>(tester, "lblPolaczono").Visible);
                // With no rate plan on the service, the combo stays empty even though a saved
                // rateID was present.
                Assert.Empty(Get<ComboBox>(tester, "cbRatePlan").Items);
            }
        }

        [Fact]
        public void WsSecurityHeaderCarriesTheLogin_WrongPasswordIsRefused()
        {
            using (Harness h = Service())
            {
                IPlugin ipi = Get<IPlugin>(Tester("CyveNia.dll", h.Base + "cyvenia/", "hs", "pw", 1), "ipi");
                Assert.True(ipi.Connect());
                ipi.Password = "wrong";
                Assert.False(ipi.Connect());
                // Once the password is wrong, writes fail as well, and Days stays empty.
                Assert.False(ipi.SetAllotment("DBL", "BAR", D(1), D(1), 2));
                Assert.Empty(h.State("cyvenia").Days);
            }
        }

        [Fact]
        public void SetAllotmentAndPrice_ServiceHoldsEveryNight()
        {
            using (Harness h = Service())
            {
                IPlugin ipi = Get<IPlugin>(Tester("CyveNia.dll", h.Base + "cyvenia/", "hs", "pw", 1), "ipi");
                // ReatePlanID is set by hand because this test never clicks btnPolacz_Click.
                ipi.ReatePlanID = "BAR";
                SetAllotmentForm allotment = new SetAllotmentForm(ipi);
                Get<TextBox>(allotment, "tbRoomType").Text = "DBL";
                Get<DateTimePicker>(allotment, "dtpFrom").Value = D(10);
                Get<DateTimePicker>(allotment, "dtpTill").Value = D(11);
                Get<NumericUpDown>(allotment, "nudAvailable").Value = 5;
                Click(allotment, "btnOK_Click");
                Assert.Equal("OK", Get<Label>(allotment, "lblWynik").Text);
                // One SGL night with only a price; its explicit reatePlanID BAR becomes the second
                // part of its Days key.
                Assert.True(ipi.SetPriceAndAllotment(new[] { new PriceAndAllot { roomType = "SGL", reatePlanID = "BAR", dtFrom = D(12), dtTill = D(12), price = 88.5m } }));

                var days = h.State("cyvenia").Days;
                // Each entry is rendered as room/day/allotment. A null Allotment concatenates as
                // an empty string, so the price-only SGL night gives "SGL/12/", and the inclusive
                // range 10 to 11 yields two nights of 5.
                Assert.Equal(new[] { "DBL/10/5", "DBL/11/5", "SGL/12/" }, days.Select(d => d.Key.Item1 + "/" + d.Key.Item3.Day + "/" + d.Value.Allotment));
                Assert.Equal("BAR", days.Last().Key.Item2);
                Assert.Equal(88.5m, days.Last().Value.Price);
            }
        }

        [Fact]
        public void SetPrice_UnderCommaCulture_StoresThePriceOnItsDay()
        {
            using (Harness h = Service())
            {
                IPlugin ipi = Get<IPlugin>(Tester("CyveNia.dll", h.Base + "cyvenia/", "hs", "pw", 1), "ipi");
                var saved = System.Threading.Thread.CurrentThread.CurrentCulture;
                // pl-PL uses a comma as its decimal separator, so any culture-bound formatting of
                // 88.5 would show up here; the saved culture is restored in finally whatever the
                // outcome.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pl-PL");
                try { Assert.True(ipi.SetPrice("SGL", "BAR", D(12), D(12), 88.5m)); }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = saved; }
                // Single() requires exactly one stored night, and it must be on day 12 with the
                // full 88.5.
                var day = h.State("cyvenia").Days.Single();
                Assert.Equal(D(12), day.Key.Item3);
                Assert.Equal(88.5m, day.Value.Price);
            }
        }

        [Fact]
        public void GetOrders_ParsesOtaReservationsIntoOrderDataSet()
        {
            using (Harness h = Service())
            {
                XElement booking = XElement.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bookings", "cyvenia.xml"));
                // XElement's copy constructor makes a deep copy, so the changes below touch only
                // the second booking.
                XElement cancelled = new XElement(booking);
                cancelled.SetAttributeValue("UniqueID", "CY-3002");
                cancelled.SetAttributeValue("ResStatus", "Cancel");
                cancelled.Element("ResGlobalInfo").Element("Guarantee").SetAttributeValue("GuaranteeType", "CC");
                // Both reservations go in together, and their order in the list is the order
                // expected in the Order table.
                h.State("cyvenia").List("booking").AddRange(new[] { booking, cancelled });
                btnKonf tester = Tester("CyveNia.dll", h.Base + "cyvenia/", "hs", "pw", 1);
                Form shown = Modal(() => Click(tester, "btnGetOrders_Click"));

                DataSet ds = ((DataTable)((DataGridView)Get<TabControl>(shown, "tcTabele").TabPages[0].Controls[0]).DataSource).DataSet;
                DataRow[] orders = ds.Tables["Order"].Rows.Cast<DataRow>().ToArray();
                // The first reservation maps to a Confirmed order from day 10 paying 100, with
                // Comments ending in a line break.
                Assert.Equal(new object[] { "CY-3001", "Confirmed", D(10), 100m, "Długa 5", "Quiet room, please." + Environment.NewLine },
                    new[] { "OrderID", "Status", "BookFrom", "Paid", "Address", "Comments" }.Select(c => orders[0][c]));
                // The cancelled reservation is expected with Paid 0 and BookFrom equal to
                // DateTime.Today, so this assert depends on the date of the run.
                Assert.Equal(new object[] { "CY-3002", "Cancelled", DateTime.Today, 0m }, new[] { "OrderID", "Status", "BookFrom", "Paid" }.Select(c => orders[1][c]));
                Assert.Equal("0", orders[1]["NoNights"]);
                DataRow room = orders[0].GetChildRows("tabOrd_tabRooms")[0].GetChildRows("tabRooms_Room").Single();
                // NoNights is an int on the room row but a string on the order row; three nights
                // at 100 give the RoomPrice of 300.
                Assert.Equal(new object[] { "BAR", "DBL", 3, 300m, 2 }, new[] { "RatePlanId", "RoomTypeID", "NoNights", "RoomPrice", "NumberOfAdults" }.Select(c => room[c]));
                DataRow[] prices = room.GetChildRows("Room_Prices")[0].GetChildRows("Prices_Price");
                Assert.Equal(new[] { 100m, 100m, 100m }, prices.Select(p => (decimal)p["Price"]));
                // The three price rows start at the arrival on day 10, so the third one is the
                // night of day 12.
                Assert.Equal(D(12), prices[2]["Date"]);
            }
        }
    }
}
