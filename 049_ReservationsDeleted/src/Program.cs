/*
 * Runs the report as a standalone program. It turns on visual styles, connects a database object
 * to a fixed data source and builds a parameter list with hotel_id and user_id both set to 1. It
 * then passes the list and the database to ReservationsDeletedReport.Generate, which opens the
 * dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorsaLin;
using FastReport;
using CKWSQL;

namespace ReservationsDeleted
{
    static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, so it stays ahead of the report call.
            Application.SetCompatibleTextRenderingDefault(false);

            CAbstractDataBase db = new CMsCeSQL();
            
            //Łączy z odpowiednią bazą danych.
            db.Connect("Data Source=D:\\IT\\VelveNia\\bazy\\IxvaTo_2015_12_18_150249.sdf");
            
            
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            /// Domyślnie hotel_id=1
            parameters.Add(new KeyValuePair<string, object>("hotel_id", 1));
            /// user_id ustawiane jest w formce. 
            parameters.Add(new KeyValuePair<string, object>("user_id", 1));
            ReservationsDeletedReport worker = new ReservationsDeletedReport();
            // Parameters must be set before Generate, because Generate searches this list for its
            // keys.
            worker.Parameters = parameters;
            worker.Generate(db);
        }
    }
}
