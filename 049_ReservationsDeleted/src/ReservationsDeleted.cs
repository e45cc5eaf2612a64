/*
 * Finds deleted reservation history rows that fall in a chosen date range and shows them in a
 * form. Show stores the connection in the static DataBase holder and asks for a date range in a
 * settings dialog. It then calls getData, which runs two nearly identical queries, one keyed on
 * rhi_rez_id and one on rhi_reg_id, over the same rez_histo joins. Each result gets a translated
 * status column, display column names and fewer internal columns. The results are left in two
 * static tables that Show passes to the result form. getData reads its connection only from
 * DataBase.Basic, so that must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TorsaLin;
using CKWSQL;
using System.Windows.Forms;
using System.Resources;


namespace ReservationsDeleted
{
    public static class ReservationsDeleted
    {
        /// <summary>
        /// Holds the rows that have a reservation id. Each getData call replaces it, and Show reads
        /// it right afterwards.
        /// </summary>
        static DataTable tabRezerw;
        /// <summary>
        /// Holds the rows that have an rhi_reg_id. Like tabRezerw, it is replaced on each getData
        /// call.
        /// </summary>
        static DataTable tabGrupowe;

        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaForm UstF1 = new IxvaTo.mod_statystyki.UstawieniaForm(DataBase.Basic, false, false, true, false);
            // If the dialog closes with anything other than OK, nothing is queried or shown.
            if (UstF1.ShowDialog() == DialogResult.OK)
            {
                DateTime dtStart = UstF1.dtStart.Date;
                // Adding a day makes the end of the range exclusive and still covers the whole
                // last selected day. For example, picking the 5th to the 7th gives dtStart = 5th
                // 00:00 and dtEnd = 8th 00:00, so a stay that starts on the 7th still matches
                // rhi_dataF < @DataDo.
                DateTime dtEnd = UstF1.dtEnd.Date.AddDays(1);

                int userId = UstF1.userID;
                // getData takes its connection only from DataBase.Basic, so the holder is set
                // again right before the query.
                DataBase.Basic = db;
                getData(userId, dtStart, dtEnd, hotel_id);
                IxvaTo.mod_rezerwacje.RezUsunieteForm form3 = new IxvaTo.mod_rezerwacje.RezUsunieteForm(tabRezerw, tabGrupowe, dtStart, dtEnd);
                form3.ShowDialog();
            }
        }

        public static void getData(int userID, DateTime dtStr, DateTime dtEnd, int HotelID)
        {
            // This query keeps rows that are flagged deleted (rhi_del = 1) and either overlap the
            // range (start before its end and end on or after its start) or were modified after
            // its start and up to its end. The left joins keep a row even when its user, room or
            // client is missing; those columns are then null.
            Command comd = new Command(
            @"
SELECT        rez_histo.*, Pokoje.Symbol, Users.Name, Klienci.Nazwisko, Klienci.Telefon
FROM            rez_histo LEFT OUTER JOIN
                         Users ON rez_histo.rhi_usr_id = Users.UserID LEFT OUTER JOIN
                         Pokoje ON rez_histo.rhi_pok_id = Pokoje.PokojID LEFT OUTER JOIN
                         Klienci ON rez_histo.rhi_kli_id = Klienci.KlientID
                WHERE       rhi_rez_id is NOT NULL AND rhi_del = 1
                            AND ((rhi_dataF < @DataDo AND rhi_dataT >= @DataOd)
                            OR (rhi_data <= @DataDo AND rhi_data > @DataOd))
                ORDER BY rhi_dataF");
            // ToShortDateString drops the time of day and writes the date in the current culture's
            // short date pattern, so the database layer has to turn that text back into a date.
            comd.AddParameter("@DataOd", SqlDbType.SmallDateTime, dtStr.ToShortDateString());
            comd.AddParameter("@DataDo", SqlDbType.SmallDateTime, dtEnd.ToShortDateString());

            DataTable tab = DataBase.Basic.ExecuteDataTable2(comd);
            // Status is a computed text column that is filled row by row below. It has no source
            // column.
            tab.Columns.Add("Status", System.Type.GetType("System.String"));
            foreach (DataRow row in tab.Rows)
            {
                // rhi_sta_id must be non-null and fit in a byte, or Convert.ToByte throws. Codes 0
                // to 5 map to resource keys; for example, code 3 becomes the text stored under
                // "Status_Zajety". Any other code gives an empty string.
                switch (Convert.ToByte(row["rhi_sta_id"]))
                {
                    case 0: row["Status"] = T("Status_Rezerwacja"); break;
                    case 1: row["Status"] = T("Status_RezerwacjaPotw"); break;
                    case 3: row["Status"] = T("Status_Zajety"); break;
                    case 2: row["Status"] = T("Status_KlientNiePrzyjechal"); break;
                    case 4: row["Status"] = T("Status_Zakonczona"); break;
                    case 5: row["Status"] = T("Status_Anulowana"); break;
                    default: row["Status"] = ""; break;
                }
            }


            // This query is the same as the first except that it requires rhi_reg_id instead of
            // rhi_rez_id. A row that has both ids appears in both tables.
            comd = new Command(
                @"
SELECT        rez_histo.*, Pokoje.Symbol, Users.Name, Klienci.Nazwisko, Klienci.Telefon
FROM            rez_histo LEFT OUTER JOIN
                         Users ON rez_histo.rhi_usr_id = Users.UserID LEFT OUTER JOIN
                         Pokoje ON rez_histo.rhi_pok_id = Pokoje.PokojID LEFT OUTER JOIN
                         Klienci ON rez_histo.rhi_kli_id = Klienci.KlientID
                WHERE       rhi_reg_id IS NOT NULL AND rhi_del = 1 
                            AND ((rhi_dataF < @DataDo AND rhi_dataT >= @DataOd)
                            OR (rhi_data <= @DataDo AND rhi_data > @DataOd))
                ORDER BY rhi_dataF");
            comd.AddParameter("@DataOd", SqlDbType.SmallDateTime, dtStr.ToShortDateString());
            comd.AddParameter("@DataDo", SqlDbType.SmallDateTime, dtEnd.ToShortDateString());

            DataTable tab2 = DataBase.Basic.ExecuteDataTable2(comd);
            tab2.Columns.Add("Status", System.Type.GetType("System.String"));
            foreach (DataRow row in tab2.Rows)
            {
                switch (Convert.ToByte(row["rhi_sta_id"]))
                {
                    case 0: row["Status"] = T("Status_Rezerwacja"); break;
                    case 1: row["Status"] = T("Status_RezerwacjaPotw"); break;
                    case 3: row["Status"] = T("Status_Zajety"); break;
                    case 2: row["Status"] = T("Status_KlientNiePrzyjechal"); break;
                    case 4: row["Status"] = T("Status_Zakonczona"); break;
                    case 5: row["Status"] = T("Status_Anulowana"); break;
                    default: row["Status"] = ""; break;
                }
            }



            
            // AcceptChanges marks the Status edits as committed, so the rows in tab read as
            // Unchanged. tab2 is not passed through this call.
            tab.AcceptChanges();

            // Renaming needs every listed column to exist. The name indexer returns null for an
            // unknown name, which makes the assignment throw.
            tab.Columns["rhi_rez_id"].ColumnName = "Reservation ID";
            tab.Columns["rhi_dataF"].ColumnName = "Date from";
            tab.Columns["rhi_dataT"].ColumnName = "Date to";
            tab.Columns["rhi_cena"].ColumnName = "Price";
            tab.Columns["rhi_wplata"].ColumnName = "Payment";
            tab.Columns["rhi_data"].ColumnName = "Modyfication Date";
            tab.Columns["Symbol"].ColumnName = "Room symbol";
            tab.Columns["Name"].ColumnName = "User";
            tab.Columns["Nazwisko"].ColumnName = "Name and surname";
            tab.Columns["Telefon"].ColumnName = "Phone";
            tab.Columns["Status"].ColumnName = "Reservation status";

            // Removal comes after the status loop because that loop reads rhi_sta_id.
            // Columns.Remove throws if a name is missing, and any rez_histo column not listed here
            // stays in the table.
            tab.Columns.Remove("rhi_id");
            tab.Columns.Remove("rhi_reg_id");
            tab.Columns.Remove("rhi_pok_id");
            tab.Columns.Remove("rhi_kli_id");
            tab.Columns.Remove("rhi_pak_id");
            tab.Columns.Remove("rhi_usr_id");
            tab.Columns.Remove("rhi_sta_id");
            tab.Columns.Remove("rhi_sposob");
            tab.Columns.Remove("rhi_osob0");
            tab.Columns.Remove("rhi_osob1");
            tab.Columns.Remove("rhi_osob2");
            tab.Columns.Remove("rhi_osob3");
            tab.Columns.Remove("rhi_uwagi");
            tab.Columns.Remove("rhi_del");

            //Group Table
            tab2.Columns["rhi_rez_id"].ColumnName = "Reservation ID";
            tab2.Columns["rhi_dataF"].ColumnName = "Date from";
            tab2.Columns["rhi_dataT"].ColumnName = "Date to";
            tab2.Columns["rhi_cena"].ColumnName = "Price";
            tab2.Columns["rhi_wplata"].ColumnName = "Payment";
            tab2.Columns["rhi_data"].ColumnName = "Modyfication Date";
            tab2.Columns["Symbol"].ColumnName = "Room symbol";
            tab2.Columns["Name"].ColumnName = "User";
            tab2.Columns["Nazwisko"].ColumnName = "Name and surname";
            tab2.Columns["Telefon"].ColumnName = "Phone";
            tab2.Columns["Status"].ColumnName = "Reservation status";

            // The table is selected by rhi_reg_id, yet that column is dropped here. Its
            // "Reservation ID" column comes from rhi_rez_id.
            tab2.Columns.Remove("rhi_id");
            tab2.Columns.Remove("rhi_reg_id");
            tab2.Columns.Remove("rhi_pok_id");
            tab2.Columns.Remove("rhi_kli_id");
            tab2.Columns.Remove("rhi_pak_id");
            tab2.Columns.Remove("rhi_usr_id");
            tab2.Columns.Remove("rhi_sta_id");
            tab2.Columns.Remove("rhi_sposob");
            tab2.Columns.Remove("rhi_osob0");
            tab2.Columns.Remove("rhi_osob1");
            tab2.Columns.Remove("rhi_osob2");
            tab2.Columns.Remove("rhi_osob3");
            tab2.Columns.Remove("rhi_uwagi");
            tab2.Columns.Remove("rhi_del");

            // The static fields are set only after both tables are fully shaped, so the form
            // always receives the final columns.
            tabRezerw = tab;
            tabGrupowe = tab2;
        }

        /// <summary>
        /// Uses the same resource set as ReservationsDeletedReport, named from that type's
        /// namespace plus ".ReservationsDeletedReport". GetString returns null when a key is
        /// missing.
        /// </summary>
        private static readonly ResourceManager LocRm = new ResourceManager(typeof(ReservationsDeletedReport).Namespace + ".ReservationsDeletedReport", typeof(ReservationsDeleted).Assembly);

        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
    }

    /// <summary>
    /// Static holder for the connection shared by Show and getData. It stays null until Show sets
    /// it.
    /// </summary>
    internal static class DataBase
    {
        private static CAbstractDataBase dataBase;

        public static CAbstractDataBase Basic
        {
            get { return DataBase.dataBase; }
            set { DataBase.dataBase = value; }
        }
    }
}
