/*
 * Runs the serial-port lock plug-in against an encoder program that socat attaches to a
 * pseudo-terminal, so every exchange crosses a real tty. The encoder is given card.txt's path, and
 * the tests read that file back as the card. xUnit creates an instance per test, so each test gets
 * its own socat started in the constructor and killed in Dispose. Settings reach the plug-in
 * through the configuration dialog or NorveTo.Settings.Save before Start. The last test checks
 * frame layout by reflecting on the internal Support class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DalsaRix;
using Xunit;

namespace Locks.Tests
{
    /// <summary>
    /// NorveTo (024) on the encoder stand-in behind a socat pty. Opening the pty needs
    /// libptymodem.so preloaded, which the run settings give the test host and PluginRunner.
    /// </summary>
    public class NorveToTests : IDisposable
    {
        readonly Process socat;
        /// <summary>
        /// The directory is named after the test host's process id, so two concurrent hosts never
        /// share a tty link.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "norveto-" + Process.GetCurrentProcess().Id);
        readonly string port, card;

        public NorveToTests()
        {
            Dialogs.InOutputFolder();
            Directory.CreateDirectory(dir);
            port = Path.Combine(dir, "tty");
            card = Path.Combine(dir, "card.txt");
            // Removes any card an earlier test left, so each test starts with no card.
            File.Delete(card);
            // socat makes a raw, non-echoing pty, links it at port, and connects it to the encoder
            // run under mono with the card path as its argument.
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + port + " \"EXEC:mono " + Path.GetFullPath("NorveToEncoder.exe") + " " + card + "\"") { UseShellExecute = false });
            // Waits at most 100 × 50 ms = 5 s for the link to appear, and carries on even if it
            // never does.
            for (int i = 0; i < 100 && !File.Exists(port); i++)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            socat.Kill();
        }

        [Fact]
        public void NorveToConfigureWriteAndRead()
        {
            ALNOVIAZamek plugin = Dialogs.Direct("NorveTo", "");
            string messages;
            Dialogs.Answer(() => { plugin.Configure(); return 0; }, out messages, f =>
            {
                // Dialogs.Set adds the pty path to cbPort's items when it is missing, then selects
                // it; button1 saves.
                Dialogs.Set(f, "cbPort", port); Dialogs.Set(f, "tbPublicDoor", "1;2"); Dialogs.Click(f, "button1");
            });
            var settings = new NorveTo.Settings();
            settings.Read();
            Assert.Equal(new[] { port, "1;2" }, new[] { settings.PortName, settings.PublicDoors });

            Assert.True(plugin.Start());
            DateTime to = new DateTime(2027, 5, 6, 11, 30, 0);
            Assert.True(Dialogs.Answer(() => plugin.WriteGuestCard("1", "1", "105", "7", new DateTime(2027, 5, 3, 14, 0, 0), to, true, 1, "", Permission.User),
                out messages, f => Dialogs.Click(f, "btnNew")), messages);
            // The card holds the check-out time as yyyy/MM/dd HH:mm, then public doors 1 and 2,
            // then the fourth argument 7, then room 105.
            Assert.Equal(new[] { "2027/05/06 11:30", "1", "2", "7", "105" }, File.ReadAllLines(card));

            Assert.True(Dialogs.Answer(() => plugin.ReadCard(), out messages));
            // One message box lists each door as a Room entry, followed by the check-out time.
            Assert.Equal("Room: 1; Room: 2; Room: 7; Room: 105; Check out date: 2027/05/06 11:30; \n", messages);
            plugin.Stop();
        }

        [Fact]
        public void NorveToRetryAfterAFailedWriteCarriesTheRoomOnce()
        {
            // Settings are saved directly, bypassing the configuration dialog.
            new NorveTo.Settings { PortName = port, PublicDoors = "1;2" }.Save();
            ALNOVIAZamek plugin = Dialogs.Direct("NorveTo", "");
            Assert.True(plugin.Start());
            string messages;
            // With no card yet the duplicate (an update) is refused; the retry writes a new card.
            Assert.True(Dialogs.Answer(() => plugin.WriteGuestCard("1", "1", "105", "7", new DateTime(2027, 5, 3, 14, 0, 0), new DateTime(2027, 5, 6, 11, 30, 0), true, 1, "", Permission.User),
                out messages, f =>
                {
                    // With the duplicate box checked the first click is refused because no card
                    // exists yet. The second click, unchecked, writes a new card.
                    var duplicate = (System.Windows.Forms.CheckBox)f.Controls.Find("chDuplikat", true).Single();
                    duplicate.Checked = true;
                    Dialogs.Click(f, "btnNew");
                    duplicate.Checked = false;
                    Dialogs.Click(f, "btnNew");
                    // Closes the dialog if it is still open, so WriteGuestCard can return.
                    if (f.Visible) f.Close();
                }), messages);
            // The same five lines as a single write, so room 105 appears once despite two
            // attempts.
            Assert.Equal(new[] { "2027/05/06 11:30", "1", "2", "7", "105" }, File.ReadAllLines(card));
            plugin.Stop();
        }

        [Fact]
        public void NorveToWriteAndReadThroughPluginRunner()
        {
            var settings = new NorveTo.Settings { PortName = port, PublicDoors = "" };
            settings.Save();
            // LoadPlugin gives the KWZamek64 wrapper, whose dialogs Answer's timer can't reach, so
            // xdotool answers them instead.
            ALNOVIAZamek plugin = DalvaBex.LoadPlugin("NorveTo", "");
            Assert.IsType<KWZamek64.KWZamek64>(plugin);
            Assert.True(plugin.Start());
            // Presses alt+n every second in the first window whose title matches the pattern,
            // until killed.
            Process write = Dialogs.InRunner("^Programowanie karty", "alt+n");
            Assert.True(plugin.WriteGuestCard("1", "2", "12", "", DateTime.Now, DateTime.Today.AddDays(3).AddHours(10), true, 0, "", Permission.Receptionist));
            write.Kill();
            // With no public doors, the card holds only the check-out time (three days ahead at
            // 10:00) and room 12.
            Assert.Equal(new[] { DateTime.Today.AddDays(3).ToString("yyyy/MM/dd") + " 10:00", "12" }, File.ReadAllLines(card));
            // With no title, Return goes to whatever has the focus, which is how the read's
            // message box gets closed.
            Process answer = Dialogs.InRunner(null, "Return");
            Assert.True(plugin.ReadCard());
            answer.Kill();
            plugin.Stop();
        }

        [Fact]
        public void FramesCarryTheirLengthAndChecksum()
        {
            Type support = typeof(NorveTo.NorveTo).Assembly.GetType("NorveTo.Support");
            string frame = (string)support.GetMethod("GetGuestCardString").Invoke(null, new object[] { new[] { "3", "105" }, DateTime.Now, new DateTime(2026, 5, 6, 11, 30, 0), false });
            // The expected frame is STX, "1", a four-digit length, fields each ending in 0x1C,
            // then ETX, then one checksum character equal to the XOR of all characters before it.
            string body = "\x02" + "1" + "0037" + "\"3\x1C\"105\x1C$2026/05/06 11:30\x1C%1\x1C\x03";
            Assert.Equal(body + (char)body.Aggregate(0, (x, c) => x ^ c), frame);
            // The length field counts the whole frame, checksum included: 37.
            Assert.Equal(37, frame.Length);

            string read = (string)support.GetMethod("GetReadCardString").Invoke(null, null);
            // The read frame carries its length 14 at offset 8, unlike the guest frame, which has
            // it at offset 2.
            Assert.Equal(14, read.Length);
            Assert.Equal("0014", read.Substring(8, 4));
            // The XOR over the whole frame is zero, because the last character is the XOR of all
            // the others.
            Assert.Equal(0, read.Aggregate(0, (x, c) => x ^ c));
        }
    }
}
