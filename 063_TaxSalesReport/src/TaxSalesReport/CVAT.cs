/*
 * Keeps an in-memory copy of the [vat] rate table and writes edits back to it through the shared
 * DataBase.Basic connection. Odczyt() must load the table before Odczyt(int) and PTU run, because
 * both read the cached tabVat. Popraw(DataTable) writes back only the rows the caller has modified
 * and derives the stored rate from the entered name. Messages shown to the user come from a
 * resource lookup through T.
 */
using System;
using System.Text;
using System.Data;
using System.Resources;
using System.Reflection;
using CKWSQL;
using System.Windows.Forms;

namespace TaxSalesReport
{
    public class CVAT
    {
        private static bool opcja = false;

        /// <summary>
        /// Resource set used by T; a key missing from it makes GetString return null.
        /// </summary>
        private static ResourceManager LocRM = new ResourceManager("IxvaTo.KWDokumenty.CVAT", typeof(CVAT).Assembly);

        // tabela VAT
        private static DataTable tabVat;

        // odczyt tabeli VAT
        public static DataTable TabVat
        {
            get
            {
                return tabVat;
            }
        }

        /// <summary>
        /// Replaces the cached table with a fresh full read. Returns false only when the query
        /// yields null, which leaves tabVat null, so Odczyt(int) then finds no rate.
        /// </summary>
        public static bool Odczyt()
        { 
            Command cmd = new Command("SELECT * FROM [vat]");
            tabVat = DataBase.Basic.ExecuteDataTable(cmd);
            if (tabVat != null)
                return true;
            return false;
        }

        // popraw pozycję w tabeli vat
        public static void Popraw(int vat_id, string vat_nazwa, string vat_opis, decimal vat_wartosc)
        {
            // Writes all four fields of one rate, matched by its id. The id is both assigned and
            // used as the key, so it never changes here.
            Command cmd = new Command(
            "\r\nUPDATE [vat] SET \r\n" +
            "vat_id = @vat_id, vat_nazwa = @vat_nazwa, vat_opis = @vat_opis, vat_wartosc = @vat_wartosc\r\n" +
            "WHERE ([vat_id] = @vat_id)");

            cmd.AddParameter("@vat_id", System.Data.SqlDbType.Int, vat_id);
            cmd.AddParameter("@vat_nazwa", System.Data.SqlDbType.NVarChar, vat_nazwa);
            cmd.AddParameter("@vat_opis", System.Data.SqlDbType.NVarChar, vat_opis);
            cmd.AddParameter("@vat_wartosc", System.Data.SqlDbType.Decimal, vat_wartosc);

            DataBase.Basic.ExecuteNonQuery(cmd);
        }
        //popraw vat
        public static void Popraw(DataTable tabVat)
        {
            if (tabVat != null)
            {
                foreach (DataRow row in tabVat.Rows)
                {
                    // Only rows the user edited are written; added or deleted rows are ignored.
                    // Row states are not reset here, so a second call writes the same rows again.
                    if (row.RowState == DataRowState.Modified)
                    {
                        string vat_nazwa = row["vat_nazwa"].ToString();
                        Command cmd = new Command(
                        "\r\nUPDATE [vat] SET \r\n" +
                        "vat_nazwa = @vat_nazwa,  vat_wartosc = @vat_wartosc\r\n" +
                        "WHERE ([vat_id] = @vat_id)");

                        cmd.AddParameter("@vat_id", System.Data.SqlDbType.Int, (int)row["vat_id"]);
                        // The name is stored exactly as entered; only the copy used to derive
                        // vat_wartosc is trimmed below.
                        cmd.AddParameter("@vat_nazwa", System.Data.SqlDbType.NVarChar, vat_nazwa);

                        // Spaces and percent signs are stripped from both ends, e.g. ' 23% '
                        // becomes '23' and is stored as rate 23.
                        vat_nazwa = vat_nazwa.TrimEnd(new char[] { ' ', '%' });
                        vat_nazwa = vat_nazwa.TrimStart(new char[] { ' ', '%' });

                        decimal vat_wartosc = 0;
                        // An empty name stores 101. The literal 'zw' stores 100, and so does text
                        // that Convert.ToDecimal cannot parse under the current culture. OblwNetto
                        // in RejestrSprzedazy treats any rate of 100 or more as zero.
                        if (vat_nazwa == "")
                            vat_wartosc = 101;
                        else
                            try
                            {
                                if (vat_nazwa != "zw")
                                    vat_wartosc = Convert.ToDecimal(vat_nazwa);
                                else
                                    vat_wartosc = 100;
                            }
                            catch
                            { vat_wartosc = 100; }

                        cmd.AddParameter("@vat_wartosc", System.Data.SqlDbType.Decimal, vat_wartosc);
                        DataBase.Basic.ExecuteNonQuery(cmd);
                    }
                }
            }
        }

        // odczyt z tabeli vat
        public static string Odczyt(int vat_id)
        {
            // Linear search of the cached table. When the id is absent or the table was never
            // loaded, the user sees the localized message and the caller gets an empty string.
            if (tabVat != null)
            {
                foreach (DataRow row in tabVat.Rows)
                {
                    if ((int)row["vat_id"] == vat_id)
                    {
                        return row["vat_nazwa"].ToString();
                    }

                }
            }
            MessageBox.Show(T("VatNieIstnieje"));
            return "";
        }

        /// <summary>
        /// Returns the last character of vat_opis from the first row whose vat_wartosc equals the
        /// rate. Only if no row equals it does the second pass let a zero rate match a row valued
        /// 100, e.g. PTU(0) with no 0 row falls back to the 100 row. Returns a space when nothing
        /// matches, and needs Odczyt to have loaded the table.
        /// </summary>
        public static char PTU(decimal vat)
        {
            foreach (DataRow row in tabVat.Rows)
            {
                if ((decimal)row["vat_wartosc"] == vat)
                {
                    return row["vat_opis"].ToString()[row["vat_opis"].ToString().Length - 1];
                }
            }
            foreach (DataRow row in tabVat.Rows)
            {
                if ((decimal)row["vat_wartosc"] == vat || (vat == 0 && (decimal)row["vat_wartosc"] == 100))
                {
                    return row["vat_opis"].ToString()[row["vat_opis"].ToString().Length - 1];
                }
            }
            return ' ';
        }
        /// <summary>
        /// Looks up a localized string by key in the resource set above.
        /// </summary>
        public static string T(string nazwa)
        {
            // tłumaczenie elementów z danej klasy
            return LocRM.GetString(nazwa);
        }
    }
}
