/*
 * Dialog that shows and edits the four configuration values: language, data file path, location
 * and sub-location. The constructor localizes captions, fills the language list from
 * GLOBAL.dtLanguages and then loads the current values from the settings file. OK maps the chosen
 * native language name back to its ID and writes each value with AppConfig.SetConfigValue, while
 * Cancel just closes. Values are read from and written to the file only; GLOBAL fields are not
 * changed here.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace lat
{
	/// <summary>
	/// Zusammenfassung für frmSettings.
	/// </summary>
	public class frmSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtDataFile;
		private System.Windows.Forms.Label lblDBPath;
		private System.Windows.Forms.Label lblLanguage;
		/// <summary>
		/// Lists languages by native name; InitCombo restricts it to listed entries.
		/// </summary>
		private C1.Win.C1List.C1Combo cmbLanguage;
		private System.Windows.Forms.TextBox txtSublocation;
		private System.Windows.Forms.TextBox txtLocation;
		private System.Windows.Forms.Label lblLine2;
		private System.Windows.Forms.Label lblLine1;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmSettings()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			// Order matters: InitData sets the combo's text, which has to match an item InitCombo
			// has already added.
			Localize();
			InitCombo();
			InitData();
		}

		private void Localize()
		{
			this.Text = DB.GetString("DLG_SETTINGS_CAPTION");
			lblDBPath.Text = DB.GetString("DLG_SETTINGS_DBPATH");
			lblLanguage.Text = DB.GetString("DLG_SETTINGS_LANGUAGE");
			lblLine1.Text = DB.GetString("DLG_LICENCE_LOCATION");
			lblLine2.Text = DB.GetString("DLG_LICENCE_SUBLOCATION");
			btnCancel.Text = DB.GetString("DLG_SETTINGS_CANCEL");
			btnOK.Text = DB.GetString("DLG_SETTINGS_OK");
		}
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf
		/// nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lat.frmSettings));
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.txtDataFile = new System.Windows.Forms.TextBox();
      this.lblDBPath = new System.Windows.Forms.Label();
      this.lblLanguage = new System.Windows.Forms.Label();
      this.cmbLanguage = new C1.Win.C1List.C1Combo();
      this.txtSublocation = new System.Windows.Forms.TextBox();
      this.txtLocation = new System.Windows.Forms.TextBox();
      this.lblLine2 = new System.Windows.Forms.Label();
      this.lblLine1 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.cmbLanguage)).BeginInit();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.btnOK.Location = new System.Drawing.Point(188, 225);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(113, 28);
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.btnCancel.Location = new System.Drawing.Point(307, 225);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(113, 28);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "&Abbrechen";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // txtDataFile
      // 
      this.txtDataFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtDataFile.Location = new System.Drawing.Point(188, 170);
      this.txtDataFile.Name = "txtDataFile";
      this.txtDataFile.Size = new System.Drawing.Size(450, 20);
      this.txtDataFile.TabIndex = 22;
      this.txtDataFile.TextChanged += new System.EventHandler(this.txtDataFile_TextChanged);
      // 
      // lblDBPath
      // 
      this.lblDBPath.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblDBPath.Location = new System.Drawing.Point(12, 143);
      this.lblDBPath.Name = "lblDBPath";
      this.lblDBPath.Size = new System.Drawing.Size(156, 47);
      this.lblDBPath.TabIndex = 21;
      this.lblDBPath.Text = "Datenbank mit Patientendaten:";
      this.lblDBPath.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // lblLanguage
      // 
      this.lblLanguage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblLanguage.Location = new System.Drawing.Point(12, 12);
      this.lblLanguage.Name = "lblLanguage";
      this.lblLanguage.Size = new System.Drawing.Size(156, 39);
      this.lblLanguage.TabIndex = 20;
      this.lblLanguage.Text = "Sprache:";
      this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      this.lblLanguage.Click += new System.EventHandler(this.lblLanguage_Click);
      // 
      // cmbLanguage
      // 
      this.cmbLanguage.AddItemSeparator = ';';
      this.cmbLanguage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.cmbLanguage.Caption = "";
      this.cmbLanguage.CaptionHeight = 17;
      this.cmbLanguage.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
      this.cmbLanguage.ColumnCaptionHeight = 17;
      this.cmbLanguage.ColumnFooterHeight = 17;
      this.cmbLanguage.ContentHeight = 17;
      this.cmbLanguage.DeadAreaBackColor = System.Drawing.Color.Empty;
      this.cmbLanguage.EditorBackColor = System.Drawing.SystemColors.Window;
      this.cmbLanguage.EditorFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.cmbLanguage.EditorForeColor = System.Drawing.SystemColors.WindowText;
      this.cmbLanguage.EditorHeight = 17;
      this.cmbLanguage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.cmbLanguage.Images.Add(((System.Drawing.Image)(resources.GetObject("cmbLanguage.Images"))));
      this.cmbLanguage.ItemHeight = 15;
      this.cmbLanguage.Location = new System.Drawing.Point(188, 30);
      this.cmbLanguage.MatchEntryTimeout = ((long)(2000));
      this.cmbLanguage.MaxDropDownItems = ((short)(5));
      this.cmbLanguage.MaxLength = 32767;
      this.cmbLanguage.MouseCursor = System.Windows.Forms.Cursors.Default;
      this.cmbLanguage.Name = "cmbLanguage";
      this.cmbLanguage.RowDivider.Color = System.Drawing.Color.DarkGray;
      this.cmbLanguage.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
      this.cmbLanguage.RowSubDividerColor = System.Drawing.Color.DarkGray;
      this.cmbLanguage.Size = new System.Drawing.Size(218, 21);
      this.cmbLanguage.TabIndex = 19;
      this.cmbLanguage.TextChanged += new System.EventHandler(this.cmbLanguage_TextChanged);
      this.cmbLanguage.PropBag = resources.GetString("cmbLanguage.PropBag");
      // 
      // txtSublocation
      // 
      this.txtSublocation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtSublocation.Location = new System.Drawing.Point(188, 102);
      this.txtSublocation.Name = "txtSublocation";
      this.txtSublocation.Size = new System.Drawing.Size(450, 20);
      this.txtSublocation.TabIndex = 27;
      this.txtSublocation.TextChanged += new System.EventHandler(this.txtSublocation_TextChanged);
      // 
      // txtLocation
      // 
      this.txtLocation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtLocation.Location = new System.Drawing.Point(188, 70);
      this.txtLocation.Name = "txtLocation";
      this.txtLocation.Size = new System.Drawing.Size(450, 20);
      this.txtLocation.TabIndex = 26;
      // 
      // lblLine2
      // 
      this.lblLine2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblLine2.Location = new System.Drawing.Point(12, 103);
      this.lblLine2.Name = "lblLine2";
      this.lblLine2.Size = new System.Drawing.Size(164, 15);
      this.lblLine2.TabIndex = 25;
      this.lblLine2.Text = "Sub Location:";
      // 
      // lblLine1
      // 
      this.lblLine1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblLine1.Location = new System.Drawing.Point(12, 70);
      this.lblLine1.Name = "lblLine1";
      this.lblLine1.Size = new System.Drawing.Size(164, 15);
      this.lblLine1.TabIndex = 24;
      this.lblLine1.Text = "Location:";
      // 
      // frmSettings
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(657, 282);
      this.ControlBox = false;
      this.Controls.Add(this.txtSublocation);
      this.Controls.Add(this.txtLocation);
      this.Controls.Add(this.lblLine2);
      this.Controls.Add(this.lblLine1);
      this.Controls.Add(this.txtDataFile);
      this.Controls.Add(this.lblDBPath);
      this.Controls.Add(this.lblLanguage);
      this.Controls.Add(this.cmbLanguage);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "frmSettings";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Einstellungen";
      this.Load += new System.EventHandler(this.frmSettings_Load);
      ((System.ComponentModel.ISupportInitialize)(this.cmbLanguage)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion

		private void InitCombo()
		{
			 this.cmbLanguage.AllowColMove = false;
				this.cmbLanguage.AllowSort = false;
				this.cmbLanguage.AutoCompletion = true;
				this.cmbLanguage.AutoDropDown = true;
				this.cmbLanguage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.cmbLanguage.ColumnHeaders = false;
				this.cmbLanguage.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
				this.cmbLanguage.DeadAreaBackColor = System.Drawing.Color.Empty;
				this.cmbLanguage.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.BelowLeft;
				this.cmbLanguage.DropDownWidth = 200;
				this.cmbLanguage.ExtendRightColumn = true;
				// With LimitToList, the combo accepts only text that matches one of the items
				// added below.
				this.cmbLanguage.LimitToList = true;
				this.cmbLanguage.SuperBack = true;
				this.cmbLanguage.MaxDropDownItems = ((short)(10));

				foreach (DataRow lang in GLOBAL.dtLanguages.Rows)
				{
					cmbLanguage.AddItem(lang["LANGNATIVENAME"].ToString());
				}
		}
		/// <summary>
		/// Linear search of the language table: returns lookupfield of the first row whose keyfield
		/// text equals key, or an empty string when none does.
		/// </summary>
		internal static string Lookup(string keyfield, string key, string lookupfield)
		{
			foreach (DataRow lang in GLOBAL.dtLanguages.Rows)
			{
				if (lang[keyfield].ToString() == key)
					return lang[lookupfield].ToString();
			}
			return "";
		}

		private void InitData()
		{
			string strLanguage	= AppConfig.GetConfigValue("Language", "EN");
			
			// A stored ID that is not in the table gives an empty combo text.
			cmbLanguage.Text	= Lookup("LANGID", strLanguage, "LANGNATIVENAME");
			// The default is shown as literal text; nothing here expands $APPDIR.
			txtDataFile.Text	= AppConfig.GetConfigValue("DataFile", "$APPDIR\\data\\lat3data.mdb");
			txtLocation.Text	= AppConfig.GetConfigValue("Location", "");
			txtSublocation.Text		= AppConfig.GetConfigValue("SubLocation", "");
		}

		private void frmSettings_Load(object sender, System.EventArgs e)
		{
		
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// If the combo text matches no language, strLangID is empty. An empty Language element
			// is then stored, which GetConfigValue reads back as its default, e.g. EN.
			string strLangID	= Lookup("LANGNATIVENAME", cmbLanguage.Text, "LANGID");

			// Each of the four calls reloads and rewrites the whole file; a failing call shows its
			// own message and the rest still run.
			AppConfig.SetConfigValue("Language", strLangID);
			AppConfig.SetConfigValue("DataFile", txtDataFile.Text );
			AppConfig.SetConfigValue("Location", txtLocation.Text );
			AppConfig.SetConfigValue("SubLocation", txtSublocation.Text );

			AppConfig.MsgBox(DB.GetString("MSG_SETTINGS_CHANGED"));

			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// btnCancel also carries DialogResult Cancel and is the form's CancelButton, so Escape
			// closes the dialog as well, without saving.
			Close();
		}

		private void lblLanguage_Click(object sender, System.EventArgs e)
		{
		
		}

		private void cmbLanguage_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		private void txtDataFile_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void txtSublocation_TextChanged(object sender, System.EventArgs e)
		{
		
		}

	}
}
