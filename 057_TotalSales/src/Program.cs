/*
 * Starts the application: turns on visual styles, opens the database context, builds the report
 * parameters and hands them to TotalSalesReport.Generate, which runs the settings form and then
 * the report viewer modally.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace TotalSales
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CKWSQL.CAbstractDataBase context = new CKWSQL.CMsCeSQL(); // to jest kontekst skroconej bazy, wiec wykorzystuje CMsCeSQL. CMySQL - jesli chcemy pracowac na MySQL.
            context.Connect("Data Source=D:\\IT\\VelveNia\\bazy\\IxvaTo_2015_12_18_150249.sdf");

            // Generate reads only hotel_id from this list; with no langPath entry, the template
            // path prefix stays empty.
            var par = new List<KeyValuePair<string, object>>();
            par.Add(new KeyValuePair<string, object>("hotel_id", 1));
            par.Add(new KeyValuePair<string, object>("user_id", 1));

            var rep = new TotalSalesReport();
            rep.Parameters = par;
            rep.Generate(context);

        }
    }
}
