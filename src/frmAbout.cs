/*
 * The Info dialog doubles as the start splash. Localize fills the caption and labels from
 * DB.GetString, the application name and the GLOBAL location values. During start-up the caller
 * switches to splash mode with InitStart, reports each step through InitStep, and restores the OK
 * button with InitStop before the form is later shown as the Info box. The OnVisibleChanged
 * override re-enables the form and raises it whenever it becomes visible as a modal dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace lat
{
	/// <summary>
	/// Info-Fenster; beim Start als Splash mit dem aktuellen Schritt.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblAppName;
		private System.Windows.Forms.Label lblLicensee;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.Label lblSubLocation;
		private System.Windows.Forms.Label lblStep;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAbout()
		{
			InitializeComponent();
			Localize();
		}

		private void Localize()
		{
			this.Text = DB.GetString("DLG_ABOUT_CAPTION");
			lblLicensee.Text = DB.GetString("DLG_ABOUT_LICENSEE");
			btnOK.Text = DB.GetString("DLG_ABOUT_OK");
			lblAppName.Text = AppConfig.GetAppName();
			lblLocation.Text = GLOBAL.Location;
			lblSubLocation.Text = GLOBAL.SubLocation;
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
			this.lblAppName = new System.Windows.Forms.Label();
			this.lblLicensee = new System.Windows.Forms.Label();
			this.lblLocation = new System.Windows.Forms.Label();
			this.lblSubLocation = new System.Windows.Forms.Label();
			this.lblStep = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(307, 150);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(113, 28);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// lblAppName
			// 
			this.lblAppName.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAppName.Location = new System.Drawing.Point(12, 12);
			this.lblAppName.Name = "lblAppName";
			this.lblAppName.Size = new System.Drawing.Size(408, 28);
			this.lblAppName.TabIndex = 1;
			// 
			// lblLicensee
			// 
			this.lblLicensee.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLicensee.Location = new System.Drawing.Point(12, 52);
			this.lblLicensee.Name = "lblLicensee";
			this.lblLicensee.Size = new System.Drawing.Size(408, 18);
			this.lblLicensee.TabIndex = 2;
			// 
			// lblLocation
			// 
			this.lblLocation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLocation.Location = new System.Drawing.Point(12, 72);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(408, 18);
			this.lblLocation.TabIndex = 3;
			// 
			// lblSubLocation
			// 
			this.lblSubLocation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSubLocation.Location = new System.Drawing.Point(12, 92);
			this.lblSubLocation.Name = "lblSubLocation";
			this.lblSubLocation.Size = new System.Drawing.Size(408, 18);
			this.lblSubLocation.TabIndex = 4;
			// 
			// lblStep
			// 
			this.lblStep.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStep.Location = new System.Drawing.Point(12, 156);
			this.lblStep.Name = "lblStep";
			this.lblStep.Size = new System.Drawing.Size(289, 18);
			this.lblStep.TabIndex = 5;
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(432, 190);
			this.ControlBox = false;
			this.Controls.Add(this.lblAppName);
			this.Controls.Add(this.lblLicensee);
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.lblSubLocation);
			this.Controls.Add(this.lblStep);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Splash mode: the steps of the start are shown instead of the OK button.
		/// </summary>
		public void InitStart()
		{
			btnOK.Visible = false;
			lblStep.Visible = true;
		}

		public void InitStep(string strStep)
		{
			lblStep.Text = strStep;
			// Refresh repaints the label at once, so the new step text appears even while the UI
			// thread goes straight on to the next start step without processing paint messages.
			lblStep.Refresh();
		}

		public void InitStop()
		{
			lblStep.Visible = false;
			btnOK.Visible = true;
		}

		// Mono disables a form that was shown before when it is then shown as dialog (the splash, later the Info box),
		// and leaves it below its owner
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible && Modal)
			{
				Enabled = true;
				// BeginInvoke queues BringToFront so that it runs after the current show handling
				// has returned, not in the middle of it.
				BeginInvoke(new MethodInvoker(BringToFront));
			}
		}
	}
}
