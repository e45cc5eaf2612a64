using System;
using System.Collections.Generic;
using CKWSQL;
using System.Windows.Forms;


namespace HousekeepingReport
{
	/// <summary>
	/// Main class.
	/// Start the applicaton and shows configuration form using specified context.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Main function
		/// Starts the application.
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
		
			// This connects to a local MySQL database for standalone runs. The host tool supplies
			// its own context and parameters when it loads the report.
			context.Connect("localhost", "root", "", "nowabazazsdf", false);
			HousekeepingReport hr = new HousekeepingReport();
			hr.Parameters = parameters;
			hr.Generate(context);
        }
	}
}
