/*
 * Stand-alone launcher that connects a CMySQL context, passes hotel_id 1 and user_id 1 as
 * parameters, and runs the interactive Generate path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace ArrivalDeparturesReport
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CAbstractDataBase context = new CMySQL();
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("hotel_id", 1));
            parameters.Add(new KeyValuePair<string, object>("user_id", 1));
            context.Connect("localhost", "root", "", "nowabazazsdf", false);

            ArrivalDeparturesReport ch = new ArrivalDeparturesReport();
            // Parameters must be set before Generate, which reads hotel_id from them.
            ch.Parameters = parameters;
            ch.Generate(context);
        }
    }
}
