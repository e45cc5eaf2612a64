/*
 * Holds the database object that the report's query code shares statically; each entry point sets
 * it first.
 */
using CKWSQL;

namespace HousekeepingReport1
{

    static class DataBase
    {
       static CAbstractDataBase dataBase;
        public static CAbstractDataBase Basic
        {
            set { dataBase=value; }
            get { return dataBase;}
        }
    }
}
