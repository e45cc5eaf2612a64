/*
 * Drives the lock plug-in for two systems that share one card library, end to end. Each test loads
 * the plug-in in this process with Dialogs.Direct and prepares or deletes the card and settings
 * files in the output folder. It answers the plug-in's dialogs through Dialogs.Answer, then checks
 * fixed line positions of btlock57L.card and the collected message-box text.
 */
using System;
using System.IO;
using DalsaRix;
using Xunit;

namespace Locks.Tests
{
    /// <summary>BeTech (022) and Cyvonix (023) on the btlock57L.dll stand-in.</summary>
    public class BtLockTests
    {
        /// <summary>
        /// Fixed stay bounds, so the card's date lines are known in advance; the card stores each
        /// as two-digit year, month, day, hour and minute, as the expected lines below show.
        /// </summary>
        static readonly DateTime From = new DateTime(2026, 5, 3, 14, 0, 0), To = new DateTime(2026, 5, 6, 11, 30, 0);

        /// <summary>
        /// keyValues alternates control name and value, so its length must be even. The single
        /// answer fills the first form Configure opens and clicks OK to save.
        /// </summary>
        static void Configure(ALNOVIAZamek plugin, params string[] keyValues)
        {
            string messages;
            // Configure returns nothing, so the lambda returns 0 to fit Answer's Func<T>.
            Dialogs.Answer(() => { plugin.Configure(); return 0; }, out messages, f =>
            {
                for (int i = 0; i < keyValues.Length; i += 2)
                    Dialogs.Set(f, keyValues[i], keyValues[i + 1]);
                Dialogs.Click(f, "btnOK");
            });
        }

        [Fact]
        public void BeTechConfigureWriteAndRead()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("BeTech", "BeTech");
            // Deleting the card first means the lines read back can only come from this test's
            // write.
            File.Delete("btlock57L.card");
            Configure(plugin, "password", "Hotel1", "port", "3", "reader", "1", "sector", "2");
            // The dialog's values land in BeTech.xml, and Helper.ReadConfig reads them back as a
            // dictionary.
            Assert.Equal("Hotel1", Helper.ReadConfig("BeTech.xml")["password"]);
            Assert.True(plugin.Start());
            string messages;
            // The write opens a dialog that btnNew answers. messages is passed as the assertion's
            // message, so a failure shows the text of every message box.
            Assert.True(Dialogs.Answer(() => plugin.WriteGuestCard("1", "2", "15", "", From, To, true, 7, "", Permission.Receptionist),
                out messages, f => Dialogs.Click(f, "btnNew")), messages);
            string[] card = File.ReadAllLines("btlock57L.card");
            Assert.Equal(new[] { "Hotel1", "010215", "0000", "00000000", "2605031400", "2605061130" }, new[] { card[0], card[4], card[5], card[6], card[7], card[8] });

            Assert.True(Dialogs.Answer(() => plugin.ReadCard(), out messages));
            Assert.Contains("DoorID: 010215", messages);
            Assert.Contains("End time: 2605061130", messages);
        }

        [Fact]
        public void BeTechReadWithAnotherHotelPasswordFails()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("BeTech", "BeTech");
            // A card whose first line, where the password sits, differs from the configured
            // Hotel1.
            File.WriteAllText("btlock57L.card", "Other\n1\n1\n1\n010101\n0000\n00000000\n2601010000\n2601020000\n");
            // Settings are written straight to the file instead of through the configuration
            // dialog.
            Helper.WriteConfig(new System.Collections.Generic.Dictionary<string, string> { { "password", "Hotel1" }, { "port", "3" }, { "reader", "1" }, { "sector", "2" } }, "BeTech.xml");
            Assert.True(plugin.Start());
            string messages;
            // ReadCard returns false, and its message box names WrongPassword.
            Assert.False(Dialogs.Answer(() => plugin.ReadCard(), out messages));
            Assert.Contains("WrongPassword", messages);
        }

        [Fact]
        public void CyvonixConfigureWriteAndReadWithPublicDoorsAndGuestSN()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("Cyvonix", "");
            File.Delete("btlock57L.card");
            // GuestSN.xml is removed so the serial Helper reads later can only be the one this
            // write stored.
            File.Delete("GuestSN.xml");
            Configure(plugin, "password", "Hotel2", "port", "1", "reader", "1", "sector", "3", "guestSN", "0", "cardNo", "0", "publicDoor", "1;3");
            Assert.True(plugin.Start());
            string messages;
            Assert.True(Dialogs.Answer(() => plugin.WriteGuestCard("2", "1", "7", "5", From, To, true, 1, "", Permission.User),
                out messages, f => Dialogs.Click(f, "btnNew")), messages);
            string[] card = File.ReadAllLines("btlock57L.card");
            Assert.Equal(new[] { "Hotel2", "020107", "", "00000015", "2605031400", "2605061130" }, new[] { card[0], card[4], card[5], card[6], card[7], card[8] });
            Assert.Equal(card[1], Helper.ReadGuestSN());

            Assert.True(Dialogs.Answer(() => plugin.ReadCard(), out messages));
            Assert.Contains("DoorID: 020107", messages);
            Assert.Contains("PublicDoors: 00000015", messages);
        }

        [Fact]
        public void CyvonixNewCardAfterAFailedExtendIsWritten()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("Cyvonix", "");
            File.Delete("btlock57L.card");
            Configure(plugin, "password", "Hotel2", "port", "1", "reader", "1", "sector", "3", "guestSN", "0", "cardNo", "0", "publicDoor", "1;3");
            Assert.True(plugin.Start());
            string messages;
            // With no card on the reader Extend fails and the dialog stays open for New card.
            Assert.True(Dialogs.Answer(() => plugin.WriteGuestCard("2", "1", "7", "", From, To, true, 1, "5", Permission.User),
                out messages, f => { Dialogs.Click(f, "btnExt"); Dialogs.Click(f, "btnNew"); if (f.Visible) f.Close(); }), messages);
            // Only the door line is checked; it shows the New click wrote a card after Extend
            // failed.
            Assert.Equal("020107", File.ReadAllLines("btlock57L.card")[4]);
        }
    }
}
