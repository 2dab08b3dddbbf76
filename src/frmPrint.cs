/*
 * Shows a dialog where the user chooses a filled or a blank form and which pages to print, then
 * builds a PrintDocument and hands it to a preview dialog. BeginPrint filters the global page,
 * field and answer tables into DataViews by language and selection. Each PrintPage call draws a
 * header and, for filled forms, a patient header, then resumes the page and field walk from
 * indices kept in fields. Each field is measured with PrintField before it is drawn, so a field
 * that doesn't fit moves to the next sheet. After the last page, the shared therapy text is paged
 * out through FormatRange if chosen, and EndPrint calls FormatRangeDone.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Reflection;

namespace lat
{
	public class frmPrint : System.Windows.Forms.Form
	{
		/// <summary>
		/// Page-title column in millimetres, since OnPrintPage sets PageUnit to Millimeter: the
		/// title wraps inside x 15 to 200.
		/// </summary>
		private const int PAGECAPTION_LEFT = 15;
		private const int PAGECAPTION_WIDTH = 185;

		/// <summary>
		/// Dropdown layout: the caption wraps in x 15–85, the tick glyph sits at x 90 nudged down
		/// 0.5, and the answer text wraps in x 95–200. Each dropdown starts 2 below the previous
		/// row.
		/// </summary>
		private const float DROPCAPTION_GAP = 2;
		private const int DROPCAPTION_LEFT = 15;
		private const int DROPCAPTION_WIDTH = 70;
		private const int ANSWER_LEFT = 95;
		private const int ANSWER_WIDTH = 105;
		private const float ANSWER_TICKGAP = 0.5f;
		private const int ANSWER_TICKLEFT = 90;

		/// <summary>
		/// Plain label rows span x 15–200 with a gap of 2 above.
		/// </summary>
		private const int LABEL_LEFT = 15;
		private const int LABEL_WIDTH = 185;
		private const int LABEL_GAP = 2;

		/// <summary>
		/// Checkbox rows put the tick glyph at x 30, 0.5 lower to line up with the text, and wrap
		/// the caption in x 35–200.
		/// </summary>
		private const int CHECKBOX_TICKLEFT = 30;
		private const float CHECKBOX_TICKGAP = 0.5f;
		private const int CHECKBOX_LEFT = 35;
		private const int CHECKBOX_WIDTH = 165;

		private const float TEXTCAPTION_GAP = 2;
		private const int TEXTCAPTION_LEFT = 15;
		private const int TEXTCAPTION_WIDTH = 70;
		private const int TEXTANSWER_LEFT = 90;
		private const int TEXTANSWER_WIDTH = 110;
		private const int TEXTANSWERLINE_WIDTH = 70;
		private const float TEXTANSWERLINE_THICKNESS = 0.2f;

		/// <summary>
		/// Memo rows span x 15–200. On blank forms 30 of empty space is left above the writing
		/// line.
		/// </summary>
		private const int MEMO_GAP = 2;
		private const int MEMO_LEFT = 15;
		private const int MEMO_WIDTH = 185;
		private const int MEMO_EMPTY_HEIGHT = 30;

		/// <summary>
		/// Lab table: a caption column 45 wide from x 15, then value 22, unit 17, value 22, unit 17
		/// and change 22. The column lines therefore fall at offsets 45, 67, 84, 106, 123 and 145
		/// from LAB_LEFT, the same literals PrintField uses.
		/// </summary>
		private const float LAB_GAP = 3;
		private const int LAB_LEFT = 15;
		private const int LABCAP_WIDTH = 45;
		private const int LABVAL_WIDTH = 22;
		private const int LABUNIT_WIDTH = 17;
		private const float LABLINE_THICKNESS = 0.1f;

		/// <summary>
		/// Header text is anchored left-aligned at x 15, centred at 105 and right-aligned at 200,
		/// all at y 10. The rule under it lies at y 20.
		/// </summary>
		private const int HEADER_LEFT = 15;
		private const int HEADER_CENTER = 105;
		private const int HEADER_RIGHT = 200;
		private const int HEADER_TOP = 10;
		private const int HEADER_HEIGHT = 10;
		private const float HEADER_LINE_THICKNESS = 0.1f;

		/// <summary>
		/// Patient header rows (filled forms only) sit at y 22 and 26, with a rule at 32.
		/// </summary>
		private const int PATHEADER_ROW1_TOP = 22;
		private const int PATHEADER_ROW2_TOP = 26;
		private const int PATHEADER_LINE_TOP = 32;

		/// <summary>
		/// Field data starts at y 33 on filled forms and at y 25 (10 + 10 + 5) on blank forms. A
		/// field may start only if it ends above 287 (297 − 10), unless it is the first field on
		/// the sheet.
		/// </summary>
		private const int DATA_TOP_FILLED = PATHEADER_LINE_TOP + 1;
		private const int DATA_TOP_EMPTY = HEADER_TOP + HEADER_HEIGHT + 5;
		private const int DATA_BOTTOM = 297 - HEADER_TOP;

		/// <summary>
		/// These views are filtered and sorted in OnBeginPrint and kept across PrintPage calls.
		/// OnPrintPage refilters dvFields per page and PrintField refilters dvAnswers per dropdown,
		/// so the views carry state between calls.
		/// </summary>
		private DataView dvPages;
		private DataView dvFields;
		private DataView dvAnswers;

		/// <summary>
		/// Print progress carried from one PrintPage call to the next. m_bContinueTab means the
		/// current page's fields spill over from the previous sheet. m_nFirstCharOnPage is the next
		/// therapy-text character, m_nPageNr the sheet count, m_nPageIndex the row in dvPages and
		/// m_nFieldIndex the row in dvFields. OnBeginPrint resets all of them so each print run
		/// starts from the beginning.
		/// </summary>
		private bool m_bContinueTab = false;
		private int m_nFirstCharOnPage = 0;
		private int m_nPageNr = 0;
		private int m_nPageIndex = 0;
		private int m_nFieldIndex = 0;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton optEmpty;
		private System.Windows.Forms.RadioButton optFilled;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chk7;
      private System.Windows.Forms.CheckBox chk4;
		private System.Windows.Forms.CheckBox chk5;
		private System.Windows.Forms.CheckBox chk6;
		private System.Windows.Forms.CheckBox chk2;
		private System.Windows.Forms.CheckBox chk1;
      private System.Windows.Forms.CheckBox chk0;
		private System.Windows.Forms.CheckBox chk3;
		private System.Windows.Forms.Button btnAll;
		private System.Windows.Forms.Button btnNone;

      /// <summary>
      /// This text is printed after the DRINKINGTYPE caption in the right column of the patient
      /// header. If SetDrinkingType was never called it is null, and concatenation prints only the
      /// caption.
      /// </summary>
      private string m_strDrinkingType;
      public void SetDrinkingType(string strDrinkingType) { m_strDrinkingType = strDrinkingType; }
      #region Printing
      /// <summary>
      /// Runs at the start of each print run, before any PrintPage. It builds the views and clears
      /// the progress fields.
      /// </summary>
      private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			// DataViews erzeugen
			
         string strPages = "";
         // The PageIndex = 999 term gives each optional OR clause something to follow. For
         // example, with chk0 and chk3 checked the filter is "( PageIndex = 999  OR PageIndex = 0
         // OR PageIndex = 3)". chk7 selects no page here; it only controls the therapy text.
         strPages += "( PageIndex = 999 ";
         if (chk0.Checked) strPages += " OR PageIndex = 0";
         if (chk1.Checked) strPages += " OR PageIndex = 1";
         if (chk2.Checked) strPages += " OR PageIndex = 2";
         if (chk3.Checked) strPages += " OR PageIndex = 3";
         if (chk4.Checked) strPages += " OR PageIndex = 4";
         if (chk5.Checked) strPages += " OR PageIndex = 5";
         if (chk6.Checked) strPages += " OR PageIndex = 6";
         strPages += ")";

         dvPages = new DataView(GLOBAL.dtPages);
			dvFields = new DataView(GLOBAL.dtFields);
         dvAnswers = new DataView(GLOBAL.dtAnswers);

			// nur Seiten, die gedruckt werden sollen
         dvPages.RowFilter = "LangID = '" + GLOBAL.Language + "' AND " + strPages;
			// Pages print in PAGEINDEX order, which is the order m_nPageIndex walks them.
			dvPages.Sort = "PAGEINDEX ";

         // nur Felder, die gedruckt werden sollen
			dvFields.RowFilter = "PrintInfo <> 'HIDE' AND LangID = '" + GLOBAL.Language + "'";
			// OnPrintPage replaces this filter with a per-page one before any field is read.
			dvFields.Sort = "PageIndex, SORTORDERFIELD ";

			// nur aktuelle Sprache
         dvAnswers.RowFilter = "LangID = '" + GLOBAL.Language + "'";
         // PrintField overwrites this filter and sort for each dropdown field.
         dvAnswers.Sort = "FieldID, SortOrderAnswer";


			// Druckfortschritt initalisieren
			m_nFirstCharOnPage = 0;
		
			m_nPageNr = 0;
			m_nPageIndex = 0;
			m_nFieldIndex = 0;
			m_bContinueTab = false;
		}

		/// <summary>
		/// Looks up a caption in the full field table, not in dvFields, so it also finds HIDE
		/// fields and fields on other pages. It reads the first match; if no row matches, dv[0]
		/// throws.
		/// </summary>
		private string GetFieldCaption(string FieldID)
		{
			DataView dv = new DataView(GLOBAL.dtFields);
			dv.RowFilter = "LangID = '" + GLOBAL.Language + "' AND FieldID = '" + FieldID + "'";
			return(dv[0]["FieldCaption"].ToString());
		}

		/// <summary>
		/// Lays out one field row starting at yStart and returns its height. With bMeasureOnly true
		/// the DrawString calls are skipped, so OnPrintPage can test the fit first and then call
		/// again with false. PrintInfo BASELAB selects the lab-table layout; otherwise ControlType
		/// picks the layout.
		/// </summary>
		private float PrintField(PrintPageEventArgs e, DataRowView row, float yStart, bool bMeasureOnly)
		{
			Font font;
			string FieldID = row["FIELDID"].ToString();
         string ControlType = row["CONTROLTYPE"].ToString();

			// A FontType above 0 prints the caption in bold.
			if (System.Convert.ToInt32(row["FontType"]) > 0)
				font = new System.Drawing.Font("Tahoma", 10, FontStyle.Bold);
			else
            font = new System.Drawing.Font("Tahoma", 10, FontStyle.Regular);
			
         SolidBrush brush = new System.Drawing.SolidBrush(Color.FromArgb(0, 0, 0));
			RectangleF rectCaption = new RectangleF();

			RectangleF rect = new RectangleF();

			if (row["PrintInfo"].ToString() == "BASELAB")
			{
				float y = 0;
				// Removes the last two characters to get the lab key. For example, FieldID "X1_0"
				// gives LabID "X1", from which the _3, _ch, _0_UNIT and _3_UNIT keys are built.
				string LabID = FieldID.Substring(0, FieldID.Length - 2);
				// A LABEL row is the lab table header. It holds three captions 39 wide at column
				// offsets 45, 84 and 123, which match the value-before, value-after and change
				// columns of the value rows.
				if (ControlType == "LABEL")
				{
					// Bezeichnung und Kommentare Labor
					SizeF sizeMethod = e.Graphics.MeasureString(row["FieldCaption"].ToString(), font, 39);
					if (!bMeasureOnly)
					{
						RectangleF rectMethod = new RectangleF(LAB_LEFT + LABCAP_WIDTH, yStart + y, 39, sizeMethod.Height);
						e.Graphics.DrawString(row["FieldCaption"].ToString(), font, brush, rectMethod);
					}

					SizeF sizeComment = e.Graphics.MeasureString(GetFieldCaption(LabID + "_3"), font, 39);
					if (!bMeasureOnly)
					{
						RectangleF rectComment = new RectangleF(LAB_LEFT + LABCAP_WIDTH + 39, yStart + y, 39, sizeComment.Height);
						e.Graphics.DrawString(GetFieldCaption(LabID + "_3"), font, brush, rectComment);
					}


					SizeF sizeChanges = e.Graphics.MeasureString(GetFieldCaption(LabID + "_ch"), font, 39);
					if (!bMeasureOnly)
					{
						RectangleF rectChanges = new RectangleF(LAB_LEFT + LABCAP_WIDTH + 2 * 39, yStart + y, 39, sizeChanges.Height);
						e.Graphics.DrawString(GetFieldCaption(LabID + "_ch"), font, brush, rectChanges);
					}

					// The header row is as tall as the tallest of its three wrapped captions.
					y += System.Math.Max(sizeChanges.Height, System.Math.Max(sizeMethod.Height, sizeComment.Height));

					Pen pen = new Pen(Color.Black, LABLINE_THICKNESS);
					e.Graphics.DrawLine(pen, LAB_LEFT + LABCAP_WIDTH, yStart, LAB_LEFT + LABCAP_WIDTH, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + LABCAP_WIDTH + 39, yStart, LAB_LEFT + LABCAP_WIDTH + 39, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + LABCAP_WIDTH + 2 * 39, yStart, LAB_LEFT + LABCAP_WIDTH + 2 * 39, yStart + y);
					// The header draws vertical lines only from offset 45 rightward, plus a top
					// edge there. The value rows below draw their own full frame.
					e.Graphics.DrawLine(pen, LAB_LEFT + 145, yStart, LAB_LEFT + 145, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + LABCAP_WIDTH, yStart, LAB_LEFT + 145, yStart);
               return(y);
				}

				else // if (ControlType == "LABEL")
				{
					// Value rows start LAB_GAP (3) below the previous row. The lines below run
					// from yStart, so the gap lies inside the cell.
					y = LAB_GAP;
					//
					// Methode
					StringFormat strFormatRight = new StringFormat();
					// Far alignment right-justifies the method caption, both values and the change
					// within their columns.
					strFormatRight.Alignment = StringAlignment.Far;
					SizeF sizeMethod2 = e.Graphics.MeasureString(row["FieldCaption"].ToString(), font, LABCAP_WIDTH, strFormatRight);

					if (!bMeasureOnly)
					{
						RectangleF rectMethod2 = new RectangleF(LAB_LEFT, yStart + y, LABCAP_WIDTH, sizeMethod2.Height);
						e.Graphics.DrawString(row["FieldCaption"].ToString(), font, brush, rectMethod2);
					}

					//
					// Wert vorher
					string val;
					// numBefore stays 0 on blank forms. It is only read below when optFilled is
					// checked.
					double numBefore = 0;
					if (optFilled.Checked)
					{
						// A NaN from GetLabValue prints blank. Any other value prints with two
						// decimals, so 4.5 prints as "4.50".
						numBefore = TYPOLOGY.GetLabValue(LabID + "_0");
						if (Double.IsNaN(numBefore))
							val = "";
						else
							val = numBefore.ToString("0.00");
					}
					else
					{
						val = "";
					}
						
					SizeF sizeValBefore = e.Graphics.MeasureString(val, font, LABVAL_WIDTH, strFormatRight);
					if (!bMeasureOnly)
					{
						RectangleF rectValBefore = new RectangleF(LABCAP_WIDTH + LAB_LEFT, yStart + y, LABVAL_WIDTH, sizeValBefore.Height);
						e.Graphics.DrawString(val, font, brush, rectValBefore, strFormatRight);
					}


					//
					// Einheit vorher
					val = GetFieldCaption(LabID + "_0_UNIT");
					SizeF sizeUnitBefore = e.Graphics.MeasureString(val, font, LABUNIT_WIDTH);
					if (!bMeasureOnly)
					{
						// The literal offsets 67, 84, 106 and 123 are the column starts built from
						// the LAB_ widths: 45 + 22, then + 17, + 22, + 17.
						RectangleF rectUnitBefore = new RectangleF(67 + LAB_LEFT, yStart + y, LABVAL_WIDTH, sizeUnitBefore.Height);
						e.Graphics.DrawString(val, font, brush, rectUnitBefore);
					}


					//
					// Wert nachher
					double numAfter = 0;
					if (optFilled.Checked)
					{
						numAfter = TYPOLOGY.GetLabValue(LabID + "_3");
						if (System.Double.IsNaN(numAfter))
							val = "";
						else
							val = numAfter.ToString("0.00");
					}
					else
					{
						val = "";
					}
						
					SizeF sizeValAfter = e.Graphics.MeasureString(val, font, LABVAL_WIDTH, strFormatRight);
					if (!bMeasureOnly)
					{
						RectangleF rectValAfter = new RectangleF(84 + LAB_LEFT, yStart + y, LABVAL_WIDTH, sizeValAfter.Height);
						e.Graphics.DrawString(val, font, brush, rectValAfter, strFormatRight);
					}


					//
					// Einheit nachher
					val = GetFieldCaption(LabID + "_3_UNIT");
					SizeF sizeUnitAfter = e.Graphics.MeasureString(val, font, LABUNIT_WIDTH);
					if (!bMeasureOnly)
					{
						RectangleF rectUnitAfter = new RectangleF(106 + LAB_LEFT, yStart + y, LABVAL_WIDTH, sizeUnitAfter.Height);
						e.Graphics.DrawString(val, font, brush, rectUnitAfter);
					}

					//
					// Änderung
					if (optFilled.Checked == true)
					{
						// Percentage change from the before value to the after value. Before 40
						// and after 50 gives (50/40 − 1) · 100 = 25, printed "+25%"; 50 then 40
						// gives −20, printed "-20%". Only positive results get a plus sign, and 0
						// prints "0%".
						if (!Double.IsNaN(numBefore) && !Double.IsNaN(numAfter))
						{
							val = "";
							double result = (numAfter / numBefore - 1) * 100;
							if (result > 0)
								val = "+";
							val += result.ToString("0");
							val += "%";
						}
						else
						{
							val = "";
						}
					}
					else
					{
						val = "";
					}

					SizeF sizeChanges = e.Graphics.MeasureString(val, font, LABVAL_WIDTH, strFormatRight);
					if (!bMeasureOnly)
					{
						RectangleF rectChanges = new RectangleF(123 + LAB_LEFT, yStart + y, LABVAL_WIDTH, sizeChanges.Height);
						e.Graphics.DrawString(val, font, brush, rectChanges, strFormatRight);
					}
					// The row height is the tallest of the six cells, added to the 3 gap.
					y += System.Math.Max(sizeMethod2.Height, System.Math.Max(sizeValBefore.Height, System.Math.Max(sizeUnitBefore.Height, System.Math.Max(sizeValAfter.Height, System.Math.Max(sizeUnitAfter.Height, sizeChanges.Height)))));

					//
					// Linien
					Pen pen = new Pen(Color.Black, LABLINE_THICKNESS);
					// Seven vertical lines plus top and bottom edges frame the cells across the
					// full 145 width.
					e.Graphics.DrawLine(pen, LAB_LEFT, yStart, LAB_LEFT, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + LABCAP_WIDTH, yStart, LAB_LEFT + LABCAP_WIDTH, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + 67, yStart, LAB_LEFT + 67, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + 84, yStart, LAB_LEFT + 84, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + 106, yStart, LAB_LEFT + 106, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + 123, yStart, LAB_LEFT + 123, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT + 145, yStart, LAB_LEFT + 145, yStart + y);
					e.Graphics.DrawLine(pen, LAB_LEFT, yStart, LAB_LEFT + 145, yStart);
					e.Graphics.DrawLine(pen, LAB_LEFT, yStart + y, LAB_LEFT + 145, yStart + y);
					return (y);
				}
			}
			else
			{
				//
				// Dropdown
				if (ControlType == "DROPDOWN")
				{
					float y = 0;
					float yAnswerStart = 0;

					// The caption and the answer list both start after the same gap. yAnswerStart
					// tracks the answer column separately from y.
					y += DROPCAPTION_GAP;
					yAnswerStart = y;

					// Bezeichnung
					SizeF sizeCaption = e.Graphics.MeasureString(row["FieldCaption"].ToString(), font, DROPCAPTION_WIDTH);
					if (!bMeasureOnly)
					{
						rectCaption = new RectangleF(DROPCAPTION_LEFT, yStart + y, DROPCAPTION_WIDTH, sizeCaption.Height);
						e.Graphics.DrawString(row["FieldCaption"].ToString(), font, brush, rectCaption);
					}
					y += sizeCaption.Height;

					//
					// Antworten
					dvAnswers.RowFilter = "LangID = '" + GLOBAL.Language + "' AND  FieldID = '" + FieldID + "'";
					dvAnswers.Sort = "SortOrderAnswer";

					// Schriften für den Druck der Antworten erzeugen
					Font fontAnswer = new Font("Tahoma", 10, FontStyle.Regular);
					Font fontTick = new Font("Wingdings", 10, FontStyle.Regular);

					foreach(DataRowView rowAnswer in dvAnswers)
					{
						string strAnswerCaption = rowAnswer["ANSWERCAPTION"].ToString();
						// Each answer gets the unticked Wingdings glyph. On filled forms, the
						// answer whose ANSWERID equals the stored field value gets the ticked
						// glyph instead.
						string strTicked = Convert.ToString((char) 161);
						if (optFilled.Checked)
						{
							string strValue = Convert.ToString(DB.GetFieldValue(FieldID));
							if (strValue == rowAnswer["ANSWERID"].ToString())
								strTicked = Convert.ToString((char) 164);
						}

						sizeCaption = e.Graphics.MeasureString(strTicked, fontTick, 5);
						if (!bMeasureOnly)
						{
							// The tick sits in a box 5 wide to the left of the answer text, nudged
							// down by ANSWER_TICKGAP.
							rect = new RectangleF(ANSWER_TICKLEFT, yStart + yAnswerStart + ANSWER_TICKGAP, 5, sizeCaption.Height);
							e.Graphics.DrawString(strTicked, fontTick, brush, rect);
						}

						sizeCaption = e.Graphics.MeasureString(strAnswerCaption, fontAnswer, ANSWER_WIDTH);
						if (!bMeasureOnly)
						{
							rect = new RectangleF(ANSWER_LEFT, yStart + yAnswerStart, ANSWER_WIDTH, sizeCaption.Height);
							e.Graphics.DrawString(strAnswerCaption, fontAnswer, brush, rect);
						}

						// Each answer advances by its text height only, because the tick
						// measurement was overwritten.
						yAnswerStart += sizeCaption.Height;
					}
				
					// The field's height is the taller of the caption column and the answer
					// column.
					if (yAnswerStart > y)
						return(yAnswerStart);
					else
						return(y);
				}
				else if (ControlType == "LABEL")
				{
					float y = 0;

					y += LABEL_GAP;

					SizeF sizeCaption = e.Graphics.MeasureString(row["FieldCaption"].ToString(), font, LABEL_WIDTH);
					if (!bMeasureOnly)
					{
						RectangleF rectCaption2 = new RectangleF(LABEL_LEFT, yStart + y, LABEL_WIDTH, sizeCaption.Height);
						e.Graphics.DrawString(row["FieldCaption"].ToString(), font, brush, rectCaption2);
					}
					y += sizeCaption.Height;

					return(y);
				}
				else if (ControlType == "CHECKBOX")
				{
					float y = 0;

					Font fontAnswer = new Font("Tahoma", 10, FontStyle.Regular);
					Font fontTick = new Font("Wingdings", 10, FontStyle.Regular);

					string strAnswerCaption = row["FieldCaption"].ToString();
					// Uses the unticked glyph unless the form is filled and the checkbox control
					// for this FieldID is checked.
					string strTicked = Convert.ToString( (char)111 );
					if (optFilled.Checked)
					{
						if (DB.GetCheckBox( FieldID ).Checked)
							strTicked = Convert.ToString( (char)254);
					}

					SizeF sizeCaption = e.Graphics.MeasureString(strTicked, fontTick, 5);
					if (!bMeasureOnly)
					{
						rect = new RectangleF(CHECKBOX_TICKLEFT, yStart + y + CHECKBOX_TICKGAP, 5, sizeCaption.Height);
						e.Graphics.DrawString(strTicked, fontTick, brush, rect);
					}

					// Only the caption height advances y; checkbox rows have no gap above.
					sizeCaption = e.Graphics.MeasureString(strAnswerCaption, fontAnswer, CHECKBOX_WIDTH);
					if (!bMeasureOnly)
					{
						rect = new RectangleF(CHECKBOX_LEFT, yStart + y, CHECKBOX_WIDTH, sizeCaption.Height);
						e.Graphics.DrawString(strAnswerCaption, fontAnswer, brush, rect);
					}

					y += sizeCaption.Height;

					return(y);
				}

				//
				// Kurzer Text / Datum
				else if (ControlType == "TEXT" || ControlType == "DATE")
				{
					float y = 0;
					float yAnswerStart = 0;

					StringFormat stringFormatCenterBottom = new StringFormat();
					// Far line alignment bottom-aligns the caption and the answer inside their
					// rectangles.
					stringFormatCenterBottom.LineAlignment = StringAlignment.Far;

					y += TEXTCAPTION_GAP;
					yAnswerStart = y;

					// Bezeichnung
					SizeF sizeCaption = e.Graphics.MeasureString(row["FieldCaption"].ToString(), font, TEXTCAPTION_WIDTH, stringFormatCenterBottom);

					if (!bMeasureOnly)
					{
						rectCaption = new RectangleF(TEXTCAPTION_LEFT, yStart + y, TEXTCAPTION_WIDTH, sizeCaption.Height);
						e.Graphics.DrawString(row["FieldCaption"].ToString(), font, brush, rectCaption, stringFormatCenterBottom);
					}
					y += sizeCaption.Height;

					// nur ausgefüllte Datenblätter
					if (optFilled.Checked)
					{
						string strAnswer;
						if (ControlType == "DATE")
						{
							// Null or DBNull dates print blank. Other dates use the "d. MMM yyyy"
							// pattern, with the month abbreviation taken from the current culture.
							object objValue = DB.GetFieldValue(FieldID);
							if (objValue == null || objValue.Equals(DBNull.Value))
								strAnswer = "";
							else
							{
							    DateTime dt = Convert.ToDateTime(objValue);
							    strAnswer = dt.ToString("d. MMM yyyy");
							}
						}
						else
						{
							strAnswer = Convert.ToString(DB.GetFieldValue(FieldID));
						}
						sizeCaption = e.Graphics.MeasureString(strAnswer, font, TEXTANSWER_WIDTH, stringFormatCenterBottom);
						if (!bMeasureOnly)
						{
							rect = new RectangleF(TEXTANSWER_LEFT, yStart + yAnswerStart, TEXTANSWER_WIDTH, sizeCaption.Height);
							e.Graphics.DrawString(strAnswer, font, brush, rect, stringFormatCenterBottom);
						}
						yAnswerStart += sizeCaption.Height;
					}
					// nur leeres Datenblatt
					else
					{
						// Blank forms get a writing line at the bottom of the caption instead of
						// an answer. yAnswerStart is set equal to y, so the caption height decides
						// the row height.
						Pen pen = new Pen(Color.Black, TEXTANSWERLINE_THICKNESS);
						e.Graphics.DrawLine(pen, TEXTANSWER_LEFT, yStart + y, TEXTANSWER_LEFT + TEXTANSWERLINE_WIDTH, yStart + y);
						yAnswerStart = y;
					}

					if (yAnswerStart > y)
						return(yAnswerStart);
					else
						return(y);
				}
				else if (ControlType == "MEMO")
				{
					float y = 0;

					// Titel
					font = new Font("Tahoma", 10, FontStyle.Bold);
					y += MEMO_GAP;

					string strAnswer;
					SizeF sizeCaption = e.Graphics.MeasureString(row["FieldCaption"].ToString(), font, MEMO_WIDTH);
					if (!bMeasureOnly)
					{
						RectangleF rectCaption3 = new RectangleF(MEMO_LEFT, yStart + y, MEMO_WIDTH, sizeCaption.Height);
						e.Graphics.DrawString(row["FieldCaption"].ToString(), font, brush, rectCaption3);
					}
					y += sizeCaption.Height;

					// Antwort
					font = new Font("Tahoma", 10, FontStyle.Regular);
					if (optFilled.Checked)
					{
						strAnswer = Convert.ToString(DB.GetFieldValue(FieldID));
						sizeCaption = e.Graphics.MeasureString(strAnswer, font, MEMO_WIDTH);
						if (!bMeasureOnly)
						{
							RectangleF rect3 = new RectangleF(MEMO_LEFT, yStart + y, MEMO_WIDTH, sizeCaption.Height);
							e.Graphics.DrawString(strAnswer, font, brush, rect3);
						}
						y += sizeCaption.Height;
					}
					// nur leeres Datenblatt
					else
					{
						// Blank memos reserve 30 of space and draw the writing line at its bottom.
						y += MEMO_EMPTY_HEIGHT;
                  Pen pen = new Pen( Color.Black, TEXTANSWERLINE_THICKNESS);
						e.Graphics.DrawLine(pen, MEMO_LEFT, yStart + y, MEMO_LEFT + MEMO_WIDTH, yStart + y);
					}

					return(y);
				}
				else
               return(0);
			}
		}

		/// <summary>
		/// Draws the page title in 13 pt bold, wrapped to 185 wide at yStart. It returns the
		/// title's height, which the caller adds to yStart.
		/// </summary>
		private float PrintPageCaption(PrintPageEventArgs e, string PageCaption, float yStart)
		{
			float y;
			Font font = new Font("Tahoma", 13, FontStyle.Bold);
			Brush brush = new SolidBrush(Color.Black);
			SizeF sizeCaption = e.Graphics.MeasureString(PageCaption, font, PAGECAPTION_WIDTH);
			RectangleF rectCaption = new RectangleF(PAGECAPTION_LEFT, yStart, PAGECAPTION_WIDTH, sizeCaption.Height);
			e.Graphics.DrawString(PageCaption, font, brush, rectCaption);
			y = sizeCaption.Height;
			return(y);
		}


		/// <summary>
		/// Called once per sheet while HasMorePages stays true. Each call draws the header and then
		/// does one of three things: pages the therapy text, ends the job, or continues the current
		/// page's fields from m_nPageIndex and m_nFieldIndex.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			m_nPageNr++;
			Font font8Regular = new Font("Tahoma", 8, FontStyle.Regular);
			Font font8Bold = new Font("Tahoma", 8, FontStyle.Bold);
			Font font9Regular = new Font("Tahoma", 9, FontStyle.Regular);
			Font font9Bold = new Font("Tahoma", 9, FontStyle.Bold);
			Font font10Regular = new Font("Tahoma", 10, FontStyle.Regular);
			Font font10Bold = new Font("Tahoma", 10, FontStyle.Bold);
			Font font11Regular = new Font("Tahoma", 11, FontStyle.Regular);
			Font font11Bold = new Font("Tahoma", 11, FontStyle.Bold);
			Font font12Regular = new Font("Tahoma", 12, FontStyle.Regular);
			Font font12Bold = new Font("Tahoma", 12, FontStyle.Bold);

			Brush brushWhite = new SolidBrush(Color.White);
			Brush brushBlack = new SolidBrush(Color.Black);

			// From here on, all coordinates are millimetres, which the layout constants assume.
			e.Graphics.PageUnit = GraphicsUnit.Millimeter;
			e.Graphics.PageScale = 1;

			// Verschieben, weil virtueller Druckursprung im linken, oberen Eck des unbedruckbaren Bereichs ist
			e.Graphics.TranslateTransform(-3, -5);

			//
			// Kopf/Fuß-Zeilen
			StringFormat stringFormatLeft = new StringFormat();
			stringFormatLeft.Alignment = StringAlignment.Near;

			// Programmversion (links)
			Version version = Assembly.GetEntryAssembly().GetName ().Version;

			e.Graphics.DrawString ( "Evtevel Alcoholism Typology "
				+ version.Major.ToString () + "."
				+ version.Minor.ToString () + "."
				+ version.Build.ToString () + "\r\n© Univ. Prof. Dr. Anna K. Evtevel", font8Regular, brushBlack, HEADER_LEFT, HEADER_TOP, stringFormatLeft);

			// Einrichtung (zentriert)
			stringFormatLeft.Alignment = StringAlignment.Center;
			e.Graphics.DrawString(GLOBAL.Location + "\r\n" + GLOBAL.SubLocation, font9Bold, brushBlack, HEADER_CENTER, HEADER_TOP, stringFormatLeft);

			// Datum, Seitennummer (rechts)
			stringFormatLeft.Alignment = StringAlignment.Far;
			// The page number counts printed sheets, including continuation and therapy sheets,
			// not form pages.
			e.Graphics.DrawString("Seite " + m_nPageNr.ToString() + "\r\n" + DateTime.Now.ToString("d. MMM yyyy, HH:mm"), font8Regular, brushBlack, HEADER_RIGHT, HEADER_TOP, stringFormatLeft);

			// obere horizontale Linie
			Pen pen = new Pen(Color.Black, HEADER_LINE_THICKNESS);
			e.Graphics.DrawLine(pen, HEADER_LEFT, HEADER_TOP + HEADER_HEIGHT,
			                            HEADER_RIGHT, HEADER_TOP + HEADER_HEIGHT);

			// Alle Seiten gedruckt -> Therapievorschlag ausgeben
			if (m_nPageIndex >= dvPages.Count && optFilled.Checked && chk7.Checked)
			{
				m_nFirstCharOnPage = GLOBAL.m_therapy.FormatRange(false, e, m_nFirstCharOnPage, GLOBAL.m_therapy.TextLength);
				if (m_nFirstCharOnPage < GLOBAL.m_therapy.TextLength)
					e.HasMorePages = true;
				else
					e.HasMorePages = false;
			}
			// keine Seite gewählt -> nur Kopfzeile
			else if (m_nPageIndex >= dvPages.Count)
				e.HasMorePages = false;
			else
			{

				// vertikaler Seitenofsett im Datenbereich
				float yStart;

				// BEI BEFÜLLTEN:
				//	- links		Patient-Nr
				//	- links		Patient-ID
				//	- mitte		Geburtsdatum
				//	- mitte		Ambulant
				//	- rechts	Geschlecht
				//	- rechts	Trinktyp
				if (optFilled.Checked)
				{
					// Only filled forms get the patient header. Their fields start at 33 instead
					// of 25 to leave room for it.
					StringFormat stringFormat = new StringFormat();

					e.Graphics.DrawString (GetFieldCaption ("PATIENTNR")  + " "+ DB.GetFieldString ("PATIENTNR"), font10Bold, brushBlack, HEADER_LEFT, PATHEADER_ROW1_TOP);
					e.Graphics.DrawString (GetFieldCaption ("PATIENTID")  + " "+ DB.GetFieldString ("PATIENTID"), font10Bold, brushBlack, HEADER_LEFT, PATHEADER_ROW2_TOP);

					object objValue = DB.GetFieldValue ("BIRTHDATE");
					String strBirthdate;

					if (objValue == null || objValue.Equals (DBNull.Value))
						strBirthdate = ""; 
				    else
				    {
				        DateTime dt = Convert.ToDateTime (objValue);
				        strBirthdate = dt.ToString ("d. MMM yyyy");
				    }

					stringFormat.Alignment = StringAlignment.Center;
					e.Graphics.DrawString(GetFieldCaption("BIRTHDATE") + " " + strBirthdate, font10Bold, brushBlack, HEADER_CENTER, PATHEADER_ROW1_TOP, stringFormat);
					// Outpatient and sex print the current text of their dropdown controls.
					e.Graphics.DrawString(GetFieldCaption("OUTPATIENT") + " " + DB.GetDropDown("OUTPATIENT").Text, font10Bold, brushBlack, HEADER_CENTER, PATHEADER_ROW2_TOP, stringFormat);

					stringFormat.Alignment = StringAlignment.Far;
					e.Graphics.DrawString(GetFieldCaption("SEX") +" "+ DB.GetDropDown("SEX").Text, font10Bold, brushBlack, HEADER_RIGHT, PATHEADER_ROW1_TOP, stringFormat);
					// This caption comes from the string table through DB.GetString, not from the
					// field table.
					e.Graphics.DrawString(DB.GetString("DRINKINGTYPE") + " " + m_strDrinkingType, font10Bold, brushBlack, HEADER_RIGHT, PATHEADER_ROW2_TOP, stringFormat);

					// horizontale Linie zwischen Pat-Header und Daten
					e.Graphics.DrawLine ( new Pen (Color.Black, HEADER_LINE_THICKNESS),
						HEADER_LEFT, PATHEADER_LINE_TOP,
						HEADER_RIGHT, PATHEADER_LINE_TOP);

					// vertikaler Seiteneinzug im Datenbereich
					yStart = DATA_TOP_FILLED;
				}
				else
				{
					yStart = DATA_TOP_EMPTY;
				}

				// Neue Registerseite beginnen oder begonnene fortsetzen:
				if (m_bContinueTab == false)
				{
					// Unlike the OnBeginPrint filter, this one keeps HIDE rows. The loop below
					// skips every field whose PrintInfo is not STANDARD or BASELAB.
					dvFields.RowFilter = "LangID = '" + GLOBAL.Language + "' AND PageIndex = " + dvPages[m_nPageIndex]["PAGEINDEX"].ToString ();
					dvFields.Sort = "SortOrderField";

					// Seitentitel schreiben
					yStart += PrintPageCaption(e, dvPages[m_nPageIndex]["PAGECAPTION"].ToString(), yStart);

					// Feldindex initialisieren
					m_nFieldIndex = 0;

				}
				else
				{
					// Seitentitel schreiben
					yStart += PrintPageCaption(e, dvPages[m_nPageIndex]["PAGECAPTION"].ToString() + " (Fortsetzung)", yStart);
				}

				// Schleife über alle Felder
				bool bFinished = false;
				float yTop = yStart;	// das erste Feld einer Seite wird gedruckt, auch wenn es höher als die Seite ist
				while (m_nFieldIndex < dvFields.Count && !bFinished)
				{
					// Datenzeile einmal testweise drucken um Höhe auslesen zu können
					DataRowView row = dvFields[m_nFieldIndex];
					if (row["PrintInfo"].ToString() == "STANDARD" || row["PrintInfo"].ToString () == "BASELAB")
					{
						// A measure pass runs first. The field is drawn only if it ends above
						// DATA_BOTTOM or is the first field on the sheet. For example, at yStart
						// 270 a field of height 20 reaches 290, which is not below 287, so it
						// moves to the next sheet. Without the first-field rule, a field taller
						// than the data area would never print and every following sheet would
						// stay empty.
						float yAdvance = PrintField(e, row, yStart, true);
						if (yStart + yAdvance < DATA_BOTTOM || yStart == yTop)
						{
							yStart += PrintField(e, row, yStart, false);
							m_nFieldIndex += 1;
						}
						else
						{
							// wenn unterer Bereich der Seite erreicht ist: restliche Felder auf der nächsten Seite drucken:
							m_bContinueTab = true;
							// m_nFieldIndex stays on the field that didn't fit, so the next sheet
							// starts with it.
							e.HasMorePages = true;
							bFinished = true;
						}
					}
					else
					{
						// Fields with any other PrintInfo value are skipped and take no space.
						m_nFieldIndex += 1;
					}
				}

				// All fields of this page are printed. Move on to the next page, or after the last
				// one to the therapy text if it was chosen.
				if (!bFinished)
				{
					m_bContinueTab = false;
					m_nPageIndex += 1;

					// Falls letze Seite -> abbrechen
					if (m_nPageIndex < dvPages.Count)
					{
						e.HasMorePages = true;
					}
					else
					{
						if (chk7.Checked && optFilled.Checked)
						{
							// The therapy text starts from its first character on the next sheet.
							m_nFirstCharOnPage = 0;
							e.HasMorePages = true;
						}
						else
							e.HasMorePages = false;
					}
				} // if (!bFinished)
			} // if (m_nPageIndex >= dvPages.Count)
		} // OnPrintPage()


		/// <summary>
		/// Runs after the last sheet and calls FormatRangeDone even when no therapy text was
		/// printed.
		/// </summary>
		private void OnEndPrint(object sender, PrintEventArgs e)
		{
			GLOBAL.m_therapy.FormatRangeDone();
		}
		#endregion

		/// <summary>
		/// Builds a new PrintDocument on each click, wires its three print events to this form and
		/// shows it in the preview dialog, which raises those events. The checkbox and option
		/// states are read only while the preview renders. Afterwards both objects are disposed and
		/// this dialog closes.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Datenquelle einstellen
			PrintDocument doc = new PrintDocument();

			doc.BeginPrint += new PrintEventHandler(this.OnBeginPrint);
			doc.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
			doc.EndPrint += new PrintEventHandler(this.OnEndPrint);

			frmPrintPreview dlgVorschau = new frmPrintPreview();
			dlgVorschau.SetDocument(doc);			
			dlgVorschau.ShowDialog(this);
			dlgVorschau.Dispose();
			doc.Dispose();
         Close ();
		}

		private void btnPrinterSettings_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Therapy text is printed only for filled forms, as OnPrintPage checks, so its checkbox is
		/// disabled for blank forms. Its Checked state is left unchanged.
		/// </summary>
		private void optEmpty_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optEmpty.Checked)
			{
				chk7.Enabled = false;
			}
			else
				chk7.Enabled = true;
		}

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Localize runs after InitializeComponent so the string-table captions replace the
		/// designer texts.
		/// </summary>
		public frmPrint()
		{
			InitializeComponent();
			Localize();
		}
		
		/// <summary>
		/// Every caption on the dialog, its groups, buttons and all eight checkboxes comes from the
		/// string table, keyed by a DLG_PRINT_ name.
		/// </summary>
		private void Localize()
		{
			this.Text = DB.GetString("DLG_PRINT_CAPTION");
			this.groupBox1.Text = DB.GetString("DLG_PRINT_TYPEPRINTOUT");
         this.optFilled.Text = DB.GetString("DLG_PRINT_CURRENT");
         this.optEmpty.Text = DB.GetString("DLG_PRINT_EMPTY");
         this.groupBox2.Text = DB.GetString("DLG_PRINT_PAGES");
         
         this.btnAll.Text = DB.GetString("DLG_PRINT_ALL");
         this.btnNone.Text = DB.GetString("DLG_PRINT_NONE");
			this.chk0.Text = DB.GetString("DLG_PRINT_PERSONALDATA");
         this.chk1.Text = DB.GetString("DLG_PRINT_SOCIALFAMILY");
         this.chk2.Text = DB.GetString("DLG_PRINT_EXAMINATION");
         this.chk3.Text = DB.GetString("DLG_PRINT_TYPOLOGY");
         this.chk4.Text = DB.GetString("DLG_PRINT_LABORATORY");
			this.chk5.Text = DB.GetString("DLG_PRINT_LIVER");
			this.chk6.Text = DB.GetString("DLG_PRINT_ADDITIONAL");
			this.chk7.Text = DB.GetString("DLG_PRINT_GUIDELINES");

			this.btnOK.Text = DB.GetString("DLG_PRINT_PREVIEW");
			this.btnCancel.Text = DB.GetString("DLG_PRINT_CANCEL");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form- Designer generierter Code
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.optEmpty = new System.Windows.Forms.RadioButton();
			this.optFilled = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chk3 = new System.Windows.Forms.CheckBox();
			this.chk7 = new System.Windows.Forms.CheckBox();
			this.chk4 = new System.Windows.Forms.CheckBox();
			this.chk5 = new System.Windows.Forms.CheckBox();
			this.chk2 = new System.Windows.Forms.CheckBox();
			this.chk6 = new System.Windows.Forms.CheckBox();
			this.chk1 = new System.Windows.Forms.CheckBox();
			this.chk0 = new System.Windows.Forms.CheckBox();
			this.btnAll = new System.Windows.Forms.Button();
			this.btnNone = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(185, 435);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(167, 28);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "&Abbrechen";
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(12, 435);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(167, 28);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&Druckvorschau";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.optEmpty);
			this.groupBox1.Controls.Add(this.optFilled);
			this.groupBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(448, 88);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Typ des Ausdrucks:";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// optEmpty
			// 
			this.optEmpty.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optEmpty.Location = new System.Drawing.Point(20, 52);
			this.optEmpty.Name = "optEmpty";
			this.optEmpty.Size = new System.Drawing.Size(422, 24);
			this.optEmpty.TabIndex = 1;
			this.optEmpty.Text = "Leeres Formular (für händisches Ausfüllen)";
			this.optEmpty.CheckedChanged += new System.EventHandler(this.optEmpty_CheckedChanged);
			// 
			// optFilled
			// 
			this.optFilled.Checked = true;
			this.optFilled.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optFilled.Location = new System.Drawing.Point(20, 28);
			this.optFilled.Name = "optFilled";
			this.optFilled.Size = new System.Drawing.Size(422, 24);
			this.optFilled.TabIndex = 0;
			this.optFilled.TabStop = true;
			this.optFilled.Text = "Formular mit aktuellen Patientendaten";
			this.optFilled.CheckedChanged += new System.EventHandler(this.optFilled_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chk3);
			this.groupBox2.Controls.Add(this.chk7);
			this.groupBox2.Controls.Add(this.chk4);
			this.groupBox2.Controls.Add(this.chk5);
			this.groupBox2.Controls.Add(this.chk2);
			this.groupBox2.Controls.Add(this.chk6);
			this.groupBox2.Controls.Add(this.chk1);
			this.groupBox2.Controls.Add(this.chk0);
			this.groupBox2.Controls.Add(this.btnAll);
			this.groupBox2.Controls.Add(this.btnNone);
			this.groupBox2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(12, 120);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(448, 309);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Zu druckende Seiten:";
			// 
			// chk3
			// 
			this.chk3.Checked = true;
			this.chk3.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk3.Location = new System.Drawing.Point(20, 152);
			this.chk3.Name = "chk3";
			this.chk3.Size = new System.Drawing.Size(422, 24);
			this.chk3.TabIndex = 3;
			this.chk3.Text = "Typologie";
			// 
			// chk7
			// 
			this.chk7.Checked = true;
			this.chk7.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk7.Location = new System.Drawing.Point(20, 272);
			this.chk7.Name = "chk7";
			this.chk7.Size = new System.Drawing.Size(422, 24);
			this.chk7.TabIndex = 7;
			this.chk7.Text = "Therapievorschlag";
			// 
			// chk4
			// 
			this.chk4.Checked = true;
			this.chk4.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk4.Location = new System.Drawing.Point(20, 182);
			this.chk4.Name = "chk4";
			this.chk4.Size = new System.Drawing.Size(422, 24);
			this.chk4.TabIndex = 4;
			this.chk4.Text = "Labor";
			// 
			// chk5
			// 
			this.chk5.Checked = true;
			this.chk5.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk5.Location = new System.Drawing.Point(20, 212);
			this.chk5.Name = "chk5";
			this.chk5.Size = new System.Drawing.Size(422, 24);
			this.chk5.TabIndex = 5;
			this.chk5.Text = "Leber";
			// 
			// chk2
			// 
			this.chk2.Checked = true;
			this.chk2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk2.Location = new System.Drawing.Point(20, 122);
			this.chk2.Name = "chk2";
			this.chk2.Size = new System.Drawing.Size(422, 24);
			this.chk2.TabIndex = 2;
			this.chk2.Text = "Aufnahmebefund";
			// 
			// chk6
			// 
			this.chk6.Checked = true;
			this.chk6.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk6.Location = new System.Drawing.Point(20, 242);
			this.chk6.Name = "chk6";
			this.chk6.Size = new System.Drawing.Size(422, 24);
			this.chk6.TabIndex = 6;
			this.chk6.Text = "Zusatzinformation";
			// 
			// chk1
			// 
			this.chk1.Checked = true;
			this.chk1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk1.Location = new System.Drawing.Point(20, 92);
			this.chk1.Name = "chk1";
			this.chk1.Size = new System.Drawing.Size(422, 24);
			this.chk1.TabIndex = 1;
			this.chk1.Text = "Sozial- und Familienanamnese";
			// 
			// chk0
			// 
			this.chk0.Checked = true;
			this.chk0.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chk0.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chk0.Location = new System.Drawing.Point(20, 62);
			this.chk0.Name = "chk0";
			this.chk0.Size = new System.Drawing.Size(422, 24);
			this.chk0.TabIndex = 0;
			this.chk0.Text = "Stammdaten";
			// 
			// btnAll
			// 
			this.btnAll.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAll.Location = new System.Drawing.Point(20, 28);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(111, 28);
			this.btnAll.TabIndex = 4;
			this.btnAll.Text = "A&lle";
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// btnNone
			// 
			this.btnNone.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnNone.Location = new System.Drawing.Point(137, 28);
			this.btnNone.Name = "btnNone";
			this.btnNone.Size = new System.Drawing.Size(111, 28);
			this.btnNone.TabIndex = 5;
			this.btnNone.Text = "Keine";
			this.btnNone.Click += new System.EventHandler(this.btnNone_Click);
			// 
			// frmPrint
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(477, 477);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPrint";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Drucken";
			this.Load += new System.EventHandler(this.frmPrint_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

      private double tw(long mm)
      {
         // Converts millimetres to twips at 1440 per inch and 25.4 mm per inch. For example, 25 mm
         // gives 25 / 25.4 · 1440 ≈ 1417.3. The division runs in double because 25.4 is a double
         // literal.
         return mm / 25.4 * 1440;
      }

		private void frmPrint_Load(object sender, System.EventArgs e)
		{

		}

		private void btnAll_Click(object sender, System.EventArgs e)
		{
         // Also checks chk7, so the therapy text is included for filled forms.
         this.chk0.Checked= true;
			this.chk1.Checked= true;
			this.chk2.Checked= true;
			this.chk3.Checked= true;
			this.chk4.Checked= true;
			this.chk5.Checked= true;
			this.chk6.Checked= true;
			this.chk7.Checked = true;
		}

		private void btnNone_Click(object sender, System.EventArgs e)
		{
         // Clears every box. No page from chk0–chk6 is then selected, and the therapy option is
         // off.
         this.chk0.Checked= false;
			this.chk1.Checked= false;
			this.chk2.Checked= false;
			this.chk3.Checked= false;
			this.chk4.Checked= false;
			this.chk5.Checked= false;
			this.chk6.Checked= false;
			this.chk7.Checked= false;
		}
		private void optFilled_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{

		}

	}// end class
} // end namespace
