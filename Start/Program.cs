/*
 * Reads the connection and the hotel and user ids from the app settings, connects a CMySQL and
 * gives it to CDaneObiektu and CCountries, then builds the parameter list that both the window and
 * the command-line paths share. The first argument picks report, lock, receipt or dailyreport;
 * each returns 0 on success and 1 on a reported failure, and an unknown command prints usage and
 * returns 2. Exceptions, such as from a bad number or date, are not caught here.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;

namespace Start
{
    /// <summary>
    /// Stands in for the hotel program's main window: connects to the database, then either opens
    /// the main window (no arguments) or runs one of the hosts' own calls typed on the command line.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // The reports look for their templates under reports\ relative to the working folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var settings = ConfigurationManager.AppSettings;
            CAbstractDataBase context = new CMySQL();
            // The connection is opened before the static DataBase properties receive it.
            context.Connect(settings["host"], settings["user"], settings["password"], settings["database"], false);
            CDaneObiektu.DataBase = context;
            CCountries.DataBase = context;

            var parameters = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("hotel_id", int.Parse(settings["hotel_id"])),
                new KeyValuePair<string, object>("user_id", int.Parse(settings["user_id"])),
                new KeyValuePair<string, object>("langPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reports") + Path.DirectorySeparatorChar)
            };

            if (args.Length == 0)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm(context, parameters));
                return 0;
            }
            switch (args[0])
            {
                case "report":
                    return Report(context, parameters, args);
                case "lock":
                    return Lock(args);
                case "receipt":
                    int at = Array.IndexOf(args, "--cash");
                    // For receipt "a;1;pc;A;2.50" "b;2;pc;A;1.00" --cash 5, at is 3 and Take(2)
                    // keeps both items; without --cash, at is -1 and every argument after
                    // "receipt" is an item.
                    string[] items = args.Skip(1).Take((at < 0 ? args.Length : at) - 1).ToArray();
                    // A --cash given last has no value after it, so args[at + 1] throws.
                    string result = Fiscal.Receipt(items, at < 0 ? (decimal?)null : decimal.Parse(args[at + 1], CultureInfo.InvariantCulture));
                    Console.WriteLine(result);
                    // Fiscal.Receipt starts its text with "Receipt" only for a printed receipt and
                    // with "Error" otherwise.
                    return result.StartsWith("Receipt") ? 0 : 1;
                case "dailyreport":
                    string report = Fiscal.DailyReport();
                    Console.WriteLine(report);
                    // Success is the exact text Fiscal.DailyReport returns for a printed report.
                    return report == "Daily report printed" ? 0 : 1;
                default:
                    Console.Error.WriteLine("usage: Start.exe [report \"<Name>\" <from> <to> [hotel_id] | receipt \"<name;qty;unit;vat;price>\"... [--cash N] | dailyreport | lock <System> read|write <room> <from> <to>]");
                    return 2;
            }
        }

        /// <summary>
        /// Reads the card on a lock system's encoder, or writes a guest card for a room
        /// ("<room>" in building 1, floor 1, or "<building>/<floor>/<room>") and a stay, through
        /// the plug-in DalvaBex finds; prints what the plug-in returns.
        /// </summary>
        static int Lock(string[] args)
        {
            List<DalsaRix.ALNOVIAZamek> plugins;
            // Fewer than three arguments, or a first argument that is not a key of the discovered
            // systems, are both reported as an unknown lock system.
            if (args.Length < 3 || !DalsaRix.DalvaBex.DiscoverPlugins().TryGetValue(args[1], out plugins))
            {
                Console.Error.WriteLine("No lock system named " + (args.Length > 1 ? args[1] : ""));
                return 1;
            }
            // Only the first plug-in listed under the system is used.
            DalsaRix.ALNOVIAZamek plugin = plugins[0];
            bool result = plugin.Start();
            // A mode other than read or write leaves Start's own result as the answer.
            if (result && args[2] == "read")
                result = plugin.ReadCard();
            else if (result && args[2] == "write")
            {
                string[] room = args[3].Split('/');
                if (room.Length == 1)
                    room = new[] { "1", "1", room[0] };
                // Dates are parsed with the invariant culture, so year-month-day text reads the
                // same on any machine; both dates are required for write.
                result = plugin.WriteGuestCard(room[0], room[1], room[2], "", DateTime.Parse(args[4], CultureInfo.InvariantCulture),
                    DateTime.Parse(args[5], CultureInfo.InvariantCulture), true, 0, "", DalsaRix.Permission.Receptionist);
            }
            // Stop runs after Start whatever the outcome, a failed Start included.
            plugin.Stop();
            // Prints True or False.
            Console.WriteLine(result);
            return result ? 0 : 1;
        }

        /// <summary>
        /// Runs a report's non-interactive Generate and prints the prepared report as text.
        /// </summary>
        static int Report(CAbstractDataBase context, List<KeyValuePair<string, object>> parameters, string[] args)
        {
            // Names are compared with string equality, so the match is exact and case-sensitive.
            IReport report = new ReportManager(context, parameters).GetReports().FirstOrDefault(r => r.Name == args[1]);
            if (report == null)
            {
                Console.Error.WriteLine("No report named " + args[1]);
                return 1;
            }
            // Setting the property as well as passing the argument serves reports that read
            // Parameters rather than their parameters argument.
            report.Parameters = parameters;
            // A fifth argument overrides the configured hotel_id.
            int hotel_id = args.Length > 4 ? int.Parse(args[4]) : (int)parameters.First(p => p.Key == "hotel_id").Value;
            FastReport.Report prepared = report.Generate(context, DateTime.Parse(args[2], CultureInfo.InvariantCulture), DateTime.Parse(args[3], CultureInfo.InvariantCulture), parameters, hotel_id);
            // RevenueReportNetto returns an empty report, not null, so it passes this check and
            // exports an empty text.
            if (prepared == null)
            {
                Console.Error.WriteLine(report.Name + " returns no report for a period");
                return 1;
            }
            // The report must be prepared before TextExport can write its pages to the standard
            // output stream.
            prepared.Prepare();
            using (Stream stdout = Console.OpenStandardOutput())
                new FastReport.Export.Text.TextExport().Export(prepared, stdout);
            return 0;
        }
    }
}
