/*
 * Runs the report by hand. It enables visual styles, connects a CMySQL instance with fixed local
 * settings, gives SummaryOfTheDocumentsReport a parameter list with hotel_id and user_id both set
 * to 1, and calls Generate with that connection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvaTo.mod_statystyki;
using CKWSQL;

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
			String hotelName = "localhost";
			String userName = "root";
			String password = "";
			String dbName = "nowabazazsdf";
			CAbstractDataBase DB = new CMySQL();

      List<KeyValuePair<String, object>> p = new List<KeyValuePair<string, object>>();
      p.Add( new KeyValuePair<string, object>("hotel_id",1) );
      p.Add( new KeyValuePair<string, object>("user_id", 1) );
			// The connection is opened before Generate because its queries run through it.
			DB.Connect(hotelName, userName, password, dbName, false);
      SummaryOfTheDocumentsReport s = new SummaryOfTheDocumentsReport();
      s.Parameters = p;
			s.Generate(DB);
		}
	}
}
