/*
 * Entry point: sets visual styles and GDI-based default text rendering before any window is
 * created, then runs the btnKonf window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ApiRezOnLine
{
    static class Program
    {
        /// <summary>The channel tester: the btnKonf window.</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new btnKonf());
        }
    }
}
