using CKWSQL;

namespace ReservationsSettledIncorrectly
{
    /// <summary>
    /// Holds the shared connection that Show sets and every query in the report reads.
    /// </summary>
    internal static class DataBase
    {
        /// <summary>
        /// Obiekt połączenia z bazą danych
        /// </summary>
        private static CAbstractDataBase dataBase;

        /// <summary>
        /// Obiekt połączenia z bazą danych
        /// </summary>
        public static CAbstractDataBase Basic
        {
            get { return dataBase; }
            set { dataBase = value; }
        }
    }
}
