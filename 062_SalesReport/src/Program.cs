using System;
using System.Windows.Forms;

namespace SalesReport
{
    static class Program
    {
        /// <summary>
        /// Stand-alone harness: Form1 opens the report on the local database.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
