/*
 * Holds the one static database connection that the report code sets and that Raport1 runs its
 * queries through.
 */
using CKWSQL;

namespace CashRegister
{
    static class DataBase
    {
        private static CKWSQL.CAbstractDataBase dataBase;

        public static CKWSQL.CAbstractDataBase Basic
        {
            get { return DataBase.dataBase; }
            set { DataBase.dataBase = value; }
        } 
            
    }
}
