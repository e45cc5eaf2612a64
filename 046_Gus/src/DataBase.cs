/*
 * Holds the shared database handle that the Gus code reads through Basic.
 */
namespace Gus
{
    internal static class DataBase
    {
        private static CKWSQL.CAbstractDataBase dataBase;

        public static CKWSQL.CAbstractDataBase Basic
        {
            get { return dataBase; }
            set { dataBase = value; }
        }
    }
}
