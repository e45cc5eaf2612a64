/*
 * Loads hotel data for one hotel and an inclusive date range from a SQL database and reshapes it
 * into in-memory tables of rooms, reservations, products, payments, meals, history and chart rows.
 * It also provides occupancy and average-price figures for a report. A caller sets Context,
 * hotel_id, DateF and DateT, then calls PrepareData. PrepareData runs the raw queries and builds
 * the history and meal tables, then calls PrepareReservationsData, which builds the output tables
 * and the occupied-room and occupied-bed counters. The statistics properties are recomputed on
 * every read from those tables and counters, so they only mean something after PrepareData. All
 * state is static and shared by every caller.
 */
#define FR33
//FR MIDI$SummaryOfSelectedTerm$ Zestawienie wybranego okresu$1$
#region Using
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Resources;

using FastReport;
using FastReport.Data;
using FastReport.Dialog;
using FastReport.Barcode;
using FastReport.Table;
using CKWSQL;

#endregion

namespace SummaryOfSelectedTerm
{
  public static class DataLayer
  {
    #region Private globals
    /// <summary>
    /// Selects the hotel in every query that filters on it. It is concatenated into some SQL
    /// strings and passed as a parameter in others.
    /// </summary>
    public static int hotel_id = 1;

    /// <summary>
    /// Database access used by every query. It must be set before PrepareData, which does not check
    /// it for null.
    /// </summary>
    private static CAbstractDataBase context;
    /// <summary>
    /// These start as empty tables with no columns. Reading them before PrepareData returns those
    /// placeholders, and PrepareData replaces them with new instances.
    /// </summary>
    private static DataTable reservations = new DataTable("Reservations");
    private static DataTable mealTypes = new DataTable("MealTypes");
    private static DataTable meals = new DataTable("Meals");
    private static DataTable paymentMethods = new DataTable("Payment methods");
    private static DataTable products = new DataTable("Products");
    private static DataTable documents = new DataTable("Documents");
    private static DataTable rooms = new DataTable("Rooms");
    private static DataTable history = new DataTable("History");
    /// <summary>
    /// Start and end of the report range, both inclusive. A range of the 1st to the 7th counts as 7
    /// days in the free-room and free-bed figures.
    /// </summary>
    private static DateTime dateF = new DateTime();
    private static DateTime dateT = new DateTime();

    /// <summary>
    /// Replaced with a new table on each PrepareReservationsData call, so a caller holding the old
    /// reference keeps the old rows.
    /// </summary>
    public static DataTable Charts = new DataTable("Charts");

    /// <summary>
    /// Raw query results read by PrepareReservationsData and PrepareMeals. Their columns carry the
    /// database names, not the output names.
    /// </summary>
    private static DataTable tabRooms;
    private static DataTable tabReservations;
    private static DataTable tabProducts;
    private static DataTable tabHistory;
    private static DataTable tabPayments;
    
    /// <summary>
    /// Occupied room-days in the range, summed over reservations with a positive Cena. It is reset
    /// to 0 at the start of each PrepareReservationsData.
    /// </summary>
    private static int occubiedRooms=0;
    /// <summary>
    /// Occupied bed-nights: the people of each priced reservation times its days inside the range.
    /// </summary>
    private static int occupiedBeds=0;

    /// <summary>
    /// Resource lookup used by T to turn history log codes into readable text.
    /// </summary>
    private static System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("EndOfDayReport.CLogRez", typeof(CLogRez).Assembly);
    #endregion
    #region Get/Set
    public static DataTable Reservations
    {
      get { return reservations; }
    }
    public static DataTable MealTypes
    {
      get { return mealTypes; }
    }
    public static DataTable Meals
    {
      get { return meals; }
    }
    /// <summary>
    /// Returns tabPayments, the per-reservation payment totals built by PrepareReservationsData,
    /// not the paymentMethods lookup table. It is null until PrepareData has run.
    /// </summary>
    public static DataTable PaymentMethods
    {
      get { return tabPayments; }
    }
    public static DataTable Products
    {
      get { return products; }
    }
    public static DataTable Documents
    {
      get { return documents; }
    }
    public static DataTable Rooms
    {
      get { return rooms; }
    }
    public static DataTable History
    {
      get { return history; }
    }
    public static CAbstractDataBase Context
    {
      set { context = value; }
      get { return context; }
    }
    public static DateTime DateF
    {
      get { return dateF; }
      set { dateF = value; }
    }
    public static DateTime DateT
    {
      get { return dateT; }
      set { dateT = value; }
    }
    
    /// <summary>
    /// Each read recomputes its value from the current counters and tables, so repeated reads cost
    /// a DataTable.Compute for the bed and price figures.
    /// </summary>
    public static decimal OccupiedRooms
    {
      get { return (decimal)GetRoomsQuantity(false); }
    }
    public static decimal FreeRooms
    {
      get { return (decimal)GetRoomsQuantity(true); }
    }
    public static decimal OccupiedBeds
    {
      get { return (decimal)GetBedsQuantity(false); }
    }
    public static decimal FreeBeds
    {
      get { return (decimal)GetBedsQuantity(true); }
    }
    public static decimal AverageRoomPrice
    {
      get { return GetAverageRoomPrice(); }
    }
    public static decimal AverageBedPrice
    {
      get { return GetAverageBedPrice(); }

    }
    public static decimal AverageMealsPrice
    {
      get { return GetAverageMealPrice(); }
    }
    #endregion

    #region Data logic
    /// <summary>
    /// Averages DayPrice over all reservation rows. For example, rows with DayPrice 100 and 200
    /// give 150.
    /// </summary>
    private static decimal GetAverageRoomPrice()
    {
      decimal totalPrice = 0;
      // On an empty table Compute returns DBNull, whose text does not parse, so totalPrice stays
      // 0.
      decimal.TryParse(reservations.Compute("SUM(DayPrice)","").ToString(), out totalPrice);
      if (reservations.Rows.Count != 0)
        return totalPrice / reservations.Rows.Count;
      else return 0;
    }
    /// <summary>
    /// Divides the summed DayPrice by occupied bed-nights rather than by reservations. For example,
    /// a total of 300 over 6 bed-nights gives 50.
    /// </summary>
    private static decimal GetAverageBedPrice()
    {
      decimal totalPrice = 0;
      decimal.TryParse(reservations.Compute("SUM(DayPrice)", "").ToString(), out totalPrice);
      if (occupiedBeds != 0)
        return totalPrice / occupiedBeds;
      else return 0;
    }
    /// <summary>
    /// Average meal price per person: the summed Price over the summed NumberOfPeople.
    /// </summary>
    private static decimal GetAverageMealPrice()
    {

      decimal totalPrice = 0;
      decimal.TryParse(meals.Compute("SUM(Price)", "").ToString(), out totalPrice);
      int count = 1;
      // A failed parse sets count to 0, not to its starting value of 1, so an empty meals table
      // returns 0 instead of dividing by zero.
      int.TryParse(meals.Compute("SUM(NumberOfPeople)", "").ToString(), out count);
      if (count != 0)
        return totalPrice / count;
      else return 0;
    }
    /// <summary>
    /// Occupied returns the room-day counter. Free returns the room capacity for the whole range
    /// minus that counter, never below 0.
    /// </summary>
    private static int GetRoomsQuantity(bool free)
    {
      DataView dv = new DataView(reservations);
      DataTable dt = dv.ToTable(true, new string[] { "RoomID" });
      if (free)
      {
        // For example, 10 rooms over the 1st to the 7th give 70 room-days. With 25 occupied, 45
        // are free.
        int free_rooms = rooms.Rows.Count * ((dateT - dateF).Days + 1) - occubiedRooms;
        if (free_rooms < 0) return 0;
        return free_rooms;
      }
      return occubiedRooms;
    }
    /// <summary>
    /// Bed capacity per day is Beds plus twice DoubleBeds. ExtraBeds is not counted.
    /// </summary>
    private static int GetBedsQuantity(bool free)
    {
      int beds = 0;
      int.TryParse(rooms.Compute("SUM(Beds)", "").ToString(), out beds);
      int doublebeds = 0;
      int.TryParse(rooms.Compute("SUM(DoubleBeds)", "").ToString(), out doublebeds);
      // For example, Beds summing to 20 and DoubleBeds to 5 give 20 + 10 = 30 beds a day.
      doublebeds = doublebeds * 2;
      if (free)
      {
        // With 30 beds a day over 7 days, capacity is 210. With 50 bed-nights occupied, 160 are
        // free.
        int free_beds = (beds + doublebeds) * ((dateT - dateF).Days + 1) - occupiedBeds;
        if (free_beds < 0) return 0;
        return free_beds;
      }
      return occupiedBeds; 
    }
    #endregion

    #region Fill memory tables
    /// <summary>
    /// Runs the queries in an order that later steps rely on. mealTypes and tabReservations must
    /// exist before PrepareMeals, and history, documents, paymentMethods and tabProducts must exist
    /// before PrepareReservationsData.
    /// </summary>
    public static void PrepareData()
    {
      try
      {
        // Only rooms that are active, enabled and not under renovation are loaded. Reservations on
        // any other room never reach the output tables.
        string selectText = "SELECT * FROM Pokoje WHERE Active=1 AND Enable=1 AND remont = 0 AND Pokoje.hotel_id=" + hotel_id;
        tabRooms = context.ExecuteDataTable2(selectText);

        // Selects reservations that overlap the range: they start on or before its end and end on
        // or after its start.
        selectText = String.Format("SELECT Rezerwacje.*, Pokoje.Symbol, Klienci.Nazwisko FROM Rezerwacje LEFT JOIN \r\n" +
          "Pokoje ON Rezerwacje.PokojID=Pokoje.PokojID LEFT JOIN\r\n" +
          "Klienci ON Rezerwacje.KlientID=Klienci.KlientID\r\n" +
          "WHERE Rezerwacje.DataOd<=@DataDo AND Rezerwacje.DataDo>=@DataOd AND Pokoje.hotel_id=@hotel_id");

        CKWSQL.Command cmd = new Command(selectText);
        cmd.AddParameter("DataOd", SqlDbType.SmallDateTime, dateF);
        cmd.AddParameter("DataDo", SqlDbType.SmallDateTime, dateT);
        cmd.AddParameter("hotel_id", SqlDbType.Int, hotel_id);
       
        tabReservations = context.ExecuteDataTable(cmd);

        // Meal types are the category 0 service types joined with their price plans. PrepareMeals
        // and MealsFromTabPosSum look them up by id and by Symbol and is_half.
        selectText = "SELECT * FROM service_type" +
                "\r\nLEFT JOIN price_plan ON service_type.id=price_plan.type_id\r\n" +
                "                WHERE service_type.active=1 AND service_type.category=0 AND service_type.hotel_id=" + hotel_id;

        mealTypes = context.ExecuteDataTable2(selectText);

        selectText = "SELECT * FROM FormyPlatnosci";
        paymentMethods = context.ExecuteDataTable2(selectText);

        // Product lines are chosen by their own date inside the range, not by the reservation's
        // dates.
        cmd = new Command(String.Format("SELECT RezerwAsortyment.* FROM RezerwAsortyment INNER JOIN \r\n" +
        "Rezerwacje ON RezerwAsortyment.RezerwacjaID=Rezerwacje.RezerwacjaID\r\n" +
        "WHERE RezerwAsortyment.data>=@DataOd AND RezerwAsortyment.data<=@DataDo"));
        cmd.AddParameter("DataOd", SqlDbType.SmallDateTime, dateF);
        cmd.AddParameter("DataDo", SqlDbType.SmallDateTime, dateT);
        tabProducts = context.ExecuteDataTable2(cmd);

        // Loads documents tied to a reservation that overlaps the range. The filter keeps rows
        // with dok_typ below 60 and no dok_dodok_id.
        cmd = new Command(String.Format("SELECT * FROM  dok_dokument INNER JOIN Rezerwacje ON dok_dokument.dok_rez_id=Rezerwacje.RezerwacjaID\r\n" +
          "WHERE dok_dokument.dok_rez_id IS NOT NULL AND dok_dokument.dok_typ<60 AND dok_dokument.dok_dodok_id IS NULL AND\r\n" +
        "Rezerwacje.DataOd<=@DataDo AND Rezerwacje.DataDo>=@DataOd AND dok_hotel_id=@hotel_id"));
        cmd.AddParameter("DataOd", SqlDbType.SmallDateTime, dateF);
        cmd.AddParameter("DataDo", SqlDbType.SmallDateTime, dateT);
        cmd.AddParameter("hotel_id", SqlDbType.Int, hotel_id);
       
        documents = context.ExecuteDataTable2(cmd);
       
        // History is built before PrepareReservationsData because that method checks it to set
        // DateToEdited.
        history = MakeHistoryTable();
        PrepareMeals();
      }
      catch
      {
        throw;
      }
      // A query above that threw is passed on, so the output tables are not built from half
      // loaded data.
      PrepareReservationsData();
    }
    /// <summary>
    /// Rebuilds every output table from the raw query results and recalculates the occupancy
    /// counters. It always returns true.
    /// </summary>
    private static bool PrepareReservationsData()
    {
      reservations = new DataTable("Reservations");
      reservations.Columns.Add("ReservationID", typeof(int));
      reservations.Columns.Add("RoomID", typeof(int));
      reservations.Columns.Add("RoomName", typeof(string));
      reservations.Columns.Add("DateFrom", typeof(DateTime));
      reservations.Columns.Add("DateTo", typeof(DateTime));
      reservations.Columns.Add("GuestID", typeof(int));
      reservations.Columns.Add("GuestName", typeof(string));
      reservations.Columns.Add("Advance", typeof(decimal));
      reservations.Columns.Add("Paid", typeof(decimal));
      reservations.Columns.Add("LocalTax", typeof(decimal));
      reservations.Columns.Add("Price", typeof(decimal));
      reservations.Columns.Add("DayPrice", typeof(decimal));
      reservations.Columns.Add("PeopleGroup1", typeof(int));
      reservations.Columns.Add("PeopleGroup2", typeof(int));
      reservations.Columns.Add("PeopleGroup3", typeof(int));
      reservations.Columns.Add("PeopleGroup4", typeof(int));
      reservations.Columns.Add("OnlineID", typeof(string));
      reservations.Columns.Add("Comments", typeof(string));
      reservations.Columns.Add("MealsComments", typeof(string));
      reservations.Columns.Add("StatusID", typeof(int));
      reservations.Columns.Add("DateToEdited", typeof(bool));

      // Resetting the counters here keeps a second PrepareData call from adding to the totals of
      // the first.
      occupiedBeds = 0;
      occubiedRooms = 0;
      rooms = new DataTable("Rooms");
      rooms.Columns.Add("RoomID", typeof(int));
      rooms.Columns.Add("RoomName", typeof(string));
      rooms.Columns.Add("Describe", typeof(string));
      rooms.Columns.Add("Beds", typeof(int));
      rooms.Columns.Add("ExtraBeds", typeof(int));
      rooms.Columns.Add("DoubleBeds", typeof(int));

      products = new DataTable("Products");
      products.Columns.Add("ReservationID", typeof(int));
      products.Columns.Add("Name", typeof(string));
      products.Columns.Add("Quantity", typeof(decimal));
      products.Columns.Add("Unit", typeof(string));
      products.Columns.Add("NetPrice", typeof(decimal));
      products.Columns.Add("Tax", typeof(int));
      products.Columns.Add("GrossPrice", typeof(decimal));
      products.Columns.Add("Date", typeof(DateTime));

      Charts = new DataTable("Charts");
      Charts.Columns.Add("Name", typeof(string));
      Charts.Columns.Add("Value", typeof(decimal));
      Charts.Columns.Add("Type", typeof(int));

      tabPayments = new DataTable("Payments");
      tabPayments.Columns.Add("ReservationID", typeof(int));
      tabPayments.Columns.Add("PaymentMethode", typeof(string));
      tabPayments.Columns.Add("Value", typeof(decimal));

      // Copies product lines with a computed gross price. A row whose Netto or VAT text does not
      // parse, or that cannot be added, is silently left out.
      foreach (DataRow r in tabProducts.Rows)
      {
        try
        {
          decimal n = decimal.Parse(r["Netto"].ToString());
          int w = int.Parse(r["VAT"].ToString());
          // For example, Netto 100 and VAT 23 give 100 + 2300 / 100 = 123.
          decimal g = n + n * w / 100;
          products.Rows.Add(r["RezerwacjaID"], r["Nazwa"], r["Ilosc"], r["Jednostka"], r["Netto"], r["VAT"], g, r["data"]);
        }
        catch
        {
        }
      }

      // Each document can carry two payments, in slots 1 and 2. Each is added to one running total
      // per reservation and payment method name.
      foreach (DataRow row3 in documents.Rows)
      {
        if (row3["dok_platnosc1_id"] != System.DBNull.Value)
        {
          // An id with no matching payment method leaves Select empty, and indexing [0] then
          // throws IndexOutOfRangeException.
          DataRow paymentrow = paymentMethods.Select("FormyPlatnosciID=" + row3["dok_platnosc1_id"])[0];
          DataRow row7;
          // Single quotes in the method name are doubled so the name stays a valid string literal
          // in the DataTable filter expression.
          DataRow[] rows4 = tabPayments.Select( String.Format( "ReservationID={0} AND PaymentMethode='{1}'", row3["dok_rez_id"], paymentrow["Nazwa"].ToString().Replace("'", "''")));
          if (rows4.Length != 0)
          {
            row7 = rows4[0];
            // For example, two documents for one reservation paid by the same method with 100 and
            // 50 end up as one row of 150.
            row7["Value"] = decimal.Parse(row7["Value"].ToString()) + decimal.Parse(row3["dok_wbrutto1"].ToString());
          }
          else
          {
            row7 = tabPayments.Rows.Add();
            row7["Value"] = row3["dok_wbrutto1"];
            row7["ReservationID"] = row3["dok_rez_id"];
            row7["PaymentMethode"] = paymentrow["Nazwa"];
          }
        }
        if (row3["dok_platnosc2_id"] != System.DBNull.Value)
        {
          DataRow paymentrow = paymentMethods.Select("FormyPlatnosciID=" + row3["dok_platnosc2_id"])[0];
          DataRow row6;
          DataRow[] rows3 = tabPayments.Select( String.Format( "ReservationID={0} AND PaymentMethode='{1}'", row3["dok_rez_id"], paymentrow["Nazwa"].ToString().Replace("'", "''")));
          if (rows3.Length != 0)
          {
            row6 = rows3[0];
            row6["Value"] = decimal.Parse(row6["Value"].ToString()) + decimal.Parse(row3["dok_wbrutto2"].ToString());
          }
          else
          {
            row6 = tabPayments.Rows.Add();
            row6["Value"] = row3["dok_wbrutto2"];
            row6["ReservationID"] = row3["dok_rez_id"];
            row6["PaymentMethode"] = paymentrow["Nazwa"];
          }
        }
      }
      // Each loaded room gets one row in rooms, followed by one reservations row for each of its
      // reservations in the range.
      foreach (DataRow rRoom in tabRooms.Rows)
      {
        DataRow[] rResReservations = tabReservations.Select("PokojID=" + rRoom["PokojID"]);
        DataRow rRooom = rooms.Rows.Add();
        rRooom["RoomID"] = rRoom["PokojID"];
        rRooom["RoomName"] = rRoom["Symbol"];
        rRooom["Describe"] = rRoom["Opis"];
        rRooom["Beds"] = rRoom["Lozka"];
        rRooom["ExtraBeds"] = rRoom["Dostawki"];
        rRooom["DoubleBeds"] = rRoom["LozkaDB"];

        foreach (DataRow rRes in rResReservations)
        {
          DataRow row = reservations.Rows.Add();
          row["RoomID"] = rRoom["PokojID"];
          row["RoomName"] = rRoom["Symbol"];
          row["ReservationID"] = rRes["RezerwacjaID"];
          row["DateFrom"] = rRes["DataOd"];
          row["DateTo"] = rRes["DataDo"];
          row["GuestID"] = rRes["KlientID"];
          row["GuestName"] = rRes["Nazwisko"];
          row["Advance"] = rRes["WplataZaliczka"];
          row["Paid"] = rRes["Wplata"];
          row["LocalTax"] = rRes["OplataKlimat"];
          row["Price"] = rRes["Cena"];

          // Both stay dates are counted, so DataOd on the 1st and DataDo on the 3rd give 3 days. A
          // cena_noc of 300 then gives a DayPrice of 100.
          int dayynumber = ((DateTime)rRes["DataDo"] - (DateTime)rRes["DataOd"]).Days + 1;
          row["DayPrice"] = decimal.Parse(rRes["cena_noc"].ToString()) / dayynumber;
          // Only the days of the stay within the range are occupied, counted as the stay is.
          DateTime stayFrom = (DateTime)rRes["DataOd"] > dateF ? (DateTime)rRes["DataOd"] : dateF;
          DateTime stayTo = (DateTime)rRes["DataDo"] < dateT ? (DateTime)rRes["DataDo"] : dateT;
          // For example, a stay from the 5th to the 10th in a range from the 1st to the 7th is
          // clipped to the 5th through the 7th, which gives 3 days.
          int daysInRange = (stayTo - stayFrom).Days + 1;
          // Reservations with a Cena of 0 or less still appear in the table but add nothing to
          // occupancy.
          if (decimal.Parse(rRes["Cena"].ToString()) > 0)
          {
            // Occupied bed-nights are adults plus the three child groups, times the stay days in
            // the range. For example, 2 + 1 + 0 + 0 over 3 days adds 9.
            occupiedBeds += ((int.Parse(rRes["Osob"].ToString()) +
          int.Parse(rRes["Dzieci1"].ToString()) + int.Parse(rRes["Dzieci2"].ToString()) +
          int.Parse(rRes["Dzieci3"].ToString())) * daysInRange);
            occubiedRooms+=daysInRange;
          }

          row["PeopleGroup1"] = rRes["Osob"];
          row["PeopleGroup2"] = rRes["Dzieci1"];
          row["PeopleGroup3"] = rRes["Dzieci2"];
          row["PeopleGroup4"] = rRes["Dzieci3"];
          row["OnlineID"] = rRes["NrOnLine"];
          row["Comments"] = rRes["Uwagi"];
          row["MealsComments"] = rRes["UwagiPosilki"];

          // A reservation counts as edited if any of its history notes, as rewritten by
          // MakeHistoryTable, starts with the text (036).
          if (history.Select("ReservationID=" + rRes["RezerwacjaID"] +
                      " AND Note like '(036)%'").Length != 0)
          {
            row["DateToEdited"] = true;
          }
          else row["DateToEdited"] = false;
          row["StatusID"] = rRes["status_id"];
        }
      }
      // Added after the loop because the property values are read from the counters the loop has
      // just finished. Type 1 rows are rooms and type 2 rows are beds.
      Charts.Rows.Add("Occupied", OccupiedRooms, 1);
      Charts.Rows.Add("Free", FreeRooms, 1);
      Charts.Rows.Add("Occupied", OccupiedBeds, 2);
      Charts.Rows.Add("Free", FreeBeds, 2);

      return true;
    }
    /// <summary>
    /// Builds one meals row per reservation and meal type. It uses the service rows first, then
    /// meals spread out from the PosilkiSuma summaries for reservations that have no service rows.
    /// </summary>
    private static void PrepareMeals()
    {
      meals = new DataTable("Meals");
      meals.Columns.Clear();
      meals.Columns.Add("ReservationID", typeof(int));
      meals.Columns.Add("Room", typeof(string));
      meals.Columns.Add("Guest", typeof(string));
      meals.Columns.Add("NumberOfPeople", typeof(int));
      meals.Columns.Add("MealType", typeof(string));
      meals.Columns.Add("Price", typeof(decimal));
      meals.Columns.Add("MealDate", typeof(DateTime));
      meals.Columns.Add("RoomID", typeof(int));
      meals.Columns.Add("MealTypeID", typeof(int));

      // Selects active category 0 services for reservations that overlap the range, grouped so
      // each date and amount for a reservation and type comes back as one row with a summed
      // quantity.
      CKWSQL.Command cmd = new Command(String.Format("\r\n" +
"SELECT       Rezerwacje.RezerwacjaID, SUM(service.quantity) AS Liczba, service_type.symbol, service_type.is_half, service.date_from, service_type.name, service_type.id, service.amount_total\r\n" +
"FROM            Rezerwacje LEFT OUTER JOIN \r\n" +
"                         service ON Rezerwacje.RezerwacjaID = service.reservation_id LEFT OUTER JOIN \r\n" +
"                         service_type ON service.type_id=service_type.id\r\n" +
"WHERE       (Rezerwacje.DataOd <= @DataDo)  AND (Rezerwacje.DataDo >= @DataOd) AND service.active=1 AND service_type.category=0 AND service_type.hotel_id=@hotel_id\r\n" +
"GROUP BY Rezerwacje.RezerwacjaID, service_type.symbol, service_type.is_half, service.date_from, service_type.name, service_type.id, service.amount_total\r\n"));
      cmd.AddParameter("DataOd", SqlDbType.SmallDateTime, dateF);
      cmd.AddParameter("DataDo", SqlDbType.SmallDateTime, dateT);
      cmd.AddParameter("hotel_id", SqlDbType.Int, hotel_id);
      DataTable tabPosilki = context.ExecuteDataTable2(cmd);

      // The summary query widens the range by one day on each side.
      cmd = new Command("SELECT PosilkiSuma.* FROM PosilkiSuma " +
"\r\nINNER JOIN Rezerwacje on PosilkiSuma.RezerwacjaID=Rezerwacje.RezerwacjaID " +
"\r\nWHERE DataOd <= @dataE AND DataDo >=@dataS");
      cmd.AddParameter("@dataS", SqlDbType.SmallDateTime, dateF.AddDays(-1));
      cmd.AddParameter("@dataE", SqlDbType.SmallDateTime, dateT.AddDays(1));

      DataTable TabPosSum = context.ExecuteDataTable2(cmd);
      // Supplies a table with the service columns for MealsFromTabPosSum to fill with generated
      // meal rows.
      DataTable tab = context.ExecuteDataTable2("SELECT * FROM service WHERE id=0");

      // Called after tabReservations is loaded, since it takes each stay's dates from there.
      MealsFromTabPosSum(TabPosSum, tabReservations, ref tab);
      // Several grouped rows for the same reservation and type, for example on different dates,
      // merge into one meals row. That row keeps the date of the first of them and the sums of
      // people and price.
      foreach (DataRow row in tabPosilki.Rows)
      {
        DataRow row2;
        DataRow[] rows = meals.Select(String.Format("MealTypeID={0} AND ReservationID={1}", row["id"].ToString(), 
                      row["RezerwacjaID"].ToString()));
        DataRow reservation;
        DataRow[] reservations = tabReservations.Select("RezerwacjaID=" + row["RezerwacjaID"].ToString());
        // A reservation missing from tabReservations is skipped.
        if (reservations.Length == 0)
          continue;
        reservation = reservations[0];
        // Only one row per type and reservation is ever created, so a match is always unique.
        if (rows.Length == 1)
        {
          row2 = rows[0];          
        }
        else
        {
          row2 = meals.Rows.Add();
          row2["ReservationID"] = row["RezerwacjaID"];
          row2["MealTypeID"] = row["id"];
          row2["MealDate"] = row["date_from"];
          row2["Room"] = reservation["Symbol"];
          row2["Guest"] = reservation["Nazwisko"];
          row2["RoomID"] = reservation["PokojID"];
          row2["MealType"] = row["name"];
        }
        int numberOfPeople = 0;
        decimal Price = 0;
        decimal.TryParse(row2["Price"].ToString(), out Price);
        int.TryParse(row2["NumberOfPeople"].ToString(), out numberOfPeople);
        // Liczba is a SUM over quantity and arrives as decimal, so it is unboxed as decimal before
        // the cast to int.
        row2["NumberOfPeople"] = numberOfPeople + (int)(decimal)row["Liczba"];
        row2["Price"] = Price + (decimal)row["amount_total"];
      }
      // A reservation whose meals come from the service rows above takes none from its summary.
      DataRow[] fromServices = meals.Select();
      // fromServices is taken before this loop, so meals added here for a reservation do not block
      // that reservation's later summary rows.
      foreach (DataRow tab3 in tab.Rows)
      {
        DataRow row;
        if (Array.Exists(fromServices, m => m["ReservationID"].Equals(tab3["reservation_id"])))
          continue;
        DataRow[] rows = meals.Select(String.Format("MealTypeID={0} AND ReservationID={1}", tab3["type_id"].ToString(), 
                      tab3["reservation_id"].ToString()));
        DataRow target;
        DataRow[] rows2 = tabReservations.Select("RezerwacjaID=" + tab3["reservation_id"].ToString());
        DataRow mealtype;
        DataRow[] rows3 = mealTypes.Select("id=" + tab3["type_id"].ToString());
        if (rows2.Length == 0)
          return;
        target = rows2[0];
        if (rows3.Length == 0)
          return;
        mealtype = rows3[0];

        // Same merging as in the service loop: the first row for a type and reservation creates
        // the meals row, and later ones add to its people and price.
        if (rows.Length == 1)
        {
          row = rows[0];
        }
        else
        {
          row = meals.Rows.Add();
          row["ReservationID"] = tab3["reservation_id"];
          row["MealTypeID"] = tab3["type_id"];
          row["MealDate"] = tab3["date_from"].ToString();
          row["Room"] = target["Symbol"];
          row["Guest"] = target["Nazwisko"];
          row["RoomID"] = target["PokojID"];
          row["MealType"] = mealtype["name"];
        }
        int numberOfPeople = 0;
        decimal Price = 0;
        decimal.TryParse(row["Price"].ToString(), out Price);
        int.TryParse(row["NumberOfPeople"].ToString(), out numberOfPeople);
        row["NumberOfPeople"] = numberOfPeople + (int)(decimal)tab3["quantity"];
        row["Price"] = Price + (decimal)tab3["amount_total"];
      }
    }

    //POSILKI A TAB
    private static void MealsFromTabPosSum(DataTable TabPosSum, DataTable TabRezerwacje, ref DataTable tab)
    {
      // Turns each PosilkiSuma row into per-day meal rows in tab. Each of the six counts is spread
      // over the reservation's days, with the last day taking the remainder. Prices come from the
      // matching Cena column divided by the count.
      int Calys;
      int Polowas;
      int Calyo;
      int Polowao;
      int Calyk;
      int Polowak;
      int times;
      DateTime date;

      foreach (DataRow tab2 in TabPosSum.Rows)
      {
        // The six counts are full and half portions for the meal types with Symbol Breakfast (S),
        // Dinner (O) and Supper (K).
        Calys = int.Parse(tab2["CalyS"].ToString());
        Polowas = int.Parse(tab2["PolowaS"].ToString());
        Calyo = int.Parse(tab2["CalyO"].ToString());
        Polowao = int.Parse(tab2["PolowaO"].ToString());
        Calyk = int.Parse(tab2["CalyK"].ToString());
        Polowak = int.Parse(tab2["PolowaK"].ToString());
        times = 0;
        date = new DateTime();

        // With no reservation table, times stays 0 and the row yields no meals.
        if (TabRezerwacje != null)
        {
          DataRow[] rows = TabRezerwacje.Select("RezerwacjaID=" + tab2["RezerwacjaID"]);
          if (rows.Length == 0)
            continue;
          DataRow RezervRow = rows[0];
          date = (DateTime)RezervRow["DataOd"];
          // times is the number of stay days, counting both dates. Meal dates start from DataOd,
          // not from the report range.
          times = ((DateTime)RezervRow["DataDo"] - date).Days + 1;
          // A database NULL reads as DBNull.Value, not null, so times gains one day for every row
          // whenever the table has a GrupaID column.
          if (TabPosSum.Columns.IndexOf("GrupaID") > -1 && tab2["GrupaID"] != null)
            times++;
        }
        // Each day adds at most one row per meal kind. Once a count reaches 0, that kind stops
        // adding rows.
        for (int i = 0; i < times; i++)
        {
          // Breakfasts start on the second day (i > 0). A stay with times = 1 gets no breakfasts,
          // and division by times - 1 is only reached when times is at least 2.
          if (Calys > 0 && i > 0)
          {
            DataRow[] rows = mealTypes.Select("Symbol='Breakfast' AND is_half=0");
            if (rows.Length == 0)
              continue;
            DataRow row = rows[0];
            DateTime mealDate = date.AddDays(i);
            // Unit price is the total price over the count. Each day gets count / (times - 1)
            // units, at least 1, and the last day takes whatever is left. For example, CalyS = 5
            // and times = 3 gives 2 on day 1 and the remaining 3 on day 2, each priced at Cena
            // times units.
            decimal Cena = (decimal)tab2["CenaS"] / int.Parse(tab2["CalyS"].ToString());
            int Ilosc = int.Parse(tab2["CalyS"].ToString()) / (times - 1);
            // A count smaller than the number of days still places at least one a day. For
            // example, CalyS = 1 and times = 4 puts 1 on day 1, and the count is then used up.
            if (Ilosc == 0) Ilosc = 1;
            decimal suma = Cena * Ilosc;
            if (i + 1 >= times)
            {
              suma = Cena * Calys;
              Ilosc = Calys;
            }
            // Values go in by position, so they must follow the column order of the service table
            // for PrepareMeals to read them back by name. The meal's start and end times come from
            // start_time and duration, in minutes past midnight of its day.
            tab.Rows.Add(null, Ilosc, mealDate.AddMinutes((int)row["start_time"]), mealDate.AddMinutes((int)row["start_time"] + (int)row["duration"]),
                (int)tab2["RezerwacjaID"], (int)row["id"], null, (int)row["id1"], suma, 1);
            Calys -= Ilosc;
          }
          if (Polowas > 0 && i > 0)
          {
            DataRow[] rows = mealTypes.Select("Symbol='Breakfast' AND is_half=1");
            if (rows.Length == 0)
              continue;
            DataRow row = rows[0];
            DateTime mealDate = date.AddDays(i);
            decimal Cena = (decimal)tab2["CenaS2"] / int.Parse(tab2["PolowaS"].ToString());
            int Ilosc = int.Parse(tab2["PolowaS"].ToString()) / (times - 1);
            if (Ilosc == 0) Ilosc = 1;
            decimal suma = Cena * Ilosc;
            if (i + 1 >= times)
            {
              suma = Cena * Polowas;
              Ilosc = Polowas;
            }
            tab.Rows.Add(null, Ilosc, mealDate.AddMinutes((int)row["start_time"]), mealDate.AddMinutes((int)row["start_time"] + (int)row["duration"]),
                (int)tab2["RezerwacjaID"], (int)row["id"], null, (int)row["id1"], suma, 1);
            Polowas -= Ilosc;

          }
          // Unlike breakfasts, dinners, suppers and their half portions begin on day 0. For
          // example, CalyO = 7 and times = 3 give 3 on day 0, 3 on day 1 and the remaining 1 on
          // day 2.
          if (Calyo > 0)
          {
            DataRow[] rows = mealTypes.Select("Symbol='Dinner' AND is_half=0");
            if (rows.Length == 0)
              continue;
            DataRow row = rows[0];
            DateTime mealDate = date.AddDays(i);
            decimal Cena = (decimal)tab2["CenaO"] / int.Parse(tab2["CalyO"].ToString());
            // Dinners also divide by (times - 1) although they start on day 0. For example, CalyO
            // = 6 and times = 3 gives 3 on day 0 and 3 on day 1, and nothing is left for day 2.
            // A one-day stay (times = 1) divides by 1 and takes them all on day 0.
            int Ilosc = int.Parse(tab2["CalyO"].ToString()) / Math.Max(times - 1, 1);
            if (Ilosc == 0) Ilosc = 1;
            decimal suma = Cena * Ilosc;
            if (i + 1 >= times)
            {
              suma = Cena * Calyo;
              Ilosc = Calyo;
            }
            tab.Rows.Add(null, Ilosc, mealDate.AddMinutes((int)row["start_time"]), mealDate.AddMinutes((int)row["start_time"] + (int)row["duration"]),
                (int)tab2["RezerwacjaID"], (int)row["id"], null, (int)row["id1"], suma, 1);
            Calyo -= Ilosc;
          }
          if (Polowao > 0)
          {
            DataRow[] rows = mealTypes.Select("Symbol='Dinner' AND is_half=1");
            if (rows.Length == 0)
              continue;
            DataRow row = rows[0];
            DateTime mealDate = date.AddDays(i);
            decimal Cena = (decimal)tab2["CenaO2"] / int.Parse(tab2["PolowaO"].ToString());
            int Ilosc = int.Parse(tab2["PolowaO"].ToString()) / Math.Max(times - 1, 1);
            if (Ilosc == 0) Ilosc = 1;
            decimal suma = Cena * Ilosc;
            if (i + 1 >= times)
            {
              suma = Cena * Polowao;
              Ilosc = Polowao;
            }
            tab.Rows.Add(null, Ilosc, mealDate.AddMinutes((int)row["start_time"]), mealDate.AddMinutes((int)row["start_time"] + (int)row["duration"]),
                (int)tab2["RezerwacjaID"], (int)row["id"], null, (int)row["id1"], suma, 1);
            Polowao -= Ilosc;
          }
          if (Calyk > 0)
          {
            DataRow[] rows = mealTypes.Select("Symbol='Supper' AND is_half=0");
            if (rows.Length == 0)
              continue;
            DataRow row = rows[0];
            DateTime mealDate = date.AddDays(i);
            decimal Cena = (decimal)tab2["CenaK"] / int.Parse(tab2["CalyK"].ToString());
            // Here the per-day quantity is a decimal, but it is still the result of an integer
            // division. It is cast back to int when subtracted from the count.
            decimal Ilosc = (int.Parse(tab2["CalyK"].ToString()) / Math.Max(times - 1, 1));
            if (Ilosc == 0) Ilosc = 1;
            decimal suma = Cena * Ilosc;
            if (i + 1 >= times)
            {
              suma = Cena * Calyk;
              Ilosc = Calyk;
            }
            tab.Rows.Add(null, Ilosc, mealDate.AddMinutes((int)row["start_time"]), mealDate.AddMinutes((int)row["start_time"] + (int)row["duration"]),
                (int)tab2["RezerwacjaID"], (int)row["id"], null, (int)row["id1"], suma, 1);
            Calyk -= (int)Ilosc;
          }
          if (Polowak > 0)
          {
            DataRow[] rows = mealTypes.Select("Symbol='Supper' AND is_half=1");
            if (rows.Length == 0)
              continue;
            DataRow row = rows[0];
            DateTime mealDate = date.AddDays(i);
            decimal Cena = (decimal)tab2["CenaK2"] / int.Parse(tab2["PolowaK"].ToString());
            int Ilosc = int.Parse(tab2["PolowaK"].ToString()) / Math.Max(times - 1, 1);
            if (Ilosc == 0) Ilosc = 1;
            decimal suma = Cena * Ilosc;
            if (i + 1 >= times)
            {
              suma = Cena * Polowak;
              Ilosc = Polowak;
            }
            tab.Rows.Add(null, Ilosc, mealDate.AddMinutes((int)row["start_time"]), mealDate.AddMinutes((int)row["start_time"] + (int)row["duration"]),
                (int)tab2["RezerwacjaID"], (int)row["id"], null, (int)row["id1"], suma, 1);
            Polowak -= Ilosc;
          }
        }
      }
    }
    #endregion

    #region Other

    /// <summary>
    /// Returns the resource text for the name, or null when the resource manager has no such entry.
    /// </summary>
    public static string T(string nazwa)
    {
      return LocRM.GetString(nazwa);
    }
    /// <summary>
    /// Loads the change log of reservations that overlap the range, newest first, and rewrites each
    /// note into readable text.
    /// </summary>
    public static DataTable MakeHistoryTable()
    {
      // Each log entry is paired with the user who made it. The date filter applies to the
      // reservation's stay, not to the log date.
      CKWSQL.Command cmd = new Command(String.Format("\r\n" +
"SELECT          log_rez.data as Date, log_rez.rez_id as ReservationID, log_rez.opis as Note, Users.UserName\r\n" +
"FROM            log_rez Right JOIN Rezerwacje ON log_rez.rez_id=Rezerwacje.RezerwacjaID\r\n" +
"INNER JOIN\r\n" +
"                         Users ON log_rez.user_id = Users.UserID\r\n" +
"WHERE        Rezerwacje.DataOd<=@DataDo AND Rezerwacje.DataDo>=@DataOd\r\n" +
"ORDER BY log_rez.data DESC\r\n"));
      cmd.AddParameter("DataOd", SqlDbType.SmallDateTime, dateF);
      cmd.AddParameter("DataDo", SqlDbType.SmallDateTime, dateT);

      tabHistory = context.ExecuteDataTable2(cmd);
      // A DataTable can belong to only one DataSet. Removing it here lets a caller place the
      // returned table in another one.
      tabHistory.DataSet.Tables.Remove(tabHistory);
      
      foreach (DataRow b in tabHistory.Rows)
      {
        try
        {
          // A note is a tab-separated list whose first field is a code. That code selects the
          // resource Log plus the code.
          string[] c = b["Note"].ToString().Split(new char[] { '\t' });
          string d = T("Log" + c[0]);
          if (d != "" && d != null)
          {
            // All the fields are format arguments, so {0} is the code itself. For example, a note
            // of 12, A and B looks up Log12 and fills {1} with A and {2} with B.
            b["Note"] = String.Format(T("Log" + c[0]), c);
          }
          else
          {
            // Without a resource text, the tabs become semicolons, so the same note reads 12;A;B.
            // A format that fails to apply leaves the note as it was.
            b["Note"] = b["Note"].ToString().Replace('\t', ';');
          }
        }
        catch
        {

        }
      }
      // The same table is also kept in tabHistory.
      return tabHistory;
    }
    #endregion
  }
}
