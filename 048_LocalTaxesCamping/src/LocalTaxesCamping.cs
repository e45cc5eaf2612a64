/*
 * Builds a FastReport listing of camping stays that overlap a chosen date range, with per-person
 * day charges split into adults and children. Report or Show stores the connection in the shared
 * DataBase holder. getData then reads the object header and title and calls Klimatyczne, which
 * queries reservation services, trims each stay to the period and folds a reservation's rows into
 * one. The result is renamed to the template's column names and kept in static fields that Report
 * binds to the .frx template. LocalTaxesCampingReport is the plugin entry: one Generate opens a
 * settings dialog and viewer, the other returns the report for given dates. Because the data lives
 * in static fields, DataBase.Basic must be set before getData runs, and every call overwrites the
 * same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LocalTaxesCamping
{
	public static class LocalTaxesCamping
	{
		/// <summary>
		/// Filled from the first NazwaObiektu row; it is never cleared, so when that row is missing
		/// or blank it keeps the previous run's value, or null on the first run.
		/// </summary>
		private static string obiekt;
		private static string tytul;

		/// <summary>
		/// Holds the table from the latest getData, which Report binds as the data source.
		/// </summary>
		private static System.Data.DataTable tab_1;
		/// <summary>
		/// Loads data first, then the template from path, falling back to the reports folder; if
		/// neither file exists the report gets data and parameters but no layout.
		/// </summary>
		public static FastReport.Report Report(CKWSQL.CAbstractDataBase db, int hotel_id, string path, System.DateTime dtStr, System.DateTime dtEnd, int userID)
		{
			DataBase.Basic = db;
			getData(dtStr, dtEnd, userID);


			FastReport.Report report = new FastReport.Report();
			if (System.IO.File.Exists((path + "LocalTaxesCamping.frx")))
			{
				report.Load((path + "LocalTaxesCamping.frx"));
			}
			else if (System.IO.File.Exists("reports\\LocalTaxesCamping.frx"))
			{
				report.Load("reports\\LocalTaxesCamping.frx");
			}

			// The registered name must match the data source the template uses; enabling it makes
			// the rows available when the report prepares.
			report.RegisterData(tab_1, "LocalTaxesCamping");
			report.GetDataSource("LocalTaxesCamping").Enabled = true;

			report.SetParameterValue("DateNow", System.DateTime.Now.ToString());
			report.SetParameterValue("DateStart", dtStr);
			report.SetParameterValue("DateEnd", dtEnd);
			report.SetParameterValue("DateStart", dtStr);
			report.SetParameterValue("Object", obiekt);
			report.SetParameterValue("Title", tytul);

			return report;
		}

		public static void Show(CKWSQL.CAbstractDataBase db, int hotel_id, string path)
		{
			DataBase.Basic = db;

			// Any result other than OK returns before any query runs.
			IxvaTo.mod_statystyki.UstawieniaForm form = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, false, true, false);
			if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;

			// Pobieranie danych
			System.DateTime dtStr = form.dtStart.Date;
			// The chosen end date is the last day of the period, which Klimatyczne takes in whole.
			System.DateTime dtEnd = form.dtEnd.Date;
			int userID = form.userID;

			new LocalTaxesCampingViewer(Report(db, hotel_id, path, dtStr, dtEnd, userID)).ShowDialog();
		}

		/// <summary>
		/// Fills obiekt, tytul and tab_1; userID 0 skips the user lookup and keeps the type "all".
		/// </summary>
		public static void getData(System.DateTime dtStr, System.DateTime dtEnd, int userID)
		{
			string uType = "all";

			if (userID != 0) {
				uType = LocalTaxesCamping.getUserType(userID);
			}

			// For this user type the start is forced to yesterday whatever was chosen, while the
			// end stays as given.
			if (uType == "mrecep") {
				dtStr = System.DateTime.Today.AddDays(-1);
			}

			System.Data.DataTable table = DataBase.Basic.ExecuteDataTable("SELECT * FROM [NazwaObiektu] ORDER BY [NazwaObiektuID]");

			// A single space in Nazwa is treated as a blank entry.
			if (table.Rows.Count > 0 && table.Rows[0]["Nazwa"].ToString() != " ")
			{
				System.Data.DataRow row = table.Rows[0];
				// Gives four lines: name, street, postcode and town, then "NIP " with the number.
				obiekt = string.Format(
					"{0}\r\n{1}\r\n{2} {3}\r\nNIP {4}",
					row["Nazwa"].ToString(),
					row["Ulica"].ToString(),
					row["KodPocztowy"].ToString(),
					row["Miejscowosc"].ToString(),
					row["NIP"].ToString());
			}

			// The second row, when present and not blank, supplies the report title.
			if (table.Rows.Count > 1 && table.Rows[1]["Nazwa"].ToString() != " ")
			{
				tytul = table.Rows[1]["Nazwa"].ToString();
			}

			System.Data.DataTable posTab = Klimatyczne(dtStr, dtEnd);

			// Renames to the names the template expects; a missing source column makes the indexer
			// return null and the rename throws.
			posTab.Columns["Nazwisko"].ColumnName = "Name";
			posTab.Columns["Data_od"].ColumnName = "DateFrom";
			posTab.Columns["Data_do"].ColumnName = "DateTo";
			
			posTab.Columns["brutto"].ColumnName = "PriceAdults";
			posTab.Columns["sta"].ColumnName = "RateAdults";
			posTab.Columns["ilosc"].ColumnName = "Adults";
			posTab.Columns["dob"].ColumnName = "DaysMultipliedByAdultsQuantity";
			posTab.Columns["dni"].ColumnName = "DaysAdults";

			posTab.Columns["brutto2"].ColumnName = "PriceChildren";
			posTab.Columns["sta2"].ColumnName = "RateChildren";
			posTab.Columns["ilosc2"].ColumnName = "Children";
			posTab.Columns["dob2"].ColumnName = "DaysMultipliedByChildrenQuantity";
			posTab.Columns["dni2"].ColumnName = "DayChildren";

			posTab.Columns["Adres"].ColumnName = "Address";

			posTab.Columns["dob3"].ColumnName = "DaysMultipliedByPeopleQuantity";
			posTab.Columns["sum"].ColumnName = "PricePeople";

			// The merge keys are dropped only after Klimatyczne has used them.
			posTab.Columns.Remove("rez_id");
			posTab.Columns.Remove("uslugi_id");

			tab_1 = posTab;
		}


		public static System.Data.DataTable Klimatyczne(System.DateTime dtOd, System.DateTime dtDo)
		{
			// Keeps stays that start before the day after dtDo and end on or after dtOd, with
			// service ids below 3; rows of one reservation share data_od, so the ordering makes
			// them adjacent.
			CKWSQL.Command cmd = new CKWSQL.Command(@"
SELECT        pole_rez.rez_id, pole_rez.data_od, pole_rez.data_do, Klienci.Nazwisko, Klienci.Adres, pole_rez_uslugi.uslugi_id, pole_rez_uslugi.ilosc, pole_rez_uslugi.dni, 
                         pole_rez_uslugi.brutto
FROM            pole_rez INNER JOIN
                         pole_rez_uslugi ON pole_rez.rez_id = pole_rez_uslugi.rez_id LEFT OUTER JOIN
                         Klienci ON pole_rez.klient_id = Klienci.KlientID
WHERE pole_rez.data_od < @dtDo AND pole_rez.data_do >= @dtOd AND pole_rez_uslugi.uslugi_id < 3
ORDER BY pole_rez.data_od, pole_rez.rez_id
");
			cmd.AddParameter("@dtOd", System.Data.SqlDbType.DateTime, dtOd.ToShortDateString());
			// The upper bound is moved one day past dtDo, so stays starting on the last day of the
			// period are included.
			cmd.AddParameter("@dtDo", System.Data.SqlDbType.DateTime, dtDo.AddDays(1).ToShortDateString());

			System.Data.DataTable posTables = DataBase.Basic.ExecuteDataTable2(cmd);

			// dob and sta hold adult person-days and rate, the columns ending in 2 hold the
			// children's figures, and dob3 and sum hold both together.
			posTables.Columns.Add("dob", System.Type.GetType("System.Int32"));
			posTables.Columns.Add("sta", System.Type.GetType("System.Double"));

			posTables.Columns.Add("ilosc2", System.Type.GetType("System.Int32"));
			posTables.Columns.Add("dni2", System.Type.GetType("System.Int32"));
			posTables.Columns.Add("dob2", System.Type.GetType("System.Int32"));
			posTables.Columns.Add("sta2", System.Type.GetType("System.Double"));
			posTables.Columns.Add("brutto2", System.Type.GetType("System.Decimal"));

			posTables.Columns.Add("dob3", System.Type.GetType("System.Int32"));
			posTables.Columns.Add("sum", System.Type.GetType("System.Decimal"));

			// Points at the first row of the reservation being merged.
			System.Data.DataRow last = null;
			for (int i = 0; i < posTables.Rows.Count; i++)
			{
				if (last != null && (int)last["rez_id"] == (int)posTables.Rows[i]["rez_id"])
				{
					// Later rows of the same reservation are folded into the first one and
					// deleted.
					KlimatycznePrzepisz(last, posTables.Rows[i], dtOd, dtDo);
					posTables.Rows[i].Delete();
				}
				else
				{
					KlimatycznePrzelicz(posTables.Rows[i], dtOd, dtDo);
					last = posTables.Rows[i];

					// Flattens the address, so "Street 1\r\nTown" becomes "Street 1, Town".
					last["Adres"] = last["Adres"].ToString().Replace("\r\n", ", ");
				}
			}
			// Commits the deletions, leaving one row per reservation.
			posTables.AcceptChanges();


			return posTables;
		}

		/// <summary>
		/// Example: period 10th to 20th, stay 8th to 12th, dni 4, ilosc 2, brutto 80 gives iStart
		/// 2, rate 80/4/2 = 10, dates clipped to 10th to 12th so iRok 3, dni 4-2 = 2, person-days 4
		/// and charge 40.
		/// </summary>
		private static void KlimatycznePrzelicz
			(System.Data.DataRow row, System.DateTime dtOd, System.DateTime dtDo)
		{
			// obliczanie dni do naliczenia opłaty
			int iStart = (int)(dtOd - (System.DateTime)row["data_od"]).TotalDays;
			if (iStart < 0) iStart = 0;

			int iRok = (int)((System.DateTime)row["data_do"] - (System.DateTime)row["data_od"]).TotalDays + 1;

			// Per person per day price, taken before dni is changed below.
			decimal cenaOSoboDzien = (decimal)row["brutto"] / (int)row["dni"] / (int)row["ilosc"];

			// obliczenia dla wszystkich typów rezerwacji
			if ((System.DateTime)row["data_od"] < dtOd)
				row["data_od"] = dtOd;
			if ((System.DateTime)row["data_do"] > dtDo)
				row["data_do"] = dtDo;

			// Counts the clipped stay inclusively, so one date range from the 10th to the 12th
			// gives 3.
			iRok = (int)((System.DateTime)row["data_do"] - (System.DateTime)row["data_od"]).TotalDays + 1;

			// Booked days less those before the period, kept between 0 and the clipped length.
			int dni = (int)row["dni"] - iStart;
			if (dni < 0) dni = 0;
			if (dni > iRok) dni = iRok;

			int osobodni = dni * (int)row["ilosc"];
			decimal pCalosc = cenaOSoboDzien * osobodni;

			// Service 1 fills the adult columns; any other id moves the figures to the children's
			// columns and zeroes the adult ones.
			if ((int)row["uslugi_id"] == 1)
			{
				row["dni"] = dni;
				row["dob"] = osobodni;
				row["sta"] = cenaOSoboDzien; // dostępne w FR
				row["brutto"] = pCalosc;
			}
			else
			{
				row["dni2"] = dni;
				row["dob2"] = osobodni;
				row["sta2"] = cenaOSoboDzien;
				row["brutto2"] = pCalosc;
				row["ilosc2"] = row["ilosc"];

				row["dni"] = 0;
				row["dob"] = 0;
				row["sta"] = 0;
				row["brutto"] = 0;
				row["ilosc"] = 0;
			}

			// Totals start with this row alone; KlimatycznePrzepisz adds to them.
			row["dob3"] = osobodni;
			row["sum"] = pCalosc;
		}
		/// <summary>
		/// Same calculation as KlimatycznePrzelicz but for row2, written into the kept row1; row1's
		/// dates are left as they are.
		/// </summary>
		private static void KlimatycznePrzepisz
			(System.Data.DataRow row1, System.Data.DataRow row2, System.DateTime dtOd, System.DateTime dtDo)
		{
			// obliczanie dni do naliczenia opłaty
			int iStart = (int)(dtOd - (System.DateTime)row2["data_od"]).TotalDays;
			if (iStart < 0) iStart = 0;

			int iRok = (int)((System.DateTime)row2["data_do"] - (System.DateTime)row2["data_od"]).TotalDays + 1;

			decimal cenaOSoboDzien = (decimal)row2["brutto"] / (int)row2["dni"] / (int)row2["ilosc"];

			// obliczenia dla wszystkich typów rezerwacji
			if ((System.DateTime)row2["data_od"] < dtOd)
				row2["data_od"] = dtOd;
			if ((System.DateTime)row2["data_do"] > dtDo)
				row2["data_do"] = dtDo;

			iRok = (int)((System.DateTime)row2["data_do"] - (System.DateTime)row2["data_od"]).TotalDays + 1;

			int dni = (int)row2["dni"] - iStart;
			if (dni < 0) dni = 0;
			if (dni > iRok) dni = iRok;

			int osobodni = dni * (int)row2["ilosc"];
			decimal pCalosc = cenaOSoboDzien * osobodni;

			// A second row of the same service replaces that group's columns, while dob3 and sum
			// still add up every row.
			if ((int)row2["uslugi_id"] == 1)
			{
				row1["dni"] = dni;
				row1["dob"] = osobodni;
				row1["sta"] = cenaOSoboDzien; // dostępne w FR
				row1["brutto"] = pCalosc;
				row1["ilosc"] = row2["ilosc"];
			}
			else
			{
				row1["dni2"] = dni;
				row1["dob2"] = osobodni;
				row1["sta2"] = cenaOSoboDzien;
				row1["brutto2"] = pCalosc;
				row1["ilosc2"] = row2["ilosc"];
			}

			row1["dob3"] = (int)row1["dob3"] + osobodni;
			row1["sum"] = (decimal)row1["sum"] + pCalosc;
		}
		static string getUserType(int userID)
		{
			CKWSQL.Command cmd = new CKWSQL.Command("SELECT UserType FROM users WHERE UserID = @userID");
			cmd.AddParameter("@userID", System.Data.SqlDbType.Int, userID);

			System.Data.DataTable tab = DataBase.Basic.ExecuteDataTable2(cmd);

			// Throws when the user has no row; as string gives null when UserType is not a string,
			// such as DBNull.
			return tab.Rows[0][0] as string;
		}
	}

	/// <summary>
	/// Single shared connection used by every query in LocalTaxesCamping.
	/// </summary>
	static class DataBase
	{
		private static CKWSQL.CAbstractDataBase dataBase;

		public static CKWSQL.CAbstractDataBase Basic
		{
			get { return dataBase; }
			set { dataBase = value; }
		}
	}
	public class LocalTaxesCampingReport : TorsaLin.IReport
	{
		int position = 6;
		string name = "LocalTaxesCamping";
		/// <summary>
		/// Text and parent are looked up in the resources when each instance is built.
		/// </summary>
		string text = T("LocalTaxesCampingReport");
		string parent = T("LocalTaxReports");
		List<KeyValuePair<string, object>> parameters;

		public int Position { get { return position; } set { position = value; } }

		public string Name { get { return name; } set { name = value; } }

		public int Type { get { return 1; } }//0 - parenterem reporta, 1 - taki reporcik jak trzeba

		public string GUID
		{
			get
			{
				// Takes the first GuidAttribute on the assembly; without one, indexing the empty
				// array throws.
				return ((System.Runtime.InteropServices.GuidAttribute)typeof(LocalTaxesCampingReport).Assembly.GetCustomAttributes(typeof(
				System.Runtime.InteropServices.GuidAttribute), true)[0])
				.Value.ToString();
			}
		}

		public TorsaLin.GenerateTimeType GenerateTime { get; set; }

		public string Text { get { return text; } set { text = value; } }

		public string Parent { get { return parent; } set { parent = value; } }

		public List<KeyValuePair<string, object>> Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		public System.Drawing.Image Image { get { return Timg("img"); } }

		public List<System.Drawing.Image> ParentImage
		{
			get
			{
				List<System.Drawing.Image> images = new List<System.Drawing.Image>();
				images.Add(Timg("imgTaxes"));
				return images;
			}
		}

		/// <summary>
		/// Interactive path: reads hotel_id and langPath, then leaves dates and user to the
		/// settings dialog.
		/// </summary>
		public void Generate(CKWSQL.CAbstractDataBase context)
		{
			int hotel_id = 1;
			string path = "";
			// Parameters must be set before this call; the first matching key wins and a missing
			// key keeps the default.
			IEnumerable<int> hotel_id_param =
				from p in parameters
				where p.Key == "hotel_id"
				select (int)p.Value;
			if (hotel_id_param.Count() > 0)
				hotel_id = hotel_id_param.First();

			IEnumerable<string> path_param =
				from p in parameters
				where p.Key == "langPath"
				select p.Value.ToString();
			if (path_param.Count() > 0)
				path = path_param.First();

			LocalTaxesCamping.Show(context, hotel_id, path);
		}

		/// <summary>
		/// Non-interactive path for given dates; the report is returned, not shown.
		/// </summary>
		public FastReport.Report Generate(CKWSQL.CAbstractDataBase context,
			System.DateTime from, System.DateTime to, List<KeyValuePair<string, object>> parameters,
			int hotel_id)
		{
			string path = "";
			IEnumerable<string> path_param =
				from p in parameters
				where p.Key == "langPath"
				select p.Value.ToString();
			if (path_param.Count() > 0)
				path = path_param.First();

			// Without user_id it stays 0, so getData skips the user type lookup.
			int user_id = 0;
			IEnumerable<int> user_id_param =
				from p in parameters
				where p.Key == "user_id"
				select (int)p.Value;
			if (user_id_param.Count() > 0)
				user_id = user_id_param.First();

			return LocalTaxesCamping.Report(context, hotel_id, path, from, to, user_id);
		}

		/// <summary>
		/// Appends with a bar separator, so parent "A" with SetParents("B", "C") becomes "A|B|C".
		/// </summary>
		public void SetParents(params string[] parents)
		{
			foreach (var item in parents)
			{
				this.parent += "|" + item;
			}
		}

		public static string T(string nazwa)
		{
			return LocRm.GetString(nazwa);
		}

		/// <summary>
		/// Returns null when the resource is missing or not a bitmap.
		/// </summary>
		public static System.Drawing.Bitmap Timg(string nazwa)
		{
			return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
		}

		#region Wymagane dla prawidłowego działania
		/// <summary>
		/// Reads resources embedded under this class's name in this assembly.
		/// </summary>
		static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("LocalTaxesCamping.LocalTaxesCampingReport", typeof(LocalTaxesCampingReport).Assembly); 
		#endregion
	}
	static class Program
	{
		/// <summary>
		/// Reprezentuje główny punkt wejścia dla aplikacji
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Standalone launcher that connects to a database and runs the interactive report.
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

			CKWSQL.CAbstractDataBase db = new CKWSQL.CMySQL();
			List<KeyValuePair<string, object>> p = new List<KeyValuePair<string, object>>();
			p.Add(new KeyValuePair<string, object>("hotel_id", 1));
			p.Add(new KeyValuePair<string, object>("user_id", 1));
			db.Connect("localhost", "root", "", "nowabazazsdf", false);

			var report = new LocalTaxesCampingReport();
			report.Parameters = p;
			report.Generate(db);
		}
	}
	/// <summary>
	/// Members carry explicit, non-consecutive codes; casting any other int still yields a
	/// DokumentTyp value.
	/// </summary>
	public enum DokumentTyp
	{
		Paragon = 1,
		Faktura = 2,
		FakturaZal = 102,
		FakturaKor = 62,
		Rachunek = 3,
		RachunekZal = 23
	}
}
