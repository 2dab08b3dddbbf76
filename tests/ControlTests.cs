/*
 * Drives the questionnaire's drop-down and date controls through DB's field accessors on a freshly
 * started main window. It checks that a stored answer shows its caption, that setting a value
 * recalculates dependent fields at once, and that text the control cannot accept leaves the field
 * empty.
 */
using System;
using Xunit;

namespace lat.Tests
{
	/// <summary>The stand-ins C1Combo and C1DateEdit as DB.AddControls creates and DB reads and sets them.</summary>
	public class ControlTests
	{
		[Fact]
		public void DropDownTakesAnswerAndRecalculatesAtOnce()
		{
			Lat.NewHome();
			Lat.Start();

			DB.SetFieldValue("PERINATAL_TRAUMATA", "YES");
			Assert.Equal("YES", DB.GetFieldValue("PERINATAL_TRAUMATA"));
			Assert.Equal("Yes", DB.GetDropDown("PERINATAL_TRAUMATA").Text);
			Assert.Equal("4", DB.GetFieldString("DRINKING_TYPE"));   // TextChanged -> AfterValidation -> RecalcAll

			DB.SetFieldValue("PERINATAL_TRAUMATA", "");
			Assert.Equal("", DB.GetFieldValue("PERINATAL_TRAUMATA"));
			Assert.Equal("2", DB.GetFieldString("DRINKING_TYPE"));

			// Text that is no answer caption is refused, and the box is left blank.
			DB.GetDropDown("SEX").Text = "Not an answer";
			Assert.Equal("", DB.GetDropDown("SEX").Text);
		}

		[Fact]
		public void DateEditTakesDateOrNothing()
		{
			Lat.NewHome();
			frmMainFrame frm = Lat.Start();

			DB.SetFieldValue("BIRTHDATE", new DateTime(1970, 3, 15));
			Assert.Equal(new DateTime(1970, 3, 15), DB.GetFieldValue("BIRTHDATE"));
			Assert.Equal("15.03.1970", DB.GetControlByField("BIRTHDATE").Text);

			DB.GetControlByField("EXDATE_PERSONALDATA").Text = "14.03.2026";   // typed
			frm.RecalcAll();
			// The exam day falls one day before the 56th birthday, so the age is still 55.
			Assert.Equal("55", DB.GetFieldString("AGE"));

			DB.SetFieldValue("BIRTHDATE", null);
			Assert.Equal(DBNull.Value, DB.GetFieldValue("BIRTHDATE"));
			// An impossible day typed in leaves the field empty.
			DB.GetControlByField("BIRTHDATE").Text = "31.02.1970";
			Assert.Equal(DBNull.Value, DB.GetFieldValue("BIRTHDATE"));
		}
	}
}
