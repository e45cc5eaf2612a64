/*
 * Runs the summary on its own: it connects to a fixed database file and hands a hotel and user to
 * the report, which then asks for the period and shows the result.
 */
using System;
using System.Windows.Forms;
using CKWSQL;
using System.Collections.Generic;

namespace SummaryOfTheDocuments
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CAbstractDataBase sql = new CMsCeSQL();
            sql.Connect("Data Source=D:\\IT\\VelveNia\\bazy\\IxvaTo_2015_12_18_150249.sdf");

            // This Generate overload reads only hotel_id; user_id is passed but not read, and the
            // user is chosen in the dialog instead.
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            list.Add(new KeyValuePair<string, object>("hotel_id", 1));
            list.Add(new KeyValuePair<string, object>("user_id", 1));

            SummaryOfTheDocumentsReport raport = new SummaryOfTheDocumentsReport();
            raport.Parameters = list;
            raport.Generate(sql);
        }
    }
}
