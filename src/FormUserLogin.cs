/*
 * Sends the typed name and password to LoginUser on the E2Commander of parFormCallback. Only the
 * reply "OK" closes the dialog with OK; any other reply shows a message, clears the password and
 * focuses it, and the dialog stays open. Cancel or Escape end it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AlarmPanelNamespace
{
	/// <summary>
	/// Asks for a user name and password and logs in through the panel's E2Commander. It closes
	/// with OK once the login succeeds; a failed login may be tried again or cancelled.
	/// </summary>
	public class FormUserLogin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.TextBox tbxUser;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox tbxPassword;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Must be set before OK is pressed, since the click handler reaches the E2Commander
		/// through it.
		/// </summary>
		public AlarmPanel parFormCallback = null;

		public FormUserLogin()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.tbxUser = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.tbxPassword = new System.Windows.Forms.TextBox();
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
			this.lblTitle.Text = "User Login";
			// 
			// lblUser
			// 
			this.lblUser.Location = new System.Drawing.Point(9, 38);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(90, 20);
			this.lblUser.Text = "User:";
			this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbxUser
			// 
			this.tbxUser.Location = new System.Drawing.Point(105, 36);
			this.tbxUser.MaxLength = 15;
			this.tbxUser.Name = "tbxUser";
			this.tbxUser.Size = new System.Drawing.Size(160, 23);
			this.tbxUser.TabIndex = 0;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(9, 70);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(90, 20);
			this.lblPassword.Text = "Password:";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbxPassword
			// 
			this.tbxPassword.Location = new System.Drawing.Point(105, 68);
			this.tbxPassword.MaxLength = 15;
			this.tbxPassword.Name = "tbxPassword";
			this.tbxPassword.PasswordChar = '*';
			this.tbxPassword.Size = new System.Drawing.Size(160, 23);
			this.tbxPassword.TabIndex = 1;
			// 
			// lblStatus
			// 
			this.lblStatus.ForeColor = System.Drawing.Color.Red;
			this.lblStatus.Location = new System.Drawing.Point(9, 100);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(264, 20);
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.SteelBlue;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnOK.ForeColor = System.Drawing.Color.Azure;
			this.btnOK.Location = new System.Drawing.Point(140, 126);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(67, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.SteelBlue;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnCancel.ForeColor = System.Drawing.Color.Azure;
			this.btnCancel.Location = new System.Drawing.Point(210, 126);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(67, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Azure;
			this.panel1.Controls.Add(this.lblTitle);
			this.panel1.Controls.Add(this.lblUser);
			this.panel1.Controls.Add(this.tbxUser);
			this.panel1.Controls.Add(this.lblPassword);
			this.panel1.Controls.Add(this.tbxPassword);
			this.panel1.Controls.Add(this.lblStatus);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Location = new System.Drawing.Point(4, 4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(283, 156);
			// 
			// FormUserLogin
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(290, 163);
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUserLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Any reply other than exactly "OK", an empty one included, counts as a failed login.
			if (parFormCallback.m_oE2Cmdr.LoginUser(tbxUser.Text, tbxPassword.Text) == "OK")
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				lblStatus.Text = "Login Failed";
				tbxPassword.Text = "";
				tbxPassword.Focus();
			}
		}
	}
}
