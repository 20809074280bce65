/*
 * Modal, topmost dialog that shows one advisory's title and details. When m_blAlarmDetails is set
 * it also offers Ack, Reset and Clear buttons. Each button first prompts for a login if none is
 * active, then sends the command through the parent's E2Commander and reports the result in a
 * message box. A one-second timer counts the dialog down and closes it after about 90 seconds or
 * on CloseRequest. The countdown pauses while the login dialog is up or the form is hidden.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AlarmPanelNamespace
{
	public class FormAlarmDetails : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnOK;

		public string m_szTitle = "";
		public string m_szDetails = "";
		private System.Windows.Forms.Label lblAdvDetails;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnAck;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnGraph;
		private System.Windows.Forms.Timer tmrClose;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Remaining seconds before the dialog closes itself. It is restarted on each activation
		/// and after each modal child dialog.
		/// </summary>
		private int m_CloseTimer = m_CloseDlgTimeout;
		private const int m_CloseDlgTimeout = 90;		// timeout is x * 1 second
		public uint m_advID = 0;
		public bool m_blAcked = false;
		public bool m_blReset = false;
		public bool m_blAlarmDetails = false;

		public AlarmPanel m_parent = null;
		public FormUserLogin m_oUserLoginDialog = null;
		
		private bool m_blCloseRequest = false;

		public FormAlarmDetails()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblAdvDetails = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnGraph = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnAck = new System.Windows.Forms.Button();
			this.tmrClose = new System.Windows.Forms.Timer();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.Azure;
			this.lblTitle.Location = new System.Drawing.Point(13, 7);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(264, 20);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.BackColor = System.Drawing.Color.SteelBlue;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnOK.ForeColor = System.Drawing.Color.Azure;
			this.btnOK.Location = new System.Drawing.Point(212, 166);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(67, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblAdvDetails
			// 
			this.lblAdvDetails.BackColor = System.Drawing.Color.Azure;
			this.lblAdvDetails.Location = new System.Drawing.Point(9, 34);
			this.lblAdvDetails.Name = "lblAdvDetails";
			this.lblAdvDetails.Size = new System.Drawing.Size(229, 127);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Azure;
			this.panel1.Controls.Add(this.btnGraph);
			this.panel1.Controls.Add(this.lblAdvDetails);
			this.panel1.Controls.Add(this.lblTitle);
			this.panel1.Controls.Add(this.btnClear);
			this.panel1.Controls.Add(this.btnReset);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.btnAck);
			this.panel1.Location = new System.Drawing.Point(4, 4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(283, 193);
			// 
			// btnGraph
			// 
			this.btnGraph.Location = new System.Drawing.Point(244, 119);
			this.btnGraph.Name = "btnGraph";
			this.btnGraph.Size = new System.Drawing.Size(30, 20);
			this.btnGraph.TabIndex = 4;
			this.btnGraph.Text = "Graph";
			this.btnGraph.Visible = false;
			this.btnGraph.Click += new System.EventHandler(this.btnGraph_Click);
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.BackColor = System.Drawing.Color.SteelBlue;
			this.btnClear.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnClear.ForeColor = System.Drawing.Color.Azure;
			this.btnClear.Location = new System.Drawing.Point(143, 166);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(66, 24);
			this.btnClear.TabIndex = 2;
			this.btnClear.Text = "Clear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnReset
			// 
			this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnReset.BackColor = System.Drawing.Color.SteelBlue;
			this.btnReset.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnReset.ForeColor = System.Drawing.Color.Azure;
			this.btnReset.Location = new System.Drawing.Point(73, 166);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(66, 24);
			this.btnReset.TabIndex = 2;
			this.btnReset.Text = "Reset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnAck
			// 
			this.btnAck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnAck.BackColor = System.Drawing.Color.SteelBlue;
			this.btnAck.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnAck.ForeColor = System.Drawing.Color.Azure;
			this.btnAck.Location = new System.Drawing.Point(3, 166);
			this.btnAck.Name = "btnAck";
			this.btnAck.Size = new System.Drawing.Size(66, 24);
			this.btnAck.TabIndex = 2;
			this.btnAck.Text = "Ack";
			this.btnAck.Click += new System.EventHandler(this.btnAck_Click);
			// 
			// tmrClose
			// 
			this.tmrClose.Interval = 1000;
			this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
			// 
			// FormAlarmDetails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(290, 200);
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAlarmDetails";
			this.TopMost = true;
			this.Deactivate += new System.EventHandler(this.FormAlarmDetails_Deactivate);
			this.Load += new System.EventHandler(this.FormAlarmDetails_Load);
			this.Activated += new System.EventHandler(this.FormAlarmDetails_Activated);
			this.GotFocus += new System.EventHandler(this.FormAlarmDetails_GotFocus);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAlarmDetails_Closing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Write-only. The request is honoured on the next timer tick, and only while the form is
		/// visible and no login dialog is shown.
		/// </summary>
		public bool CloseRequest
		{
			set { m_blCloseRequest = value; }
		}

		public bool isLoginUp()
		{
			if (m_oUserLoginDialog != null && m_oUserLoginDialog.Visible) 
			{
				return true;
			}

			return false;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Activation restarts the countdown and reloads the labels. Ack and Reset are disabled
		/// when the advisory is already acked or reset.
		/// </summary>
		private void FormAlarmDetails_Activated(object sender, System.EventArgs e)
		{
			m_blCloseRequest = false;
			m_CloseTimer = m_CloseDlgTimeout;
			tmrClose.Enabled = true;

			lblTitle.Text = m_szTitle;
			lblAdvDetails.Text = m_szDetails;
			btnGraph.Enabled = false;

			if (m_blAlarmDetails)
			{
				btnAck.Enabled = !m_blAcked;
				btnAck.Show();
				btnClear.Show();
				btnReset.Enabled = !m_blReset;
				btnReset.Show();
			}
			else
			{
				btnAck.Hide();
				btnClear.Hide();
				btnReset.Hide();
			}
		}

		private void btnAck_Click(object sender, System.EventArgs e)
		{
			SendUserCommand(E2Cmds.Acknowledge);
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			SendUserCommand(E2Cmds.Reset);
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			SendUserCommand(E2Cmds.Clear);
		}

		/// <summary>
		/// The E2Commander calls block this UI thread until the communication loop replies. A reply
		/// of "0" closes the dialog, "1" reports access denied, and any other reply, including an
		/// empty one, reports no response.
		/// </summary>
		private void SendUserCommand(E2Cmds cmd)
		{
			if (!m_parent.m_oE2Cmdr.UserLoggedIn)
			{
				m_oUserLoginDialog = new FormUserLogin();
				if (m_oUserLoginDialog != null)
				{
					m_oUserLoginDialog.Location = this.Location;
					m_oUserLoginDialog.parFormCallback = m_parent;
					m_oUserLoginDialog.ShowDialog();
					m_CloseTimer = m_CloseDlgTimeout;
					this.Focus();
					m_oUserLoginDialog.Dispose();
				}

				m_oUserLoginDialog = null;
			}

			// Checked again because the login dialog may have failed or been cancelled, in which
			// case nothing is sent.
			if (m_parent.m_oE2Cmdr.UserLoggedIn)
			{
				string szResult = "";

				switch (cmd)
				{
					case E2Cmds.Acknowledge:
						szResult = m_parent.m_oE2Cmdr.AckAdvisory(m_advID);
						break;

					case E2Cmds.Reset:
						szResult = m_parent.m_oE2Cmdr.ResetAdvisory(m_advID);
						break;

					case E2Cmds.Clear:
						szResult = m_parent.m_oE2Cmdr.ClearAdvisory(m_advID);
						break;
					
				}

				FormMessageBox dlgMsgBox = new FormMessageBox();
				// Centres the box over the parent, 60 px below its top: a parent at Left 0 and
				// Width 320 with a 200-wide box gives x = 60.
				int x = m_parent.Left + m_parent.Width / 2 - dlgMsgBox.Width / 2;
				Point ptLoc = new Point(x, m_parent.Top + 60);
				dlgMsgBox.Location = ptLoc;


				if (szResult == "1")
				{
					//	this is access denied
					tmrClose.Enabled = false;

					// Drops topmost and hides so the modal message box is not covered. The timer
					// is stopped so the dialog cannot close meanwhile.
					TopMost = false;
					this.Hide();

					dlgMsgBox.Message = "Your access level is insufficient for the requested action.\r\n\r\nError: Access Denied";
					dlgMsgBox.ShowDialog();

					TopMost = true;
					Show();
	
					m_CloseTimer = m_CloseDlgTimeout;
					tmrClose.Enabled = true;

				}
				else if (szResult != "0")
				{
					tmrClose.Enabled = false;

					TopMost = false;
					this.Hide();

					dlgMsgBox.Message = "No Response from Controller";
					dlgMsgBox.ShowDialog();

					m_CloseTimer = m_CloseDlgTimeout;
					tmrClose.Enabled = true;

					TopMost = true;
					Show();
				}
				else if (szResult == "0")
				{
					Close();
				}
				dlgMsgBox.Dispose();
			}
		}

		private void btnGraph_Click(object sender, System.EventArgs e)
		{
			FormPointGraph ChildForm = new FormPointGraph();

			TopMost = false;
			this.Hide();

			ChildForm.ShowDialog(); 
			ChildForm.Dispose();
			ChildForm = null;

			TopMost = true;
			Show();
		}


		private void tmrClose_Tick(object sender, System.EventArgs e)
		{
			if (this.Visible)
			{
				if (!isLoginUp()) 
				{
					// Decrement comes first, so a count of 90 closes on the 90th tick.
					// CloseRequest closes at once.
					if (--m_CloseTimer <= 0 || m_blCloseRequest)
					{
						m_blCloseRequest = false;
						this.DialogResult = DialogResult.Cancel;
						this.Close();
					}
				}
			}
		}

		private void FormAlarmDetails_Deactivate(object sender, System.EventArgs e)
		{
		}

		private void FormAlarmDetails_GotFocus(object sender, System.EventArgs e)
		{
			tmrClose.Enabled = true;
		}

		private void FormAlarmDetails_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Stops the timer so no tick fires after closing starts.
		/// </summary>
		private void FormAlarmDetails_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			tmrClose.Enabled = false;
		}

	}
}
