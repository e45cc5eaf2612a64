/*
 * Runs the report standalone by connecting a CMySQL instance to a local MySQL database and passing
 * it to ConfigForm.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using CKWSQL;

namespace EndOfDayReport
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

            CMySQL m = new CMySQL();
            // Connects before Application.Run so ConfigForm receives an open connection.
            m.Connect("localhost", "root", "", "nowabazazsdf", false); 

            Application.Run(new ConfigForm(m));
        }
    }
}
