/*
 * Builds a data-entry form at run time from the page, field and answer tables in GLOBAL, and moves
 * one T_PatData record at a time between that form and the database. AddControls creates a tab
 * page per page row and one control per field row, registering each control by field ID in
 * GLOBAL.FieldToControlMap and each database column in GLOBAL.DBFieldToFieldMap. Those two maps
 * must be filled before LoadFromDb, SaveToDb, SetFieldValue or GetFieldValue can work. Drop-down
 * values are stored in the database as answer IDs and shown on screen as captions, translated
 * through two dictionaries that FillAnswersMap fills for the current GLOBAL.Language. The Move
 * methods, NewStudy and DeleteStudy pick a PatientNR with an aggregate query and hand it to
 * LoadFromDb, which records it in GLOBAL.m_nCurrentPatID as the base for the next relative move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using C1.Win.C1Input;
using C1.Win.C1List;

namespace lat 
{
    /// <summary>
    /// Static helpers only; all shared state lives in GLOBAL except the saved caption for page 7.
    /// </summary>
    public class DB
    {
        /// <summary>
        /// Caption of the page with PageIndex 7, saved by AddControls and used as a format string
        /// by FormatThTab; it stays null until AddControls has seen that page.
        /// </summary>
        private static string m_strThTab;

        /// <summary>
        /// Reverse lookup from a form field ID to the database column it is stored in. It walks
        /// every key and every value under that key and returns the first key whose values contain
        /// FieldName, so if one field ID is listed under two columns the first column in key order
        /// wins. Returns an empty string when no column owns the field, which SetFieldValue treats
        /// as nothing to do.
        /// </summary>
        public static string GetDBFieldByFieldName(string FieldName)
        {
            //loop through the KeyValue Pairs and find the field name....
            string[] fieldvalues;
            IEnumerator keyenum = GLOBAL.DBFieldToFieldMap.AllKeys.GetEnumerator();
            while (keyenum.MoveNext())
            {
                fieldvalues = GLOBAL.DBFieldToFieldMap.GetValues(keyenum.Current.ToString());
                IEnumerator valueenum = fieldvalues.GetEnumerator();
                while (valueenum.MoveNext())
                {
                    // The == comparison is ordinal and case-sensitive, so the field ID must match
                    // the spelling AddControls put into the map.
                    if (valueenum.Current.ToString() == FieldName)
                        return keyenum.Current.ToString();
                }
            }
            return "";
        }


        /// <summary>
        /// Looks up a caption loaded by LoadStrings for the current language. A missing ID is
        /// reported in a blocking message box and then treated as an empty string, so callers get
        /// an empty string rather than null.
        /// </summary>
        public static string GetString(string StringID)
        {
            string ret;
            if (GLOBAL.StringMap.ContainsKey(StringID))
                ret = (string)GLOBAL.StringMap[StringID];
            else
            {
                MessageBox.Show("An internal error has occurred! String ID <" + StringID + "> not found. Please contact the creator of this software as follows:\n\n" + 
                                        "Vendor Support:\nPhone: +00-0-0000000\ne-mail: office@vendor.example", 
                                        "LAT", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// The typed getters cast whatever GetControlByField returns, so they throw
        /// InvalidCastException if the field ID belongs to another kind of control; an unknown ID
        /// gives null, because casting null succeeds.
        /// </summary>
        public static CheckBox GetCheckBox(string name)
        {
            return (CheckBox)GetControlByField(name);
        }

        public static TextBox GetTextBox(string name)
        {
            return (TextBox)GetControlByField(name);
        }

        public static Label GetLabel(string name)
        {
            return (Label)GetControlByField(name);
        }
        public static C1Combo GetDropDown(string name)
        {
            return (C1Combo)GetControlByField(name);
        }

        // returns a Winform Control
        public static Control GetControlByField(string fieldname)
        {
            // Returns null for a field ID that AddControls never registered. LoadFromDb, SaveToDb,
            // SetFieldValue and GetFieldValue use the result without a null check, so every field
            // ID they reach must be registered.
            if (GLOBAL.FieldToControlMap.Contains(fieldname))
                return (Control)GLOBAL.FieldToControlMap[fieldname];
            return null;
        }

        /// <summary>
        /// Pushes one value into every control that shares FieldName's database column, so controls
        /// bound to the same column stay in step. FieldName is first resolved to its column, then
        /// each field ID under that column is written according to the control's runtime type name.
        /// Each branch compares first and assigns only on a difference, so an unchanged value does
        /// not reassign the property or raise its change event.
        /// </summary>
        public static void SetFieldValue(string FieldName, object data)
        {
            string fieldname = GetDBFieldByFieldName(FieldName);
            object ctrl;
            if (fieldname != "")
            {
                IEnumerator valueenum = GLOBAL.DBFieldToFieldMap.GetValues(fieldname).GetEnumerator();
                while (valueenum.MoveNext())
                {
                    ctrl = GetControlByField(valueenum.Current.ToString());
                    // Dispatch is on the exact type name, so a subclass of TextBox matches none of
                    // these branches and is skipped.
                    if (ctrl.GetType().Name == "TextBox")
                    {
                        TextBox txt = (TextBox)ctrl;
                        if (txt.Text != data.ToString())
                            txt.Text = data.ToString();
                    }
                    if (ctrl.GetType().Name == "LATRichTextBox")
                    {
                        LATRichTextBox txt = (LATRichTextBox)ctrl;
                        if (txt.Text != data.ToString())
                            txt.Text = data.ToString();
                    }
                    if (ctrl.GetType().Name == "CheckBox")
                    {
                        CheckBox chk = (CheckBox)ctrl;
                        // For a check box, data must render as text that bool.Parse accepts, such
                        // as "True" or "false" in any case; other text throws FormatException.
                        if (chk.Checked != bool.Parse(data.ToString()))
                            chk.Checked = bool.Parse(data.ToString());
                    }
                    if (ctrl.GetType().Name == "C1Combo")
                    {
                        C1Combo drp = (C1Combo)ctrl;
                        // Here data is an answer ID. The combo's caption is turned back into an ID
                        // for the comparison, and the caption is rewritten only when the IDs
                        // differ: if the combo shows the caption for ID "2" and data is "2",
                        // nothing is assigned.
                        if (DB.MapAnswerCaptionToAnswerID(FieldName,drp.Text) != data.ToString()) //avoids change to form state...
                            drp.Text = DB.MapAnswerIDToAnswerCaption(FieldName, data.ToString());
                    }
                    if (ctrl.GetType().Name == "C1DateEdit")
                    {
                        C1DateEdit date = (C1DateEdit)ctrl;
                        // A null data clears the date edit; otherwise data's text must parse with
                        // DateTime.Parse under the current culture.
                        if(data == null)
                            date.Value = null;
                        else
                        {
                            // The text forms of the current and new values are compared, so the
                            // same instant formatted differently counts as a change and is
                            // reassigned.
                            if (date.Value.ToString() != data.ToString())
                                date.Value = DateTime.Parse(data.ToString());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Text form of GetFieldValue: a combo gives its answer ID, a check box "True" or "False",
        /// a date edit the text of its Value.
        /// </summary>
        public static string GetFieldString(string FieldName)
        {
            return GetFieldValue(FieldName).ToString();
        }

        /// <summary>
        /// Throws InvalidCastException if name is registered to a control other than a CheckBox,
        /// and NullReferenceException if it is not registered at all.
        /// </summary>
        public static bool IsCheckBoxChecked(string name)
        {
            CheckBox ctrl = GetCheckBox(name);
            return ctrl.Checked;
        }

        // returns the Value of a Winform Control
        // for example, the text of a TextBox
        public static object GetFieldValue(string FieldName)
        {
            // Values come back in storage form: combos return the answer ID rather than the
            // visible caption, check boxes a bool and date edits their Value object.
            object ctrl = GetControlByField(FieldName);
            if (ctrl.GetType().Name == "TextBox")
                return ((TextBox)ctrl).Text;
            if (ctrl.GetType().Name == "LATRichTextBox")
                return ((LATRichTextBox)ctrl).Text; 
            if (ctrl.GetType().Name == "CheckBox")
                return ((CheckBox)ctrl).Checked;
            if (ctrl.GetType().Name == "C1Combo")
                return MapAnswerCaptionToAnswerID(FieldName, ((C1Combo)ctrl).Text);
            if (ctrl.GetType().Name == "C1DateEdit")
                return ((C1DateEdit)ctrl).Value;
            
            // Control types not listed above, such as the Label fields that AddControls registers,
            // fall through to a boxed 0.
            return 0; // should never happen...
        }

        //loads a data record from the database to the dialog
        public static void LoadFromDb(long id)
        {            
            // IsLoading stays true while the controls are filled and is reset only at the end of a
            // normal return; an exception in between leaves it true.
            GLOBAL.IsLoading = true;
            int i, j;
            OleDbDataAdapter adap;
            object ctrl;
            string fieldname;

            DataTable t = new DataTable();

            //Executes the SQL statement, Load a data row of field/value pairs
            adap = new OleDbDataAdapter(string.Format("SELECT * FROM  T_PatData WHERE PATIENTNR = {0}", id), GLOBAL.dataconn);
            // If no row has this PatientNR, t.Rows[0] below throws, so id must exist in T_PatData.
            adap.Fill(t);

            // Every column in DBFieldToFieldMap is copied to each of its controls, looked up by
            // name in the row, so the table must have a column for every key.
            for (i = 0; i < GLOBAL.DBFieldToFieldMap.Count; i++)
            {
                fieldname = GLOBAL.DBFieldToFieldMap.GetKey(i);
                for (j = 0; j < GLOBAL.DBFieldToFieldMap.GetValues(i).Length; j++)
                {
                    ctrl = GetControlByField(GLOBAL.DBFieldToFieldMap.GetValues(i)[j]);
                    if (ctrl.GetType().Name == "TextBox")
                    {
                        TextBox txt = (TextBox)ctrl;
                        txt.Text = t.Rows[0][fieldname].ToString();
                    }
                    if (ctrl.GetType().Name == "LATRichTextBox")
                    {
                        LATRichTextBox txt = (LATRichTextBox)ctrl;
                        // The rich box named TREATMENT is never filled from the row; every other
                        // rich box receives the column as plain text.
                        if (txt.Name != "TREATMENT")
                            txt.Text = t.Rows[0][fieldname].ToString();
                    }
                    if (ctrl.GetType().Name == "CheckBox")
                    {
                        CheckBox chk = (CheckBox)ctrl;
                        // Check boxes are stored as the strings YES and NO; anything but exactly
                        // "YES", including NULL (which gives an empty string) or "yes", unchecks
                        // the box.
                        if (t.Rows[0][fieldname].ToString() == "YES")
                            chk.Checked = true;
                        else
                            chk.Checked = false;
                    }
                    if (ctrl.GetType().Name == "C1Combo")
                    {
                        C1Combo drp = (C1Combo)ctrl;
                        // The stored answer ID is shown as its caption; an empty or NULL column
                        // gives an empty caption (see MapAnswerIDToAnswerCaption).
                        drp.Text = DB.MapAnswerIDToAnswerCaption(drp.Name, t.Rows[0][fieldname].ToString());
                    }
                    if (ctrl.GetType().Name == "C1DateEdit")
                    {
                        C1DateEdit date = (C1DateEdit)ctrl;
                        // A NULL date column reads back as an empty string and clears the control.
                        if (t.Rows[0][fieldname].ToString() != "")
                            date.Value = DateTime.Parse(t.Rows[0][fieldname].ToString());
                        else
                            date.Value = null;
                    }
                }
            }
                        
            // Stored only after a complete fill, so MoveNext and MovePrevious step from the record
            // that is actually shown.
            GLOBAL.m_nCurrentPatID = id;
            GLOBAL.IsLoading = false;
        }

        /// <summary>
        /// Writes every mapped column of record id back to T_PatData in one or more UPDATE
        /// statements. Each column takes its value from the first control listed under it,
        /// converted by control type and, for text boxes, by the FieldType of that field in
        /// GLOBAL.dtFields.
        /// </summary>
        public static void SaveToDb(long id)
        {
            int i;
            string sqlBuf;
            OleDbCommand cmdUpdate;
            object ctrl;
            string fieldname;
            int intLowerBound;
            int intUpperBound;
            bool fLastBatch=false;

            intUpperBound = -1;
            do
            {
                // each Access' SQL statement cannot set more than 20 fields!
                // therefore we now set 20 fields per SQL statement
                intLowerBound = intUpperBound + 1;
                // Each batch covers the map indices lower..upper. With 45 columns: 0..19, then
                // 20..39, then 40..59, which is clipped to 44 and marks the last batch, giving
                // three UPDATE statements.
                intUpperBound = intUpperBound + 20;
                // With an empty map Count-1 is -1, so the single batch is 0..-1 and gets no
                // assignments.
                if (GLOBAL.DBFieldToFieldMap.Count - 1 <= intUpperBound)
                {
                    intUpperBound = GLOBAL.DBFieldToFieldMap.Count - 1;
                    fLastBatch = true;
                }

                //Loop through KeyValue Pairs and build the Field Update String
                sqlBuf = "UPDATE T_PatData SET ";
                // fFirst puts a comma before every assignment except the first one of each
                // statement.
                bool fFirst=true;
                for (i = intLowerBound; i <= intUpperBound; i++)
                {
                    fieldname = GLOBAL.DBFieldToFieldMap.GetKey(i);
                    // Only the first control listed for a column supplies its value, even when
                    // several controls share that column.
                    ctrl = GetControlByField(GLOBAL.DBFieldToFieldMap.GetValues(i)[0]);
                    
                    if(fFirst)fFirst=false;else sqlBuf += ", ";

                    sqlBuf += fieldname + " = ";
                    if (ctrl.GetType().Name == "TextBox")
                    {
                        TextBox txt = (TextBox)ctrl;
                        // The type is looked up by the control's Name, which AddControls set to
                        // the field ID. TEXT values are quoted through acc.VarToSQL; INTEGER and
                        // DOUBLE values are parsed first.
                        string fieldtype = GetFieldTypeByFieldID(txt.Name);
                        if (fieldtype == "TEXT")
                        {
                            sqlBuf += acc.VarToSQL(txt.Text);
                        }
                        else if (fieldtype == "INTEGER")
                        {
                            string strInt = txt.Text.Trim();
                            // Blank or unparsable numbers are written as NULL instead of failing
                            // the save: " 12 " stores 12, "12a" stores NULL.
                            if (strInt == "")
                                sqlBuf += "NULL";
                            else
                            {
                                try
                                {
                                    long ret = Convert.ToInt64(strInt);
                                    sqlBuf += acc.VarToSQL(ret);
                                }
                                catch
                                {
                                    sqlBuf += "NULL";
                                }
                            }
                        }
                        else if (fieldtype == "DOUBLE")
                        {
                            string strDouble = txt.Text.Trim();
                            if (strDouble == "")
                                sqlBuf += "NULL";
                            else
                            {
                                try
                                {
                                    double ret = Convert.ToDouble(strDouble);
                                    sqlBuf += acc.VarToSQL(ret);
                                }
                                catch
                                {
                                    sqlBuf += "NULL";
                                }
                            }
                        }
                    }
                    if (ctrl.GetType().Name == "LATRichTextBox")
                    {
                        LATRichTextBox txt = (LATRichTextBox)ctrl;
                        sqlBuf += acc.VarToSQL(txt.Text);
                    }
                    if (ctrl.GetType().Name == "CheckBox")
                    {
                        CheckBox chk = (CheckBox)ctrl;
                        // Check boxes are saved as the quoted strings "YES" and "NO", the form
                        // that LoadFromDb reads back.
                        if (chk.Checked)
                            sqlBuf += "\"YES\"";
                        else
                            sqlBuf += "\"NO\"";
                    }
                    if (ctrl.GetType().Name == "C1Combo")
                    {
                        C1Combo drp = (C1Combo)ctrl;
                        // The visible caption is turned back into its answer ID; a caption with no
                        // entry for this field gives an empty string.
                        sqlBuf += acc.VarToSQL(DB.MapAnswerCaptionToAnswerID(drp.Name, drp.Text));
                    }
                    if (ctrl.GetType().Name == "C1DateEdit")
                    {
                        C1DateEdit date = (C1DateEdit)ctrl;
                        // An empty date edit is written as NULL; otherwise Value is cast to
                        // DateTime and formatted by acc.VarToSQL.
                        if (date.ValueIsDbNull)
                        {
                            sqlBuf += "NULL";
                        }
                        else
                        {
                            DateTime dt = (DateTime)date.Value;
                            sqlBuf += acc.VarToSQL(dt);
                        }
                    }

                }
                // Every batch ends with the same WHERE clause, so all statements update the same
                // single record.
                sqlBuf += string.Format(" WHERE PatientNr = {0}", id);
                
                cmdUpdate = GLOBAL.dataconn.CreateCommand();
                cmdUpdate.CommandText = sqlBuf;
                cmdUpdate.ExecuteNonQuery();

            } while (!fLastBatch);
        }

        /// <summary>
        /// Fills both answer dictionaries for the current language. Keys are plain concatenations
        /// of field ID with answer ID or caption: field ID "AGE" and answer ID "2" give the key
        /// "AGE2". Nothing is cleared first; entries are only added.
        /// </summary>
        public static void FillAnswersMap()
        {
            string fieldID, answerID,answerCaption;
            DataView dtv = new DataView(GLOBAL.dtAnswers);
            dtv.RowFilter = "LangID = '" + GLOBAL.Language + "'";

            foreach( DataRowView drv in dtv)
            {
                fieldID = drv["FieldID"].ToString();
                answerID = drv["AnswerID"].ToString();
                answerCaption = drv["AnswerCaption"].ToString();
                GLOBAL.AnswerIDToCaptionMap.Add(fieldID + answerID, answerCaption);
                GLOBAL.AnswerCaptionToIDMap.Add(fieldID + answerCaption, answerID);
            }
        }

        /// <summary>
        /// A blank or whitespace caption maps to an empty ID, as does a caption with no entry for
        /// this field; the lookup uses the exact caption text, with no trimming.
        /// </summary>
        public static string MapAnswerCaptionToAnswerID(string FieldID, string AnswerCaption)
        {
            if (AnswerCaption.Trim() == "")
                return "";
            if (GLOBAL.AnswerCaptionToIDMap.ContainsKey(FieldID + AnswerCaption))
                return (string)GLOBAL.AnswerCaptionToIDMap[FieldID + AnswerCaption];
            return "";
        }

        /// <summary>
        /// Only a blank ID short-circuits. Unlike the reverse mapping, there is no ContainsKey
        /// check, so the result is whatever AnswerIDToCaptionMap yields for the concatenated key.
        /// </summary>
        public static string MapAnswerIDToAnswerCaption(string FieldID, string AnswerID)
        {
            if (AnswerID.Trim() == "")
                return "";
            return (string)GLOBAL.AnswerIDToCaptionMap[FieldID + AnswerID];
        }

        /// <summary>
        /// Returns FieldType from the first GLOBAL.dtFields row matching the field ID and current
        /// language; the field ID is placed between single quotes in the filter text, and with no
        /// matching row dtv[0] throws.
        /// </summary>
        public static string GetFieldTypeByFieldID(string fieldID)
        {
            DataView dtv = new DataView(GLOBAL.dtFields);
            dtv.RowFilter = "LangID = '" + GLOBAL.Language + "' AND FieldID = '" + fieldID + "'";
            return dtv[0]["FieldType"].ToString();
        }

        /// <summary>
        /// A DBNull count is treated like zero, so the result is true unless at least one record
        /// exists.
        /// </summary>
        public static bool IsEmpty()
        {
            long recordCount;
            OleDbCommand ocmd = GLOBAL.dataconn.CreateCommand();
            ocmd.CommandText = "select count(*) from T_PatData";
            object count = ocmd.ExecuteScalar();
            // The check is by type name, so any DBNull result is caught without a reference to
            // DBNull.Value.
            if (count.GetType().Name != "DBNull")
            {
                recordCount = long.Parse(count.ToString());
                if (recordCount > 0)
                    return false;
                else
                    return true;
            }
            return true;
           
        }

        /// <summary>
        /// Loads the lowest PatientNR; on an empty table MIN gives DBNull, nothing is loaded, and
        /// the form keeps its current contents.
        /// </summary>
        public static void MoveFirst()
        {
            long nextRecordID;
            OleDbCommand ocmd = GLOBAL.dataconn.CreateCommand();
            ocmd.CommandText = "select min(PatientNR) from T_PatData ";
            object nextId = ocmd.ExecuteScalar();
            if (nextId.GetType().Name != "DBNull")
            {
                nextRecordID = long.Parse(nextId.ToString());
                LoadFromDb(nextRecordID);
            }
        }

        /// <summary>
        /// Same as MoveFirst with the highest PatientNR.
        /// </summary>
        public static void MoveLast()
        {
            long nextRecordID;
            OleDbCommand ocmd = GLOBAL.dataconn.CreateCommand();
            ocmd.CommandText = "select max(PatientNR) from T_PatData ";
            object nextId = ocmd.ExecuteScalar();
            if (nextId.GetType().Name != "DBNull")
            {
                nextRecordID = long.Parse(nextId.ToString());
                LoadFromDb(nextRecordID);
            }
        }

        /// <summary>
        /// Steps to the smallest PatientNR above the current one, so gaps are skipped: with records
        /// 3, 5 and 9 and 5 shown, 9 is loaded. At the last record the query yields DBNull and
        /// nothing changes.
        /// </summary>
        public static void MoveNext()
        {
            long nextRecordID;
            OleDbCommand ocmd = GLOBAL.dataconn.CreateCommand();
            ocmd.CommandText = string.Format("select min(PatientNR) from T_PatData where PatientNR > {0}", GLOBAL.m_nCurrentPatID);
            object nextId = ocmd.ExecuteScalar();
            if (nextId.GetType().Name != "DBNull")
            {
                nextRecordID = long.Parse(nextId.ToString());
                LoadFromDb(nextRecordID);
            }
        }
        /// <summary>
        /// Mirror of MoveNext: loads the largest PatientNR below the current one, and does nothing
        /// at the first record.
        /// </summary>
        public static void MovePrevious()
        {
            long nextRecordID;
            OleDbCommand ocmd = GLOBAL.dataconn.CreateCommand();
            ocmd.CommandText = string.Format("select max(PatientNR) from T_PatData where PatientNR < {0}", GLOBAL.m_nCurrentPatID);
            object nextId = ocmd.ExecuteScalar();
            if (nextId.GetType().Name != "DBNull")
            {
                nextRecordID = long.Parse(nextId.ToString());
                LoadFromDb(nextRecordID);
            }
        }

        /// <summary>
        /// Creates a stub row one above the highest PatientNR (1 for an empty table), so a maximum
        /// of 41 gives record 42, then loads it so it becomes current. Only LocationID,
        /// SubLocationID and PatientNR are set; other columns keep their database defaults until
        /// SaveToDb writes the form.
        /// </summary>
        public static void NewStudy()
        {
            long newId;
            OleDbCommand ocmd = GLOBAL.dataconn.CreateCommand();
            ocmd.CommandText = "select max(PatientNR) from T_PatData ";
            object nextId = ocmd.ExecuteScalar();
            if (nextId.GetType().Name == "DBNull")
                newId = 1;
            else
                newId = long.Parse(nextId.ToString()) + 1;

            ocmd.CommandText = string.Format("INSERT INTO T_PatData (LocationID, SubLocationID, PatientNR) VALUES ('LAT3','LAT3', {0})", newId);           
            ocmd.ExecuteNonQuery(); //Let's add new stub
            LoadFromDb(newId);
        }
        /// <summary>
        /// After the delete the lowest remaining record is shown. If the table is now empty,
        /// MoveFirst loads nothing, so the form still shows the deleted record's values and
        /// m_nCurrentPatID keeps its old number.
        /// </summary>
        public static void DeleteStudy(long patnr)
        {
            OleDbCommand ocmd = GLOBAL.dataconn.CreateCommand();
            ocmd.CommandText = string.Format("delete from T_PatData where patientnr = {0}", patnr);
            ocmd.ExecuteNonQuery();
            MoveFirst();
        }


        /// <summary>
        /// Rebuilds GLOBAL.StringMap from GLOBAL.dtStrings for the current language, the map that
        /// GetString reads; clearing it first means a repeated call replaces entries rather than
        /// adding to them.
        /// </summary>
        public static void LoadStrings()
        {            
            DataView dtv = new DataView(GLOBAL.dtStrings);
            dtv.RowFilter = "LangID = '" + GLOBAL.Language + "'";

            GLOBAL.StringMap.Clear();
            string strId, strCaption;
            foreach (DataRowView drv in dtv)
            {
                strId = drv["STRINGID"].ToString();
                strCaption = drv["STRINGCAPTION"].ToString();
                GLOBAL.StringMap.Add(strId, strCaption);
            }
        }

        /// <param name="strDrinkingType">BEER | WINE</param>
        public static void FormatThTab(frmMainFrame frm, string strDrinkingType)
        {
            // here we must replace "drinks of alcohol" with beer or wine, 
            // accordingly
            string s = string.Format(m_strThTab, strDrinkingType);
            // m_strThTab must already be set by AddControls, and any {0} in it receives
            // strDrinkingType. TabPages[7] is the eighth tab by position, which matches the page
            // saved with PageIndex 7 only when the tabs added before it have indices 0 through 6.
            frm.tcDaten.TabPages[7].Text = s;
        }

        /// <summary>
        /// Builds the whole form from the metadata tables: pages in PAGEINDEX order and, for each
        /// page, its fields in SORTORDERFIELD order, all filtered to the current language. It also
        /// fills FieldToControlMap and DBFieldToFieldMap, which every load and save depends on;
        /// both maps are only added to here, never cleared.
        /// </summary>
        public static void AddControls(frmMainFrame frm)
        {
            Font mediumFont = new Font("Tahoma", 9, FontStyle.Regular);
            Font boldFont = new Font("Tahoma", 9, FontStyle.Bold);
            // boldBoldFont is created with the same face, size and style as boldFont.
            Font boldBoldFont = new Font("Tahoma", 9, FontStyle.Bold);            

            DataView dtvPages = new DataView(GLOBAL.dtPages);
            DataView dtvFields = new DataView(GLOBAL.dtFields);
            DataView dtvAnswers = new DataView(GLOBAL.dtAnswers);

            dtvPages.RowFilter = "LangID = '" + GLOBAL.Language + "'";
            dtvPages.Sort = "PAGEINDEX";

            frm.tcDaten.Font = boldFont;

            for (int i = 0; i < dtvPages.Count; ++i)
            {

                Control ctrlParent;
                // PageIndex -1 marks fields placed directly on the main form instead of on a tab
                // page.
                if ((int)dtvPages[i]["PageIndex"] != -1)
                {
                    TabPage tp = new TabPage();
                    tp.SuspendLayout();
                    tp.AutoScroll = true;
                    tp.Size = new System.Drawing.Size(752, 402);
                    tp.TabIndex = (int)dtvPages[i]["PageIndex"];
                    tp.Font = mediumFont;
                    tp.Text = dtvPages[i]["PAGECAPTION"].ToString();
                    tp.ResumeLayout();

                    // The page font grows by 10 in its unit after layout, so Tahoma 9 becomes 19.
                    // Children that set mediumFont or boldFont are unaffected, but labels with an
                    // unlisted FONTTYPE inherit the larger font.
                    tp.Font = new Font(tp.Font.Name, tp.Font.Size + 10,
                                       tp.Font.Style, tp.Font.Unit);
                    tp.BackColor = Color.FromKnownColor(KnownColor.Control);     

                    frm.tcDaten.Controls.Add(tp);

                    if ((int)dtvPages[i]["PAGEINDEX"] == 7)
                    {
                        // temporarily save in order to reset this tab to the right header in FormatThTab
                        m_strThTab = dtvPages[i]["PAGECAPTION"].ToString();
                    }

                    ctrlParent = tp;
                }
                else
                {   // special page "MainForm"
                    ctrlParent = frm;
                }

                // PAGEINDEX goes into the filter unquoted, so it must be numeric.
                dtvFields.RowFilter = "LangID = '" + GLOBAL.Language + "' AND PageIndex = " + dtvPages[i]["PAGEINDEX"].ToString();
                dtvFields.Sort = "SORTORDERFIELD ASC ";

                // nTabOrder numbers each label and input in creation order within this parent, so
                // tabbing follows SORTORDERFIELD, with labels taking their own slots.
                int nTabOrder = 0;
                int nTmpRowIndex = 10;
                for (int j = 0; j < dtvFields.Count; j++)
                {
                    if (nTmpRowIndex > 700)
                    {
                        nTmpRowIndex = 10;
                    }

                    DataRow row = dtvFields[j].Row;
                    // Only fields with a DBFIELDNAME are bound to the database; several field IDs
                    // may share one column, and LoadFromDb and SetFieldValue fill all of them.
                    if (row["DBFIELDNAME"].ToString() != "") GLOBAL.DBFieldToFieldMap.Add(row["DBFIELDNAME"].ToString(), row["FIELDID"].ToString());
                    bool fNoInput;
                    // NOINPUT must be a boolean column; it affects only the TabStop of TEXT and
                    // DROPDOWN inputs.
                    if (!(bool)row["NOINPUT"])
                    {
                            fNoInput = false;
                    }
                    else
                    {
                        fNoInput = true;
                    }
                    // Every field except a CHECKBOX gets a caption label, because a check box
                    // shows its own caption; the label takes the field ID as its Name, the same
                    // name the input created after it receives.
                    if (row["CONTROLTYPE"].ToString() != "CHECKBOX")
                    {
                        Label lbl = new Label();
                        ctrlParent.Controls.Add(lbl);
                        
                        lbl.TabIndex = nTabOrder;
                        nTabOrder++;
                        lbl.Text = row["FIELDCAPTION"].ToString();
                        lbl.Name = row["FieldID"].ToString();
                        // A LABEL field holding a DOUBLE is right-aligned like a numeric text box.
                        if (row["CONTROLTYPE"].ToString() == "LABEL")
                        {
                            if (row["FIELDTYPE"].ToString() == "DOUBLE")
                                lbl.TextAlign = ContentAlignment.BottomRight;
                            else
                                lbl.TextAlign = ContentAlignment.BottomLeft;
                        }
                        else
                        {
                            lbl.TextAlign = ContentAlignment.BottomLeft;
                        }
                        lbl.Left = (int)row["LEFT"];
                        lbl.Top = (int)row["TOP"];
                        lbl.Width = (int)row["lbl_WIDTH"];
                        lbl.Height = (int)row["lbl_HEIGHT"];
                        // FONTTYPE 0 to 4 selects font and colours; 3 and 4 give boxed, coloured
                        // headings, and any other value leaves the inherited font.
                        switch((int)row["FONTTYPE"])
                        {
                            case 4:
                                lbl.BackColor = Color.DarkBlue;
                                lbl.ForeColor = Color.White;
                                lbl.BorderStyle = BorderStyle.FixedSingle;
                                lbl.Font = boldBoldFont;
                                break;
                            case 3:
                                lbl.BackColor = Color.Firebrick;
                                lbl.ForeColor = Color.Yellow;
                                lbl.BorderStyle = BorderStyle.FixedSingle;
                                lbl.TextAlign = ContentAlignment.MiddleCenter;
                                lbl.Font = boldBoldFont;
                                break;
                            case 2:
                                lbl.Font = boldBoldFont;
                                break;
                            case 1:
                                lbl.Font = boldFont;
                                break;
                            case 0:
                                lbl.Font = mediumFont;
                                break;
                            default:
                                break;
                        }
                        // FIXEDSINGLE uses -1 for true, so any other value leaves the border as
                        // set above.
                        if ((int)row["FIXEDSINGLE"] == -1)
                            lbl.BorderStyle = BorderStyle.FixedSingle;

                        // Only a LABEL field registers its label under the field ID; for other
                        // types that key is left to the input control created below.
                        if (row["CONTROLTYPE"].ToString() == "LABEL" || row["CONTROLTYPE"].ToString() == "MEMO")
                        {// adjust postion of next element....
                            if( row["CONTROLTYPE"].ToString() == "LABEL")
                                GLOBAL.FieldToControlMap.Add(lbl.Name, lbl);
                            nTmpRowIndex += 25;
                        }

                    }
                    if (row["CONTROLTYPE"].ToString() == "TEXT")
                    {

                        TextBox txt = new TextBox();
                        ctrlParent.Controls.Add(txt);
                        txt.Name = row["FieldID"].ToString();
                        txt.TabIndex = nTabOrder;
                        nTabOrder++;
                        if (fNoInput)
                            txt.TabStop = false;
                        else
                            txt.TabStop = true;
                        // Inputs sit to the right of their label (LEFT + lbl_width) with their
                        // bottom edge level with the label's: TOP 40, lbl_height 20 and HEIGHT 18
                        // give Top 42.
                        txt.Left = (int)row["LEFT"] + (int)row["lbl_width"];
                        txt.Top = (int)row["TOP"] + (int)row["lbl_height"] - (int)row["HEIGHT"];
                        txt.Width = (int)row["WIDTH"];
                        txt.Height = (int)row["HEIGHT"];
                        if(row["FIELDTYPE"].ToString() == "DOUBLE"  || row["FIELDTYPE"].ToString() == "INTEGER" )
                            txt.TextAlign = HorizontalAlignment.Right;

                        txt.BorderStyle = BorderStyle.FixedSingle;
                        // Text edits and validation both feed frm's handlers; the other input
                        // types below are wired to the same pair.
                        txt.TextChanged += frm.AfterTextChange;
                        txt.Validated += frm.AfterValidation;
                        txt.Font = mediumFont;

                        nTmpRowIndex += 25;
                        GLOBAL.FieldToControlMap.Add(txt.Name, txt);

                    }
                    else if (row["CONTROLTYPE"].ToString() == "MEMO")
                    {

                        TextBox txt = new TextBox();
                        ctrlParent.Controls.Add(txt);
                        txt.Name = row["FieldID"].ToString();
                        txt.TabIndex = nTabOrder;
                        nTabOrder++;
                        // MEMO inputs are multiline, top-aligned with their label instead of
                        // bottom-aligned, and keep the default tab stop whatever NOINPUT says.
                        txt.Multiline = true;
                        txt.Left = (int)row["LEFT"] + (int)row["lbl_width"];
                        txt.Top = (int)row["TOP"];
                        txt.Width = (int)row["WIDTH"];
                        txt.Height = (int)row["HEIGHT"];

                        txt.BorderStyle = BorderStyle.FixedSingle;
                        txt.TextChanged += frm.AfterTextChange;
                        txt.Validated += frm.AfterValidation;
                        txt.Font = mediumFont;

                        nTmpRowIndex += 210;
                        GLOBAL.FieldToControlMap.Add(txt.Name, txt);

                    }
                    else if (row["CONTROLTYPE"].ToString() == "RICH")
                    {

                        // RICH fields use LATRichTextBox, whose Text is exchanged by LoadFromDb
                        // and SaveToDb like a text box.
                        LATRichTextBox txt = new LATRichTextBox();
                        ctrlParent.Controls.Add(txt);
                        txt.Name = row["FieldID"].ToString();
                        txt.TabIndex = nTabOrder;
                        nTabOrder++;
                        txt.Left = (int)row["LEFT"] + (int)row["lbl_width"];
                        txt.Top = (int)row["TOP"];
                        txt.Width = (int)row["WIDTH"];
                        txt.Height = (int)row["HEIGHT"];
                        // since we must store RTF data instead of PLAIN text
                        // we need to know this crucial control for serialization...
                        if (txt.Name == "GUIDELINES")
                            GLOBAL.m_therapy = txt;

                        nTmpRowIndex += 400;
                        GLOBAL.FieldToControlMap.Add(txt.Name, txt);

                    }
                    else if (row["CONTROLTYPE"].ToString() == "CHECKBOX")
                    {

                        // Check boxes carry their own caption and sit at LEFT and TOP directly,
                        // with no label offset.
                        CheckBox chk = new System.Windows.Forms.CheckBox();
                        ctrlParent.Controls.Add(chk);
                        chk.Name = row["FieldID"].ToString();
                        chk.TabIndex = nTabOrder;
                        nTabOrder++;
                        chk.Text = row["FIELDCAPTION"].ToString();
                        chk.Left = (int)row["LEFT"];
                        chk.Top = (int)row["TOP"];
                        chk.Width = (int)row["WIDTH"];
                        chk.Height = (int)row["HEIGHT"];
                        chk.Font = mediumFont;
                        chk.FlatStyle = FlatStyle.Flat;

                        // A check box has no Validated wiring; both frm handlers run on each
                        // CheckStateChanged.
                        chk.CheckStateChanged += frm.AfterTextChange;
                        chk.CheckStateChanged += frm.AfterValidation;

                        nTmpRowIndex += 20;
                        GLOBAL.FieldToControlMap.Add(chk.Name, chk);

                    }
                    else if (row["CONTROLTYPE"].ToString() == "DROPDOWN")
                    {

                        C1Combo dd = new C1Combo();
                        ctrlParent.Controls.Add(dd);
                        dd.Name = row["FieldID"].ToString();
                        dd.TabIndex = nTabOrder;
                        nTabOrder++;
                        if (fNoInput)
                            dd.TabStop = false;
                        else
                            dd.TabStop = true;
                        dd.Left = (int)row["LEFT"] + (int)row["lbl_width"];
                        dd.Top = (int)row["TOP"] + (int)row["lbl_height"] - (int)row["HEIGHT"];
                        dd.Width = (int)row["WIDTH"];
                        dd.Height = (int)row["HEIGHT"];
                        dd.Font = mediumFont;

                        nTmpRowIndex += 25;

                        dd.AllowColMove = false;
                        dd.AllowSort = false;
                        dd.AutoCompletion = true;
                        dd.AutoDropDown = true;
                        dd.BorderStyle = BorderStyle.FixedSingle;
                        dd.ColumnHeaders = false;
                        dd.DataMode = DataModeEnum.AddItem;
                        dd.DeadAreaBackColor = Color.Empty;
                        dd.DropdownPosition = DropdownPositionEnum.AbsoluteBottomLeft;
                        // The list drops at least 200 wide even when the box is narrower: WIDTH
                        // 120 gives 200, WIDTH 260 stays 260.
                        dd.DropDownWidth = (int)row["WIDTH"];
                        if (dd.DropDownWidth < 200)
                            dd.DropDownWidth = 200;
                        dd.ExtendRightColumn = true;
                        dd.LimitToList = true;
                        dd.SuperBack = true;
                        dd.MaxDropDownItems = 10;

                        // Items are this field's answer captions in SORTORDERANSWER order. The
                        // combo holds no IDs; they are recovered from the caption through the
                        // answer dictionaries.
                        dtvAnswers.RowFilter = "LangID = '" + GLOBAL.Language + "' AND FIELDID = '" + row["FIELDID"].ToString() + "'";
                        dtvAnswers.Sort = "SORTORDERANSWER ASC";
                        for( int k=0; k<dtvAnswers.Count; k++)
                        {
                            DataRow dr = dtvAnswers[k].Row;
                            dd.AddItem(dr["ANSWERCAPTION"].ToString());
                        }
                        
                        // Both handlers run on each TextChanged, since the combo gets no Validated
                        // wiring.
                        dd.TextChanged += frm.AfterTextChange;
                        dd.TextChanged += frm.AfterValidation;

                        GLOBAL.FieldToControlMap.Add(dd.Name, dd);
                    }
                    else if (row["CONTROLTYPE"].ToString() == "DATE")
                    {

                        C1DateEdit dte = new C1DateEdit();
                        ctrlParent.Controls.Add(dte);
                        dte.Name = row["FieldID"].ToString();
                        dte.TabIndex = nTabOrder;
                        nTabOrder++;
                        dte.Left = (int)row["LEFT"] + (int)row["lbl_width"];
                        dte.Top = (int)row["TOP"] + (int)row["lbl_height"] - (int)row["HEIGHT"];
                        dte.Width = (int)row["WIDTH"];
                        dte.Height = (int)row["HEIGHT"];
                        dte.Font = mediumFont;
                        dte.BorderStyle = BorderStyle.FixedSingle;
                        nTmpRowIndex += 25;

                        dte.ShowFocusRectangle = true;
                        // Dates are shown and typed as a two-digit day, a two-digit month and a
                        // four-digit year separated by literal dots, matching the ##.##.#### edit
                        // mask.
                        dte.FormatType = FormatTypeEnum.CustomFormat;
                        dte.CustomFormat = "dd\\.MM\\.yyyy";
                        dte.DateTimeInput = false;
                        dte.EditMask = "##\\.##\\.####";
                        dte.EmptyAsNull = true;
                        dte.VisibleButtons = DropDownControlButtonFlags.DropDown;

                        dte.TextChanged += frm.AfterTextChange;
                        dte.Validated += frm.AfterValidation;

                        GLOBAL.FieldToControlMap.Add(dte.Name, dte);
                      
                    }
                  

                }

            }

        }      

    }
}
