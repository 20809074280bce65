/*
 * A Windows CE settings dialog that copies an AlarmPanelConfig into its controls on Load and
 * writes the edited values back in the Closing handler, but only when it closes with OK. The
 * caller must set oConfigData, and may set the two information strings, before showing it.
 * TextChanged handlers parse the numeric boxes, tint a bad box pink and disable OK. Most edits
 * reset an inactivity counter that a one-second timer advances, and the timer cancels the dialog
 * after 300 ticks. The exit, reboot and desktop buttons set public flags and close the dialog so
 * the caller can act on them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace AlarmPanelNamespace
{
	public class FormConfigDialog : System.Windows.Forms.Form
	{

        /// <summary>
        /// Must be assigned before the form loads, because Load reads it without a null check.
        /// Closing writes into this same object, so the caller sees accepted edits through its own
        /// reference.
        /// </summary>
        public AlarmPanelConfig oConfigData;
		/// <summary>
		/// These three flags are only ever set to true here, each by its button handler, and are
		/// never cleared by this form.
		/// </summary>
		public bool m_blExitRequest = false;
        public bool m_blShowDesktop = false;
        public bool m_blRebootUnit  = false;

        /// <summary>
        /// Counts timer ticks since the last edit. The timer interval is 1000 ms, so 300 ticks is
        /// about five minutes.
        /// </summary>
        private int m_iCloseTimer = 0;
        public string szPanelInformation = "";
        public string szPanelVersion = "";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageConfigAlarm;
        private System.Windows.Forms.TabPage tabPageConfigCom;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxAlarmPollRate;
        private System.Windows.Forms.TextBox tbxE2IPPort;
        private System.Windows.Forms.TextBox tbxE2IP;
        private System.Windows.Forms.TextBox tbxSnoozeDelay;
        private System.Windows.Forms.CheckBox cbxShowRTNs;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbxMinAlarmPriority;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.Button btnShowHidePanel;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage tabPageConfigGeneral;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbxPanelName;
        private System.Windows.Forms.TabPage tabPageAbout;
        private System.Windows.Forms.Label lblFirmwareVer;
        private System.Windows.Forms.Label lblPanelInformation;
        private System.Windows.Forms.CheckBox cbxShowNotices;
        private System.Windows.Forms.Timer tmrInactiveClose;
        private System.Windows.Forms.NumericUpDown nudAlarmPanelNumber;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnShowDesktop;
        private System.Windows.Forms.Button btnExitApplication;
        private System.Windows.Forms.Button btnRebootUnit;
        private System.Windows.Forms.CheckBox cbxUseExtSer;
        private System.Windows.Forms.ComboBox cbAudibleAlarmSel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox   cbxShowReset;
        private System.Windows.Forms.CheckBox   cbxFilterAdvisories;
        private System.Windows.Forms.CheckBox cbxSortDataPtrs;
        private System.Windows.Forms.CheckBox cbxDisplayAssetAlarm;
        private System.Windows.Forms.Button btnErrors;

		public FormConfigDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        //
        // Refresh Loop Timer
        //
        private void ResetCloseTimer()
        {
            m_iCloseTimer = 0;
        }

        // Close dialog if insactive for 300 seconds
        private void tmrInactiveClose_Tick(object sender, EventArgs e)
        {
            // Increments before comparing, so the 300th tick with no reset closes the dialog. The
            // Cancel result makes Closing skip the write-back, so those edits are lost.
            if (++m_iCloseTimer >= 300)
            {
                this.DialogResult = DialogResult.Cancel;
                Hide();
                Close();
            }
        }

        private void FormConfigDialog_Load(object sender, EventArgs e)
        {
            this.tbxPanelName.Text      = oConfigData.strName;
            this.tbxE2IP.Text           = oConfigData.strHost;
            this.tbxE2IPPort.Text       = oConfigData.iPort.ToString();
            // The byte is used directly as an index into None/External/Internal, so it must be 0
            // to 2, or setting SelectedIndex throws ArgumentOutOfRangeException.
            this.cbAudibleAlarmSel.SelectedIndex = oConfigData.bAudibleAlarmSelect;
            // Stored in seconds but shown in minutes. Integer division truncates, so 1830 s shows
            // as 30 and is saved back as 1800.
            this.tbxSnoozeDelay.Text    = (oConfigData.unSnoozeDelay / 60).ToString();
            this.cbxShowRTNs.Checked    = oConfigData.blShowRTNs;
            this.tbxMinAlarmPriority.Text = oConfigData.iPriorityFilter.ToString();
            this.tbxAlarmPollRate.Text  = oConfigData.unE2PollRate.ToString();
            this.cbxShowNotices.Checked = oConfigData.blShowNotices;
            // NumericUpDown throws if the value is outside its 1 to 32 range.
            this.nudAlarmPanelNumber.Value = oConfigData.unUnitNumber;
            this.cbxUseExtSer.Checked   = oConfigData.blUseExtSerBoard;
            this.cbxShowReset.Checked   = oConfigData.blShowResets;
            this.cbxFilterAdvisories.Checked= oConfigData.blFilterAdvisories;
            this.cbxSortDataPtrs.Checked    = oConfigData.blSortStatusData;     
            this.cbxDisplayAssetAlarm.Checked = oConfigData.blDisplayAssetAdvisory;

            // The soft keyboard starts hidden; the GotFocus handlers of the text boxes bring it
            // up.
            this.inputPanel1.Enabled    = false;
            
            lblPanelInformation.Text    = szPanelInformation;
            lblFirmwareVer.Text         = szPanelVersion;

            // The Text assignments above have already fired the TextChanged validators, which may
            // have disabled OK. This step clears the counter they touched, starts the countdown,
            // and the next line re-enables OK whatever they decided.
            ResetCloseTimer();
            tmrInactiveClose.Enabled = true;
            btnOK.Enabled = true;
        }

        private void FormConfigDialog_Closing(object sender, CancelEventArgs e)
        {
            // Only OK copies values back. Cancel, Abort from the exit and reboot buttons, and the
            // timeout all leave oConfigData unchanged.
            if (DialogResult == DialogResult.OK)
            {
                oConfigData.strHost                 = tbxE2IP.Text;
                // Each parse falls back to a fixed default when the text is unparsable: port
                // 14106, snooze 1800 s, priority 50, poll rate 20.
                try { oConfigData.iPort = int.Parse(tbxE2IPPort.Text); }
                    catch { oConfigData.iPort = 14106; }
                oConfigData.strName                 = tbxPanelName.Text;
                // Index 0 is "None", so choosing External (1) or Internal (2) enables the audible
                // alarm.
                oConfigData.blAudibleAlarmEnable    = ( cbAudibleAlarmSel.SelectedIndex > 0 ) ? true : false;
                oConfigData.bAudibleAlarmSelect     = (byte)cbAudibleAlarmSel.SelectedIndex;
                // Minutes are entered, so "15" is stored as 900 seconds. Negative text makes
                // uint.Parse throw, which falls back to 1800.
                try { oConfigData.unSnoozeDelay     = uint.Parse(tbxSnoozeDelay.Text) * 60; }
                    catch { oConfigData.unSnoozeDelay = 1800; }
                oConfigData.blShowRTNs              = cbxShowRTNs.Checked;
                oConfigData.blShowResets            = cbxShowReset.Checked;
                try { oConfigData.iPriorityFilter   = int.Parse(tbxMinAlarmPriority.Text); }
                    catch { oConfigData.iPriorityFilter = 50; }
                // The poll-rate box is hidden, so normally this just re-parses the value Load put
                // there.
                try { oConfigData.unE2PollRate      = int.Parse(tbxAlarmPollRate.Text); }
                    catch { oConfigData.unE2PollRate    = 20; }
                oConfigData.blShowNotices           = cbxShowNotices.Checked;
                // The control limits the value to 1 to 32, so it always fits a uint.
                oConfigData.unUnitNumber            = Decimal.ToUInt32(nudAlarmPanelNumber.Value);
                oConfigData.blUseExtSerBoard        = cbxUseExtSer.Checked;
                oConfigData.blFilterAdvisories      = cbxFilterAdvisories.Checked;
                oConfigData.blSortStatusData        = cbxSortDataPtrs.Checked;
                oConfigData.blDisplayAssetAdvisory  = cbxDisplayAssetAlarm.Checked;
            }
            // Runs on every close path, so the timer cannot fire after the dialog is gone.
            tmrInactiveClose.Enabled = false;
        }

        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the keyboard no matter which control has focus.
        /// </summary>
        private void btnShowHidePanel_Click(object sender, EventArgs e)
        {
            if (inputPanel1.Enabled == true)
            {
                inputPanel1.Enabled = false;
            }
            else
            {
                inputPanel1.Enabled = true;
            }
        }


        /////////////////////////////////////////////////
        // Event Handlers
        /////////////////////////////////////////////////
        private void tbxE2IP_GotFocus(object sender, EventArgs e)
        {
            // No LostFocus handler hides the keyboard again; only the toggle button or the next
            // Load does.
            inputPanel1.Enabled = true;
        }

        private void tbxE2IP_LostFocus(object sender, EventArgs e)
        {
        }

        private void tbxE2IP_TextChanged(object sender, EventArgs e)
        {
            ResetCloseTimer();
        }

        private void tbxE2IPPort_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        private void tbxE2IPPort_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A number outside 1 to 65534 is rewritten to the nearest bound, which re-enters this
        /// handler with a valid value: "70000" becomes "65534". Empty or non-numeric text turns the
        /// box pink. Because every validator writes btnOK.Enabled, OK reflects whichever box
        /// changed most recently.
        /// </summary>
        private void tbxE2IPPort_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int iPortNumber = int.Parse(tbxE2IPPort.Text);
                tbxE2IPPort.BackColor = SystemColors.Window;
                if (iPortNumber > 65534) tbxE2IPPort.Text = "65534";
                else if ( iPortNumber < 1 ) tbxE2IPPort.Text = "1";
                btnOK.Enabled = true;
            }
            catch
            {
                tbxE2IPPort.BackColor = Color.LightPink;
                btnOK.Enabled = false;
            }
            ResetCloseTimer();
        }

        private void tbxPanelName_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        private void tbxPanelName_TextChanged(object sender, EventArgs e)
        {
            ResetCloseTimer();
        }

        private void tbxAlarmPollRate_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        /// <summary>
        /// On leaving the box, a value below 5 is raised to 5 and unparsable text becomes 20. Each
        /// of these assignments fires TextChanged, which clears the pink state.
        /// </summary>
        private void tbxAlarmPollRate_LostFocus(object sender, EventArgs e)
        {
            try
            {
                int iPollRate = int.Parse(tbxAlarmPollRate.Text);
                if ( iPollRate < 5 ) tbxAlarmPollRate.Text = "5";
            }
            catch
            {
                tbxAlarmPollRate.Text = "20";
            }
        }

        /// <summary>
        /// Stricter than the other validators: a value that parses but is below 5 also turns the
        /// box pink and disables OK.
        /// </summary>
        private void tbxAlarmPollRate_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int iPollRate = int.Parse(tbxAlarmPollRate.Text);
                if ( iPollRate < 5 ) 
                {
                    tbxAlarmPollRate.BackColor = Color.LightPink;
                    btnOK.Enabled = false;
                }
                else
                {
                    tbxAlarmPollRate.BackColor = SystemColors.Window;
                    btnOK.Enabled = true;
                }
            }
            catch
            {
                tbxAlarmPollRate.BackColor = Color.LightPink;
                btnOK.Enabled = false;
            }
            ResetCloseTimer();
        }

        private void tbxSnoozeDelay_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        /// <summary>
        /// This check uses int, while Closing parses with uint. So "-5" is accepted here and later
        /// stored as the 1800-second default.
        /// </summary>
        private void tbxSnoozeDelay_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int.Parse(tbxSnoozeDelay.Text);
                tbxSnoozeDelay.BackColor = SystemColors.Window;
                btnOK.Enabled = true;
            }
            catch
            {
                tbxSnoozeDelay.BackColor = Color.LightPink;
                btnOK.Enabled = false;
            }
            ResetCloseTimer();
        }

        /// <summary>
        /// With MaxLength 2, the accepted values are 0 to 99 or a single negative digit such as
        /// "-5".
        /// </summary>
        private void tbxMinAlarmPriority_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int.Parse(tbxMinAlarmPriority.Text);
                tbxMinAlarmPriority.BackColor = SystemColors.Window;
                btnOK.Enabled = true;
            }
            catch
            {
                tbxMinAlarmPriority.BackColor = Color.LightPink;
                btnOK.Enabled = false;
            }
            ResetCloseTimer();
        }

        private void tbxMinAlarmPriority_GotFocus(object sender, EventArgs e)
        {
            inputPanel1.Enabled = true;
        }

        /// <summary>
        /// Shared by five checkboxes in InitializeComponent: RTN, reset, filter, sort and
        /// asset/advisory.
        /// </summary>
        private void cbxShowRTNs_CheckStateChanged(object sender, EventArgs e)
        {
            ResetCloseTimer();
        }

        private void cbxAudibleAlarm_CheckStateChanged(object sender, EventArgs e)
        {
            ResetCloseTimer();
        }

        private void cbxShowNotices_CheckStateChanged(object sender, EventArgs e)
        {
            ResetCloseTimer();
        }

        private void nudAlarmVolume_ValueChanged(object sender, EventArgs e)
        {
            ResetCloseTimer();
        }

        private void nudAlarmPanelNumber_ValueChanged(object sender, EventArgs e)
        {
            ResetCloseTimer();
        }

        /// <summary>
        /// Cancel discards any settings edits; only the flag tells the caller to show the desktop.
        /// </summary>
        private void btnShowDesktop_Click(object sender, EventArgs e)
        {
            m_blShowDesktop = true;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Abort is not OK, so edits made before pressing this button are not saved.
        /// </summary>
        private void btnExitApplication_Click(object sender, EventArgs e)
        {
            m_blExitRequest = true;
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void btnRebootUnit_Click(object sender, EventArgs e)
        {
            m_blRebootUnit = true;
            DialogResult = DialogResult.Abort;
            Close();
        }

        // ================================
        // Display The Error Log

        private void btnErrors_Click(object sender, EventArgs e)
        {
            // The inactivity timer is stopped while the modal error log is open, so this dialog
            // cannot time out behind it. It restarts with a fresh count once the log closes.
            // Dispose is called explicitly because a form shown with ShowDialog is not disposed
            // when it closes.
            FormErrorLog ErrorDisplay = new FormErrorLog();

            tmrInactiveClose.Enabled = false;
            ResetCloseTimer();

            ErrorDisplay.ShowDialog();
            ErrorDisplay.Dispose();

            tmrInactiveClose.Enabled = true;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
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
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageConfigAlarm = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.cbAudibleAlarmSel = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbxMinAlarmPriority = new System.Windows.Forms.TextBox();
            this.tbxSnoozeDelay = new System.Windows.Forms.TextBox();
            this.cbxShowNotices = new System.Windows.Forms.CheckBox();
            this.cbxDisplayAssetAlarm = new System.Windows.Forms.CheckBox();
            this.cbxFilterAdvisories = new System.Windows.Forms.CheckBox();
            this.cbxSortDataPtrs = new System.Windows.Forms.CheckBox();
            this.cbxShowReset = new System.Windows.Forms.CheckBox();
            this.cbxShowRTNs = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tabPageConfigCom = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.nudAlarmPanelNumber = new System.Windows.Forms.NumericUpDown();
            this.tbxAlarmPollRate = new System.Windows.Forms.TextBox();
            this.tbxE2IPPort = new System.Windows.Forms.TextBox();
            this.tbxE2IP = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPageConfigGeneral = new System.Windows.Forms.TabPage();
            this.cbxUseExtSer = new System.Windows.Forms.CheckBox();
            this.btnExitApplication = new System.Windows.Forms.Button();
            this.btnRebootUnit = new System.Windows.Forms.Button();
            this.btnShowDesktop = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.tbxPanelName = new System.Windows.Forms.TextBox();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.lblFirmwareVer = new System.Windows.Forms.Label();
            this.lblPanelInformation = new System.Windows.Forms.Label();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.btnShowHidePanel = new System.Windows.Forms.Button();
            this.tmrInactiveClose = new System.Windows.Forms.Timer();
            this.btnErrors = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPageConfigAlarm.SuspendLayout();
            this.tabPageConfigCom.SuspendLayout();
            this.tabPageConfigGeneral.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(322, 20);
            this.label1.Text = "Status Display Configuration";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(169, 210);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 29);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(247, 210);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 29);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageConfigAlarm);
            this.tabControl1.Controls.Add(this.tabPageConfigCom);
            this.tabControl1.Controls.Add(this.tabPageConfigGeneral);
            this.tabControl1.Controls.Add(this.tabPageAbout);
            this.tabControl1.Location = new System.Drawing.Point(3, 23);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(316, 181);
            this.tabControl1.TabIndex = 6;
            // 
            // tabPageConfigAlarm
            // 
            this.tabPageConfigAlarm.Controls.Add(this.label8);
            this.tabPageConfigAlarm.Controls.Add(this.cbAudibleAlarmSel);
            this.tabPageConfigAlarm.Controls.Add(this.label9);
            this.tabPageConfigAlarm.Controls.Add(this.tbxMinAlarmPriority);
            this.tabPageConfigAlarm.Controls.Add(this.tbxSnoozeDelay);
            this.tabPageConfigAlarm.Controls.Add(this.cbxShowNotices);
            this.tabPageConfigAlarm.Controls.Add(this.cbxDisplayAssetAlarm);
            this.tabPageConfigAlarm.Controls.Add(this.cbxFilterAdvisories);
            this.tabPageConfigAlarm.Controls.Add(this.cbxSortDataPtrs);
            this.tabPageConfigAlarm.Controls.Add(this.cbxShowReset);
            this.tabPageConfigAlarm.Controls.Add(this.cbxShowRTNs);
            this.tabPageConfigAlarm.Controls.Add(this.label7);
            this.tabPageConfigAlarm.Controls.Add(this.label6);
            this.tabPageConfigAlarm.Location = new System.Drawing.Point(4, 25);
            this.tabPageConfigAlarm.Name = "tabPageConfigAlarm";
            this.tabPageConfigAlarm.Size = new System.Drawing.Size(308, 152);
            this.tabPageConfigAlarm.Text = " Alarms  ";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(30, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(106, 20);
            this.label8.Text = "Audible Alarm:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cbAudibleAlarmSel
            // 
            this.cbAudibleAlarmSel.Items.Add("None");
            this.cbAudibleAlarmSel.Items.Add("External");
            this.cbAudibleAlarmSel.Items.Add("Internal");
            this.cbAudibleAlarmSel.Location = new System.Drawing.Point(142, 74);
            this.cbAudibleAlarmSel.Name = "cbAudibleAlarmSel";
            this.cbAudibleAlarmSel.Size = new System.Drawing.Size(133, 23);
            this.cbAudibleAlarmSel.TabIndex = 9;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(212, 105);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 20);
            this.label9.Text = "In Minutes";
            // 
            // tbxMinAlarmPriority
            // 
            this.tbxMinAlarmPriority.Location = new System.Drawing.Point(168, 128);
            this.tbxMinAlarmPriority.MaxLength = 2;
            this.tbxMinAlarmPriority.Name = "tbxMinAlarmPriority";
            this.tbxMinAlarmPriority.Size = new System.Drawing.Size(36, 23);
            this.tbxMinAlarmPriority.TabIndex = 4;
            this.tbxMinAlarmPriority.Text = "50";
            this.tbxMinAlarmPriority.TextChanged += new System.EventHandler(this.tbxMinAlarmPriority_TextChanged);
            this.tbxMinAlarmPriority.GotFocus += new System.EventHandler(this.tbxMinAlarmPriority_GotFocus);
            // 
            // tbxSnoozeDelay
            // 
            this.tbxSnoozeDelay.Location = new System.Drawing.Point(168, 102);
            this.tbxSnoozeDelay.MaxLength = 3;
            this.tbxSnoozeDelay.Name = "tbxSnoozeDelay";
            this.tbxSnoozeDelay.Size = new System.Drawing.Size(36, 23);
            this.tbxSnoozeDelay.TabIndex = 4;
            this.tbxSnoozeDelay.Text = "0";
            this.tbxSnoozeDelay.TextChanged += new System.EventHandler(this.tbxSnoozeDelay_TextChanged);
            this.tbxSnoozeDelay.GotFocus += new System.EventHandler(this.tbxSnoozeDelay_GotFocus);
            // 
            // cbxShowNotices
            // 
            this.cbxShowNotices.Checked = true;
            this.cbxShowNotices.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowNotices.Location = new System.Drawing.Point(177, 4);
            this.cbxShowNotices.Name = "cbxShowNotices";
            this.cbxShowNotices.Size = new System.Drawing.Size(114, 20);
            this.cbxShowNotices.TabIndex = 1;
            this.cbxShowNotices.Text = "Show Notices";
            this.cbxShowNotices.CheckStateChanged += new System.EventHandler(this.cbxShowNotices_CheckStateChanged);
            // 
            // cbxDisplayAssetAlarm
            // 
            this.cbxDisplayAssetAlarm.Checked = true;
            this.cbxDisplayAssetAlarm.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDisplayAssetAlarm.Location = new System.Drawing.Point(7, 48);
            this.cbxDisplayAssetAlarm.Name = "cbxDisplayAssetAlarm";
            this.cbxDisplayAssetAlarm.Size = new System.Drawing.Size(164, 20);
            this.cbxDisplayAssetAlarm.TabIndex = 1;
            this.cbxDisplayAssetAlarm.Text = "Display Asset/Advisory";
            this.cbxDisplayAssetAlarm.CheckStateChanged += new System.EventHandler(this.cbxShowRTNs_CheckStateChanged);
            // 
            // cbxFilterAdvisories
            // 
            this.cbxFilterAdvisories.Checked = true;
            this.cbxFilterAdvisories.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxFilterAdvisories.Location = new System.Drawing.Point(177, 26);
            this.cbxFilterAdvisories.Name = "cbxFilterAdvisories";
            this.cbxFilterAdvisories.Size = new System.Drawing.Size(128, 20);
            this.cbxFilterAdvisories.TabIndex = 1;
            this.cbxFilterAdvisories.Text = "Filter Advisories";
            this.cbxFilterAdvisories.CheckStateChanged += new System.EventHandler(this.cbxShowRTNs_CheckStateChanged);
            // 
            // cbxSortDataPtrs
            // 
            this.cbxSortDataPtrs.Checked = true;
            this.cbxSortDataPtrs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSortDataPtrs.Location = new System.Drawing.Point(177, 48);
            this.cbxSortDataPtrs.Name = "cbxSortDataPtrs";
            this.cbxSortDataPtrs.Size = new System.Drawing.Size(131, 20);
            this.cbxSortDataPtrs.TabIndex = 1;
            this.cbxSortDataPtrs.Text = "Sort Data Points";
            this.cbxSortDataPtrs.CheckStateChanged += new System.EventHandler(this.cbxShowRTNs_CheckStateChanged);
            // 
            // cbxShowReset
            // 
            this.cbxShowReset.Checked = true;
            this.cbxShowReset.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowReset.Location = new System.Drawing.Point(7, 26);
            this.cbxShowReset.Name = "cbxShowReset";
            this.cbxShowReset.Size = new System.Drawing.Size(164, 20);
            this.cbxShowReset.TabIndex = 1;
            this.cbxShowReset.Text = "Show Reset Advisories";
            this.cbxShowReset.CheckStateChanged += new System.EventHandler(this.cbxShowRTNs_CheckStateChanged);
            // 
            // cbxShowRTNs
            // 
            this.cbxShowRTNs.Checked = true;
            this.cbxShowRTNs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowRTNs.Location = new System.Drawing.Point(7, 4);
            this.cbxShowRTNs.Name = "cbxShowRTNs";
            this.cbxShowRTNs.Size = new System.Drawing.Size(164, 20);
            this.cbxShowRTNs.TabIndex = 1;
            this.cbxShowRTNs.Text = "Show RTN Advisories";
            this.cbxShowRTNs.CheckStateChanged += new System.EventHandler(this.cbxShowRTNs_CheckStateChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(3, 130);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(151, 20);
            this.label7.Text = "Min. Advisory Priority:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(13, 105);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(141, 20);
            this.label6.Text = "Snooze Delay:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tabPageConfigCom
            // 
            this.tabPageConfigCom.Controls.Add(this.label12);
            this.tabPageConfigCom.Controls.Add(this.nudAlarmPanelNumber);
            this.tabPageConfigCom.Controls.Add(this.tbxAlarmPollRate);
            this.tabPageConfigCom.Controls.Add(this.tbxE2IPPort);
            this.tabPageConfigCom.Controls.Add(this.tbxE2IP);
            this.tabPageConfigCom.Controls.Add(this.label4);
            this.tabPageConfigCom.Controls.Add(this.label3);
            this.tabPageConfigCom.Controls.Add(this.label2);
            this.tabPageConfigCom.Location = new System.Drawing.Point(4, 25);
            this.tabPageConfigCom.Name = "tabPageConfigCom";
            this.tabPageConfigCom.Size = new System.Drawing.Size(308, 152);
            this.tabPageConfigCom.Text = " Communications  ";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(17, 82);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(112, 20);
            this.label12.Text = "Display Number:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudAlarmPanelNumber
            // 
            this.nudAlarmPanelNumber.Location = new System.Drawing.Point(135, 80);
            this.nudAlarmPanelNumber.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudAlarmPanelNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAlarmPanelNumber.Name = "nudAlarmPanelNumber";
            this.nudAlarmPanelNumber.Size = new System.Drawing.Size(58, 24);
            this.nudAlarmPanelNumber.TabIndex = 10;
            this.nudAlarmPanelNumber.ValueChanged += new System.EventHandler(this.nudAlarmPanelNumber_ValueChanged);
            this.nudAlarmPanelNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // tbxAlarmPollRate
            // 
            this.tbxAlarmPollRate.Location = new System.Drawing.Point(135, 112);
            this.tbxAlarmPollRate.MaxLength = 3;
            this.tbxAlarmPollRate.Name = "tbxAlarmPollRate";
            this.tbxAlarmPollRate.Size = new System.Drawing.Size(34, 23);
            this.tbxAlarmPollRate.TabIndex = 6;
            this.tbxAlarmPollRate.Visible = false;
            this.tbxAlarmPollRate.TextChanged += new System.EventHandler(this.tbxAlarmPollRate_TextChanged);
            this.tbxAlarmPollRate.GotFocus += new System.EventHandler(this.tbxAlarmPollRate_GotFocus);
            this.tbxAlarmPollRate.LostFocus += new System.EventHandler(this.tbxAlarmPollRate_LostFocus);
            // 
            // tbxE2IPPort
            // 
            this.tbxE2IPPort.Location = new System.Drawing.Point(135, 50);
            this.tbxE2IPPort.MaxLength = 5;
            this.tbxE2IPPort.Name = "tbxE2IPPort";
            this.tbxE2IPPort.Size = new System.Drawing.Size(58, 23);
            this.tbxE2IPPort.TabIndex = 6;
            this.tbxE2IPPort.TextChanged += new System.EventHandler(this.tbxE2IPPort_TextChanged);
            this.tbxE2IPPort.GotFocus += new System.EventHandler(this.tbxE2IPPort_GotFocus);
            this.tbxE2IPPort.LostFocus += new System.EventHandler(this.tbxE2IPPort_LostFocus);
            // 
            // tbxE2IP
            // 
            this.tbxE2IP.Location = new System.Drawing.Point(135, 20);
            this.tbxE2IP.MaxLength = 40;
            this.tbxE2IP.Name = "tbxE2IP";
            this.tbxE2IP.Size = new System.Drawing.Size(161, 23);
            this.tbxE2IP.TabIndex = 6;
            this.tbxE2IP.TextChanged += new System.EventHandler(this.tbxE2IP_TextChanged);
            this.tbxE2IP.GotFocus += new System.EventHandler(this.tbxE2IP_GotFocus);
            this.tbxE2IP.LostFocus += new System.EventHandler(this.tbxE2IP_LostFocus);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 114);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(126, 23);
            this.label4.Text = "Alm Refresh Rate:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label4.Visible = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(17, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 23);
            this.label3.Text = "E2 IP Port:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(17, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 23);
            this.label2.Text = "E2 IP Address:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tabPageConfigGeneral
            // 
            this.tabPageConfigGeneral.Controls.Add(this.cbxUseExtSer);
            this.tabPageConfigGeneral.Controls.Add(this.btnExitApplication);
            this.tabPageConfigGeneral.Controls.Add(this.btnRebootUnit);
            this.tabPageConfigGeneral.Controls.Add(this.btnErrors);
            this.tabPageConfigGeneral.Controls.Add(this.btnShowDesktop);
            this.tabPageConfigGeneral.Controls.Add(this.label10);
            this.tabPageConfigGeneral.Controls.Add(this.tbxPanelName);
            this.tabPageConfigGeneral.Location = new System.Drawing.Point(4, 25);
            this.tabPageConfigGeneral.Name = "tabPageConfigGeneral";
            this.tabPageConfigGeneral.Size = new System.Drawing.Size(308, 152);
            this.tabPageConfigGeneral.Text = " General  ";
            // 
            // cbxUseExtSer
            // 
            this.cbxUseExtSer.Location = new System.Drawing.Point(135, 50);
            this.cbxUseExtSer.Name = "cbxUseExtSer";
            this.cbxUseExtSer.Size = new System.Drawing.Size(161, 20);
            this.cbxUseExtSer.TabIndex = 19;
            this.cbxUseExtSer.Text = "Relay Board Attached";
            this.cbxUseExtSer.Visible = false;
            // 
            // btnExitApplication
            // 
            this.btnExitApplication.Location = new System.Drawing.Point(135, 80);
            this.btnExitApplication.Name = "btnExitApplication";
            this.btnExitApplication.Size = new System.Drawing.Size(118, 28);
            this.btnExitApplication.TabIndex = 17;
            this.btnExitApplication.Text = "Exit Application";
            this.btnExitApplication.Click += new System.EventHandler(this.btnExitApplication_Click);
            // 
            // btnRebootUnit
            // 
            this.btnRebootUnit.Location = new System.Drawing.Point(135, 117);
            this.btnRebootUnit.Name = "btnRebootUnit";
            this.btnRebootUnit.Size = new System.Drawing.Size(118, 28);
            this.btnRebootUnit.TabIndex = 13;
            this.btnRebootUnit.Text = "Reboot Unit";
            this.btnRebootUnit.Click += new System.EventHandler(this.btnRebootUnit_Click);
            // 
            // btnShowDesktop
            // 
            this.btnShowDesktop.Location = new System.Drawing.Point(15, 117);
            this.btnShowDesktop.Name = "btnShowDesktop";
            this.btnShowDesktop.Size = new System.Drawing.Size(99, 28);
            this.btnShowDesktop.TabIndex = 13;
            this.btnShowDesktop.Text = "Show Desktop";
            this.btnShowDesktop.Visible = false;
            this.btnShowDesktop.Click += new System.EventHandler(this.btnShowDesktop_Click);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(33, 17);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(96, 20);
            this.label10.Text = "Panel Name:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbxPanelName
            // 
            this.tbxPanelName.Location = new System.Drawing.Point(135, 15);
            this.tbxPanelName.MaxLength = 15;
            this.tbxPanelName.Name = "tbxPanelName";
            this.tbxPanelName.Size = new System.Drawing.Size(118, 23);
            this.tbxPanelName.TabIndex = 7;
            this.tbxPanelName.TextChanged += new System.EventHandler(this.tbxPanelName_TextChanged);
            this.tbxPanelName.GotFocus += new System.EventHandler(this.tbxPanelName_GotFocus);
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.lblFirmwareVer);
            this.tabPageAbout.Controls.Add(this.lblPanelInformation);
            this.tabPageAbout.Location = new System.Drawing.Point(4, 25);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Size = new System.Drawing.Size(308, 152);
            this.tabPageAbout.Text = " About  ";
            // 
            // lblFirmwareVer
            // 
            this.lblFirmwareVer.Location = new System.Drawing.Point(14, 124);
            this.lblFirmwareVer.Name = "lblFirmwareVer";
            this.lblFirmwareVer.Size = new System.Drawing.Size(277, 20);
            // 
            // lblPanelInformation
            // 
            this.lblPanelInformation.Location = new System.Drawing.Point(14, 16);
            this.lblPanelInformation.Name = "lblPanelInformation";
            this.lblPanelInformation.Size = new System.Drawing.Size(277, 101);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // btnShowHidePanel
            // 
            this.btnShowHidePanel.Location = new System.Drawing.Point(7, 210);
            this.btnShowHidePanel.Name = "btnShowHidePanel";
            this.btnShowHidePanel.Size = new System.Drawing.Size(138, 29);
            this.btnShowHidePanel.TabIndex = 1;
            this.btnShowHidePanel.Text = "Toggle Keyboard";
            this.btnShowHidePanel.Click += new System.EventHandler(this.btnShowHidePanel_Click);
            // 
            // tmrInactiveClose
            // 
            this.tmrInactiveClose.Interval = 1000;
            this.tmrInactiveClose.Tick += new System.EventHandler(this.tmrInactiveClose_Tick);
            // 
            // btnErrors
            // 
            this.btnErrors.Location = new System.Drawing.Point(15, 80);
            this.btnErrors.Name = "btnErrors";
            this.btnErrors.Size = new System.Drawing.Size(99, 28);
            this.btnErrors.TabIndex = 13;
            this.btnErrors.Text = "Error Log";
            this.btnErrors.Click += new System.EventHandler(this.btnErrors_Click);
            // 
            // FormConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(322, 242);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnShowHidePanel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(-1, -1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfigDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormConfigDialog_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormConfigDialog_Closing);
            this.tabControl1.ResumeLayout(false);
            this.tabPageConfigAlarm.ResumeLayout(false);
            this.tabPageConfigCom.ResumeLayout(false);
            this.tabPageConfigGeneral.ResumeLayout(false);
            this.tabPageAbout.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
