/*
 * Reads the whole log into a read-only box as the form loads, then moves the caret to the end so
 * the newest lines are in view; Close ends the dialog with OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace AlarmPanelNamespace
{
	/// <summary>
	/// Shows the error log that Utils.LogError writes, scrolled to its newest lines.
	/// </summary>
	public class FormErrorLog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox tbxLog;
		private System.Windows.Forms.Button btnClose;

		public FormErrorLog()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tbxLog = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbxLog
			// 
			this.tbxLog.BackColor = System.Drawing.Color.Azure;
			this.tbxLog.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.tbxLog.Location = new System.Drawing.Point(4, 4);
			this.tbxLog.Multiline = true;
			this.tbxLog.Name = "tbxLog";
			this.tbxLog.ReadOnly = true;
			this.tbxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbxLog.Size = new System.Drawing.Size(314, 200);
			this.tbxLog.TabIndex = 1;
			// 
			// btnClose
			// 
			this.btnClose.BackColor = System.Drawing.Color.SteelBlue;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.btnClose.ForeColor = System.Drawing.Color.Azure;
			this.btnClose.Location = new System.Drawing.Point(247, 210);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 29);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			// 
			// FormErrorLog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(322, 242);
			this.ControlBox = false;
			this.Controls.Add(this.tbxLog);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(-1, -1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormErrorLog";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormErrorLog_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void FormErrorLog_Load(object sender, System.EventArgs e)
		{
			try
			{
				tbxLog.Text = File.ReadAllText(Utils.szLocalPath + Utils.szErrorLogFile);
			}
			catch
			{
				// A missing or unreadable log shows an empty box instead of an error.
				tbxLog.Text = "";
			}

			tbxLog.SelectionStart = tbxLog.Text.Length;
			tbxLog.ScrollToCaret();
		}
	}
}
