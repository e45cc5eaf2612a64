/*
 * Builds the main window's menu bar from three sources: ReportManager's items under Reports, one
 * submenu under Locks for each plug-in that DalvaBex.DiscoverPlugins returns, and Fiscal.Menu. The
 * Options, Read card and Write guest card actions call Start on every click and go on only when it
 * returns true, while Configure is called without Start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;
using DalsaRix;
using TorsaLin;

namespace Start
{
    /// <summary>
    /// Main window: one menu per host-side family of plug-ins.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The menus are built once, so plug-ins and reports present when the window opens are all
        /// it shows.
        /// </summary>
        public MainForm(CAbstractDataBase context, List<KeyValuePair<string, object>> parameters)
        {
            Text = "Hotel";
            Width = 800;
            Height = 500;
            var menu = new MenuStrip();
            var reports = new ToolStripMenuItem("Reports");
            foreach (ToolStripMenuItem item in new ReportManager(context, parameters).BuildMenuItems())
                reports.DropDownItems.Add(item);
            menu.Items.Add(reports);
            var locks = new ToolStripMenuItem("Locks");
            foreach (var system in DalvaBex.DiscoverPlugins())
                foreach (ALNOVIAZamek plugin in system.Value)
                    locks.DropDownItems.Add(LockMenu(plugin));
            menu.Items.Add(locks);
            menu.Items.Add(Fiscal.Menu());
            // Setting MainMenuStrip as well as adding the strip makes the form treat it as its
            // main menu.
            MainMenuStrip = menu;
            Controls.Add(menu);
        }

        /// <summary>
        /// A lock system's menu; the card is written for room 1 on floor 1 of building 1, from now
        /// to noon tomorrow (the plug-in's dialog shows it before writing).
        /// </summary>
        static ToolStripMenuItem LockMenu(ALNOVIAZamek plugin)
        {
            // System "X" with SubSystem "" is titled "X"; with SubSystem "Y" it is titled "X Y".
            var item = new ToolStripMenuItem(plugin.System + (plugin.SubSystem == "" ? "" : " " + plugin.SubSystem));
            item.DropDownItems.Add("Configure", null, (s, e) => plugin.Configure());
            item.DropDownItems.Add("Options", null, (s, e) => { if (plugin.Start()) plugin.ShowOptionsForm(); });
            item.DropDownItems.Add("Read card", null, (s, e) => { if (plugin.Start()) plugin.ReadCard(); });
            item.DropDownItems.Add("Write guest card", null, (s, e) =>
            {
                if (plugin.Start())
                    plugin.WriteGuestCard("1", "1", "1", "", DateTime.Now, DateTime.Today.AddDays(1).AddHours(12), true, 0, "", Permission.Receptionist);
            });
            return item;
        }
    }
}
