/*
 * Finds report plug-ins by loading the DLLs in a folder under the application base directory and
 * instantiating the IReport types they export. It then turns those reports into either a WinForms
 * ToolStripMenuItem tree or a DotNetBar ButtonItem tree, using the same logic for each. Reports
 * are placed in Position order, and each item's Click runs Generate with the shared database
 * context. Each report also receives the shared parameter list. A report with a Parent path goes
 * into nested parent items that BuildParents creates or reuses; the rest go under a localized
 * "Others" root item. Discovery runs once, in the constructor, so later calls see the folder as it
 * was then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using CKWSQL;

using DevComponents.DotNetBar;

namespace TorsaLin
{
    public class ReportManager
    {
        /// <summary>
        /// Strings and images come from the "TorsaLin.ReportManager" resource set embedded in this
        /// assembly; T and Timg return null for a missing key.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("TorsaLin.ReportManager", typeof(ReportManager).Assembly);
        /// <summary>
        /// Filled only by InitializeReports; GetReports hands out this same list instance.
        /// </summary>
        private List<IReport> Reports;
        private CAbstractDataBase context;
        /// <summary>
        /// The same list reference is assigned to every report's Parameters when menus are built.
        /// </summary>
        private List<KeyValuePair<string, object>> parameters;
    
        /// <summary>
        /// Relative to the application base directory, so it must end with a separator; the default
        /// is "reports" and the platform's separator.
        /// </summary>
        private string path = "reports" + Path.DirectorySeparatorChar;

        public ReportManager(CAbstractDataBase context, List<KeyValuePair<string, object>> parameters)
        {
            Reports = new List<IReport>();
            this.context = context;
            this.parameters = parameters;
            InitializeReports();
        }

        /// <summary>
        /// The path is appended directly to the base directory, so it must end with a separator.
        /// </summary>
        public ReportManager(CAbstractDataBase context, string path, List<KeyValuePair<string, object>> parameters)
        {
            Reports = new List<IReport>();
            this.parameters = parameters;
            this.context = context;
            this.path = path;
            InitializeReports();
        }

        public List<IReport> GetReports()
        {
            return Reports;
        }

        private void InitializeReports()
        {
            // GetFiles sits outside the try, so a missing folder makes the constructor throw,
            // while problems inside a DLL are swallowed.
            FileInfo[] files = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + path).GetFiles("*.dll").ToList<System.IO.FileInfo>().ToArray();

            foreach (FileInfo item in files)
            {
                try
                {
                    Assembly assembly = Assembly.LoadFrom(item.FullName);
                    Type[] types = assembly.GetExportedTypes();
                    foreach (Type type in types)
                    {
                        // Matches the interface by simple name, skips abstract and open generic
                        // types, and requires a public parameterless constructor unless the type
                        // is a struct, which Activator can always create.
                        if (type.GetInterface(typeof(IReport).Name) != null && !type.IsAbstract && !type.ContainsGenericParameters
                            && (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null))
                        {
                            IReport report = (IReport)Activator.CreateInstance(type);
                            Reports.Add(report);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Each call builds fresh items. The "Others" root is always element 0, and top-level
        /// parents created by BuildParents are appended after it.
        /// </summary>
        public List<ToolStripMenuItem> BuildMenuItems()
        {
            List<ToolStripMenuItem> menuItems = new List<ToolStripMenuItem>();
            menuItems.Add(new ToolStripMenuItem(T("Others"), Timg("imgOthers")));

            // OrderBy is stable, so reports with equal Position keep discovery order; this order
            // also decides which report creates a shared parent item first.
            foreach (IReport report in Reports.OrderBy(r => r.Position))
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem() { Name = report.Name, Text = report.Text };
                menuItem.ImageScaling = ToolStripItemImageScaling.None;

                // An Image getter that throws is treated like a null image and falls back to
                // "imgError".
                try
                {
                    menuItem.Image = report.Image;
                }
                catch { }

                if (menuItem.Image == null)
                    menuItem.Image = Timg("imgError");

                report.Parameters = parameters;

                // A foreach variable is fresh per iteration in current C#, so each handler calls
                // its own report.
                menuItem.Click += (o, e) => { report.Generate(context); };

                if (!string.IsNullOrEmpty(report.Parent))
                {
                    ToolStripMenuItem parentItem = BuildParents(menuItems, report);
                    parentItem.DropDownItems.Add(menuItem);
                }
                else
                {
                    ((ToolStripMenuItem)menuItems.Where(x => x.Text == T("Others")).First()).DropDownItems.Add(menuItem);
                }
            }

            return menuItems;
        }

        /// <summary>
        /// Mirrors BuildMenuItems for DotNetBar, using SubItems instead of DropDownItems and
        /// leaving image scaling unset.
        /// </summary>
        public List<DevComponents.DotNetBar.ButtonItem> BuildButtonItems()
        {
            List<DevComponents.DotNetBar.ButtonItem> menuItems = new List<DevComponents.DotNetBar.ButtonItem>();
            menuItems.Add(new DevComponents.DotNetBar.ButtonItem() { Text = T("Others"), Image = Timg("imgOthers") });

            foreach (IReport report in Reports.OrderBy(r => r.Position))
            {
                DevComponents.DotNetBar.ButtonItem menuItem = new DevComponents.DotNetBar.ButtonItem() { Name = report.Name, Text = report.Text };

                try
                {
                    menuItem.Image = report.Image;
                }
                catch { }

                if (menuItem.Image == null)
                    menuItem.Image = Timg("imgError");

                report.Parameters = parameters;

                menuItem.Click += (o, e) => { report.Generate(context); };

                if (!string.IsNullOrEmpty(report.Parent))
                {
                    DevComponents.DotNetBar.ButtonItem parentItem = BuildParents(menuItems, report);
                    parentItem.SubItems.Add(menuItem);
                }
                else
                {
                    ((DevComponents.DotNetBar.ButtonItem)menuItems.Where(x => x.Text == T("Others")).First()).SubItems.Add(menuItem);
                }
            }

            return menuItems;
        }

        /// <summary>
        /// Walks the '|'-separated path level by level, reusing or creating one item per segment,
        /// and returns the deepest one for the report to attach to. For example, "Sales|Daily" adds
        /// a top-level "Sales" on first use with "Daily" under it; a later "Sales|Monthly" reuses
        /// "Sales" and adds "Monthly" beside "Daily".
        /// </summary>
        private DevComponents.DotNetBar.ButtonItem BuildParents(List<DevComponents.DotNetBar.ButtonItem> menu, IReport report)
        {
            string[] parents = report.Parent.Split('|');
            DevComponents.DotNetBar.ButtonItem superParentItem = null;
            List<DevComponents.DotNetBar.ButtonItem> lastParents = new List<DevComponents.DotNetBar.ButtonItem>();
            for (int i = 0; i < parents.Length; i++)
            {
                // With no current parent the candidates are the top-level list itself; otherwise
                // they are the current parent's direct children.
                GetParentsOnLevel(menu, superParentItem, out lastParents);
                // The search also descends into children, so a segment can match a same-named item
                // deeper in the tree, including a report item whose Name equals it.
                var parentItem = SearchParentitem(lastParents, parents[i]);
                if (parentItem == null)
                {
                    parentItem = new DevComponents.DotNetBar.ButtonItem() { Name = parents[i], Text = parents[i] };
                    try
                    {
                        // A null or too-short ParentImage throws here; the exception is ignored
                        // and the item stays without an image.
                        parentItem.Image = report.ParentImage[i];
                    }
                    catch
                    {
                    }

                    if (superParentItem == null)
                    {
                        menu.Add(parentItem);
                        superParentItem = parentItem;

                        // A new top-level item is already the current parent, so the image retry
                        // and reassignment below are skipped.
                        continue;
                    }
                    else
                        superParentItem.SubItems.Add(parentItem);
                }

                // For a reused item, a later report can supply an image the creating report
                // lacked.
                try
                {
                    if (parentItem.Image == null)
                        parentItem.Image = report.ParentImage[i];
                }
                catch
                {
                }

                superParentItem = parentItem;
            }

            // An empty segment, as in "A||B", yields an item with empty name and text.
            return superParentItem;
        }

        /// <summary>
        /// ToolStrip twin of the ButtonItem overload, and it also turns off image scaling on each
        /// parent.
        /// </summary>
        private ToolStripMenuItem BuildParents(List<ToolStripMenuItem> menu, IReport report)
        {
            string[] parents = report.Parent.Split('|');
            ToolStripMenuItem superParentItem = null;
            List<ToolStripMenuItem> lastParents = new List<ToolStripMenuItem>();
            for (int i = 0; i < parents.Length; i++)
            {
                GetParentsOnLevel(menu, superParentItem, out lastParents);
                var parentItem = SearchParentitem(lastParents, parents[i]);
                if (parentItem == null)
                {
                    parentItem = new ToolStripMenuItem() { Name = parents[i], Text = parents[i] };
                    parentItem.ImageScaling = ToolStripItemImageScaling.None;
                    try
                    {
                        parentItem.Image = report.ParentImage[i];
                    }
                    catch
                    {
                    }

                    if (superParentItem == null)
                    {
                        menu.Add(parentItem);
                        superParentItem = parentItem;

                        continue;
                    }
                    else
                        superParentItem.DropDownItems.Add(parentItem);
                }

                try
                {
                    if (parentItem.Image == null)
                        parentItem.Image = report.ParentImage[i];
                    parentItem.ImageScaling = ToolStripItemImageScaling.None;
                }
                catch
                {
                }

                superParentItem = parentItem;
            }

            return superParentItem;
        }

        /// <summary>
        /// The top-level case returns the caller's list itself, not a copy. Each child is cast to
        /// ToolStripMenuItem, which holds because only such items are added to these drop-downs.
        /// </summary>
        private void GetParentsOnLevel(List<ToolStripMenuItem> menu, ToolStripMenuItem superParentItem, out List<ToolStripMenuItem> parents)
        {
            if (superParentItem == null)
            {
                parents = menu;
                return;
            }

            parents = new List<ToolStripMenuItem>();

            foreach (var item in ((ToolStripMenuItem)superParentItem).DropDownItems)
            {
                parents.Add((ToolStripMenuItem)item);
            }
        }

        /// <summary>
        /// A depth-first search in item order that returns the first item whose Name matches, or
        /// null when none does.
        /// </summary>
        private ToolStripMenuItem SearchParentitem(List<ToolStripMenuItem> menu, string name)
        {
            ToolStripMenuItem result = null;
            foreach (ToolStripMenuItem item in menu)
            {
                if (item.Name == name)
                {
                    return item;
                }

                if (item.DropDownItems.Count > 0)
                {
                    List<ToolStripMenuItem> list = new List<ToolStripMenuItem>();
                    foreach (var menuItem in item.DropDownItems)
                    {
                        list.Add((ToolStripMenuItem)menuItem);
                    }

                    result = SearchParentitem(list, name);
                    if (result != null)
                        return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Same as the ToolStrip overload, reading SubItems.
        /// </summary>
        private void GetParentsOnLevel(List<DevComponents.DotNetBar.ButtonItem> menu, DevComponents.DotNetBar.ButtonItem superParentItem, out List<DevComponents.DotNetBar.ButtonItem> parents)
        {
            if (superParentItem == null)
            {
                parents = menu;
                return;
            }

            parents = new List<DevComponents.DotNetBar.ButtonItem>();

            foreach (var item in superParentItem.SubItems)
            {
                parents.Add((DevComponents.DotNetBar.ButtonItem)item);
            }
        }

        /// <summary>
        /// Same depth-first first-match search over ButtonItem SubItems.
        /// </summary>
        private DevComponents.DotNetBar.ButtonItem SearchParentitem(List<DevComponents.DotNetBar.ButtonItem> menu, string name)
        {
            DevComponents.DotNetBar.ButtonItem result = null;
            foreach (DevComponents.DotNetBar.ButtonItem item in menu)
            {
                if (item.Name == name)
                {
                    return item;
                }

                if (item.SubItems.Count > 0)
                {
                    List<DevComponents.DotNetBar.ButtonItem> list = new List<DevComponents.DotNetBar.ButtonItem>();
                    foreach (var menuItem in item.SubItems)
                    {
                        list.Add((DevComponents.DotNetBar.ButtonItem)menuItem);
                    }

                    result = SearchParentitem(list, name);
                    if (result != null)
                        return result;
                }
            }

            return result;
        }

        public static String T(String nazwa)
        {
            // Looks the key up for the current UI culture, falling back to the neutral resources.
            return LocRm.GetString(nazwa);
        }

        public static Bitmap Timg(String nazwa)
        {
            // A resource that exists but is not a Bitmap also yields null.
            return LocRm.GetObject(nazwa) as Bitmap;
        }
    }
}
