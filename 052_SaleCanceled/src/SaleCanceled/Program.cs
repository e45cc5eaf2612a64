/*
 * Starts a standalone run of the report. It connects to a local MySQL database and hands hotel and
 * user parameters to the parameterless Generate, which asks for dates and shows the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SaleCanceled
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

   {
    CKWSQL.CAbstractDataBase sa = new CKWSQL.CMySQL();
    List<KeyValuePair<string, object>> op = new List<KeyValuePair<string, object>>();
    op.Add(new KeyValuePair<string, object>("hotel_id", 1));
    op.Add(new KeyValuePair<string, object>("user_id", 1));
    sa.Connect("localhost", "root", "<password>", "nowabazazsdf", false);
    // The shown Generate reads only hotel_id from this list; it also reads langPath, and with none
    // given, templates are looked up relative to the working directory.
    SaleCanceledReport dd = new SaleCanceledReport { Parameters = op };
    dd.Generate(sa);
   }
  }
 }
}
