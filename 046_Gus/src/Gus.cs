/*
 * Builds a statistics report of guests, person-nights and room-nights, grouped by guest country,
 * for one hotel and date range. Show collects the range and user in a settings dialog and passes
 * them to Report. Report points the static database holders at the given connection, runs getData
 * and feeds the results into a FastReport template. getData loads or first asks for the settings
 * values, queries reservations, spreads guest counts, groups them per country into tab_1 and fills
 * the static totals. State lives in static fields and cached tables, so getData must run before
 * tab_1 or the totals are read.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CKWSQL;
using System.IO;
using TorsaLin;


namespace Gus
{
    public static class Gus
    {
        /// <summary>
        /// Settings kept from or saved to GUSSettings.xml by getData.
        /// </summary>
        private static string REGON = "";
        private static string portalSprawozdawczy = "";
        private static string wojewodztwo = "";
        private static string powiat = "";
        private static string gmina = "";
        private static int beds = 0;
        /// <summary>
        /// Report totals; the f_ fields count only rows whose country differs from the hotel's own.
        /// </summary>
        private static int guests, f_guests, accommodations, f_accommodations, rooms, f_rooms = 0;

        /// <summary>
        /// Sets every static database holder first because getData, CCountries, CDaneObiektu and
        /// the room queries read them; hotel_id and UsrID are stored statically for ConstBoolean,
        /// GetDataTableL and GetTable.
        /// </summary>
        public static FastReport.Report Report(CKWSQL.CAbstractDataBase db,int hotel_id,string path, DateTime dtStr, DateTime dtEnd, int userID)
        {
            CCountries.DataBase = db;
            CDaneObiektu.DataBase = db;
            Gus.hotel_id = hotel_id;
            lastHotelID = hotel_id;
            UsrID = userID;
            DataBase.Basic = db;
            var report1 = new FastReport.Report();
            getData(dtStr, dtEnd,hotel_id);
            // The template is looked up as path followed directly by Gus2.frx, so path needs its
            // own trailing separator; otherwise reports\Gus2.frx relative to the working directory
            // is tried, and if neither exists no template is loaded.
            if (File.Exists(path + "Gus2.frx"))
            {
                report1.Load(path + "Gus2.frx");
            }
            else if (File.Exists(@"reports\Gus2.frx"))
            {
                report1.Load(@"reports\Gus2.frx");
            }
            // The template must refer to the data source name Data and to these exact parameter
            // names; the totals are the static fields getData just filled.
            report1.RegisterData(tab_1, "Data");
            report1.GetDataSource("Data").Enabled = true;
            report1.SetParameterValue("Date from", dtStr);
            report1.SetParameterValue("Date to", dtEnd);
            report1.SetParameterValue("Total guests", guests);
            report1.SetParameterValue("Total foreign guests", f_guests);
            report1.SetParameterValue("Total accommodations", accommodations);
            report1.SetParameterValue("Total foreign accommodations", f_accommodations);
            report1.SetParameterValue("Total rooms", rooms);
            report1.SetParameterValue("Total foreign rooms",f_rooms);
            return report1;
        }

        public static void Show(CKWSQL.CAbstractDataBase db, int hotel_id,string path)
        {
            DataBase.Basic = db;
            // Nothing runs unless the user confirms with OK; the start date is cut to midnight
            // while the end value keeps its time part.
            IxvaTo.mod_statystyki.UstawieniaForm foar = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, false, true, false);
            if (foar.ShowDialog() == DialogResult.OK)
            {
                DateTime dtStr = foar.dtStart.Date;
                DateTime dtEnd = foar.dtEnd;
                int userID = foar.userID;
                var viewer = new GusViewer(Report(db, hotel_id,path, dtStr, dtEnd,userID));
                viewer.ShowDialog();
            }
        }

        /// <summary>
        /// Creates a child element with the given tag and text and appends it under element; used
        /// to write the settings file.
        /// </summary>
        static void AddNode(XmlElement element, XmlDocument doc, string name, string value)
        {
            XmlNode node = doc.CreateElement(name);
            node.InnerText = value;
            element.AppendChild(node);
        }

        public static void getData(DateTime dtStr, DateTime dtEnd,int HotelID)
        {
            // Selects between the reservation query (1) and a service-based query whose rows carry
            // a day count (2); here it is fixed at 1.
            int wariant = 1;

            XmlDocument document = new XmlDocument();
            // When the settings file exists, each value comes from the first element of that tag;
            // a missing tag makes the indexer return null and reading InnerText throws.
            if (File.Exists("GUSSettings.xml"))
            {

                document.Load("GUSSettings.xml");
                // An element with empty text has no child node, so InnerText is read instead.
                REGON = document.GetElementsByTagName("REGON")[0].InnerText;
                portalSprawozdawczy = document.GetElementsByTagName("Portal")[0].InnerText;
                wojewodztwo = document.GetElementsByTagName("Wojewodztwo")[0].InnerText;
                powiat = document.GetElementsByTagName("Powiat")[0].InnerText;
                gmina = document.GetElementsByTagName("Gmina")[0].InnerText;
            }
            else
            {

                // Without a file the settings dialog opens prefilled with the current static
                // values, and whatever it holds on close is saved under a Settings root, so later
                // calls read the file instead of asking again.
                IxvaTo.mod_statystyki.GusSettings u = new IxvaTo.mod_statystyki.GusSettings(REGON, portalSprawozdawczy, wojewodztwo, powiat, gmina);

                u.ShowDialog();
                REGON = u.REGON;
                portalSprawozdawczy = u.portalSprawozdawczy;
                wojewodztwo = u.wojewodztwo;
                powiat = u.powiat;
                gmina = u.gmina;
                XmlElement rootNode = document.CreateElement("Settings");
                document.AppendChild(rootNode);
                AddNode(rootNode, document, "REGON", REGON);
                AddNode(rootNode, document, "Portal", portalSprawozdawczy);
                AddNode(rootNode, document, "Wojewodztwo", wojewodztwo);
                AddNode(rootNode, document, "Powiat", powiat);
                AddNode(rootNode, document, "Gmina", gmina);
                document.Save("GUSSettings.xml");
            }

            // Variant 1 yields one row per reservation and guest country: osob counts linked
            // clients from that country, osob2 sums adults and three child categories booked. Only
            // status 3 or 4 is taken, and a stay overlaps the range when it starts no later than
            // @DataDo and ends no earlier than @DataOd.
            string SQLText_ = "SELECT ";
            if (wariant == 1)
            {
                SQLText_ += @"Rezerwacje.RezerwacjaID, COUNT(Klienci.KlientID) AS osob, Klienci.Countrie AS symbol, Rezerwacje.DataOd AS dtStr, Rezerwacje.DataDo AS dtEnd, 
                            Rezerwacje.Osob + Rezerwacje.Dzieci1 + Rezerwacje.Dzieci2 + Rezerwacje.Dzieci3 AS osob2
                FROM         Rezerwacje INNER JOIN
                                      Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID INNER JOIN
                                      RezerwKlient ON Rezerwacje.RezerwacjaID = RezerwKlient.RezerwacjaID INNER JOIN
                                      Klienci ON RezerwKlient.KlientID = Klienci.KlientID
                WHERE                 Pokoje.hotel_id = @hotel_id AND ((Rezerwacje.status_id = 3) OR (Rezerwacje.status_id = 4)) AND (
                                      (Rezerwacje.DataOd <= @DataDo) AND (Rezerwacje.DataDo >= @DataOd))
                GROUP BY Rezerwacje.RezerwacjaID, Rezerwacje.DataOd, Rezerwacje.DataDo, Klienci.Countrie, Rezerwacje.Osob, Rezerwacje.Dzieci1, Rezerwacje.Dzieci2, Rezerwacje.Dzieci3 
ORDER BY Rezerwacje.RezerwacjaID";
            }
            else
            {
            // Variant 2 takes the person count from service rows of group 1 and keeps their day
            // count in dni, which later rebuilds dtEnd.
            SQLText_ = @"
SELECT        pole_rez_uslugi.dni, pole_rez_uslugi.ilosc AS osob, Klienci.Countrie AS symbol, pole_rez.data_od AS dtStr, pole_rez.data_do AS dtEnd
FROM            pole_rez INNER JOIN
                         Klienci ON pole_rez.klient_id = Klienci.KlientID INNER JOIN
                         pole_rez_uslugi ON pole_rez.rez_id = pole_rez_uslugi.rez_id INNER JOIN
                         pole_uslugi ON pole_rez_uslugi.uslugi_id = pole_uslugi.uslugi_id
WHERE        (pole_rez.status = 3 OR
                         pole_rez.status = 4) AND (pole_uslugi.grupa = 1) AND (pole_rez.data_od <= @DataDo) AND (pole_rez.data_do >= @DataOd)";

            }
            CKWSQL.Command com_1 = new Command(SQLText_);

            // Both bounds are passed as short date strings, which carry no time part.
            com_1.AddParameter("@DataOd", System.Data.SqlDbType.DateTime, (dtStr).ToShortDateString());
            com_1.AddParameter("@DataDo", System.Data.SqlDbType.DateTime, (dtEnd).ToShortDateString());
            // hotel_id is sent as TinyInt, so it must fit in 0 to 255.
            com_1.AddParameter("@hotel_id", System.Data.SqlDbType.TinyInt, HotelID);
            DataTable tab_ = DataBase.Basic.ExecuteDataTable2(com_1);


            if (wariant == 1)
            {
                
                // Rows arrive ordered by RezerwacjaID, so rows of one reservation sit next to each
                // other. Each such row except the last gets osob2 = 1, and the next row's osob2
                // becomes this row's remaining count less this row's guest count, never below 0.
                // Example: 4 booked persons, one guest from A and one from B: A(osob 1, osob2 4),
                // B(1, 4) become A(1, 1), B(1, 3).
                for (int i = 0; i < tab_.Rows.Count; i++)
                {
                    if ( i < tab_.Rows.Count - 1 && (int)tab_.Rows[i]["RezerwacjaID"] == (int)tab_.Rows[i + 1]["RezerwacjaID"])
                    {
                        int pozostalo = Convert.ToInt32(tab_.Rows[i]["osob2"]);
                        tab_.Rows[i]["osob2"] = 1;
                        tab_.Rows[i + 1]["osob2"] = Math.Max(pozostalo - Convert.ToInt32(tab_.Rows[i]["osob"]), 0);
                    }
                }
                // Raises osob to osob2 where smaller, so booked persons without client records
                // still count. Continuing the example above, A(1,1) keeps 1 and B(1,3) becomes 3,
                // giving 4 guests for the reservation.
                for (int i = 0; i<tab_.Rows.Count; i++)
                {
                    if (Convert.ToInt32(tab_.Rows[i]["osob"]) < Convert.ToInt32(tab_.Rows[i]["osob2"]))
                    {
                        tab_.Rows[i]["osob"] = Convert.ToInt32(tab_.Rows[i]["osob2"]);
                    }
                }
            }

            // Rebuilds the end date from the start and day count, counting the start day: a start
            // on the 3rd with dni 2 ends on the 4th.
            if (wariant == 2)
            {
                foreach (DataRow row in tab_.Rows)
                {
                    row["dtEnd"] = ((DateTime)row["dtStr"]).AddDays((int)row["dni"]-1);
                }
            }
            // One row per country symbol; the primary key on symbol lets Rows.Find merge rows of
            // the same country.
            DataTable table = new DataTable("GusTab");

            table.Columns.Add(new DataColumn("symbol", Type.GetType("System.String")));
            table.Columns.Add(new DataColumn("kraj", Type.GetType("System.String")));
            table.Columns.Add(new DataColumn("osob", Type.GetType("System.Int32")));
            table.Columns.Add(new DataColumn("osobodoby", Type.GetType("System.Int32")));
            table.Columns.Add(new DataColumn("pokojonocy", Type.GetType("System.Int32")));
            table.Columns[0].Unique = true;
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = table.Columns[0];
            table.PrimaryKey = PrimaryKeyColumns;
            
            // Country names come from this table, looked up by symbol as its key.
            DataTable countriesTable = CCountries.GetTable();
            
            foreach (DataRow row in tab_.Rows)
            {
                symbol = row["symbol"].ToString();
                // Rows whose symbol is 48 are merged with those stored as PL.
                if (symbol == "48") symbol = "PL";
                osob = Convert.ToInt32(row["osob"]);
                dts = (DateTime)row["dtStr"];
                dte = (DateTime)row["dtEnd"];
                // The stay is clipped to the report range and counted inclusively: a stay from the
                // 3rd to the 10th in a range of the 1st to the 5th gives dts 3rd, dte 5th and dni
                // 3.
                if (dtStr > dts) dts = dtStr;
                if (dtEnd < dte) dte = dtEnd;
                dni = (dte - dts).Days + 1;
                DataRow newRow = table.Rows.Find(symbol);
                if (newRow == null)
                {
                    try
                    {
                        // A symbol missing from the countries table makes Find return null, the
                        // indexer throws, and the country name falls back to empty.
                        kraj = countriesTable.Rows.Find(symbol)["Text"].ToString();
                    }
                    catch (Exception)
                    {
                        kraj = "";
                    }
                    // Each source row adds its persons, persons times days, and its days once as
                    // room-nights, here and in the merge branch below; 2 persons for 3 days add 2,
                    // 6 and 3.
                    table.Rows.Add(symbol, kraj, osob, osob * dni, dni);
                }
                else
                {
                    newRow["osob"] = (int)newRow["osob"] + osob;
                    newRow["osobodoby"] = (int)newRow["osobodoby"] + (osob * dni);
                    newRow["pokojonocy"] = (int)newRow["pokojonocy"] + dni;
                }
            }
           
            DataTable sorted_table = table.Clone();
            var dataview = table.DefaultView;
            // Sorting by country name goes through the default view, and ToTable returns the
            // sorted copy that becomes tab_1.
            dataview.Sort = "kraj";
            sorted_table = dataview.ToTable();
            // Totals are static and reused across calls, so they are reset before summing.
            beds = 0;
            guests = f_guests = accommodations = f_accommodations = rooms = f_rooms = 0;
            // Beds are counted from the room list, a double bed counting as two: 3 singles and 2
            // doubles give 7.
            foreach (DataRow row in GetDataTableL(false).Rows)
            {
                beds += row["Lozka"].ToInt() + row["LozkaDB"].ToInt() * 2;
            }
            // Loads the hotel record whose Countrie decides which rows count as foreign below.
            CDaneObiektu.Wczytaj(false);

            foreach (DataRow row in sorted_table.Rows)
            {
                // A row counts as foreign when its symbol does not contain the hotel's country,
                // compared without case; every row also goes into the overall totals.
                if (!row["symbol"].ToString().ToLower().Contains(CDaneObiektu.rowObiekt["Countrie"].ToString().ToLower()))
                {
                    f_guests += row["osob"].ToInt();
                    f_accommodations += row["osobodoby"].ToInt();
                    f_rooms += row["pokojonocy"].ToInt();
                }
                rooms += row["pokojonocy"].ToInt();
                guests += row["osob"].ToInt();
                accommodations += row["osobodoby"].ToInt();

            }

            tab_1 = sorted_table;
        }

        /// <summary>
        /// Reads the whole const_bool table on first use and caches it; each call filters that
        /// cache by the name with spaces removed and the static hotel_id, and a name with no
        /// matching row makes Rows[0] throw.
        /// </summary>
        private static bool ConstBoolean(string what)
        {
            if (constBoolean == null)
            {
                Command com = new Command("SELECT * FROM const_bool");
                constBoolean = DataBase.Basic.ExecuteDataTable2(com);
            }
            return (bool)constBoolean.Where(x => (x["nazwa"] as string).Replace(" ", "") == what && (int)x["hotel_id"] == hotel_id).Rows[0]["bool"];
        }

        private static DataTable tab_1;
        private static string symbol;
        private static string kraj;
        private static int osob;
        private static int dni;
        private static DateTime dts;
        private static DateTime dte;
        private static int hotel_id;
        private static DataTable constBoolean;

        /// <summary>
        /// Extension returning a new table with the source's schema and only the rows matching
        /// func; Copy then Clear keeps columns and keys, ImportRow copies each match, and the
        /// source is left unchanged.
        /// </summary>
        public static DataTable Where(this DataTable dt, Func<DataRow, bool> func)
        {
            DataTable r = dt.Copy();
            r.Clear();
            foreach (DataRow row in dt.Rows)
            {
                if (func(row))
                    r.ImportRow(row);
            }
            return r;
        }
        /// <summary>
        /// Hotel the cached room table belongs to; a different CDaneObiektu.HotelID forces a
        /// reload.
        /// </summary>
        private static int lastHotelID = 0;
        private static DataTable tabPokojeL = null;

        /// <summary>
        /// Reloads the room list when wymus is true, nothing is cached yet or the hotel changed,
        /// and otherwise reuses the cache. The result is always a copy, narrowed to the rooms
        /// assigned to UsrID when that user has any.
        /// </summary>
        public static DataTable GetDataTableL(bool wymus)
        {
            if (wymus || tabPokojeL == null || lastHotelID != CDaneObiektu.HotelID)
            {
                lastHotelID = CDaneObiektu.HotelID;
                string Max = "";

                Max = "2000";
                if (Max == "" || Max == null)
                {
                    Max = "3";
                    MessageBox.Show("There are no rooms in the room registry. By default, max. 3 rooms will be shown");
                }
                string filtr = " AND (Pokoje.hotel_id = @hotel_id)";
                // With the GrafAllCom flag on, the hotel filter is dropped and the row limit
                // becomes the sum of Pokoi over active tabObiekt rows with an even NazwaObiektuID.
                if (ConstBoolean("GrafAllCom"))
                {
                    filtr = "";
                    int sum = 0;
                    foreach (DataRow row in CDaneObiektu.tabObiekt.Rows)
                    {
                        if ((bool)row["active"] && (int)row["NazwaObiektuID"] % 2 == 0)
                        {
                            sum += Convert.ToInt32(row["Pokoi"]);
                        }
                    }
                    Max = sum.ToString();
                }
                
                string SQLText_ = "";
                
                // MySQL takes LIMIT with the ?Max parameter, other databases take TOP(@Max); both
                // keep rooms with Active 1 and remont 0, ordered by Symbol.
                if (DataBase.Basic.ToString() == "CMySQL")
                {
                    SQLText_ = string.Format(@"SELECT Pokoje.*, PokojeGrupy.GrupaID, PokojeGrupy.Nazwa AS Grupa, PokojeGrupy.RoomTypeId AS RoomTypeId
FROM            Pokoje LEFT OUTER JOIN
                         PokojeGrupy ON Pokoje.PokojeGrupyID = PokojeGrupy.GrupaID
WHERE        (Pokoje.Active = 1) AND (Pokoje.remont = 0) {0}
ORDER BY Pokoje.Symbol LIMIT 0, ?Max", filtr);
                }
                else
                {
                    SQLText_ = string.Format(@"SELECT TOP ( @Max ) Pokoje.*, PokojeGrupy.GrupaID, PokojeGrupy.Nazwa AS Grupa, PokojeGrupy.RoomTypeId AS RoomTypeId
FROM            Pokoje LEFT OUTER JOIN
                         PokojeGrupy ON Pokoje.PokojeGrupyID = PokojeGrupy.GrupaID
WHERE        (Pokoje.Active = 1) AND (Pokoje.remont = 0) {0}
ORDER BY Pokoje.Symbol", filtr);
                }
                Command com = new Command(SQLText_);
                // Both parameters are added even when the hotel filter was removed.
                com.AddParameter("@Max", System.Data.SqlDbType.Int, int.Parse(Max));
                com.AddParameter("@hotel_id", System.Data.SqlDbType.TinyInt, lastHotelID);
                try
                { tabPokojeL = DataBase.Basic.ExecuteDataTable2(com); }
                catch { }
                DataColumn[] keys_ = new DataColumn[1];
                // PokojID becomes the key of the cached table.
                keys_[0] = tabPokojeL.Columns["PokojID"];
                tabPokojeL.PrimaryKey = keys_;
            }
            // The copy is what gets filtered, so rows deleted for one user stay in the cache.
            DataTable ret_ = tabPokojeL.Copy();
            DataTable tableViewForUser = GetTable();

            if (tableViewForUser != null && tableViewForUser.Rows.Count > 0)
            {
                // Rows are only marked deleted here and are removed by AcceptChanges; a user with
                // no pokoje_user rows sees every room.
                for (int i = ret_.Rows.Count - 1; i >= 0; i--)
                {
                    if (tableViewForUser.Select("pokoj_id=" + ret_.Rows[i]["PokojID"].ToString()).Length == 0)
                    {
                        ret_.Rows[i].Delete();
                    }
                }
                ret_.AcceptChanges();
            }
            return ret_;
        }
        private static DataTable tabWeek = null;
        private static int UsrID;

        /// <summary>
        /// Loads the pokoje_user rows for UsrID on the first call and returns that same table on
        /// every later call in the process.
        /// </summary>
        public static DataTable GetTable()
        {
            if (tabWeek != null)
            {
                return tabWeek;
            }
            CKWSQL.Command com = new CKWSQL.Command("SELECT * FROM pokoje_user WHERE usr_id = @usr_id");
            com.AddParameter("@usr_id", System.Data.SqlDbType.Int, UsrID);
            tabWeek = DataBase.Basic.ExecuteDataTable(com);
            return tabWeek;
        }
    }
}
