/*
 * Wraps one row of the service_type table. Constructors fill an instance from a row, an id, a
 * symbol or explicit values. Write inserts or updates the row and then stamps the Data table
 * through UpdateDBDate, and Delete does the same after deactivating a type and its price plans.
 * Static tabTypes and delTypes hold cached rows: the id constructor reads from them and fills them
 * on first use, and GetTabTypes or GetMealsAndDservicesTypes can reload them. The Query methods go
 * straight to the database and build a new instance for each row, while Stock and Plans load their
 * related data on first access.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using CKWSQL;
using System.ComponentModel;

using System.Resources;
using TorsaLin;

namespace IxvaTo
{
    public class ServiceType
    {
        /// <summary>
        /// Strings returned by T come from the ServiceType resources embedded in this assembly.
        /// </summary>
        static ResourceManager LocRM = new ResourceManager("IxvaTo.mod_services.ServiceType", typeof(ServiceType).Assembly);
		/// <summary>
		/// Kategoria typu us³ugi
		/// </summary>
		public enum Category:byte
		{
			/// <summary>
			/// Posi³ek
			/// </summary>
			Food,
			/// <summary>
			/// Sta³a op³ata
			/// </summary>
			Fixed,
			/// <summary>
			/// Jednorazowa op³ata
			/// </summary>
			OneTime,
			/// <summary>
			/// Posi³ek i sta³a op³ata
			/// </summary>
			FoodAndFixed
		};
	    /// <summary>
	    /// Zero means the type is not stored yet, so Write inserts it and then takes the generated
	    /// id; only Read and Write ever set it.
	    /// </summary>
	    public int id { get; private set; }
		public decimal quantity { get; set; }
		/// <summary>
		/// Obowi¹zuje od
		/// </summary>
		public DateTime? date_from { get; set; }
		/// <summary>
		/// Obowi¹zuje do
		/// </summary>
		public DateTime? date_to { get; set; }
		/// <summary>
		/// Nazwa us³ugi
		/// </summary>
		public string name { get; set; }
		public bool on_check_in { get; set; }
		public bool on_check_out{ get; set; }
		/// <summary>
		/// Stawka podatku
		/// </summary>
		public decimal vat{ get; set; }
		/// <summary>
		/// Idnetyfikator stanu magazynowego
		/// </summary>
		public int? stock_id  { get; private set; }
		/// <summary>
		/// Czy pozycja jest aktywna
		/// </summary>
		public bool active{ get; set; }
		/// <summary>
		/// Identyfikator hotelu
		/// </summary>
		public int? hotel_id { get; set; }
		public bool is_half { get; set; }
		public Category category = Category.OneTime;

		/// <summary>
		/// Cached stock object, kept in step with stock_id by the Stock setter.
		/// </summary>
		private ServiceStock stock;
		/// <summary>
		/// Stan magazynowy
		/// </summary>
		public ServiceStock Stock {
			// Returns null whenever stock_id is empty, even if an object is cached; otherwise it
			// builds the ServiceStock from stock_id once and reuses it.
			get {
				if (!stock_id.HasValue)
					return null;
				if (stock == null)
					stock = new ServiceStock(stock_id.Value);
				
				return stock;
			}
			set {
				
				// Assigning a stock whose id is already held keeps the cached object; assigning
				// null clears both the object and stock_id.
				if (value!=null&&stock_id == value.id)
					return;
				
				stock = value;
				
				stock_id = value == null ? null : (int?)value.id;
			}
		}
		private BindingList<PricePlan> plans;
		/// <summary>
		/// LOkalny spis cenników dla tego typu us³ug
		/// </summary>
		public BindingList<PricePlan> Plans {
			// Loaded only once, so changing category after the first read does not reload the
			// list.
			get {
                if (plans == null)
                {
                    // Food and Fixed ask GetPlans without variable plans, while OneTime and
                    // FoodAndFixed ask for them as well.
                    bool withVariable = category == Category.FoodAndFixed || category == Category.OneTime;
                    plans = PricePlan.GetPlans(id, withVariable);
                }
                    
                return plans;
			}
		}

        /// <summary>
        /// tabTypes caches active service_type rows and delTypes caches inactive rows that have a
        /// price plan; the id constructor falls back to delTypes so deactivated types still
        /// resolve.
        /// </summary>
        public static DataTable tabTypes, delTypes;

        public static DataTable tabMealsTypes;

        public int sort_index { get; set; }

		public ServiceType(int id)
		{
			// Both flags default to true before any row is read.
			on_check_out= on_check_in = true;

            // The first use loads both caches; later calls search only the cached rows, so a type
            // added afterwards is not found until a forced reload.
            if (tabTypes == null)
                GetMealsAndDservicesTypes("", true);

            DataRow[] rr = tabTypes.Select("id=" + id);
            if (rr.Length > 0)
            {
                Read(rr[0]);
            }
            else
            {
                // If the id is in neither cache, the instance keeps its defaults, with id 0.
                rr = delTypes.Select("id=" + id);
                if (rr.Length > 0)
                    Read(rr[0]);
            }
		}


		public ServiceType(DataRow row)
		{
			on_check_out=on_check_in = true;
			Read(row);
		}
		
		/// <summary>
		/// Symbol i czy po³towa
		/// </summary>
		public ServiceType(string symbol, bool is_half)
		{
			on_check_out= on_check_in = true;
			Read(symbol, is_half);
		}

		/// <summary>
		/// Builds an unsaved type with id 0 and 23 as the default vat.
		/// </summary>
		public ServiceType(string name, decimal quantity, ServiceStock stock)
		{
			id = 0;
			vat = 23;
			this.name = name;
			this.quantity = quantity;
			this.on_check_out = on_check_in = true;
			Stock = stock;
			// Stock is assigned before this check, so a stock without max together with a quantity
			// above zero throws after the assignment.
			if(stock!=null && !stock.max.HasValue && quantity > 0)
				throw new ArgumentException("Service type with item stock cannot have quantity");
		}


		public void Read(int id)
		{
			this.id = id;
			if(id==0)
				return;
			Command c = new Command("SELECT * FROM service_type WHERE id=@id");
			c.AddParameter("@id",SqlDbType.Int, id);
			DataTable dt = DayPerson.DataBase.Basic.ExecuteDataTable(c);
			// When no row is found the message is shown and the instance keeps its defaults.
			if(dt.Rows.Count==0)
			{
				MessageBox.Show(T("typeReadError"));
				return;
			}
			DataRow row = dt.Rows[0];
			
			Read(row);
			
			
		}
		public string symbol { get; set; }
		/// <summary>
		/// Looks for an active type with this symbol and half flag that belongs to the current
		/// hotel or to no hotel; with no match the instance is left untouched.
		/// </summary>
		public void Read(string symbol, bool is_half)
		{
			id = this.id;
			int ih = 0;
			if (is_half)
				ih = 1;
			Command c = new Command("SELECT * FROM service_type WHERE symbol=@symbol AND is_half=" + ih + "AND (hotel_id IS NULL OR hotel_id=" + CDaneObiektu.HotelID + ") AND active = 1 order by is_half");
			c.AddParameter("@symbol", 16, symbol);
			DataTable dt = DayPerson.DataBase.Basic.ExecuteDataTable(c);
			if (dt.Rows.Count == 0)
			{
				return;
			}
			DataRow row = dt.Rows[0];

			Read(row);


		}
		/// <summary>
		/// The casts expect non-null id, quantity, category, name, active, is_half and symbol. Date
		/// and stock columns become null on DBNull, while a null vat or hotel_id leaves the
		/// previous value in place.
		/// </summary>
		private void Read(DataRow row)
		{
			id = (int)row["id"];
			quantity = (decimal)row["quantity"];
			date_from = row["date_from"] as DateTime?;
			date_to = row["date_to"] as DateTime?;
			category = (Category)(byte)row["category"];
			name = (string)row["name"];
			on_check_in = Convert.ToBoolean(row["on_check_in"]);
			on_check_out = Convert.ToBoolean(row["on_check_out"]);
			if (row["vat"]!= DBNull.Value )
				vat = Convert.ToDecimal(row["vat"]);
			stock_id = row["stock_id"] as int?;
			sort_index = row["sort_index"].ToInt();
			active = (bool)row["active"];
			is_half = (bool)row["is_half"];
			symbol = (string)row["symbol"];
			if (row["hotel_id"] != DBNull.Value)
			{
				hotel_id = (int)row["hotel_id"];
			}
		}

		/// <summary>
		/// Inserts when id is 0 and otherwise updates by id, both writing the same ten columns. A
		/// result of -1 from ExecuteNonQuery throws; success ends with UpdateDBDate.
		/// </summary>
		public void Write()
		{
			Command c;
			if (id == 0)
			{
				c = new Command(@"
INSERT INTO service_type 
	(date_from, date_to, quantity, category,name, on_check_in, on_check_out, stock_id,vat, hotel_id)
	VALUES(@date_from, @date_to, @quantity, @category, @name, @on_check_in, @on_check_out,@stock_id,@vat, @hotel_id)");
			}
			else
			{
				c = new Command(@"
UPDATE service_type 
SET date_from=@date_from, date_to=@date_to, quantity=@quantity,category=@category, vat =@vat, name=@name, on_check_in=@on_check_in,on_check_out=@on_check_out,stock_id=@stock_id,hotel_id=@hotel_id
WHERE id=@id");
			}

			// @id is added in both cases, but only the UPDATE text uses it.
			c.AddParameter("@id", SqlDbType.Int, id);
			c.AddParameter("@vat", SqlDbType.Int, vat);
			c.AddParameter("@date_from", SqlDbType.DateTime, date_from.HasValue ? (object)date_from.Value : DBNull.Value);
			c.AddParameter("@date_to", SqlDbType.DateTime, date_to.HasValue ? (object)date_to.Value : DBNull.Value);
			c.AddParameter("@quantity", SqlDbType.Decimal, quantity);
			c.AddParameter("@category", SqlDbType.TinyInt, (byte)category);
			c.AddParameter("@name", 100, name);
			c.AddParameter("@on_check_in", SqlDbType.Bit, on_check_in);
			c.AddParameter("@on_check_out", SqlDbType.Bit, on_check_out);
			c.AddParameter("@stock_id", SqlDbType.Int, stock_id.HasValue ? (object)stock_id.Value : DBNull.Value);
			c.AddParameter("@hotel_id", SqlDbType.Int, hotel_id.HasValue ? (object)hotel_id.Value : DBNull.Value);
			if (DayPerson.DataBase.Basic.ExecuteNonQuery(c)==-1)
				throw new Exception("Error writing service type");

			if (id == 0)
			{
				// The new row's id is the one the insert just generated on this connection.
				c = new Command("SELECT @@IDENTITY");
				object obj = DayPerson.DataBase.Basic.ExecuteScalar(c);
				if (obj == null || obj is DBNull)
					throw new Exception("Error writing service type");
				id = Convert.ToInt32(obj);
			}
			UpdateDBDate();
		}
		/// <summary>
		/// Soft delete: the type is marked inactive and, only if that update succeeds, its price
		/// plans are too. An id of 0 returns before the database is touched.
		/// </summary>
		public static void Delete(int id)
		{
			if (id == 0)
				return;
            Command c = new Command("UPDATE service_type SET active=0 WHERE id=@id");
            c.AddParameter("@id", SqlDbType.Int, id);
            if (DayPerson.DataBase.Basic.ExecuteNonQueryTry(c))
            {
                c = new Command("UPDATE price_plan SET active=0 WHERE type_id=@id");
                c.AddParameter("@id", SqlDbType.Int, id);
                DayPerson.DataBase.Basic.ExecuteNonQuery(c);
            }
            UpdateDBDate();
		}

		/// <summary>
		/// Compares id, name, both dates, quantity, stock_id and category, ignoring vat, the
		/// check-in and check-out flags and hotel_id. An argument that is not a ServiceType falls
		/// back to Object.Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
            ServiceType b = obj as ServiceType;
            if (b == null)
                return base.Equals(obj);
            if (b.id == id && b.name.Equals(name) &&
                b.date_from == this.date_from && b.date_to == this.date_to &&
                b.quantity == this.quantity && b.stock_id == this.stock_id && b.category == this.category)
                return true;
            return false;
			

			
		}
		public override int GetHashCode()
		{
			// Hashes the same fields Equals compares, with result = 7 * result + field hash at
			// each step; for id 5 the first step gives 7*13+5 = 96. An exception such as a null
			// name stops the chain and returns the value reached so far.
			int result = 13;
			try
			{
				result = 7 * result + id.GetHashCode();
				result = 7 * result + name.GetHashCode();
				result = 7 * result + date_from.GetHashCode();
				result = 7 * result + date_to.GetHashCode();
				result = 7 * result + quantity.GetHashCode();
				result = 7 * result + stock_id.GetHashCode();
				result = 7 * result + category.GetHashCode();
			}
			catch { }
			return result;
		}
		/// <summary>
		/// Rejects an item from another stock and a period that reaches outside the type's
		/// validity. The date check applies only when both bounds are set: a type valid from day 1
		/// to day 10 rejects a booking from day 5 to day 12 because to is after date_to.
		/// </summary>
		public bool CanBook(DateTime from, DateTime to,ServiceItem item)
		{
			if(item !=null && item.stock_id != stock_id)
				return false;
			if(date_from.HasValue && date_to.HasValue &&
				(from < date_from || to > date_to))
				return false;
			return true;
		}
		
		public override string ToString()
		{
			return name ;
		}
		public string description {
			get {
				return name;
			}
		}
		/// <summary>
		/// The non-short-circuit | evaluates both operands; either a missing cache or wymus reloads
		/// both caches.
		/// </summary>
		public static DataTable GetTabTypes(bool wymus)
		{
			if(tabTypes == null | wymus)
				GetMealsAndDservicesTypes("", true, wymus);
			return tabTypes;
		}
        /// <param name="wymus">Czy pobraæ na nowo</param>
        public static BindingList<ServiceType> GetMealsAndDservicesTypes(string category, bool withPricePlans = false, bool? wymus = false)
        {
            // Reloads tabTypes and delTypes when the cache is empty or wymus is true, then filters
            // the cached active rows with DataTable.Select. Any exception, including a null wymus,
            // is swallowed and the list built so far is returned.
            BindingList<ServiceType> types = new BindingList<ServiceType>();
            try
            {

                Command c = new Command(@"
							SELECT * 
							FROM service_type 
							WHERE active=1 		
				" +
                          "AND EXISTS" +
                                    @"
							(
								SELECT * FROM price_plan WHERE price_plan.type_id=service_type.id
							)"
                                    );
                if (ServiceType.tabTypes == null || wymus.Value)
                {
                    ServiceType.tabTypes = DayPerson.DataBase.Basic.ExecuteDataTable(c);
                    delTypes = DayPerson.DataBase.Basic.ExecuteDataTable("SELECT * FROM service_type WHERE active = 0 AND EXISTS" +
                                    @"
							(
								SELECT * FROM price_plan WHERE price_plan.type_id=service_type.id
							)");

                }

                DataRow[] row_types;
                // Text longer than four characters loses its first four, so "AND category=0"
                // becomes the filter "category=0"; an empty string selects every cached row.
                if (category.Length > 4)
                    category = category.Substring(4, category.Length - 4);

                row_types = ServiceType.tabTypes.Select(category);

                foreach (DataRow row in row_types)
                {
                    ServiceType tmp = new ServiceType(row);
                    types.Add(tmp);
                }
            }
            catch (Exception ex) { }

            return types;
        }


        /// <summary>
        /// Fills only tabTypes, and only when it is empty, so withPricePlans matters just for that
        /// first load. The first four characters of category are always dropped; text shorter than
        /// four characters throws, which is caught and yields an empty list.
        /// </summary>
        public static BindingList<ServiceType> GetMealsTypes(string category, bool withPricePlans=false)
		{
			BindingList<ServiceType> types = new BindingList<ServiceType>();
			try {

                string query = @"
							SELECT * 
							FROM service_type 
							WHERE active=1 		
				";
				if(withPricePlans){
					query += 
					"AND EXISTS" +
						@"
							(
								SELECT * FROM price_plan WHERE price_plan.type_id=service_type.id
							)";
				}
                
                Command c = new Command(query);

                if (ServiceType.tabTypes== null)
                {
                    ServiceType.tabTypes = DayPerson.DataBase.Basic.ExecuteDataTable(c);
                }

                DataRow[] row_types;
                category = category.Substring(4, category.Length - 4);
                row_types = ServiceType.tabTypes.Select(category);
                
                foreach (DataRow row in row_types)
				{
					ServiceType tmp = new ServiceType(row);
					types.Add(tmp);
				}
			}
			catch(Exception ex) {}
			
			return types;
		}

        /// <summary>
        /// Bypasses the cache and runs its own query. The category text is appended to the WHERE
        /// clause as given, so it must read as a continuation such as " AND category=1".
        /// </summary>
        public static BindingList<ServiceType> Query(string category, bool withPricePlans = false)
        {
            BindingList<ServiceType> types = new BindingList<ServiceType>();
            try
            {
                string query = @"
							SELECT * 
							FROM service_type 
							WHERE active=1 		
				";
                if (withPricePlans)
                {
                    query +=
                    "AND EXISTS" +
                        @"
							(
								SELECT * FROM price_plan WHERE price_plan.type_id=service_type.id
							)";
                }

                if (category != null)
					query += category;
				
				Command c = new Command(query);
				DataTable dt = DayPerson.DataBase.Basic.ExecuteDataTable(c);
				
				foreach(DataRow row in dt.Rows)
				{
					ServiceType tmp = 
						new ServiceType(row);
					types.Add(tmp);
				}
			}
			catch(Exception ex)	{}
			
			return types;
		}



        /// <summary>
        /// The join returns one row per price plan, so a type with three plans appears three times;
        /// Read ignores the price column. The category filter is passed as a parameter.
        /// </summary>
        public static BindingList<ServiceType> Query2(Category? cat = null, bool withPricePlans = false)
        {
            BindingList<ServiceType> types = new BindingList<ServiceType>();
            try
            {
                string query = @"
							SELECT service_type.*, price_plan.price 
							FROM service_type join price_plan on service_type.id=price_plan.type_id
							WHERE service_type.active=1 		
				";
                if (withPricePlans)
                {
                    query +=
                    "AND EXISTS" +
                        @"
							(
								SELECT * FROM price_plan WHERE price_plan.type_id=service_type.id
							)";
                }

                if (cat != null)
                    query += " AND category=@category";

                Command c = new Command(query);
                if (cat != null)
                    c.AddParameter("@category", SqlDbType.TinyInt, (byte)cat.Value);
                DataTable dt = DayPerson.DataBase.Basic.ExecuteDataTable(c);

                foreach (DataRow row in dt.Rows)
                {
                    ServiceType tmp =
                        new ServiceType(row);
                    types.Add(tmp);
                }
            }
            catch { }

            return types;
        }
		
		/// <summary>
		/// Returns the first row with this name, active or not, or null when there is none; a null
		/// name searches for the empty string.
		/// </summary>
		public static ServiceType GetTypeByName(string name){
			Command c = new Command("SELECT * from service_type WHERE name=@name");
			c.AddParameter("@name", 100, name ?? string.Empty);
			DataTable dt = DayPerson.DataBase.Basic.ExecuteDataTable(c);
			if (dt.Rows.Count > 0)
				return new ServiceType(dt.Rows[0]);
			return null;
		}
		
		/// <summary>
		/// Sets both Data rows to the server's current time; Write and Delete call this after
		/// changing service types.
		/// </summary>
		public static void UpdateDBDate()
		{
			string query = "UPDATE Data SET Data=GETDATE() WHERE DataID=120 OR DataID=125";
			DayPerson.DataBase.Basic.ExecuteNonQuery(query);
		}
		/// <summary>
		/// Returns the localized string stored under this key in LocRM.
		/// </summary>
		public static string T(string nazwa)
		{
			return LocRM.GetString(nazwa);
		}
	}
}
