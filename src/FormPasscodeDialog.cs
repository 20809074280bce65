/*
 * Compares a typed number with m_uiPasscode and ends with OK only on a match; Cancel or Escape end
 * it otherwise. Each time it becomes visible the box, the message and the countdown m_iCloseTimer
 * are reset, so no earlier entry or countdown carries over.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AlarmPanelNamespace
{
	/// <summary>
	/// Guards the configuration: closes with OK only when the number typed equals m_uiPasscode.
	/// The panel's 250 ms timer counts m_iCloseTimer down and cancels the dialog at zero.
	/// </summary>
	public class FormPasscodeDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox tbxPasscode;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// The number that a typed entry must equal.
		/// </summary>
		public uint m_uiPasscode = 0;
		public int m_iCloseTimer = 0;
		/// <summary>
		/// In ticks of the panel's 250 ms timer: 240 is one minute.
		/// </summary>
		private const int m_iCloseDlgTimeout = 240;

		public FormPasscodeDialog()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.tbxPasscode = new System.Windows.Forms.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.Azure;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(13, 7);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(264, 20);
			this.lblTitle.Text = "Enter Passcode";
			// 
			// tbxPasscode
			// 
			this.tbxPasscode.Location = new System.Drawing.Point(90, 36);
			this.tbxPasscode.MaxLength = 9;
			this.tbxPasscode.Name = "tbxPasscode";
			this.tbxPasscode.PasswordChar = '*';
			this.tbxPasscode.Size = new System.Drawing.Size(100, 23);
			this.tbxPasscode.TabIndex = 0;
			// 
			// lblStatus
			// 
			this.lblStatus.ForeColor = System.Drawing.Color.Red;
			this.lblStatus.Location = new System.Drawing.Point(9, 66);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(264, 20);
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.SteelBlue;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnOK.ForeColor = System.Drawing.Color.Azure;
			this.btnOK.Location = new System.Drawing.Point(140, 92);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(67, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.SteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnCancel.ForeColor = System.Drawing.Color.Azure;
			this.btnCancel.Location = new System.Drawing.Point(210, 92);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(67, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Azure;
			this.panel1.Controls.Add(this.lblTitle);
			this.panel1.Controls.Add(this.tbxPasscode);
			this.panel1.Controls.Add(this.lblStatus);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Location = new System.Drawing.Point(4, 4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(283, 122);
			// 
			// FormPasscodeDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(290, 129);
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPasscodeDialog";
			this.TopMost = true;
			this.VisibleChanged += new System.EventHandler(this.FormPasscodeDialog_VisibleChanged);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Each opening starts with an empty box and the full timeout.
		/// </summary>
		private void FormPasscodeDialog_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				m_iCloseTimer = m_iCloseDlgTimeout;
				tbxPasscode.Text = "";
				lblStatus.Text = "";
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			uint uiPasscode;

			// An empty or non-numeric entry fails TryParse and counts as wrong; MaxLength 9 keeps
			// typed digits within the uint range, at most 999999999.
			if (uint.TryParse(tbxPasscode.Text, out uiPasscode) && uiPasscode == m_uiPasscode)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				lblStatus.Text = "Wrong Passcode";
				tbxPasscode.Text = "";
				// A wrong entry restarts the full minute, so the user has time to try again.
				m_iCloseTimer = m_iCloseDlgTimeout;
			}
		}
	}
}
