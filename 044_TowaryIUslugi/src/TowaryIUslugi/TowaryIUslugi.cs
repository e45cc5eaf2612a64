/*
 * Builds a FastReport report of goods and services sold on a hotel's reservations within a date
 * range. Show collects the dates, the assortment group and a name filter through a dialog, passes
 * them to Report, and displays the result in a viewer. Report stores the connection in the shared
 * DataBase.Basic, then calls downloadData to fill the static tables, loads a layout file and
 * registers two of those tables. downloadData runs two queries: one sums single-reservation items
 * in SQL, and the other reads group-reservation items whose net and gross values are computed in
 * C#. Each call replaces the previous tables.
 */
using System;
using System.Data;
using FastReport;
using FastReport.Data;
using FastReport.Utils;
using System.IO;
using System.Windows.Forms;

namespace TowaryIUslugi
{
    internal static class TowaryIUslugi
    {

        /// <summary>
        /// tab holds the single-reservation totals, tab2 the raw group-reservation rows, and tab3
        /// the per-row group totals derived from tab2.
        /// </summary>
        static DataTable tab;
        static DataTable tab2;
        static DataTable tab3;

        public static void Show(CKWSQL.CAbstractDataBase db, int hotel_id, string path)
        {

            DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaAsortForm UI = new IxvaTo.mod_statystyki.UstawieniaAsortForm(DataBase.Basic, false, false);
            // Only an OK result runs the report; any other result returns without querying.
            if (UI.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DateTime dtStr = UI.dtStart;
                DateTime dtEnd = UI.dtEnd;
                int grupaA = UI.grupaA;
                string asort = UI.formaNazwa;
                new TowaryIUslugiSczegolowyViewer(Report(db, hotel_id, path, dtStr, dtEnd, grupaA, asort)).ShowDialog();
            }
        }

        public static FastReport.Report Report(CKWSQL.CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int grupaA, string asort)
        {
            DataBase.Basic = db;
            string cond = "";

            DataBase.Basic = db;

            downloadData(hotel_id, dtStr, dtEnd, grupaA, asort);

            FastReport.Report report = new Report();
            // The layout is looked up first at path plus the file name, which are joined with no
            // separator, so path needs a trailing one (for example "C:\r\" gives
            // "C:\r\GoodsAndServicesDetailed.frx"). It is then looked up in a reports folder
            // relative to the working directory. If neither exists, no layout is loaded.
            if (File.Exists(path + "GoodsAndServicesDetailed.frx"))
                report.Load(path + "GoodsAndServicesDetailed.frx");
            else if (File.Exists("reports\\GoodsAndServicesDetailed.frx"))
                report.Load("reports\\GoodsAndServicesDetailed.frx");
            // Only tab and tab3 are registered, because tab2 is just an intermediate table. These
            // names are the ones GetDataSource looks up on the next lines.
            report.RegisterData(tab, "SingleReservations");
            report.RegisterData(tab3, "GroupReservations");
            report.GetDataSource("SingleReservations").Enabled = true;
            report.GetDataSource("GroupReservations").Enabled = true;

            report.SetParameterValue("DateStart", dtStr);
            report.SetParameterValue("DateEnd", dtEnd);
            report.SetParameterValue("Description", cond);


            return report;

        }


        private static void downloadData(int hotel_id, DateTime dtStr, DateTime dtEnd, int grupaA, string asort)
        {
            string cond = "";
            string dodatkoweJoin = "";
            string extrafields = "";
            string extragroup = "";
            // A non-zero grupaA filters by assortment group. It adds the Asortyment join and a
            // GrupaID condition, and it both selects and groups by GrupaID so the extra column
            // stays valid under GROUP BY.
            if (grupaA != 0)
            {
                dodatkoweJoin = "INNER JOIN Asortyment ON RezerwAsortyment.AsortymentID = Asortyment.AsortymentID";
                cond += " AND (Asortyment.GrupaID=@GrupaID)";
                extrafields += ", Asortyment.GrupaID AS GroupID";
                extragroup += ", Asortyment.GrupaID";
            }
            // An empty string or "%" means no name filter. Otherwise asort is used as the LIKE
            // pattern as given, so the caller supplies any wildcards.
            if ((asort != "") && (asort != "%"))
            {
                cond += " AND (RezerwAsortyment.Nazwa LIKE @Asort)";
            }
            // The placeholders are {0} the join, {1} the conditions, {2} the select columns and
            // {3} the grouping. Each line's net value is Netto*Ilosc*(1-Rabat/100), and gross adds
            // VAT: for example 10 x 2 with a 10% discount and 23% VAT gives 18 net and 22.14
            // gross. Each name, room symbol and last name combination yields one summed row. Both
            // DataOd bounds are inclusive.
            CKWSQL.Command cmd = new CKWSQL.Command(string.Format(@"SELECT        RezerwAsortyment.Nazwa AS Name, SUM(RezerwAsortyment.Ilosc) AS Quantity, SUM((RezerwAsortyment.Netto * RezerwAsortyment.Ilosc) * (1.0 - RezerwAsortyment.Rabat / 100.0)) AS Netto, 
                         SUM(((RezerwAsortyment.Netto * RezerwAsortyment.Ilosc) * (1.0 - RezerwAsortyment.Rabat / 100.0)) * (1.0 + RezerwAsortyment.VAT / 100.0)) AS Brutto, Pokoje.Symbol AS NORooms, Klienci.Nazwisko AS LastName{2}                        
FROM            Rezerwacje INNER JOIN
                         RezerwAsortyment ON Rezerwacje.RezerwacjaID = RezerwAsortyment.RezerwacjaID INNER JOIN
                         Klienci ON Rezerwacje.KlientID = Klienci.KlientID INNER JOIN
                         Pokoje ON Rezerwacje.PokojID = Pokoje.PokojID {0}
WHERE        (Rezerwacje.DataOd >= @dtStr) AND (Rezerwacje.DataOd <= @dtEnd) AND Pokoje.hotel_id=@hotel_id {1}
GROUP BY RezerwAsortyment.Nazwa, Pokoje.Symbol, Klienci.Nazwisko{3}
", dodatkoweJoin, cond, extrafields, extragroup));
            // All five parameters are always added, even when the query text contains no condition
            // using @GrupaID or @Asort.
            cmd.AddParameter("@dtStr", SqlDbType.DateTime, dtStr);
            cmd.AddParameter("@dtEnd", SqlDbType.DateTime, dtEnd);
            cmd.AddParameter("@GrupaID", SqlDbType.Int, grupaA);
            cmd.AddParameter("@Asort", SqlDbType.NVarChar, asort);
            cmd.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);

            tab = DataBase.Basic.ExecuteDataTable(cmd);

            // The filters are rebuilt because the second query joins through GrupyAsortyment. Here
            // {2} goes straight into GROUP BY, so extragroup is not used.
            cond = "";
            dodatkoweJoin = "";
            extrafields = "";
            if (grupaA != 0)
            {
                dodatkoweJoin = "INNER JOIN Asortyment ON GrupyAsortyment.AsortymentID = Asortyment.AsortymentID";
                cond += " AND (Asortyment.GrupaID=@GrupaID)";
                extrafields += ", Asortyment.GrupaID";
            }
            if ((asort != "") && (asort != "%"))
            {
                cond += " AND (GrupyAsortyment.Nazwa LIKE @Asort)";
            }
            // The query returns the group items unsummed. Grouping by GrupyAsortymentID keeps each
            // item row once, even though the joins through GrupyRezerwacje repeat it for every
            // reservation in the group.
            cmd = new CKWSQL.Command(string.Format(@"SELECT        GrupyAsortyment.Nazwa, GrupyAsortyment.Ilosc, GrupyAsortyment.Netto, GrupyAsortyment.Rabat, GrupyAsortyment.VAT, Klienci.Nazwisko, Grupy.GrupaID
FROM            GrupyAsortyment INNER JOIN
                         Grupy ON Grupy.GrupaID = GrupyAsortyment.GrupaID INNER JOIN
                         GrupyRezerwacje ON Grupy.GrupaID = GrupyRezerwacje.GrupaID INNER JOIN
                         Rezerwacje ON GrupyRezerwacje.RezerwacjaID = Rezerwacje.RezerwacjaID INNER JOIN
                         Klienci ON Grupy.KlientID = Klienci.KlientID INNER JOIN
Pokoje ON Rezerwacje.PokojID=Pokoje.PokojID {0}
WHERE        (Rezerwacje.DataOd >= @dtStr) AND (Rezerwacje.DataOd <= @dtEnd) AND Pokoje.hotel_id=@hotel_id {1}
GROUP BY GrupyAsortyment.GrupyAsortymentID, GrupyAsortyment.Nazwa, GrupyAsortyment.Ilosc, GrupyAsortyment.Netto, GrupyAsortyment.Rabat, GrupyAsortyment.VAT, Klienci.Nazwisko, Grupy.GrupaID{2}
", dodatkoweJoin, cond, extrafields));
            // These bounds are passed as DateTime values, the same as in the first query.
            cmd.AddParameter("@dtStr", SqlDbType.DateTime, dtStr);
            cmd.AddParameter("@dtEnd", SqlDbType.DateTime, dtEnd);
            cmd.AddParameter("@GrupaID", SqlDbType.Int, grupaA);
            cmd.AddParameter("@Asort", SqlDbType.NVarChar, asort);
            cmd.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);

            tab2 = DataBase.Basic.ExecuteDataTable(cmd);
            // tab3 reuses tab's column names for LastName, Name, Quantity, Netto and Brutto, with
            // the group id as text in place of the room symbol.
            tab3 = new DataTable("Grupy");
            tab3.Columns.Add(new DataColumn("GroupID", Type.GetType("System.String")));
            tab3.Columns.Add(new DataColumn("LastName", Type.GetType("System.String")));
            tab3.Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
            tab3.Columns.Add(new DataColumn("Quantity", Type.GetType("System.Decimal")));
            tab3.Columns.Add(new DataColumn("Netto", Type.GetType("System.Decimal")));
            tab3.Columns.Add(new DataColumn("Brutto", Type.GetType("System.Decimal")));

            foreach (DataRow dr in tab2.Rows)
            {
                // VAT and discount are percentages. A null value in any of these columns is
                // read as 0, so a null discount means no discount.
                decimal vat = (dr.IsNull("Vat") ? 0m : Convert.ToDecimal(dr["Vat"])) / 100 + 1;
                decimal rabat = 1 - (dr.IsNull("Rabat") ? 0m : Convert.ToDecimal(dr["Rabat"])) / 100;
                decimal il = dr.IsNull("Ilosc") ? 0m : Convert.ToDecimal(dr["Ilosc"]);
                // For example, Netto 50, Ilosc 3, Rabat 20 and Vat 8 give rabat 0.8 and net
                // 50*3*0.8 = 120, then vat 1.08 and brutto 129.6, which is the same formula as the
                // first query.
                decimal net = (dr.IsNull("Netto") ? 0m : Convert.ToDecimal(dr["Netto"])) * il * rabat;
                decimal brutto = net * vat;
                // Values follow tab3's column order. A null GrupaID, Nazwisko or Nazwa becomes an
                // empty string through DBNull.ToString.
                tab3.Rows.Add(dr["GrupaID"].ToString(), dr["Nazwisko"].ToString(), dr["Nazwa"].ToString(), il, net, brutto);
            }
        }
    }

    /// <summary>
    /// Holds the connection shared by the methods above. Show and Report set it before downloadData
    /// reads it.
    /// </summary>
    internal static class DataBase
    {
        private static CKWSQL.CAbstractDataBase dataBase;
        public static CKWSQL.CAbstractDataBase Basic
        {
            get
            {
                return dataBase;
            }
            set
            {
                dataBase = value;
            }
        }
    }

}
