/*
 * Standalone launcher that connects to a local MySQL database and runs the interactive cash report
 * for hotel 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CashRegister;


namespace CashRegister
{
    static class Program
    {
        /// <summary>
        /// Punkt wejścia głównego dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CKWSQL.CAbstractDataBase ab = new CKWSQL.CMySQL();

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("hotel_id", 1));
            // Generate(context) reads only hotel_id and langPath from this list. The user is
            // chosen in the settings dialog instead.
            parameters.Add(new KeyValuePair<string, object>("user_id", 1));

            ab.Connect("localhost", "root", "", "nowabazazsdf", false);
            // Generate opens the settings dialog and then a modal viewer, so Main returns only
            // after both are closed.
            new CashRegister1Report { Parameters = parameters }.Generate(ab);
        }
    }
}
