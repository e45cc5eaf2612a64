using System;

namespace HousekeepingReport
{
	/// <summary>
	/// Main element of cleaning report system.
	/// </summary>
	public class CleaningDay
	{
		/// <summary>
		/// Id of cleaning day
		/// </summary>
		public int id { get; set; }
	   /// <summary>
		/// Id of reservation that this cleaning day is for
		/// </summary>
		public int? reservation_id { get; set; }

		/// <summary>
		/// Id of room that this cleaning day is for
		/// </summary>
		public int room_id { get; set; }
		/// <summary>
		/// Day(Date and time) of cleaning day
		/// </summary>
		public DateTime day { get; set; }

		/// <summary>
		/// Notes about cleaning day
		/// </summary>
		public string notes { get; set; }

		//This variables is only for internal use
		public int interval;

		//Some data is automatically created. They are only for report purpose.
		public bool autoCreated = false;
	}
}
