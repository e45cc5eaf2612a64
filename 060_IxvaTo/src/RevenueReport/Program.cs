/*
 * Stand-alone entry point that runs the revenue report. It builds a CMySQL database object and
 * connects it, prepares hotel_id and user_id parameters, and calls RevenueReport.Generate.
 * Generate shows the settings dialog and then the revenue form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RevenueReport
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

            CKWSQL.CAbstractDataBase basic = new CKWSQL.CMySQL();

            List<KeyValuePair<string, object>> parametry = new List<KeyValuePair<string, object>>();
            parametry.Add(new KeyValuePair<string, object>("hotel_id", 1));
            parametry.Add(new KeyValuePair<string, object>("user_id", 1));
            // The connection is opened before Generate, which stores this object in DataBase.Basic
            // for the form's queries.
            basic.Connect("localhost", "root", "", "nowabazazsdf", false);
            RevenueReport rep = new RevenueReport();
            rep.Parameters = parametry;
            rep.Generate(basic);
        }
    }
}
