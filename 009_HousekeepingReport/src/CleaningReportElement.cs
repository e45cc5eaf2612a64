using System;


namespace HousekeepingReport
{
	/// <summary>
	/// CleaningReportElement that shoud be prepeared for report
	/// </summary>
	public class CleaningReportElement : CleaningDay
	{
		/// <summary>
		/// Name od the room
		/// </summary>
		public string room_name { get; set; }

		/// <summary>
		/// Check in date
		/// </summary>
		public DateTime? check_in_date { get; set; }

		/// <summary>
		/// Check out date
		/// </summary>
		public DateTime? check_out_date { get; set; }

		/// <summary>
		/// Number of people in reservation
		/// </summary>
		public int? number_of_people { get; set; }

		/// <summary>
		/// Nights
		/// </summary>
		public int? nights { get; set; }
	}
}
