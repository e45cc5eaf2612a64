/*
 * Holds the shared database connection that report code sets before querying and getData reads.
 */
using System.Windows.Forms;
using CKWSQL;
using FastReport;
using FastReport.Data;

namespace SaleCanceled
{
 internal static class DataBase
 {
  static CAbstractDataBase dataBase;

  public static CAbstractDataBase Basic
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
