namespace AlarmPanelNamespace {
using System;
using System.Drawing;
using System.Windows.Forms;

partial class AlarmPanel: System.Windows.Forms.Form
{
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;



	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	override protected void Dispose( bool disposing )
	{
		if( disposing )
		{
			if ( components != null )
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmPanel));
      this.tmrUpdate = new System.Windows.Forms.Timer();
      this.szTime = new System.Windows.Forms.Label();
      this.szDate = new System.Windows.Forms.Label();
      this.szPanelName = new System.Windows.Forms.Label();
      this.szAlmString = new System.Windows.Forms.Label();
      this.szAlmTimeStamp = new System.Windows.Forms.Label();
      this.btnSnoozeButton = new System.Windows.Forms.Button();
      this.inputPanelMain = new Microsoft.WindowsCE.Forms.InputPanel();
      this.lstAlarms = new System.Windows.Forms.ListBox();
      this.szAlmPointer = new System.Windows.Forms.Label();
      this.pbNextAlarm = new System.Windows.Forms.PictureBox();
      this.ilstButtons = new System.Windows.Forms.ImageList();
      this.pnlButtonBar = new System.Windows.Forms.Panel();
      this.pbConfigure = new System.Windows.Forms.PictureBox();
      this.pbStatus = new System.Windows.Forms.PictureBox();
      this.pbDetails = new System.Windows.Forms.PictureBox();
      this.pbListAlarms = new System.Windows.Forms.PictureBox();
      this.pbPrevAlarm = new System.Windows.Forms.PictureBox();
      this.pbHome = new System.Windows.Forms.PictureBox();
      this.ilstHeader = new System.Windows.Forms.ImageList();
      this.pbComLink = new System.Windows.Forms.PictureBox();
      this.ilstHdrComIcons = new System.Windows.Forms.ImageList();
      this.ilstSnoozeButtons = new System.Windows.Forms.ImageList();
      this.pbSnoozeButton = new System.Windows.Forms.PictureBox();
      this.pbAlarmMuted = new System.Windows.Forms.PictureBox();
      this.pnlStatus = new System.Windows.Forms.Panel();
      this.lstViewPointStatus = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.lblOAT = new System.Windows.Forms.Label();
      this.lblStatusTitle = new System.Windows.Forms.Label();
      this.btnLogoff = new System.Windows.Forms.Button();
      this.lblSnoozeTime = new System.Windows.Forms.Label();
      this.pbHeaderTopBar = new System.Windows.Forms.PictureBox();
      this.pbHeaderBotBar = new System.Windows.Forms.PictureBox();
      this.lblAlarmActive = new System.Windows.Forms.Label();
      this.spCom1 = new System.IO.Ports.SerialPort(this.components);
      this.pnlButtonBar.SuspendLayout();
      this.pnlStatus.SuspendLayout();
      this.SuspendLayout();
      // 
      // tmrUpdate
      // 
      this.tmrUpdate.Interval = 250;
      this.tmrUpdate.Tick += new System.EventHandler( this.tmrUpdate_Tick );
      // 
      // szTime
      // 
      this.szTime.BackColor = System.Drawing.Color.Transparent;
      this.szTime.Location = new System.Drawing.Point(235, 12);
      this.szTime.Name = "szTime";
      this.szTime.Size = new System.Drawing.Size(87, 18);
      this.szTime.Text = "---  ";
      this.szTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // szDate
      // 
      this.szDate.BackColor = System.Drawing.Color.Transparent;
      this.szDate.Location = new System.Drawing.Point(0, 12);
      this.szDate.Name = "szDate";
      this.szDate.Size = new System.Drawing.Size(83, 18);
      this.szDate.Text = " ---";
      // 
      // szPanelName
      // 
      this.szPanelName.BackColor = System.Drawing.Color.Transparent;
      this.szPanelName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
      this.szPanelName.Location = new System.Drawing.Point(83, 12);
      this.szPanelName.Name = "szPanelName";
      this.szPanelName.Size = new System.Drawing.Size(156, 20);
      this.szPanelName.Text = "Status Display";
      this.szPanelName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // szAlmString
      // 
      this.szAlmString.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
      this.szAlmString.ForeColor = System.Drawing.Color.Blue;
      this.szAlmString.Location = new System.Drawing.Point(7, 112);
      this.szAlmString.Name = "szAlmString";
      this.szAlmString.Size = new System.Drawing.Size(308, 33);
      this.szAlmString.Text = "State Unknown";
      this.szAlmString.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // szAlmTimeStamp
      // 
      this.szAlmTimeStamp.BackColor = System.Drawing.Color.Azure;
      this.szAlmTimeStamp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
      this.szAlmTimeStamp.Location = new System.Drawing.Point(7, 83);
      this.szAlmTimeStamp.Name = "szAlmTimeStamp";
      this.szAlmTimeStamp.Size = new System.Drawing.Size(308, 29);
      this.szAlmTimeStamp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // btnSnoozeButton
      // 
      this.btnSnoozeButton.BackColor = System.Drawing.Color.IndianRed;
      this.btnSnoozeButton.Location = new System.Drawing.Point(84, 26);
      this.btnSnoozeButton.Name = "btnSnoozeButton";
      this.btnSnoozeButton.Size = new System.Drawing.Size(154, 24);
      this.btnSnoozeButton.TabIndex = 5;
      this.btnSnoozeButton.Text = "Snooze";
      this.btnSnoozeButton.Visible = false;
      this.btnSnoozeButton.Click += new System.EventHandler( this.btnSnoozeButton_Click );
      // 
      // lstAlarms
      // 
      this.lstAlarms.BackColor = System.Drawing.Color.LightCyan;
      this.lstAlarms.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.lstAlarms.Location = new System.Drawing.Point(3, 65);
      this.lstAlarms.Name = "lstAlarms";
      this.lstAlarms.Size = new System.Drawing.Size(316, 132);
      this.lstAlarms.TabIndex = 2;
      this.lstAlarms.SelectedIndexChanged += new System.EventHandler( this.lstAlarms_SelectedIndexChanged );
      // 
      // szAlmPointer
      // 
      this.szAlmPointer.BackColor = System.Drawing.Color.Azure;
      this.szAlmPointer.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
      this.szAlmPointer.Location = new System.Drawing.Point(7, 145);
      this.szAlmPointer.Name = "szAlmPointer";
      this.szAlmPointer.Size = new System.Drawing.Size(308, 33);
      this.szAlmPointer.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // pbNextAlarm
      // 
      this.pbNextAlarm.BackColor = System.Drawing.Color.Transparent;
      this.pbNextAlarm.Location = new System.Drawing.Point(281, 3);
      this.pbNextAlarm.Name = "pbNextAlarm";
      this.pbNextAlarm.Size = new System.Drawing.Size(36, 36);
      this.pbNextAlarm.Click += new System.EventHandler( this.pbNextAlarm_Click );
      this.pbNextAlarm.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbNextAlarm_MouseDown );
      this.pbNextAlarm.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbNextAlarm_MouseUp );
      // 
      // ilstButtons
      // 
      this.ilstButtons.ImageSize = new System.Drawing.Size(36, 36);
      this.ilstButtons.Images.Clear();
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
      this.ilstButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
      // 
      // pnlButtonBar
      // 
      this.pnlButtonBar.BackColor = System.Drawing.Color.SteelBlue;
      this.pnlButtonBar.Controls.Add(this.pbConfigure);
      this.pnlButtonBar.Controls.Add(this.pbStatus);
      this.pnlButtonBar.Controls.Add(this.pbDetails);
      this.pnlButtonBar.Controls.Add(this.pbListAlarms);
      this.pnlButtonBar.Controls.Add(this.pbNextAlarm);
      this.pnlButtonBar.Controls.Add(this.pbPrevAlarm);
      this.pnlButtonBar.Controls.Add(this.pbHome);
      this.pnlButtonBar.Location = new System.Drawing.Point(0, 200);
      this.pnlButtonBar.Name = "pnlButtonBar";
      this.pnlButtonBar.Size = new System.Drawing.Size(322, 42);
      // 
      // pbConfigure
      // 
      this.pbConfigure.BackColor = System.Drawing.Color.Transparent;
      this.pbConfigure.Location = new System.Drawing.Point(189, 3);
      this.pbConfigure.Name = "pbConfigure";
      this.pbConfigure.Size = new System.Drawing.Size(36, 36);
      this.pbConfigure.Click += new System.EventHandler( this.pbConfigure_Click );
      this.pbConfigure.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbConfigure_MouseDown );
      this.pbConfigure.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbConfigure_MouseUp );
      // 
      // pbStatus
      // 
      this.pbStatus.BackColor = System.Drawing.Color.Transparent;
      this.pbStatus.Location = new System.Drawing.Point(143, 3);
      this.pbStatus.Name = "pbStatus";
      this.pbStatus.Size = new System.Drawing.Size(36, 36);
      this.pbStatus.Click += new System.EventHandler( this.pbStatus_Click );
      this.pbStatus.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbStatus_MouseDown );
      this.pbStatus.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbStatus_MouseUp );
      // 
      // pbDetails
      // 
      this.pbDetails.BackColor = System.Drawing.Color.Transparent;
      this.pbDetails.Location = new System.Drawing.Point(97, 3);
      this.pbDetails.Name = "pbDetails";
      this.pbDetails.Size = new System.Drawing.Size(36, 36);
      this.pbDetails.Click += new System.EventHandler( this.pbDetails_Click );
      this.pbDetails.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbDetails_MouseDown );
      this.pbDetails.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbDetails_MouseUp );
      // 
      // pbListAlarms
      // 
      this.pbListAlarms.BackColor = System.Drawing.Color.Transparent;
      this.pbListAlarms.Location = new System.Drawing.Point(51, 3);
      this.pbListAlarms.Name = "pbListAlarms";
      this.pbListAlarms.Size = new System.Drawing.Size(36, 36);
      this.pbListAlarms.Click += new System.EventHandler( this.pbListAlarms_Click );
      this.pbListAlarms.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbListAlarms_MouseDown );
      this.pbListAlarms.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbListAlarms_MouseUp );
      // 
      // pbPrevAlarm
      // 
      this.pbPrevAlarm.BackColor = System.Drawing.Color.Transparent;
      this.pbPrevAlarm.Location = new System.Drawing.Point(235, 3);
      this.pbPrevAlarm.Name = "pbPrevAlarm";
      this.pbPrevAlarm.Size = new System.Drawing.Size(36, 36);
      this.pbPrevAlarm.Click += new System.EventHandler( this.pbPrevAlarm_Click );
      this.pbPrevAlarm.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbPrevAlarm_MouseDown );
      this.pbPrevAlarm.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbPrevAlarm_MouseUp );
      // 
      // pbHome
      // 
      this.pbHome.BackColor = System.Drawing.Color.Transparent;
      this.pbHome.Location = new System.Drawing.Point(5, 3);
      this.pbHome.Name = "pbHome";
      this.pbHome.Size = new System.Drawing.Size(36, 36);
      this.pbHome.Click += new System.EventHandler( this.pbHome_Click );
      this.pbHome.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbHome_MouseDown );
      this.pbHome.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbHome_MouseUp );
      // 
      // ilstHeader
      // 
      this.ilstHeader.ImageSize = new System.Drawing.Size(10, 20);
      this.ilstHeader.Images.Clear();
      this.ilstHeader.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
      this.ilstHeader.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));
      // 
      // pbComLink
      // 
      this.pbComLink.BackColor = System.Drawing.Color.PaleTurquoise;
      this.pbComLink.Location = new System.Drawing.Point(7, 34);
      this.pbComLink.Name = "pbComLink";
      this.pbComLink.Size = new System.Drawing.Size(36, 10);
      this.pbComLink.Visible = false;
      // 
      // ilstHdrComIcons
      // 
      this.ilstHdrComIcons.ImageSize = new System.Drawing.Size(36, 10);
      this.ilstHdrComIcons.Images.Clear();
      this.ilstHdrComIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
      this.ilstHdrComIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource17"))));
      this.ilstHdrComIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource18"))));
      // 
      // ilstSnoozeButtons
      // 
      this.ilstSnoozeButtons.ImageSize = new System.Drawing.Size(154, 26);
      this.ilstSnoozeButtons.Images.Clear();
      this.ilstSnoozeButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource19"))));
      this.ilstSnoozeButtons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource20"))));
      // 
      // pbSnoozeButton
      // 
      this.pbSnoozeButton.Location = new System.Drawing.Point(84, 31);
      this.pbSnoozeButton.Name = "pbSnoozeButton";
      this.pbSnoozeButton.Size = new System.Drawing.Size(154, 26);
      this.pbSnoozeButton.Visible = false;
      this.pbSnoozeButton.Click += new System.EventHandler( this.pbSnoozeButton_Click );
      this.pbSnoozeButton.MouseDown += new System.Windows.Forms.MouseEventHandler( this.pbSnoozeButton_MouseDown );
      this.pbSnoozeButton.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pbSnoozeButton_MouseUp );
      // 
      // pbAlarmMuted
      // 
      this.pbAlarmMuted.BackColor = System.Drawing.Color.PaleTurquoise;
      this.pbAlarmMuted.Image = ((System.Drawing.Image)(resources.GetObject("pbAlarmMuted.Image")));
      this.pbAlarmMuted.Location = new System.Drawing.Point(53, 28);
      this.pbAlarmMuted.Name = "pbAlarmMuted";
      this.pbAlarmMuted.Size = new System.Drawing.Size(20, 20);
      this.pbAlarmMuted.Visible = false;
      // 
      // pnlStatus
      // 
      this.pnlStatus.BackColor = System.Drawing.Color.Azure;
      this.pnlStatus.Controls.Add(this.lstViewPointStatus);
      this.pnlStatus.Controls.Add(this.lblOAT);
      this.pnlStatus.Controls.Add(this.lblStatusTitle);
      this.pnlStatus.Location = new System.Drawing.Point(3, 65);
      this.pnlStatus.Name = "pnlStatus";
      this.pnlStatus.Size = new System.Drawing.Size(316, 132);
      this.pnlStatus.Visible = false;
      // 
      // lstViewPointStatus
      // 
      this.lstViewPointStatus.Columns.Add(this.columnHeader1);
      this.lstViewPointStatus.Columns.Add(this.columnHeader2);
      this.lstViewPointStatus.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
      this.lstViewPointStatus.FullRowSelect = true;
      this.lstViewPointStatus.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lstViewPointStatus.Location = new System.Drawing.Point(4, 26);
      this.lstViewPointStatus.Name = "lstViewPointStatus";
      this.lstViewPointStatus.Size = new System.Drawing.Size(308, 100);
      this.lstViewPointStatus.TabIndex = 10;
      this.lstViewPointStatus.View = System.Windows.Forms.View.Details;
      this.lstViewPointStatus.SelectedIndexChanged += new System.EventHandler(this.lstViewPointStatus_SelectedIndexChanged);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "ColumnHeader";
      this.columnHeader1.Width = 205;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "ColumnHeader";
      this.columnHeader2.Width = 100;
      // 
      // lblOAT
      // 
      this.lblOAT.BackColor = System.Drawing.Color.Azure;
      this.lblOAT.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.lblOAT.Location = new System.Drawing.Point(223, 8);
      this.lblOAT.Name = "lblOAT";
      this.lblOAT.Size = new System.Drawing.Size(89, 16);
      this.lblOAT.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // lblStatusTitle
      // 
      this.lblStatusTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
      this.lblStatusTitle.Location = new System.Drawing.Point(4, 4);
      this.lblStatusTitle.Name = "lblStatusTitle";
      this.lblStatusTitle.Size = new System.Drawing.Size(231, 20);
      this.lblStatusTitle.Text = "123456789012345678901";
      // 
      // btnLogoff
      // 
      this.btnLogoff.BackColor = System.Drawing.Color.Transparent;
      this.btnLogoff.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
      this.btnLogoff.Location = new System.Drawing.Point(83, 8);
      this.btnLogoff.Name = "btnLogoff";
      this.btnLogoff.Size = new System.Drawing.Size(156, 20);
      this.btnLogoff.TabIndex = 15;
      this.btnLogoff.Text = "user";
      this.btnLogoff.Visible = false;
      this.btnLogoff.Click += new System.EventHandler(this.btnLogoff_Click);
      // 
      // lblSnoozeTime
      // 
      this.lblSnoozeTime.Location = new System.Drawing.Point(84, 32);
      this.lblSnoozeTime.Name = "lblSnoozeTime";
      this.lblSnoozeTime.Size = new System.Drawing.Size(155, 16);
      this.lblSnoozeTime.Text = "----";
      this.lblSnoozeTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.lblSnoozeTime.Visible = false;
      // 
      // pbHeaderTopBar
      // 
      this.pbHeaderTopBar.BackColor = System.Drawing.Color.DarkTurquoise;
      this.pbHeaderTopBar.Image = ((System.Drawing.Image)(resources.GetObject("pbHeaderTopBar.Image")));
      this.pbHeaderTopBar.Location = new System.Drawing.Point(0, 0);
      this.pbHeaderTopBar.Name = "pbHeaderTopBar";
      this.pbHeaderTopBar.Size = new System.Drawing.Size(322, 20);
      // 
      // pbHeaderBotBar
      // 
      this.pbHeaderBotBar.BackColor = System.Drawing.Color.Transparent;
      this.pbHeaderBotBar.Image = ((System.Drawing.Image)(resources.GetObject("pbHeaderBotBar.Image")));
      this.pbHeaderBotBar.Location = new System.Drawing.Point(0, 47);
      this.pbHeaderBotBar.Name = "pbHeaderBotBar";
      this.pbHeaderBotBar.Size = new System.Drawing.Size(322, 17);
      // 
      // lblAlarmActive
      // 
      this.lblAlarmActive.BackColor = System.Drawing.Color.Red;
      this.lblAlarmActive.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
      this.lblAlarmActive.ForeColor = System.Drawing.Color.White;
      this.lblAlarmActive.Location = new System.Drawing.Point(248, 32);
      this.lblAlarmActive.Name = "lblAlarmActive";
      this.lblAlarmActive.Size = new System.Drawing.Size(69, 16);
      this.lblAlarmActive.Text = AlarmPanel.m_strAlarmActive;
      this.lblAlarmActive.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.lblAlarmActive.Visible = false;
      // 
      // spCom1
      // 
      this.spCom1.BaudRate = 19200;
      this.spCom1.ReadBufferSize = 2048;
      this.spCom1.StopBits = System.IO.Ports.StopBits.Two;
      this.spCom1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.spCom1_DataReceived);
      this.spCom1.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(this.spCom1_ErrorReceived);
      // 
      // AlarmPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.Azure;
      this.ClientSize = new System.Drawing.Size(322, 242);
      this.ControlBox = false;
      this.Controls.Add(this.btnLogoff);
      this.Controls.Add(this.lblAlarmActive);
      this.Controls.Add(this.lblSnoozeTime);
      this.Controls.Add(this.pnlStatus);
      this.Controls.Add(this.pbAlarmMuted);
      this.Controls.Add(this.pbSnoozeButton);
      this.Controls.Add(this.pbComLink);
      this.Controls.Add(this.szAlmPointer);
      this.Controls.Add(this.szPanelName);
      this.Controls.Add(this.szAlmString);
      this.Controls.Add(this.szDate);
      this.Controls.Add(this.szTime);
      this.Controls.Add(this.szAlmTimeStamp);
      this.Controls.Add(this.btnSnoozeButton);
      this.Controls.Add(this.lstAlarms);
      this.Controls.Add(this.pnlButtonBar);
      this.Controls.Add(this.pbHeaderTopBar);
      this.Controls.Add(this.pbHeaderBotBar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Location = new System.Drawing.Point(-1, -1);
      this.Name = "AlarmPanel";
      this.Text = "Alarm Panel";
      this.TopMost = true;
      this.Load += new System.EventHandler(this.AlarmPanel_Load);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.AlarmPanel_Paint);
      this.GotFocus += new System.EventHandler(this.AlarmPanel_GotFocus);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AlarmPanel_MouseDown);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.AlarmPanel_Closing);
      this.pnlButtonBar.ResumeLayout(false);
      this.pnlStatus.ResumeLayout(false);
      this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Timer tmrUpdate;
        private Label szTime;
        private Label szPanelName;
        private Button btnSnoozeButton;
        private Label szAlmTimeStamp;
        private Label szAlmString;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanelMain;
        public Label szDate;
        private ListBox lstAlarms;
        private Label szAlmPointer;
        private ImageList ilstButtons;
        private Panel pnlButtonBar;
        private PictureBox pbNextAlarm;
        private ImageList ilstHeader;
        private PictureBox pbHome;
        private PictureBox pbPrevAlarm;
        private PictureBox pbListAlarms;
        private PictureBox pbDetails;
        private PictureBox pbConfigure;
        private PictureBox pbComLink;
        private PictureBox pbStatus;
        private ImageList ilstHdrComIcons;
        private ImageList ilstSnoozeButtons;
        private PictureBox pbSnoozeButton;
        private PictureBox pbAlarmMuted;
        private Panel pnlStatus;
        private Label lblStatusTitle;
        private Label lblSnoozeTime;
        private PictureBox pbHeaderTopBar;
        private PictureBox pbHeaderBotBar;
        private Label lblOAT;
        private Label lblAlarmActive;
        private ListView lstViewPointStatus;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private System.IO.Ports.SerialPort spCom1;
        private Button btnLogoff;
    }
}
