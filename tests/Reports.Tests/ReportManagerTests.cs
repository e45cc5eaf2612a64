/*
 * Checks how ReportManager finds the IReport types in the DLLs of a folder and turns them into
 * menu items. Each test copies this test assembly, which declares the fake reports, as fake.dll
 * into a fresh folder under the base directory. The derived fakes give each report a Name, a
 * Parent path split on '|' and a Position. The first test also adds a file that is not an assembly
 * and expects the menu to be built anyway, grouped by path and ordered by Position. The second
 * expects the abstract type to be passed over while the other types of the same DLL still load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;
using Xunit;

namespace Reports.Tests
{
    /// <summary>A report type the manager cannot create, exported before the ones it can.</summary>
    public abstract class AbstractReport : FakeReport { }

    /// <summary>A report plug-in whose menu place the derived classes set.</summary>
    public class FakeReport : IReport
    {
        /// <summary>
        /// Orders the reports inside one menu: FirstInB has 1 and SecondInB 2, so FirstInB is
        /// expected first even though it is declared second.
        /// </summary>
        public int Position { get; set; }
        public string Name { get; set; } = "Base";
        public string Text { get; set; } = "Base";
        /// <summary>
        /// Left null here, and the menu test expects such a report under a top-level "Others" item;
        /// the derived fakes set a '|'-separated path such as "A|B".
        /// </summary>
        public string Parent { get; set; }
        public GenerateTimeType GenerateTime { get; set; }
        public int Type { get { return 1; } }
        public void Generate(CAbstractDataBase context) { }
        public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id) { return null; }
        public string GUID { get { return Name; } }
        public void SetParents(params string[] parents) { }
        public List<KeyValuePair<string, object>> Parameters { get; set; }
        public Image Image { get { return null; } }
        public List<Image> ParentImage { get { return null; } }
    }

    public class SecondInB : FakeReport { public SecondInB() { Name = Text = "SecondInB"; Parent = "A|B"; Position = 2; } }
    public class FirstInB : FakeReport { public FirstInB() { Name = Text = "FirstInB"; Parent = "A|B"; Position = 1; } }
    public class InA : FakeReport { public InA() { Name = Text = "InA"; Parent = "A"; Position = 3; } }

    public class ReportManagerTests
    {
        [Fact]
        public void MenuFollowsParentPathsAndPositionAndSkipsBrokenDlls()
        {
            // A new name per run keeps each test's copied DLLs apart from those of other runs.
            string folder = "menu" + Guid.NewGuid().ToString("N") + Path.DirectorySeparatorChar;
            string full = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            Directory.CreateDirectory(full);
            // Not an assembly: the test expects the manager to skip this file instead of failing
            // the whole menu.
            File.WriteAllText(Path.Combine(full, "broken.dll"), "not an assembly");
            File.Copy(typeof(FakeReport).Assembly.Location, Path.Combine(full, "fake.dll"));

            var parameters = new List<KeyValuePair<string, object>>();
            // No database connection is passed, so building the menu must not need one.
            List<ToolStripMenuItem> menu = new ReportManager(null, Db.Relative(folder), parameters).BuildMenuItems();

            Assert.Equal(new[] { "Others", "A" }, menu.Select(m => m.Text));
            Assert.Equal(new[] { "Base" }, menu[0].DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            ToolStripMenuItem a = menu[1];
            // The B submenu is expected before InA, whose Position is 3.
            Assert.Equal(new[] { "B", "InA" }, a.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            var b = (ToolStripMenuItem)a.DropDownItems[0];
            Assert.Equal(new[] { "FirstInB", "SecondInB" }, b.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
        }

        [Fact]
        public void AnAbstractReportTypeDoesNotHideTheOtherReportsOfItsDll()
        {
            string folder = "menu" + Guid.NewGuid().ToString("N") + Path.DirectorySeparatorChar;
            string full = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            Directory.CreateDirectory(full);
            File.Copy(typeof(FakeReport).Assembly.Location, Path.Combine(full, "fake.dll"));

            var names = new ReportManager(null, Db.Relative(folder), new List<KeyValuePair<string, object>>()).GetReports().Select(r => r.Name);

            // Sorted by name because the order of discovery is not asserted; the abstract type is
            // absent, yet all four concrete reports are present.
            Assert.Equal(new[] { "Base", "FirstInB", "InA", "SecondInB" }, names.OrderBy(n => n));
        }
    }
}
