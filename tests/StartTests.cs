/*
 * Starts the main window on fresh homes and checks the first start, a later start and a German
 * start. It also checks that the loaded text tables hold the same entries in both languages.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace lat.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartMakesDataFileWithNewPatientLaterStartsLoadLastPatient()
		{
			Lat.NewHome();
			frmMainFrame frm = Lat.Start();

			Assert.Equal(8, frm.tcDaten.TabPages.Count);
			Assert.True(File.Exists(Path.Combine(Lat.Home, "LAT", "lat3data.mdb")));
			Assert.Equal("1", DB.GetFieldString("PATIENTNR"));
			Lat.NewPatient("second");

			// Restarting loads the last stored patient, number 2.
			Lat.Start();
			Assert.Equal("2", DB.GetFieldString("PATIENTNR"));
			Assert.Equal("second", DB.GetFieldString("PATIENTID"));
		}

		[Fact]
		public void GermanStartShowsGermanQuestionnaire()
		{
			Lat.NewHome();
			frmMainFrame frm = Lat.Start("DE");

			Assert.Equal("Personalien", frm.tcDaten.TabPages[0].Text);
			Assert.Equal("Therapieempfehlung für Typ II", frm.tcDaten.TabPages[7].Text);
			DB.SetFieldValue("SEX", "FEMALE");
			Assert.Equal("Weiblich", DB.GetDropDown("SEX").Text);
		}

		[Fact]
		public void TablesHoldEveryStringPageFieldAndAnswerInBothLanguages()
		{
			Lat.LoadTables("EN");
			foreach (DataTable t in new DataTable[] { GLOBAL.dtStrings, GLOBAL.dtPages, GLOBAL.dtFields, GLOBAL.dtAnswers })
			{
				// Each row is keyed by its second column, plus AnswerID for answers or FieldID for
				// fields; an answer row gives second-column|AnswerID. The sorted EN and DE key
				// lists must match, so no entry exists in one language only.
				string key = t.Columns[1].ColumnName + (t == GLOBAL.dtAnswers ? ",AnswerID" : t == GLOBAL.dtFields ? ",FieldID" : "");
				Func<string, string[]> keys = lang => t.Select("LangID = '" + lang + "'").Select(r => string.Join("|", key.Split(',').Select(c => r[c].ToString()))).OrderBy(k => k).ToArray();
				Assert.NotEmpty(keys("EN"));
				Assert.Equal(keys("EN"), keys("DE"));
			}
		}
	}
}
