/*
 * Runs the settled advances report on its own: opens a MySQL connection, builds a parameter list
 * with hotel and user ids of 1, and passes both to Generate, which shows the report's dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FastReport;
using CKWSQL;

namespace SettledAdvances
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
            CAbstractDataBase basic = new CMySQL();
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            list.Add(new KeyValuePair<string, object>("hotel_id", 1));
            list.Add(new KeyValuePair<string, object>("user_id", 1));
            // The connection is opened before Generate because Generate hands this same object on
            // to the statistics forms.
            basic.Connect("localhost", "root", "mysqlpassword", "nowabazazsdf", false);
            SettledAdvancesReport sar = new SettledAdvancesReport();
            sar.Parameters = list;
            sar.Generate(basic);
        }
	}
}
