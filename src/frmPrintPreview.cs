/*
 * A maximized print preview. The caller passes a PrintDocument to SetDocument, which keeps it for
 * printing and hands it to the PrintPreviewControl to render. The Print button then sends that
 * same document to the printer. SetDocument must come before Print is clicked, since m_doc starts
 * out null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace lat
{
	/// <summary>
	/// Druckvorschau, aus der gedruckt wird.
	/// </summary>
	public class frmPrintPreview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.PrintPreviewControl ppcPreview;
		private PrintDocument m_doc;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPrintPreview()
		{
			InitializeComponent();
			Localize();
		}

		private void Localize()
		{
			this.Text = DB.GetString("DLG_PREVIEW_CAPTION");
			btnPrint.Text = DB.GetString("DLG_PREVIEW_PRINT");
			btnClose.Text = DB.GetString("DLG_PREVIEW_CLOSE");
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
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.ppcPreview = new System.Windows.Forms.PrintPreviewControl();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnPrint);
			this.pnlButtons.Controls.Add(this.btnClose);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(800, 44);
			this.pnlButtons.TabIndex = 0;
			// 
			// btnPrint
			// 
			this.btnPrint.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPrint.Location = new System.Drawing.Point(8, 8);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(113, 28);
			this.btnPrint.TabIndex = 0;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnClose.Location = new System.Drawing.Point(127, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(113, 28);
			this.btnClose.TabIndex = 1;
			// 
			// ppcPreview
			// 
			this.ppcPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ppcPreview.Name = "ppcPreview";
			this.ppcPreview.TabIndex = 1;
			this.ppcPreview.Zoom = 1.0;
			// 
			// frmPrintPreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(800, 700);
			this.Controls.Add(this.ppcPreview);
			this.Controls.Add(this.pnlButtons);
			this.Name = "frmPrintPreview";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void SetDocument(PrintDocument doc)
		{
			m_doc = doc;
			ppcPreview.Document = doc;
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			// the preview has put its own controller into the document: print to the printer
			m_doc.PrintController = new StandardPrintController();
			// Print runs the document's page events again from the start, this time sending the
			// output to the printer instead of the preview.
			m_doc.Print();
		}
	}
}
