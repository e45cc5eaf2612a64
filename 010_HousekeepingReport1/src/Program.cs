/*
 * Test entry point that connects to a local MySQL database, builds the parameter list and runs the
 * interactive housekeeping report for hotel 1. The list has no langPath entry, so the template is
 * looked up by bare file name in the working directory and then under reports.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;
namespace HousekeepingReport1
{
    static class Program
    {
        /// <summary>
        ///testowanie programu
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CMySQL baza = new CMySQL();
            List<KeyValuePair<string, object>> param = new List<KeyValuePair<string, object>>();
            param.Add(new KeyValuePair<string, object>("hotel_id", 1));
            param.Add(new KeyValuePair<string, object>("user_id", 1));
            baza.Connect("localhost", "root", "", "nowabazazsdf", false);
            HousekeepingReport hr = new HousekeepingReport();
            hr.Parameters = param;
            hr.Generate(baza);
        }
    }
}
