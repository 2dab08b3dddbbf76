/*
 * Holds the program's entry point and the helpers it uses to start up. Main first moves settings
 * from an older registry key into the XML file if that file does not yet exist. It then reads the
 * configuration into GLOBAL, loads five tab-separated text tables embedded in the assembly and
 * shows a language dialog. Finally it settles the database path, writes the configuration back and
 * runs the main window. Exceptions that escape these steps end in one error message box in Main.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections ;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Data;


namespace lat
{
	public class LATMain
	{
		/// <summary>
		/// Reads an embedded resource by name relative to this type's namespace, so
		/// resources.answers.txt resolves to lat.resources.answers.txt. StreamReader uses its
		/// default encoding here, unlike TextResourceToTable.
		/// </summary>
		public static string		ReadTextResource		(string filename)
		{
			string		result			= "";
			Assembly	asm				= Assembly.GetExecutingAssembly();
			StreamReader reader			= new StreamReader(asm.GetManifestResourceStream(typeof(LATMain), filename));
			result						= reader.ReadToEnd();
			reader.Close();
			
			return result;
		}

		/// <summary>
		/// Builds a DataTable from an embedded UTF-16 file. The first line holds tab-separated
		/// pairs of column name and type (string, int or bool); any other type throws. Each further
		/// line is one row, with fields matched to columns by position. A row with fewer fields
		/// leaves the rest DBNull, and more fields than columns throws.
		/// </summary>
		public static DataTable		TextResourceToTable		(string filename)
		{
			string			FileLine	= "";
			DataTable		dt			= new DataTable();

			Assembly	asm				= Assembly.GetExecutingAssembly();

			StreamReader	reader		= new StreamReader(asm.GetManifestResourceStream(typeof(LATMain), filename), Encoding.Unicode);

			FileLine					= reader.ReadLine();
			string[] header				= FileLine.Split('\t');

			// Steps by two over name/type pairs, so the header must have an even number of
			// entries.
			for (int i = header.GetLowerBound(0); i <= header.GetUpperBound(0) ; i+=2) 
			{
				DataColumn dc;
				if (header[i+1] == "string")
					dc					= new DataColumn(header[i], typeof(string));
				else if (header[i+1] == "int")
					dc					= new DataColumn(header[i], typeof(int));
				else if (header[i+1] == "bool")
					dc					= new DataColumn(header[i], typeof(bool));
				else
					throw(new Exception("Wrong Datatype in Resource Table"));
				dt.Columns.Add(dc);
			}

			while (reader.EndOfStream == false)
			{
				FileLine	= reader.ReadLine();
				string[] fields	= FileLine.Split('\t');


				DataRow dr	= dt.NewRow();
				for (int i = fields.GetLowerBound(0); i <= fields.GetUpperBound(0); i++)
				{
					DataColumn dc	= dt.Columns[i];
					if (dc.DataType == typeof(string))
						dr[i]		= fields[i];
					else if (dc.DataType == typeof(int))
						dr[i]		= Convert.ToInt32(fields[i]);
					else if (dc.DataType == typeof(bool))
					{
						// Bool fields are false for 0, false, no or empty text, in any case and
						// with surrounding spaces ignored, and true for any other text.
						fields[i]		= fields[i].ToLower().Trim();
						if (fields[i] == "0" || fields[i] == "false" || fields[i] == "no" || fields[i] == "")
							dr[i]	= false;
						else
							dr[i]	= true;
					}
				}
				dt.Rows.Add(dr);
			}
			reader.Close();

			return dt;
		}

		private static void Trace(string LogText)
		{
		}

		/// <summary>
		/// Settles GLOBAL.DataFile. A configured path is used as is. Only when none is stored does
		/// it create the LAT folder, copy the template database from the program folder's resources
		/// unless the target already exists, and store that path in the configuration.
		/// </summary>
		private	static	void	InitDBPath()
		{
			string strDatabase	= AppConfig.GetConfigValue("DataFile", "");

			if (strDatabase == "")
			{
				string userdata	= Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				userdata		= userdata + @"\LAT";
				Directory.CreateDirectory (userdata);

				string DBTemplate= AppConfig.GetAppDir() + @"\resources\lat3data.template";

				strDatabase		= userdata + @"\lat3data.mdb";
				if (File.Exists(strDatabase) == false)
				{
					// The Exists check and overwrite=false keep an existing database. A missing
					// template throws, and Main's handler receives it.
					File.Copy (DBTemplate, strDatabase, false);
				}
				try
				{
					AppConfig.SetConfigValue("DataFile", strDatabase);
				}
				catch (Exception e)
				{
					System.Windows.Forms.MessageBox.Show(e.Message);
				}
			}
			
			GLOBAL.DataFile		= strDatabase;
		}

		/// <summary>
		/// Konvertieren der alten Registry-Filed ins neue XML-Format
		/// </summary>
		private static void ConvertRegistryToXML()
		{
			try
			{
				// Besides the path, this call creates the LAT folder; the check below lets
				// conversion run only while no config file exists.
				string strConfigFile	= AppConfig.PrepareAndGetFullConfigFilePath();
				
				// Wenn ConfigFile nicht da ist und alte Hive existiert -> konvertiere die Registry-Hive
				if (File.Exists (strConfigFile) == false) // Nicht da
				{
					// A missing Software key makes the next OpenSubKey throw, which the outer
					// catch ignores; a missing LAT3 key just skips conversion.
					using (RegistryKey ThisMachineMainKey	= Registry.LocalMachine.OpenSubKey("Software", false))
					using (RegistryKey SubKey				= ThisMachineMainKey.OpenSubKey("LAT3", false))
					if (SubKey != null)	// Hive existiert -> konviertierung
					{
						MessageBox.Show("LAT has been updated to a new version. Configuration has been converted from the previous version.", "LAT");
						// Convert.ToString turns an absent value (null) into an empty string,
						// which GetConfigValue later treats as unset.
						string res					= Convert.ToString (SubKey.GetValue ("DataFile"));
						AppConfig.SetConfigValue("DataFile", res);
						res							= Convert.ToString (SubKey.GetValue ("Language"));
						AppConfig.SetConfigValue("Language", res);
						res							= Convert.ToString (SubKey.GetValue ("Location"));
						AppConfig.SetConfigValue("Location", res);
						res							= Convert.ToString (SubKey.GetValue ("SubLocation"));
						AppConfig.SetConfigValue("SubLocation", res);
					}
				}
			}
			catch (Exception)
			{
				/* Ignore Errors */
			}
		}

		[STAThread]
		static void Main() 
		{
			try 
			{
				Trace("Starting LAT");
				// Runs before any configuration is read, so converted values are seen by the reads
				// below.
				ConvertRegistryToXML();

				Version MyVersion		= Assembly.GetEntryAssembly().GetName().Version;
				// Set before any message box so MsgBox captions show the name with the entry
				// assembly's version.
				AppConfig.SetAppName("Evtevel Alcoholism Typology " + MyVersion.Major.ToString() + "." + MyVersion.Minor.ToString() + "." + MyVersion.Build.ToString());
				Trace("Reading Configuration");

				GLOBAL.Language		= AppConfig.GetConfigValue("Language", "EN");
				GLOBAL.Location		= AppConfig.GetConfigValue("Location", "<< Your Name >>");
				GLOBAL.SubLocation	= AppConfig.GetConfigValue("SubLocation", "<< Your Additional Information >>");

				// The tables and maps are created before DB.LoadStrings is called.
				GLOBAL.dtAnswers	= TextResourceToTable("resources.answers.txt");
				GLOBAL.dtFields		= TextResourceToTable("resources.fields.txt");
				GLOBAL.dtLanguages	= TextResourceToTable("resources.languages.txt");
				GLOBAL.dtPages		= TextResourceToTable("resources.pages.txt");
				GLOBAL.dtStrings	= TextResourceToTable("resources.strings.txt");

				GLOBAL.DBFieldToFieldMap	= new NameValueCollection();
				GLOBAL.FieldToControlMap	= new Hashtable ();
				GLOBAL.AnswerIDToCaptionMap	= new Hashtable ();
				GLOBAL.AnswerCaptionToIDMap	= new Hashtable ();
				GLOBAL.StringMap			= new Hashtable ();

				DB.LoadStrings ();

				frmLanguage	langdialog		= new frmLanguage();
				langdialog.ShowDialog();

				// Language is reread from the file after the dialog and LoadStrings runs again, so
				// a language the dialog stored in the file takes effect.
				GLOBAL.Language	= AppConfig.GetConfigValue ("Language", "EN");
				DB.LoadStrings ();

				Trace("Accessing Database");

				InitDBPath();

				// Writes all four values back, which also stores the defaults used above when the
				// file lacked them.
				GLOBAL.WriteConfiguration();

				Trace("Opening Main Window");
				GLOBAL.MainFrame	= new frmMainFrame();
				// The message loop runs only if Init returns true; otherwise Main returns without
				// a message.
				if (GLOBAL.MainFrame.Init())
				{
					Application.Run(GLOBAL.MainFrame);
				}
				Trace ("Closing LAT");
			}
			catch (Exception e) 
			{
				MessageBox.Show ("An error has occurred! Please contact the manufacturer of this software as follows:\n\n" +
																			"Valnerel Informatik:\n"+
																			"Phone: +43-1-5550100\n"+
																			"e-mail: office@software-vendor.example\n\n" +
																			e.Message + "\n\n" + 
																			"Source:" + 
																			e.Source + "\n\n" +
																			"StackTrace:\n" + 
																			e.StackTrace, "LAT", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Trace ("Error: "+e.Message+"\nSource:"+e.Source+"\nStackTrace:\n"+e.StackTrace+"\n\n\n");
			}
		}
	}
}
