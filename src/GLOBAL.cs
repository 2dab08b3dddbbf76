/*
 * Holds program-wide state as static fields: resource tables, lookup maps, the database
 * connection, the four configuration values and the main window. The configuration fields are
 * filled at startup and written back together by WriteConfiguration, and CheckLicence tests only
 * Location and SubLocation. CreateLicenceKey turns a text into a fixed-format key without touching
 * any of this state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.Data.OleDb;
using System.Text;
using Microsoft.Win32;

namespace lat
{

	/// <summary>
	/// Die globalen Variablen, Konstanten
	/// </summary>
	public class GLOBAL
	{

		public	static	DataTable					dtLanguages;
		public	static	DataTable					dtStrings;
		public	static	DataTable					dtPages;
		public	static	DataTable					dtFields;
		public	static	DataTable					dtAnswers;

		public	static	NameValueCollection			DBFieldToFieldMap		= null;
		public	static	Hashtable					FieldToControlMap		= null;
		public	static	Hashtable					AnswerIDToCaptionMap	= null;
		public	static	Hashtable					AnswerCaptionToIDMap	= null;
		public	static	Hashtable					StringMap				= null;
		public	static	OleDbConnection				dataconn				= null;

		/// <summary>
		/// These four mirror the keys AppConfig.SetConfigValue keeps in the settings file.
		/// </summary>
		public	static	string						DataFile;
		public	static	string						Language;
		public	static	string						Location;
		public	static	string						SubLocation;
		public	static	long						m_nCurrentPatID			= 0;
		public	static	bool						m_bTestVersion			= false;
		public	static	bool						m_bResetLanguage		= false;

		public	static	bool						m_bIsDirty				= false;  // ob Data gedirty ist

		public	static	bool						IsLoading;		// Ob noch am Beginn vom Start...
		
		public	static	string						RtfSection1;
		public	static	string						RtfSection2;
		public	static	string						RtfSection3;
		public	static	string						RtfSection4;
		public	static	LATRichTextBox				m_therapy				= null;

		public	static	frmMainFrame				MainFrame				= null; 

		/// <summary>
		/// Writes the four values one after another, and each call rewrites the whole file.
		/// SetConfigValue reports its own write failures with a message box and returns false,
		/// which is ignored here, so this catch only sees exceptions that escape it.
		/// </summary>
		public static  void		WriteConfiguration()
		{
			try
			{
				AppConfig.SetConfigValue("Language", Language);
				AppConfig.SetConfigValue("Location", Location );
				AppConfig.SetConfigValue("SubLocation", SubLocation);
				AppConfig.SetConfigValue("DataFile", DataFile );
			}
			catch (Exception)
			{
				MessageBox.Show("Writing of LAT configuration failed. You have no access to the configuration files. \n\nFor proper setup of LAT, please start the program once with administrator's access rights, and set the licence key and other settings. Afterwards, you can use LAT again with restricted rights. You will then be able to work normally, except that you won't be able to change any settings.", "LAT 3", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		/// <summary>
		/// Derives a key of two five-character groups joined by a dash, such as XXXXX-XXXXX. Case
		/// and spaces do not count: the input is trimmed, upper-cased and stripped of blanks, then
		/// encoded as UTF-16 bytes. Because the Random is seeded with a constant, the same input
		/// always yields the same key.
		/// </summary>
		public static string	CreateLicenceKey(string strInput)
		{
			UnicodeEncoding ue = new UnicodeEncoding();

			string inp	= strInput.Trim().ToUpper();
			// Keine Leerzeichen bzw keine Blanks in den Lic-Key einrechnen
			string inpptr = "";
			for (int i = 0; i < inp.Length; i++)
			{
				if (inp[i] != ' ') inpptr = inpptr + inp[i];
			}

			byte[] b	= ue.GetBytes(inpptr);
			string res	= "";
			string alphabet	= "ABCDEFGHKMNPQRSTUVWXY3456789ABCDEFGHKMNPQRSTUVWXY3456789ABCDEFGHKMNPQRSTUVWXY3456";
			Random RndStandard	= new Random(12);

			for (int m = 0; m < 2; m++)
			{
				if (m > 0) res += "-";
				for (int n = 0; n < 5; n++)
				{
					int TheChar = 0;
					// Builds a 6-bit value from 0 to 63, one bit per pass. Three bytes picked at
					// pseudo-random positions are summed, and one of the sum's low five bits, also
					// picked at random, becomes the next bit.
					for (int i = 0; i < 6; i++)
					{
						TheChar <<= 1;
						int j	= b[RndStandard.Next(0, b.Length-1)];
						int k	= b[RndStandard.Next(0, b.Length-1)];
						int l	= b[RndStandard.Next(0, b.Length-1)];
						int bit	= j + l + k;
						if ((bit & (1 << RndStandard.Next(0, 5))) > 0) TheChar++;
					}
					// The 6-bit value indexes the alphabet string directly.
					res += alphabet[TheChar];
				}
			}
			return res;
		}

		/// <summary>
		/// Only length is checked: both values need at least three characters, and a null value
		/// throws.
		/// </summary>
		public static bool	CheckLicence()
		{
			if (Location.Length < 3) return false;
			if (SubLocation.Length < 3) return false;
			return true;
		}

	}//Ende GLOBALs
}
