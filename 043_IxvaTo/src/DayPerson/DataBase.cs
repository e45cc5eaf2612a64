/*
 * Holds one process-wide database object in a static field; it stays null until code assigns
 * Basic.
 */
namespace DayPerson
{
    static class DataBase
    {
        static CKWSQL.CAbstractDataBase dataBase = null;
        public static CKWSQL.CAbstractDataBase Basic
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
