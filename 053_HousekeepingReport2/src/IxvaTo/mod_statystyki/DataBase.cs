/*
 * Keeps one shared database handle, null until assigned, that any caller reads or replaces through
 * Basic.
 */
namespace IxvaTo.mod_statystyki
{
    public static class DataBase
    {
        private static CKWSQL.CAbstractDataBase basic;

        public static CKWSQL.CAbstractDataBase Basic
        {
            get { return DataBase.basic; }
            set { DataBase.basic = value; }
        }
    }
}
