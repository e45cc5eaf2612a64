/*
 * Runs the report on its own: it builds hotel_id and user_id parameters, opens a SQL CE database
 * file and starts the interactive dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LocalTax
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
      Application.SetCompatibleTextRenderingDefault(false);
      List<KeyValuePair<string,object>> parameters = new List<KeyValuePair<string,object>>();
      parameters.Add(new KeyValuePair<string, object>("hotel_id", 1));
      parameters.Add(new KeyValuePair<string,object>("user_id",1));
      CKWSQL.CMsCeSQL context = new CKWSQL.CMsCeSQL();
      context.Connect(@"Data Source=D:\IT\VelveNia\bazy\IxvaTo_2015_12_18_150249.sdf");
      // Generate reads Parameters, so they are set in the initializer before the call.
      new LocalTaxReport() { Parameters = parameters }.Generate(context);
    }
  }
}
