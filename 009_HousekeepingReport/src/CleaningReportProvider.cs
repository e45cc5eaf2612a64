/*
 * Builds the rows for the housekeeping cleaning report. GenerateRepotrtData first checks whether
 * the cleaning_days table exists and creates it, along with reports_config, through UpdateDatabase
 * if it doesn't. It then queries cleaning days joined with reservations and rooms for one hotel.
 * RetriveDataTable and ExtractRow turn each stored row into report elements. A one-off row gives
 * one element; a row with an interval or a weekdays mask expands into one element per matching day
 * within the reservation span. GetDayOfWeeks decodes that mask, and a final in-memory filter trims
 * every element to the requested date range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using System.Data;
using TorsaLin;


namespace HousekeepingReport
{
	/// <summary>
	/// Provider for cleaning report.
	/// Report data m,ust be prepared by this class
	/// </summary>
	public class CleaningReportProvider
	{

		/// <summary>
		/// Generates report data and make sure that database will be modifed to correct version
		/// </summary>
		/// <param name="context"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="hotel_id"></param>
		/// <returns></returns>
		public static List<CleaningReportElement> GenerateRepotrtData(CAbstractDataBase context, DateTime from, DateTime to, int hotel_id)
		{			
			// Make sure that table exist
			context.ExecuteNonQueryTry("USE INFORMATION_SCHEMA;");
			// Any column listed for cleaning_days in the current schema means the table exists.
			Command query = new Command(@"SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                                      WHERE TABLE_NAME = 'cleaning_days' AND TABLE_SCHEMA=@schema
                                      ORDER BY ORDINAL_POSITION");
			query.AddParameter("@schema", SqlDbType.NVarChar, context.DataBase);
			bool exist = context.ExecuteDataTable(query).Rows.Count > 0;
			// Switches back to the application database, because the report query below uses
			// unqualified table names that would otherwise resolve against INFORMATION_SCHEMA.
			context.ExecuteNonQueryTry("USE " + context.DataBase);
			if (!exist)
			{
				UpdateDatabase(context);
			}


			//Generate report data that contains all need information
			Command command = new Command("SELECT cleaning_days.*, Rezerwacje.DataOd, Rezerwacje.DataDo, Pokoje.Symbol, (Rezerwacje.Osob+Rezerwacje.Dzieci1+Rezerwacje.Dzieci2+Rezerwacje.Dzieci3) as Osob FROM cleaning_days LEFT JOIN \r\nRezerwacje ON cleaning_days.reservation_id=Rezerwacje.RezerwacjaID LEFT JOIN Pokoje ON cleaning_days.room_id=Pokoje.PokojID\r\nWHERE ((cleaning_days.weekdays IS NULL AND cleaning_days.interval IS NULL AND cleaning_days.date > @dateFrom AND cleaning_days.date < @dateTo) OR (cleaning_days.weekdays IS NOT NULL OR cleaning_days.interval IS NOT NULL)) AND Pokoje.hotel_id= @hotelID");
			command.AddParameter("@dateFrom", SqlDbType.DateTime, from.Date);
			// The upper bound is the day after "to", so the whole of the last day is included.
			command.AddParameter("@dateTo", SqlDbType.DateTime, to.AddDays(1).Date);
			command.AddParameter("@hotelId", SqlDbType.Int, hotel_id);
			DataTable tab = context.ExecuteDataTable( command );
			// Generated recurring days can fall outside the requested range, so every element is
			// trimmed here to days from from.Date through the start of the day after "to".
			return RetriveDataTable(tab).Where(e => e.day >= from.Date && e.day <= to.AddDays(1).Date).ToList();
		}

		/// <summary>
		/// Function that make sure that table exist
		/// </summary>
		/// <param name="context"></param>
		private static void UpdateDatabase(CAbstractDataBase context)
		{
			// Each database type gets its own DDL dialect. MySQL uses backtick-quoted reserved
			// names and declares keys inline; the other branch adds its keys with separate ALTER
			// statements.
			if (context is CMySQL)
			{
				context.ExecuteNonQueryTry(@"CREATE TABLE cleaning_days (
	id INT(11) NOT NULL AUTO_INCREMENT,
	reservation_id INT(11) NULL DEFAULT NULL,
	room_id INT(11) NOT NULL,
	`date` DATETIME NULL DEFAULT NULL,
	weekdays SMALLINT(6) NULL DEFAULT NULL,
	notes VARCHAR(255) NULL DEFAULT NULL,
	`interval` INT(11) NULL DEFAULT NULL,
	PRIMARY KEY (id),
	INDEX FK_cleningDays_Rezerwacje (reservation_id),
	INDEX FK_cleningDays_Pokoje (room_id),
	CONSTRAINT FK_cleningDays_Pokoje FOREIGN KEY (room_id) REFERENCES pokoje (PokojID),
	CONSTRAINT FK_cleningDays_Rezerwacje FOREIGN KEY (reservation_id) REFERENCES rezerwacje (RezerwacjaID)
)");
				context.ExecuteNonQueryTry(@"CREATE TABLE reports_config (
	id INT(11) NOT NULL AUTO_INCREMENT,
	report_guid VARCHAR(255) NOT NULL,
	`range` TINYINT(4) NOT NULL,
	`type` TINYINT(4) NOT NULL,
	frequency TINYINT(4) NOT NULL,
	start_date DATETIME NOT NULL,
	emails VARCHAR(255) NOT NULL,
	hotel_id INT(11) NOT NULL,
	PRIMARY KEY (id)
)");		
				// Stops here so the non-MySQL statements below are not also run against MySQL.
				return;
			}

			context.ExecuteNonQueryTry(@"CREATE TABLE cleaning_days (
	id int IDENTITY(1,1) NOT NULL,
	reservation_id int NULL,
	room_id int NOT NULL,
	date datetime NULL,
	weekdays tinyint NULL,
	notes nvarchar(255) NULL,
	interval int NULL);");
			context.ExecuteNonQueryTry("ALTER TABLE cleaning_days ADD CONSTRAINT PK_cleaning_days PRIMARY KEY (id);");
			context.ExecuteNonQueryTry("ALTER TABLE cleaning_days ADD CONSTRAINT FK_cleningDays_Pokoje FOREIGN KEY (room_id) REFERENCES pokoje (PokojID);");
			context.ExecuteNonQueryTry("ALTER TABLE cleaning_days ADD CONSTRAINT FK_cleningDays_Rezerwacje FOREIGN KEY (reservation_id) REFERENCES rezerwacje (RezerwacjaID);");
			context.ExecuteNonQueryTry(@"CREATE TABLE reports_config (
	id int IDENTITY(1,1) NOT NULL,
	report_guid nvarchar(255) NOT NULL,
    range tinyint NOT NULL,
	type tinyint NOT NULL,
	frequency tinyint NOT NULL,
	start_date datetime NOT NULL,
	emails nvarchar(255) NOT NULL,
	hotel_id int NOT NULL);");

		}

		/// <summary>
		/// Function that extracts list of CleaningReportElements from data table.
		/// </summary>
		/// <param name="tab"></param>
		/// <returns></returns>
		public static List<CleaningReportElement> RetriveDataTable(DataTable tab)
		{
			List<CleaningReportElement> data = new List<CleaningReportElement>();
			
			foreach (DataRow row in tab.Rows)
			{
				// When a row has no reservation dates, the span defaults to today. ExtractRow then
				// generates recurring days only from today through tomorrow.
				DateTime reservationStart = DateTime.Today;
				DateTime reservationEnd = DateTime.Today;
				if(row["DataOd"].ToDateTime().HasValue)
				{
					reservationStart = row["DataOd"].ToDateTimeOrNow();
				}

				if(row["DataDo"].ToDateTime().HasValue)
				{
					reservationEnd = row["DataDo"].ToDateTimeOrNow();
				}
				// One database row can add zero, one or several elements, depending on which
				// branch of ExtractRow it takes.
				data.AddRange(ExtractRow(row, reservationStart, reservationEnd));
			}
			return data;
		}

		/// <summary>
		/// Function that extracts CleaningReportElemtn for one dataTable row. In case of interval 
		/// and weekdays cells, it generates more then one row of CleaningReportElement.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		private static List<CleaningReportElement> ExtractRow(DataRow row, DateTime from, DateTime to)
		{
			List<CleaningReportElement> data = new List<CleaningReportElement>();
			// The interval takes precedence: a row with both an interval and weekdays is expanded
			// by interval only.
			if(row["interval"].ToNullableInt() != null)
			{
				// The first cleaning is one interval after the reservation start, not on the start
				// day. For example, a start on the 1st, an end on the 5th and an interval of 2
				// give the 3rd and 5th; the 7th is past the end plus one day (the 6th), so the
				// loop stops.
				from = from.AddDays(row["interval"].ToInt());
				while(from <= to.AddDays(1))
				{
					int? nights = null;
					DateTime? check_out_date = null;
					if(row["DataOd"].ToDateTime() != null && row["DataDo"].ToDateTime() != null)
					{
						// Check-out is the day after DataDo, and nights counts up to it. For
						// example, DataOd on the 10th and DataDo on the 12th give check-out on the
						// 13th and 3 nights.
						nights = (row["DataDo"].ToDateTime().Value.AddDays(1) - row["DataOd"].ToDateTime()).Value.Days;
						check_out_date = row["DataDo"].ToDateTime().Value.AddDays(1);
					}
					data.Add(new CleaningReportElement()	{id = row["id"].ToInt(),
															reservation_id = row["reservation_id"].ToNullableInt(),
															room_id = row["room_id"].ToInt(),
															day = new DateTime(from.Year, from.Month, from.Day, row["date"].ToDateTimeOrNow().Hour, row["date"].ToDateTimeOrNow().Minute, 0),
															notes = row["notes"].ToString(),
															check_in_date = row["DataOd"].ToDateTime(),
															check_out_date = check_out_date,
															room_name = row["Symbol"].ToString(),
															number_of_people = row["Osob"].ToNullableInt(),
															nights = nights,
															autoCreated = true
															});
					from = from.AddDays(row["interval"].ToInt());
				}	
			}
			else if(row["weekdays"].ToNullableInt() == null)
			{
				int? nights = null;
				DateTime? check_out_date = null;
				if(row["DataOd"].ToDateTime() != null && row["DataDo"].ToDateTime() != null)
				{
					nights = (row["DataDo"].ToDateTime().Value.AddDays(1) - row["DataOd"].ToDateTime()).Value.Days;
					check_out_date = row["DataDo"].ToDateTime().Value.AddDays(1);
				}
				data.Add(new CleaningReportElement(){	id = row["id"].ToInt(),
														reservation_id = row["reservation_id"].ToNullableInt(),
														room_id = row["room_id"].ToInt(),
														day = row["date"].ToDateTimeOrNow(),
														notes = row["notes"].ToString(),
														check_in_date = row["DataOd"].ToDateTime(),
														check_out_date = check_out_date,
														room_name = row["Symbol"].ToString(),
														number_of_people = row["Osob"].ToNullableInt(),
														nights = nights
														});
			}
			else if(row["weekdays"].ToNullableInt() != null)
			{
				// Weekdays is a bit mask. For example, 5 means Monday and Wednesday, so only those
				// days between the reservation start and the day after its end are emitted. A mask
				// of 0 yields no elements.
				List<DayOfWeek> weekdays = GetDayOfWeeks(row["weekdays"].ToInt());
				while(from <= to.AddDays(1))
				{	
					if(weekdays.Contains(from.DayOfWeek))
					{
						int? nights = null;
						DateTime? check_out_date = null;
						if(row["DataOd"].ToDateTime() != null && row["DataDo"].ToDateTime() != null)
						{
							nights = (row["DataDo"].ToDateTime().Value.AddDays(1) - row["DataOd"].ToDateTime()).Value.Days;
							check_out_date = row["DataDo"].ToDateTime().Value.AddDays(1);
						}
						data.Add(new CleaningReportElement()	{id = row["id"].ToInt(),
																reservation_id = row["reservation_id"].ToNullableInt(),
																room_id = row["room_id"].ToInt(),
																day = new DateTime(from.Year, from.Month, from.Day, row["date"].ToDateTimeOrNow().Hour, row["date"].ToDateTimeOrNow().Minute, 0),
																notes = row["notes"].ToString(),
																check_in_date = row["DataOd"].ToDateTime(),
																check_out_date = check_out_date,
																room_name = row["Symbol"].ToString(),
																number_of_people = row["Osob"].ToNullableInt(),
																nights = nights,
																autoCreated = true
																});
					}
					// Steps one day at a time so that every weekday in the span is tested against
					// the mask.
					from = from.AddDays(1);
				}	
			}
			return data;
		}

		
		/// <summary>
		/// A function that changes binary system number, for example Monday+Tuesday=1+2=3 to week days 
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static List<DayOfWeek> GetDayOfWeeks(int data)
		{    
			List<DayOfWeek> dayOfWeeks = new List<DayOfWeek>(); 
			if((data & 1) >0)
			{
				dayOfWeeks.Add(DayOfWeek.Monday);
			}
			if ((data & 2) > 0)
			{
				dayOfWeeks.Add(DayOfWeek.Tuesday);
			}
			if ((data & 4) > 0)
			{
				dayOfWeeks.Add(DayOfWeek.Wednesday);
			}
			if ((data & 8) > 0)
			{
				dayOfWeeks.Add(DayOfWeek.Thursday);
			}
			if ((data & 16) > 0)
			{
				dayOfWeeks.Add(DayOfWeek.Friday);
			}
			if ((data & 32) > 0)
			{
				dayOfWeeks.Add(DayOfWeek.Saturday);
			}
			if ((data & 64) > 0)
			{
				dayOfWeeks.Add(DayOfWeek.Sunday);
			}
			return dayOfWeeks;
		}
	}
}
