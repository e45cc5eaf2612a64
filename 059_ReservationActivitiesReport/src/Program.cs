/*
 * Starts the Windows Forms application by enabling visual styles and the default text rendering,
 * then creates a CMySQL context and connects it; nothing further runs after connecting.
 */
using CKWSQL;
using System;
using System.Windows.Forms;

namespace ReservationActivitiesReport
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
           
            CAbstractDataBase context = new CMySQL();
            context.Connect("localhost", "root", "", "update1", false);
          

        }
    }
}
