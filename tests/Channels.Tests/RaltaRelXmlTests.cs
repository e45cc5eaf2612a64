/*
 * Tests the RaltaRel XML plug-in against the "raltarelxml" service run by Harness. Each test seeds
 * that service's state first: an account, plus lists of properties, rate plans, room types or
 * bookings. It then builds the plug-in's btnKonf tester and drives its buttons and dialogs through
 * the Harness helpers Get, Click and Modal. The asserts check both what the dialogs show and what
 * the service state ends up holding. State has to be seeded before the tester is built, and the
 * tests that read hotel or rate plan fields click the connect button first.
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
    public class RaltaRelXmlTests
    {
        /// <summary>
        /// A fixed date, so the RateDate strings asserted in the rate grid ("2027-03-01" and on) do
        /// not depend on the day the tests run.
        /// </summary>
        static readonly DateTime Start = new DateTime(2027, 3, 1);

        /// <summary>The tester with 038 loaded for hotel 5, whose hotel, rate plan and room type the service holds.</summary>
        static btnKonf RaltaRel(Harness h, string password)
        {
            // The service account always has the password "pw". The password argument only sets
            // what the plug-in sends, so a test can pass another value to check the refusal path.
            var state = h.State("raltarelxml");
            state.Accounts["piotr"] = "pw";
            state.List("property").Add(XElement.Parse("<Property><HotelID>5</HotelID><Name>Pod Lipami</Name></Property>"));
            state.List("rateplan").Add(XElement.Parse("<RatePlan><RatePlanID>STD</RatePlanID><RateName>Standard</RateName></RatePlan>"));
            state.List("roomtype").Add(XElement.Parse("<RoomType><ID>SGL</ID><Description>Single room</Description></RoomType>"));
            // The last argument, 5, matches the HotelID of the seeded property, and the connect
            // test asserts ipi.HotelID equals 5.
            return Tester("PluginRaltaRelXml.dll", h.Base + "raltarelxml/", "piotr", password, 5);
        }

        /// <summary>
        /// Sets the room type and date range controls by name, which the price and allotment
        /// dialogs share. It returns the same dialog, so a dialog can be created and filled in one
        /// expression.
        /// </summary>
        static T Fill<T>(T dialog, string roomType, DateTime from, DateTime till) where T : Form
        {
            Get<TextBox>(dialog, "tbRoomType").Text = roomType;
            Get<DateTimePicker>(dialog, "dtpFrom").Value = from;
            Get<DateTimePicker>(dialog, "dtpTill").Value = till;
            return dialog;
        }

        [Fact]
        public void Connect_ListsHotelsAndRatePlans_WrongPasswordIsRefused()
        {
            using (Harness h = new Harness())
            {
                btnKonf tester = RaltaRel(h, "pw");
                // Connecting fills cbHotelCode and sets the plug-in's hotel and rate plan, which
                // the next three asserts read.
                Click(tester, "btnPolacz_Click");
                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                Assert.Equal("Pod Lipami", ((DataTable)Get<ComboBox>(tester, "cbHotelCode").DataSource).Rows[0]["Name"]);
                Assert.Equal(5, ipi.HotelID);
                Assert.Equal("STD", ipi.ReatePlanID);

                // After a good connect, a wrong password is set straight on the plug-in and
                // Connect is called again. Later calls must then fail without writing anything:
                // GetRatePlans gives null, SetAllotment gives false and the service holds no days.
                ipi.Password = "bad";
                ipi.Connect();
                Assert.Equal("Invalid user or password", ipi.Error);
                Assert.Null(ipi.GetRatePlans());
                Assert.False(ipi.SetAllotment("SGL", "STD", Start, Start, 1));
                Assert.Empty(h.State("raltarelxml").Days);
            }
        }

        [Fact]
        public void GetRooms_ShowsTheRoomTypes()
        {
            using (Harness h = new Harness())
            {
                // No connect click is made first, so the rooms button has to work on a fresh
                // tester; Modal returns the form that the click shows.
                Form shown = Modal(() => Click(RaltaRel(h, "pw"), "brnGetRooms_Click"));
                DataRow room = ((DataTable)Get<DataGridView>(shown, "dgvTabela").DataSource).Rows.Cast<DataRow>().Single();
                Assert.Equal("SGL", room["ID"]);
                Assert.Equal("Single room", room["Description"]);
            }
        }

        [Fact]
        public void SetAllotmentAndPrice_OnTheRatePlan_AreReadBack()
        {
            using (Harness h = new Harness())
            {
                btnKonf tester = RaltaRel(h, "pw");
                Click(tester, "btnPolacz_Click");
                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                // Allotment 2 is set for 1–3 March, then price 180 only for 2–3 March. Reading 1–3
                // March back shows allotment 2 on all three days, so the price call did not clear
                // the allotment. Only day 1 has an empty price.
                SetAllotmentForm allotment = Fill(new SetAllotmentForm(ipi), "SGL", Start, Start.AddDays(2));
                Get<NumericUpDown>(allotment, "nudAvailable").Value = 2;
                Click(allotment, "btnOK_Click");
                SetPriceForm price = Fill(new SetPriceForm(ipi), "SGL", Start.AddDays(1), Start.AddDays(2));
                Get<NumericUpDown>(price, "nudPrice").Value = 180m;
                Click(price, "btnOK_Click");
                GetPriceForm read = Fill(new GetPriceForm(ipi), "SGL", Start, Start.AddDays(2));
                Click(read, "btnOK_Click");

                Assert.Equal("OK", Get<Label>(allotment, "lblWynik").Text);
                Assert.Equal("OK", Get<Label>(price, "lblWynik").Text);
                DataRow[] rates = ((DataTable)Get<DataGridView>(read, "dgvWynik").DataSource).Rows.Cast<DataRow>().ToArray();
                // RateDate comes back as a yyyy-MM-dd string, joined here with the allotment to
                // give "2027-03-01 2".
                Assert.Equal(new[] { "2027-03-01 2", "2027-03-02 2", "2027-03-03 2" }, rates.Select(r => r["RateDate"] + " " + r["Allotment"]));
                Assert.Equal(new[] { "", "180.00", "180.00" }, rates.Select(r => r["Price"].ToString()));
                Assert.All(rates, r => Assert.Equal("STD", r["RatePlanID"]));
            }
        }

        [Fact]
        public void GetOrders_HandsOutTheRecentBookings()
        {
            using (Harness h = new Harness())
            {
                // The booking template is loaded from the bookings folder in the test output, and
                // its OrderDate is set to today at 08:00. A copy gets another TOLNumber and a date
                // three days back. Only RR-4001 may appear in the result, so the older booking
                // must be left out.
                XElement recent = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bookings", "raltarelxml.xml"));
                recent.SetElementValue("OrderDate", DateTime.Today.ToString("yyyy-MM-dd") + "T08:00:00");
                XElement old = new XElement(recent);
                old.SetElementValue("TOLNumber", "RR-1");
                old.SetElementValue("OrderDate", DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd") + "T08:00:00");
                h.State("raltarelxml").List("booking").AddRange(new[] { old, recent });
                Form shown = Modal(() => Click(RaltaRel(h, "pw"), "btnGetOrders_Click"));

                // The order DataSet is reached through the grid on the first tab: that grid's
                // DataSource table belongs to the set that also holds the Order, Price and Room
                // tables.
                DataSet ds = ((DataTable)((DataGridView)Get<TabControl>(shown, "tcTabele").TabPages[0].Controls[0]).DataSource).DataSet;
                DataRow order = ds.Tables["Order"].Rows.Cast<DataRow>().Single();
                Assert.Equal("RR-4001", order["OrderID"]);
                Assert.Equal(180m, order["Paid"]);
                DataRow price = ds.Tables["Price"].Rows.Cast<DataRow>().Single();
                Assert.Equal(new DateTime(2027, 3, 1), price["Date"]);
                Assert.Equal("SGL", ds.Tables["Room"].Rows[0]["RoomTypeID"]);
            }
        }
    }
}
