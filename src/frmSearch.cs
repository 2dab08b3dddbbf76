/*
 * A modal patient picker. The constructor lists all patients, and every change to the search box
 * rebuilds the list with a PATIENTID filter. Each row shows PatientNR, PATIENTID and the birth
 * date, and keeps PatientNR as a long in its Tag. The OK button or a double-click on a row closes
 * the dialog with OK. Afterwards the caller reads GetSelectedPatient, which is valid only after
 * the dialog has closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace lat
{
	/// <summary>
	/// Suche nach Patienten über die Patienten-ID.
	/// </summary>
	public class frmSearch : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblSearch;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.ListView lvPatients;
		private System.Windows.Forms.ColumnHeader colPatientNr;
		private System.Windows.Forms.ColumnHeader colPatientID;
		private System.Windows.Forms.ColumnHeader colBirthdate;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmSearch()
		{
			InitializeComponent();
			Localize();
			FillList();
		}

		private void Localize()
		{
			this.Text = DB.GetString("DLG_SEARCH_CAPTION");
			lblSearch.Text = DB.GetString("DLG_SEARCH_TEXT");
			colPatientNr.Text = DB.GetString("DLG_SEARCH_PATIENTNR");
			colPatientID.Text = DB.GetString("DLG_SEARCH_PATIENTID");
			colBirthdate.Text = DB.GetString("DLG_SEARCH_BIRTHDATE");
			btnOK.Text = DB.GetString("DLG_SEARCH_OK");
			btnCancel.Text = DB.GetString("DLG_SEARCH_CANCEL");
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
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblSearch = new System.Windows.Forms.Label();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.lvPatients = new System.Windows.Forms.ListView();
			this.colPatientNr = new System.Windows.Forms.ColumnHeader();
			this.colPatientID = new System.Windows.Forms.ColumnHeader();
			this.colBirthdate = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(188, 330);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(113, 28);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(307, 330);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(113, 28);
			this.btnCancel.TabIndex = 3;
			// 
			// lblSearch
			// 
			this.lblSearch.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSearch.Location = new System.Drawing.Point(12, 12);
			this.lblSearch.Name = "lblSearch";
			this.lblSearch.Size = new System.Drawing.Size(170, 20);
			this.lblSearch.TabIndex = 20;
			this.lblSearch.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// txtSearch
			// 
			this.txtSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSearch.Location = new System.Drawing.Point(188, 12);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(232, 20);
			this.txtSearch.TabIndex = 0;
			this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
			// 
			// lvPatients
			// 
			this.lvPatients.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colPatientNr,
				this.colPatientID,
				this.colBirthdate});
			this.lvPatients.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lvPatients.FullRowSelect = true;
			this.lvPatients.HideSelection = false;
			this.lvPatients.Location = new System.Drawing.Point(12, 44);
			this.lvPatients.MultiSelect = false;
			this.lvPatients.Name = "lvPatients";
			this.lvPatients.Size = new System.Drawing.Size(408, 274);
			this.lvPatients.TabIndex = 1;
			this.lvPatients.View = System.Windows.Forms.View.Details;
			this.lvPatients.DoubleClick += new System.EventHandler(this.lvPatients_DoubleClick);
			this.colPatientNr.Width = 100;
			this.colPatientID.Width = 180;
			this.colBirthdate.Width = 120;
			// 
			// frmSearch
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(432, 370);
			this.ControlBox = false;
			this.Controls.Add(this.lblSearch);
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.lvPatients);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmSearch";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Lists the patients whose patient ID contains the search text (all when it is empty).
		/// </summary>
		private void FillList()
		{
			string sql = "SELECT PatientNR, PATIENTID, BIRTHDATE FROM T_PatData";
			if (txtSearch.Text != "")
				sql += " WHERE PATIENTID LIKE " + acc.VarToSQL("%" + txtSearch.Text + "%");
			sql += " ORDER BY PatientNR";

			DataTable t = new DataTable();
			OleDbDataAdapter adap = new OleDbDataAdapter(sql, GLOBAL.dataconn);
			adap.Fill(t);

			// This runs on every keystroke, so BeginUpdate and EndUpdate suppress repainting while
			// the items are cleared and refilled.
			lvPatients.BeginUpdate();
			lvPatients.Items.Clear();
			foreach (DataRow row in t.Rows)
			{
				ListViewItem item = new ListViewItem(row["PatientNR"].ToString());
				item.SubItems.Add(row["PATIENTID"].ToString());
				// A DBNull birth date shows as empty, because Convert.ToDateTime would throw on
				// DBNull.
				item.SubItems.Add(row["BIRTHDATE"] == DBNull.Value ? "" : Convert.ToDateTime(row["BIRTHDATE"]).ToString("dd.MM.yyyy"));
				// Unboxing in GetSelectedPatient needs a boxed long exactly, so the value is
				// converted here whatever integer type the column has.
				item.Tag = Convert.ToInt64(row["PatientNR"]);
				lvPatients.Items.Add(item);
			}
			lvPatients.EndUpdate();
		}

		/// <returns>PatientNR of the chosen patient, -1 when none was chosen</returns>
		public long GetSelectedPatient()
		{
			// Cancel or Escape returns -1 even with a row selected, and OK with no row selected
			// also returns -1.
			if (DialogResult != DialogResult.OK || lvPatients.SelectedItems.Count == 0)
				return -1;
			return (long)lvPatients.SelectedItems[0].Tag;
		}

		private void txtSearch_TextChanged(object sender, System.EventArgs e)
		{
			FillList();
		}

		private void lvPatients_DoubleClick(object sender, System.EventArgs e)
		{
			if (lvPatients.SelectedItems.Count > 0)
			{
				// Setting DialogResult on a modally shown form closes it. A double-click that
				// selects nothing is ignored.
				DialogResult = DialogResult.OK;
			}
		}
	}
}
