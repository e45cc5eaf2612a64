/*
 * Runs the report on its own: connects a CMsCeSQL database, passes hotel_id and user_id, and calls
 * the interactive Generate, which shows the settings dialog and then the viewer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace CashRegister
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CAbstractDataBase _db = new CMsCeSQL();
            _db.Connect("Data Source=D:\\IT\\VelveNia\\bazy\\IxvaTo_2015_12_18_150249.sdf");

            List<KeyValuePair<string, object>> par = new List<KeyValuePair<string, object>>();
            par.Add(new KeyValuePair<string,object>("hotel_id", 1));
            par.Add(new KeyValuePair<string,object>("user_id", 1));

            // Generate(context) reads only hotel_id and langPath, so the user_id set here has no
            // effect.
            CashRegister2Report _report = new CashRegister2Report();
            _report.Parameters = par;
            _report.Generate(_db);               
        }
    }
}
