/*
 * Configures, writes and reads cards for the plug-in loaded as Orbit, whose card is
 * HotelReader.card, a file of key=value lines. The tests check those lines and the read-out
 * message.
 */
using System;
using System.IO;
using System.Linq;
using DalsaRix;
using Xunit;

namespace Locks.Tests
{
    /// <summary>Orbit (026) on the managed HotelReader Card stand-in.</summary>
    public class OrbitTests
    {
        [Fact]
        public void OrbitConfigureWriteAndRead()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("Orbit", "");
            File.Delete("HotelReader.card");
            string messages;
            Dialogs.Answer(() => { plugin.Configure(); return 0; }, out messages, f =>
            {
                // Sets the lock type, system ID, sub-room and cleaning controls by name, then
                // saves with OK.
                Dialogs.Set(f, "LockType", "4"); Dialogs.Set(f, "SystemID", "ORB1");
                Dialogs.Set(f, "SubRoom", "0"); Dialogs.Set(f, "Cleaning", "1"); Dialogs.Click(f, "btnOK");
            });
            Assert.True(plugin.Start());
            // A fixed timestamp whose Ticks, passed as text, become the card key.
            DateTime key = new DateTime(2026, 1, 2, 3, 4, 5);
            DateTime to = new DateTime(2026, 5, 6, 11, 30, 0);
            Assert.True(Dialogs.Answer(() => plugin.WriteGuestCard("1", "2", "15", "", DateTime.Now, to, true, 1, key.Ticks.ToString(), Permission.User),
                out messages, f => Dialogs.Click(f, "btnOK")), messages);
            string[] card = File.ReadAllLines("HotelReader.card");
            Assert.Contains("AuthorizationCode=ORB1", card);
            Assert.Contains("Room=15", card);
            Assert.Contains("CardKey=" + key.Ticks, card);
            // Both the card key and the expiry are stored as DateTime ticks.
            Assert.Contains("ExpireDate=" + to.Ticks, card);

            Assert.True(Dialogs.Answer(() => plugin.ReadCard(), out messages));
            // The message lists room 15, floor 2 and building 1 from the arguments "1", "2", "15",
            // on CRLF-separated lines.
            Assert.StartsWith("Karta pokoju\r\nRoom: 15\r\nFloor: 2\r\nBuilding: 1", messages);
        }

        [Fact]
        public void OrbitRefusesACardOfAnotherSystem()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("Orbit", "");
            // A card whose AuthorizationCode differs from the configured ORB1.
            File.WriteAllLines("HotelReader.card", new[] { "AuthorizationCode=OTHER", "CardType=11", "Room=1" });
            Helper.WriteConfig(new System.Collections.Generic.Dictionary<string, string> { { "LockType", "4" }, { "SystemID", "ORB1" }, { "SubRoom", "0" }, { "Cleaning", "0" } }, "Orbit.xml");
            Assert.True(plugin.Start());
            string messages;
            Assert.False(Dialogs.Answer(() => plugin.ReadCard(), out messages));
            Assert.Contains("Błąd odczytu karty", messages);
            // With this card present and no answers given, the write returns false; Answer closes
            // any form that opens.
            Assert.False(Dialogs.Answer(() => plugin.WriteGuestCard("1", "2", "x", "", DateTime.Now, DateTime.Now.AddDays(1), true, 1, "", Permission.User), out messages));
        }
    }
}
