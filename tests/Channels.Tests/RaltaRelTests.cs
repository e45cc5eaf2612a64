/*
 * Tests one channel plugin against a local ChannelServer, with the "rr"/"pw" account set up by
 * Service(). Properties, rate plans and rooms are XML elements carrying Id and Name, and on the
 * plugin side room and rate plan ids travel as strings such as "11" and "3". Writes go through the
 * same allotment, price and read-back forms as for the other channels, plus SetRatePlan with
 * weekday flags. Results are checked in the state's Days or through GetPriceForm.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ApiRezOnLine;
using KajWare.IxvaTo.PluginApiInterface;
using Xunit;
using static Channels.Tests.Harness;

namespace Channels.Tests
{
    public class RaltaRelTests
    {
        static DateTime D(int day) { return new DateTime(2027, 1, day); }

        /// <summary>
        /// The caller owns the returned Harness and must dispose it.
        /// </summary>
        static Harness Service()
        {
            Harness h = new Harness();
            h.State("raltarel").Accounts["rr"] = "pw";
            return h;
        }

        /// <summary>
        /// Returns the same dialog so that construction and filling fit in one expression.
        /// </summary>
        static T Fill<T>(T dialog, string roomType, DateTime from, DateTime till) where T : Form
        {
            Get<TextBox>(dialog, "tbRoomType").Text = roomType;
            Get<DateTimePicker>(dialog, "dtpFrom").Value = from;
            Get<DateTimePicker>(dialog, "dtpTill").Value = till;
            return dialog;
        }

        [Fact]
        public void ConnectsAndListsPropertiesRatePlansAndRooms()
        {
            using (Harness h = Service())
            {
                // The property Id 5 matches the hotel id passed to Tester below.
                h.State("raltarel").List("property").Add(XElement.Parse("<Hotel><Id>5</Id><Name>Hotel Morze</Name></Hotel>"));
                h.State("raltarel").List("rateplan").Add(XElement.Parse("<RatePlan><Id>3</Id><Name>Standard</Name></RatePlan>"));
                h.State("raltarel").List("roomtype").Add(XElement.Parse("<Room><Id>11</Id><Name>Double room</Name></Room>"));
                btnKonf tester = Tester("PluginRaltaRel.dll", h.Base + "raltarel/", "rr", "pw", 5);
                Click(tester, "btnPolacz_Click");
                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                // After connecting, cbHotelCode shows the property's name while HotelID stays the
                // number 5.
                Assert.Equal("Hotel Morze", Get<ComboBox>(tester, "cbHotelCode").Text);
                Assert.Equal(5, ipi.HotelID);
                Assert.Equal("3", ipi.ReatePlanID);
                DataTable rooms = (DataTable)Get<DataGridView>(Modal(() => Click(tester, "brnGetRooms_Click")), "dgvTabela").DataSource;
                // The room id comes back as an int, unlike the rate plan id, which is a string.
                Assert.Equal(new object[] { 11, "Double room" }, rooms.Rows[0].ItemArray);
                // btnKonfig_Click opens the plugin's own modal configuration form; it is checked
                // by full type name because the test does not reference that type.
                Assert.Equal("PluginRaltaRel.ConfigForm", Modal(() => Click(tester, "btnKonfig_Click")).GetType().FullName);
            }
        }

        [Fact]
        public void WrongPassword_IsRefusedWithTheServiceMessage()
        {
            using (Harness h = Service())
            {
                IPlugin ipi = Get<IPlugin>(Tester("PluginRaltaRel.dll", h.Base + "raltarel/", "rr", "bad", 5), "ipi");
                Assert.False(ipi.Connect());
                Assert.Equal("Invalid user name or password", ipi.Error);
                // Room type and rate plan are passed as their id strings; with the refused login
                // nothing is stored.
                Assert.False(ipi.SetPrice("11", "3", D(1), D(2), 10m));
                Assert.Empty(h.State("raltarel").Days);
            }
        }

        [Fact]
        public void SetPriceAndAllotment_IsReadBackThroughGetPrices()
        {
            using (Harness h = Service())
            {
                IPlugin ipi = Get<IPlugin>(Tester("PluginRaltaRel.dll", h.Base + "raltarel/", "rr", "pw", 5), "ipi");
                ipi.ReatePlanID = "3";
                SetPriceAndAllotmentForm both = Fill(new SetPriceAndAllotmentForm(ipi), "11", D(10), D(11));
                Get<NumericUpDown>(both, "nudPrice").Value = 150.25m;
                Get<NumericUpDown>(both, "nudAvailable").Value = 6;
                Click(both, "btnOK_Click");
                // The allotment range 11 to 12 overlaps the first write on day 11.
                SetAllotmentForm allotment = Fill(new SetAllotmentForm(ipi), "11", D(11), D(12));
                Get<NumericUpDown>(allotment, "nudAvailable").Value = 2;
                Click(allotment, "btnOK_Click");
                Assert.Equal("OK", Get<Label>(both, "lblWynik").Text);
                Assert.Equal("OK", Get<Label>(allotment, "lblWynik").Text);

                // Reads days 9 to 12, one day before and one day after the written nights.
                GetPriceForm get = Fill(new GetPriceForm(ipi), "11", D(9), D(12));
                Click(get, "btnOK_Click");
                DataTable rates = (DataTable)Get<DataGridView>(get, "dgvWynik").DataSource;
                // Day 11 keeps its price but takes the later allotment of 2, day 12 got only an
                // allotment so its price reads 0, and day 9, never written, yields no row. The
                // price is concatenated using the current culture, so these strings assume a dot
                // as the decimal separator.
                Assert.Equal(new[] { "10:150.25:6", "11:150.25:2", "12:0:2" },
                    rates.Rows.Cast<DataRow>().Select(r => ((DateTime)r["RateDate"]).Day + ":" + r["Price"] + ":" + r["Allotment"]));
            }
        }

        [Fact]
        public void SetRatePlan_SendsTheTuesdayFlag()
        {
            using (Harness h = Service())
            {
                IPlugin ipi = Get<IPlugin>(Tester("PluginRaltaRel.dll", h.Base + "raltarel/", "rr", "pw", 5), "ipi");
                // mon is a Monday, so the seven days up to mon+6 cover each weekday once.
                DateTime mon = new DateTime(2027, 3, 1);
                Rateplan plan = new Rateplan();
                // Only Tuesday is set true here; Thurday is set false and the other flags are left
                // at their defaults.
                plan.Dates.Add(new RateplanPeriod { sync_room_id = "11", from = mon, to = mon.AddDays(6), price = 200m, Tuesday = true, Thurday = false });
                Assert.True(ipi.SetRatePlan(plan, "3"));
                // Exactly one night is stored, mon+1, the Tuesday, so only the flagged weekdays of
                // the period reach the service.
                Assert.Equal(new[] { mon.AddDays(1) }, h.State("raltarel").Days.Keys.Select(k => k.Item3));
            }
        }

        [Fact]
        public void GetOrders_BuildsOrderDataSet_SetOrdersConfirms()
        {
            using (Harness h = Service())
            {
                h.State("raltarel").List("booking").Add(XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bookings", "raltarel.xml")));
                btnKonf tester = Tester("PluginRaltaRel.dll", h.Base + "raltarel/", "rr", "pw", 5);
                Form shown = Modal(() => Click(tester, "btnGetOrders_Click"));

                DataSet ds = ((DataTable)((DataGridView)Get<TabControl>(shown, "tcTabele").TabPages[0].Controls[0]).DataSource).DataSet;
                DataRow order = ds.Tables["Order"].Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { "RR-4001", "Confirmed", "2", 500m, "30-001 Kraków", "Arriving by train :)" },
                    new[] { "OrderID", "Status", "NoNights", "Paid", "City", "Comments" }.Select(c => order[c]));
                DataRow room = order.GetChildRows("tabOrd_tabRooms")[0].GetChildRows("tabRooms_Room").Single();
                // 2 rooms at 240 make 480, not the order's 500: the total is spread over the rooms.
                Assert.Equal(new object[] { "3", "11", 2, 250m, "Breakfast" }, new[] { "RatePlanId", "RoomTypeID", "NumberOfRooms", "RoomPrice", "MealType" }.Select(c => room[c]));
                // There are two price rows, one for each of the order's two nights.
                Assert.Equal(2, room.GetChildRows("Room_Prices")[0].GetChildRows("Prices_Price").Length);
                // Confirming the downloaded id must succeed.
                Assert.True(Get<IPlugin>(tester, "ipi").SetOrders(new[] { "RR-4001" }));
            }
        }
    }
}
