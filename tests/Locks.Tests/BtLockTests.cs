using System;
using System.IO;
using System.Windows.Forms;
using DalsaRix;
using Xunit;

namespace Locks.Tests
{
    public class BtLockTests
    {
        [Fact]
        public void BeTechConfigureWriteAndRead()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("BeTech", "BeTech");
            File.Delete("btlock57L.card");
            string messages;
            Dialogs.Answer(() => { plugin.Configure(); return 0; }, out messages, f =>
            {
                Dialogs.Set(f, "password", "Hotel1"); Dialogs.Set(f, "port", "3");
                Dialogs.Set(f, "reader", "1"); Dialogs.Set(f, "sector", "2"); Dialogs.Click(f, "btnOK");
            });
            Assert.Equal("Hotel1", Helper.ReadConfig("BeTech.xml")["password"]);
            Assert.True(plugin.Start());
            bool written = Dialogs.Answer(() => plugin.WriteGuestCard("1", "2", "15", "", new DateTime(2026, 5, 3, 14, 0, 0),
                new DateTime(2026, 5, 6, 11, 30, 0), true, 7, "", Permission.Receptionist), out messages, f => Dialogs.Click(f, "btnNew"));
            Assert.True(written, messages);
            string[] card = File.ReadAllLines("btlock57L.card");
            Assert.Equal(new[] { "Hotel1", "010215", "0000", "00000000", "2605031400", "2605061130" }, new[] { card[0], card[4], card[5], card[6], card[7], card[8] });
        }
    }
}
