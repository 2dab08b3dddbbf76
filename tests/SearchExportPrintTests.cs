/*
 * Stores a few patients on a fresh home and checks what reads them back. That covers the search
 * dialog's filter and its OK and Cancel, and the CSV and Excel exports with one header line plus
 * one line per patient. It also covers frmPrint's page count, which PrintPages gets by running the
 * print handlers into a preview instead of a printer.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;
using Xunit;

namespace lat.Tests
{
	/// <summary>Search, export and printing over stored patients.</summary>
	public class SearchExportPrintTests
	{
		[Fact]
		public void SearchListsMatchesAndLoadsChosenPatient()
		{
			Lat.NewHome();
			frmMainFrame frm = Lat.Start();
			Lat.NewPatient("Anna-1");
			Lat.NewPatient("Bert-2");
			long anna3 = Lat.NewPatient("anna-3");
			// Moves away from anna-3 first, so that its being current afterwards shows the dialog
			// loaded the chosen row.
			DB.MoveFirst();

			Lat.WithDialogs(() => Lat.Call(typeof(frmMainFrame), frm, "CmdSearch"), f =>
			{
				ListView list = Lat.Get<ListView>(f, "lvPatients");
				// Four rows: the patient made by Start plus the three stored here.
				Assert.Equal(4, list.Items.Count);
				Lat.Get<TextBox>(f, "txtSearch").Text = "nna";
				// nna keeps Anna-1 and anna-3 and drops the other two rows; the second column
				// holds the patient ID.
				Assert.Equal(new[] { "Anna-1", "anna-3" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
				list.Items[1].Selected = true;
				Lat.Get<Button>(f, "btnOK").PerformClick();
			});
			Assert.Equal(anna3, GLOBAL.m_nCurrentPatID);
			Assert.Equal("anna-3", DB.GetFieldString("PATIENTID"));

			Lat.WithDialogs(() => Lat.Call(typeof(frmMainFrame), frm, "CmdSearch"), f =>
			{
				Lat.Get<ListView>(f, "lvPatients").Items[0].Selected = true;
				// Cancel must keep the current patient even with another row selected.
				Lat.Get<Button>(f, "btnCancel").PerformClick();
			});
			Assert.Equal(anna3, GLOBAL.m_nCurrentPatID);
		}

		/// <summary>
		/// Fills the patient made by Start and stores a second one, giving two data rows for the
		/// exports.
		/// </summary>
		private static string[] StorePatients()
		{
			Lat.NewHome();
			Lat.Start();
			DB.SetFieldValue("PATIENTID", "Smith; John");
			DB.SetFieldValue("BIRTHDATE", new DateTime(1970, 3, 15));
			DB.SaveToDb(GLOBAL.m_nCurrentPatID);
			Lat.NewPatient("second", "SEX", "FEMALE");
			return new[] { "Smith; John", "second" };
		}

		[Fact]
		public void CsvExportHoldsEveryPatientUnderHeader()
		{
			StorePatients();
			string file = Path.Combine(Lat.Home, "export.csv");
			frmExport.Export(file, false);

			string[] lines = File.ReadAllLines(file);
			Assert.Equal(3, lines.Length);
			string[] header = lines[0].Split(';');
			Assert.Contains("PATIENTID", header);
			Assert.Contains("BIRTHDATE", header);
			Assert.StartsWith("LAT3;LAT3;1;", lines[1]);
			// The ID holds the separator, so it is expected in quotes.
			Assert.Contains(";\"Smith; John\";", lines[1]);
			Assert.Contains(";FEMALE;", lines[2]);
		}

		[Fact]
		public void ExcelExportHoldsEveryPatientUnderHeader()
		{
			StorePatients();
			string file = Path.Combine(Lat.Home, "export.xlsx");
			frmExport.Export(file, true);

			using (ExcelPackage pkg = new ExcelPackage(new FileInfo(file)))
			{
				ExcelWorksheet ws = pkg.Workbook.Worksheets[1];
				Assert.Equal(3, ws.Dimension.End.Row);
				// Columns are found by their header text, not by position.
				int col = Enumerable.Range(1, ws.Dimension.End.Column).First(c => ws.Cells[1, c].Text == "PATIENTID");
				Assert.Equal("Smith; John", ws.Cells[2, col].Text);
				Assert.Equal("second", ws.Cells[3, col].Text);
				col = Enumerable.Range(1, ws.Dimension.End.Column).First(c => ws.Cells[1, c].Text == "BIRTHDATE");
				Assert.Equal("15.03.1970", ws.Cells[2, col].Text);
			}
		}

		/// <summary>Pages of frmPrint's printout, as its Preview button shows them.</summary>
		private static int PrintPages(bool filled, bool guidelines, string pages = "04")
		{
			frmPrint dlg = new frmPrint();
			dlg.SetDrinkingType("II");
			// Each character of pages then checks the box named chk plus that character, so the
			// default 04 checks chk0 and chk4; chk7 follows guidelines.
			Lat.Call(typeof(frmPrint), dlg, "btnNone_Click", null, EventArgs.Empty);
			foreach (char page in pages)
				Lat.Get<CheckBox>(dlg, "chk" + page).Checked = true;
			Lat.Get<CheckBox>(dlg, "chk7").Checked = guidelines;
			Lat.Get<RadioButton>(dlg, filled ? "optFilled" : "optEmpty").Checked = true;

			// the document as btnOK_Click builds it, printed into a preview
			PrintDocument doc = new PrintDocument();
			doc.BeginPrint += (s, e) => Lat.Call(typeof(frmPrint), dlg, "OnBeginPrint", s, e);
			int printed = 0;
			doc.PrintPage += (s, e) =>
			{
				// Fails at the thirtieth page, so a printout that keeps asking for more pages
				// stops the test instead of hanging it.
				Assert.True(++printed < 30, "the printout does not end");
				Lat.Call(typeof(frmPrint), dlg, "OnPrintPage", s, e);
			};
			doc.EndPrint += (s, e) => Lat.Call(typeof(frmPrint), dlg, "OnEndPrint", s, e);
			PreviewPrintController preview = new PreviewPrintController();
			doc.PrintController = preview;
			doc.Print();
			return preview.GetPreviewPageInfo().Length;
		}

		[Fact]
		public void PrintoutHasChosenPagesAndEndsAfterGuidelines()
		{
			Lat.NewHome();
			frmMainFrame frm = Lat.Start();
			Lat.Call(typeof(frmMainFrame), frm, "LoadRTF");

			int filled = PrintPages(true, false);
			Assert.True(filled >= 2);
			// If the filled form takes 3 pages, guidelines must make it 4, and the empty form with
			// guidelines must again take 3.
			Assert.Equal(filled + 1, PrintPages(true, true));
			Assert.Equal(filled, PrintPages(false, true));

			// no page chosen: a page with the header alone
			Assert.Equal(1, PrintPages(false, true, ""));
			// a note taller than a page is printed on a page of its own
			DB.SetFieldValue("ADDITIONAL_INFO", string.Join("\r\n", Enumerable.Range(1, 100)));
			Assert.Equal(1, PrintPages(true, false, "6"));
		}
	}
}
