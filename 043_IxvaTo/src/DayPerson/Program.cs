/*
 * Standalone launcher that connects to a local MySQL database and runs the report with a fixed
 * parameter list, outside any host.
 */
using TorsaLin;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace DayPerson
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CKWSQL.CAbstractDataBase baza = new CKWSQL.CMySQL();

            List<KeyValuePair<string, object>> parametry = new List<KeyValuePair<string, object>>();
            parametry.Add(new KeyValuePair<string, object>("hotel_id", 1));
            parametry.Add(new KeyValuePair<string, object>("user_id", 1));

            baza.Connect("localhost", "root", "", "nowabazazsdf", false);
            var raport = new DayPersonReport();
            // Parameters must be set before Generate, which enumerates them; hotel_id is added as
            // a boxed int, which matches the cast Generate applies.
            raport.Parameters = parametry;
            raport.Generate(baza);
        }
    }
}
