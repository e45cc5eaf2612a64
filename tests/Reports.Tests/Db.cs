using System;
using System.IO;
using CKWSQL;

namespace Reports.Tests
{
    /// <summary>The MariaDB that .ci/run starts, and Start's reports folder as the build fills it.</summary>
    static class Db
    {
        public static CAbstractDataBase Connect()
        {
            CAbstractDataBase context = new CMySQL();
            context.Connect("127.0.0.1", "root", "", "nowabazazsdf", false);
            return context;
        }

        /// <summary>A hotel id no other test uses, so each test sees only its own rows.</summary>
        public static int NewHotelId()
        {
            return new Random(Guid.NewGuid().GetHashCode()).Next(100000, int.MaxValue);
        }

        /// <summary>
        /// ReportManager appends its path to the base directory, which under the test host has no
        /// trailing separator.
        /// </summary>
        public static string Relative(string path)
        {
            return (AppDomain.CurrentDomain.BaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? "" : Path.DirectorySeparatorChar.ToString()) + path;
        }

        /// <summary>Start's reports folder, relative to this test's base directory.</summary>
        public static readonly string ReportsPath = Relative(Path.Combine("..", "..", "..", "..", "Start", "bin", "Debug", "reports") + Path.DirectorySeparatorChar);
        public static readonly string ReportsFullPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory + ReportsPath)) + Path.DirectorySeparatorChar;
    }
}
