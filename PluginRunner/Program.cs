/*
 * Runs a read, dispatch and answer loop over standard input, keeping one selected ALNOVIAZamek
 * between lines. Discovery and loading call DalvaBex's non-public static methods by reflection.
 * Select must come before Start, Configure, ShowOptionsForm, ReadCard and GuestCard; before it
 * those hit the null plug-in, the exception goes to stderr and the answer is 0. End of input or
 * Stop ends the process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DalsaRix;

namespace PluginRunner
{
    /// <summary>
    /// Hosts the lock plug-ins for a 64-bit host: reads one command a line from stdin and answers
    /// each (but Stop) with one integer line, 1 for success and 0 for failure; List answers with
    /// "System SubSystem GuestSNNeed" lines ended by an empty line. Plug-ins are found and loaded
    /// as DalvaBex does in a 32-bit process.
    /// </summary>
    static class Program
    {
        static object CallDalvaBex(string method, params object[] args)
        {
            // An unknown method name makes GetMethod return null and Invoke throw; either way Main
            // catches it and answers 0.
            return typeof(DalvaBex).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        [STAThread]
        static void Main()
        {
            ALNOVIAZamek plugin = null;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Words are split on single spaces; a Check or Select line without two further
                // words throws and is answered with 0.
                string[] words = line.Split(' ');
                bool result = false;
                try
                {
                    switch (words[0])
                    {
                        case "List":
                            var found = (Dictionary<string, List<ALNOVIAZamek>>)CallDalvaBex("DiscoverPluginsByDll");
                            foreach (var list in found.Values)
                                foreach (var p in list)
                                    Console.WriteLine(p.System + " " + p.SubSystem + " " + p.GuestSNNeed);
                            Console.WriteLine();
                            // continue skips the integer answer, so the empty line alone ends
                            // List's reply.
                            continue;
                        case "Check":
                            // Check loads a plug-in only to test it and leaves the selected one
                            // unchanged.
                            result = CallDalvaBex("LoadPluginByDll", words[1], words[2]) != null;
                            break;
                        case "Select":
                            // The kept plug-in is replaced by whatever the load returns, null
                            // included; if the load throws, the previous one stays.
                            plugin = (ALNOVIAZamek)CallDalvaBex("LoadPluginByDll", words[1], words[2]);
                            result = plugin != null;
                            break;
                        case "Start":
                            result = plugin.Start();
                            break;
                        case "Configure":
                            plugin.Configure();
                            // Configure returns nothing, so 1 is answered whenever it does not
                            // throw.
                            result = true;
                            break;
                        case "ShowOptionsForm":
                            result = plugin.ShowOptionsForm();
                            break;
                        case "ReadCard":
                            result = plugin.ReadCard();
                            break;
                        case "GuestCard":
                            // Fields follow the command word, separated by '|': four strings, two
                            // day-month-year 24-hour times, a bool, an int, a string and an int
                            // cast to Permission; a missing or badly formed field throws and gives
                            // 0.
                            string[] a = line.Split('|');
                            string format = "dd-MM-yyyy HH:mm";
                            result = plugin.WriteGuestCard(a[1], a[2], a[3], a[4],
                                DateTime.ParseExact(a[5], format, CultureInfo.CurrentCulture),
                                DateTime.ParseExact(a[6], format, CultureInfo.CurrentCulture),
                                bool.Parse(a[7]), int.Parse(a[8]), a[9], (Permission)int.Parse(a[10]));
                            break;
                        case "Stop":
                            if (plugin != null)
                                plugin.Stop();
                            // Stop gives no answer line.
                            return;
                    }
                }
                catch (Exception ex)
                {
                    // Errors go to stderr so that stdout carries only protocol lines; result stays
                    // false and 0 is answered.
                    Console.Error.WriteLine(ex);
                }
                Console.WriteLine(result ? 1 : 0);
            }
        }
    }
}
