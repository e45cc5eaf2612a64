// Stand-in for the host program's database library CKWSQL, which is not part of this repository.
// It holds only the members the parts call and runs their SQL for real on MariaDB through
// MySqlConnector. SQL Server Compact is not available here, so CMsCeSQL (and CMsSQL) run on
// MariaDB as well; the SQL Server syntax the parts hand in is translated (see Translate).
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace CKWSQL
{
    /// <summary>A query and its parameters.</summary>
    public class Command
    {
        public string Sql;
        public readonly MySqlParameterCollection Parameters = new MySqlCommand().Parameters;

        public Command(string sql)
        {
            Sql = sql;
        }

        public void AddParameter(string name, SqlDbType type, object value)
        {
            // A date handed in as text in the program's short date format is converted, as the
            // database server of the host program does for a date parameter or a date comparison.
            DateTime date;
            if (value is string && (type == SqlDbType.DateTime || type == SqlDbType.SmallDateTime || type == SqlDbType.Date || type == SqlDbType.VarChar)
                && DateTime.TryParseExact((string)value, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out date))
                value = date;
            Parameters.AddWithValue(name, value ?? DBNull.Value);
        }

        /// <summary>A text parameter of the given size.</summary>
        public void AddParameter(string name, int size, object value)
        {
            Parameters.AddWithValue(name, value ?? DBNull.Value).Size = size;
        }
    }

    public abstract class CAbstractDataBase
    {
        protected MySqlConnection connection;

        /// <summary>Name of the database in use.</summary>
        public string DataBase { get; protected set; }

        public static string Server = "127.0.0.1";
        public static uint Port = 3306;

        public bool Connect(string host, string user, string password, string database, bool pooling)
        {
            var builder = new MySqlConnectionStringBuilder
            {
                // SQL Server Compact (CMsCeSQL) is handed no host: the database is on this machine.
                Server = host == "localhost" || host == "" ? Server : host,
                Port = Port,
                UserID = user,
                Password = password,
                Database = database,
                AllowUserVariables = true,
                ConvertZeroDateTime = true,
                CharacterSet = "utf8mb4",
                Pooling = pooling
            };
            Disconnect();
            connectionString = builder.ConnectionString;
            connection = new MySqlConnection(connectionString);
            connection.Open();
            DataBase = database;
            return true;
        }

        private string connectionString;

        /// <summary>Opens again the database of the last Connect.</summary>
        public bool Connect()
        {
            Disconnect();
            connection = new MySqlConnection(connectionString);
            connection.Open();
            return true;
        }

        /// <summary>"Data Source=path\name.sdf": the database named after the file's base name.</summary>
        public bool Connect(string dataSource)
        {
            string file = Regex.Match(dataSource, @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
            string name = file.Substring(file.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            if (name.EndsWith(".sdf", StringComparison.OrdinalIgnoreCase))
                name = name.Substring(0, name.Length - 4);
            return Connect(Server, "root", "", name, false);
        }

        public void Disconnect()
        {
            if (connection != null)
                connection.Dispose();
            connection = null;
        }

        private MySqlCommand Create(Command command)
        {
            var cmd = new MySqlCommand(Translate(command.Sql), connection);
            foreach (MySqlParameter p in command.Parameters)
                cmd.Parameters.Add(p.Clone());
            return cmd;
        }

        /// <summary>
        /// As ExecuteDataTable; the table belongs to a DataSet of its own, which callers may detach
        /// it from. A table read from one table (no join) also carries its key where the rows hold
        /// it once each, as callers find rows by it; an empty result is a layout that callers add
        /// new rows to, keyless.
        /// </summary>
        public DataTable ExecuteDataTable2(Command command)
        {
            var table = new DataSet().Tables.Add();
            using (var adapter = new MySqlDataAdapter(Create(command)))
            {
                adapter.Fill(table);
                if (table.Rows.Count == 0 || Regex.IsMatch(command.Sql, @"\bJOIN\b", RegexOptions.IgnoreCase))
                    return table;
                var key = adapter.FillSchema(new DataTable(), SchemaType.Source).PrimaryKey;
                try { table.PrimaryKey = key.Select(c => table.Columns[c.ColumnName]).ToArray(); }
                catch (ArgumentException) { }
                catch (DataException) { }
            }
            return table;
        }

        public DataTable ExecuteDataTable2(string sql) { return ExecuteDataTable2(new Command(sql)); }
        public DataTable ExecuteDataTable(Command command)
        {
            var table = new DataTable();
            using (var adapter = new MySqlDataAdapter(Create(command)))
                adapter.Fill(table);
            return table;
        }

        public DataTable ExecuteDataTable(string sql) { return ExecuteDataTable(new Command(sql)); }

        public object ExecuteScalar(Command command)
        {
            using (var cmd = Create(command))
                return cmd.ExecuteScalar();
        }

        public object ExecuteScalar(string sql) { return ExecuteScalar(new Command(sql)); }

        /// <summary>Rows affected, or -1 when the statement fails.</summary>
        public int ExecuteNonQuery(Command command)
        {
            try
            {
                using (var cmd = Create(command))
                    return cmd.ExecuteNonQuery();
            }
            catch (MySqlException)
            {
                return -1;
            }
        }

        public int ExecuteNonQuery(string sql) { return ExecuteNonQuery(new Command(sql)); }

        /// <summary>False when the statement fails.</summary>
        public bool ExecuteNonQueryTry(Command command) { return ExecuteNonQuery(command) != -1; }
        public bool ExecuteNonQueryTry(string sql) { return ExecuteNonQueryTry(new Command(sql)); }

        /// <summary>Fills the table and returns the adapter that UpdateDataTable writes back through.</summary>
        public object FillDataTable(Command command, DataTable table)
        {
            var adapter = new MySqlDataAdapter(Create(command));
            new MySqlCommandBuilder(adapter);
            adapter.Fill(table);
            return adapter;
        }

        public object FillDataTable(string sql, DataTable table) { return FillDataTable(new Command(sql), table); }

        public int UpdateDataTable(DataTable table, object adapter)
        {
            return ((MySqlDataAdapter)adapter).Update(table);
        }

        /// <summary>SQL Server and SQL Server Compact syntax to MariaDB.</summary>
        public static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\[([^\]\r\n']+)\]", "`$1`");
            sql = Regex.Replace(sql, @"\bGETDATE\(\)", "NOW()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bdatediff\(\s*(?:d|dd|day)\s*,\s*([^,()]+?)\s*,\s*([^,()]+?)\s*\)", "DATEDIFF($2, $1)", RegexOptions.IgnoreCase);
            var top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
            return sql;
        }

        /// <summary>The class name, as the parts tell engines apart by it.</summary>
        public override string ToString()
        {
            return GetType().Name;
        }
    }

    public class CMySQL : CAbstractDataBase { }

    public class CMsSQL : CAbstractDataBase { }

    public class CMsCeSQL : CAbstractDataBase { }
}
