/*
 * Models one booked service line (quantity, time span, price plan, type, optional item and
 * reservation) kept in the service table. Objects come from an id lookup, a data row, a copy, a
 * direct constructor, or the Create factories, which run booking checks and return null when any
 * check fails. The related type, plan and item objects are loaded lazily from their stored ids,
 * and Read clears those caches whenever it reloads the ids. Write saves either into a caller-held
 * DataTable or directly through INSERT/UPDATE, and Delete removes or deactivates a row. The Query
 * overloads build filtered SELECTs over active, non-zero-quantity rows and attach ServiceType
 * objects in bulk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;
using CKWSQL;
using TorsaLin;
namespace IxvaTo
{
	/// <summary>
	/// The int ids are the stored form, and the private fields cache objects built from them, so
	/// assigning an id field directly does not refresh an object that is already cached.
	/// </summary>
	public class Service {
		public int id { get; set; }
		public decimal quantity { get; set; }
		public DateTime date_from { get; set; }
		public DateTime date_to { get; set; }
		/// <summary>
		/// Null means the service is not tied to a reservation; both Write methods store it as
		/// DBNull.
		/// </summary>
		public int ? reservation_id { get; set; }
		public decimal amount_total { get; set; }
		public int type_id { get; set; }
		/// <summary>
		/// Null means no individual item is assigned; the Item getter then returns null without
		/// touching the cache.
		/// </summary>
		public int ? item_id { get; set; }
		public int plan_id { get; set; }
		private ServiceType type;
		private PricePlan plan;
		private ServiceItem item;


		public ServiceType Type {
			get {
                // Built from type_id on first access only; later changes to type_id are not seen
                // until Read clears the cache.
                if (type == null) {
                    type = new ServiceType(type_id);
                }
                return type;
			}
			set {
                // A null assignment is ignored, so the Query methods can pass a type they did not
                // find and the getter will still load it from type_id later.
                if (value == null)
                    return;
				type_id = value.id;
				type = value;
			}
		}

		public PricePlan Plan {
			get {
                if (plan == null)
                    plan = new PricePlan(plan_id);
                return plan;
			}
			set {
                // Null is ignored, and so is a plan whose id equals the current plan_id; in both
                // cases amount_total is not recalculated.
                if (value == null)
                    return;
                if ((plan_id == value.id))
                    return;
				plan = value;
				plan_id = value.id;
                // The total is recomputed from date_from and date_to as they are at this moment,
                // so callers must set the dates before the plan, as the Create factories do in
                // their initializers.
                amount_total = AmountDue;
			}
		}
		public ServiceItem Item {
			get {
				// No item_id means no item, even if an object was cached earlier.
				if ((item_id.HasValue == false))
					return null;
                if (item == null)
                    item = new ServiceItem(item_id.Value);
                return item;
			}
			set {
				// Null clears both the cache and the id, so the service is saved with a DBNull
				// item_id.
				if ((value == null)) {
					item = null;
					item_id = null;
					return;
				}
				// An equal id keeps the cached instance and returns early.
				if ((item_id.HasValue && item_id.Value == value.id))
					return;
				item = value;
				item_id = value.id;
			}
		}

		/// <summary>
		/// Calculated on every read from the plan and the current dates; amount_total is the stored
		/// value and only follows this when Plan is assigned.
		/// </summary>
		public decimal AmountDue {
			get { return Plan.Calculate(date_from, date_to); }
		}
        /// <summary>
        /// Default filled from a constants lookup when the object is built; Read and the copy
        /// constructor overwrite it.
        /// </summary>
        public string currency = TorsaLin.Constants.Description(DayPerson.DataBase.Basic, "Waluta");
        public decimal exchange = 1;
		/// <summary>
		/// Copies ids and stored values but not the cached objects, so the copy loads its own type,
		/// plan and item on first access.
		/// </summary>
		public Service(Service s) {
			// read a object: Service
            id = s.id;
            quantity = s.quantity;
            date_from = s.date_from;
            date_to = s.date_to;
            reservation_id = s.reservation_id;
            amount_total = s.amount_total;
            type_id = s.type_id;
            item_id = s.item_id;
            plan_id = s.plan_id;
            this.currency = s.currency;
            this.exchange = s.exchange;
        }
		/// <summary>
		/// With id 0, Read returns at once and leaves an empty object; the Create factories depend
		/// on this.
		/// </summary>
		public Service(int id) {
			this.id = id;
			Read(id);
		}

		public Service(System.Data.DataRow r) {
			Read(r);
		}

		/// <summary>
		/// Uses the type's first plan, so a type with no plans throws here. For example, dt at
		/// midnight with start_time 480 and duration 60 gives 08:00 to 09:00. The given total then
		/// overwrites whatever the Plan setter computed from the still-default dates.
		/// </summary>
		public Service(ServiceType type, DateTime dt, int q, decimal _amount_total, int RezID) {
			Type = type;
			Plan = type.Plans.First();
			Item = null;
			date_from = dt.AddMinutes(type.Plans.First().start_time);
			date_to = date_from.AddMinutes(type.Plans.First().duration);
			quantity = q;
			amount_total = _amount_total;
			reservation_id = RezID;
		}
		#region " Create "

		/// <summary>
		/// Item booking runs five checks in order and fails on the first. Unlike the quantity
		/// overloads, a type without stock is rejected here, and item.CanBook is called on item, so
		/// item has to be non-null. The quantity is left at 0.
		/// </summary>
		public static Service Create(DateTime from, DateTime to, PricePlan plan, ServiceItem item, int reservationID) {
			if (plan.Type.CanBook(from, to, item) == false)
				return null;
			if (plan.CanBook(from, to) == false)
				return null;
			if (item.CanBook(from, to) == false)
				return null;
			if (plan.Type.Stock == null)
				return null;
			if (plan.Type.Stock.Available(from, to, item) == false)
				return null;
			Service s = new Service(0) {
				date_from = from,
				date_to = to,
				Type = plan.Type,
				quantity = 0,
				Plan = plan,
				Item = item,
				reservation_id = reservationID
			};
			return s;
		}
		/// <summary>
		/// A null Stock means no stock limit. Otherwise the available count must cover quantity
		/// times the type's own quantity; for example, 2 units of a type with quantity 3 need 6
		/// available.
		/// </summary>
		public static Service Create(DateTime from, DateTime to, PricePlan plan, decimal quantity, int reservationID) {
			if (plan.Type.CanBook(from, to, null) == false)
				return null;
			if (plan.CanBook(from, to) == false)
				return null;
			if (plan.Type.Stock != null && plan.Type.Stock.Available(from, to, false) < quantity * plan.Type.quantity)
				return null;
			Service s = new Service(0) {
				date_from = from,
				date_to = to,
				Type = plan.Type,
				Plan = plan,
				Item = null,
				quantity = quantity,
				reservation_id = reservationID
			};
			return s;
		}

		/// <summary>
		/// Same checks as the overload above, but reservation_id stays null, so the service is not
		/// attached to any reservation.
		/// </summary>
		public static Service Create(DateTime from, DateTime to, PricePlan plan, decimal quantity) {
			if (plan.Type.CanBook(from, to, null) == false)
				return null;

			if (plan.CanBook(from, to) == false)
				return null;

			if (plan.Type.Stock != null && plan.Type.Stock.Available(from, to, false) < quantity * plan.Type.quantity)
				return null;

			Service s = new Service(0) {
				date_from = from,
				date_to = to,
				Type = plan.Type,
				Plan = plan,
				Item = null,
				quantity = quantity,
				reservation_id = null
			};
			return s;
		}
		/// <summary>
		/// validated true skips only the stock comparison; the type and plan booking rules still
		/// apply.
		/// </summary>
		public static Service Create(DateTime from, DateTime to, PricePlan plan, decimal quantity, int reservationID,bool validated) {
			if (plan.Type.CanBook(from, to, null) == false)
				return null;

			if (plan.CanBook(from, to) == false)
				return null;

			if (plan.Type.Stock != null && validated==false && plan.Type.Stock.Available(from, to,false) < quantity * plan.Type.quantity)
				return null;

			Service s = new Service(0) {
				date_from = from,
				date_to = to,
				Type = plan.Type,
				Plan = plan,
				Item = null,
				quantity = quantity,
				reservation_id = reservationID
			};
			return s;
		}
		public static Service Create(DateTime from, PricePlan plan, decimal quantity, int reservationID) {
			//start czas z dnia
			DateTime startTime = from.Date.AddMinutes(plan.start_time);

			// The span comes from the plan, not from the time of day of from. Example: start_time
			// 720 and duration 90 give 12:00 to 13:30; with duration 0 and end_time 900 the span
			// is 12:00 to 15:00.
			return Create(startTime, from.Date.AddMinutes(plan.duration > 0 ? plan.start_time + plan.duration : plan.end_time), plan, quantity, reservationID);
		}
		public static Service Create(DateTime from, PricePlan plan, decimal quantity, int reservationID, DateTime time) {
			// The start is the given time. The end is time plus duration, or, when duration is not
			// positive, from's date plus end_time minutes.
			return Create(time, plan.duration > 0 ? time.AddMinutes(plan.duration) : from.Date.AddMinutes(plan.end_time), plan, quantity, reservationID);
		}
		public static Service Create(DateTime from, PricePlan plan, decimal quantity, int reservationID, DateTime time,bool validated) {
			return Create(time, plan.duration > 0 ? time.AddMinutes(plan.duration) : from.Date.AddMinutes(plan.end_time), plan, quantity, reservationID, validated);
		}
		#endregion
		/// <summary>
		/// Id 0 stays a blank new object. Otherwise only an active row is accepted, and a missing
		/// or inactive row throws the translated read error.
		/// </summary>
		public void Read(int id) {
			this.id = id;
			if (id == 0)
				return;
			Command cmd1 = new Command("SELECT * FROM service WHERE id=@id AND active=1");
			cmd1.AddParameter("@id", SqlDbType.Int, id);
			System.Data.DataTable tabRead = DayPerson.DataBase.Basic.ExecuteDataTable(cmd1);
			if (tabRead.Rows.Count == 0)
				throw new Exception(mod_services.Meals.T("ServiceReadError"));
			System.Data.DataRow r = tabRead.Rows[0];
			Read(r);
		}

		/// <summary>
		/// Odczyt wszystkich danych obiektu z wiersza tabeli bazodanowej
		/// </summary>

		void Read(System.Data.DataRow row) {
			// Direct casts expect these columns to be non-null; the two nullable ids below map
			// DBNull to null through the is int test.
			id = (int)row["id"];
			quantity = (decimal)row["quantity"];
			amount_total = (decimal)row["amount_total"];
			date_from = (DateTime)row["date_from"];
			date_to = (DateTime)row["date_to"];
			reservation_id = row["reservation_id"] is int ? (int)row["reservation_id"] : (int ? )null;
			item_id = row["item_id"] is int ? (int)row["item_id"] : (int ? )null;
			type_id = (int)row["type_id"];
			plan_id = (int)row["plan_id"];
            currency = row["currency"].ToString();
            exchange = (decimal)row["exchange"];
            // unlock
            plan = null;
			// Clearing the caches makes the getters rebuild type, plan and item from the ids just
			// read; without this, objects loaded from earlier data would stay attached.
			type = null;
			item = null;

		}

		/// <summary>
		/// Zapisanie danych obiektu do tabeli bazodanowej za pomoca DataTable.
		/// Korzystac np. w pętli, w której tworzymy wiele pozycji w tabeli.
		/// Aktualizacja bazy - w celu szybszego działania - musi być wykonana później.
		/// </summary>

		public void Write(DataTable tabService) {
			System.Data.DataRow r;
			Boolean newID = false;
			// A new row is added when id is 0 or no row with that id is in the table. The id
			// column is not filled, and this object's id stays 0 until the table is saved and
			// reread.
			if ((id == 0)) {
				r = tabService.Rows.Add();
				newID = true;
			} else {
				// The id is an int, so the Select filter is the plain text "id=" followed by the
				// number.
				System.Data.DataRow[] rows = tabService.Select("id=" + id);
				if (rows.Length == 0) {
					r = tabService.Rows.Add();
					newID = true;
				} else
					r = rows[0];
			}
			r["date_from"] = date_from;
			r["date_to"] = date_to;
			r["quantity"] = quantity;
			r["amount_total"] = amount_total;
			r["reservation_id"] = reservation_id.HasValue ? reservation_id : (object)DBNull.Value;
			r["type_id"] = type_id;
			r["item_id"] = item_id.HasValue ? item_id : (object)DBNull.Value;
			r["plan_id"] = plan_id;
			// active is always written as 1, so writing over a deactivated row makes it active
			// again in the table.
			r["active"] = 1;
            r["currency"] = this.currency;
            r["exchange"] = this.exchange;

            try {
				// EndEdit is called only for rows that already existed; a failure there is
				// rethrown as the translated write error, and the original exception is not kept.
				if (!newID)
					r.EndEdit();
			} catch {
				throw new Exception(mod_services.Meals.T("ServiceWriteError"));
            }

        }

		/// <summary>
		/// Zapisanie danych obiektu do tabeli bazodanowej za pomoca polecenia SQL.
		/// Wykorzystywać np. w widokach, w których jest zapisywana pojedyncza usługa.
		/// </summary>

		public void Write() {
			Command c;
			// Id 0 means INSERT; any other id means UPDATE of that row. @id is added in both cases
			// and is used only by UPDATE.
			if ((id == 0)) {
				// 1. Wstaw usługę
				c = new
				Command("\r\nINSERT INTO service \r\n\t(date_from, date_to, quantity,amount_total,  reservation_id, type_id, plan_id, item_id, currency, exchange)\r\n\tVALUES(@date_from, @date_to, @quantity,@amount_total, @reservation_id, @type_id, @plan_id, @item_id, @currency, @exchange)");
			} else {
				// 1. Zaktualizuj usługę
				c = new
				Command("\r\nUPDATE service \r\nSET date_from=@date_from, date_to=@date_to, quantity=@quantity, amount_total = @amount_total, currency=@currency, exchange=@exchange,\r\n\treservation_id=@reservation_id, type_id=@type_id , plan_id=@plan_id , item_id=@item_id\r\nWHERE id=@id");
            }
            c.AddParameter("@id", SqlDbType.Int, id);
            c.AddParameter("@date_from", SqlDbType.DateTime, date_from);
            c.AddParameter("@date_to", SqlDbType.DateTime, date_to);
            c.AddParameter("@quantity", SqlDbType.Decimal, quantity);
            c.AddParameter("@amount_total", SqlDbType.Decimal, amount_total);
			c.AddParameter("@reservation_id", SqlDbType.Int, reservation_id.HasValue ? reservation_id : (object)DBNull.Value);
			c.AddParameter("@type_id", SqlDbType.Int, type_id);
			c.AddParameter("@item_id", SqlDbType.Int, item_id.HasValue ? item_id.Value : (object)DBNull.Value);
			c.AddParameter("@plan_id", SqlDbType.Int, plan_id);
            c.AddParameter("@currency", SqlDbType.NVarChar, currency);
            c.AddParameter("@exchange", SqlDbType.Decimal, exchange);
            // A result of -1 from the execute call counts as a failed write.
            if (DayPerson.DataBase.Basic.ExecuteNonQuery(c) == -1)
				throw new Exception(mod_services.Meals.T("ServiceWriteError"));
			// After an insert, the new identity is read back and stored, so a later Write on the
			// same object runs UPDATE instead of inserting again.
			if ((id == 0)) {
				// ustal id
				c = new Command("SELECT @@IDENTITY");
				object ido = DayPerson.DataBase.Basic.ExecuteScalar(c);
				if (ido == null | ido is DBNull)
					throw new Exception(mod_services.Meals.T("ServiceWriteError"));
				id = Convert.ToInt32(ido);
			}

		}
		/// <summary>
		/// Skasowanie wszelkich informacji o podanym id. Jeśli się nie powiedzie, zmieniany jest status na `usunięty` w tabeli.
		/// </summary>

		public static void Delete(int id) {
			// Id 0 is a no-op. A failed hard delete falls back to setting active=0, which hides
			// the row from Read and every Query, since they filter on active=1.
			if ((id == 0))
				return;
			Command c = new Command("DELETE FROM service WHERE id=@id");
			c.AddParameter("@id", SqlDbType.Int, id);
			if (!DayPerson.DataBase.Basic.ExecuteNonQueryTry(c)) {
				c = new Command("UPDATE service SET active=0 WHERE id=@id");
				c.AddParameter("@id", SqlDbType.Int, id);
				DayPerson.DataBase.Basic.ExecuteNonQuery(c);

			}
		}

		public override bool Equals(object obj) {
			// Objects that are not Service instances fall back to the base comparison.
			Service other = obj as Service;

			if ((other == null))
				return base.Equals(obj);
			// Compares ids and stored values only; currency, exchange and the cached objects are
			// not part of equality.
			return ((other.id == id && other.quantity == quantity && other.date_from == date_from && other.date_to == date_to && other.amount_total == amount_total && other.type_id == type_id && other.plan_id == plan_id) && ((other.item_id == item_id) && (other.reservation_id == reservation_id)));
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		#region " Query "
        /// <summary>
        /// Returns the RezerwacjaID rows for one group; the int group id is concatenated straight
        /// into the SQL.
        /// </summary>
        public static DataTable GetRezIDFromGroup (int group_id){
            string sqlBaseGrupa = "SELECT RezerwacjaID from GrupyRezerwacje where GrupaID="+group_id;
            return DayPerson.DataBase.Basic.ExecuteDataTable(sqlBaseGrupa);
        }

		/// <param name="da">zwraca dataadapter</param>
		/// <param name="reservationID">ustala rezerwację (nie potrzebne, wybiera poposty dzień</param>
		/// <param name="serviceTypeID">id usługi dla ktorej chcemy wyswietlic dane</param>
		/// <param name="category">kategoria usługi (wyżywienie i stałe)</param>
		/// <param name="group_id">group_id do ALL, zeby wybierało wszystkie dla rezerwacji, połączonych transferami grupy</param>

		public static List<Service> Query(out object da, out System.Data.DataTable tabServices, int? reservationID = null, int? serviceTypeID = null, ServiceType.Category? category = null, int? group_id = null) {

			// There are two paths. When group_id yields any reservation ids, rows are filtered by
			// that OR list; otherwise they are filtered by reservationID. A group with no
			// reservations therefore falls through to the reservationID filter. da starts as a
			// placeholder and is replaced by what FillDataTable returns.
			List<Service> l = new List<Service>();
			List<int> listRezID = new List<int>();
            if (group_id.HasValue){
                System.Data.DataTable tb = GetRezIDFromGroup((int)group_id);
                foreach (DataRow r in tb.Rows){
                    listRezID.Add((int)r["RezerwacjaID"]);
                }
            }
			da = new object();
			tabServices = new DataTable();
			if(listRezID.Count > 0){ 
		        String bazaRez = "";
                foreach(var item in listRezID){
                    // For ids 5 and 7 this builds " OR reservation_id=5 OR reservation_id=7";
                    // removing the first three characters drops the leading " OR".
                    bazaRez = bazaRez + " OR reservation_id=" + item;
                }
                bazaRez = bazaRez.Remove(0, 3);
				try {
					string sql = string.Format(@"
				SELECT service.* 
				FROM service {0}
				WHERE service.active=1 AND service.quantity>0
				",
						category.HasValue ? "INNER JOIN service_type ON service_type.id=service.type_id " : (object)"");
                    
					// group_id always has a value on this path, because the list was filled from
					// it.
					if (group_id.HasValue == true)
						sql += string.Format(" AND ({0})", bazaRez);

					if (serviceTypeID.HasValue)
						sql += " AND type_id=@type_id ";

					// FoodAndFixed is expanded to categories 0 and 1 in the SQL text with no
					// parameter; any other category is matched through the @category TinyInt
					// parameter below.
					if (category.HasValue)
						if (category.Value != ServiceType.Category.FoodAndFixed)
							sql += " AND service_type.category=@category ";
						else
							sql += " AND (service_type.category=0 OR service_type.category=1) ";

					Command cmd = new Command(sql);
					if (reservationID.HasValue)
						cmd.AddParameter("@reservation_id", SqlDbType.Int, reservationID.Value);

					if (serviceTypeID.HasValue)
						cmd.AddParameter("@type_id", SqlDbType.Int, serviceTypeID.Value);

					if (category.HasValue)
						if (category.Value != ServiceType.Category.FoodAndFixed)
							cmd.AddParameter("@category", SqlDbType.TinyInt, (byte)category.Value);

					da = DayPerson.DataBase.Basic.FillDataTable(cmd, tabServices);

					foreach (DataRow r in tabServices.Rows)
						l.Add(new Service(r));
				} catch (Exception) { }
				// Only types with category up to 1 are looked up. For other types FirstOrDefault
				// gives null, the Type setter ignores it, and the type is loaded by id on first
				// use.
				var st = ServiceType.GetMealsAndDservicesTypes(" AND category<=1", false, false);
				foreach (var g in l.GroupBy(s => s.type_id)) {
					ServiceType t = st.FirstOrDefault(tt => tt.id == g.Key);
					foreach (Service s in g)
						s.Type = t;
				}
            } else {

                try{    
                    string sql = string.Format(@"
				    SELECT service.* 
				    FROM service {0}
				    WHERE service.active=1 AND service.quantity>0
				    ",
                        category.HasValue ? "INNER JOIN service_type ON service_type.id=service.type_id " : (object)"");

                    if (reservationID.HasValue == true)
                        sql += " AND reservation_id=@reservation_id ";

                    if (serviceTypeID.HasValue)
                        sql += " AND type_id=@type_id ";

                    if (category.HasValue)
                        if (category.Value != ServiceType.Category.FoodAndFixed)
                            sql += " AND service_type.category=@category ";
                        else
                            sql += " AND (service_type.category=0 OR service_type.category=1) ";

                    Command cmd = new Command(sql);
                    if (reservationID.HasValue)
                        cmd.AddParameter("@reservation_id", SqlDbType.Int, reservationID.Value);

                    if (serviceTypeID.HasValue)
                        cmd.AddParameter("@type_id", SqlDbType.Int, serviceTypeID.Value);

                    if (category.HasValue)
                        if (category.Value != ServiceType.Category.FoodAndFixed)
                            cmd.AddParameter("@category", SqlDbType.TinyInt, (byte)category.Value);

                    da = DayPerson.DataBase.Basic.FillDataTable(cmd, tabServices);

                    foreach (DataRow r in tabServices.Rows)
                        l.Add(new Service(r));
                    var st = ServiceType.GetMealsAndDservicesTypes(" AND category<=1", false, false);
                    foreach (var g in l.GroupBy(s => s.type_id)) {

                        ServiceType t = st.FirstOrDefault(tt => tt.id == g.Key);
                        // On this path a type missing from the list is also looked up among
                        // ServiceType.delTypes by id. If that fails, t stays null and the lazy
                        // load applies.
                        if (t==null){
                            try { t = new ServiceType(ServiceType.delTypes.Rows.Cast<DataRow>().FirstOrDefault(r => r["id"].ToInt()==g.Key.ToInt())); } catch { }
                        }
                        foreach (Service s in g){ 
                            s.Type = t;
                        }
                    }
                } catch (Exception) { } 
            }
			return l;
		}

		public static List<Service> Query(string category, int reservation_id = 0) {
			// category is a raw SQL fragment appended after the WHERE clause. Any non-null value,
			// even an empty string, adds the service_type join; a null value appends nothing.
			List<Service> l = new List<Service>();

			try {
				string sql = string.Format(@"
				SELECT service.* 
				FROM service {0}
				WHERE service.active=1 AND service.quantity>0
				",
					category != null ? "INNER JOIN service_type ON service_type.id=service.type_id " : (object)"");

				if (category != "") {
					sql += category;
				}
				// A reservation_id of 0 means no reservation filter; otherwise the number is
				// concatenated into the SQL.
				if (reservation_id != 0) {
					sql += " AND reservation_id=" + reservation_id;
				}

				Command cmd = new Command(sql);
				System.Data.DataTable tabServices = new DataTable();

				DayPerson.DataBase.Basic.FillDataTable(cmd, tabServices);

				foreach (DataRow r in tabServices.Rows)
					l.Add(new Service(r));
				// Types are attached only from categories above 1; services of other types keep a
				// lazily loaded type.
				var st = ServiceType.GetMealsAndDservicesTypes(" AND category>1", false, false);
				foreach (var g in l.GroupBy(s => s.type_id)) {
					ServiceType t = st.FirstOrDefault(tt => tt.id == g.Key);
					foreach (Service s in g)
						s.Type = t;
				}
			} catch (Exception) { }

			return l;
		}

        public static List<Service> Query(string category, string reservation_id){
        	// Both arguments are raw SQL text. reservation_id is appended after a space as a
        	// complete condition, so the caller has to supply its own leading AND.
        	List<Service> l = new List<Service>();

			try {
				string sql = string.Format(@"
				SELECT service.* 
				FROM service {0}
				WHERE service.active=1 AND service.quantity>0
				",
					category != null ? "INNER JOIN service_type ON service_type.id=service.type_id " : (object)"");

				if (category != "") {
					sql += category;
				}
				sql += " "+reservation_id;

				Command cmd = new Command(sql);
				System.Data.DataTable tabServices = new DataTable();

				DayPerson.DataBase.Basic.FillDataTable(cmd, tabServices);

				foreach (DataRow r in tabServices.Rows)
					l.Add(new Service(r));
				// Only category 1 types are attached here; other types are left to the lazy load
				// by type_id.
				var st = ServiceType.GetMealsAndDservicesTypes(" AND category=1", false, false);
				foreach (var g in l.GroupBy(s => s.type_id)) {
					ServiceType t = st.FirstOrDefault(tt => tt.id == g.Key);
					foreach (Service s in g)
						s.Type = t;
				}
			} catch (Exception) { }

			return l;
        }

		#endregion
	}
}
