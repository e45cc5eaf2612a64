/*
 * Produces the total-sales-by-assortment-group report. Show stores the connection in the shared
 * DataBase.Basic and asks the settings dialog for a date range, document type and user. It passes
 * these to Report, which runs getData's grouped query, loads the .frx layout and binds the result
 * as the "Assortment" data source. TotalSalesViewer then displays it. getData and NameOfPayment
 * both read DataBase.Basic, so it must be assigned first, which both Report and Show do.
 */
using System;
using System.Data;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using CKWSQL;
using FastReport;
using FastReport.Data;
using IxvaTo.mod_statystyki;

namespace TotalSales
{
	public enum DokumentTyp
	{
		Paragon = 1,
		Faktura = 2,
		FakturaZal = 22,
		FakturaKor = 62,
		Rachunek = 3,
		RachunekZal = 23,
		Proforma = 4,
		ProformaZal = 24,
	}
	
	public static class TotalSales
	{
		public static FastReport.Report Report(CAbstractDataBase db,int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int userID,  int dokNr, string dokNazwa, string formaNazwa)
		{
			DataBase.Basic = db;
			DataTable dt = getData(userID, dtStr, dtEnd, hotel_id, dokNr, dokNazwa, formaNazwa);
			
			Report Report = new Report();
			
			// The path is concatenated directly, so it needs its trailing separator; an empty path
			// looks in the current directory. The relative reports folder is the fallback, and if
			// neither file exists the Report stays empty but still gets the data.
			if (File.Exists(path + "TotalSalesByAssortmentGroup.frx"))
			{
				Report.Load(path + "TotalSalesByAssortmentGroup.frx");
			}
			else if (File.Exists(@"reports\TotalSalesByAssortmentGroup.frx"))
			{
				Report.Load(@"reports\TotalSalesByAssortmentGroup.frx");
			}
			
			// The name "Assortment" must match the data source used inside the .frx layout;
			// enabling it lets the report engine read the table.
			Report.RegisterData(dt, "Assortment");
			
			Report.GetDataSource("Assortment").Enabled = true;
			
			Report.SetParameterValue("DateNow", DateTime.Now.ToString());
			
			Report.SetParameterValue("DateStart", dtStr);
			Report.SetParameterValue("DateEnd", dtEnd);
			Report.SetParameterValue("DocumentType", dokNr);
			
			return Report;
		}
		
		public static void Show(CAbstractDataBase db, int hotel_id, string path)
		{
			DataBase.Basic = db;
			
			UstawieniaAsortForm dlg = new UstawieniaAsortForm(DataBase.Basic, false, true, false);
			
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			DateTime dtStr = dlg.dtStart.Date;
			// Adding a day turns the end into an exclusive bound at the following midnight, so
			// picking the same day for start and end covers exactly that one day against the
			// query's "< @DataK".
			DateTime dtEnd = dlg.dtEnd.Date.AddDays(1);

			int dokNr = dlg.dokNr;
			string dokNazwa =  dlg.dokNazwa;
			string formaNazwa = dlg.formaNazwa;
			bool not = dlg.cNieZawiera;
			bool def = dlg.bZdefiniowany;
			bool grupa = dlg.grupaA != 0;
			bool payment = dlg.Payment;
			
			int userID = dlg.userID;
			
			TotalSalesViewer viewer = new TotalSalesViewer(TotalSales.Report(db, hotel_id, path, dtStr, dtEnd, userID, dokNr, dokNazwa, formaNazwa));
			viewer.ShowDialog();
		}
		
		public static DataTable getData(int usrID, DateTime dtStr, DateTime dtEnd, int HotelID,  int dokNr, string dokNazwa, string formaNazwa)
		{
			string dokument = "";
			
			if (dokNr != 0)
			{
				dokument = dokNazwa + ";   ";
			}
			
			dokument += formaNazwa;
			
			string sql = "";
			
			// Document lines are joined to assortment and its group with left joins, so lines
			// without an assortment or group are still summed, under a null Name; the date filter
			// is half-open [DataS, DataK).
			sql += @"
SELECT        AsortymentGrupy.Nazwa AS Name, SUM(dok_pozycja.dpoz_ilosc) AS Quantity, SUM(dok_pozycja.dpoz_wnetto) AS Netto, SUM(dok_pozycja.dpoz_wbrutto) AS Brutto                         
FROM            dok_dokument INNER JOIN
                         dok_pozycja ON dok_dokument.dok_id = dok_pozycja.dpoz_dok_id LEFT OUTER JOIN
                         Asortyment ON dok_pozycja.dpoz_asort_id = Asortyment.AsortymentID  LEFT OUTER JOIN
                         AsortymentGrupy ON Asortyment.GrupaID = AsortymentGrupy.GrupaID 
WHERE        dok_dokument.dok_hotel_id = @dok_hotel_id AND (dok_dokument.dok_typ = @typ) AND (dok_dokument.dok_datawyst >= @DataS) AND (dok_dokument.dok_datawyst < @DataK)           
";

			// A user id of 0 adds no user condition, so documents of every user are summed.
			if (usrID != 0)
			{
				sql += " AND dok_dokument.dok_user_id = @dok_user_id ";
			}

			// GROUP BY must come after the optional user condition, since that condition extends
			// the WHERE clause.
			sql += "GROUP BY AsortymentGrupy.Nazwa ORDER BY AsortymentGrupy.Nazwa";	
			
			Command command = new Command(sql);
			
			command.AddParameter("@DataS", SqlDbType.DateTime, dtStr.ToShortDateString());
			command.AddParameter("@DataK", SqlDbType.DateTime, dtEnd.ToShortDateString());
			command.AddParameter("@Asort", SqlDbType.NVarChar, formaNazwa);
			// dok_typ is always compared with dokNr, so a value of 0 matches only documents stored
			// with type 0.
			command.AddParameter("@typ", SqlDbType.TinyInt, dokNr);
			command.AddParameter("@dok_hotel_id", SqlDbType.TinyInt, HotelID);
			
			command.AddParameter("@dok_user_id", SqlDbType.Int, usrID);

			return DataBase.Basic.ExecuteDataTable(command);
		}
		
		/// <summary>
		/// Loaded on the first NameOfPayment call and then kept for the life of the process, so
		/// later changes to the payment-form table are not seen.
		/// </summary>
		private static DataTable formOfPayment = null;
		
		private static string NameOfPayment(int paymentId)
		{
			if (formOfPayment == null)
			{
				Command command = new Command("SELECT FormyPlatnosciID, Nazwa FROM formyplatnosci");
				formOfPayment = DataBase.Basic.ExecuteDataTable2(command);
			}
			
			// Rows.Find needs a primary key on the loaded table; an id that is not found returns
			// null and the indexer then throws.
			return formOfPayment.Rows.Find(paymentId)["Nazwa"] as string;
		}

		/// <summary>
		/// T returns null when the key is missing from these resources.
		/// </summary>
		private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("TotalSales.TotalSalesReport",typeof(TotalSalesReport).Assembly);
		
		public static  string T(string nazwa)
		{
			return LocRm.GetString(nazwa);
		}
	}
	
	/// <summary>
	/// Process-wide holder for the connection used by getData and NameOfPayment; the last
	/// assignment wins for every later query.
	/// </summary>
	internal static class DataBase
	{
		private static CAbstractDataBase dataBase;
		
		public static CAbstractDataBase Basic
		{
			get
			{
				return dataBase;
			}
			set
			{
				dataBase = value;
			}
		}
	}
}
