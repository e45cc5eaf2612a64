using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using CKWSQL;
using System.Linq;
using IxvaTo; 


namespace IxvaTo
{
    public class PricePlan
    {

        private ServiceType type = null;
        private static DataTable tabPlans = null;
        

        #region call methods

        public int id { get; private set; }
        public int start_time { get; set; } //lowerlimit
        public int end_time { get; set; } //upperlimit
        public int granularity { get; set; }
        public int duration{ get; set; }
        public decimal price { get; set; }
        public string name { get; set; }
        public int type_id { get; private set; }
        
        /// <summary>
        /// The service type information
        /// Automaticaly from type_id
        /// </summary>
        public ServiceType Type
        {
            get
            {
                // The type is loaded lazily from type_id, and Read clears it so it is fetched
                // again after a reload.
                if (type == null)
                {
                    type = new ServiceType(type_id);
                }
                return type;
            }
            set
            {
                // type_id is set only through this setter or by Read. A null value throws here.
                if (type_id == value.id)
                    return;
                type_id = value.id;
                type = value;
            }
        }

       
        public PricePlan(int id)
        {
            Read(id);
        }
        public PricePlan(DataRow row)
        {
            Read(row);
        }
        public PricePlan(string name, int startTime, int endTime, int granularity, int duration, decimal price, ServiceType type)
        {
            this.id = 0;
            this.start_time = startTime;
            this.end_time = endTime;
            this.duration = duration;
            this.granularity = granularity;
            this.price = price; 
            this.name = name;
            this.Type = type;
        }
        #endregion

        #region DB methods

        /// <summary>
        /// Reads a price plan from the DB, given an id
        /// </summary>
        /// <param name="id"> Price plan id to be read</param>
        public void Read(int id)
        {
            this.id = id;
            // An id of 0 marks an unsaved plan, so no query runs and the other fields are left as
            // they are.
            if (id == 0)
                return;
            Command com = new Command("SELECT * FROM price_plan WHERE id=@id");
            com.AddParameter("@id", SqlDbType.Int, id);
            DataTable tab = DayPerson.DataBase.Basic.ExecuteDataTable(com);
            if (tab.Rows.Count == 0)
            {
                throw new Exception("Error reading price plan");
            }
            DataRow row = tab.Rows[0];
            Read(row);
        }

        /// <summary>
        /// Reads the price plan data from a given datarow 
        /// </summary>
        /// <param name="row">DataRow that contains price plan info</param>
        public void Read(DataRow row)
        {
            this.id = (int)row["id"];
            this.start_time =(int) row["start_time"];
            this.end_time = (int)row["end_time"];
            this.granularity =(int) row["granularity"];
            this.duration = (int)row["duration"];
            this.price = (decimal)row["price"];
            this.name = (string)row["name"];
            this.type_id = (int)row["type_id"];
            this.type = null;

        }

        public void Write()
        {
            Command cmd;
            if (id == 0)
            {
                cmd = new Command(@"
INSERT INTO price_plan 
	(name, start_time, end_time, duration, granularity, price, type_id)
	VALUES(@name, @start_time, @end_time, @duration, @granularity,@price, @type_id)");
            }
            else
            {
                cmd = new Command(@"
UPDATE price_plan 
SET name=@name, start_time=@start_time, end_time=@end_time,
duration=@duration, granularity=@granularity,price=@price, type_id=@type_id
WHERE id=@id");
            }
            // The @id parameter is bound for both statements, even though the INSERT does not use
            // it.
            cmd.AddParameter("@id", SqlDbType.Int, id);
            cmd.AddParameter("@start_time", SqlDbType.Int, start_time);
            cmd.AddParameter("@end_time", SqlDbType.Int, end_time);
            cmd.AddParameter("@duration", SqlDbType.Int, duration);
            cmd.AddParameter("@granularity", SqlDbType.Int, granularity);
            cmd.AddParameter("@name", 100, name);
            cmd.AddParameter("@price", SqlDbType.Money, price);
            cmd.AddParameter("@type_id", SqlDbType.Int, type_id);
            // Only a result of -1 counts as a failure, so an UPDATE that matches no row still
            // passes.
            if (DayPerson.DataBase.Basic.ExecuteNonQuery(cmd) == -1)
                throw new Exception("Error writing price plan");
            if (id == 0)
            {
                // The new id is found as the highest id with the same name, so two plans saved
                // with one name at the same time can each pick up the other's id.
                cmd = new Command("SELECT MAX(id) FROM price_plan WHERE name=@name");
                cmd.AddParameter("@name", 100, name);
                object obj = DayPerson.DataBase.Basic.ExecuteScalar(cmd);
                if (obj == null || obj is DBNull)
                    throw new Exception("Error writing price plan");
                id = Convert.ToInt32(obj);
            }
            // Every save or deactivation also calls ServiceType.UpdateDBDate, and it always runs
            // after the write has completed.
            ServiceType.UpdateDBDate();
        }


        public static void Delete(int id)
        {
            if (id == 0)
                return;
            // Delete only sets active=0 and leaves the row in place, so it can still be read by id
            // and is still returned by GetPlans when active is false.
            Command com = new Command("UPDATE price_plan SET active=0 WHERE id=@id");
            com.AddParameter("@id", SqlDbType.Int, id);
            // If the first attempt reports failure, the same update runs again through
            // ExecuteNonQuery, and any exception from that second call reaches the caller.
            if (!DayPerson.DataBase.Basic.ExecuteNonQueryTry(com))
            {
                com = new Command("UPDATE price_plan SET active=0 WHERE id=@id");
                com.AddParameter("@id", SqlDbType.Int, id);
                DayPerson.DataBase.Basic.ExecuteNonQuery(com);
            }
            tabPlans = null;
            ServiceType.UpdateDBDate();
        }
        #endregion
        #region Additional Functions



        /// <summary>
        /// Calculates the amount to be paid on a price plan
        /// </summary>
        /// <param name="from">The starting moment of the booking</param>
        /// <param name="to"> The end of the booking</param>
        /// <returns>The cost of the booking under this price plan</returns>
        public decimal Calculate(DateTime from, DateTime to)
        {
            // Returning 0 makes a span that cannot be booked look the same as a free one, so
            // callers cannot tell them apart by the result.
            if (!CanBook(from, to))
                return 0;
            int fromM = (int)from.TimeOfDay.TotalMinutes;
            // toM minus fromM is just the whole minutes between from and to. Example: 09:30 to
            // 11:00 gives 90, so the cost is 90 times price.
            int toM = (int)(to - from).TotalMinutes + fromM;
            // A nonzero duration charges a fixed duration times price, whatever the booked length,
            // once CanBook has passed.
            if (duration != 0)
                return duration * price;
            else
                return (toM - fromM) * price;  
        }

        /// <summary>
        /// Verifies if a booking can be made under this price plan
        /// </summary>
        /// <param name="from">The starting moment of the booking</param>
        /// <param name="to"> The end of the booking</param>
        /// <returns>true if a reservation can be made, else false</returns>
        public bool CanBook(DateTime from, DateTime to)
        {
            int startTime = (int)from.TimeOfDay.TotalMinutes;
            int endTime = (int)(to - from).TotalMinutes + startTime;
            // assign end_time to maximum if not set...
            if (end_time == 0)
                end_time = 1440;
            // Times are minutes from midnight of the start day, so a booking that runs past
            // midnight gives endTime above 1440 and fails whenever end_time is at most 1440.
            // Example: 23:00 for two hours gives startTime 1380 and endTime 1500. A zero
            // granularity places no restriction on the start time.
            return (startTime >= start_time)
                && (endTime <= end_time)
                &&(granularity == 0 || startTime % granularity == 0);
        }

        /// <summary>
        /// Override Equals to compare values not objects
        /// </summary>
        /// <param name="obj">object to verify equality with</param>
        /// <returns>True if objects are equal, false if not</returns>
        public override bool Equals(object obj)
        {
            PricePlan pr = obj as PricePlan;
            if (pr == null)
            {
                // For a null or a non-PricePlan argument, the result falls back to base Equals.
                return base.Equals(obj);

            }

            return pr.id == id
                && pr.name.Equals(name)
                && pr.start_time == start_time
                && pr.end_time == end_time
                && pr.granularity == granularity
                && pr.duration == duration
                && pr.price == price
                && pr.type_id == type_id;
        }

        /// <summary>
        /// Returns the base object's hashcode
        /// </summary>
        public override int GetHashCode()
        {
            // Equals compares values but the hash stays tied to object identity, so two equal
            // plans can end up in different hash buckets.
            return base.GetHashCode();
        }

        /// <summary>
        /// Overrides ToString to print description
        /// </summary>
        public override string ToString()
        {
			return this.name + ": " + this.price.ToString("N2");
        }
		public string description
		{
			get { return this.name + ": " + this.price.ToString("N2"); }
		}
        #endregion

        #region Static methods

        public static DataTable GetTabPlans(bool wymus)
        {
            // The table is cached in a static field shared by all callers and is reloaded only
            // when wymus is true or nothing has been loaded yet.
            if (wymus || tabPlans==null)
            {
                Command com = new Command("SELECT * FROM price_plan");
                tabPlans = DayPerson.DataBase.Basic.ExecuteDataTable(com);
            }
            return tabPlans;
        }

        public static BindingList<PricePlan> GetPlans(int type, bool active)
        {
            BindingList<PricePlan> ret = new BindingList<PricePlan>();
            // When active is true only active plans are returned; otherwise deactivated plans are included too.
            foreach (DataRow dr in GetTabPlans(false).Select(active ? string.Format("type_id={0} AND active=1", type) : string.Format("type_id={0} ", type)))
            {
                PricePlan p = new PricePlan(dr);
                ret.Add(p);
            }  
            return ret;
        }

        public static BindingList<PricePlan> GetDeletedPlans(int type, bool active)
        {
            BindingList<PricePlan> ret = new BindingList<PricePlan>();
            // Only inactive rows are selected, whatever value active has.
            foreach (DataRow dr in GetTabPlans(false).Select(string.Format("type_id={0} AND active={1}", type, 0)))
            {
                PricePlan p = new PricePlan(dr);
                ret.Add(p);
            }
            return ret;
        }

        #endregion

        public static BindingList<PricePlan> Query(int? type = null, bool? active = true)
        {
            var plist = new BindingList<PricePlan>();
            try
            {
                string sql = "";
                // Casting a null active throws inside the try, and the result is then an empty
                // list.
                if ((bool)active)
                    sql = "SELECT * FROM price_plan WHERE active=1 ";
                else
                    sql = "SELECT * FROM price_plan WHERE (active=1 OR active=0) ";
                if (type != null)
                    sql += "AND type_id=@type_id";

                var cmd = new Command(sql);
                if (type != null)
                    cmd.AddParameter("@type_id", SqlDbType.Int, (int)type);

                foreach (DataRow row in DayPerson.DataBase.Basic.ExecuteDataTable(cmd).Rows)
                {
                    PricePlan e = new PricePlan(row);
                    plist.Add(e);
                }
            }
            catch { }
            return plist;
        }

        /// <summary>
        /// returnează planurile de preț corespunzătoare produselor; răspunzându-se la query
        /// 'care e planul de preț pentru fiecare tip de produs; dacă e mai mult de un plan de preț, ret cel mai vechi'.
        /// in aceste cercumstanțe, #(decid ret) be equal to #(ServiceType wFood)
        /// </summary>
        public static List<PricePlan> QueryFoodPlans()
        {
            // The types query runs outside the try, so its errors reach the caller.
            BindingList<ServiceType> types = ServiceType.Query(" AND category=0", false);

            var pplans = new List<PricePlan>();
            try
            {
                // why don't we use SQL 'MIN' with INNER JOIN rather than that nested pattern-matching-impossible-to-even-write query?
                // because MySQL doesn't support the query we want to make easy via MIN; and not every MySQL installation has SQL's 'WITH'.
                // left join + IS NULL does the job instead.
                var cmd = new Command(@"
				SELECT p.* FROM
				price_plan as p 
					INNER JOIN service_type as t 
						ON p.type_id = t.id AND t.category = @food
					LEFT OUTER JOIN price_plan as p2
						ON p.type_id = p2.type_id AND p.id > p2.id
				WHERE p2.type_id IS NULL
				");
                cmd.AddParameter("@food", SqlDbType.TinyInt, (byte)ServiceType.Category.Food);
                foreach (DataRow row in DayPerson.DataBase.Basic.ExecuteDataTable(cmd).Rows)
                {
                    PricePlan e = new PricePlan(row);
                    pplans.Add(e);
                }
               
                // Each plan gets the already loaded ServiceType attached, so its Type getter does
                // not query again.
                foreach (var ie in from t in types
                                   join p in pplans on t.id equals p.type_id
                                   select new { type = t, plan = p })
                    {
                        ie.plan.Type = ie.type;
                    }
            }
            catch {}
            return pplans;
        }

        public bool Overlaps(PricePlan p2)
        {
            // A strict comparison means plans that only touch at a boundary, one ending at 600 and
            // the next starting at 600, do not overlap.
            return (this.start_time < p2.end_time) && (this.end_time > p2.start_time);
        }
    }
}
