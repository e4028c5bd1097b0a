// Replacement for System.Data.SqlServerCe (SQL Server Compact), which does not exist outside Windows.
// Only the members Drag Racing Mobile calls. The work is handed on to SQLite through Mono.Data.Sqlite; the SQL
// the program gives is translated where SQLite differs (IDENTITY columns, @@identity,
// INFORMATION_SCHEMA), and parameters are matched to the SQL's names without regard to case.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection("Data Source=" + SqlCeEngine.FileOf(connectionString) + ";Version=3;FailIfMissing=True");
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class SqlCeEngine
    {
        string file;

        public SqlCeEngine(string connectionString)
        {
            file = FileOf(connectionString);
        }

        /// <summary>The file named by "data source=..." (quoted or not) in a connection string.</summary>
        internal static string FileOf(string connectionString)
        {
            Match m = Regex.Match(connectionString, "data source\\s*=\\s*(\"(?<f>[^\"]*)\"|(?<f>[^;]*))", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ArgumentException("no data source in " + connectionString);
            return m.Groups["f"].Value.Trim();
        }

        public void CreateDatabase()
        {
            if (IO.File.Exists(file))
                throw new InvalidOperationException("The database file already exists: " + file);
            SqliteConnection.CreateFile(file);
        }
    }

    public class SqlCeParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>();

        public void Add(string name, object value)
        {
            Items.Add(new KeyValuePair<string, object>(name, value));
        }

        public void AddWithValue(string name, object value)
        {
            Add(name, value);
        }
    }

    public class SqlCeCommand : IDisposable
    {
        SqlCeConnection connection;
        SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        static readonly Regex identity = new Regex(@"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s*primary\s+key(\s+not\s+null)?", RegexOptions.IgnoreCase);
        static readonly Regex parameter = new Regex(@"@\w+");

        /// <summary>SQL Server Compact's dialect in SQLite's words.</summary>
        internal static string Translate(string sql)
        {
            sql = identity.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
            sql = Regex.Replace(sql, @"@@identity", "last_insert_rowid()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.TABLES\b",
                "(select name as TABLE_NAME from sqlite_master where type = 'table')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.COLUMNS\b",
                "(select m.name as TABLE_NAME, c.name as COLUMN_NAME from sqlite_master m, pragma_table_info(m.name) c where m.type = 'table')",
                RegexOptions.IgnoreCase);
            return sql;
        }

        internal SqliteCommand Build()
        {
            string sql = Translate(CommandText);
            SqliteCommand c = new SqliteCommand(sql, connection.Inner);
            foreach (Match m in parameter.Matches(sql))
            {
                if (c.Parameters.Contains(m.Value))
                    continue;
                foreach (KeyValuePair<string, object> p in parameters.Items)
                {
                    if (string.Equals(p.Key, m.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        c.Parameters.Add(new SqliteParameter(m.Value, p.Value ?? DBNull.Value));
                        break;
                    }
                }
            }
            return c;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand c = Build())
                return c.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand c = Build())
                return c.ExecuteScalar();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(Build().ExecuteReader());
        }

        /// <summary>
        /// Empty in this stub, unlike SQL Server Compact, whose command frees its resources on
        /// Dispose. Here ExecuteNonQuery and ExecuteScalar dispose the SQLite command they build
        /// themselves.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        SqliteDataReader inner;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public bool Read()
        {
            return inner.Read();
        }

        public object this[string name]
        {
            get { return inner[name]; }
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }

    public class SqlCeDataAdapter
    {
        SqlCeCommand command;

        public SqlCeDataAdapter(SqlCeCommand command)
        {
            this.command = command;
        }

        /// <summary>Adds the rows to the table, matching its columns by name in any case.</summary>
        public int Fill(DataTable table)
        {
            using (SqliteCommand c = command.Build())
                return new SqliteDataAdapter(c).Fill(table);
        }
    }
}
