/*
 * Checks the host-side pieces every plug-in relies on: Helper's settings and guest-serial files,
 * plug-in discovery, and loading by DLL name either in this process or through KWZamek64.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalsaRix;
using Xunit;

namespace Locks.Tests
{
    public class KernelTests
    {
        [Fact]
        public void HelperConfigAndGuestSNRoundTrip()
        {
            Dialogs.InOutputFolder();
            var config = new Dictionary<string, string> { { "password", "a<b" }, { "port", "3" } };
            Assert.True(Helper.WriteConfig(config, "HelperTest.xml"));
            // The value "a<b" must survive the round trip through the XML file unchanged.
            Assert.Equal(config, Helper.ReadConfig("HelperTest.xml"));
            // A missing settings file reads as an empty dictionary, not an exception.
            Assert.Empty(Helper.ReadConfig("Missing.xml"));
            // A key containing spaces makes WriteConfig return false instead of writing.
            Assert.False(Helper.WriteConfig(new Dictionary<string, string> { { "not a name", "x" } }, "HelperTest.xml"));

            Assert.True(Helper.WriteGuestSN("12345"));
            Assert.Equal("12345", Helper.ReadGuestSN());
            // Reading the guest serial removes GuestSN.xml, so the next read returns "".
            Assert.False(File.Exists("GuestSN.xml"));
            Assert.Equal("", Helper.ReadGuestSN());
        }

        [Fact]
        public void DiscoveryThroughPluginRunnerListsEveryLockSystem()
        {
            Dialogs.InOutputFolder();
            var found = DalvaBex.DiscoverPlugins();
            // Exactly five systems are found, each with one KWZamek64 entry.
            Assert.Equal(new[] { "BeTech", "Cyvonix", "NorveTo", "Orbit", "Tayama" }, found.Keys.OrderBy(k => k));
            Assert.All(found.Values, list => Assert.IsType<KWZamek64.KWZamek64>(Assert.Single(list)));
            Assert.Equal("E555", found["Tayama"][0].SubSystem);
            Assert.Equal("", found["Cyvonix"][0].SubSystem);
            Assert.True(found["Orbit"][0].GuestSNNeed);
            Assert.False(found["BeTech"][0].GuestSNNeed);
        }

        [Fact]
        public void PluginsLoadByTheirFileName()
        {
            Assert.Equal("SyveRel.TayamaLockController", Dialogs.Direct("Tayama", "E555").GetType().FullName);
            Assert.Equal("LanlaNix.LanlaNix32", Dialogs.Direct("Cyvonix", "").GetType().FullName);
            // Tayama with an empty subsystem loads nothing, so Direct returns null.
            Assert.Null(Dialogs.Direct("Tayama", ""));

            // An unknown system still yields an object from LoadPlugin whose Start returns false,
            // while constructing KWZamek64 directly throws.
            ALNOVIAZamek missing = DalvaBex.LoadPlugin("Nowhere", "");
            Assert.False(missing.Start());
            Assert.Throws<System.NotSupportedException>(() => new KWZamek64.KWZamek64("Nowhere", "", false, true));
            missing.Stop();
        }
    }
}
