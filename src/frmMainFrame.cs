/*
 * Main window of a patient questionnaire program, built in Init and not in the empty constructor:
 * Init shows the about form as a progress splash, builds the layout and toolbar, opens the Access
 * data file, loads answers and fields, then opens either a new study or the last stored one.
 * Toolbar clicks are dispatched by button Tag to the Cmd* methods, which move or change the
 * current record through DB, then call RecalcAll and SetDirtyFlag. RecalcAll derives the drinking
 * type and the age, and enables or clears dependent fields. State is shared through GLOBAL: the
 * dirty flag, the current patient id, the therapy text control and the four RTF sections.
 */
namespace lat
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for MainFrame.
    /// </summary>
    public class frmMainFrame : System.Windows.Forms.Form
    {
        /// <summary>
        /// Frame at the top right that holds txtType, the drinking type display.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Created in Init, where it serves as the startup progress window; it is hidden afterwards
        /// and shown again modally by CmdInfo.
        /// </summary>
        private frmAbout m_frmAbout;

        /// <summary>
        /// Filled by InitToolbar; the order in which images are added fixes the ImageIndex numbers
        /// given to the buttons.
        /// </summary>
        private System.Windows.Forms.ImageList imgListToolbar;
        /// <summary>
        /// Every button on this toolbar raises tbar_ButtonClick, which picks the action by the
        /// button's Tag.
        /// </summary>
        private System.Windows.Forms.ToolBar tbar;
        private System.Windows.Forms.ToolBarButton cmdNew;
        private System.Windows.Forms.ToolBarButton cmdSave;
        private System.Windows.Forms.ToolBarButton cmdUndo;
        private System.Windows.Forms.ToolBarButton cmdDelete;

        private System.Windows.Forms.ToolBarButton cmdFirst;
        private System.Windows.Forms.ToolBarButton cmdPrev;
        private System.Windows.Forms.ToolBarButton cmdNext;
        private System.Windows.Forms.ToolBarButton cmdLast;
        private System.Windows.Forms.ToolBarButton cmdFind;

        private System.Windows.Forms.ToolBarButton cmdInfo;
        private System.Windows.Forms.ToolBarButton cmdPrint;
        private System.Windows.Forms.ToolBarButton cmdSettings;
        /// <summary>
        /// Has the Separator style and is added several times to the toolbar's button list.
        /// </summary>
        private System.Windows.Forms.ToolBarButton sep1;
        private System.Windows.Forms.ToolBarButton cmdExport;
        /// <summary>
        /// Shows the localized drinking type label followed by the computed type; RecalcAll
        /// rewrites it.
        /// </summary>
        private System.Windows.Forms.TextBox txtType;
        /// <summary>
        /// Code in this class reads TabPages[7], so by the time the frame is resized or a tab is
        /// selected the control needs at least eight pages.
        /// </summary>
        public System.Windows.Forms.TabControl tcDaten;
    
        /// <summary>
        /// Result of TYPOLOGY.CalcTypology. Only "I" to "IV" are mapped to a field value or an RTF
        /// section; any other value leaves both unchanged.
        /// </summary>
        private string m_strDrinkingType;

        private System.ComponentModel.IContainer components;

        #region Events

        #region OnDrawItem
        /// <summary>
        /// Event handler for drawing the tab titles.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // This DrawItem handler only runs when the tab control's DrawMode is owner-draw. It
            // writes the fixed text "Test" on each tab instead of the page title.
            Graphics g = e.Graphics;
            System.Drawing.Pen blackPen = new Pen(Color.Blue);
            Font font = new Font("Tahoma",9);
            Brush foreBrush = new SolidBrush(Color.Black);
            // The tab's rectangle comes from e.Index, so the text is placed on the tab being
            // drawn.
            Rectangle tabRect = tcDaten.GetTabRect(e.Index);
            StringFormat format = new StringFormat();
            // Centering in both directions puts the text in the middle of the tab rectangle.
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            g.DrawString("Test",font,foreBrush,tabRect,format);
        }
        #endregion OnDrawItem



        #endregion





        /// <summary>
        /// Initializes the frame, loads the database and fields etc.
        /// </summary>
        public bool Init()
        {
            // The splash is created first so that progress can be shown during the slower steps
            // below.
            m_frmAbout=new frmAbout();
            m_frmAbout.Owner=this;
            m_frmAbout.Visible = true;
            m_frmAbout.InitStart();

            // Forces the splash to paint now, before the blocking work starts.
            m_frmAbout.Update();
            m_frmAbout.InitStep("Initializing");
            
            // Creates tcDaten, the type display and the Load and Resize wiring, so the form has
            // neither controls nor handlers until Init has run.
            InitializeComponent();

            // Tooltips are looked up with DB.GetString here, before any database connection
            // exists.
            InitToolbar();

            // Resets the current patient id; CmdNew or CmdLast below is what loads a real record.
            GLOBAL.m_nCurrentPatID=0;
            // Resource names are built from the language code, for example a Language of "en"
            // gives "resources.en_Type_1.rtf". The four texts are kept in GLOBAL for LoadRTF.
            GLOBAL.RtfSection1=LATMain.ReadTextResource("resources."+GLOBAL.Language+"_Type_1.rtf");
            GLOBAL.RtfSection2=LATMain.ReadTextResource("resources."+GLOBAL.Language+"_Type_2.rtf");
            GLOBAL.RtfSection3=LATMain.ReadTextResource("resources."+GLOBAL.Language+"_Type_3.rtf");
            GLOBAL.RtfSection4=LATMain.ReadTextResource("resources."+GLOBAL.Language+"_Type_4.rtf");
            
            //resize and top mode
            WindowState=FormWindowState.Maximized;

            //load data
            try	
            {
                // Any exception while opening the data file leads to the branch below.
                GLOBAL.dataconn=acc.ConnectToMDB(GLOBAL.DataFile);
            }
            catch 
            {
                // Shows the not-found message, then opens the settings dialog so the data file can
                // be changed. The connection is not retried; the program exits, and the change
                // only applies on the next start.
                AppConfig.MsgBox(DB.GetString("MSG_DBNOTFOUND"));
                CmdSettings();
                AppConfig.MsgBox(DB.GetString("MSG_DBNOTFOUND_AFTERCHANGE"));
                System.Windows.Forms.Application.Exit();
                // Application.Exit does not stop this method by itself, so the return ends Init
                // before any code that needs the connection runs.
                return false;
            }

             // Answers are loaded before the controls are added.
             m_frmAbout.InitStep("Loading Answers");
            DB.FillAnswersMap();

            m_frmAbout.InitStep("Loading questionnaire fields");
            // Builds the questionnaire fields on this form; the field lookups by name below and in
            // RecalcAll depend on it.
            DB.AddControls(this);
            

            // The patient number box is disabled so the key field cannot be edited by hand.
            TextBox textBox=DB.GetTextBox("PATIENTNR");
            textBox.Enabled=false;

            // An empty database starts with a new study; otherwise the last stored one is loaded.
            if (DB.IsEmpty())
            {
                //db is empty
                m_frmAbout.InitStep("Creating new study");
                CmdNew();
                // SetDirtyFlag returns early when the state does not change, so switching to true
                // and then to false forces every button's Enabled state to be applied. The form
                // ends up clean, even after CmdNew has just set it dirty.
                SetDirtyFlag(true);
                SetDirtyFlag(false);
            }
            else
            {
                m_frmAbout.InitStep("Loading last patient");
                CmdLast();
                SetDirtyFlag(true);
                SetDirtyFlag(false);
            }

            // Ends the progress display and hides the splash, so the main window can take focus.
            m_frmAbout.InitStep("Ready");
            m_frmAbout.InitStop();
            
            m_frmAbout.Activate();
            m_frmAbout.Focus();
            m_frmAbout.Hide();

            Activate();
            return true;
        }

        public frmMainFrame()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are only disposed on an explicit Dispose call, not during
            // finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Main recalculation for all fields and checks.
        /// </summary>
        public void RecalcAll()
        {
            // HandleICD runs before the typology is computed, and the resulting type then drives
            // the type display, the DRINKING_TYPE field and the therapy tab formatting.
            TYPOLOGY.HandleICD();
            m_strDrinkingType= TYPOLOGY.CalcTypology();
            txtType.Text=DB.GetString("DRINKINGTYPE")+" "+m_strDrinkingType;
            // Maps the Roman numeral to a digit string, for example "III" to "3". Other results
            // leave DRINKING_TYPE with its previous value.
            switch(m_strDrinkingType)
            {
                case "I": DB.SetFieldValue("DRINKING_TYPE","1"); break;
                case "II": DB.SetFieldValue("DRINKING_TYPE","2"); break;
                case "III": DB.SetFieldValue("DRINKING_TYPE","3"); break;
                case "IV": DB.SetFieldValue("DRINKING_TYPE","4"); break;
            }
            DB.FormatThTab(this, m_strDrinkingType);

            //age
            object exam_stamp=DB.GetFieldValue("EXDATE_PERSONALDATA");
            // The age is only recomputed when both dates are present and not DBNull; otherwise AGE
            // keeps what it held.
            object birthdate=DB.GetFieldValue("BIRTHDATE");
            if (exam_stamp!=null&&birthdate!=null&&
                !exam_stamp.Equals(System.DBNull.Value)&&!birthdate.Equals(System.DBNull.Value))
                {
                    // The casts require both fields to hold DateTime values.
                    DateTime dtExam=(DateTime) exam_stamp;
                    DateTime dtBirth=(DateTime) birthdate;

                    // Whole years at the exam date. For example, an exam in March and a birth in
                    // May of the year forty years earlier gives 40, and the month check lowers it
                    // to 39 because the birthday had not yet come.
                    int age = dtExam.Year - dtBirth.Year;
                    // Decrease by 1 if bDay.Month & bDay.Day > now.Month & now.Day
                    // or bDay.Month == now.Month & bDay.Day > now.Day
                    if (dtExam.Month < dtBirth.Month || (dtExam.Month == dtBirth.Month && dtExam.Day < dtBirth.Day))
                        age--;
                    DB.SetFieldValue("AGE", age); 
                }

            // From here on, each parent answer either enables its dependent control or clears the
            // dependent value and disables it, so no stored value hides behind a disabled control.
            if (DB.GetFieldString("OUTPATIENT")=="YES")
            {
                DB.SetFieldValue("ADMISSION_PLACE","");
                DB.GetTextBox("ADMISSION_PLACE").Enabled=false;
            }
            else
            {
                DB.GetTextBox("ADMISSION_PLACE").Enabled=true;
            }

            // REPEATEDLY_INPATIENT makes the count editable and clears a "1" left over from the
            // single-stay case. ONCE_INPATIENT forces the count to "1" and locks it. Any other
            // answer clears and locks it.
            if (DB.GetFieldString("PRETREATMENT")=="REPEATEDLY_INPATIENT")
            {
                DB.GetTextBox("HOW_OFTEN_INPATIENT").Enabled=true;
                if (DB.GetFieldValue("HOW_OFTEN_INPATIENT").ToString()=="1") DB.SetFieldValue("HOW_OFTEN_INPATIENT","");
            }
            else if (DB.GetFieldString("PRETREATMENT")=="ONCE_INPATIENT")
            {
                DB.GetTextBox("HOW_OFTEN_INPATIENT").Enabled=false;
                DB.SetFieldValue("HOW_OFTEN_INPATIENT","1");
            }
            else
            {   
                DB.GetTextBox("HOW_OFTEN_INPATIENT").Enabled=false;
                DB.SetFieldValue("HOW_OFTEN_INPATIENT","");
            }


            if (DB.GetFieldString("OTHER_PSYCH")!="YES")
            {
                DB.SetFieldValue("WHICH_PSYCH","");
                DB.GetTextBox("WHICH_PSYCH").Enabled=false;
            }
            else
            {
                DB.GetTextBox("WHICH_PSYCH").Enabled=true;
            }


            // No crimes, given as NONE or left empty, clears and disables all three crime type
            // drop-downs.
            if ((DB.GetFieldString("CRIMINAL_ACTS")=="NONE")||(DB.GetFieldString("CRIMINAL_ACTS")==""))
            {
                DB.SetFieldValue("CRIMETYPE1","");
                DB.GetDropDown("CRIMETYPE1").Enabled=false;
                DB.SetFieldValue("CRIMETYPE2","");
                DB.GetDropDown("CRIMETYPE2").Enabled=false;
                DB.SetFieldValue("CRIMETYPE3","");
                DB.GetDropDown("CRIMETYPE3").Enabled=false;
            }
            else
            {
                DB.GetDropDown("CRIMETYPE1").Enabled=true;
                DB.GetDropDown("CRIMETYPE2").Enabled=true;
                DB.GetDropDown("CRIMETYPE3").Enabled=true;
            }

            // This check runs after the crime types may have been cleared above; an emptied type
            // is not "OTHER", so its free-text field is cleared as well.
            if (DB.GetFieldString("CRIMETYPE1")!="OTHER")
            {
                DB.SetFieldValue("WHICH_CRIME1","");
                DB.GetTextBox("WHICH_CRIME1").Enabled=false;
            }
            else
            {
                DB.GetTextBox("WHICH_CRIME1").Enabled=true;
            }
            // Same rule as for the first crime type, applied to the second.
            if (DB.GetFieldString("CRIMETYPE2")!="OTHER")
            {
                DB.SetFieldValue("WHICH_CRIME2","");
                DB.GetTextBox("WHICH_CRIME2").Enabled=false;
            }
            else
            {
                DB.GetTextBox("WHICH_CRIME2").Enabled=true;
            }
            // Same rule again for the third crime type.
            if (DB.GetFieldString("CRIMETYPE3")!="OTHER")
            {
                DB.SetFieldValue("WHICH_CRIME3","");
                DB.GetTextBox("WHICH_CRIME3").Enabled=false;
            }
            else
            {
                DB.GetTextBox("WHICH_CRIME3").Enabled=true;
            }
            // The free-text detail is only kept when the drinking and smoking relationship answer
            // is "YES".
            if (DB.GetFieldString("DRINKING_SMOKING_RELATIONSHIP")!="YES")
            {
                DB.SetFieldValue("DRINKING_SMOKING_WHICH","");
                DB.GetTextBox("DRINKING_SMOKING_WHICH").Enabled=false;
            }
            else
            {
                DB.GetTextBox("DRINKING_SMOKING_WHICH").Enabled=true;
            }

            // Same rule for the relationship between drinking and drugs.
            if (DB.GetFieldString("DRINKING_DRUGS_RELATIONSHIP")!="YES")
            {
                DB.SetFieldValue("DRINKING_DRUGS_WHICH","");
                DB.GetTextBox("DRINKING_DRUGS_WHICH").Enabled=false;
            }
            else
            {
                DB.GetTextBox("DRINKING_DRUGS_WHICH").Enabled=true;
            }
            // The drugs detail is only kept when drugs were used in the past three months, as
            // answered "YES".
            if (DB.GetFieldString("DRUGS_3MONTHS")!="YES")
            {
                DB.SetFieldValue("DRUGS_3MONTHS_WHICH","");
                DB.GetTextBox("DRUGS_3MONTHS_WHICH").Enabled=false;
            }
            else
            {
                DB.GetTextBox("DRUGS_3MONTHS_WHICH").Enabled=true;
            }

            // A breathalyzer value is only accepted when the answer on alcohol influence is "YES".
            if (DB.GetFieldString("INFLUENCE_OF_ALCOHOL")!="YES")
            {
                DB.SetFieldValue("BREATHALYZER_TEST","");
                DB.GetTextBox("BREATHALYZER_TEST").Enabled=false;
            }
            else
            {
                DB.GetTextBox("BREATHALYZER_TEST").Enabled=true;
            }

            // Same rule as the crime check: NONE or empty clears and locks the somatic disease
            // detail.
            if ((DB.GetFieldString("OTHER_SOMATICDISEASES")=="NONE")||(DB.GetFieldString("OTHER_SOMATICDISEASES")==""))
            {
                DB.SetFieldValue("WHICH_SOMATIC_DISEASES","");
                DB.GetTextBox("WHICH_SOMATIC_DISEASES").Enabled=false;
            }
            else
            {
                DB.GetTextBox("WHICH_SOMATIC_DISEASES").Enabled=true;
            }
            // The liver and lab handlers run last, after all field values above have been settled.
            TYPOLOGY.HandleLiver();
            TYPOLOGY.HandleLabControls();
            
        }

        #region after_x routines
        /// <summary>
        /// For controls. This one is called after a changed value has been validated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AfterValidation(object sender, System.EventArgs e)
        {
            // Skipped while GLOBAL.IsLoading is set, so that filling the controls from the
            // database does not trigger a recalculation.
            if (!GLOBAL.IsLoading)
            {
                // The control's Name doubles as the field key for DB.
                string name=((Control) sender).Name;
                // Writes the field's current value back under that key, then RecalcAll applies the
                // dependent field rules to the new answer.
                DB.SetFieldValue(name,DB.GetFieldValue(name));
                RecalcAll();
            }
        }
        /// <summary>
        /// For controls. This one is called if a control has changed a value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AfterTextChange(object sender, System.EventArgs e)
        {
            // Any edit outside of loading marks the record dirty, which locks navigation until it
            // is saved or undone.
            if (!GLOBAL.IsLoading)
            {
                SetDirtyFlag(true);
            }
        }
        #endregion

        /// <summary>
        /// Loads all images into the imagelist.
        /// </summary>
        private void InitToolbar()
        {
            // Images must be added in this exact order: their positions 0 to 12 are the ImageIndex
            // values assigned to the buttons further down.
            this.imgListToolbar = new System.Windows.Forms.ImageList();
            this.imgListToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgListToolbar.ImageSize = new System.Drawing.Size(32, 32);
            this.imgListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            // Each bitmap is an embedded resource found relative to the LATMain type's namespace
            // under the "gfx." prefix.
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_00_new.png"));
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_01_save.png"));
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_02_undo.png"));
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_03_delete.png")); 
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_04_print.png")); 
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_05_export.png")); 
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_06_search.png")); 
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_07_first.png"));   
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_08_prev.png"));   
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_09_next.png"));   
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_10_last.png"));   
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_11_settings.png"));   
            this.imgListToolbar.Images.Add(new Bitmap(typeof(LATMain),"gfx.tb_12_info.png"));

            this.tbar = new System.Windows.Forms.ToolBar();
            this.cmdNew = new System.Windows.Forms.ToolBarButton();
            this.cmdSave = new System.Windows.Forms.ToolBarButton();
            this.cmdUndo = new System.Windows.Forms.ToolBarButton();
            this.cmdDelete = new System.Windows.Forms.ToolBarButton();
            this.sep1 = new System.Windows.Forms.ToolBarButton();
            this.cmdPrint = new System.Windows.Forms.ToolBarButton();
            this.cmdFind = new System.Windows.Forms.ToolBarButton();
            this.cmdFirst = new System.Windows.Forms.ToolBarButton();
            this.cmdPrev = new System.Windows.Forms.ToolBarButton();
            this.cmdNext = new System.Windows.Forms.ToolBarButton();
            this.cmdLast = new System.Windows.Forms.ToolBarButton();
            this.cmdSettings = new System.Windows.Forms.ToolBarButton();
            this.cmdInfo = new System.Windows.Forms.ToolBarButton();
            this.cmdExport = new System.Windows.Forms.ToolBarButton();
            
            this.tbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbar.ButtonSize = new System.Drawing.Size(48, 48);
            this.tbar.Divider = false;
            // With no docking the toolbar keeps its fixed location, to the left of the type
            // display frame.
            this.tbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbar.DropDownArrows = true;
            this.tbar.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.tbar.ImageList = this.imgListToolbar;
            this.tbar.Location = new System.Drawing.Point(168, 8);
            this.tbar.Name = "tbar";
            this.tbar.ShowToolTips = true;
            this.tbar.Size = new System.Drawing.Size(652, 59);
            this.tbar.TabIndex = 17;
            this.tbar.Wrappable = false;
            // A single handler serves every button; it tells them apart by Tag.
            this.tbar.ButtonClick += new ToolBarButtonClickEventHandler(tbar_ButtonClick);
            
            // The Tag strings here must match, character for character, the strings compared in
            // tbar_ButtonClick.
            this.cmdNew.ImageIndex = 0;
            this.cmdNew.Tag = "New";
            this.cmdNew.ToolTipText = DB.GetString("TBAR_NEW");
            this.cmdSave.ImageIndex = 1;
            this.cmdSave.Tag = "Save";
            this.cmdSave.ToolTipText = DB.GetString("TBAR_SAVE");
            this.cmdUndo.ImageIndex = 2;
            this.cmdUndo.Tag = "Undo";
            this.cmdUndo.ToolTipText = DB.GetString("TBAR_UNDO");
            this.cmdDelete.ImageIndex = 3;
            this.cmdDelete.Tag = "Delete";
            this.cmdDelete.ToolTipText = DB.GetString("TBAR_DELETE");
            this.sep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.cmdPrint.ImageIndex = 4;
            this.cmdPrint.Tag = "Print";
            this.cmdPrint.ToolTipText = DB.GetString("TBAR_PRINT");
            this.cmdExport.ImageIndex = 5;
            this.cmdExport.Tag = "Export";
            this.cmdExport.ToolTipText = DB.GetString("TBAR_EXPORT");
            this.cmdFind.ImageIndex = 6;
            this.cmdFind.Tag = "Search";
            this.cmdFind.ToolTipText = DB.GetString("TBAR_SEARCH");
            cmdFirst.ImageIndex = 7;
            cmdFirst.Tag = "First";
            cmdFirst.ToolTipText = DB.GetString("TBAR_FIRST");
            cmdPrev.ImageIndex = 8;
            cmdPrev.Tag = "Prev";
            cmdPrev.ToolTipText = DB.GetString("TBAR_PREV");
            cmdNext.ImageIndex = 9;
            cmdNext.Tag = "Next";
            cmdNext.ToolTipText = DB.GetString("TBAR_NEXT");
            cmdLast.ImageIndex = 10;
            cmdLast.Tag = "Last";
            cmdLast.ToolTipText = DB.GetString("TBAR_LAST");
            cmdSettings.ImageIndex = 11;
            cmdSettings.Tag = "Settings";
            cmdSettings.ToolTipText = DB.GetString("TBAR_SETTINGS");
            cmdInfo.ImageIndex = 12;
            cmdInfo.Tag = "Info";
            cmdInfo.ToolTipText = DB.GetString("TBAR_INFO");

            // The order of buttons on the bar differs from the order of the images; each button
            // finds its picture through ImageIndex.
            this.tbar.Buttons.AddRange(
                new System.Windows.Forms.ToolBarButton[] 
                    {
                        this.cmdNew,
                        this.cmdSave, 
                        this.cmdUndo,
                        this.sep1,
                        this.cmdPrint,
                        this.sep1,
                        this.cmdExport,
                        this.sep1,
                        this.cmdFind,
                        this.cmdFirst,
                        this.cmdPrev,
                        this.cmdNext,
                        this.cmdLast,
                        this.sep1, 
                        this.cmdDelete,  
                        this.sep1,
                        this.cmdSettings,
                        this.cmdInfo}
                );                 
            // The toolbar is added to the form's controls after InitializeComponent, so it sits
            // beside the tab control rather than inside it.
            this.Controls.Add(this.tbar);

        }

        /// <summary>
        /// Called only from Init. It sets fixed starting sizes, which ResizeFrame overrides once
        /// the form is loaded or resized.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMainFrame));
            this.tcDaten = new System.Windows.Forms.TabControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtType = new System.Windows.Forms.TextBox();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();

            this.tcDaten.Location = new System.Drawing.Point(16, 68);
            this.tcDaten.Name = "tcDaten";
            this.tcDaten.SelectedIndex = 0;
            this.tcDaten.Size = new System.Drawing.Size(604, 696);
            this.tcDaten.TabIndex = 0;
            this.tcDaten.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
            this.tcDaten.SelectedIndexChanged += new EventHandler(tcDaten_SelectedIndexChanged);


            this.groupBox2.Controls.Add(this.txtType);
            this.groupBox2.Location = new System.Drawing.Point(724, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(324, 51);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;


            this.txtType.BackColor = System.Drawing.SystemColors.Control;
            this.txtType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtType.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtType.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
            this.txtType.Location = new System.Drawing.Point(8, 16);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(groupBox2.Size.Width-16, 26);
            this.txtType.TabIndex = 10;
            this.txtType.Text = "";
            this.txtType.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(1016, 709);
			this.Controls.Add(this.tcDaten);
			this.Controls.Add(this.groupBox2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmMainFrame";
			this.Resize += new System.EventHandler(this.frmMainFrame_Resize);
			this.Load += new System.EventHandler(this.frmMainFrame_Load);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
        }
        #region frmMainFrame_Load
        /// <summary>
        /// Load event for the form. First calls resize for the frame, then the about form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMainFrame_Load(object sender, System.EventArgs e)
        {
            // The title combines the application name with GLOBAL.Location and GLOBAL.SubLocation.
            this.Text=AppConfig.GetAppName()+" - "+GLOBAL.Location+" / "+GLOBAL.SubLocation;
            // Fits the controls to the maximized window, then brings the splash back to the front
            // while startup finishes.
            ResizeFrame();
            m_frmAbout.Activate();
            m_frmAbout.Focus();
        }
        #endregion

        #region ResizeFrame
        /// <summary>
        /// resizes the form. All controls have to be resized manually.
        /// </summary>
        private void ResizeFrame()
        {
            // The tab control fills the full width and the height below its own top. For example,
            // a client height of 709 with the top at 68 gives a height of 641.
            tcDaten.Left=0;
            tcDaten.Width=ClientSize.Width;
            tcDaten.Height=ClientSize.Height-tcDaten.Top;
            Control ctl;
            // GLOBAL.m_therapy has to exist here; it is stretched over the client area of tab page
            // 7.
            ctl=GLOBAL.m_therapy;
            ctl.Left=0;
            ctl.Top=0;
            ctl.Width=tcDaten.TabPages[7].ClientRectangle.Width;
            ctl.Height=tcDaten.TabPages[7].ClientRectangle.Height; 

        }
        #endregion

        #region frmMainFrame_Resize
        /// <summary>
        /// Resize event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMainFrame_Resize(object sender, System.EventArgs e)
        {
            ResizeFrame();
        }
        #endregion


        #region Private Functions
        #region LoadRTF
        /// <summary>
        /// resource loader for the typologies
        /// </summary>
        private void LoadRTF()
        {
            // Shows the RTF section that matches the current drinking type. Any other type leaves
            // the previous text in the therapy control.
            if (m_strDrinkingType=="I") GLOBAL.m_therapy.Rtf=GLOBAL.RtfSection1;
            if (m_strDrinkingType=="II") GLOBAL.m_therapy.Rtf=GLOBAL.RtfSection2;
            if (m_strDrinkingType=="III") GLOBAL.m_therapy.Rtf=GLOBAL.RtfSection3;
            if (m_strDrinkingType=="IV") GLOBAL.m_therapy.Rtf=GLOBAL.RtfSection4;

        }
        #endregion

        #region SelectedIndexChanged
        /// <summary>
        /// SelectedIndexChanged event for the tab control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcDaten_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Page 7 is the therapy tab. Opening it loads the text for the current type and refits
            // the control to the page.
            if (tcDaten.SelectedIndex==7) 
            {
                LoadRTF();

                GLOBAL.m_therapy.Left=0;
                GLOBAL.m_therapy.Top=0;
                GLOBAL.m_therapy.Width=tcDaten.TabPages[7].ClientRectangle.Width;
                GLOBAL.m_therapy.Height=tcDaten.TabPages[7].ClientRectangle.Height; 
            }
        }
        #endregion

        #endregion

        #region Cmd* routines

        #region SetDirtyFlag
        /// <summary>
        /// Informs the form that there has been a change with respect to the database.
        /// </summary>
        /// <param name="bNewDirtyState"></param>
        private void SetDirtyFlag(bool bNewDirtyState)
        {
            // Returns early when the state is unchanged, which is why Init switches the flag
            // twice.
            if (GLOBAL.m_bIsDirty==bNewDirtyState) return;
            // When dirty, only Save and Undo are enabled, plus Settings and Info, which this
            // method never touches. When clean, Save and Undo are disabled and all the other
            // buttons are enabled.
            GLOBAL.m_bIsDirty=bNewDirtyState;
            cmdNew.Enabled=!GLOBAL.m_bIsDirty;
            cmdSave.Enabled=GLOBAL.m_bIsDirty;
            cmdUndo.Enabled=GLOBAL.m_bIsDirty;
            cmdDelete.Enabled=!GLOBAL.m_bIsDirty;
            cmdPrint.Enabled=!GLOBAL.m_bIsDirty;
            cmdExport.Enabled=!GLOBAL.m_bIsDirty;
            cmdFind.Enabled=!GLOBAL.m_bIsDirty;
            cmdFirst.Enabled=!GLOBAL.m_bIsDirty;
            cmdPrev.Enabled=!GLOBAL.m_bIsDirty;
            cmdNext.Enabled=!GLOBAL.m_bIsDirty;
            cmdLast.Enabled=!GLOBAL.m_bIsDirty;
        }
        #endregion

        #region CmdInfo
        /// <summary>
        /// Shows the about form.
        /// </summary>
        private void CmdInfo()
        {
            // Reuses the startup splash form as a modal About dialog.
            m_frmAbout.ShowDialog(this);
        }
        #endregion

        #region CmdUndo
        /// <summary>
        /// Undo changes, reload the last patient.
        /// </summary>
        private void CmdUndo()
        {
            // After confirmation, reloads the current patient from the database, which discards
            // unsaved edits, and marks the form clean.
            if (System.Windows.Forms.MessageBox.Show(DB.GetString("MSG_UNDO"),AppConfig.GetAppName(),System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question)==System.Windows.Forms.DialogResult.Yes)
            {
                DB.LoadFromDb(GLOBAL.m_nCurrentPatID);
                RecalcAll();
                SetDirtyFlag(false);
            }
        }
        #endregion

        #region CmdDelete
        /// <summary>
        /// Deletes the currently loaded patient
        /// </summary>
        private void CmdDelete()
        {
            // The second button, No, is the default, so pressing Enter does not delete.
            if (System.Windows.Forms.MessageBox.Show(DB.GetString("MSG_DELETE"),AppConfig.GetAppName(),System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question, // button1 is not default.
                System.Windows.Forms.MessageBoxDefaultButton.Button2)==System.Windows.Forms.DialogResult.Yes)
            {
                // Deletes the study with the current patient id; RecalcAll then works on whatever
                // DB has loaded afterwards.
                DB.DeleteStudy(GLOBAL.m_nCurrentPatID);
                RecalcAll();
                SetDirtyFlag(false);
            }
        }
        #endregion

        #region CmdSave
        /// <summary>
        /// Saves the database
        /// </summary>
        private void CmdSave()
        {

            //Only for lizencing demo version
            if (GLOBAL.m_bTestVersion) 
            {
                // In the test version nothing is written and the dirty flag stays set, so
                // navigation remains locked until Undo.
                AppConfig.MsgBox(DB.GetString("MSG_LIZ_DEMO_NOSAVE"));
            }
            else
            {
                // Saves under the current patient id, then re-enables navigation.
                DB.SaveToDb(GLOBAL.m_nCurrentPatID);
                SetDirtyFlag(false);
            }
        }
        #endregion

        #region CmdNew
        /// <summary>
        /// Creates a new study
        /// </summary>
        private void CmdNew()
        {
            // If NewStudy throws, the message is shown and RecalcAll and the dirty flag are
            // skipped.
            try
            {
            // A new study counts as unsaved, so it starts dirty.
            DB.NewStudy();
            RecalcAll();
            SetDirtyFlag(true);
            }catch(System.Exception E){AppConfig.MsgBox(E.Message);}
        }
        #endregion

        #region CmdFirst
        /// <summary>
        /// Move to the first patient in the database
        /// </summary>
        private void CmdFirst()
        {
            // Navigation pattern shared with Prev, Next and Last: move the record, recalculate,
            // mark clean, and show any exception as a message.
            try
            {
                DB.MoveFirst();
                RecalcAll();
                SetDirtyFlag(false);
            }catch(System.Exception E){AppConfig.MsgBox(E.Message);}
        }
        #endregion

        #region CmdPrint
        /// <summary>
        /// Prints everything 
        /// Only for lizencing demo version Print is deactivated
        /// </summary>
        private void CmdPrint()
        {
            // The test version only shows a notice and prints nothing.
            if (GLOBAL.m_bTestVersion) 
            {
                AppConfig.MsgBox(DB.GetString("MSG_LIZ_DEMO_FEATURENOTAVAILABLE"));
            }
            else
            {
                // Refreshes the therapy text for the current type before printing, even if tab 7
                // was never opened.
                LoadRTF();
                frmPrint myForm=new frmPrint();
                // The print form receives the type string directly.
                myForm.SetDrinkingType(m_strDrinkingType);
                myForm.ShowDialog(this);
                myForm.Dispose();
            }
        }
        #endregion

        #region CmdSearch
        /// <summary>
        /// Shows the search dialog
        /// </summary>
        private void CmdSearch()
        {
            // The dialog is modal; its selection is read after it closes.
            frmSearch myForm=new frmSearch();
            myForm.ShowDialog(this);
            // -1 means no patient was chosen, and in that case the current record is left as it
            // is.
            if (myForm.GetSelectedPatient()!=-1) 
            {
                // Loads the chosen patient and recalculates; the form is then marked clean.
                DB.LoadFromDb(myForm.GetSelectedPatient());
                RecalcAll();
                SetDirtyFlag(false);
            }
            myForm.Dispose();
        }
        #endregion

        #region CmdExport
        /// <summary>
        /// Shows the Excel and CSV export possibilities
        /// Only for lizencing demo version Export is deactivated
        /// </summary>        
        private void CmdExport()
        {
            // The test version only shows a notice and opens no export dialog.
            if (GLOBAL.m_bTestVersion) 
            {              
                AppConfig.MsgBox(DB.GetString("MSG_LIZ_DEMO_FEATURENOTAVAILABLE"));
            }
            else
                        {
                            // The export dialog is shown modally and disposed once it closes.
                            frmExport myForm=new frmExport();
                            myForm.ShowDialog(this);
                            myForm.Dispose();
                        }
        }
        #endregion

        #region CmdPrev
        /// <summary>
        /// Move to the preceding patient in the database
        /// </summary>
        private void CmdPrev()
        {
            try
            {
                // Moves to the previous record; any failure is shown as a message box.
                DB.MovePrevious();
                RecalcAll();
                SetDirtyFlag(false);
            }catch(System.Exception E){AppConfig.MsgBox(E.Message);}
        }
        #endregion

        #region CmdNext
        /// <summary>
        /// Move to the next patient in the database
        /// </summary>
        private void CmdNext()
        {
            try
            {
                // Moves to the next record, with the same error handling as the other moves.
                DB.MoveNext();
                RecalcAll();
                SetDirtyFlag(false);
            }catch(System.Exception E){AppConfig.MsgBox(E.Message);}
        }
        #endregion

        #region CmdLast
        /// <summary>
        /// Move to the last patient in the database
        /// </summary>
        private void CmdLast()
        {
            try
            {
                // Also used by Init to open the most recent record at startup.
                DB.MoveLast();
                RecalcAll();
                SetDirtyFlag(false);
            }catch(System.Exception E){AppConfig.MsgBox(E.Message);}

        }
        #endregion

        #region CmdSettings
        /// <summary>
        /// Show the settings dialog.
        /// </summary>
        private void CmdSettings()
        {
            // Also opened by Init when the data file cannot be found.
            frmSettings myForm=new frmSettings();
            myForm.ShowDialog(this);            
            myForm.Dispose();
        }
        #endregion

        #endregion

        #region Form ButtonClick Handler
        /// <summary>
        /// Main button click handler, calls the right function according to the tag.
        /// </summary>
        /// <param name="sender">Toolbar.ButtonCollection that are affected</param>
        /// <param name="e">tool bar index</param>
        private void tbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            
            // Compares the clicked button's Tag against each known name in turn; a Tag that
            // matches none of them does nothing.
            if (e.Button.Tag.ToString()=="New") CmdNew();
            else if (e.Button.Tag.ToString()=="Save") CmdSave();
            else if (e.Button.Tag.ToString()=="Undo") CmdUndo();
            else if (e.Button.Tag.ToString()=="Print") CmdPrint();
            else if (e.Button.Tag.ToString()=="Export") CmdExport();
            else if (e.Button.Tag.ToString()=="Delete") CmdDelete();
            else if (e.Button.Tag.ToString()=="Search") CmdSearch(); 
            else if (e.Button.Tag.ToString()=="First") CmdFirst();
            else if (e.Button.Tag.ToString()=="Prev") CmdPrev(); 
            else if (e.Button.Tag.ToString()=="Next") CmdNext();
            else if (e.Button.Tag.ToString()=="Last") CmdLast();
            else if (e.Button.Tag.ToString()=="Settings") CmdSettings();
            else if (e.Button.Tag.ToString()=="Info") CmdInfo();

        }
        #endregion 
    }
}
