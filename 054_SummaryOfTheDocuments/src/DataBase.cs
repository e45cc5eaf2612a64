/*
 * Holds the single database connection shared by the report code through Basic.
 */
using CKWSQL;

namespace SummaryOfTheDocuments
{
    internal static class DataBase
    {
        private static CAbstractDataBase dataBase;

        public static CAbstractDataBase Basic
        {
            get { return dataBase; }
            set { dataBase = value; }
        }
    }
}
