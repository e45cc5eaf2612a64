/*
 * Runs the chart on its own against a local MySQL database with hotel 1 and user 1, opening the
 * interactive dialog.
 */
using CKWSQL;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CleaningChart
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CAbstractDataBase cAbstractDataBase = new CMySQL();
            var pr = new List<KeyValuePair<string, object>>();
            pr.Add(new KeyValuePair<string, object>("hotel_id", 1));
            pr.Add(new KeyValuePair<string, object>("user_id", 1));
            // No langPath is passed, so the template is looked for in the working directory first.
            cAbstractDataBase.Connect("localhost", "root", "", "zalsatra", false);
            var rep = new CleaningChartReport { Parameters = pr };
            rep.Generate(cAbstractDataBase);
        }
    }
}
