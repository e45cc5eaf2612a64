/*
 * Keeps one shared CAbstractDataBase in a static property that any code in the assembly can read
 * or replace.
 */
#region using section
using CKWSQL;

#endregion

namespace TaxSalesReport
{
    internal static class DataBase
    {

        private static CAbstractDataBase basic;

        public static CAbstractDataBase Basic { get { return basic; } set { basic = value; } }
    }
}
