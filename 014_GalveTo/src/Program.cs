/*
 * Starts the Windows Forms application on an STA thread, enables visual styles, then runs
 * ServisForm as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace GalveTo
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
            Application.Run(new ServisForm());

        }
    }
}
