/*
 * Runs the report on its own, without a host. It connects a CMySQL object to a local database,
 * supplies hotel_id and user_id set to 1, and calls the report's interactive Generate, which shows
 * the settings dialog and then the result grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace ReservationsSettledIncorrectly
{
    static class Program
    {
        /// <summary>
        /// Metoda główna uruchamiająca raport
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The connection must be open before Generate, because every query of the report goes
            // through this object.
            CAbstractDataBase db = new CMySQL();

            List<KeyValuePair<String, Object>> par = new List<KeyValuePair<string, Object>>();
            par.Add(new KeyValuePair<string, object>("hotel_id", 1));
            // The parameterless Generate reads only hotel_id and langPath, so this entry has no
            // effect on the result.
            par.Add(new KeyValuePair<string, object>("user_id", 1));

            db.Connect("localhost", "root", "", "nowabazazsdf",false);

            ReservationsSettledIncorrectlyReport rep = new ReservationsSettledIncorrectlyReport();
            // Parameters must be assigned before Generate, which enumerates the list.
            rep.Parameters = par;
            rep.Generate(db);
        }
    }
}
