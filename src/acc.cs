using System;
using System.Data.OleDb;
using System.Globalization;

namespace lat
{
	/// <summary>
	/// Zugriff auf die Access-Datenbank (Jet OLE DB)
	/// </summary>
	public class acc
	{
		/// <summary>
		/// Opens the Access data file; throws when it cannot be opened.
		/// </summary>
		public static OleDbConnection ConnectToMDB(string strFile)
		{
			OleDbConnection conn	= new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFile);
			conn.Open();
			return conn;
		}

		public static string VarToSQL(string value)
		{
			// Doubled single quotes keep the value one Jet literal: O'Neil becomes 'O''Neil'.
			return "'" + value.Replace("'", "''") + "'";
		}

		public static string VarToSQL(long value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public static string VarToSQL(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static string VarToSQL(DateTime value)
		{
			// Jet reads #...# literals month first, and the invariant culture keeps the separators
			// fixed whatever the user's locale.
			return "#" + value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
		}
	}
}
