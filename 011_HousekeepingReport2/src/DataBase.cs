/*
 * Holds one database connection object shared by the report code through Basic.
 */
using CKWSQL;

namespace HousekeepingReport2
{
    static class DataBase
    {
        private static CAbstractDataBase dataBase;
        public static CAbstractDataBase Basic
        {
            get { return DataBase.dataBase; }
            set { DataBase.dataBase = value; }
        }

    }
}
