/*
 * Exercises the plug-in loaded as Tayama with subsystem E555. Configured sets the system ID
 * through its dialog and starts the plug-in. Tests then write a guest card, or service cards from
 * the options form, and compare the text left in HTESReader.card. Each service card first opens
 * the options form, clicks one button and closes it, and the next action in Answer's list answers
 * the card dialog that follows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalsaRix;
using Xunit;

namespace Locks.Tests
{
    /// <summary>Tayama E555 (027) on the HTESReader.DLL stand-in.</summary>
    public class TayamaTests
    {
        static ALNOVIAZamek Configured(string systemID)
        {
            ALNOVIAZamek plugin = Dialogs.Direct("Tayama", "E555");
            // Deleting the card first means the text compared later can only be this test's.
            File.Delete("HTESReader.card");
            string messages;
            Dialogs.Answer(() => { plugin.Configure(); return 0; }, out messages, f => { Dialogs.Set(f, "systemID", systemID); Dialogs.Click(f, "btnOK"); });
            Assert.True(plugin.Start());
            return plugin;
        }

        [Fact]
        public void TayamaConfigureWriteAndRead()
        {
            ALNOVIAZamek plugin = Configured("ABC");
            string messages;
            // A stay that ends earlier in the day than now still has the card until noon of its last day.
            DateTime to = DateTime.Now.AddDays(2).AddMinutes(-5);
            Assert.True(Dialogs.Answer(() => plugin.WriteGuestCard("1", "2", "15", "", DateTime.Now, to, true, 1, "", Permission.Receptionist),
                out messages, f => Dialogs.Click(f, "B_Programme")), messages);
            // Built in the same yy-MM-dd form the card uses, so the assertion holds whatever day
            // the test runs.
            string checkOut = to.ToString("yy-MM-dd") + " 12:00";
            // System ID "ABC" appears as the hex codes of its characters, 414243; the key and
            // doors stay at zero.
            Assert.Equal("Guest 414243 b=1 f=2 r=15 out=" + checkOut + " key=0 doors=0/0,0/0,0/0,0/0", File.ReadAllText("HTESReader.card").Trim());

            // ReadCard opens a form that is programmed and closed, and only the success message
            // box text is collected.
            Dialogs.Answer(() => plugin.ReadCard(), out messages, f => { Dialogs.Click(f, "B_Programme"); f.Close(); });
            Assert.Equal("Poprawnie zaprogramowano kartę \n", messages);
        }

        [Fact]
        public void TayamaServiceCardsFromMainForm()
        {
            ALNOVIAZamek plugin = Configured("1F");
            // Runs one service card. The main form's action clicks the button and closes the form;
            // the card dialog it opens gets the answers that follow, since Answer hands out
            // actions in order.
            Func<string, Action<Form>[], string> card = (button, answers) =>
            {
                string messages;
                Action<Form> main = f => { Dialogs.Click(f, button); f.Close(); };
                Dialogs.Answer(() => plugin.ShowOptionsForm(), out messages, new[] { main }.Concat(answers).ToArray());
                return File.ReadAllText("HTESReader.card").Trim();
            };
            // Building 1, floor 3, room 7 appear as b, f and r after the system ID.
            Assert.Equal("Address 1F0000 b=1 f=3 r=7", card("B_AddressCard", new Action<Form>[] { f =>
            {
                Dialogs.Set(f, "building", "1"); Dialogs.Set(f, "floor", "3"); Dialogs.Set(f, "room", "7"); Dialogs.Click(f, "B_Programme"); f.Close();
            } }));
            // The clock card records the current time, so only the prefix is compared.
            Assert.StartsWith("Clock 1F0000 time=", card("B_ClockCard", new Action<Form>[] { f => { Dialogs.Click(f, "B_Programme"); f.Close(); } }));
            Assert.StartsWith("Floor 1F0000 b=2 id=4 floors=1-3", card("B_FloorCard", new Action<Form>[] { f =>
            {
                Dialogs.Set(f, "building", "2"); Dialogs.Set(f, "cardID", "4"); Dialogs.Set(f, "floorFrom", "1"); Dialogs.Set(f, "floorTo", "3");
                Dialogs.Click(f, "B_Programme"); f.Close();
            } }));
            // The flag value set in the dialog is written as flag=1.
            Assert.Equal("FloorBlock 1F0000 id=4 flag=1", card("B_FloorCardBlock", new Action<Form>[] { f =>
            {
                Dialogs.Set(f, "cardID", "4"); Dialogs.Set(f, "flag", "1"); Dialogs.Click(f, "B_Programme"); f.Close();
            } }));
            // Only the card ID is set, so the flag stays at 0.
            Assert.Equal("EmergencyBlock 1F0000 id=9 flag=0", card("B_BlockEmgCard", new Action<Form>[] { f =>
            {
                Dialogs.Set(f, "cardID", "9"); Dialogs.Click(f, "B_Programme"); f.Close();
            } }));
        }
    }
}
