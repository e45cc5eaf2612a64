/*
 * Maps rows of the service_stock table, a pool that either has a numeric capacity in max or,
 * without one, is counted by its service_item rows. All stock rows are cached in one static
 * DataTable shared by every instance, and Read(int) filters that table instead of querying the
 * database. Items are loaded lazily into a BindingList, which AddItem and AddItems extend once it
 * exists. The Available overloads subtract the booked service quantities for a period from the
 * capacity, or test whether a single item is free.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CKWSQL;
using System.ComponentModel;
using static DayPerson.DataBase;
using TorsaLin;
using IxvaTo.mod_services;

namespace IxvaTo
{
	public class ServiceStock
	{
		public int id { get; private set; }
		public string name { get; set; }
		public decimal? max = null;
		/// <summary>
		/// Being static, one cached copy of all stock rows, active or not, serves every instance
		/// until GetStocksTable is called with wymus true.
		/// </summary>
		static DataTable tabStocks;
		public ServiceStock(int id)
		{
			Read(id);
		}
		public ServiceStock(DataRow row)
		{
			Read(row);
		}
		/// <summary>
		/// Queries the database only when nothing is cached yet or wymus is true; otherwise it
		/// returns the same cached table.
		/// </summary>
		public static DataTable GetStocksTable(bool wymus)
		{
			if(tabStocks == null || wymus)
			{
				Command sql=new Command("SELECT * FROM service_stock ");
				tabStocks=Basic.ExecuteDataTable(sql);
			}
			return tabStocks;
		}
		/// <summary>
		/// Reads from the cached table, which Write reloads.
		/// </summary>
		public void Read(int id)
		{
			this.id = id;
			if(id == 0) return;
			// A stock inserted without going through Write is found here only after the cache is
			// reloaded.
			DataRow[] tab = GetStocksTable(false).Select("active=1 and id=" + id);
			if(tab.Length == 0) throw new Exception("Error reading service stock");
			DataRow row = tab[0];
			Read(row);
		}
		public void Read(DataRow row)
		{
			id = (int)row["id"];
			name = (string)row["name"];
			// A DBNull max becomes null, which marks a stock that is counted by its items.
			max = row["max"] as decimal?;
		}
		/// <summary>
		/// After saving, the cached stock table is reloaded and ServiceType.UpdateDBDate is called, as
		/// after Delete and SetCanteenSeats.
		/// </summary>
		public void Write()
		{
			Command cmd;
			if(id == 0) {
				cmd = new Command(@"
INSERT INTO service_stock 
	(name, max)
	VALUES(@name, @max)");
			} else {
				cmd = new Command(@"
UPDATE service_stock 
SET name=@name, max=@max
WHERE id=@id");
			}
			cmd.AddParameter("@id", SqlDbType.Int, id);
			cmd.AddParameter("@max", SqlDbType.Decimal, max != null ? (object)max.Value : DBNull.Value);
			cmd.AddParameter("@name", 100, name);
			if(Basic.ExecuteNonQuery(cmd) == -1)
				throw new Exception("Error writing service stock");
			// After an insert, the new id is the largest id among stocks with that name.
			if(id == 0) {
				cmd = new Command("SELECT MAX(id) FROM service_stock WHERE name=@name");
				cmd.AddParameter("@name", 100, name);
				object tmp = Basic.ExecuteScalar(cmd);
				if(tmp is DBNull || tmp is null)
					throw new Exception("Error writing service type");
				id = Convert.ToInt32(tmp);
			}
			GetStocksTable(true);
			ServiceType.UpdateDBDate();
		}
		public static void Delete(int id)
		{
			if(id == 0) return;
			Command cmd = new Command("DELETE FROM service_stock WHERE id=@id");
			cmd.AddParameter("@id", SqlDbType.Int, id);
			// If the hard delete fails, the row is kept and set inactive, so queries that filter
			// on active=1 skip it.
			if(!Basic.ExecuteNonQueryTry(cmd)) {
				cmd = new Command("UPDATE service_stock SET active=0 WHERE id=@id");
				cmd.AddParameter("@id", SqlDbType.Int, id);
				Basic.ExecuteNonQuery(cmd);
			}
			ServiceType.UpdateDBDate();
		}
		/// <summary>
		/// Calls namingPattern for indexes 0 to count-1 and skips null or empty names, so fewer
		/// than count items can result. Each item is written at once, and the cached list is
		/// extended only if GetItems already filled it.
		/// </summary>
		public void AddItems(int count, Func<int, string> namingPattern)
		{
			for(int i = 0; i < count; ++i) {
				string name = namingPattern(i);
				if(string.IsNullOrEmpty(name)) continue;
				ServiceItem item = new ServiceItem(name, this);
				item.Write();
				if(items != null)
					items.Add(item);
			}
		}
		public void AddItem(ServiceItem item)
		{
			// Setting Stock first updates stock_id, so the written row points at this stock.
			item.Stock = this;
			item.Write();
			if(items != null)
				items.Add(item);
		}
		BindingList<ServiceItem> items;
		/// <summary>
		/// Loads the active items of this stock once and returns the same list afterwards unless
		/// requery is true.
		/// </summary>
		public BindingList<ServiceItem> GetItems(bool requery = false)
		{
			if(items == null || requery) {
				Command cmd = new Command("SELECT * FROM service_item WHERE stock_id=@id AND active=1");
				cmd.AddParameter("@id", SqlDbType.Int, id);
				DataTable tab = Basic.ExecuteDataTable(cmd);
				items = new BindingList<ServiceItem>();
				foreach(DataRow row in tab.Rows)
					items.Add(new ServiceItem(row));
			}
			return items;
		}
		/// <summary>
		/// A set max wins; otherwise the active item count is used. Setting 0 or less clears max,
		/// so a stock with three items then reports 3.
		/// </summary>
		public decimal quantity {
			get {
				if(max != null) return max.Value;
				return GetItems().Count;
			}
			set {
				if(value > 0)
					max = value;
				else
					max = null;
			}
		}
		public override bool Equals(object obj)
		{
			ServiceStock item = obj as ServiceStock;
			// A null argument, or one without a name, falls back to reference equality.
			if(item == null || item.name == null) return base.Equals(obj);
			if(item.id == id && item.name.Equals(name) && item.max == max)
				return true;
			return false;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public enum Filter { All, ItemStock, QuantStock }
		public static BindingList<ServiceStock> Query(Filter filter = Filter.All)
		{
			BindingList<ServiceStock> res = new BindingList<ServiceStock>();
			try {
				string query;
				// ItemStock keeps stocks joined to at least one item row, and QuantStock keeps
				// those with none.
				if(filter != Filter.All) {
					query = $@"
							SELECT service_stock.* 
							FROM service_stock 
								LEFT OUTER JOIN service_item ON service_item.stock_id = service_stock.id
							WHERE service_item.id IS {(filter == Filter.ItemStock ? "NOT" : "")} NULL
							";
				} else {
					query = "SELECT * FROM service_stock WHERE active=1";
				}
				Command cmd = new Command(query);
				DataTable tab = Basic.ExecuteDataTable(cmd);
				foreach(DataRow row in tab.Rows)
					res.Add(new ServiceStock(row));
			} catch {
			}
			return res;
		}
		/// <summary>
		/// Returns 0 for item-counted stocks. For meals, bookings come from the Meals services for
		/// the period plus the matching rows of Meals.TabMeals; otherwise they come from the
		/// database sum of active services overlapping the period. Overlap is strict, so a booking
		/// ending exactly at from is not counted. With max 10 and bookings of 2 and 3 units of a
		/// type with quantity 1, the result is 5.
		/// </summary>
		public decimal Available(DateTime from, DateTime to, bool? isMeal = false)
		{
			if(max == null) return 0M;
			decimal tmpQ = 0;
			decimal tmpQm = 0;
			if(isMeal.Value)
			{
				var mealsServices = Meals.GetMealsFromTabS(from, to).services.Where(s => s.Type.stock_id == id).ToList();

				if(mealsServices.Count > 0)
					tmpQ= mealsServices.Sum(s => s.quantity * s.Type.quantity);
				var tabM = Meals.TabMeals();
				if(tabM != null)
				{
					foreach(DataRow row in tabM.Select($"s_id={id} AND\r\n'{from.ToString()}' < date_to AND '{to.ToString()}' > date_from"))
					{
						tmpQm += row["quantity"].ToDecimal() * row["q"].ToDecimal();
					}
				}
			}
			else
			{
				Command cmd = new Command(@"
				SELECT SUM(service.quantity * service_type.quantity)
				FROM service
					INNER JOIN service_type ON service_type.id = service.type_id
					INNER JOIN service_stock ON service_stock.id = service_type.stock_id
				WHERE service_stock.id=@id AND
					@date_from < service.date_to AND @date_to > service.date_from AND 
					service.active = 1
				");
				cmd.AddParameter("@id", SqlDbType.Int, id);
				cmd.AddParameter("@date_from", SqlDbType.DateTime, from);
				cmd.AddParameter("@date_to", SqlDbType.DateTime, to);
				object q = Basic.ExecuteScalar(cmd);
				tmpQ = (q == null || q is DBNull) ? (0.0M) : Convert.ToDecimal(q);
			}
			return max.Value - tmpQ - tmpQm;
		}
		/// <summary>
		/// Without max, the item count is used in its place for this call only.
		/// </summary>
		public decimal Available(DateTime from, DateTime to, int service_id)
		{
			decimal? max = this.max;
			if (max == null)
			{
				Command countCmd = new Command("SELECT count([id]) as [max] FROM [service_item] where stock_id = @id");
				countCmd.AddParameter("@id", SqlDbType.Int, id);
				max = (decimal)Basic.ExecuteDataTable2(countCmd).Rows[0]["max"].ToInt();
			}
			// Loads the overlapping active services except service_id, so the service with that id
			// does not count against itself.
			Command cmd = new Command(@"
            				SELECT *
            				FROM service
            					INNER JOIN service_type ON service_type.id = service.type_id
            					INNER JOIN service_stock ON service_stock.id = service_type.stock_id
            				WHERE service_stock.id=@id AND
            					@date_from < service.date_to AND @date_to > service.date_from AND 
            					service.active = 1 AND service.id!=@service_id
            				");
			cmd.AddParameter("@id", SqlDbType.Int, id);
			cmd.AddParameter("@service_id", SqlDbType.Int, service_id);
			cmd.AddParameter("@date_from", SqlDbType.DateTime, from);
			cmd.AddParameter("@date_to", SqlDbType.DateTime, to);
			DataTable tab = Basic.ExecuteDataTable2(cmd);
			var items = new List<Service>();
			foreach (DataRow row in tab.Rows)
				items.Add(new Service(row));

			// Scans the period in 5-minute slices and keeps the peak load, so bookings that never
			// overlap each other don't add up. From 10:00 to 10:15, with A at 10:00–10:07 for 2
			// and B at 10:08–10:15 for 3, the slices carry 2, 5 and 3, and the peak of 5 is
			// subtracted. The last slice spans 5 minutes even if it ends after to.
			decimal max_occupancy = 0;
			DateTime tmpTime = from;
			while (tmpTime < to)
			{
				DateTime tmpTimeTo = tmpTime.AddMinutes(5);
				decimal tmp_q = items
					.Where(row => row.date_from < tmpTimeTo && row.date_to > tmpTime)
					.Sum(row => row.quantity * row.Type.quantity);
				if (max_occupancy < tmp_q)
					max_occupancy = tmp_q;

				tmpTime = tmpTimeTo;
			}

			decimal q = max_occupancy;

			return max.Value - q;
		}
		public bool Available(DateTime from, DateTime to, ServiceItem item)
		{
			// A stock with max always answers false. Otherwise it counts active services on this
			// item that overlap the period, with inclusive bounds, so a booking ending exactly at
			// from already blocks the item.
			if(max != null) return false;
			Command cmd = new Command(@"
				SELECT COUNT(*) 
				FROM service
					INNER JOIN service_type ON service_type.id = service.type_id
					INNER JOIN service_stock ON service_stock.id = service_type.stock_id
					INNER JOIN service_item ON service_item.id = service.item_id
				WHERE @date_from <= service.date_to AND @date_to >= service.date_from AND
					service.item_id = @item_id AND service.active = 1
			");
			cmd.AddParameter("@item_id", SqlDbType.Int, item.id);
			cmd.AddParameter("@date_from", SqlDbType.DateTime, from);
			cmd.AddParameter("@date_to", SqlDbType.DateTime, to);
			object tmp = Basic.ExecuteScalar(cmd);
			if(tmp != null && !(tmp is DBNull) && Convert.ToInt32(tmp) > 0) return false;
			return true;
		}
		/// <summary>
		/// The canteen is the stock with id 1; a missing row or a null max gives 0.
		/// </summary>
		public static int GetCanteenSeats()
		{
			string sql = "SELECT max FROM service_stock WHERE id=1";
			object res = Basic.ExecuteScalar(sql);
			if(res != null && !(res is DBNull))
				return Convert.ToInt32(res);
			return 0;
		}
		public static void SetCanteenSeats(int seats)
		{
			Command cmd = new Command("UPDATE service_stock SET max=@max WHERE id=1");
			cmd.AddParameter("@max", SqlDbType.Int, seats);
			Basic.ExecuteScalar(cmd);
			IxvaTo.ServiceType.UpdateDBDate();
		}
	}
}
