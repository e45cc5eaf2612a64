/*
 * Turns per-reservation meal summaries into day-by-day food service records, and loads, saves and
 * lays out those records. An instance holds the food services of one reservation or group,
 * together with the DataTable and adapter they were loaded through, and Write pushes them back. On
 * the static side, UpdateMealsTables caches two tables for a date window. GetMealsFromTabS later
 * expands the cached summary table through MealsFromTabSum, which looks up meal types through the
 * FindMealBySymbol caches. UpdateMealsTables must run before MealsFromTabS, TabMeals or
 * GetMealsFromTabS return data, because all three read the static tables it fills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CKWSQL;
using System.Linq;
using TorsaLin;
using System.Reflection;
using System.ComponentModel;
using FastReport;

namespace IxvaTo.mod_services
{
    public class Meals
    {
        /// <summary>
        /// Food services of this reservation or group, in the order they were loaded or generated;
        /// Amount, Write and GetMealsList all work on this list.
        /// </summary>
        public List<Service> services;
        public int reservationID;
        /// <summary>
        /// Table that Service.Query filled; Write copies each service into it before it is saved
        /// through da.
        /// </summary>
        public DataTable tabServices;
        /// <summary>
        /// Adapter that came out of Service.Query; Write casts it to SqlDataAdapter when the MS SQL
        /// backend is active.
        /// </summary>
        public object da;
        
        /// <summary>
        /// Shared by all instances: the last window passed to UpdateMealsTables, kept beside the
        /// two cached tables it describes.
        /// </summary>
        public static DateTime dtFrom, dtTo;

        private readonly List<Service> delete = new List<Service>();

        /// <summary>
        /// Loads the active reservation's food services. Reservation 0 is used as a scratch
        /// container by the static builders, so any food services stored under reservation 0 are
        /// dropped from the list and deleted from the database, and the instance starts empty.
        /// </summary>
        public Meals(int reservationID) {
            this.reservationID = reservationID;
            services = Service.Query(out da, out tabServices,
                                    reservationID: reservationID, category: ServiceType.Category.Food);

            // korekta do rezerwacji nr 0
            if (reservationID == 0 && services.Count > 0)
            {
                services = new List<Service>();
                DayPerson.DataBase.Basic.ExecuteNonQueryTry("DELETE FROM service WHERE reservation_id=0");
            }
        }

        /// <summary>
        /// The reservationID argument is passed to the query as a group id with no reservation
        /// filter, so the list holds the food services of the whole group; the reservationID field
        /// still receives the same number.
        /// </summary>
        public Meals(int reservationID, bool isGroup) {
            this.reservationID = reservationID;
            services = Service.Query(out da, out tabServices,
                                    reservationID: null, category: ServiceType.Category.Food, group_id: reservationID);
        }


        /// <summary>
        /// Wraps an existing list without querying; tabServices and da stay unset.
        /// </summary>
        public Meals(int reservationID, List<Service> services) {
            this.services = services;
            this.reservationID = reservationID;


        }




        /// <summary>
        /// Sums amount_total over the current list; an empty list gives 0.
        /// </summary>
        public decimal Amount { get { return services.Sum(s => s.amount_total); } }





        /// <summary>
        /// Each service writes itself into tabServices first, then the whole table is saved in one
        /// UpdateDataTable call, so the order of services does not matter for the save.
        /// </summary>
        public void Write() {
            foreach (Service service in services)
            {
                service.Write(tabServices);
            }
            // On the MS SQL backend the adapter's select text becomes an unfiltered select over
            // the service table before the update runs.
            if (DayPerson.DataBase.Basic is CMsSQL)
            {
                ((System.Data.SqlClient.SqlDataAdapter)da).SelectCommand.CommandText = "SELECT * FROM service";
            }
            DayPerson.DataBase.Basic.UpdateDataTable(tabServices, da);
        }

        /// <summary>
        /// Only copies services into tabServices and does not call UpdateDataTable, so nothing
        /// reaches the database until something else saves the table.
        /// </summary>
        public void Write(bool isGroup) {
            foreach (var service in services)
            {
                service.Write(tabServices);
            }
        }

        /// <summary>
        /// Returns true when any half-portion meal is recorded: summary rows with a half count in
        /// any of the three meal columns, plus day rows with Caly=0. The two counts are added, so
        /// either source alone is enough.
        /// </summary>
        public static bool CheckHalfMeals()
        {
            string sql = "SELECT count(*) FROM PosilkiSuma WHERE PolowaS is not null OR PolowaO is not null OR PolowaK is not null";
            object reader;
            try { reader = DayPerson.DataBase.Basic.ExecuteScalar(sql); }
            catch (Exception ex) { throw ex; }
            int posilki = 0;
            // A null or empty scalar counts as zero, so a missing result cannot make the method
            // return true.
            if (reader != null && reader.ToString() != "")
                posilki = int.Parse(reader.ToString());
            sql = "SELECT count(*) FROM PosilkiDni WHERE Caly=0";
            int posilkipołowa = 0;
            try
            {
                reader = DayPerson.DataBase.Basic.ExecuteScalar(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            if (reader != null && reader.ToString() != "")
                posilkipołowa = int.Parse(reader.ToString());
            posilki += posilkipołowa;
            if (posilki > 0)
                return true;
            else return false;
        }

        
        /// <summary>
        /// Caches for the two FindMealBySymbol overloads: types holds one hotel's food types,
        /// typesU holds the food types of every hotel.
        /// </summary>
        static List<ServiceType> types = new List<ServiceType>();
        static List<ServiceType> typesU = new List<ServiceType>();
        /// <summary>
        /// Reloads the cache when it is empty or when a non-zero hotel_id is given; with hotel_id 0
        /// the cached list is reused as it is. The first load with 0 uses the current hotel.
        /// Returns a ServiceType with id 0 when nothing matches, and callers test id == 0. Calls
        /// such as FindMealBySymbol("Breakfast", false, 0) resolve to this overload, because 0
        /// cannot convert to bool.
        /// </summary>
        public static ServiceType FindMealBySymbol(string mealSymbol, bool is_half, int? hotel_id = 0) {
            if (types.Count == 0 || hotel_id!=0) {
                if (hotel_id == 0) {
                    hotel_id = CDaneObiektu.HotelID;
                }
                types = ServiceType.GetMealsTypes(" AND category=0 AND hotel_id="+hotel_id, true).ToList();
            }

            List<ServiceType> st = types.Where(s => s.symbol == mealSymbol && s.is_half == is_half).ToList();
            if (st.Count > 0)
                return st.First();
            return new ServiceType(0);
        }

        /// <summary>
        /// Reloads all hotels' food types when refresh is set or the cache is empty, then filters
        /// by symbol, half flag and hotel. Only a null hotel_id falls back to the current hotel;
        /// the default 0 is compared literally against hotel_id.
        /// </summary>
        public static ServiceType FindMealBySymbol(string mealSymbol, bool is_half, bool refresh, int? hotel_id = 0) {
            if (refresh || typesU.Count() == 0) {
                typesU = ServiceType.Query(" AND category=0", true).ToList();
            }
            if (!hotel_id.HasValue) {
                hotel_id = CDaneObiektu.HotelID;
            }
            List<ServiceType> st = typesU.
                    Where(s => s.symbol == mealSymbol && s.is_half == is_half && s.hotel_id == hotel_id).ToList();
            
            if (st.Count > 0) {
                return st.First();
            }
            return new ServiceType(0);
            
        }

        /// <summary>
        /// updates tabMealsFromTabS and tabMeals relating becauseof given dates
        /// </summary>
        /// <param name="dtFrom">begin date</param>
        /// <param name="dtTo">end date</param>
        public static void UpdateMealsTables(DateTime dtFrom, DateTime dtTo) {
            // Summary rows whose reservation touches the window at either end, inclusive. For
            // example, a reservation from day 1 to day 3 is kept for a window from day 3 to day 5,
            // because DataOd 1 <= 5 and DataDo 3 >= 3.
            Command cmd = new Command(@"SELECT PosilkiSuma.*, GrupyRezerwacje.GrupaID, Rezerwacje.DataOd, Rezerwacje.DataDo FROM PosilkiSuma join Rezerwacje on PosilkiSuma.RezerwacjaID=Rezerwacje.RezerwacjaID
left join GrupyRezerwacje on Rezerwacje.RezerwacjaID= GrupyRezerwacje.RezerwacjaID
WHERE DataOd <= @dataE AND DataDo >= @dataS");
            // The dates go in as short date strings, so any time of day in the window is dropped
            // for this query.
            cmd.AddParameter("@dataS", SqlDbType.DateTime, dtFrom.ToShortDateString());
            cmd.AddParameter("@dataE", SqlDbType.DateTime, dtTo.ToShortDateString());
            tabMealsFromTabS = DayPerson.DataBase.Basic.ExecuteDataTable2(cmd);
            // Unlike the summary query, this one overlaps strictly and keeps the full DateTime,
            // and it only returns active services. A service from day 1 to day 3 is left out for a
            // window starting on day 3, because 3 < 3 is false.
            cmd = new Command(@"
				SELECT service.*, service_type.quantity AS q, service_stock.id AS s_id
				FROM service
					INNER JOIN service_type ON service_type.id = service.type_id
					INNER JOIN service_stock ON service_stock.id = service_type.stock_id
				WHERE @date_from < service.date_to AND @date_to > service.date_from AND 
					service.active = 1
				"
               );
            cmd.AddParameter("@date_from", SqlDbType.DateTime, dtFrom);
            cmd.AddParameter("@date_to", SqlDbType.DateTime, dtTo);
            
            
            tabMeals = DayPerson.DataBase.Basic.ExecuteDataTable2(cmd);

            // The parameters hide the static fields of the same names, so the class name is needed
            // to store the window.
            Meals.dtFrom = dtFrom;
            Meals.dtTo = dtTo;

        }

        /// <summary>
        /// Returns the table from the last UpdateMealsTables call, or null if it has not run yet.
        /// </summary>
        public static DataTable MealsFromTabS() {
            return tabMealsFromTabS;
        }
        /// <summary>
        /// Static, so every caller shares the last loaded window.
        /// </summary>
        private static DataTable tabMealsFromTabS, tabMeals;

        public static DataTable TabMeals() {
            return tabMeals;
        }

        /// <summary>
        /// Builds meals from the meal sum table and keeps those within the given dates
        /// </summary>
        public static Meals GetMealsFromTabS(DateTime dtFrom, DateTime dtTo) {
            DataTable TabPosSum = MealsFromTabS();

            Meals m = new Meals(0);
            MealsFromTabSum(m, TabPosSum, new DataTable(), 1, null, null);
            List<Service> l = m.services.Where(s => s.date_from < dtTo && s.date_to > dtFrom).ToList();

            m.services = l;
            return m;
            
        }

        /// <summary>
        /// Adds meals to <c>meals</c> object
        /// </summary>
        /// <param name="meals">meals object</param>
        /// <param name="TabPosSum">meals table from database</param>
        /// <param name="TabRezerwacje">reservation table</param>
        /// <param name="CzyGrupowa">is group</param>
        /// <param name="DataS">start date</param>
        /// <param name="DataE">end date</param>
        /// <param name="SkipID">skip this reservation</param>
        public static void MealsFromTabSum(Meals Meals, DataTable TabPosSum, DataTable TabRezerwacje, byte CzyGrupowa, DateTime? DataS, DateTime? DataE, int? SkipID = null) {

            // Does nothing unless the target list is still empty, so a second call on the same
            // Meals object adds no duplicates. Each summary row gives whole and half counts plus
            // total prices for three meals; S maps to Breakfast, O to Dinner and K to Supper.
            // These totals are spread over the stay day by day.
            try
            {
                if (Meals.services.Count == 0 && TabPosSum != null && TabPosSum.Rows.Count > 0)
                {
                    foreach (DataRow row in TabPosSum.Rows)
                    {
                        // Rows of the skipped reservation are passed over; with no SkipID every
                        // row is used.
                        if (SkipID == null || row["RezerwacjaID"].ToInt() != SkipID)
                        {
                            int iCS = int.Parse(row["CalyS"].ToString());
                            // Half counts may be DBNull and then count as zero; the whole counts
                            // are parsed directly and must be present.
                            int iPS = row["PolowaS"] == DBNull.Value ? 0 : int.Parse(row["PolowaS"].ToString());
                            int iCO = int.Parse(row["CalyO"].ToString());
                            int iPO = row["PolowaO"] == DBNull.Value ? 0 : int.Parse(row["PolowaO"].ToString());
                            int iCK = int.Parse(row["CalyK"].ToString());
                            int iPK = row["PolowaK"] == DBNull.Value ? 0 : int.Parse(row["PolowaK"].ToString());
                            int d = 0;
                            DateTime dzien = new DateTime();
                            // In group mode the stay comes from the matching reservation row, or
                            // from the summary row itself when the reservation table is empty.
                            if (CzyGrupowa == 1 && TabRezerwacje != null)
                            {
                                if (TabRezerwacje.Rows.Count > 0)
                                {
                                    DataRow[] rowTemp = TabRezerwacje.Select("RezerwacjaID=" + row["RezerwacjaID"]);
                                    // A summary row with no matching reservation generates
                                    // nothing.
                                    if (rowTemp.Length == 0) continue;
                                    DataRow rowTemp1 = rowTemp[0];
                                    dzien = (DateTime)rowTemp1["DataOd"];
                                    // The count includes both end days. DataOd on the 10th and
                                    // DataDo on the 13th give 3 + 1 = 4, and 5 when TabPosSum has
                                    // a GrupaID column.
                                    d = ((DateTime)rowTemp1["DataDo"] - dzien).Days+1;
                                    if (TabPosSum.Columns.IndexOf("GrupaID")>-1 && rowTemp1["GrupaID"] != null)
                                        d ++;

                                }
                                else
                                {
                                    dzien = (DateTime)row["DataOd"];
                                    d = ((DateTime)row["DataDo"] - dzien).Days+1;
                                    if (TabPosSum.Columns.IndexOf("GrupaID") > -1 && row["GrupaID"] != null)
                                        d++;
                                }
                            }
                            else
                            {
                                // Outside group mode DataS and DataE must both have values;
                                // casting a null DateTime? throws InvalidOperationException. The
                                // count is the span plus two: from the 1st to the 3rd gives 4.
                                dzien = (DateTime)DataS;
                                d = ((DateTime)DataE - dzien).Days + 2;
                            }

                            //występują posiłki
                            int days = d;
                            // Walks each day of the stay and hands out part of every meal count
                            // still above zero. For example, Breakfast might not be served on
                            // check-in but be served on check-out, with days = 4, CalyS = 7 and
                            // CenaS = 140. Then d = 3, price = 20 and quantity = 2. Day 0 is
                            // skipped, days 1 and 2 take 2 each, and day 3 (3 + 1 > 3) takes the
                            // remaining 3 for 60.
                            for (int i = 0; i < days; i++)
                            {
                                //posiłki w danym dniu
                                if (iCS > 0)
                                {
                                    ServiceType stBL = FindMealBySymbol("Breakfast", false, 0);
                                    // continue moves to the next day, so when a meal type is
                                    // missing, the meal kinds after it on the same day are skipped
                                    // as well.
                                    if (stBL.id == 0) continue; //brak posiłku B

                                    // On the arrival day a meal is generated only if its type is
                                    // served on check-in.
                                    if (stBL.on_check_in || i != 0)
                                    {
                                        // d is reused as the number of days this meal is served:
                                        // the stay minus arrival and departure when the type
                                        // excludes them, and never below 1, so the division below
                                        // cannot be by zero.
                                        d = days;
                                        if (!stBL.on_check_in) d--;
                                        if (!stBL.on_check_out) d--;
                                        if (d < 1) d = 1;

                                        DateTime service_date = dzien.AddDays(i);
                                        // The unit price divides by the original count, which is
                                        // positive here because the remaining count started from
                                        // it and is still above zero.
                                        decimal price = (decimal)row["CenaS"] / int.Parse(row["CalyS"].ToString());

                                        // Integer division spreads the count evenly and drops the
                                        // remainder; at least one is served per day, so counts
                                        // smaller than d run out early.
                                        int quantity = int.Parse(row["CalyS"].ToString()) / d;
                                        if (quantity == 0)
                                            quantity = 1;
                                        decimal amount = price * quantity;

                                        //ostatni dzień - razy liczba gości
                                        if (i + 1 > d)
                                        {
                                            amount = price * iCS;
                                            quantity = iCS;
                                        }
                                        Service service = new Service(stBL, service_date, quantity, amount, (int)row["RezerwacjaID"]);
                                        Meals.services.Add(service);
                                        // Decreasing the remaining count stops this meal from
                                        // being generated once it reaches zero.
                                        iCS -= quantity;
                                    }
                                }
                                // Half breakfast also requires i > 0, so it is never generated on
                                // the first day, whatever on_check_in says.
                                if (iPS > 0 && i > 0)
                                {
                                    ServiceType stBLh = FindMealBySymbol("Breakfast", true, 0);
                                    if (stBLh.id == 0) continue; //brak posiłku B

                                    if (stBLh.on_check_in || i != 0)
                                    {
                                        d = days;
                                        if (!stBLh.on_check_in) d--;
                                        if (!stBLh.on_check_out) d--;
                                        if (d < 1) d = 1;

                                        DateTime service_date = dzien.AddDays(i);
                                        // A half count above zero means PolowaS was not DBNull, so
                                        // it can be parsed again here.
                                        decimal price = (decimal)row["CenaS2"] / int.Parse(row["PolowaS"].ToString());

                                        int quantity = int.Parse(row["PolowaS"].ToString()) / d;
                                        if (quantity == 0)
                                            quantity = 1;
                                        decimal amount = price * quantity;

                                        //ostatni dzień - razy liczba gości
                                        if (i + 1 > d)
                                        {
                                            amount = price * iPS;
                                            quantity = iPS;
                                        }
                                        Service service = new Service(stBLh, service_date, quantity, amount, (int)row["RezerwacjaID"]);
                                        Meals.services.Add(service);
                                        iPS -= quantity;
                                    }
                                }
                                // Whole dinner follows the same spreading as breakfast, using
                                // CalyO and CenaO.
                                if (iCO > 0)
                                {
                                    ServiceType stDN = FindMealBySymbol("Dinner" , false, 0);
                                    if (stDN.id == 0) continue;

                                    if (stDN.on_check_in || i != 0)
                                    {
                                        d = days;
                                        if (!stDN.on_check_in) d--;
                                        if (!stDN.on_check_out) d--;
                                        if (d < 1) d = 1;


                                        DateTime service_date = dzien.AddDays(i);
                                        decimal price = (decimal)row["CenaO"] / int.Parse(row["CalyO"].ToString());

                                        int quantity = int.Parse(row["CalyO"].ToString()) / d;
                                        if (quantity == 0)
                                            quantity = 1;
                                        decimal amount = price * quantity;

                                        //ostatni dzień - razy liczba gości
                                        if (i + 1 > d)
                                        {
                                            amount = price * iCO;
                                            quantity = iCO;
                                        }
                                        Service service = new Service(stDN, service_date, quantity, amount, (int)row["RezerwacjaID"]);
                                        Meals.services.Add(service);
                                        iCO -= quantity;
                                    }
                                }
                                // Half dinner has no first-day guard beyond on_check_in, unlike
                                // half breakfast.
                                if (iPO > 0)
                                {
                                    ServiceType stDNh = FindMealBySymbol("Dinner", true, 0);
                                    
                                    if (stDNh.id == 0) continue;

                                    if (stDNh.on_check_in || i != 0)
                                    {
                                        d = days;
                                        if (!stDNh.on_check_in) d--;
                                        if (!stDNh.on_check_out) d--;
                                        if (d < 1) d = 1;


                                        DateTime service_date = dzien.AddDays(i);
                                        decimal price = (decimal)row["CenaO2"] / int.Parse(row["PolowaO"].ToString());

                                        int quantity = int.Parse(row["PolowaO"].ToString()) / d;
                                        if (quantity == 0)
                                            quantity = 1;
                                        decimal amount = price * quantity;

                                        //ostatni dzień - razy liczba gości
                                        if (i + 1 > d)
                                        {
                                            amount = price * iPO;
                                            quantity = iPO;
                                        }
                                        Service service = new Service(stDNh, service_date, quantity, amount, (int)row["RezerwacjaID"]);
                                        Meals.services.Add(service);
                                        iPO -= quantity;
                                    }
                                }
                                if (iCK > 0)
                                {
                                    ServiceType stSU = FindMealBySymbol("Supper", false, 0);
                                    if (stSU.id == 0) continue; //brak posiłku S

                                    if (stSU.on_check_in || i != 0)
                                    {
                                        d = days;
                                        if (!stSU.on_check_in) d--;
                                        if (!stSU.on_check_out) d--;
                                        if (d < 1) d = 1;


                                        DateTime service_date = dzien.AddDays(i);
                                        decimal price = (decimal)row["CenaK"] / int.Parse(row["CalyK"].ToString());

                                        // Held as decimal but still the integer quotient, so the
                                        // casts to int below keep the same values as in the other
                                        // meal branches.
                                        decimal quantity = int.Parse(row["CalyK"].ToString()) / d;
                                        if (quantity == 0)
                                            quantity = 1;
                                        decimal amount = price * quantity;

                                        //ostatni dzień - razy liczba gości
                                        if (i + 1 > d)
                                        {
                                            amount = price * iCK;
                                            quantity = iCK;
                                        }
                                        Service service = new Service(stSU, service_date, (int)quantity, amount, (int)row["RezerwacjaID"]);
                                        Meals.services.Add(service);
                                        iCK -= (int)quantity;
                                    }
                                }
                                // Half supper follows the same spreading, using PolowaK and
                                // CenaK2.
                                if (iPK > 0)
                                {
                                    ServiceType stSUh = FindMealBySymbol("Supper", true, 0);
                                    if (stSUh.id == 0) continue; //brak posiłku S

                                    if (stSUh.on_check_in || i != 0)
                                    {
                                        d = days;
                                        if (!stSUh.on_check_in) d--;
                                        if (!stSUh.on_check_out) d--;
                                        if (d < 1) d = 1;



                                        DateTime service_date = dzien.AddDays(i);
                                        decimal price = (decimal)row["CenaK2"] / int.Parse(row["PolowaK"].ToString());

                                        int quantity = int.Parse(row["PolowaK"].ToString()) / d;
                                        if (quantity == 0)
                                            quantity = 1;
                                        decimal amount = price * quantity;

                                        //ostatni dzień - razy liczba gości
                                        if (i + 1 > d)
                                        {
                                            amount = price * iPK;
                                            quantity = iPK;
                                        }
                                        Service service = new Service(stSUh, service_date, quantity, amount, (int)row["RezerwacjaID"]);
                                        Meals.services.Add(service);
                                        iPK -= quantity;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the original stack trace.
                throw;
            }
        }
		

        /// <summary>
        /// Localized strings come from the Meals resources in this assembly; GetString returns null
        /// for a missing key, so T can give a null header.
        /// </summary>
        private static System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("IxvaTo.mod_services.Meals", typeof(Meals).Assembly);
        public static string T(string nazwa) { return LocRM.GetString(nazwa); }

        /// <summary>
        /// n must be at least dateColumns.Count, because ColumnCount is 4 + n and Name, RoomCode,
        /// Price, one column per date and Amount are assigned in turn. Any extra columns stay
        /// unnamed. The three columns inserted at index 1 each push the earlier ones to the right,
        /// so the order ends as Name, Plan, Check, IsHalf, RoomCode, Price, dates, Amount.
        /// </summary>
        public static void AdjustDGV(ref DataGridView dgv, List<string> dateColumns, int n, bool showRoomCode) {
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            dgv.ColumnCount = 4+n;

            DataGridViewColumnCollection c = dgv.Columns;
            int a = 0;
            c[a].Name = c[a].DataPropertyName = "Name";
            c[a].Visible = false;
            c[a].Width = 130; a++;

            c[a].Name = c[a].DataPropertyName = "RoomCode";
            c[a].Visible = showRoomCode;
            c[a].Width = 130; a++;

            c[a].Name = c[a].DataPropertyName = "Price";
            c[a].DefaultCellStyle.Format = "N2";
            c[a].Width = 65; c[a++].HeaderText = T("Price");
            foreach (string col in dateColumns) {
                c[a].Name = c[a].DataPropertyName = col;
                c[a].Width = 67; c[a++].HeaderText = col;
            }
            c[a].Name = c[a].DataPropertyName = "Amount";
            c[a].DefaultCellStyle.Format = "N2";
            c[a].Width = 65; c[a++].HeaderText = T("Amount");

            //half column
            DataGridViewCheckBoxColumn chb = new DataGridViewCheckBoxColumn(true);
            chb.Visible = false;
            chb.ReadOnly = false;
            chb.HeaderText = "";
            chb.Name = chb.DataPropertyName = "IsHalf";
            chb.Width = 25;
            dgv.Columns.Insert(1, chb);
            //check column
            DataGridViewCheckBoxColumn chb1 = new DataGridViewCheckBoxColumn(true);
            chb1.ReadOnly = true;
            chb1.HeaderText = "";
            chb1.Name = "Check";
            chb1.Width = 25;
            dgv.Columns.Insert(1, chb1);
            //plan column
            DataGridViewComboBoxColumn cb = new DataGridViewComboBoxColumn();
            cb.Name = "Plan";
            cb.DataPropertyName = "Plan";
            cb.Visible = false;
            dgv.Columns.Insert(1, cb);

            // Sorting is turned off for every column, the inserted ones included, so the row order
            // stays as the data source gives it.
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Same layout idea for the time grid: a hidden Name column, a Time column, then one column
        /// per date, all formatted as HH:mm. n must cover dateColumns.Count.
        /// </summary>
        public static void AdjustDGV2(ref DataGridView dgvT, List<string> dateColumns, int n) {
            dgvT.Columns.Clear();
            dgvT.AutoGenerateColumns = false;
            dgvT.ColumnCount = 2 + n;

            DataGridViewColumnCollection c = dgvT.Columns;
            int a = 0;
            c[a].Name = c[a].DataPropertyName = "Name";
            c[a].Width = 120;
            c[a].Visible = false;
            c[a++].HeaderText = "";

            c[a].Name = c[a].DataPropertyName = "Time";
            c[a].DefaultCellStyle.Format = "HH:mm";
            c[a].Width = 65; c[a++].HeaderText = T("Time");
            foreach (string col in dateColumns) {

                c[a].Name = c[a].DataPropertyName = col;
                c[a].Width = 65;
                c[a].DefaultCellStyle.Format = "HH:mm";
                c[a++].HeaderText = col;
            }

            foreach (DataGridViewColumn z in dgvT.Columns)
            {
                z.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Turns the meal summaries of every other member of group GroupID into service records,
        /// saves them, then deletes those summaries. The deletes only run after Write returns, so a
        /// failed save leaves the summaries in place.
        /// </summary>
        private static void GroupTabSumToMeals(int GroupID, int RezID) {
            Command cmdPosSuma = new Command(@"
SELECT     PosilkiSuma.*,Rezerwacje.DataOd, Rezerwacje.DataDo, GrupyRezerwacje.GrupaID
FROM         GrupyRezerwacje INNER JOIN
                      Rezerwacje ON GrupyRezerwacje.RezerwacjaID = Rezerwacje.RezerwacjaID INNER JOIN
                      PosilkiSuma ON Rezerwacje.RezerwacjaID = PosilkiSuma.RezerwacjaID
WHERE     (GrupyRezerwacje.GrupaID = @GrupaID) AND Rezerwacje.RezerwacjaID<>@RezID");
            cmdPosSuma.AddParameter("@GrupaID", SqlDbType.Int, GroupID);
            cmdPosSuma.AddParameter("@RezID", SqlDbType.Int, RezID);
            DataTable TabPosSum = new DataTable("Posilki");
            // The query result replaces the named table, and it carries a GrupaID column, which
            // MealsFromTabSum uses for the extra day.
            TabPosSum = DayPerson.DataBase.Basic.ExecuteDataTable2(cmdPosSuma);

            Command cmdRez = new Command(@"
SELECT     Rezerwacje.RezerwacjaID
FROM         GrupyRezerwacje INNER JOIN
                      Rezerwacje ON GrupyRezerwacje.RezerwacjaID = Rezerwacje.RezerwacjaID
WHERE     (GrupyRezerwacje.GrupaID = @GrupaID) AND Rezerwacje.RezerwacjaID<>@RezID");
            cmdRez.AddParameter("@GrupaID", SqlDbType.Int, GroupID);
            cmdRez.AddParameter("@RezID", SqlDbType.Int, RezID);

            Meals m = new Meals(0);
            // With an empty reservation table, the dates come from each row's own DataOd and
            // DataDo, as selected above.
            MealsFromTabSum(m, TabPosSum, new DataTable(), 1, null, null, RezID);
            // Saves through the table and adapter that the Meals(0) constructor loaded.
            m.Write();

            //Usuń posiłki z tabeli posilki
            if (TabPosSum.Rows.Count > 0)
            {
                foreach (DataRow a in TabPosSum.Rows)
                {
                    // Deletes by each converted row's reservation id, so a reservation with
                    // several summary rows is deleted more than once, and the later deletes affect
                    // nothing.
                    DayPerson.DataBase.Basic.ExecuteNonQuery(String.Format("DELETE FROM PosilkiSuma WHERE RezerwacjaID = {0}", a["RezerwacjaID"].ToInt()));
                }
            }
        }




        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller show up in Amount and
        /// Write.
        /// </summary>
        public List<Service> GetMealsList() { return services; }
    }
}
