/*
 * Starts the summary report as a standalone Windows Forms program. It connects a CMySQL context,
 * builds hotel and user parameters, and passes both to ConfigForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;
using TorsaLin;

namespace SummaryOfSelectedTerm
{
    static class Program
    {
        /// <summary>
        /// Gives possibility to test application before compilation
        /// </summary>
        [STAThread]
        static void Main()
        {
                       
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                CMySQL context = new CMySQL();
                List<KeyValuePair<String, object>> parameters = new List<KeyValuePair<String, object>>();

                parameters.Add(new KeyValuePair<string, object>("hotel_id",1));
                parameters.Add(new KeyValuePair<string, object>("user_id",1));                
                // The connection is made before the form is shown, so ConfigForm receives a
                // context that has already been connected.
                context.Connect("localhost", "root", "", "kwh_malta", false);
                 
                            
                Application.Run(new ConfigForm(context,parameters));
        }
    }
}
