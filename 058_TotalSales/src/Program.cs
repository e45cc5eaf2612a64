/*
 * Starts the desktop app, connects a database file, and opens the total-sales report through its
 * dialog-driven path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TotalSales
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
            CKWSQL.CAbstractDataBase db = new CKWSQL.CMsCeSQL();
            db.Connect("Data Source=D:\\IT\\VelveNia\\bazy\\IxvaTo_2015_12_18_150249.sdf");

            // Generate(db) reads only hotel_id and langPath from this list, so the user_id entry
            // here has no effect; the user is picked in the dialog instead.
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("hotel_id", 1));
            parameters.Add(new KeyValuePair<string, object>("user_id", 1));
            TotalSalesReport tsr = new TotalSalesReport();
            tsr.Parameters = parameters;
            tsr.Generate(db);
            
        }
    }
}
