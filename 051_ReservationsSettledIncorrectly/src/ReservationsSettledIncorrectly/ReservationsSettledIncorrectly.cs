/*
 * Builds a settlement table for one hotel and a date range and shows it in a grid. Show stores the
 * connection in DataBase.Basic, asks for the dates in a settings form, runs getData and then
 * renames the columns through resources. getData loads the reservations that overlap the range and
 * adds one decimal column per payment form plus Pozostalo. It then books each document amount into
 * its payment column and subtracts it from the reservation's payments. Documents issued to a group
 * go to a summary row for that group. The tables are held in static fields: tab_1 is filled by
 * getData and read by Show, and formyPlatnosci is loaded once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CKWSQL;
using System.Data;
using TorsaLin;
using IxvaTo.mod_statystyki;
using System.Windows.Forms;

using System.Reflection;
using System.Resources;

namespace ReservationsSettledIncorrectly
{
    

    /// <summary>
    /// DataBase.Basic must be set before getData or GetFormyPlatnosciTable runs, since both query
    /// through it.
    /// </summary>
    public static class ReservationsSettledIncorrectly
    {
        /// <summary>
        /// Metoda przyjmuje połączenie do bazy oraz identyfikator hotelu oraz uruchamia raport z polami formularza
        /// </summary>
        /// <param name="db">Obiekt połączenia do bazy danych</param>
        public static void Show(CAbstractDataBase db, int hotel_id,String path)
        {
            // The connection is stored first, because the settings form and every query below read
            // it from DataBase.Basic.
            DataBase.Basic = db;

            IxvaTo.mod_statystyki.UstawieniaForm frm = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, false, true, false);
            // If the dialog is cancelled, the method returns before any query runs and before the
            // grid opens.
            if (frm.ShowDialog() != DialogResult.OK) { return; }
            
            DateTime dtStart = frm.dtStart.Date;
            // The end is made exclusive by adding a day; the queries compare DataOd with < against
            // it, so a stay starting on the chosen last day is still included.
            DateTime dtEnd = frm.dtEnd.AddDays(1);
            int userId = frm.userID;
            

            getData(dtStart, dtEnd, hotel_id);

            // Column names are replaced by their resource translations. T returns null for a key
            // with no resource entry.
            foreach (DataColumn c in tab_1.Columns)
            {
                c.ColumnName = T(c.ColumnName);
            }


            GridViewForm form = new IxvaTo.mod_statystyki.GridViewForm(tab_1);
            form.ShowDialog();
        }

        /// <summary>
        /// Result of the latest getData call, which Show reads right after calling it.
        /// </summary>
        private static DataTable tab_1;

        /// <summary>
        /// Wybiera dane z bazy danych na wejściu dostaje datę początkową i końcową oraz identyfikator hotelu
        /// </summary>
        /// <param name="dtStr">Początek wyszukiwania</param>
        /// <param name="dtEnd">Koniec wyszukiwania</param>
        /// <param name="HotelID">Identyfikator hotelu</param>
        public static void getData(DateTime dtStr, DateTime dtEnd, int HotelID)
        {
            // The payment forms decide which amount columns are added and the name each document
            // payment is booked under.
            DataTable formyPlatnosci = GetFormyPlatnosciTable();

            Command cmd;

            // Selects the hotel's reservations that overlap the range: they start before the
            // exclusive end and end on or after the start. The LEFT JOIN leaves GrupaID null for
            // ungrouped reservations, and a reservation in several groups gives one row per group.
            // SumWplat adds the two payment columns.
            cmd = new Command(@"
select Rezerwacje.RezerwacjaID, GrupyRezerwacje.GrupaID, Rezerwacje.DataOd, Rezerwacje.DataDo, Klienci.Nazwisko, Rezerwacje.Cena, Rezerwacje.Wplata+Rezerwacje.WplataZaliczka as SumWplat
FROM            Rezerwacje INNER JOIN 
Klienci on Rezerwacje.KlientID=Klienci.KlientID INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID LEFT OUTER JOIN
                         GrupyRezerwacje ON Rezerwacje.RezerwacjaID = GrupyRezerwacje.RezerwacjaID
WHERE        (Pokoje.hotel_id = @hotel_id)  AND (Rezerwacje.DataOd < @DataDo) AND (Rezerwacje.DataDo >= @DataOd)");
            cmd.AddParameter("@DataOd", SqlDbType.DateTime, dtStr);
            cmd.AddParameter("@DataDo", SqlDbType.DateTime, dtEnd);
            cmd.AddParameter("@hotel_id", SqlDbType.Int, HotelID);
            DataTable rezTable = DataBase.Basic.ExecuteDataTable2(cmd);
            // DataDo is writable only while its dates are shifted below; it is made read-only
            // again once the groups are processed.
            rezTable.Columns["DataDo"].ReadOnly = false;
            foreach (DataRow r in formyPlatnosci.Rows)
            {
                // One decimal column per payment form, named after Nazwa and starting at 0. A
                // repeated Nazwa makes Columns.Add throw DuplicateNameException.
                DataColumn c = new DataColumn(r["Nazwa"].ToString(), typeof(decimal));
                c.DefaultValue = 0;
                rezTable.Columns.Add(c);
            }
            // Pozostalo starts at SumWplat, and each document payment is subtracted from it. With
            // SumWplat 500 and a 300 cash document, the cash column holds 300 and Pozostalo holds
            // 200.
            DataColumn col = new DataColumn("Pozostalo", typeof(decimal));
            col.DefaultValue = 0;
            rezTable.Columns.Add(col);

            foreach (DataRow r in rezTable.Rows)
            {
                // The end date shown is the stored DataDo plus one day.
                r["DataDo"] = ((DateTime)r["DataDo"]).AddDays(1);
                r["Pozostalo"] = r["SumWplat"];
            }
            

            
            // Documents linked directly to a reservation, with dok_typ below 30, under the same
            // hotel and overlap filter as the reservations.
            cmd = new Command(@"
select Rezerwacje.RezerwacjaID,
dok_id,dok_typ, dok_dodok_id, dok_nrpelny, dok_datawyst, dok_platnosc1_id, dok_platnosc2_id,
dok_wbrutto1, dok_wbrutto2,dok_rez_id, dok_datautw, dok_hotel_id from dok_dokument 
join Rezerwacje on dok_rez_id=Rezerwacje.RezerwacjaID INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID
WHERE        (Pokoje.hotel_id = @hotel_id) AND (dok_dokument.dok_typ < 30)
    AND (Rezerwacje.DataOd < @DataDo) AND (Rezerwacje.DataDo >= @DataOd)
");
            cmd.AddParameter("@DataOd", SqlDbType.DateTime, dtStr);
            cmd.AddParameter("@DataDo", SqlDbType.DateTime, dtEnd);
            cmd.AddParameter("@hotel_id", SqlDbType.Int, HotelID);
            DataTable dok_tab = UsunFakturyZParagonu(DataBase.Basic.ExecuteDataTable2(cmd));
            
            // Documents issued to a reservation group. The GROUP BY folds the copies that arise
            // when several member reservations join the same document.
            cmd = new Command(@"
select GrupyRezerwacje.GrupaID,
dok_id,dok_typ, dok_dodok_id, dok_nrpelny, dok_datawyst, dok_platnosc1_id, dok_platnosc2_id,
dok_wbrutto1, dok_wbrutto2 from Rezerwacje INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID    INNER JOIN
                         GrupyRezerwacje ON Rezerwacje.RezerwacjaID = GrupyRezerwacje.RezerwacjaID   INNER JOIN
                        dok_dokument on dok_rezgrup_id=GrupyRezerwacje.GrupaID
WHERE        (Pokoje.hotel_id = @hotel_id) AND (dok_dokument.dok_typ < 30)
    AND (Rezerwacje.DataOd < @DataDo) AND (Rezerwacje.DataDo >= @DataOd)
GROUP BY GrupyRezerwacje.GrupaID, dok_id,dok_typ, dok_dodok_id, dok_nrpelny, dok_datawyst, dok_platnosc1_id, dok_platnosc2_id, dok_wbrutto1, dok_wbrutto2
");
            cmd.AddParameter("@DataOd", SqlDbType.DateTime, dtStr);
            cmd.AddParameter("@DataDo", SqlDbType.DateTime, dtEnd);
            cmd.AddParameter("@hotel_id", SqlDbType.Int, HotelID);
            DataTable dokGrupowe = DataBase.Basic.ExecuteDataTable2(cmd);
            dokGrupowe = UsunFakturyZParagonu(dokGrupowe);

            foreach (DataRow r in dok_tab.Rows)
            {
                // Takes the first row with this RezerwacjaID. Documents pass the same hotel and
                // date filter as the reservations, so a row for it is expected.
                DataRow matchTableRow = rezTable.Select("RezerwacjaID=" + r["RezerwacjaID"])[0];

                // An empty string means the payment id is DBNull, and that part of the document is
                // skipped.
                if (r["dok_platnosc1_id"].ToString() != "")
                {
                    // Column 1 of the matching payment-form row is used as the name, so it has to
                    // equal one of the Nazwa column names added above.
                    string columnName = formyPlatnosci.Select("FormyPlatnosciId=" + r["dok_platnosc1_id"].ToString())[0][1].ToString();

                    // The value is parsed from text because the cell is either the 0 default or an
                    // earlier sum.
                    decimal value1 = decimal.Parse(matchTableRow[columnName].ToString());
                    decimal value2 = decimal.Parse(r["dok_wbrutto1"].ToString());
                    matchTableRow[columnName] = value1 + value2;
                    matchTableRow["Pozostalo"] = (decimal)matchTableRow["Pozostalo"] - value2;
                }

                // The second payment of a split document is booked the same way, against
                // dok_wbrutto2.
                if (r["dok_platnosc2_id"].ToString() != "")
                {
                    string columnName = formyPlatnosci.Select("FormyPlatnosciId=" + r["dok_platnosc2_id"].ToString())[0][1].ToString();

                    decimal value1 = decimal.Parse(matchTableRow[columnName].ToString());
                    decimal value2 = decimal.Parse(r["dok_wbrutto2"].ToString());
                    matchTableRow[columnName] = value1 + value2;
                    matchTableRow["Pozostalo"] = (decimal)matchTableRow["Pozostalo"] - value2;
                }
            }

            foreach (DataRow r in dokGrupowe.Rows) // uzupełnanie dokumentami grupowymi
            {
                // All reservation rows of the group, used below to build the summary row.
                DataRow[] match = rezTable.Select("GrupaID=" + r["GrupaID"]);
                DataRow matchTableRow;
                // The group's summary row is the one with a null RezerwacjaID. An earlier document
                // of the same group may already have created it, and then it is reused.
                if (rezTable.Select("GrupaID=" + r["GrupaID"] + " AND RezerwacjaID is NULL").Length == 1)
                {
                    matchTableRow = rezTable.Select("GrupaID=" + r["GrupaID"] + " AND RezerwacjaID is NULL")[0];
                }
                else
                {
                    // Otherwise a summary row is built: dates and name come from the first member,
                    // while Cena and SumWplat are summed over all members. Members with Cena 200
                    // and 300 and payments of 100 and 150 give Cena 500 and SumWplat = Pozostalo =
                    // 250.
                    matchTableRow = rezTable.NewRow();
                    matchTableRow["GrupaID"] = match[0]["GrupaID"];
                    matchTableRow["DataOd"] = match[0]["DataOd"];
                    matchTableRow["DataDo"] = match[0]["DataDo"];
                    matchTableRow["Nazwisko"] = match[0]["Nazwisko"];
                    decimal cena = 0;
                    decimal sumatotal = 0;

                    foreach (DataRow rmatch in match)
                    {
                        cena += (decimal)rmatch["Cena"];
                        sumatotal += (decimal)rmatch["SumWplat"];
                    }
                    matchTableRow["Cena"] = cena;
                    matchTableRow["SumWplat"] = matchTableRow["Pozostalo"] = sumatotal;
                    rezTable.Rows.Add(matchTableRow);
                }


                // Group document amounts are booked into the summary row exactly as direct
                // documents are booked into reservations.
                if (r["dok_platnosc1_id"].ToString() != "")
                {
                    string columnName = formyPlatnosci.Select("FormyPlatnosciId=" + r["dok_platnosc1_id"].ToString())[0][1].ToString();

                    decimal value1 = decimal.Parse(matchTableRow[columnName].ToString());
                    decimal value2 = decimal.Parse(r["dok_wbrutto1"].ToString());
                    matchTableRow[columnName] = value1 + value2;
                    matchTableRow["Pozostalo"] = (decimal)matchTableRow["Pozostalo"] - value2;

                }
                if (r["dok_platnosc2_id"].ToString() != "")
                {
                    string columnName = formyPlatnosci.Select("FormyPlatnosciId=" + r["dok_platnosc2_id"].ToString())[0][1].ToString();

                    decimal value1 = decimal.Parse(matchTableRow[columnName].ToString());
                    decimal value2 = decimal.Parse(r["dok_wbrutto2"].ToString());
                    matchTableRow[columnName] = value1 + value2;
                    matchTableRow["Pozostalo"] = (decimal)matchTableRow["Pozostalo"] - value2;
                }

            }

            // DataDo goes back to read-only once no more rows are added.
            rezTable.Columns["DataDo"].ReadOnly = true;
            //USUWAM DUPLIKATY



            for (int i = rezTable.Rows.Count - 1; i >= 0; i--)
            {
                // Drops a member reservation when its group has a summary row and no document
                // names it directly, so its amounts appear only in the summary.
                if (rezTable.Rows[i]["GrupaID"] != DBNull.Value
                  && rezTable.Rows[i]["RezerwacjaID"] != DBNull.Value
                  && rezTable.Select("GrupaID=" + rezTable.Rows[i]["GrupaID"] + " AND RezerwacjaID is NULL").Length == 1
                  && dok_tab.Select("RezerwacjaID=" + rezTable.Rows[i]["RezerwacjaID"]).Length == 0)
                {
                    rezTable.Rows[i].Delete();
                }
            }
            // Publishes the result for Show.
            tab_1 = rezTable;
        }

        /// <summary>
        /// Cache filled on the first call and reused for the rest of the process.
        /// </summary>
        private static DataTable formyPlatnosci;
        private static DataTable GetFormyPlatnosciTable()
        {
            if (formyPlatnosci != null)
            {
                return formyPlatnosci;
            }
            Command cmd = new Command("SELECT * FROM formyplatnosci");
            formyPlatnosci = DataBase.Basic.ExecuteDataTable2(cmd);
            return formyPlatnosci;
        }

        /// <summary>
        /// Metoda zwraca widok dokumentów dla rezerwacji bez dokumentów wystawionych jako duplikat lub paragon po fakturze
        /// </summary>
        /// <param name="tab">Tabela dokumentów</param>
        /// <returns>Zwraca widok dokumentów dla rezerwacji bez dokumentów wystawionych jako duplikat lub paragon po fakturze</returns>
        public static DataTable UsunFakturyZParagonu(DataTable tab)
        {
            // Works on a copy, so the caller's table is left as it was.
            DataTable retTab = tab.Copy();
            List<DataRow> validRows = new List<DataRow>();

            foreach (DataRow r in retTab.Rows)
            {
                // Rows with dok_typ 3, 23, 4 or 24 are marked for removal.
                if (r["dok_typ"].ToString() == "3" || r["dok_typ"].ToString() == "23" || r["dok_typ"].ToString() == "4" || r["dok_typ"].ToString() == "24")
                {
                    validRows.Add(r);
                }

                // For dok_typ 1 or 21, the document named by dok_dodok_id is removed and the row
                // itself kept. A type 1 row pointing to dok_id 10 removes row 10.
                if (r["dok_typ"].ToString() == "1" || r["dok_typ"].ToString() == "21")
                {
                    if (r["dok_dodok_id"].ToString() != "")
                    {
                        // The Contains check stops the same row from being listed twice when
                        // several rows refer to it. Select()[0] needs the referenced document to
                        // be in this same table.
                        if (!validRows.Contains(retTab.Select("dok_id=" + r["dok_dodok_id"])[0]))
                        {
                            validRows.Add(retTab.Select("dok_id=" + r["dok_dodok_id"])[0]);
                        }
                    }
                }

            }

            // Rows are removed only after the scan, because changing Rows during the foreach would
            // break the enumeration.
            foreach (DataRow r in validRows)
            {
                retTab.Rows.Remove(r);
            }

            // Commits the removals, so the returned table holds no pending row states.
            retTab.AcceptChanges();

            return retTab;
        }

        /// <summary>
        /// Metoda do tłumaczenia nazw
        /// </summary>
        /// <param name="nazwa">Nazwa do przetłumaczenia</param>
        /// <returns>Zwraca przetłumaczoną nazwę</returns>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
        /// <summary>
        /// Uses the same resource base name as the report class, so both classes translate from one
        /// set of entries.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager("ReservationsSettledIncorrectly.ReservationsSettledIncorrectlyReport", typeof(ReservationsSettledIncorrectlyReport).Assembly);
    }
}
