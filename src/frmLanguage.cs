/*
 * A language chooser shown at start. The combo lists LANGNATIVENAME for each row of
 * GLOBAL.dtLanguages and preselects the configured language, which defaults to "EN", by mapping
 * its LANGID to the native name through frmSettings.Lookup. OK maps the chosen name back to a
 * LANGID and stores it as the "Language" config value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace lat
{
	/// <summary>
	/// Auswahl der Sprache beim Start.
	/// </summary>
	public class frmLanguage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblLanguage;
		private C1.Win.C1List.C1Combo cmbLanguage;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLanguage()
		{
			InitializeComponent();
			Localize();
			InitData();
		}

		private void Localize()
		{
			this.Text = DB.GetString("DLG_LANGUAGE_CAPTION");
			lblLanguage.Text = DB.GetString("DLG_LANGUAGE_LANGUAGE");
			btnOK.Text = DB.GetString("DLG_LANGUAGE_OK");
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

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.cmbLanguage = new C1.Win.C1List.C1Combo();
			((System.ComponentModel.ISupportInitialize)(this.cmbLanguage)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(188, 70);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(113, 28);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblLanguage
			// 
			this.lblLanguage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLanguage.Location = new System.Drawing.Point(12, 12);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(170, 39);
			this.lblLanguage.TabIndex = 20;
			this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cmbLanguage
			// 
			this.cmbLanguage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbLanguage.LimitToList = true;
			this.cmbLanguage.Location = new System.Drawing.Point(188, 30);
			this.cmbLanguage.Name = "cmbLanguage";
			this.cmbLanguage.Size = new System.Drawing.Size(218, 21);
			this.cmbLanguage.TabIndex = 0;
			// 
			// frmLanguage
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(430, 112);
			this.Controls.Add(this.lblLanguage);
			this.Controls.Add(this.cmbLanguage);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLanguage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.cmbLanguage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void InitData()
		{
			foreach (DataRow lang in GLOBAL.dtLanguages.Rows)
			{
				cmbLanguage.AddItem(lang["LANGNATIVENAME"].ToString());
			}
			// With LimitToList set, a name that is not in the list leaves no entry selected.
			cmbLanguage.Text = frmSettings.Lookup("LANGID", AppConfig.GetConfigValue("Language", "EN"), "LANGNATIVENAME");
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string strLangID	= frmSettings.Lookup("LANGNATIVENAME", cmbLanguage.Text, "LANGID");
			// An empty ID leaves the stored language unchanged. The window closes either way.
			if (strLangID != "")
				AppConfig.SetConfigValue("Language", strLangID);
			Close();
		}
	}
}
