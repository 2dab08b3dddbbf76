/*
 * Keeps the application's display name, reads and writes a small XML settings file under the
 * user's local application data folder, and exports DataTables as semicolon-separated text. Every
 * config read and write first calls PrepareAndGetFullConfigFilePath, which also creates the LAT
 * folder, and then loads the whole file. SetConfigValue rebuilds the file from scratch with a
 * fixed set of four keys, so values for any other key are not kept. The name stored by SetAppName
 * becomes the caption of MsgBox, including the error box SetConfigValue shows.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Data;

namespace lat
{
	/// <summary>
	/// Allgemeine Hilfsfunktionen
	/// </summary>
	public class AppConfig
	{
		/// <summary>
		/// Caption for MsgBox until SetAppName replaces it.
		/// </summary>
		private static string	m_strAppName			="Unnamed Application";
		private static string	m_strConfigFileName	= "lat_config.xml";

		public	static	string	PrepareAndGetFullConfigFilePath()
		{
			string strUserSettingsDir	= Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			// A separator is added only when the folder path lacks one, so C:\Data becomes
			// C:\Data\LAT\ and, at the end, C:\Data\LAT\lat_config.xml.
			if (strUserSettingsDir[(strUserSettingsDir.Length-1)] != '\\') strUserSettingsDir += '\\';
			strUserSettingsDir	+= @"LAT\";
			try
			{
				// A failure to create the folder is ignored here; it shows up later when the file
				// is loaded or saved, where the callers catch it.
				Directory.CreateDirectory (strUserSettingsDir);
			}
			catch (System.Exception)
			{
			}
			strUserSettingsDir = strUserSettingsDir.Replace("/", "\\");
			strUserSettingsDir += m_strConfigFileName;

			return strUserSettingsDir;
		}

		public	static	void	SetAppName(string AppName)
		{
			m_strAppName	= AppName;
		}

		public	static	string	GetAppName()
		{
			return m_strAppName;
		}
		
		public	static void	MsgBox(string text) 
		{
			MessageBox.Show(text, GetAppName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public	static string GetAppDir()
		{
			return Application.StartupPath;
		}

		public static string GetEXEPath ()
		{
			return Application.ExecutablePath;
		}

		/// <summary>
		/// Writes one semicolon-separated line per row, overwriting any existing file, with an
		/// optional first line of column names. Every field passes through GetWriteableValue.
		/// Returns true whenever it finishes; errors from opening or writing the file propagate to
		/// the caller.
		/// </summary>
		public static bool ExportDataTableToCSV (DataTable dt, string Filename, bool CreateHeader)
		{
			using (StreamWriter sw = new StreamWriter (Filename, false))
			{
				if (CreateHeader == true)
				{
					string [] sHeaderFields	= new string[dt.Columns.Count];
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						sHeaderFields[i] = dt.Columns[i].ColumnName;
						sHeaderFields[i] = AppConfig.GetWriteableValue (sHeaderFields[i]);
					}
					sw.WriteLine (string.Join (";", sHeaderFields));
				}

				for (int j = 0; j < dt.Rows.Count; j++)
				{
					string [] sDataFields	= new string[dt.Columns.Count];
				
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						object o		= dt.Rows[j][i];
						sDataFields[i]	= AppConfig.GetWriteableValue (o);
					}
					sw.WriteLine (string.Join (";", sDataFields));
				}
			}
			return true;
		}

		/// <summary>
		/// Quotes a value only if it holds a semicolon, double quote, CR or LF, and doubles inner
		/// quotes: a"b;c becomes "a""b;c". Null and DBNull give an empty field.
		/// </summary>
		public static string GetWriteableValue (object o)
		{
			if (o == null || o == Convert.DBNull)
				return "";
			else if (o.ToString().IndexOfAny (new char[] {';', '"', '\r', '\n'}) == -1)
				return o.ToString ();
			else
				return "\"" + o.ToString ().Replace ("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Loads the whole file on every call and returns the trimmed text of the first element
		/// with that tag name anywhere in the document. A missing file, unparsable XML or missing
		/// tag (nodeList[0] is then null) all land in the catch and yield defaultvalue, as does an
		/// element whose text is empty or whitespace.
		/// </summary>
		public static string GetConfigValue (string stringkey, string defaultvalue)
		{
			try
			{
				string strUserConfigPath	= PrepareAndGetFullConfigFilePath();
				
				XmlDocument xmlDoc		= new XmlDocument();
				// With no resolver the loader fetches no external DTDs or entities.
				xmlDoc.XmlResolver		= null;
				xmlDoc.Load (strUserConfigPath);
				XmlNodeList nodeList	= xmlDoc.GetElementsByTagName (stringkey); 
				string res				= nodeList[0].InnerText.Trim();
				if (res == "")
					return	defaultvalue;
				return res;
			}
			catch
			{
				return defaultvalue;
			}
		}

		// Setzt key in der Configuration (XML file) auf value. Ungesehen ob Key schon vorhanden.
		// Die ganze Konfigurations-XML files wird neu geschrieben.
		public static bool SetConfigValue(string key, string value)
		{
			string		strUserSettingsDir = "";
			// Only these four keys are written, in this order; a key not in the list is not stored
			// at all.
			string[]	astrKeys			= new string[] {"DataFile", "Language", "Location", "SubLocation"};
	
			try
			{
				strUserSettingsDir	= PrepareAndGetFullConfigFilePath ();
			
				XmlDocument xmlDocOLD	= new XmlDocument();
				xmlDocOLD.XmlResolver	= null;
				try 
				{
					// If the old file is missing or unreadable, the failure is ignored and
					// SettingsOLD is null, so every key except the one being set is written empty.
					xmlDocOLD.Load (strUserSettingsDir);
				}
				catch (System.Exception)
				{
				}
				
				XmlDocument xmlDocNew	= new XmlDocument();
				XmlDeclaration xmldecl	= xmlDocNew.CreateXmlDeclaration("1.0", null, null);
				xmlDocNew.AppendChild (xmldecl);
				XmlElement root			= xmlDocNew.CreateElement ("Settings");
				xmlDocNew.AppendChild (root);

				XmlElement SettingsOLD	= xmlDocOLD["Settings"];

				for (int i = 0; i <= astrKeys.GetUpperBound(0); i++)
				{
					XmlElement newElement	= xmlDocNew.CreateElement (astrKeys[i]);
					if (astrKeys[i] == key)
					{
						newElement.InnerText= value;
					}
					else
					{
						if (SettingsOLD != null)
						{
							XmlElement oldElement = SettingsOLD[astrKeys[i]];
							if (oldElement != null)
							{
								newElement.InnerText = oldElement.InnerText;	
							}
						}
					}
					root.AppendChild (newElement);
				}
				// Replaces the whole file. On any failure the user sees a message box with the
				// path, and false is returned instead of an exception.
				xmlDocNew.Save (strUserSettingsDir);
			}
			catch (System.Exception E)
			{
				MsgBox("Cannot write to configuration File " + strUserSettingsDir + ".\n" + E.Message);
				return false;
			}
			return true;
		}
	}
}
