/*
 * Runs the report on its own: sets up WinForms rendering, connects a MySQL-backed database, passes
 * hotel_id and user_id of 1 in the parameter list, then starts the interactive report flow with
 * its date dialog and viewer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace HousekeepingReport2
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CAbstractDataBase db = new CMySQL();
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string,object>("hotel_id", 1));
            parameters.Add(new KeyValuePair<string, object>("user_id", 1));
            db.Connect("localhost", "root", "", "nowabazazsdf", false);
            // No langPath entry is given, so the layout is looked for by bare file name first,
            // then under the reports folder.
            new HousekeepingReport() { Parameters = parameters }.Generate(db);
        }
    }
}
