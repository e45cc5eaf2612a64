/*
 * Runs the SQL behind the reservation activity report and returns three named DataTables:
 * reservations added, modified and deleted in a date range for one hotel. Every query reads the
 * shared static context, From, To and hotel_id, so these must be set before any Get method is
 * called. ReservationsActivities.Generate sets them, and getReport then calls the three getters in
 * turn. The added and modified results each merge a query on current reservations with a query on
 * history rows flagged rhi_del=1, copying rows by position into one table.
 */
using CKWSQL;
using System;
using System.Data;

namespace ReservationActivitiesReport
{
    static class DataLayer
    {
        /// <summary>
        /// These are shared by every query and are static, so values from the last Generate call
        /// stay in force until overwritten.
        /// </summary>
        public static CAbstractDataBase context { get; internal set; }
        public static DateTime From { get; internal set; }
        public static DateTime To { get; internal set; }
        internal static int hotel_id;

        #region Statements
        internal static void PrepareData()
        {
          
        }
        #endregion
        #region Data Methods
        internal static DataTable GetNewReservations()
        {
            // The first part takes reservations whose DataUtworzenia falls in the inclusive range
            // From..To, joined to the customer and to a room of the selected hotel. The inner
            // joins drop reservations with no matching customer or no room in that hotel.
            var command = new Command("SELECT Rezerwacje.DataUtworzenia CreationDate, Rezerwacje.KlientID CustomerID, Rezerwacje.RezerwacjaID ReservationID, DataOd [From], DataDo [To], \r\n" +
                                        "Rezerwacje.PokojID RoomID, Klienci.Nazwisko Name, Klienci.Telefon Phone, Rooms.Symbol Room\r\n" +
                                       "            FROM Rezerwacje\r\n" +
                                       "            INNER JOIN Klienci ON Rezerwacje.KlientID = Klienci.KlientID\r\n" +
                                       "            INNER JOIN (SELECT * FROM Pokoje WHERE hotel_id = @hotel_id) Rooms ON Rezerwacje.PokojID = Rooms.PokojID\r\n" +
                                       "            WHERE DataUtworzenia >= @From AND DataUtworzenia <= @To\r\n" +
                                       "            ORDER BY DataUtworzenia");
            command.AddParameter("@From", SqlDbType.DateTime, From);
            command.AddParameter("@To", SqlDbType.DateTime, To);
            command.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            var table = context.ExecuteDataTable2(command);
            // The second part takes history rows with rhi_del=1 whose rhi_data is in the range. It
            // selects the same nine columns in the same order so they can be appended
            // positionally.
            command = new Command("SELECT rez_histo.rhi_data CreationDate, rez_histo.rhi_kli_id CustomerID, rez_histo.rhi_rez_id ReservationID, \r\n" +
                                       "                      rhi_dataF [From], rhi_dataT [To], rez_histo.rhi_pok_id RoomID, Klienci.Nazwisko Name, Klienci.Telefon Phone, Rooms.Symbol Room\r\n" +
                                       "            FROM rez_histo\r\n" +
                                       "            INNER JOIN Klienci ON rez_histo.rhi_kli_id = Klienci.KlientID\r\n" +
                                       "            INNER JOIN (SELECT * FROM Pokoje WHERE hotel_id = @hotel_id) Rooms ON rez_histo.rhi_pok_id = Rooms.PokojID\r\n" +
                                       "            WHERE rez_histo.rhi_data >= @From AND rez_histo.rhi_data <= @To AND rhi_del=1\r\n" +
                                       "            ORDER BY rez_histo.rhi_data");
            command.AddParameter("@From", SqlDbType.DateTime, From);
            command.AddParameter("@To", SqlDbType.DateTime, To);
            command.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            // Appended rows follow the first query's rows, so the merged table is sorted within
            // each part but not across them.
            foreach (DataRow row in context.ExecuteDataTable2(command).Rows)
            {
                var newRow = table.NewRow();
                // ItemArray copies values by column position, not by name, so both SELECT lists
                // must keep matching order and types.
                newRow.ItemArray = row.ItemArray;
                table.Rows.Add(newRow);
            }
            // This name must match the data source that getReport enables in the report.
            table.TableName = "AddedReservations";

            // Copy returns a new table with the same schema, name and rows.
            return table.Copy();
        }
        internal static DataTable GetModifiedReservations()
        {
            // Selects log entries whose opis starts with 030, 035 or 036 and whose date is in the
            // inclusive range. Each is joined to the current reservation, its customer and a room
            // of the selected hotel, and the raw opis comes back as Description.
            var command = new Command("SELECT log_rez.data CreationDate, Rezerwacje.KlientID CustomerID, RezerwacjaID ReservationID, DataOd [From], DataDo [To], Rezerwacje.PokojID RoomID, Klienci.Nazwisko Name, Klienci.Telefon Phone, Rooms.Symbol Room, log_rez.opis Description\r\n" +
                                       "            FROM log_rez\r\n" +
                                       "            INNER JOIN Rezerwacje ON log_rez.rez_id = Rezerwacje.RezerwacjaID\r\n" +
                                       "            INNER JOIN Klienci ON Rezerwacje.KlientID = Klienci.KlientID\r\n" +
                                       "            INNER JOIN (SELECT * FROM Pokoje WHERE hotel_id = @hotel_id) Rooms ON Rezerwacje.PokojID = Rooms.PokojID\r\n" +
                                       "            WHERE (SUBSTRING(log_rez.opis, 1, 3) = '035' OR SUBSTRING(log_rez.opis, 1, 3) = '036' OR SUBSTRING(log_rez.opis, 1, 3) = '030') AND \r\n" +
                                       "            log_rez.data >= @From AND log_rez.data <= @To\r\n" +
                                       "            ORDER BY DATA");
            command.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            command.AddParameter("@From", SqlDbType.DateTime, From);
            command.AddParameter("@To", SqlDbType.DateTime, To);
            var table_1 = context.ExecuteDataTable2(command);
            // Clone copies only the schema, giving an empty table that both result sets are
            // rewritten into.
            var table = table_1.Clone();
            PrepareModefiedReservation(ref table, table_1);
            // Uses the same log filter but joins to history rows flagged rhi_del=1 instead of
            // current reservations. It keeps the same ten columns in the same order.
            command = new Command(@"SELECT log_rez.data CreationDate, rez_histo.rhi_kli_id CustomerID, rez_histo.rhi_rez_id ReservationID, rhi_dataF [From], rhi_dataT [To], rez_histo.rhi_pok_id RoomID, Klienci.Nazwisko Name, Klienci.Telefon Phone, Rooms.Symbol Room, log_rez.opis Description
            FROM log_rez
            INNER JOIN rez_histo ON log_rez.rez_id = rez_histo.rhi_rez_id
            INNER JOIN Klienci ON rez_histo.rhi_kli_id = Klienci.KlientID
            INNER JOIN (SELECT * FROM Pokoje WHERE hotel_id = @hotel_id) Rooms ON rez_histo.rhi_pok_id = Rooms.PokojID
            WHERE (SUBSTRING(log_rez.opis, 1, 3) = '035' OR SUBSTRING(log_rez.opis, 1, 3) = '036' OR SUBSTRING(log_rez.opis, 1, 3) = '030') AND 
            log_rez.data >= @From AND log_rez.data <= @To AND rhi_del=1
            ORDER BY DATA");
            command.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            command.AddParameter("@From", SqlDbType.DateTime, From);
            command.AddParameter("@To", SqlDbType.DateTime, To);
            var table_2 = context.ExecuteDataTable2(command);
            PrepareModefiedReservation(ref table, table_2);
            table.TableName = "ModifiedReservations";
            return table;
        }
        /// <summary>
        /// Turns each raw log row into a readable one and appends it to modifiedReservations.
        /// Description is split on tabs: field 0 is the code, field 1 is written as the new value
        /// and field 2 as the old one, so "030&lt;tab&gt;B12&lt;tab&gt;A07" becomes "The room A07
        /// was changed to room B12". An unknown code leaves an empty description. A recognised code
        /// with fewer than three fields makes split[2] throw IndexOutOfRangeException.
        /// </summary>
        private static void PrepareModefiedReservation(ref DataTable modifiedReservations, DataTable modifications)
        {
            foreach (DataRow row in modifications.Rows)
            {
                DataRow newRow = modifiedReservations.NewRow();
                string description=string.Empty;
                string[] split = row["Description"].ToString().Split('\t');
                switch (split[0])
                {
                    case "030":
                        description = string.Format("The room {0} was changed to room {1}", split[2], split[1]);
                        break;
                    case "035":
                        description = string.Format("The start date {0} was changed to {1}", split[2], split[1]);
                        break;
                    case "036":
                        description = string.Format("The end date {0} was changed to {1}", split[2], split[1]);
                        break;
                    default:
                        break;
                }
                // This overwrites Description in the source row too, before its values are copied
                // by position.
                row["Description"] = description;
                newRow.ItemArray = row.ItemArray;
                modifiedReservations.Rows.Add(newRow);

            }
        }
        internal static DataTable GetDeletedReservations()
        {
            // Selects history rows flagged rhi_del=1 that have a reservation id and an rhi_data in
            // the inclusive range. Although the joins are outer, the Pokoje.hotel_id condition in
            // WHERE drops rows with no matching room. CustomerID is taken from rhi_usr_id, rows
            // are ordered by rhi_dataF, and there is no RoomID column.
            var command = new Command(@"SELECT 
            rez_histo.rhi_data CreationDate, rez_histo.rhi_usr_id CustomerID, rez_histo.rhi_rez_id ReservationID, rez_histo.rhi_dataF [From], rez_histo.rhi_dataT [To], 
            Nazwisko Name, Telefon Phone, Pokoje.Symbol Room
            FROM rez_histo
            LEFT OUTER
            JOIN
             Users ON rez_histo.rhi_usr_id = Users.UserID
            LEFT OUTER
            JOIN
             Pokoje ON rez_histo.rhi_pok_id = Pokoje.PokojID
            LEFT OUTER
            JOIN
             Klienci ON rez_histo.rhi_kli_id = Klienci.KlientID
            WHERE rhi_rez_id IS NOT NULL AND rhi_del = 1 AND rhi_data <= @To AND rhi_data >= @From and Pokoje.hotel_id = @hotel_id
            ORDER BY rhi_dataF");
            command.AddParameter("@From", SqlDbType.DateTime, From);
            command.AddParameter("@To", SqlDbType.DateTime, To);
            command.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            var table = context.ExecuteDataTable(command);
            table.TableName = "DeletedReservations";
            return table;
        }
        #endregion
    }
}
