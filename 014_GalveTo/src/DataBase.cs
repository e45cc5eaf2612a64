using CKWSQL;

namespace GalveTo
{
    /// <summary>
    /// The tool's connection to the local database, opened on start and again when sending.
    /// </summary>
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
