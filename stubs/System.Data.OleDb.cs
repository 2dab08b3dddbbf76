// Stand-in for Jet (Microsoft.Jet.OLEDB) behind System.Data.OleDb, which Mono does not implement.
// Compiled into LAT on non-Windows only: the OleDb members that LAT calls, handed on to SQLite
// (Mono.Data.Sqlite, shipped with Mono). The data file named by Data Source must exist, as with Jet.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection	m_conn;
		private string				m_strConnectionString;

		public OleDbConnection(string connectionString)
		{
			m_strConnectionString	= connectionString;
		}

		public void Open()
		{
			string file	= "";
			foreach (string part in m_strConnectionString.Split(';'))
			{
				string[] kv	= part.Split(new char[] {'='}, 2);
				if (kv.Length == 2 && kv[0].Trim().ToLower() == "data source")
					file	= kv[1].Trim();
			}
			if (!File.Exists(file))
				throw new OleDbException("Could not find file '" + file + "'.");
			m_conn	= new SqliteConnection("Data Source=" + file.Replace('\\', Path.DirectorySeparatorChar));
			m_conn.Open();
		}

		public void Close()
		{
			if (m_conn != null)
				m_conn.Close();
		}

		public void Dispose()
		{
			Close();
		}

		public OleDbCommand CreateCommand()
		{
			return new OleDbCommand("", this);
		}
	}

	public class OleDbException : Exception
	{
		public OleDbException(string message) : base(message)
		{
		}
	}

	public class OleDbCommand
	{
		private OleDbConnection	m_conn;

		public string	CommandText	{ get; set; }

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText	= commandText;
			m_conn		= connection;
		}

		// Access' SQL written by acc, turned into SQLite's: #date# literals become 'yyyy-MM-dd HH:mm:ss'
		internal static string ToSqlite(string sql)
		{
			return Regex.Replace(sql, @"'(?:[^']|'')*'|#(\d{1,2})/(\d{1,2})/(\d{4})(?: (\d\d:\d\d:\d\d))?#", delegate(Match m)
			{
				if (m.Value[0] == '\'')
					return m.Value;
				return string.Format("'{0}-{1:00}-{2:00} {3}'", m.Groups[3].Value, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value),
					m.Groups[4].Success ? m.Groups[4].Value : "00:00:00");
			});
		}

		internal SqliteCommand ToSqliteCommand()
		{
			SqliteCommand cmd	= m_conn.m_conn.CreateCommand();
			cmd.CommandText		= ToSqlite(CommandText);
			return cmd;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = ToSqliteCommand())
				return cmd.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			using (SqliteCommand cmd = ToSqliteCommand())
				return cmd.ExecuteScalar();
		}
	}

	public class OleDbDataAdapter
	{
		private OleDbCommand	m_cmd;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			m_cmd	= new OleDbCommand(selectCommandText, selectConnection);
		}

		public int Fill(DataTable dataTable)
		{
			using (SqliteCommand cmd = m_cmd.ToSqliteCommand())
			using (SqliteDataAdapter adap = new SqliteDataAdapter(cmd))
				return adap.Fill(dataTable);
		}
	}
}
