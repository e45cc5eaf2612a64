/*
 * Maps one row of the service_item table to an object, which is loaded by id, built from a
 * DataRow, or created unsaved with id 0 for a given stock. Write inserts or updates the row and
 * stores the new id after an insert. Delete removes a row or marks it inactive. The related
 * ServiceStock is loaded lazily from stock_id, and CanBook checks a requested period against the
 * item's date window.
 */
using System;
using System.Linq;
using System.Data;
using CKWSQL;
using static DayPerson.DataBase;

namespace IxvaTo
{
	public class ServiceItem
	{
		public int id { get; private set; }
		public string name { get; set; }
		public DateTime? date_from = null;
		public DateTime? date_to = null;
		public bool enabled { get; set; }
		public int stock_id { get; private set; }
		ServiceStock stock = null;
		/// <summary>
		/// The getter loads the stock by stock_id on first read and keeps it; the setter ignores a
		/// stock whose id equals the current stock_id, so only a change of id replaces the cached
		/// object.
		/// </summary>
		public ServiceStock Stock {
			get {
				if(stock == null)
					stock = new ServiceStock(stock_id);
				return stock;
			}
			set {
				if(stock_id == value.id) return;
				stock = value;
				stock_id = value.id;
			}
		}
		public ServiceItem(int id)
		{
			this.id = id;
			Read(id);
		}
		public ServiceItem(DataRow row)
		{
			Read(row);
		}
		public ServiceItem(string name, ServiceStock stock)
		{
			id = 0;
			this.name = name;
			enabled = true;
			Stock = stock;
		}
		/// <summary>
		/// An id of 0 marks an unsaved item and leaves the other fields untouched; otherwise only
		/// an active row is read, and a missing one throws.
		/// </summary>
		public void Read(int id)
		{
			this.id = id;
			if(id == 0) return;
			Command cmd = new Command("SELECT * FROM service_item WHERE id=@id AND active=1");
			cmd.AddParameter("@id", SqlDbType.Int, id);
			DataTable tab = Basic.ExecuteDataTable(cmd);
			if(tab.Rows.Count == 0) throw new Exception("Error reading service item");
			DataRow row = tab.Rows[0];
			Read(row);
		}
		public void Read(DataRow row)
		{
			id = (int)row["id"];
			name = (string)row["name"];
			// The as cast turns a DBNull date into null, which CanBook treats as no limit.
			date_from = row["date_from"] as DateTime?;
			date_to = row["date_to"] as DateTime?;
			enabled = Convert.ToBoolean(row["enabled"]);
			stock_id = (int)row["stock_id"];
		}
		public void Write()
		{
			Command cmd;
			// Id 0 selects an INSERT and any other id an UPDATE of that row; @id is added in both
			// cases.
			if(id == 0) {
				cmd = new Command(@"
INSERT INTO service_item 
	(date_from, date_to, name, enabled, stock_id)
	VALUES(@date_from, @date_to, @name, @enabled, @stock_id)");
			} else {
				cmd = new Command(@"
UPDATE service_item 
SET date_from=@date_from, date_to=@date_to, name=@name,
enabled=@enabled, stock_id=@stock_id
WHERE id=@id");
			}
			cmd.AddParameter("@id", SqlDbType.Int, id);
			cmd.AddParameter("@date_from", SqlDbType.Date, date_from != null ? (object)date_from.Value : DBNull.Value);
			cmd.AddParameter("@date_to", SqlDbType.Date, date_to != null ? (object)date_to.Value : DBNull.Value);
			cmd.AddParameter("@name", 100, name);
			cmd.AddParameter("@enabled", SqlDbType.Bit, enabled);
			cmd.AddParameter("@stock_id", SqlDbType.Int, stock_id);
			if(Basic.ExecuteNonQuery(cmd) == -1)
				throw new Exception("Error writing service item");
			// After an insert, the new id is taken as the largest id among rows with the same
			// name.
			if(id == 0) {
				cmd = new Command("SELECT MAX(id) FROM service_item WHERE name=@name");
				cmd.AddParameter("@name", 100, name);
				object tmp = Basic.ExecuteScalar(cmd);
				if(tmp is DBNull || tmp is null)
					throw new Exception("Error writing service type");
				id = Convert.ToInt32(tmp);
			}
		}
		public static void Delete(int id)
		{
			if(id == 0) return;
			Command cmd = new Command("DELETE FROM service_item WHERE id=@id");
			cmd.AddParameter("@id", SqlDbType.Int, id);
			// If the hard delete fails, the row stays and is marked inactive, which hides it from
			// Read(int) and ServiceStock.GetItems.
			if(!Basic.ExecuteNonQueryTry(cmd)) {
				cmd = new Command("UPDATE service_item SET active=0 WHERE id=@id");
				cmd.AddParameter("@id", SqlDbType.Int, id);
				Basic.ExecuteNonQuery(cmd);
			}
		}
		public override bool Equals(object obj)
		{
			ServiceItem item = obj as ServiceItem;
			if(item == null) return base.Equals(obj);
			if(
				item.id == id && item.name.Equals(name) && item.date_from == date_from &&
				item.date_to == date_to && item.enabled == enabled && item.stock_id == stock_id
			)
				return true;
			return false;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Both bounds must be set for the window to apply, and they are inclusive: with a window
		/// of days 1 to 31, a request for days 5 to 10 passes and one ending on day 32 fails.
		/// </summary>
		public bool CanBook(DateTime from, DateTime to)
		{
			if(date_from == null || date_to == null) return true;
			if(from >= date_from && to <= date_to) return true;
			return false;
		}
	}
}
