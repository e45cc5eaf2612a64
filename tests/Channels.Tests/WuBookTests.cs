/*
 * Tests the WuBook plug-in against the "wubook" handler in Harness, which answers XML-RPC. Service
 * state is seeded as XML-RPC structs (Item) or as held days (Set). The tests cover token handling
 * on connect, room listing, combined and batched price/allotment writes, per-day reads, and order
 * listing with confirmation. Dates count from today, and the combined-call test reads the server
 * log to see which remote method names were sent.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ApiRezOnLine;
using ChannelService;
using KajWare.IxvaTo.PluginApiInterface;
using Xunit;
using static Channels.Tests.Harness;

namespace Channels.Tests
{
    public class WuBookTests
    {
        /// <summary>
        /// Ten days after today, so every asserted date is compared against Start and not against
        /// fixed strings.
        /// </summary>
        static readonly DateTime Start = DateTime.Today.AddDays(10);

        /// <summary>
        /// Builds an XML-RPC struct with int member id and string member name. The name is joined
        /// into the markup as is, so it must not contain markup characters.
        /// </summary>
        static XElement Item(int id, string name)
        {
            return XElement.Parse("<struct><member><name>id</name><value><int>" + id + "</int></value></member>" +
                "<member><name>name</name><value><string>" + name + "</string></value></member></struct>");
        }

        /// <summary>
        /// The service password is always "pw", and the tester uses hotel 77. The password argument
        /// lets a test log in with a wrong one.
        /// </summary>
        static btnKonf WuBook(Harness h, string password)
        {
            h.State("wubook").Accounts["ewa"] = "pw";
            return Tester("PluginWuBook.dll", h.Base + "wubook/", "ewa", password, 77);
        }

        static T Fill<T>(T dialog, string roomType, DateTime from, DateTime till) where T : Form
        {
            Get<TextBox>(dialog, "tbRoomType").Text = roomType;
            Get<DateTimePicker>(dialog, "dtpFrom").Value = from;
            Get<DateTimePicker>(dialog, "dtpTill").Value = till;
            return dialog;
        }

        [Fact]
        public void Connect_AcquiresTokenAndRatePlans_ReleasesExpiredToken_RefusesWrongPassword()
        {
            using (Harness h = new Harness())
            {
                // A single plan with id 5, which connecting makes the plug-in's ReatePlanID (as
                // the string "5") and lists in cbRatePlan.
                h.State("wubook").List("plan").Add(Item(5, "Standard"));
                btnKonf tester = WuBook(h, "pw");
                Click(tester, "btnPolacz_Click");
                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                Assert.True(Get<Label>(tester, "lblPolaczono").Visible);
                Assert.Equal("5", ipi.ReatePlanID);
                Assert.Equal("Standard", ((DataRowView)Get<ComboBox>(tester, "cbRatePlan").Items[0])["RateName"]);
                // The service keeps the issued tokens in its "token" list, and Single requires
                // exactly one after the first connect.
                string first = h.State("wubook").List("token").Single().Value;

                ((WuBookHandler)h.Server.Handlers["wubook"]).TokenUses = 2;
                Assert.True(ipi.Connect());
                Assert.NotEqual(first, h.State("wubook").List("token").Single().Value);

                // A second tester on the same harness with a wrong password. Connect fails with
                // the service's message in Error, and GetRoomTypes then gives null.
                IPlugin wrong = Get<IPlugin>(WuBook(h, "bad"), "ipi");
                Assert.False(wrong.Connect());
                Assert.Contains("Invalid login", wrong.Error);
                Assert.Null(wrong.GetRoomTypes());
            }
        }

        [Fact]
        public void GetRooms_ShowsTheChannelsRoomTypes()
        {
            using (Harness h = new Harness())
            {
                // Rooms come back in the order they were seeded, 11 then 12.
                h.State("wubook").List("room").Add(Item(11, "Double"));
                h.State("wubook").List("room").Add(Item(12, "Single"));
                Form shown = Modal(() => Click(WuBook(h, "pw"), "brnGetRooms_Click"));
                DataTable rooms = (DataTable)Get<DataGridView>(shown, "dgvTabela").DataSource;
                Assert.Equal(new[] { "11 Double", "12 Single" }, rooms.Rows.Cast<DataRow>().Select(r => r["ID"] + " " + r["Description"]));
            }
        }

        [Fact]
        public void SetPriceAndAllotment_GoesInOneArrayCall_SetAllotmentByDayFromTheStart()
        {
            using (Harness h = new Harness())
            {
                // The server log is read right after the combined call, so the method-name checks
                // cover only that call: update_sparse_rooms_values must be sent and
                // update_rooms_values must not.
                StringWriter log = new StringWriter();
                h.Server.Log = log;
                IPlugin ipi = Get<IPlugin>(WuBook(h, "pw"), "ipi");
                SetPriceAndAllotmentForm both = Fill(new SetPriceAndAllotmentForm(ipi), "11", Start, Start.AddDays(2));
                Get<NumericUpDown>(both, "nudPrice").Value = 120.5m;
                Get<NumericUpDown>(both, "nudAvailable").Value = 3;
                Click(both, "btnOK_Click");
                string sent = log.ToString();
                // The allotment-only call covers room 12 for the second and third day only. Room
                // 11 ends with three days at 120.5 and 3. Room 12 has just those two days, with
                // allotment 1 and a null price, so no price was sent for it.
                SetAllotmentForm allotment = Fill(new SetAllotmentForm(ipi), "12", Start.AddDays(1), Start.AddDays(2));
                Get<NumericUpDown>(allotment, "nudAvailable").Value = 1;
                Click(allotment, "btnOK_Click");

                Assert.Equal("OK", Get<Label>(both, "lblWynik").Text);
                Assert.Equal("OK", Get<Label>(allotment, "lblWynik").Text);
                Assert.Contains("update_sparse_rooms_values", sent);
                Assert.DoesNotContain("update_rooms_values", sent);
                var days = h.State("wubook").Days;
                Assert.Equal(3, days.Count(d => d.Key.Item1 == "11" && d.Value.Price == 120.5m && d.Value.Allotment == 3));
                Assert.Equal(new[] { Start.AddDays(1), Start.AddDays(2) }, days.Where(d => d.Key.Item1 == "12").Select(d => d.Key.Item3));
                Assert.All(days.Where(d => d.Key.Item1 == "12"), d => { Assert.Equal(1, d.Value.Allotment); Assert.Null(d.Value.Price); });
            }
        }

        [Fact]
        public void PriceAndAllotList_SendsOnlyTheValuesGiven_InEveryBatch()
        {
            using (Harness h = new Harness())
            {
                IPlugin ipi = Get<IPlugin>(WuBook(h, "pw"), "ipi");
                // 25 single-day entries, one per room: even rooms carry only price 80 and odd
                // rooms only an allotment equal to their number. All 25 rooms get a day. Room 2
                // has no allotment and room 25 no price, so a missing value is not sent as zero.
                PriceAndAllot[] list = Enumerable.Range(1, 25).Select(room => new PriceAndAllot { roomType = room.ToString(), dtFrom = Start, dtTill = Start,
                    price = room % 2 == 0 ? 80m : (decimal?)null, available = room % 2 == 1 ? room : (int?)null }).ToArray();
                Assert.True(ipi.SetPriceAndAllotment(list));
                var days = h.State("wubook").Days.ToDictionary(d => d.Key.Item1, d => d.Value);
                Assert.Equal(25, days.Count);
                Assert.Equal(80m, days["2"].Price);
                Assert.Null(days["2"].Allotment);
                Assert.Equal(25, days["25"].Allotment);
                Assert.Null(days["25"].Price);
            }
        }

        [Fact]
        public void GetPrice_ShowsTheHeldPricesAndAllotmentsPerDay()
        {
            using (Harness h = new Harness())
            {
                // Holds price 99.5 and allotment 4 for room 11 on Start and the next day.
                // ReatePlanID is set by hand because no connect happens before the read.
                h.State("wubook").Set("11", "", Start, Start.AddDays(1), 99.5m, 4);
                IPlugin ipi = Get<IPlugin>(WuBook(h, "pw"), "ipi");
                ipi.ReatePlanID = "5";
                GetPriceForm form = Fill(new GetPriceForm(ipi), "11", Start, Start.AddDays(1));
                Click(form, "btnOK_Click");
                DataTable rates = (DataTable)Get<DataGridView>(form, "dgvWynik").DataSource;
                // The read returns a table named RatesInfo with typed columns: DateTime RateDate,
                // decimal Price, int Allotment and int RoomTypeID.
                Assert.Equal("RatesInfo", rates.TableName);
                Assert.Equal(new[] { Start, Start.AddDays(1) }, rates.Rows.Cast<DataRow>().Select(r => (DateTime)r["RateDate"]));
                Assert.All(rates.Rows.Cast<DataRow>(), r => { Assert.Equal(99.5m, r["Price"]); Assert.Equal(4, r["Allotment"]); Assert.Equal(11, r["RoomTypeID"]); });
            }
        }

        [Fact]
        public void GetPrice_DayWithoutPrice_DoesNotShiftLaterDays()
        {
            using (Harness h = new Harness())
            {
                // Start has an allotment but no price, and the next day has both. Only the next
                // day comes back, under its own date, so a day without a price does not move later
                // values onto earlier dates.
                h.State("wubook").Set("11", "", Start, Start, null, 4);
                h.State("wubook").Set("11", "", Start.AddDays(1), Start.AddDays(1), 99.5m, 4);
                IPlugin ipi = Get<IPlugin>(WuBook(h, "pw"), "ipi");
                DataTable rates = ipi.GetPriceAndAllotment("11", "5", Start, Start.AddDays(1));
                Assert.Equal(new[] { Start.AddDays(1) }, rates.Rows.Cast<DataRow>().Select(r => (DateTime)r["RateDate"]));
            }
        }

        [Fact]
        public void GetOrders_BuildsTheOrderDataSet_SetOrdersMarksThemRead()
        {
            using (Harness h = new Harness())
            {
                // The booking template's two nightly prices, 140.5 and 150, add up to 290.5, which
                // is the order's Paid and the room's RoomPrice. The rows are reached through the
                // relations tabOrd_tabRooms, tabRooms_Room, Room_Prices and Prices_Price.
                h.State("wubook").List("booking").Add(XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bookings", "wubook.xml")));
                btnKonf tester = WuBook(h, "pw");
                Form shown = Modal(() => Click(tester, "btnGetOrders_Click"));
                DataSet ds = ((DataTable)((DataGridView)Get<TabControl>(shown, "tcTabele").TabPages[0].Controls[0]).DataSource).DataSet;

                DataRow order = ds.Tables["Order"].Rows.Cast<DataRow>().Single();
                Assert.Equal("3001", order["OrderID"]);
                Assert.Equal("2", order["NoNights"]);
                Assert.Equal(290.5m, order["Paid"]);
                Assert.Equal("Confirmed", order["Status"]);
                Assert.Equal("Booking.com", order["Partner"]);
                Assert.Equal("BC-77 Late arrival.", order["Comments"]);
                DataRow room = order.GetChildRows("tabOrd_tabRooms")[0].GetChildRows("tabRooms_Room").Single();
                Assert.Equal("11", room["RoomTypeID"]);
                Assert.Equal(2, room["NumberOfAdults"]);
                Assert.Equal(290.5m, room["RoomPrice"]);
                DataRow[] prices = room.GetChildRows("Room_Prices")[0].GetChildRows("Prices_Price");
                Assert.Equal(new[] { 140.5m, 150m }, prices.Select(p => (decimal)p["Price"]));
                Assert.Equal(new DateTime(2027, 2, 6), prices[1]["Date"]);

                // Confirming 3001 records it in the service's Confirmed list, and GetOrder then
                // returns no orders. The same form is reused with the unknown ID 9, and the
                // service's error text appears in lblWynik.
                SetOrdersForm confirm = new SetOrdersForm(Get<IPlugin>(tester, "ipi"));
                Get<TextBox>(confirm, "tbOrderIDs").Text = "3001";
                Click(confirm, "btnOK_Click");
                Assert.Equal("OK", Get<Label>(confirm, "lblWynik").Text);
                Assert.Contains("3001", h.State("wubook").Confirmed);
                Assert.Empty(Get<IPlugin>(tester, "ipi").GetOrder().Tables["Order"].Rows);

                Get<TextBox>(confirm, "tbOrderIDs").Text = "9";
                Click(confirm, "btnOK_Click");
                Assert.Contains("Unknown booking 9", Get<Label>(confirm, "lblWynik").Text);
            }
        }
    }
}
