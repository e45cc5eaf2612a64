/*
 * Holds the database context that report code reads and writes through the static Basic property.
 */
using CKWSQL;
namespace TotalSales
{
    internal static class DataBase
    {
        private static CAbstractDataBase dataBase;

        public static CAbstractDataBase Basic
        {
            get { return DataBase.dataBase; }
            set { DataBase.dataBase = value; }
        }
    }
}
