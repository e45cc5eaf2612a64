// Plain stand-in for SQL Server Compact's engine (System.Data.SqlServerCe), which can't be had here:
// the local database runs on MariaDB through stubs/CKWSQL's CMsCeSQL, so there is no .sdf engine file
// for it to repair. Only the members 014_GalveTo calls; Repair does nothing.
namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        DeleteCorruptedRows
    }

    public class SqlCeEngine
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Repair(string connectionString, RepairOption options)
        {
        }
    }
}
