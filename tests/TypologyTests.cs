/*
 * Fills answers and lab values on a fresh main window, runs RecalcAll and checks what comes out.
 * That covers the drinking type, the ICD10 verdict, fields cleared, filled or locked by other
 * answers, the laboratory, liver and three-month verdicts, and the cut-off lights. Answer starts
 * each case afresh, Labs fills six lab fields from one string, and Result reads a verdict label as
 * the user sees it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace lat.Tests
{
	/// <summary>The live recalculation of frmMainFrame.RecalcAll and the rules of TYPOLOGY, on the real tables.</summary>
	public class TypologyTests
	{
		private static frmMainFrame Answer(params string[] fieldValues)
		{
			Lat.NewHome();
			frmMainFrame frm = Lat.Start();
			for (int i = 0; i < fieldValues.Length; i += 2)
				DB.SetFieldValue(fieldValues[i], fieldValues[i + 1]);
			frm.RecalcAll();
			return frm;
		}

		/// <summary>
		/// Sets ASAT, ALAT, GGT, BILIRUBINE, PLATELETS and MCV in that order, with the suffix
		/// appended: 30 60 30 1 200 90 with _0 gives ASAT_0 30, ALAT_0 60 and so on. Exactly six
		/// space-separated values are needed, which is why callers skip an empty string.
		/// </summary>
		private static string Labs(string prefix, string values)
		{
			string[] labs = { "ASAT", "ALAT", "GGT", "BILIRUBINE", "PLATELETS", "MCV" };
			string[] v = values.Split(' ');
			for (int i = 0; i < labs.Length; i++)
				DB.SetFieldValue(labs[i] + prefix, v[i]);
			return values;
		}

		private static string Result(string label)
		{
			Label lbl = DB.GetLabel(label);
			GLOBAL.MainFrame.tcDaten.SelectedTab = (TabPage)lbl.Parent;   // as the user looks at it
			// A control on a tab that is not shown reports Visible as false, so the tab is
			// selected first, and a label still hidden reads as empty.
			return lbl.Visible ? lbl.Text : "";
		}

		[Fact]
		public void RecalcAllShowsTypeIcdVerdictAndDependentFields()
		{
			frmMainFrame frm = Answer("DEPRESSED_MOOD", "MOOD_DISORDER", "ICD10_DESIRE", "True", "ICD10_CONTROL", "True", "ICD10_TOLERANCE", "True",
				"OUTPATIENT", "YES", "ADMISSION_PLACE", "Vienna", "PRETREATMENT", "ONCE_INPATIENT", "CRIMINAL_ACTS", "ONCE", "CRIMETYPE1", "OTHER");

			Assert.Equal("Type III", Lat.Get<TextBox>(frm, "txtType").Text);
			Assert.Equal("3", DB.GetFieldString("DRINKING_TYPE"));
			Assert.Equal("Therapy guidelines for type III", frm.tcDaten.TabPages[7].Text);
			frm.tcDaten.SelectedIndex = 7;
			Assert.Contains("type III", GLOBAL.m_therapy.Text);
			Assert.Equal("YES", DB.GetFieldString("ICD10"));
			frm.tcDaten.SelectedIndex = 2;
			Assert.True(DB.GetLabel("INFOICD10").Visible);
			Assert.Equal("", DB.GetFieldString("ADMISSION_PLACE"));
			Assert.False(DB.GetTextBox("ADMISSION_PLACE").Enabled);
			// ONCE_INPATIENT fills the count with 1 and locks it; OUTPATIENT YES has cleared and
			// locked the admission place.
			Assert.Equal("1", DB.GetFieldString("HOW_OFTEN_INPATIENT"));
			Assert.False(DB.GetTextBox("HOW_OFTEN_INPATIENT").Enabled);
			Assert.True(DB.GetDropDown("CRIMETYPE2").Enabled);
			Assert.True(DB.GetTextBox("WHICH_CRIME1").Enabled);
			Assert.False(DB.GetTextBox("WHICH_CRIME2").Enabled);

			// With two of the three criteria left, the ICD10 verdict turns to NO, and NONE clears
			// and locks the crime type.
			DB.SetFieldValue("ICD10_TOLERANCE", false);
			DB.SetFieldValue("CRIMINAL_ACTS", "NONE");
			frm.RecalcAll();
			Assert.Equal("NO", DB.GetFieldString("ICD10"));
			Assert.False(DB.GetLabel("INFOICD10").Visible);
			Assert.Equal("", DB.GetFieldString("CRIMETYPE1"));
			Assert.False(DB.GetDropDown("CRIMETYPE1").Enabled);
		}

		[Theory]
		[InlineData("II")]
		[InlineData("IV", "PERINATAL_TRAUMATA", "YES")]
		[InlineData("IV", "CEREBRAL_TRAUMATA", "CONTUSIO")]
		[InlineData("IV", "GRAND_MAL", "OUTSIDEWITHDRAWAL")]
		[InlineData("II", "NAILBITING", "YES")]
		[InlineData("IV", "NAILBITING", "YES", "STUTTERING", "YES")]
		[InlineData("IV", "BEDWETTING", "YES")]
		[InlineData("III", "BEDWETTING", "YES", "SLEEP_DISTURBANCES", "INTERRUPTED")]
		[InlineData("III", "PERIODICITY_DRINKING_BEHAVIOR", "PERIODICITY", "SOMATIC_WITHDRAWAL_SYNDROME", "SEVERE")]
		[InlineData("I", "SOMATIC_WITHDRAWAL_SYNDROME", "SEVERE")]
		[InlineData("I", "GRAND_MAL", "ONWITHDRAWAL")]
		public void TypologyDecision(string type, params string[] answers)
		{
			// In the rows, one childhood sign gives IV, except nailbiting, which needs a second
			// sign. Bedwetting with interrupted sleep, or periodic drinking with severe
			// withdrawal, gives III. Severe withdrawal or grand mal on withdrawal alone gives I,
			// and no answer gives II.
			Answer(answers);
			Assert.Equal(type, TYPOLOGY.CalcTypology());
		}

		[Theory]
		[InlineData("", "LABINCOMPLETE")]
		[InlineData("30 30 30 1 200 90", "LABNOEVIDENCE")]
		[InlineData("30 60 30 1 200 90", "LABLE")]
		[InlineData("80 40 100 1 200 100", "LABLE_ALK")]
		[InlineData("30 60 30 1 100 90", "LABFLE")]
		[InlineData("80 40 100 4 200 100", "LABFLE_ALK")]
		public void LaboratoryVerdict(string labs, string verdict)
		{
			// Against the no-evidence row, ALAT 60 gives LABLE, and LABFLE with platelets 100.
			// ASAT 80, GGT 100 and MCV 100 give LABLE_ALK, and bilirubin 4 on top gives
			// LABFLE_ALK.
			Answer("SEX", "MALE");
			if (labs != "")
				Labs("_0", labs);
			GLOBAL.MainFrame.RecalcAll();
			Assert.Equal(DB.GetString(verdict), Result("LBLRESULTLAB"));
			// Without labs, the liver tab repeats the incomplete verdict; with them, its lab label
			// stays empty.
			Assert.Equal(labs == "" ? DB.GetString(verdict) : "", Result("LBLRESULTLABLIVER"));
		}

		[Theory]
		[InlineData("30 30 30 1 200 90", "", "LIVINCOMPLETE")]
		[InlineData("30 30 30 1 200 90", "NO NO NO NO NO NO NO NO", "LIVNOEVIDENCE")]
		[InlineData("30 30 30 1 200 90", "NO NO NO YES NO NO NO NO", "LIVLE_ALK")]
		[InlineData("30 30 30 1 200 90", "YES NO NO NO NO NO NO NO", "LIVLZ_ALK")]
		[InlineData("30 60 30 1 100 90", "NO NO NO NO NO NO NO NO", "LIVLZ_ALK")]
		[InlineData("30 60 30 1 200 90", "NO NO NO NO NO NO YES NO", "LIVLE_HB")]
		[InlineData("30 60 30 1 200 90", "NO YES NO NO NO NO YES NO", "LIVLZ_HB")]
		[InlineData("30 60 30 1 200 90", "NO NO NO NO NO NO NO YES", "LIVLE_HC")]
		[InlineData("30 60 30 1 100 90", "NO NO NO NO NO NO NO YES", "LIVLZ_HC")]
		[InlineData("30 60 30 1 200 90", "NO NO NO NO NO NO YES YES", "LIVLE_HBHC")]
		[InlineData("30 60 30 1 200 90", "NO NO YES NO NO NO YES YES", "LIVLZ_HBHC")]
		public void LiverVerdict(string labs, string findings, string verdict)
		{
			Answer("SEX", "MALE");
			Labs("_0", labs);
			string[] fields = { "JAUNDICE", "ASCITES", "SPIDER_HEMANGIOMATA", "STEATOSIS", "HEPATOMEGALY", "SPLENOMEGALY", "HBS_AG", "HCV_ANTIBODY" };
			string[] v = findings.Split(' ');
			// Findings follow the order of fields; an empty string sets none of them, leaving the
			// verdict incomplete.
			for (int i = 0; findings != "" && i < fields.Length; i++)
				DB.SetFieldValue(fields[i], v[i]);
			GLOBAL.MainFrame.RecalcAll();
			Assert.Equal(DB.GetString(verdict), Result("LBLRESULTLIVER"));
			// Only LIVLE_ALK is expected to bring up the three-month liver result.
			Assert.Equal(verdict == "LIVLE_ALK", Result("LBLRESULTLIVER3M") != "");
		}

		[Theory]
		[InlineData("", "3MINCOMPLETE")]
		[InlineData("40 30 50 1 210 95", "3MCONFIRM")]
		[InlineData("40 30 90 1 210 95", "3MOTHER")]
		[InlineData("40 30 50 1 210 98", "3MOTHER")]
		public void FollowUpAfterThreeMonths(string labs3, string verdict)
		{
			Answer("SEX", "MALE", "JAUNDICE", "NO", "ASCITES", "NO", "SPIDER_HEMANGIOMATA", "NO", "STEATOSIS", "NO", "HEPATOMEGALY", "NO",
				"SPLENOMEGALY", "NO", "HBS_AG", "NO", "HCV_ANTIBODY", "NO");
			// Baseline labs and findings that give LABLE_ALK; at three months, GGT 90 or MCV 98 in
			// the _3_LIVER fields turns confirmation into 3MOTHER.
			Labs("_0", "80 40 100 1 200 100");
			if (labs3 != "")
				Labs("_3_LIVER", labs3);
			GLOBAL.MainFrame.RecalcAll();
			Assert.Equal(DB.GetString(verdict), Result("LBLRESULTLAB3M"));
			Assert.Equal(DB.GetString(verdict), Result("LBLRESULTLIVER3M"));
		}

		[Fact]
		public void CutoffsLightTheLabsAndShowTheChange()
		{
			frmMainFrame frm = Answer("GGT_0", "60", "GGT_3", "63", "MCV_0", "97.9", "MCV_3", "98", "CREATININE_0", "1.2", "PLATELETS_0", "149");
			Assert.Equal(Color.Gray, DB.GetLabel("GGT_0_AMPEL").BackColor);     // no sex: GGT has no cut-off
			// GGT going from 60 to 63 is a 5% rise, shown with its sign on both tabs.
			Assert.Equal("+5%", DB.GetLabel("GGT_CH").Text);
			Assert.Equal("+5%", DB.GetLabel("GGT_CH_LIVER").Text);
			Assert.Equal(Color.Green, DB.GetLabel("MCV_0_AMPEL_LIVER").BackColor);
			// MCV 97.9 is expected green and 98 red, so the cut-off lies between them.
			Assert.Equal(Color.Red, DB.GetLabel("MCV_3_AMPEL").BackColor);
			Assert.Equal(Color.Green, DB.GetLabel("CREATININE_0_AMPEL").BackColor);
			Assert.Equal(Color.Red, DB.GetLabel("PLATELETS_0_AMPEL").BackColor);
			// PLATELETS_3 has no value, so its light is gray and no change is shown.
			Assert.Equal(Color.Gray, DB.GetLabel("PLATELETS_3_AMPEL").BackColor);
			Assert.Equal("", DB.GetLabel("PLATELETS_CH").Text);

			DB.SetFieldValue("SEX", "MALE");
			frm.RecalcAll();
			// With sex known, GGT 60 is within the male cut-off and over the female one.
			Assert.Equal(Color.Green, DB.GetLabel("GGT_0_AMPEL").BackColor);
			DB.SetFieldValue("SEX", "FEMALE");
			frm.RecalcAll();
			Assert.Equal(Color.Red, DB.GetLabel("GGT_0_AMPEL").BackColor);
		}
	}
}
