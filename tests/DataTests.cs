/*
 * Checks that patients stored through DB come back after the main window restarts, and that
 * navigation, reload and delete move between the stored records as expected. It also checks that a
 * data file that is missing, or closed after the start, is reported instead of used.
 */
using System;
using System.IO;
using Xunit;

namespace lat.Tests
{
	/// <summary>The database layer: DB's methods on a data file made from the template, through acc and the Jet stand-in.</summary>
	public class DataTests
	{
		[Fact]
		public void SavedPatientsAreThereAfterRestartAndNavigation()
		{
			Lat.NewHome();
			Lat.Start();
			// An apostrophe and a semicolon in the ID must come back unchanged after the restart.
			DB.SetFieldValue("PATIENTID", "O'Brien; A");
			DB.SetFieldValue("BIRTHDATE", new DateTime(1970, 3, 15));
			DB.SetFieldValue("SEX", "MALE");
			DB.SetFieldValue("ASAT_0", "45.5");
			DB.SetFieldValue("ICD10_DESIRE", true);
			DB.SaveToDb(GLOBAL.m_nCurrentPatID);
			Lat.NewPatient("second", "SEX", "FEMALE");
			Lat.NewPatient("third");

			// Restarting on the same home reopens the data file and loads the last stored patient.
			Lat.Start();
			Assert.Equal("third", DB.GetFieldString("PATIENTID"));
			DB.MoveFirst();
			Assert.Equal("O'Brien; A", DB.GetFieldString("PATIENTID"));
			Assert.Equal(new DateTime(1970, 3, 15), DB.GetFieldValue("BIRTHDATE"));
			Assert.Equal("MALE", DB.GetFieldString("SEX"));
			Assert.Equal(45.5, TYPOLOGY.GetLabValue("ASAT_0"));
			// A lab value entered once is expected under both ASAT_0 and ASAT_0_LIVER.
			Assert.Equal(45.5, TYPOLOGY.GetLabValue("ASAT_0_LIVER"));
			Assert.True(DB.IsCheckBoxChecked("ICD10_DESIRE"));
			DB.MoveNext();
			Assert.Equal("second", DB.GetFieldString("PATIENTID"));
			Assert.Equal("FEMALE", DB.GetFieldString("SEX"));
			DB.MoveLast();
			DB.MovePrevious();
			Assert.Equal("second", DB.GetFieldString("PATIENTID"));
		}

		[Fact]
		public void UndoReloadsAndDeleteRemovesPatient()
		{
			Lat.NewHome();
			Lat.Start();
			long first = Lat.NewPatient("first");
			long second = Lat.NewPatient("second");

			DB.SetFieldValue("PATIENTID", "changed");
			DB.LoadFromDb(GLOBAL.m_nCurrentPatID);
			Assert.Equal("second", DB.GetFieldString("PATIENTID"));

			// Start has already made patient 1, so three records exist, and deleting the current
			// one leaves patient 1 and first.
			DB.DeleteStudy(second);
			Assert.Equal(1, GLOBAL.m_nCurrentPatID);   // moved to the first patient
			DB.MoveLast();
			Assert.Equal(first, GLOBAL.m_nCurrentPatID);
			Assert.False(DB.IsEmpty());
		}

		[Fact]
		public void MissingDataFileCannotBeOpenedAndLostOneIsReported()
		{
			Lat.NewHome();
			// The connection's Open throws when the Data Source file does not exist.
			Assert.ThrowsAny<Exception>(() => acc.ConnectToMDB(Path.Combine(Lat.Home, "missing.mdb")));

			// the data file lost after the start: New tells that no patient was made
			frmMainFrame frm = Lat.Start();
			// Closing the connection after the start makes the data file unreachable; WithDialogs
			// closes and counts the one message box that CmdNew is expected to show.
			GLOBAL.dataconn.Close();
			Assert.Equal(1, Lat.WithDialogs(() => Lat.Call(typeof(frmMainFrame), frm, "CmdNew")));
		}
	}
}
