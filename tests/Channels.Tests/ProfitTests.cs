/*
 * Tests one channel plugin against a local ChannelServer, building rate plans, room types and
 * bookings as XML in the OTA namespace. Profit() registers the account and creates the tester with
 * hotel id 12. The tests then drive the forms or IPlugin and compare the results with the state's
 * Days, its Confirmed list and the DataSet from GetOrder. Amounts in the booking XML are in minor
 * units and come out divided by 100 and spread over the nights; for example, a total of 30000 over
 * two nights gives 150 per night.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ApiRezOnLine;
using KajWare.IxvaTo.PluginApiInterface;
using Xunit;
using static Channels.Tests.ChannelTests;
using static Channels.Tests.Harness;

namespace Channels.Tests
{
    public class ProfitTests
    {
        /// <summary>
        /// Rate plans, room types and booking parts are created or looked up in this namespace; a
        /// name without it would not match those elements.
        /// </summary>
        static readonly XNamespace ota = "http://www.opentravel.org/OTA/2003/05";

        /// <summary>
        /// Uses a different month from the other test classes.
        /// </summary>
        static DateTime D(int day) { return new DateTime(2027, 3, day); }

        /// <summary>
        /// The account is registered before Tester so that it already exists when the tester's
        /// handlers run.
        /// </summary>
        static btnKonf Profit(Harness h)
        {
            h.State("profit").Accounts["hotel"] = "pw";
            return Tester("PluginProfit.dll", h.Base + "profit/", "hotel", "pw", 12);
        }

        static DataTable Grid(Form form, string name)
        {
            return (DataTable)Get<DataGridView>(form, name).DataSource;
        }

        [Fact]
        public void Connect_ListsRatePlansAndRoomTypes()
        {
            using (Harness h = new Harness())
            {
                // For a rate plan, RatePlanCode is the id and Description/Text is the name shown
                // in the combo.
                h.State("profit").List("rateplan").Add(new XElement(ota + "RatePlan", new XAttribute("RatePlanCode", "BB"),
                    new XElement(ota + "Description", new XElement(ota + "Text", "Bed & breakfast"))));
                // For a room type, a SellableProduct marked IsRoom carries InvCode and the room's
                // RoomType, and its Description text becomes the room name.
                h.State("profit").List("roomtype").Add(new XElement(ota + "SellableProduct", new XAttribute("InvCode", "DBL"), new XAttribute("IsRoom", "true"),
                    new XElement(ota + "GuestRoom", new XElement(ota + "Room", new XAttribute("RoomType", "DBL"))),
                    new XElement(ota + "Description", new XElement(ota + "Text", "Double room"))));
                btnKonf tester = Profit(h);
                Click(tester, "btnPolacz_Click");
                Assert.Equal("BB", Get<IPlugin>(tester, "ipi").ReatePlanID);
                Assert.Equal("Bed & breakfast", ((DataRowView)Get<ComboBox>(tester, "cbRatePlan").Items[0])["RateName"]);
                DataRow room = Grid(Modal(() => Click(tester, "brnGetRooms_Click")), "dgvTabela").Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { "DBL", "Double room" }, room.ItemArray);
            }
        }

        [Fact]
        public void SetPriceAndAllotment_HeldAndReadBackPerNight()
        {
            using (Harness h = new Harness())
            {
                IPlugin ipi = Get<IPlugin>(Profit(h), "ipi");
                ipi.ReatePlanID = "BB";
                SetPriceAndAllotmentForm form = Fill(new SetPriceAndAllotmentForm(ipi), "DBL", D(1), D(2));
                Get<NumericUpDown>(form, "nudPrice").Value = 180;
                Get<NumericUpDown>(form, "nudAvailable").Value = 5;
                Click(form, "btnOK_Click");
                Assert.Equal("OK", Get<Label>(form, "lblWynik").Text);
                // Days keys are (room, rate plan, date). The allotment is stored under an empty
                // rate plan and the price under BB, so availability is kept per room type.
                Assert.Equal(5, h.State("profit").Days[Tuple.Create("DBL", "", D(2))].Allotment);
                Assert.Equal(180m, h.State("profit").Days[Tuple.Create("DBL", "BB", D(2))].Price);

                // Reading days 1 to 3 covers one night more than was written.
                GetPriceForm read = Fill(new GetPriceForm(ipi), "DBL", D(1), D(3));
                Click(read, "btnOK_Click");
                DataTable rates = Grid(read, "dgvWynik");
                // Every day in the range gets a row; day 3 had nothing written and reads back as
                // allotment 0 and price 0.
                Assert.Equal(new[] { 5, 5, 0 }, rates.Rows.Cast<DataRow>().Select(r => (int)r["Allotment"]));
                Assert.Equal(new[] { 180m, 180m, 0m }, rates.Rows.Cast<DataRow>().Select(r => (decimal)r["Price"]));
                Assert.Equal(D(3), rates.Rows[2]["RateDate"]);
            }
        }

        [Fact]
        public void SetPriceAndSetOrders_RefusedLoginIsFalse()
        {
            using (Harness h = new Harness())
            {
                IPlugin ipi = Get<IPlugin>(Profit(h), "ipi");
                // The password is changed on the plugin that is already loaded; both calls below
                // must fail and store nothing.
                ipi.Password = "bad";
                Assert.False(ipi.SetPrice("DBL", "BB", D(1), D(2), 180m));
                Assert.False(ipi.SetOrders(new[] { "[5001]-[2026-12-12]" }));
                Assert.Empty(h.State("profit").Days);
            }
        }

        [Fact]
        public void GetOrder_ReadsAmountsInMinorUnitsWithAdditions_SetOrdersConfirms()
        {
            using (Harness h = new Harness())
            {
                h.State("profit").List("booking").Add(Booking("profit"));
                btnKonf tester = Profit(h);
                DataSet ds = Shown(Modal(() => Click(tester, "btnGetOrders_Click")));
                DataRow order = ds.Tables["Order"].Rows.Cast<DataRow>().Single();
                // The order id keeps the service's bracketed form, and SetOrders later takes it
                // back unchanged.
                Assert.Equal("[5001]-[2026-12-12]", order["OrderID"]);
                // Paid 340 equals the two nightly prices of 170.
                Assert.Equal(340m, order["Paid"]);
                Assert.Equal("2", order["NoNights"]);
                Assert.Equal(new object[] { "Ewa", "Lis", "+48 602 300 400", "PL", "Confirmed" },
                    new[] { order["FirstName"], order["LastName"], order["Telephone"], order["CountryCode"], order["Status"] });
                DataRow room = order.GetChildRows("tabOrd_tabRooms")[0].GetChildRows("tabRooms_Room").Single();
                Assert.Equal("BB", room["RatePlanId"]);
                Assert.Equal(340m, room["RoomPrice"]);
                Assert.Equal(new[] { 170m, 170m }, room.GetChildRows("Room_Prices")[0].GetChildRows("Prices_Price").Select(p => (decimal)p["Price"]));
                DataRow[] additions = room.GetChildRows("Room_Additions")[0].GetChildRows("Additions_Addition");
                // Additions form a separate child table of the room, with one row per night at 20.
                Assert.Equal(new[] { 20m, 20m }, additions.Select(a => (decimal)a["Price"]));
                Assert.Equal("Breakfast", additions[0]["Addition"]);

                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                SetOrdersForm confirm = new SetOrdersForm(ipi);
                Get<TextBox>(confirm, "tbOrderIDs").Text = "[5001]-[2026-12-12]";
                Click(confirm, "btnOK_Click");
                Assert.Contains("[5001]-[2026-12-12]", h.State("profit").Confirmed);
                // Once confirmed, the booking is no longer returned, so a new GetOrder yields an
                // empty Order table.
                Assert.Equal(0, ipi.GetOrder().Tables["Order"].Rows.Count);
            }
        }

        [Fact]
        public void GetOrder_CancelThenRebookIsModified_PaidSpreadOverNights()
        {
            using (Harness h = new Harness())
            {
                // Two copies of the same fixture: the first becomes the cancellation of the
                // original reservation id.
                XElement cancel = Booking("profit"), rebook = Booking("profit");
                cancel.SetAttributeValue("ResStatus", "Cancel");
                // The rebooking gets a new reservation id and a total of 30000 minor units.
                rebook.Descendants(ota + "HotelReservationID").Single().SetAttributeValue("ResID_Value", "[5001]-[2026-12-13]");
                rebook.Element(ota + "ResGlobalInfo").Element(ota + "Total").SetAttributeValue("AmountAfterTax", "30000");
                h.State("profit").List("booking").AddRange(new[] { cancel, rebook });
                // GetOrder is called directly; the cancellation and the rebooking are expected to
                // merge into one Modified order under the new id.
                DataSet ds = Get<IPlugin>(Profit(h), "ipi").GetOrder();

                DataRow order = ds.Tables["Order"].Rows.Cast<DataRow>().Single();
                Assert.Equal("Modified", order["Status"]);
                Assert.Equal("[5001]-[2026-12-13]", order["OrderID"]);
                // During GetOrder, only the cancelled id is confirmed on the service.
                Assert.Equal(new[] { "[5001]-[2026-12-12]" }, h.State("profit").Confirmed);
                // 30000 minor units become 300, which gives 150 for each of the two nights.
                Assert.Equal(300m, ds.Tables["Room"].Rows[0]["RoomPrice"]);
                Assert.Equal(new[] { 150m, 150m }, ds.Tables["Price"].Rows.Cast<DataRow>().Select(p => (decimal)p["Price"]));
            }
        }
    }
}
