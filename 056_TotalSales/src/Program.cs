/*
 * Starts the application, connects the database object and builds the parameter list. It then
 * hands that list to TotalSalesReport, whose Generate opens the report dialog with those settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace TotalSales
{
	internal static class Program
	{
		/// <summary>
		/// Punkt wejścia głównego dla aplikacji.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			
			CAbstractDataBase DB = new CMsCeSQL();
			DB.Connect("Data Source=D:\\Data\\Database.sdf");
			
			// Generate reads only the "hotel_id" and "langPath" keys, so "user_id" here is not
			// consumed by it and langPath falls back to an empty path.
			List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string,object>> ();
			
			parameters.Add(new KeyValuePair<string, object>("hotel_id", 1));
			
			parameters.Add(new KeyValuePair<string, object>("user_id", 1));
			
			TotalSalesReport report = new TotalSalesReport();
			report.Parameters = parameters;
			
			report.Generate(DB);
		}
	}
}
