/*
 * Tests two channel plug-ins, SleepOK and Update247, with the same pattern. Channel seeds an
 * account and a DBL room type under a channel key and builds a tester for hotel 7. The tests then
 * drive its dialogs and check the dialog grids and the service state in Harness. Fill, Booking and
 * Shown come from ChannelTests through a static import. The confirm tests depend on call order:
 * list the orders, confirm one through SetOrdersForm, then call GetOrder again and expect no
 * orders.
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
    public class SleepOKUpdate247Tests
    {
        /// <summary>
        /// Days of February 2027, so the expected date strings stay fixed.
        /// </summary>
        static DateTime D(int day) { return new DateTime(2027, 2, day); }

        /// <summary>The tester with the plug-in of the channel, its account and a room type put in.</summary>
        static btnKonf Channel(Harness h, string channel, string dll)
        {
            // The channel name serves both as the state key and as the URL path under h.Base. The
            // password is always "pw", and the tester gets hotel 7.
            h.State(channel).Accounts["ola"] = "pw";
            h.State(channel).List("roomtype").Add(XElement.Parse("<RoomType><ID>DBL</ID><Description>Double room</Description></RoomType>"));
            return Tester(dll, h.Base + channel + "/", "ola", "pw", 7);
        }

        /// <summary>
        /// Casts the grid's DataSource to DataTable; the cast throws if the grid is bound to
        /// anything else.
        /// </summary>
        static DataTable Grid(Form form, string name)
        {
            return (DataTable)Get<DataGridView>(form, name).DataSource;
        }

        /// <summary>
        /// Sends one order ID and asserts "OK" at once, so a failed confirmation stops the test
        /// here and not at the later order checks.
        /// </summary>
        static void Confirm(IPlugin ipi, string id)
        {
            SetOrdersForm form = new SetOrdersForm(ipi);
            Get<TextBox>(form, "tbOrderIDs").Text = id;
            Click(form, "btnOK_Click");
            Assert.Equal("OK", Get<Label>(form, "lblWynik").Text);
        }

        [Fact]
        public void SleepOK_ConnectsAndListsRoomTypesAndRatePlans()
        {
            using (Harness h = new Harness())
            {
                // The rate plan is seeded before Channel builds the tester, so the plug-in can
                // read it when it connects.
                h.State("sleepok").List("rateplan").Add(XElement.Parse("<RatePlan><RatePlanID>STD</RatePlanID><RateName>Standard</RateName></RatePlan>"));
                btnKonf tester = Channel(h, "sleepok", "PluginSleepOK.dll");
                Click(tester, "btnPolacz_Click");
                Assert.True(Get<Label>(tester, "lblPolaczono").Visible);
                Assert.Equal("Double room", Grid(Modal(() => Click(tester, "brnGetRooms_Click")), "dgvTabela").Rows[0]["Description"]);
                Assert.Equal("Standard", Get<IPlugin>(tester, "ipi").GetRatePlans().Rows[0]["RateName"]);
            }
        }

        [Fact]
        public void SleepOK_PricesAndAllotments_HeldAndReadBack()
        {
            using (Harness h = new Harness())
            {
                IPlugin ipi = Get<IPlugin>(Channel(h, "sleepok", "PluginSleepOK.dll"), "ipi");
                // Price 210.5 and allotment 2 are set for 1–2 Feb, then price 190 for 2–3 Feb. A
                // read over 1–5 Feb returns only the three days that hold values. Day 2 keeps
                // allotment 2 under its new price, and day 3 has a price but an empty allotment;
                // every value comes back as a string.
                SetPriceAndAllotmentForm both = Fill(new SetPriceAndAllotmentForm(ipi), "DBL", D(1), D(2));
                Get<NumericUpDown>(both, "nudPrice").Value = 210.5m;
                Get<NumericUpDown>(both, "nudAvailable").Value = 2;
                Click(both, "btnOK_Click");
                SetPriceForm price = Fill(new SetPriceForm(ipi), "DBL", D(2), D(3));
                Get<NumericUpDown>(price, "nudPrice").Value = 190;
                Click(price, "btnOK_Click");
                Assert.Equal("OK", Get<Label>(both, "lblWynik").Text);
                Assert.Equal("OK", Get<Label>(price, "lblWynik").Text);

                GetPriceForm read = Fill(new GetPriceForm(ipi), "DBL", D(1), D(5));
                Click(read, "btnOK_Click");
                DataRow[] rates = Grid(read, "dgvWynik").Rows.Cast<DataRow>().ToArray();
                Assert.Equal(new[] { "2027-02-01", "2027-02-02", "2027-02-03" }, rates.Select(r => r["RateDate"]));
                Assert.Equal(new[] { "210.50", "190.00", "190.00" }, rates.Select(r => r["Price"]));
                Assert.Equal(new[] { "2", "2", "" }, rates.Select(r => r["Allotment"]));
            }
        }

        [Fact]
        public void SleepOK_GetOrders_ThenConfirmedOnesAreNotSentAgain()
        {
            using (Harness h = new Harness())
            {
                // The booking is seeded before the tester exists, so the first order call hands it
                // out.
                h.State("sleepok").List("booking").Add(Booking("sleepok"));
                btnKonf tester = Channel(h, "sleepok", "PluginSleepOK.dll");
                DataSet ds = Shown(Modal(() => Click(tester, "btnGetOrders_Click")));
                Assert.Equal("SO-3001", ds.Tables["Order"].Rows[0]["OrderID"]);
                Assert.Equal(2, ds.Tables["Price"].Rows.Count);

                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                Confirm(ipi, "SO-3001");
                Assert.Contains("SO-3001", h.State("sleepok").Confirmed);
                // After the confirm, GetOrder returns an empty Order table: a confirmed order is
                // not sent again.
                Assert.Equal(0, ipi.GetOrder().Tables["Order"].Rows.Count);
            }
        }

        [Fact]
        public void PasswordWithMarkup_ConnectsToSleepOKAndUpdate247()
        {
            using (Harness h = new Harness())
            {
                // Both services store a password containing '<' and '&'. Connect returns true only
                // if those characters arrive at each service exactly as given.
                h.State("sleepok").Accounts["ola"] = "p<w&";
                h.State("update247").Accounts["ola"] = "p<w&";
                Assert.True(Get<IPlugin>(Tester("PluginSleepOK.dll", h.Base + "sleepok/", "ola", "p<w&", 7), "ipi").Connect());
                Assert.True(Get<IPlugin>(Tester("PluginUpdate247.dll", h.Base + "update247/", "ola", "p<w&", 7), "ipi").Connect());
            }
        }

        [Fact]
        public void Update247_ConnectsAndListsHotelsAndRoomTypes()
        {
            using (Harness h = new Harness())
            {
                h.State("update247").List("property").Add(XElement.Parse("<Property><HotelID>7</HotelID><Name>Harbour Hotel</Name></Property>"));
                btnKonf tester = Channel(h, "update247", "PluginUpdate247.dll");
                Click(tester, "btnPolacz_Click");
                Assert.True(Get<Label>(tester, "lblPolaczono").Visible);
                // This combo box lists DataRowView items, so the hotel name is read by column from
                // the first item.
                Assert.Equal("Harbour Hotel", ((DataRowView)Get<ComboBox>(tester, "cbHotelCode").Items[0])["Name"]);
                Assert.Equal("DBL", Grid(Modal(() => Click(tester, "brnGetRooms_Click")), "dgvTabela").Rows[0]["ID"]);
            }
        }

        [Fact]
        public void Update247_SetPriceAndAllotment_SentToBothScripts()
        {
            using (Harness h = new Harness())
            {
                IPlugin ipi = Get<IPlugin>(Channel(h, "update247", "PluginUpdate247.dll"), "ipi");
                // Price 150 and allotment 3 are set for 10–11 Feb. Then an allotment-only call
                // covers 11 Feb with nudAvailable left untouched. The result, prices 150 and 150
                // with allotments 3 and 0, shows the second call changed only day 11's allotment
                // and kept its price.
                SetPriceAndAllotmentForm both = Fill(new SetPriceAndAllotmentForm(ipi), "DBL", D(10), D(11));
                Get<NumericUpDown>(both, "nudPrice").Value = 150;
                Get<NumericUpDown>(both, "nudAvailable").Value = 3;
                Click(both, "btnOK_Click");
                SetAllotmentForm allotment = Fill(new SetAllotmentForm(ipi), "DBL", D(11), D(11));
                Click(allotment, "btnOK_Click");

                Assert.Equal("OK", Get<Label>(both, "lblWynik").Text);
                Assert.Equal("OK", Get<Label>(allotment, "lblWynik").Text);
                var days = h.State("update247").Days.Values.ToArray();
                Assert.Equal(new decimal?[] { 150, 150 }, days.Select(d => d.Price));
                Assert.Equal(new int?[] { 3, 0 }, days.Select(d => d.Allotment));
            }
        }

        [Fact]
        public void Update247_GetOrders_TOLNumberBecomesOrderID_Acknowledged()
        {
            using (Harness h = new Harness())
            {
                h.State("update247").List("booking").Add(Booking("update247"));
                btnKonf tester = Channel(h, "update247", "PluginUpdate247.dll");
                DataSet ds = Shown(Modal(() => Click(tester, "btnGetOrders_Click")));
                // The OrderID shown is the booking's TOLNumber value, and the guest's last name
                // comes through to the Order row.
                Assert.Equal("U247-4001", ds.Tables["Order"].Rows[0]["OrderID"]);
                Assert.Equal("Smith", ds.Tables["Order"].Rows[0]["LastName"]);
                Assert.Equal(2, ds.Tables["Price"].Rows.Count);

                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                Confirm(ipi, "U247-4001");
                Assert.Contains("U247-4001", h.State("update247").Confirmed);
                Assert.Equal(0, ipi.GetOrder().Tables["Order"].Rows.Count);
            }
        }
    }
}
