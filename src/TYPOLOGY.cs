/*
 * Turns values entered on a form into on-screen results. Lab text boxes are parsed to numbers and
 * checked against fixed reference ranges by CheckCutoff, then shown as colored labels with the
 * percent change between the _0 and _3 readings. HandleLiver combines the six baseline liver labs
 * with clinical findings and hepatitis markers into result label texts, HandleICD counts six
 * criteria, and CalcTypology maps answers to a type from "I" to "IV". Controls and texts are
 * reached only through DB calls by field name, so every name built here must exist there. All
 * methods are static and keep no state between calls, recomputing from the current form each time.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace lat
{
    public class TYPOLOGY
    {
        
        /// <summary>
        /// Returns NaN both for an empty box and for text Double.Parse rejects, so callers treat
        /// missing and unreadable values alike; parsing follows the current culture's number
        /// format.
        /// </summary>
        public static double GetLabValue(string name)
        {
            if (GetTextBoxByName(name).Text != "")
            {
                try
                {
                    return Double.Parse(GetTextBoxByName(name).Text);
                }
                catch
                {
                    return Double.NaN;
                }
            }
            else
                return Double.NaN;
        }

        /// <summary>
        /// Counts the checked boxes among the six; three or more shows INFOICD10 and stores "YES"
        /// in ICD10, otherwise it hides the label and stores "NO", so two checked gives "NO".
        /// </summary>
        public static void HandleICD()
        {
            int anz = 0;

            if (DB.IsCheckBoxChecked("ICD10_DESIRE"))
                anz++;
            if (DB.IsCheckBoxChecked("ICD10_CONTROL"))
                anz++;
            if (DB.IsCheckBoxChecked("ICD10_WITHDRAWAL"))
                anz++;
            if (DB.IsCheckBoxChecked("ICD10_TOLERANCE"))
                anz++;
            if (DB.IsCheckBoxChecked("ICD10_NEGLECT"))
                anz++;
            if (DB.IsCheckBoxChecked("ICD10_PERSISTING"))
                anz++;

            if (anz >= 3)
            {
                GetLabelByName("INFOICD10").Visible = true;
                DB.SetFieldValue("ICD10","YES");
            }
            else
            {
                GetLabelByName("INFOICD10").Visible = false;
                DB.SetFieldValue("ICD10", "NO");
            }
        }

        /// <summary>
        /// Evaluate Null-Hypothesis that Liver is healthy
        /// </summary>
        public static void HandleLiver()
        {
            // LE is set when a baseline lab is out of range, LE_ZWEIFELHAFT replaces it in the
            // doubtful case, LE_ALKOHOL marks the ASAT/ALAT pattern, PRIO_FRAGEN marks jaundice,
            // ascites or spider hemangiomata, and SHOW_3M decides whether the three-month labels
            // appear.
            bool LE = false;
            bool LE_ALKOHOL = false;
            bool LE_ZWEIFELHAFT = false;
            bool PRIO_FRAGEN = false;
            bool DATA_INCOMPLETE = false;
            bool SHOW_3M = false;

            // Any missing or unreadable baseline value stops the lab evaluation, and no cutoff
            // checks run then.
            if (Double.IsNaN(GetLabValue("ASAT_0")) ||
                Double.IsNaN(GetLabValue("ALAT_0")) ||
                Double.IsNaN(GetLabValue("GGT_0")) ||
                Double.IsNaN(GetLabValue("BILIRUBINE_0")) ||
                Double.IsNaN(GetLabValue("PLATELETS_0")) ||
                Double.IsNaN(GetLabValue("MCV_0")))
            {
                DATA_INCOMPLETE = true;
            }
            else
            {
                // LE needs at least one of the six baseline values outside its range; a GGT check
                // with no sex recorded yields -1, not 0, so GGT cannot trigger it then.
                if (CheckCutoff("ASAT", GetLabValue("ASAT_0")) == 0 ||
                    CheckCutoff("ALAT", GetLabValue("ALAT_0")) == 0 || 
                    CheckCutoff("GGT", GetLabValue("GGT_0")) == 0 || 
                    CheckCutoff("BILIRUBINE", GetLabValue("BILIRUBINE_0")) == 0 || 
                    CheckCutoff("PLATELETS", GetLabValue("PLATELETS_0")) == 0 || CheckCutoff("MCV",GetLabValue("MCV_0")) == 0)
                {
                    LE = true;

                    // Platelets below 130 or bilirubin above 3 turn LE into LE_ZWEIFELHAFT; for
                    // example, PLATELETS_0 = 120 with ASAT_0 = 60 gives the doubtful text.
                    if (GetLabValue("PLATELETS_0") < 130 || GetLabValue("BILIRUBINE_0") > 3)
                    {
                        LE = false;
                        LE_ZWEIFELHAFT = true;
                    }

                    // Evaluated only when some value is out of range, it needs ASAT above ALAT
                    // with MCV and GGT both out of range, e.g. ASAT 90, ALAT 60, MCV 101 and GGT
                    // 120 for a male.
                    if (GetLabValue("ASAT_0") > GetLabValue("ALAT_0") && CheckCutoff("MCV",GetLabValue("MCV_0")) == 0 && CheckCutoff("GGT", GetLabValue("GGT_0")) == 0)
                    {
                        LE_ALKOHOL = true;
                    }
                }
            }

            // LE_ZWEIFELHAFT is tested before LE; after the step above the two are never both
            // true, and each then splits on LE_ALKOHOL.
            if (DATA_INCOMPLETE)
            {
                SetLabelText("LBLRESULTLAB", "LABINCOMPLETE");

                GetLabelByName("LBLRESULTLABLIVER").Visible = true;
                SetLabelText("LBLRESULTLABLIVER", "LABINCOMPLETE");
            }
            else
            {
                GetLabelByName("LBLRESULTLABLIVER").Visible = false;

                if (LE_ZWEIFELHAFT)
                {
                    if (LE_ALKOHOL)
                        SetLabelText("LBLRESULTLAB", "LABFLE_ALK");
                    else
                        SetLabelText("LBLRESULTLAB", "LABFLE");
                }
                else
                {
                    if (LE)
                    {
                        if (LE_ALKOHOL)
                            SetLabelText("LBLRESULTLAB", "LABLE_ALK");
                        else
                            SetLabelText("LBLRESULTLAB", "LABLE");
                    }
                    else
                    {
                        SetLabelText("LBLRESULTLAB", "LABNOEVIDENCE");
                    }
                }
            }

            // Kriterium
            String jaundice = DB.GetFieldString("JAUNDICE");
            String ascites = DB.GetFieldString("ASCITES");
            String spiderHemangiomata = DB.GetFieldString("SPIDER_HEMANGIOMATA");
            String steatosis = DB.GetFieldString("STEATOSIS");
            String hepatomegaly = DB.GetFieldString("HEPATOMEGALY");
            String splenomegaly = DB.GetFieldString("SPLENOMEGALY");
            String hbsAg = DB.GetFieldString("HBS_AG");
            String hcvAntibody = DB.GetFieldString("HCV_ANTIBODY");

            // An empty answer to any finding or marker, or incomplete baseline labs, gives
            // LIVINCOMPLETE and skips everything below, so SHOW_3M stays false.
            if (jaundice == "" || ascites == "" ||
                spiderHemangiomata == "" || steatosis == "" ||
                hepatomegaly == "" || splenomegaly == "" ||
                DATA_INCOMPLETE ||
                hbsAg == "" ||
                hcvAntibody == ""
                )
            {
                SetLabelText("LBLRESULTLIVER", "LIVINCOMPLETE");
            }
            else
            {
                // Findings can raise LE only when the labs gave neither LE nor LE_ZWEIFELHAFT and
                // none of the PRIO_FRAGEN findings is present.
                if (jaundice == "YES" || ascites == "YES" || spiderHemangiomata == "YES")
                {
                    PRIO_FRAGEN = true;
                }
                else
                {
                    if (LE || LE_ZWEIFELHAFT)
                    {
                    }
                    else
                    {
                        if (steatosis == "YES" || hepatomegaly == "YES" || splenomegaly == "YES")
                        {
                            LE = true;
                        }
                    }
                }

                // Each marker case chooses the LZ text when PRIO_FRAGEN or LE_ZWEIFELHAFT holds,
                // and the LE text otherwise.
                if (hbsAg == "YES" && hcvAntibody == "YES")
                {
                    if (PRIO_FRAGEN || LE_ZWEIFELHAFT)
                        SetLabelText("LBLRESULTLIVER", "LIVLZ_HBHC");
                    else
                        SetLabelText("LBLRESULTLIVER", "LIVLE_HBHC");
                }
                else if (hbsAg == "YES")
                {
                    if (PRIO_FRAGEN || LE_ZWEIFELHAFT)
                        SetLabelText("LBLRESULTLIVER", "LIVLZ_HB");
                    else
                        SetLabelText("LBLRESULTLIVER", "LIVLE_HB");
                }
                else if (hcvAntibody == "YES")
                {
                    if (PRIO_FRAGEN || LE_ZWEIFELHAFT)
                        SetLabelText("LBLRESULTLIVER", "LIVLZ_HC");
                    else
                        SetLabelText("LBLRESULTLIVER", "LIVLE_HC");
                }

                // Runs only when both markers are exactly "NO"; in the plain LE case it also
                // starts the three-month follow-up check.
                if (hbsAg == "NO" && hcvAntibody == "NO")
                {
                    if (PRIO_FRAGEN || LE_ZWEIFELHAFT)
                        SetLabelText("LBLRESULTLIVER", "LIVLZ_ALK");
                    else if (!LE)
                        SetLabelText("LBLRESULTLIVER", "LIVNOEVIDENCE");
                    else
                    {
                        SetLabelText("LBLRESULTLIVER", "LIVLE_ALK");
                        SHOW_3M = true;
                        // Any missing three-month value marks both follow-up labels incomplete.
                        if (Double.IsNaN(GetLabValue("ASAT_3")) ||
                            Double.IsNaN(GetLabValue("ALAT_3")) ||
                            Double.IsNaN(GetLabValue("GGT_3")) ||
                            Double.IsNaN(GetLabValue("BILIRUBINE_3")) ||
                            Double.IsNaN(GetLabValue("PLATELETS_3")) ||
                            Double.IsNaN(GetLabValue("MCV_3")))
                        {
                            SetLabelText("LBLRESULTLAB3M", "3MINCOMPLETE");
                            SetLabelText("LBLRESULTLIVER3M", "3MINCOMPLETE");
                        }
                        else
                        {
                            // ASAT, ALAT and GGT each pass if normal at baseline, or if out of
                            // range and fallen to at most 80%; MCV passes if normal or dropped by
                            // at least 3. Any failure, including a -1 result, gives 3MOTHER. For
                            // example, ASAT_0 = 90 with ASAT_3 = 70 gives 0.78 and passes, while
                            // ASAT_3 = 75 gives 0.83 and fails.
                            if (!(CheckCutoff("ASAT", GetLabValue("ASAT_0")) == 1 || CheckCutoff("ASAT", GetLabValue("ASAT_0")) == 0 && (GetLabValue("ASAT_3") / GetLabValue("ASAT_0")) <= 0.8) ||
                                !(CheckCutoff("ALAT", GetLabValue("ALAT_0")) == 1 || CheckCutoff("ALAT", GetLabValue("ALAT_0")) == 0 && (GetLabValue("ALAT_3") / GetLabValue("ALAT_0")) <= 0.8) ||
                                !(CheckCutoff("GGT", GetLabValue("GGT_0")) == 1 || CheckCutoff("GGT", GetLabValue("GGT_0")) == 0 && (GetLabValue("GGT_3") / GetLabValue("GGT_0")) <= 0.8) ||
                                !(CheckCutoff("MCV", GetLabValue("MCV_0")) == 1 || CheckCutoff("MCV", GetLabValue("MCV_0")) == 0 && ((GetLabValue("MCV_0") - GetLabValue("MCV_3")) >= 3)))
                            {
                                SetLabelText("LBLRESULTLAB3M", "3MOTHER");
                                SetLabelText("LBLRESULTLIVER3M", "3MOTHER");
                            }
                            else
                            {
                                SetLabelText("LBLRESULTLAB3M", "3MCONFIRM");
                                SetLabelText("LBLRESULTLIVER3M", "3MCONFIRM");
                            }
                        }
                    }
                }
            }

            // Runs on every path, so the three-month labels are hidden again whenever the latest
            // evaluation did not reach the follow-up branch.
            GetLabelByName("LBLRESULTLAB3M").Visible = SHOW_3M;
            GetLabelByName("LBLRESULTLIVER3M").Visible = SHOW_3M;
        }

        /// <summary>
        /// Colors the labname_0_AMPEL and labname_3_AMPEL labels from CheckCutoff and writes the
        /// percent change into labname_CH; strLiver is appended to every name, so "_LIVER" selects
        /// a second set of controls for the same lab.
        /// </summary>
        public static void HandleLabControl(string labname, string strLiver)
        {
            int state;
            double val0 = GetLabValue(labname + "_0" + strLiver);
            double val3;
            string ampel0 = labname + "_0_AMPEL"+strLiver;
            if (!Double.IsNaN(val0))
            {
                state = CheckCutoff(labname, val0);
                // Maps -1 to gray, 0 to red and 1 to green.
                switch (state)
                {
                    case -1:
                        GetLabelByName(ampel0).BackColor = System.Drawing.Color.Gray;
                        break;
                    case 0:
                        GetLabelByName(ampel0).BackColor = System.Drawing.Color.Red;
                        break;
                    case 1:
                        GetLabelByName(ampel0).BackColor = System.Drawing.Color.Green;
                        break;
                }
            } else
            {
                GetLabelByName(ampel0).BackColor = System.Drawing.Color.Gray;
            }

            val3 = GetLabValue(labname + "_3" + strLiver);
            string ampel3 = labname + "_3_AMPEL" + strLiver;
            
            if (!Double.IsNaN(val3))
            {
                state = CheckCutoff(labname, val3);               
    
                if (state == 1)
                    GetLabelByName(ampel3).BackColor = System.Drawing.Color.Green;
                if (state == 0)
                    GetLabelByName(ampel3).BackColor = System.Drawing.Color.Red;
                if (state == -1)
                    GetLabelByName(ampel3).BackColor = System.Drawing.Color.Gray;
            }
            else
            {
                GetLabelByName(ampel3).BackColor = System.Drawing.Color.Gray;
            }

            if (!Double.IsNaN(val0) && !Double.IsNaN(val3))
            {
                String strChange = "";
                // Relative change from baseline: 50 to 40 gives -20 and prints "-20%", while 50 to
                // 60 prints "+20%"; only positive values get a "+", so 0.3 prints "+0%" after
                // rounding.
                double per = (val3 / val0 - 1) * 100;
                if (per > 0)
                    strChange = "+";
                strChange += per.ToString("0");
                strChange += "%";
                DB.GetLabel(labname + "_CH" + strLiver).Text = strChange;
            }
            else
            {
                // Clears the change label when either reading is missing, so no stale percentage
                // remains.
                DB.GetLabel(labname + "_CH" + strLiver).Text = "";
            }
        }

        /// <summary>
        /// With liver set, the same lab is also evaluated against the "_LIVER" controls.
        /// </summary>
        public static void HandleLab(string labname, bool liver)
        {
            HandleLabControl(labname, "");
            if (liver)
            {
                HandleLabControl(labname, "_LIVER");
            }
        }

        /// <summary>
        /// Nine labs have both control sets and seven only the plain one; the order of calls does
        /// not matter, because each call touches only its own controls.
        /// </summary>
        public static void HandleLabControls()
        {
            HandleLab("ASAT", true);
            HandleLab("ALAT", true);
            HandleLab("GGT", true);

            HandleLab("BILIRUBINE", true);
            HandleLab("PLATELETS", true);
            HandleLab("MCV", true);

            HandleLab("GLUCOSE", true);
            HandleLab("CHOLESTEROL", true);
            HandleLab("TRIGLYCERIDES", true);

            HandleLab("RED_BLOOD_CELLS", false);
            HandleLab("CREATININE", false);
            HandleLab("URIC_ACID", false);

            HandleLab("HOMOCYSTEINE", false);
            HandleLab("LEPTINE", false);
            HandleLab("GHRELINE", false);
            HandleLab("PROBNP", false);
        }

		/// <summary>
		/// Casts the control for the field; a control of another type throws InvalidCastException.
		/// </summary>
		private static Label GetLabelByName(String name)
		{
			return (Label)DB.GetControlByField(name);
        }

        private static TextBox GetTextBoxByName(String name)
        {
            return (TextBox)DB.GetControlByField(name);
        }

        /// <summary>
        /// Shows DB.GetString's result for StringID rather than the ID itself.
        /// </summary>
        private static void SetLabelText(String name, String StringID)
        {
            ((Label)DB.GetControlByField(name)).Text = DB.GetString(StringID);
        }

        /// <returns>1=normal, 0=out of range, -1=not existing</returns>
        private static int CheckCutoff(String name, double val )
        {
            // A NaN value yields -1 before any range check.
            if (Double.IsNaN(val))
                return -1;

            // ALAT, ASAT and BILIRUBINE have only an upper bound, so any value at or below it
            // counts as normal, negatives included.
            if (name == "ALAT")
            {
                if (val <= 45)
                    return (1);
            }
            else if (name == "ASAT")
            {
                if (val <= 45)
                    return (1);
            }
            else if (name == "BILIRUBINE")
            {
                if (val <= 2)
                    return (1);
            }
            else if (name == "CHOLESTEROL")
            {
                if (val >= 150 && val <= 199)
                    return (1);
            }
            else if (name == "CREATININE")
            {
                if (val >= 0 && val <= 1.2)
                    return (1);
            }
            else if (name == "GGT")
            {
                // The GGT range depends on the SEX field: up to 49.4 for FEMALE and up to 71.5 for
                // MALE; any other value returns -1 rather than 0.
                String sex = "";
                if (DB.GetFieldString("SEX") == "MALE")
                    sex = "M";
                if (DB.GetFieldString("SEX") == "FEMALE")
                    sex = "F";
                if (sex == "")
                    return -1;
                if (sex == "F")
                {
                    if (val >= 0 && val <= 49.4)
                        return (1);
                }
                else if (sex == "M")
                {
                    if (val >= 0 && val <= 71.5)
                        return (1);
                }
            }
            else if (name == "GHRELINE")
            {
                // GHRELINE, HOMOCYSTEINE and LEPTINE count as normal for every number.
                return 1;
            }
            else if (name == "GLUCOSE")
            {
                if (val >= 76 && val <= 110)
                    return (1);
            }
            else if (name == "HOMOCYSTEINE")
            {
                return 1;
            }
            else if (name == "LEPTINE")
            {
                return 1;
            }
            else if (name == "MCV")
            {
                // The upper bound is exclusive here, so 98 is out of range while 97.9 is normal.
                if (val >= 78 && val < 98)
                    return (1);
            }
            else if (name == "PLATELETS")
            {
                if (val >= 150 && val <= 350)
                    return (1);
            }
            else if (name == "RED_BLOOD_CELLS")
            {
                if (val >= 3.8 && val <= 5.2)
                    return (1);
            }
            else if (name == "TRIGLYCERIDES")
            {
                if (val >= 50 && val <= 172)
                    return (1);
            }
            else if (name == "URIC_ACID")
            {
                if (val >= 2.5 && val <= 6.0)
                    return (1);
            }
            else if (name == "PROBNP")
            {
                if (val >= 0.0 && val <= 125)
                    return (1);
            }

            // Reached when a range check fails and also for any name not listed, which therefore
            // always reads as out of range.
            return (0);

        }

        public static String CalcTypology()
        {
            // Checked first, so any of these answers gives "IV" regardless of every later
            // criterion.
            if (DB.GetFieldString("PERINATAL_TRAUMATA") == "YES" ||
                DB.GetFieldString("CEREBRAL_TRAUMATA") == "CONTUSIO" ||
                DB.GetFieldString("OTHER_CEREBRAL_DISEASES") == "YES" ||
                DB.GetFieldString("POLYNEUROPATHY") == "SEVERE" ||
                DB.GetFieldString("GRAND_MAL") == "OUTSIDEWITHDRAWAL" ||
                (DB.GetFieldString("NAILBITING") == "YES" && DB.GetFieldString("STUTTERING") == "YES"))
            {
                return "IV";
            }
            else
            {
                bool typeIIICriteria = false;
                // Any one of these four answers makes the type III criteria true.
                if (DB.GetFieldString("PERIODICITY_DRINKING_BEHAVIOR") == "PERIODICITY" 
                || DB.GetFieldString("SLEEP_DISTURBANCES") == "INTERRUPTED" 
                || DB.GetFieldString("DEPRESSED_MOOD") == "MOOD_DISORDER" 
                || DB.GetFieldString("SUICIDAL_TENDENCIES") == "INDEPENDENT_ALCOHOL")
                {
                    typeIIICriteria = true;
                }

                // Bedwetting only decides the result when the type III criteria are absent: with
                // them both branches return "III", and without them it gives "IV".
                if (DB.GetFieldString("BEDWETTING") == "YES")
                {
                    if (typeIIICriteria)
                        return "III";
                    else
                        return "IV";
                }
                else
                {
                    if (typeIIICriteria)
                        return "III";
                    else
                    {
                        // Without bedwetting or type III criteria, a severe somatic withdrawal
                        // syndrome or a GRAND_MAL answer of "ONWITHDRAWAL" gives "I", and anything
                        // else gives "II".
                        if (DB.GetFieldString("SOMATIC_WITHDRAWAL_SYNDROME") == "SEVERE")
                            return "I";
                        else if (DB.GetFieldString("GRAND_MAL") == "ONWITHDRAWAL")
                            return "I";
                        else
                        {
                            return "II";
                        }
                    }
                }
            }
        }
    }
}
