/*
 * Holds one shared database object; Generate sets it and RevenueForm's queries read it.
 */
using System.Data.SqlClient;

namespace RevenueReport
{
    static class DataBase
    {
        private static CKWSQL.CAbstractDataBase dataBase;

        public static CKWSQL.CAbstractDataBase Basic
        {
            get { return dataBase; }
            set { dataBase = value; }
        }
    }
}
