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
    public class ChannelTests
    {
        static DateTime D(int day) { return new DateTime(2027, 1, day); }

        static T Fill<T>(T dialog, string roomType, DateTime from, DateTime till) where T : Form
        {
            Get<TextBox>(dialog, "tbRoomType").Text = roomType;
            Get<DateTimePicker>(dialog, "dtpFrom").Value = from;
            Get<DateTimePicker>(dialog, "dtpTill").Value = till;
            return dialog;
        }

        static XElement Booking(string channel)
        {
            return XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bookings", channel + ".xml"));
        }

        /// <summary>The DataSet an OrdersForm shows.</summary>
        static DataSet Shown(Form ordersForm)
        {
            return ((DataTable)((DataGridView)Get<TabControl>(ordersForm, "tcTabele").TabPages[0].Controls[0]).DataSource).DataSet;
        }

        [Fact]
        public void Novaresa_ConnectsAndListsRatePlansAndRoomTypes()
        {
            using (Harness h = new Harness())
            {
                btnKonf tester = Tester("PluginNovaresa.dll", h.Base + "novaresa/", "", "tok", 7);
                IPlugin ipi = Get<IPlugin>(tester, "ipi");
                Assert.Equal(h.Base + "novaresa/", ipi.URL);
                Click(tester, "btnPolacz_Click");
                Assert.Equal("0", ipi.ReatePlanID);
                Assert.Equal("Novaresa", ((DataRowView)Get<ComboBox>(tester, "cbRatePlan").Items[0])["RateName"]);
                Form rooms = Modal(() => Click(tester, "brnGetRooms_Click"));
                Assert.IsType<RatesInfoForm>(rooms);
            }
        }

        [Fact]
        public void WrongPassword_IsRefused()
        {
            using (Harness h = new Harness())
            {
                h.State("agrobooking").Accounts["jan"] = "secret";
                h.State("novaresa").Accounts["7"] = "tok";
                IPlugin agro = Get<IPlugin>(Tester("PluginAgroBooking.dll", h.Base + "agrobooking", "jan", "secret", 0), "ipi");
                Assert.True(agro.Connect());
                agro.Password = "wrong";
                Assert.False(agro.Connect());
                Assert.Contains("<password>***</password>", agro.Error);
                Assert.DoesNotContain("wrong", agro.Error);

                IPlugin nova = Get<IPlugin>(Tester("PluginNovaresa.dll", h.Base + "novaresa/", "", "bad", 7), "ipi");
                Assert.False(nova.SetAllotment("DBL", "0", D(1), D(2), 3));
                Assert.Contains("Invalid token", nova.Error);
                Assert.Empty(h.State("novaresa").Days);
            }
        }

        [Fact]
        public void AgroBooking_SetAllotmentAndPrice_ServiceHoldsEveryNight()
        {
            using (Harness h = new Harness())
            {
                h.State("agrobooking").Accounts["jan"] = "secret";
                IPlugin ipi = Get<IPlugin>(Tester("PluginAgroBooking.dll", h.Base + "agrobooking", "jan", "secret", 0), "ipi");
                SetAllotmentForm allotment = Fill(new SetAllotmentForm(ipi), "DBL", D(10), D(12));
                Get<NumericUpDown>(allotment, "nudAvailable").Value = 4;
                Click(allotment, "btnOK_Click");
                SetPriceForm price = Fill(new SetPriceForm(ipi), "DBL", D(11), D(13));
                Get<NumericUpDown>(price, "nudPrice").Value = 99.9m;
                Click(price, "btnOK_Click");

                Assert.Equal("OK", Get<Label>(allotment, "lblWynik").Text);
                Assert.Equal("OK", Get<Label>(price, "lblWynik").Text);
                var days = h.State("agrobooking").Days.ToDictionary(d => d.Key.Item3.Day, d => d.Value);
                Assert.Equal(new[] { 10, 11, 12, 13 }, days.Keys.OrderBy(k => k));
                Assert.Equal(4, days[12].Allotment);
                Assert.Null(days[10].Price);
                Assert.Equal(99.9m, days[13].Price);
            }
        }

        [Fact]
        public void Novaresa_PriceAndAllotList_IsSentPerRoomType()
        {
            using (Harness h = new Harness())
            {
                h.State("novaresa").Accounts["7"] = "tok";
                IPlugin ipi = Get<IPlugin>(Tester("PluginNovaresa.dll", h.Base + "novaresa/", "", "tok", 7), "ipi");
                SetPriceAndAllotmentForm form = Fill(new SetPriceAndAllotmentForm(ipi), "DBL", D(1), D(2));
                Get<NumericUpDown>(form, "nudPrice").Value = 120.5m;
                Get<NumericUpDown>(form, "nudAvailable").Value = 3;
                Click(form, "btnOK_Click");
                Assert.True(ipi.SetPriceAndAllotment(new[] { new PriceAndAllot { roomType = "SGL", dtFrom = D(5), dtTill = D(5), available = 1 } }));

                Assert.Equal("OK", Get<Label>(form, "lblWynik").Text);
                var days = h.State("novaresa").Days;
                Assert.Equal(new[] { "DBL", "DBL", "SGL" }, days.Keys.Select(k => k.Item1));
                Assert.All(days.Where(d => d.Key.Item1 == "DBL"), d => { Assert.Equal(120.5m, d.Value.Price); Assert.Equal(3, d.Value.Allotment); });
                Assert.Null(days.Single(d => d.Key.Item1 == "SGL").Value.Price);
            }
        }

        [Fact]
        public void Novaresa_GetOrders_BuildsOrderDataSetShownInOrdersForm()
        {
            using (Harness h = new Harness())
            {
                h.State("novaresa").Accounts["7"] = "tok";
                h.State("novaresa").List("booking").Add(Booking("novaresa"));
                btnKonf tester = Tester("PluginNovaresa.dll", h.Base + "novaresa/", "", "tok", 7);
                Form shown = Modal(() => Click(tester, "btnGetOrders_Click"));

                DataSet ds = Shown(shown);
                DataRow order = ds.Tables["Order"].Rows.Cast<DataRow>().Single();
                Assert.Equal("NR-1001", order["OrderID"]);
                Assert.Equal("Kowalski", order["LastName"]);
                Assert.Equal("2", order["NoNights"]);
                Assert.Equal(260m, order["Paid"]);
                Assert.Equal("Confirmed", order["Status"]);
                DataRow room = order.GetChildRows("tabOrd_tabRooms")[0].GetChildRows("tabRooms_Room").Single();
                Assert.Equal(250m, room["RoomPrice"]);
                Assert.Equal("Breakfast", room["MealType"]);
                Assert.Equal(1, room["NumberOfChildren"]);
                DataRow[] prices = room.GetChildRows("Room_Prices")[0].GetChildRows("Prices_Price");
                Assert.Equal(new[] { 130m, 130m }, prices.Select(p => (decimal)p["Price"]));
                Assert.Equal(D(2), prices[1]["Date"]);
            }
        }

        [Fact]
        public void Novaresa_SetOrders_ConfirmsKnownBookingsOnly()
        {
            using (Harness h = new Harness())
            {
                h.State("novaresa").Accounts["7"] = "tok";
                h.State("novaresa").List("booking").Add(Booking("novaresa"));
                IPlugin ipi = Get<IPlugin>(Tester("PluginNovaresa.dll", h.Base + "novaresa/", "", "tok", 7), "ipi");
                SetOrdersForm form = new SetOrdersForm(ipi);
                Get<TextBox>(form, "tbOrderIDs").Text = "NR-1001";
                Click(form, "btnOK_Click");
                Assert.Equal("OK", Get<Label>(form, "lblWynik").Text);
                Assert.Contains("NR-1001", h.State("novaresa").Confirmed);

                Get<TextBox>(form, "tbOrderIDs").Text = "NR-9";
                Click(form, "btnOK_Click");
                Assert.StartsWith("Błąd: Unknown order NR-9", Get<Label>(form, "lblWynik").Text);
            }
        }

        [Fact]
        public void AgroBooking_GetOrders_OnlyWhenDownloadSwitchedOn()
        {
            using (Harness h = new Harness())
            {
                h.State("agrobooking").Accounts["jan"] = "secret";
                h.State("agrobooking").List("booking").Add(Booking("agrobooking"));
                btnKonf tester = Tester("PluginAgroBooking.dll", h.Base + "agrobooking", "jan", "secret", 0);
                Form off = Modal(() => Click(tester, "btnGetOrders_Click"));
                Assert.Equal(0, Get<TabControl>(off, "tcTabele").TabPages.Count);

                Get<IPlugin>(tester, "ipi").PomBool1 = true;
                Form on = Modal(() => Click(tester, "btnGetOrders_Click"));
                DataSet ds = Shown(on);
                DataRow order = ds.Tables["Order"].Rows[0];
                Assert.Equal("AB-2001", order["OrderID"]);
                DataRow room = order.GetChildRows(ds.Tables["Order"].ChildRelations[0])[0].GetChildRows(ds.Tables["Rooms"].ChildRelations[0])[0];
                Assert.Equal("DBL", room["RoomTypeID"]);
                Assert.Equal(2, ds.Tables["Price"].Rows.Count);
            }
        }

        [Fact]
        public void Settings_AreSavedToAndReadFromSettingIni()
        {
            Settings.Glowne.dll = "PluginNovaresa.dll";
            Settings.Glowne.hotelID = 42;
            Settings.Glowne.rateID = "R7";
            Settings.Write();
            Settings.Glowne.dll = "";
            Settings.Glowne.hotelID = 0;
            Settings.Glowne.rateID = "0";
            Settings.Read();
            Assert.Equal("PluginNovaresa.dll", Settings.Glowne.dll);
            Assert.Equal(42, Settings.Glowne.hotelID);
            Assert.Equal("R7", Settings.Glowne.rateID);
            Assert.True(File.Exists(Path.Combine(Application.StartupPath, "Setting.ini")));
        }
    }
}
