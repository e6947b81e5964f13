// A stand-in for the Jet OLE DB provider, compiled into lang only off Windows, where Mono has no
// OLE DB. It hands each call on to SQLite through Mono.Data.Sqlite, so lang.mdb is a SQLite file
// here. It holds only the members that lang calls.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection
    {
        private SqliteConnection m_conn;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder given = new DbConnectionStringBuilder();
            given.ConnectionString = connectionString;
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            // The provider reads \ as a path separator, and refuses a file that does not exist.
            sqlite.DataSource = given["Data source"].ToString().Replace('\\', IO.Path.DirectorySeparatorChar);
            sqlite.FailIfMissing = true;
            m_conn = new SqliteConnection(sqlite.ConnectionString);
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(m_conn.CreateCommand());
        }

        public void Open()
        {
            m_conn.Open();
        }

        public void Close()
        {
            m_conn.Close();
        }
    }

    internal class OleDbCommand
    {
        private SqliteCommand m_comm;

        public OleDbCommand(SqliteCommand comm)
        {
            m_comm = comm;
        }

        public CommandType CommandType
        {
            set { m_comm.CommandType = value; }
        }

        public string CommandText
        {
            set { m_comm.CommandText = value; }
        }

        public SqliteParameterCollection Parameters
        {
            get { return m_comm.Parameters; }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(m_comm.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            return m_comm.ExecuteNonQuery();
        }
    }

    internal class OleDbDataReader
    {
        private SqliteDataReader m_reader;

        public OleDbDataReader(SqliteDataReader reader)
        {
            m_reader = reader;
        }

        public bool Read()
        {
            return m_reader.Read();
        }

        public bool IsDBNull(int i)
        {
            return m_reader.IsDBNull(i);
        }

        public string GetString(int i)
        {
            return m_reader.GetString(i);
        }

        public void Close()
        {
            m_reader.Close();
        }
    }
}
