/*
 * Holds the one database connection that the report's static code sets and reads.
 */
using CKWSQL;

namespace CashRegister
{
    static class DataBase
    {
        static CAbstractDataBase dataBase;
        public static CAbstractDataBase Basic
        {
            get { return dataBase; }
            set { dataBase = value; }
        }
    }
}
