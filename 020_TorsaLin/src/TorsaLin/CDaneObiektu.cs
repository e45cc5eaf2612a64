/*
 * Loads every row of NazwaObiektu into a shared static table, tags each row with extra columns,
 * and keeps one selected row, rowObiekt, from which the Hotel* properties read address and contact
 * fields. A full Wczytaj must run before a refresh or Popraw, since both read tabObiekt. Popraw
 * sets the added active and datekey columns on an ID and the ID after it. Each Hotel* property
 * falls back to a fixed placeholder when there is no selected row or no such column.
 */
using System;
using System.Data;
using CKWSQL;

namespace TorsaLin
{
    public class CDaneObiektu
    {
        public static DataTable tabObiekt;

        public static DataRow rowFirma;
        public static DataRow rowObiekt;
        /// <summary>
        /// Returns 1 while no row is selected; an ID above 255 makes Convert.ToByte throw.
        /// </summary>
        public static byte HotelID
        {
            get 
            {
                if (rowObiekt == null)
                    return 1;
                return Convert.ToByte(rowObiekt["NazwaObiektuID"]);
            }
        }

         private static CAbstractDataBase dataBase;

        public static CAbstractDataBase DataBase
        {
            get { return CDaneObiektu.dataBase; }
            set { CDaneObiektu.dataBase = value; }
        }
         /// <summary>
         /// With tylkoOdswiez true, the values of existing rows are overwritten in place; otherwise
         /// the table is replaced and the selected row is chosen again.
         /// </summary>
         public static void Wczytaj(bool tylkoOdswiez)
        {
            // Read before the reload and used to select the row with the same ID afterwards.
            int FirmaID = HotelID;
            string zapytanie = "SELECT * FROM  [NazwaObiektu] WHERE NazwaObiektuID >= 0 ORDER BY [NazwaObiektuID]";

         DataTable tmp = DataBase.ExecuteDataTable(zapytanie);

            

            if (tylkoOdswiez)
            {
                // Rows are matched by position and ID. If a row is removed in the database, the
                // later indices shift, the IDs no longer agree and those rows are skipped; rows
                // beyond the old count are never added.
                for (int i = 0; i < tmp.Rows.Count; i++)
                {
                    if (tabObiekt.Rows.Count > i && Convert.ToInt32(tabObiekt.Rows[i]["NazwaObiektuID"]) == Convert.ToInt32(tmp.Rows[i]["NazwaObiektuID"]))
                    {
                        // j stops at the query's column count, so the added firma, active and
                        // datekey columns keep their values.
                        for (int j = 0; j < tmp.Columns.Count; j++)
                        {
                            tabObiekt.Rows[i][j] = tmp.Rows[i][j];
                        }
                    }
                }
            }
            else
            {
                tabObiekt = tmp;
                 tabObiekt.Columns.Add(new DataColumn("firma", System.Type.GetType("System.Boolean")));
                tabObiekt.Columns.Add(new DataColumn("active", System.Type.GetType("System.Boolean")));
                tabObiekt.Columns.Add(new DataColumn("datekey", System.Type.GetType("System.DateTime")));

                 foreach (DataRow row in tabObiekt.Rows)
                {
                    // Even IDs count as firma. For IDs 0, 1, 2 and 3, rows 0 and 2 get true and
                    // rows 1 and 3 get false.
                    if (Convert.ToInt32(row["NazwaObiektuID"]) % 2 == 0)
                    {
                        row["firma"] = true;
                    }
                    else
                    {
                        row["firma"] = false;
                    }
                    row["active"] = false;
                }

                if (tabObiekt.Rows.Count == 0)
                {
                    rowObiekt = null;
                }
                else if (tabObiekt.Rows.Count == 1)
                {
                    rowObiekt = tabObiekt.Rows[0];
                }
                else
                {
                    // If no ID matches the earlier HotelID, rowObiekt keeps its previous value. On
                    // a first load that value is null, so HotelID was 1 and the row with ID 1 is
                    // chosen if it exists.
                    foreach (DataRow row in tabObiekt.Rows)
                    {
                        if (Convert.ToInt32(row["NazwaObiektuID"]) == FirmaID)
                        {
                            rowObiekt = row;
                            break;
                        }
                    }
                }

            }
        }

       

        /// <summary>
        /// Sets active on the pair FirmaID and FirmaID+1. Popraw(2, true) marks IDs 2 and 3, an
        /// even firma row and the odd row after it.
        /// </summary>
        public static void Popraw(int FirmaID, bool active)
        {
            foreach (DataRow row in tabObiekt.Rows)
            {
                if (Convert.ToInt32(row["NazwaObiektuID"]) == FirmaID || Convert.ToInt32(row["NazwaObiektuID"]) == FirmaID + 1)
                {
                    row["active"] = active;
                }
            }
        }

        /// <summary>
        /// Sets datekey on the same pair of IDs as the active overload.
        /// </summary>
        public static void Popraw(int FirmaID, DateTime datekey)
        {
            foreach (DataRow row in tabObiekt.Rows)
            {
                if (Convert.ToInt32(row["NazwaObiektuID"]) == FirmaID || Convert.ToInt32(row["NazwaObiektuID"]) == FirmaID + 1)
                {
                    row["datekey"] = datekey;
                }
            }
        }

        public static string HotelDescription
        {
            get
            {
                // Each part falls back on its own. The empty segment leaves a blank line between
                // the street and the phone.
                return HotelName + "\r\n" + HotelPostCode + " " + HotelCity + "\r\n" + HotelStreet + "\r\n" + "\r\n" + HotelPhone + "\r\n" + HotelEmail + "\r\n" + HotelWWW;
            }
        }

        public static string HotelStreet
        {
            get
            {
                // The catch covers both a null rowObiekt and a missing column. A DBNull value
                // gives an empty string instead of the placeholder.
                try
                {
                    return rowObiekt["Ulica"].ToString();
                }
                catch
                {
                    return "Przykladowa 1";
                }
            }
        }

        public static string HotelPostCode
        {
            get
            {
                try
                {
                    return rowObiekt["KodPocztowy"].ToString();
                }
                catch
                {
                    return "00-000";
                }
            }
        }

        public static string HotelCity
        {
            get
            {
                try
                {
                    return rowObiekt["Miejscowosc"].ToString();
                }
                catch
                {
                    return "Sample City";
                }
            }
        }

        public static string HotelEmail
        {
            get
            {
                try
                {
                    return rowObiekt["Email"].ToString();
                }
                catch
                {
                    return "test@hotel.example";
                }
            }
        }

        public static string HotelWWW
        {
            get
            {
                try
                {
                    return rowObiekt["WWW"].ToString();
                }
                catch
                {
                    return "www.hotel.example";
                }
            }
        }

        public static string HotelPhone
        {
            get
            {
                try
                {
                    return rowObiekt["Telefon"].ToString();
                }
                catch
                {
                    return "+11 000 00 00";
                }
            }
        }

        public static string HotelName
        {
            get
            {
                try
                {
                    return rowObiekt["Nazwa"].ToString();
                }
                catch
                {
                    return "Test Hotel";
                }
            }
        }
    }
}
