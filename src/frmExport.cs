/*
 * A dialog to choose Excel or CSV. Its OK button asks for a file name through a SaveFileDialog
 * filtered to the chosen extension, then calls the static Export. Export reads every T_PatData
 * row, ordered by PatientNR, through GLOBAL.dataconn into a DataTable. It hands the table to
 * AppConfig.ExportDataTableToCSV, or writes it as an xlsx workbook with EPPlus. Because Export is
 * static, it can also run without the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.IO;
using OfficeOpenXml;

namespace lat
{
	/// <summary>
	/// Export aller Patientendaten nach Excel oder CSV.
	/// </summary>
	public class frmExport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton optExcel;
		private System.Windows.Forms.RadioButton optCSV;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmExport()
		{
			InitializeComponent();
			Localize();
		}

		private void Localize()
		{
			this.Text = DB.GetString("DLG_EXPORT_CAPTION");
			groupBox1.Text = DB.GetString("DLG_EXPORT_FORMAT");
			optExcel.Text = DB.GetString("DLG_EXPORT_EXCEL");
			optCSV.Text = DB.GetString("DLG_EXPORT_CSV");
			btnOK.Text = DB.GetString("DLG_EXPORT_OK");
			btnCancel.Text = DB.GetString("DLG_EXPORT_CANCEL");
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.optExcel = new System.Windows.Forms.RadioButton();
			this.optCSV = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(12, 112);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(167, 28);
			this.btnOK.TabIndex = 1;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(185, 112);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(167, 28);
			this.btnCancel.TabIndex = 2;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.optExcel);
			this.groupBox1.Controls.Add(this.optCSV);
			this.groupBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(448, 88);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// optExcel
			// 
			this.optExcel.Checked = true;
			this.optExcel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optExcel.Location = new System.Drawing.Point(20, 28);
			this.optExcel.Name = "optExcel";
			this.optExcel.Size = new System.Drawing.Size(422, 24);
			this.optExcel.TabIndex = 0;
			this.optExcel.TabStop = true;
			// 
			// optCSV
			// 
			this.optCSV.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optCSV.Location = new System.Drawing.Point(20, 52);
			this.optCSV.Name = "optCSV";
			this.optCSV.Size = new System.Drawing.Size(422, 24);
			this.optCSV.TabIndex = 1;
			// 
			// frmExport
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(477, 152);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmExport";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Writes every patient with a header row, as Excel workbook or as CSV file.
		/// </summary>
		public static void Export(string strFile, bool bExcel)
		{
			DataTable t = new DataTable("T_PatData");
			OleDbDataAdapter adap = new OleDbDataAdapter("SELECT * FROM T_PatData ORDER BY PatientNR", GLOBAL.dataconn);
			adap.Fill(t);

			if (!bExcel)
			{
				AppConfig.ExportDataTableToCSV(t, strFile, true);
				return;
			}

			// Deleting first makes ExcelPackage start an empty package; on an existing file it
			// would load that workbook, and adding a second sheet named T_PatData would throw.
			// Deleting a missing file does not throw.
			File.Delete(strFile);
			using (ExcelPackage pkg = new ExcelPackage(new FileInfo(strFile)))
			{
				ExcelWorksheet ws = pkg.Workbook.Worksheets.Add(t.TableName);
				// With the header flag set, row 1 holds the column names and the data starts in
				// row 2.
				ws.Cells["A1"].LoadFromDataTable(t, true);
				for (int i = 0; i < t.Columns.Count; i++)
				{
					// EPPlus columns are 1-based, so DataTable column i is sheet column i+1 (index
					// 2 gives column C). Without this format, dates would show as raw serial
					// numbers.
					if (t.Columns[i].DataType == typeof(DateTime))
						ws.Column(i + 1).Style.Numberformat.Format = "dd.MM.yyyy";
				}
				pkg.Save();
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			if (optExcel.Checked)
				dlg.Filter = DB.GetString("DLG_EXPORT_EXCEL") + "|*.xlsx";
			else
				dlg.Filter = DB.GetString("DLG_EXPORT_CSV") + "|*.csv";
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				Export(dlg.FileName, optExcel.Checked);
				// The dialog closes only after a file was chosen. Cancelling the save dialog
				// leaves it open for another try.
				Close();
			}
		}
	}
}
