/*
 * Standalone entry point that connects CMsCeSQL to a local database file and runs the interactive
 * report flow through GusReport.Generate with hotel_id 1 and user_id 1; that Generate overload
 * reads only hotel_id and langPath.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Gus
{
    static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var c = new CKWSQL.CMsCeSQL();
            c.Connect(@"Data Source=D:\IT\VelveNia\bazy\IxvaTo_2015_12_18_150249.sdf");
            List<KeyValuePair<string, object>> pars = new List<KeyValuePair<string, object>>();
            pars.Add(new KeyValuePair<string, object>("hotel_id", 1));
            pars.Add(new KeyValuePair<string, object>("user_id", 1));
            var rep = new GusReport() { Parameters = pars };
            rep.Generate(c);
        }
    }
}
