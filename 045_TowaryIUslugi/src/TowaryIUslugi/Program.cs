/*
 * Starts the program by turning on Windows Forms visual styles, connecting a database object to a
 * local server and running the summary report with a parameter list that names hotel 1 and user 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace TowaryIUslugi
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
            
            CAbstractDataBase db = new CMySQL();
            
            List<KeyValuePair<string, object>> pars = new List<KeyValuePair<string,object>>();
            pars.Add(new KeyValuePair<string,object>("hotel_id",1));
            pars.Add(new KeyValuePair<string, object>("user_id", 1));
            db.Connect("localhost", "root", "", "nowabazazsdf",false);
            var repo = new TowaryIUslugiReportZbiorczy();
            repo.Parameters = pars;
            // Generate takes hotel_id from this list. With no langPath entry the path stays empty,
            // so the layout is looked up first in the working directory and then under reports\.
            repo.Generate(db);
        }
    }
}
