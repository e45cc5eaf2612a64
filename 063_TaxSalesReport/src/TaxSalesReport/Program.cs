/*
 * Opens a MySQL connection through CKWSQL and passes hotel_id and user_id, both 1, to a
 * TaxSalesReport instance. It then calls that instance's Generate with the connection. The closing
 * message box keeps the process alive until it is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TaxSalesReport {
    static class Program {
        /// <summary>
        /// Punkt wejścia głównego programu.
        /// </summary>
        [STAThread]
        static void Main() {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CKWSQL.CAbstractDataBase context = new CKWSQL.CMySQL();
            context.Connect("localhost", "root", "", "nowabazazsdf", false);
            TaxSalesReport TermReport = new TaxSalesReport();

            List<KeyValuePair<string, object>> p = new List<KeyValuePair<string, object>>();
            p.Add(new KeyValuePair<string, object>("hotel_id", 1));
            p.Add(new KeyValuePair<string, object>("user_id", 1));

            TermReport.Parameters = p;

            TermReport.Generate(context);


            MessageBox.Show("");
        }
    }
}
