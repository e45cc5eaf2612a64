using System;
using System.Collections.Generic;
using CKWSQL;
using System.Windows.Forms;
using FastReport;
using System.IO;


namespace HousekeepingReport
{
	/// <summary>
	/// Class that creats cleaning report 
	/// </summary>
	public class CleaningReport
	{
		/// <summary>
		/// Function that generates report infromation and return FastReport report that is ready to be show. Also it make sure that database is updated to the correct version.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="hotel_id"></param>
		/// <returns></returns>
		public static Report Generate(CAbstractDataBase context, DateTime from, DateTime to, int hotel_id, string langPath)
		{
			List<CleaningReportElement> reportData = CleaningReportProvider.GenerateRepotrtData(context,from,to, hotel_id);
			Report report = new Report();

			// The language-specific layout comes first, then the shared reports folder. langPath
			// is joined directly, so it needs its own trailing separator.
			if (File.Exists(langPath + "CleaningReport.frx"))
			{
				report.Load(langPath + "CleaningReport.frx");
			}
			else if(File.Exists("reports\\CleaningReport.frx"))
			{
				report.Load("reports\\CleaningReport.frx");
			}
			else
			{
				// When neither layout exists, only the missing path is shown and an empty report
				// is still filled and returned.
				MessageBox.Show(langPath + "CleaningReport.frx");
			}
			// The name "Data" and the parameter names "Date from" and "Date to" must match those
			// used inside CleaningReport.frx.
			report.RegisterData(reportData, "Data");
			report.GetDataSource("Data").Enabled = true;
			report.SetParameterValue("Date from", from);
			report.SetParameterValue("Date to", to);

			return report;
		}

		/// <summary>
		/// Function that generates report and shows it with internal report viewer.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="hotel_id"></param>
		public static void Show(CAbstractDataBase context, DateTime from, DateTime to, int hotel_id, string langPath)
		{	
			// ShowDialog blocks until the viewer closes.
			new ReportForm(Generate(context, from, to, hotel_id, langPath)).ShowDialog();
		}


		/// <summary>
		/// Function that generates report and run FastReport designer that user can make changes to reports layout and titles.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="hotel_id"></param>
		public static void Design(CAbstractDataBase context, DateTime from, DateTime to, int hotel_id, string langPath)
		{
			Generate(context, from, to, hotel_id, langPath).Design();
		}
	}
}
