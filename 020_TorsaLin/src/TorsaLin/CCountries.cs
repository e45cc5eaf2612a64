/*
 * Keeps a process-wide table of countries that merges the database table countries with regions
 * derived from the cultures installed in .NET, and writes edited rows back as INSERT, UPDATE or
 * DELETE commands. GetTable loads the table once, appends the culture regions that don't clash
 * with stored values, and calls AcceptChanges so that only later edits count as changes. Database
 * rows carry rej "1" and merged rows carry "0", which Zapis uses to insert merged rows instead of
 * updating them. DataBase must be set before any loading or saving. Constants separately caches
 * const_opis and filters it with the Where extension.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Globalization;
using CKWSQL;

namespace TorsaLin
{

    public static class Constants
    { 
         /// <summary>
         /// Filled on the first Description call and then kept for the process, so later changes to
         /// const_opis are not seen.
         /// </summary>
         private static DataTable  constOpis;

         /// <summary>
         /// Returns the opis of the first row whose nazwa equals what; if no row matches, Rows[0]
         /// throws. The context is only used on the first call.
         /// </summary>
         public static string Description(CAbstractDataBase context, string what)
       {
          
        if(constOpis == null)
                {
                    Command comm = new Command("SELECT * FROM const_opis");
                     constOpis = context.ExecuteDataTable2(comm);
                }
                var result = constOpis.Where(x => (x["nazwa"] as string) == what).Rows[0]["opis"] as string;
      
            return result;

    }
      /// <summary>
      /// Builds a new table with the same schema holding only the rows for which func returns true;
      /// the source table is not changed.
      /// </summary>
      public static DataTable Where(this DataTable dt, System.Func<DataRow, bool> func)
       {
                // Copy followed by Clear keeps the columns and constraints but drops the data, so
                // the matching rows can then be imported.
                DataTable m_dt = dt.Copy();
        m_dt.Clear();
        foreach (DataRow dr in dt.Rows)
        {
            if (func(dr))
            {
                m_dt.ImportRow(dr);
            }
        }
        return m_dt;
         }


    }

    public class CCountries
    {
        /// <summary>
        /// Shared cache returned by GetTable until DelDataTable clears it.
        /// </summary>
        private static DataTable tabCountry = null;
        private static ResourceManager LocRM = new ResourceManager("IxvaTo.mod_main.CCountries", typeof(CCountries).Assembly);

        private static CAbstractDataBase dataBase;

        public static CAbstractDataBase DataBase
        {
            get { return CCountries.dataBase; }
            set { CCountries.dataBase = value; }
        }


        /// <summary>
        /// Turns one changed row into a single SQL command and runs it, picking the command from
        /// the row state and the rej marker.
        /// </summary>
        private static bool Zapis(DataRow row)
        {
            Command comm;
            if (row.RowState == DataRowState.Deleted)
            {
                comm = new Command("DELETE FROM [countries] WHERE (value = @value)");
                // A deleted row only exposes its Original version, so the key is read from there.
                comm.AddParameter("@value", System.Data.SqlDbType.NChar, row["value", System.Data.DataRowVersion.Original].ToString());
                comm.AddParameter("@text", System.Data.SqlDbType.NVarChar, row["text", System.Data.DataRowVersion.Original].ToString());


            }
            else
            {
                // Because of the rej check, an edited merged row (rej "0") is inserted, since the
                // database holds no row for it yet.
                if (row.RowState == DataRowState.Added || row["rej"].ToString() == "0")
                {
                    comm = new Command("INSERT INTO  [countries] (value, text) VALUES (@value, @text)");
                }
                else
                    if (row.RowState == DataRowState.Modified)
                    {
                        // @oldvalue is the original key, so an edit that changes value still
                        // reaches the stored row.
                        comm = new Command("UPDATE [countries] SET value=@value, text=@text WHERE ([value]=@oldvalue);");
                        comm.AddParameter("@oldvalue", System.Data.SqlDbType.NChar, row["value", System.Data.DataRowVersion.Original].ToString());
                    }
                    else
                    {
                        // Only an Unchanged row with rej other than "0" ends here, and nothing is
                        // executed for it.
                        return false;
                    }
                comm.AddParameter("@value", System.Data.SqlDbType.NChar, row["value"].ToString());
                comm.AddParameter("@text", System.Data.SqlDbType.NVarChar, row["text"].ToString());
            }

            return CCountries.DataBase.ExecuteNonQueryTry(comm);
        }



        /// <summary>
        /// funkcja udostêpniajaca tebele z parametrami krajow
        /// </summary>
        static public DataTable GetTable()
        {
            if (tabCountry != null)
            {
                return tabCountry;
            }

            // The constant column rej marks every loaded row as coming from the database.
            string zapytanie = "SELECT *, '1' AS rej  FROM countries";
            Command comm = new Command(zapytanie);

            tabCountry = CCountries.DataBase.ExecuteDataTable2(comm);

            tabCountry.Columns["value"].Unique = true;
            if (tabCountry.PrimaryKey.Length == 0)
            {
                // Column 0 becomes the key when the query yields none, so DodajZRejestru cannot
                // add a second row with the same value.
                tabCountry.PrimaryKey = new DataColumn[] { tabCountry.Columns[0] };
            }




            // Runs after the key is set, so culture regions whose code is already stored are
            // rejected and the database entry wins.
            DodajZRejestru(tabCountry);

            tabCountry.AcceptChanges();
            return tabCountry;
        }




        /// <summary>
        /// Saves each row that isn't Unchanged through Zapis and ignores its result. AcceptChanges
        /// isn't called here, so the rows keep their state afterwards.
        /// </summary>
        public static void UpdateTable(DataTable tab)
        {

            foreach (DataRow row in tab.Rows)
            {

                if (row.RowState != DataRowState.Unchanged)
                {

                    Zapis(row);
                }
            }
        }

        public static void DelDataTable()
        {
            // The next GetTable call reloads from the database.
            tabCountry = null;
        }

        /// <summary>
        /// Fills the table the caller passes in, not the cache. Only the Unique constraint on value
        /// guards the merge here, because no primary key is set.
        /// </summary>
        public static object FillDataTable(DataTable tabCountry)
        {
            string com = "SELECT *, '1' AS 'rej' FROM countries";
            object res = DataBase.FillDataTable(com, tabCountry);
            tabCountry.Columns["value"].Unique = true;
            DodajZRejestru(tabCountry);
            tabCountry.AcceptChanges();

            return res;
        }





        /// <summary>
        /// Rows are added by position, which assumes the table's columns run value, text, rej. An
        /// add that breaks a uniqueness constraint throws and is skipped.
        /// </summary>
        static void DodajZRejestru(DataTable tab)
        {
            foreach (DataRow r1 in GetCountryListCzysta().Rows)
            {
                try
                {
                    // The culture table names its columns Value and Text; DataTable column lookup
                    // ignores case, so "value" and "text" still find them. The char '0' goes into
                    // the string rej column and compares as "0" in Zapis.
                    tab.Rows.Add(new object[] { r1["value"], r1["text"], '0' });
                }
                catch
                { }
            }

        }

        public static int UpdateDataTable(DataTable tabPrac, object daPrac)
        {
            return DataBase.UpdateDataTable(tabPrac, daPrac);
        }


        /// <summary>
        /// Looks a string up in the CCountries resources; GetString returns null for an unknown
        /// key.
        /// </summary>
        public static string T(string nazwa)
        {
            return LocRM.GetString(nazwa);
        }

        /// <summary>
        /// Builds a new table on every call from the specific and installed Windows cultures, one
        /// row per region keyed by its two-letter code.
        /// </summary>
        public static DataTable GetCountryListCzysta()
        {
            DataTable tab = new DataTable("Countrie");
            tab.Columns.Add(new DataColumn("Value", System.Type.GetType("System.String")));
            tab.Columns.Add(new DataColumn("Text", System.Type.GetType("System.String")));
            tab.Columns.Add(new DataColumn("ISOSymbol", System.Type.GetType("System.String")));
            tab.Columns["Value"].Unique = true;
            tab.PrimaryKey = new DataColumn[] { tab.Columns["Value"] };

            List<string> nazwy = new List<string>();
            // Several cultures share a region, for example de-CH and fr-CH both give CH, so the
            // region list needs deduplicating.
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures))
            {
                try
                {
                    // The try skips any LCID for which RegionInfo throws.
                    RegionInfo region = new RegionInfo(culture.LCID);
                    // Deduplicates by English name first; the Find below also stops a second row
                    // with the same code that the key would reject.
                    if (!nazwy.Contains(region.EnglishName))
                    {
                        nazwy.Add(region.EnglishName);
                        if (tab.Rows.Find(region.TwoLetterISORegionName) == null)
                        {
                            // DisplayName follows the current UI culture, so the text column
                            // depends on the machine's language settings.
                            tab.Rows.Add(new object[] { region.TwoLetterISORegionName, region.DisplayName, region.ThreeLetterISORegionName });
                        }
                    }
                }
                catch
                { }
            }
            return tab;
        }





        public string value;
        public string text;


    }
}
