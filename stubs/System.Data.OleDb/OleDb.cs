// Stand-in for System.Data.OleDb with the Access engine (Mono's OleDb throws "not implemented"): the
// members the tutorial calls, over SQLite through Mono.Data.Sqlite. Compiled into the program, so it
// takes the place of the framework's classes of the same names. A connection string's Data Source
// keeps its Access path; only the file name counts, looked up in the folder that the appSettings key
// "DataFolder" names (relative to the program's folder; "Data" when unset). A file that is not there
// yet is made from the SQL script of the same name with ".sql" for its extension.
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection Sqlite;

        public string ConnectionString { get; set; }

        public void Open()
        {
            if (Sqlite != null)
                throw new InvalidOperationException("The connection is already open.");
            string path = DataFile(ConnectionString);
            bool create = !File.Exists(path);
            Sqlite = new SqliteConnection("Data Source=" + path);
            Sqlite.Open();
            if (create)
                using (var command = new SqliteCommand(File.ReadAllText(Path.ChangeExtension(path, ".sql")), Sqlite))
                    command.ExecuteNonQuery();
        }

        public void Close()
        {
            if (Sqlite != null)
                Sqlite.Dispose();
            Sqlite = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// The SQLite file that stands for the connection string's Data Source.
        /// </summary>
        public static string DataFile(string connectionString)
        {
            string source = null;
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    source = part.Substring(eq + 1).Trim();
            }
            if (source == null)
                throw new ArgumentException("The connection string names no Data Source.");
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DataFolder"] ?? "Data");
            return Path.Combine(folder, source.Substring(source.LastIndexOfAny(new[] { '\\', '/' }) + 1));
        }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        /// <summary>
        /// Access binds the "?" placeholders by position, so the name is not used.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value);
        }

        public void Clear()
        {
            Values.Clear();
        }
    }

    public class OleDbCommand : IDisposable
    {
        public OleDbConnection Connection { get; set; }
        public string CommandText { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        private SqliteCommand make()
        {
            if (Connection == null || Connection.Sqlite == null)
                throw new InvalidOperationException("The command needs an open connection.");
            var command = new SqliteCommand(CommandText, Connection.Sqlite);
            foreach (object value in Parameters.Values)
                command.Parameters.Add(new SqliteParameter { Value = value });
            return command;
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(make().ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            using (var command = make())
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Nothing runs in the background, so there is nothing to cancel.
        /// </summary>
        public void Cancel()
        {
        }

        public void Dispose()
        {
        }
    }

    public class OleDbDataReader : IDisposable
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public object this[string name] { get { return reader[name]; } }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
