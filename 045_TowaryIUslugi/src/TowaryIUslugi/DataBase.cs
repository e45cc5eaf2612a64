/*
 * Holds one shared database object in a static property that the report code sets before running
 * queries and then reads.
 */
using System.Windows.Forms;
using CKWSQL;

namespace TowaryIUslugi
{
    static class DataBase
    {
        private static CAbstractDataBase dataBase;


        public static CAbstractDataBase Basic
        {
            get { return dataBase; }
            set { dataBase = value; }
        }
    }
}
