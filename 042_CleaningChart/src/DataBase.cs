/*
 * Holds the connection that all chart code reads; Report and Show set it.
 */
namespace CleaningChart
{
    static class DataBase
    {
        private static CKWSQL.CAbstractDataBase dataBase;
        public static CKWSQL.CAbstractDataBase Basic { get { return dataBase; } set { dataBase = value; } }
    }

}
