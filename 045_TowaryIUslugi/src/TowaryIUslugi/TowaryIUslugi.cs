/*
 * Builds the goods and services summary. A dialog collects a date range, a group and a name. Two
 * SQL queries then gather item totals for single reservations and the items attached to
 * reservation groups, and the group items are merged by name into an in-memory table. Report loads
 * a FastReport layout, registers the single-reservation table and the merged group table as data
 * sources, and sets the date parameters. downloadData hands its results to Report through static
 * tables, so each run replaces the previous data; DataBase.Basic must be set before downloadData
 * runs, as both entry points do.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CKWSQL;

namespace TowaryIUslugi
{
    static class TowaryIUslugi
    {
        /// <summary>
        /// Per-item-name totals from the first query, registered as SingleReservation.
        /// </summary>
        static DataTable tab;
        /// <summary>
        /// Raw group-item rows from the second query; they are only read to build tab3.
        /// </summary>
        static DataTable tab2;
        /// <summary>
        /// Group items merged by name into quantity, net and gross totals, registered as
        /// GroupReservation.
        /// </summary>
        static DataTable tab3;

        /// <summary>
        /// Returns without a report unless the settings dialog closes with OK. Otherwise it passes
        /// the chosen dates, group and name to Report and shows the result in a modal viewer.
        /// </summary>
        public static void Show(CAbstractDataBase db, int hotel_id, string path)
        {
            DataBase.Basic = db;
            IxvaTo.mod_statystyki.UstawieniaAsortForm ust = new IxvaTo.mod_statystyki.UstawieniaAsortForm(DataBase.Basic, false, false);
            if (ust.ShowDialog() != DialogResult.OK)
                return;
            DateTime dtStr = ust.dtStart;
            DateTime dtEnd = ust.dtEnd;
            int grupaA = ust.grupaA;
            string formaNazwa = ust.formaNazwa;

            TowaryIUslugiZbiorczy.TowaryIUslugiZbiorczyViewer vv = new TowaryIUslugiZbiorczy.TowaryIUslugiZbiorczyViewer(Report(db, hotel_id, path, dtStr, dtEnd, grupaA, formaNazwa));
            vv.ShowDialog();

        }



        /// <summary>
        /// path is joined to the file name with no separator added, so a non-empty path must end
        /// with one. If neither layout file exists, the report is returned with no layout loaded
        /// but with the data still registered.
        /// </summary>
        public static FastReport.Report Report(CAbstractDataBase db, int hotel_id, string path, DateTime dtStr, DateTime dtEnd, int grupaA, string asort)
        {
            DataBase.Basic = db;
            string lok = "";
            DataBase.Basic = db;
            downloadData(hotel_id, dtStr, dtEnd, grupaA, asort);


            FastReport.Report repo = new FastReport.Report();
            if (System.IO.File.Exists(path + "GoodsAndServicesSummary.frx"))
            {
                repo.Load(path + "GoodsAndServicesSummary.frx");
            }
            else if (System.IO.File.Exists("reports\\GoodsAndServicesSummary.frx"))
            {
                repo.Load("reports\\GoodsAndServicesSummary.frx");
            }


            // These source names must match the names the layout file uses. tab2 is not
            // registered, only its merged form.
            repo.RegisterData(tab, "SingleReservation");
            repo.RegisterData(tab3, "GroupReservation");
            repo.GetDataSource("SingleReservation").Enabled = true;
            repo.GetDataSource("GroupReservation").Enabled = true;

            repo.SetParameterValue("DateStart", dtStr);
            repo.SetParameterValue("DateEnd", dtEnd);
            repo.SetParameterValue("Description", lok);
            return repo;

        }

        /// <summary>
        /// The first query keeps reservations whose DataOd lies in [dtStr, dtEnd], both ends
        /// inclusive, and whose room belongs to hotel_id. It then sums per item name. For Netto
        /// 100, Ilosc 2, Rabat 10 and VAT 23, the row gives Netto 100·2·0.9 = 180 and Brutto
        /// 180·1.23 = 221.4.
        /// </summary>
        private static void downloadData(int hotel_id, DateTime dtStr, DateTime dtEnd, int grupaA, string asort)
        {
            Command command = new Command(@"
SELECT        RezerwAsortyment.Nazwa AS Name, SUM(RezerwAsortyment.Ilosc) As Quantity, 
              SUM(RezerwAsortyment.Netto * RezerwAsortyment.Ilosc * (1.0 - RezerwAsortyment.Rabat / 100.0)) As Netto,
              SUM(RezerwAsortyment.Netto * RezerwAsortyment.Ilosc * (1.0 - RezerwAsortyment.Rabat / 100.0) * (1.0 + RezerwAsortyment.VAT / 100.0)) As Brutto
FROM            Rezerwacje INNER JOIN
Pokoje ON Rezerwacje.PokojID=Pokoje.PokojID INNER JOIN
                         RezerwAsortyment ON Rezerwacje.RezerwacjaID = RezerwAsortyment.RezerwacjaID
WHERE        (Rezerwacje.DataOd >= @dtStr) AND (Rezerwacje.DataOd <= @dtEnd) AND Pokoje.hotel_id=@hotel_id
GROUP BY RezerwAsortyment.Nazwa
");

            command.AddParameter("@dtStr", SqlDbType.DateTime, dtStr);
            command.AddParameter("@dtEnd", SqlDbType.DateTime, dtEnd);
            command.AddParameter("@GrupaID", SqlDbType.Int, grupaA);
            command.AddParameter("@Asort", SqlDbType.NVarChar, asort);
            command.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);
            tab = DataBase.Basic.ExecuteDataTable(command);
            // The second query groups by GrupyAsortymentID, so a group item reached through
            // several matching reservations of one group still yields one row. Two items with the
            // same name but different IDs stay separate rows until the merge below.
            command = new Command(@"
SELECT       GrupyAsortyment.Nazwa AS Name, GrupyAsortyment.Ilosc, GrupyAsortyment.Netto, GrupyAsortyment.Rabat, GrupyAsortyment.Vat
FROM            GrupyAsortyment INNER JOIN
                         Grupy ON Grupy.GrupaID = GrupyAsortyment.GrupaID INNER JOIN
                         GrupyRezerwacje ON Grupy.GrupaID = GrupyRezerwacje.GrupaID INNER JOIN
                         Rezerwacje ON GrupyRezerwacje.RezerwacjaID = Rezerwacje.RezerwacjaID INNER JOIN
Pokoje ON Rezerwacje.PokojID=Pokoje.PokojID
WHERE        (Rezerwacje.DataOd >= @dtStr) AND (Rezerwacje.DataOd <= @dtEnd) AND Pokoje.hotel_id=@hotel_id
GROUP BY GrupyAsortyment.GrupyAsortymentID, GrupyAsortyment.Nazwa, GrupyAsortyment.Ilosc, GrupyAsortyment.Netto, GrupyAsortyment.Rabat, GrupyAsortyment.Vat
");
            // These bounds are passed as DateTime values, the same as in the first query.
            command.AddParameter("@dtStr", SqlDbType.DateTime, dtStr);
            command.AddParameter("@dtEnd", SqlDbType.DateTime, dtEnd);
            command.AddParameter("@GrupaID", SqlDbType.Int, grupaA);
            command.AddParameter("@Asort", SqlDbType.NVarChar, asort);
            command.AddParameter("@hotel_id", SqlDbType.Int, hotel_id);

            tab2 = DataBase.Basic.ExecuteDataTable(command);


            // GroupID and LastName are filled with constants below. Only Name and the three
            // decimal totals carry data.
            tab3 = new DataTable("Grupy");
            tab3.Columns.Add(new DataColumn("GroupID", Type.GetType("System.String")));
            tab3.Columns.Add(new DataColumn("LastName", Type.GetType("System.String")));
            tab3.Columns.Add(new DataColumn("Name", Type.GetType("System.String")));
            tab3.Columns.Add(new DataColumn("Quantity", Type.GetType("System.Decimal")));
            tab3.Columns.Add(new DataColumn("Netto", Type.GetType("System.Decimal")));
            tab3.Columns.Add(new DataColumn("Brutto", Type.GetType("System.Decimal")));
            // Rows.Find needs a primary key, so Name is made the key to look up an already merged
            // item by its name.
            tab3.Columns[2].Unique = true;
            tab3.PrimaryKey = new DataColumn[] { tab3.Columns[2] };
            foreach (DataRow row in tab2.Rows)
            {
                // 23 in Vat gives a factor of 1.23; 10 in Rabat gives 0.9. A null value is read as 0.
                decimal vat = 1 + (row.IsNull("Vat") ? 0m : Convert.ToDecimal(row["Vat"])) / 100;
                decimal rabat = 1 - (row.IsNull("Rabat") ? 0m : Convert.ToDecimal(row["Rabat"])) / 100;
                // A null Ilosc becomes 0, so such a row still adds a row for its name but with
                // zero amounts.
                decimal ilosc = row.IsNull("Ilosc") ? 0m : Convert.ToDecimal(row["Ilosc"]);
                // Example: Netto 50, Ilosc 3 and Rabat 10 give 50·3·0.9 = 135. With Vat 23, brutto
                // is 135·1.23 = 166.05.
                decimal netto = (row.IsNull("Netto") ? 0m : Convert.ToDecimal(row["Netto"])) * ilosc * rabat;
                decimal brutto = netto * vat;
                // The first row with a given name inserts a new entry. Later rows with the same
                // name add their amounts to that entry.
                DataRow item = tab3.Rows.Find(row["Name"].ToString());
                if (item == null)
                {
                    // The integer 0 goes into the string GroupID column and is stored as "0".
                    tab3.Rows.Add(0, "", row["Name"].ToString(), ilosc, netto, brutto);
                }
                else
                {
                    // The columns are typed Decimal, so the stored values unbox directly as
                    // decimal.
                    item["Quantity"] = (decimal)item["Quantity"] + ilosc;
                    item["Netto"] = (decimal)item["Netto"] + netto;
                    item["Brutto"] = (decimal)item["Brutto"] + brutto;

                }
            }



        }




    }
}
