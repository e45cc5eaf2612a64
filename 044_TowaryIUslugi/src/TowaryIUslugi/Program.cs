/*
 * Starts the Windows Forms application, connects a CKWSQL MySQL database object, and passes it to
 * TowaryIUslugiReportSzczegolowy.Generate. The report object receives hotel_id and user_id
 * parameters, both set to 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TowaryIUslugi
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

            CKWSQL.CAbstractDataBase Basic = new CKWSQL.CMySQL();

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("hotel_id", 1));
            parameters.Add(new KeyValuePair<string, object>("user_id", 1));
            // The connection is opened before Generate is called, because Generate receives this
            // already-connected object.
            Basic.Connect("localhost", "root", "", "nowabazazsdf", false);

            new TowaryIUslugiReportSzczegolowy() { Parameters = parameters }.Generate(Basic);
        }
    }
}
