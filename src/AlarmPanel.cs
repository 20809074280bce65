/*
 * Runs an alarm and status display on Windows CE that polls a parent controller over JSON-RPC,
 * shows its advisories and point values, and can drive an external relay board and an internal
 * buzzer. Three worker threads feed the UI: a JSON thread polls about once a second, a serial
 * thread exchanges checksummed frames with the relay board every 2 s, and a buzzer thread pulses
 * the sounder. They share state through fields: workers set flags such as m_bNewAdvisories,
 * m_blConfigChanged, m_blRebootDevice and m_ExitApplication, and the 250 ms tmrUpdate_Tick acts on
 * them on the UI thread. The advisory list, the status point list and the configuration object are
 * locked with Monitor on the objects themselves. The constructor must load pcd.xml and merge the
 * command-line arguments before starting any thread, because every thread reads
 * m_oAlarmPanelConfig from then on.
 */
namespace AlarmPanelNamespace
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;

    using E2Json;
    using Microsoft.WindowsCE.Forms;
    using System.IO.Ports;

    /// <summary>
    /// Alarm Panel
    /// </summary>
    public partial class AlarmPanel : Form
    {
        #region Variables

        /// <summary>
        /// Version that SetFirmwareRev writes to the controller as properties 5022 to 5025 and the
        /// configure dialog shows; a release type other than 'F' also makes the constructor send a
        /// power-up advisory through EMailer.
        /// </summary>
        FirmwareVersion stVersion = new FirmwareVersion(3, 6, 'F', 1);

        /// <summary>
        /// Text shown while an alarm is active.
        /// </summary>
        const string m_strAlarmActive = "*Alarm*";

        /// <summary>
        /// Number of configured status points, read from the controller's property 7012. It sizes
        /// the requests in GetE2StatusPointers and GetE2StatusValues, and a value above zero makes
        /// SetVisible show the status button.
        /// </summary>
        int m_nNumStatusPointers = 0;

        /// <summary>
        /// Configuration object for the panel.
        /// </summary>
        public AlarmPanelConfig m_oAlarmPanelConfig = null;

        /// <summary>
        /// Port we will use to connect to the E2.
        /// </summary>
        int m_iPort = 0;

        /// <summary>
        /// Board type byte taken from byte 3 of the relay board's read-type reply; it keeps 0xff
        /// until such a reply arrives.
        /// </summary>
        byte m_bSerialBoardType = 0xff;

        /// <summary>
        /// DataPoint Class Holding Infromation from one E2.
        /// </summary>
        class DataPoint
        {
            /// <summary>
            /// Point address passed to getPointValues on each status read.
            /// </summary>
            public string m_strDataPointer = null;
            /// <summary>
            /// Readable name of the point. ProcessNewAdvisoryList compares advisory sources against
            /// it when filtering, and the status list falls back to it, colons removed, when
            /// m_strDescription is empty.
            /// </summary>
            public string m_strExpDataPointer = null;
            /// <summary>
            /// Label set on the controller for this point; the status list shows it in the first
            /// column when it is not empty.
            /// </summary>
            public string m_strDescription = null;
            /// <summary>
            /// Last value read by GetE2StatusValues, replaced whole on each poll; its m_nStatus
            /// picks the row color and the sort group in DisplayStatusPointValues.
            /// </summary>
            public PointValue m_stCurrentValue = new PointValue();
        };

        /// <summary>
        /// Run States
        /// </summary>
        enum enumRunStates
        {
            /// <summary>
            /// Starting state, entered again when contact returns after E2Lost or when the host
            /// changes in the dialog; E2Com checks the parent firmware revision here.
            /// </summary>
            PowerUP = 0,
            /// <summary>
            /// Normal polling state: each E2Com call reads panel names, configuration, alarms and
            /// point values, and any failed step drops to E2ReportLost.
            /// </summary>
            E2Connected,
            /// <summary>
            /// Passing state: E2Com posts the com-lost advisory once and moves to E2Lost within the
            /// same call.
            /// </summary>
            E2ReportLost,
            /// <summary>
            /// Contact is down. E2Com stays here while the parent name can't be read, then restarts
            /// at PowerUP; the tick forces the single-alarm view while in this state.
            /// </summary>
            E2Lost,
            /// <summary>
            /// Parent firmware changed since the first read; E2Com sets m_ExitApplication here, and
            /// the next tick closes the form.
            /// </summary>
            ExitingAp
        };

        /// <summary>
        /// Which view fills the middle of the form; SetVisible shows the controls for it and hides
        /// the others.
        /// </summary>
        enum enumDisplayStates
        {
            SingleAlarm,
            AlarmList,
            SystemStatus
        };

        /// <summary>
        /// Set by GetE2ConfigStatus from the controller's changed flag. Unknown also makes
        /// ProcessNewAdvisoryList post a missing-panel advisory and raise the alarm.
        /// </summary>
        enum enumConfigStates
        {
            Unknown,
            Unchanged,
            Changed
        }


        /// <summary>
        /// Step the serial thread sends next. Replies move it forward: ReadBootCode to ReadType to
        /// ReadVer to SetRelays; SetInitalDelay to SetComlossDelay to SetRelays; SetPowerCycle to
        /// SetRelays. SetRelays is sent again on every pass.
        /// </summary>
        enum enumExtDevStates
        {
            ReadType,
            ReadVer,
            SetRelays,
            SetPowerCycle,
            SetInitalDelay,
            SetComlossDelay,
            ReadBootCode
        }

        /// <summary>
        /// Link state of the relay board: Idle allows a send, SentCommand waits for the STX byte of
        /// a reply, and Receiving collects the rest of the frame.
        /// </summary>
        enum SerialStates
        {
            Idle,
            SentCommand,
            Receiving
        }

        /// <summary>
        /// Written by the JSON thread in E2Com and read by the tick to pick the link icon and force
        /// the single-alarm view.
        /// </summary>
        enumRunStates m_eRunState = enumRunStates.PowerUP;

        /// <summary>
        /// Starts in the list view; rows only appear once a poll brings advisories.
        /// </summary>
        enumDisplayStates m_eDisplayState = enumDisplayStates.AlarmList;

        enumConfigStates m_eE2ConfigState = enumConfigStates.Unknown;

        /// <summary>
        /// A new serial thread starts with the boot code read, the same step a lockup falls back
        /// to.
        /// </summary>
        enumExtDevStates m_eExtDevState = enumExtDevStates.ReadBootCode;

        /// <summary>
        /// Captured in the constructor before the name label is made transparent.
        /// </summary>
        Color m_stNameBackColor = Color.Transparent;

        /// <summary>
        /// None, External or Internal: External makes the serial thread close the board's aux
        /// output on alarm, Internal lets the buzzer thread sound.
        /// </summary>
        AudibleAlarmSelect m_eAudAlmSel = AudibleAlarmSelect.None;

        /// <summary>
        /// Remaining snooze in seconds, loaded from unSnoozeDelay when snooze starts and counted
        /// down once per second by tmrUpdate_Tick.
        /// </summary>
        uint m_uiSnoozeTimer = 0;

        /// <summary>
        /// Current string on the date
        /// </summary>
        string m_theDate = "";

        /// <summary>
        /// Time string rebuilt once a second by TimeUpdate_Tick; it also stamps the advisories this
        /// panel makes for itself.
        /// </summary>
        string m_theTime = "";

        /// <summary>
        /// 1-based position of the alarm on screen, -1 when there is none; the list box index is
        /// one less.
        /// </summary>
        int m_iAlarmDisplayed = -1;
        /// <summary>
        /// Number of advisories in the screen list as of the last swap, -1 before the first.
        /// </summary>
        int m_iTotalAlarms = -1;

        /// <summary>
        /// Raw list from the last getAlarmList call; ProcessNewAdvisoryList reads it, clears it and
        /// sets it to null.
        /// </summary>
        List<Advisory> m_lstNewAdvisories = null;
        /// <summary>
        /// Scratch list built by ProcessNewAdvisoryList on each poll and cleared at its end.
        /// </summary>
        List<Advisory> m_lstNewAdvisoriesFiltered = new List<Advisory>();
        /// <summary>
        /// Advisories on screen. The JSON thread replaces its contents and the UI reads them, both
        /// under Monitor on this list.
        /// </summary>
        List<Advisory> m_lstCurrentAdvisories = new List<Advisory>();


        /// <summary>
        /// Set each poll from the kept advisories and by ReportComLost; it drives the blinking
        /// label, the alarm light relay, the aux relay and the buzzer.
        /// </summary>
        bool m_blAlarmActive = false;
        /// <summary>
        /// True while the user has snoozed. New advisories, the count reaching zero, a config
        /// change, a com loss or the alarm ending all clear it.
        /// </summary>
        bool m_blSnoozeActive = false;

        /// <summary>
        /// Flips once a second so the alarm label alternates between its text and blank.
        /// </summary>
        bool m_blAlmToggle = false;
        /// <summary>
        /// Set after each schema check in E2Com and cleared by the tick once it shows the
        /// active-link icon, so the icon marks about one second per poll.
        /// </summary>
        bool m_blComActive = false;

        /// <summary>
        /// True once a frame with a good checksum arrives; cleared when the serial thread stops or
        /// goes back to the boot code read. RebootDevice uses it to choose between reboot.exe and a
        /// board power cycle.
        /// </summary>
        bool m_blExtSerBrdPresent = false;


        /// <summary>
        /// Set by the JSON thread on a firmware change or by the dialog's exit request; the next
        /// tick closes the form.
        /// </summary>
        bool m_ExitApplication = false;
        /// <summary>
        /// Set by the controller's reboot property or the dialog; the next tick calls RebootDevice
        /// and clears it.
        /// </summary>
        bool m_blRebootDevice = false;


        /// <summary>
        /// True when the last poll changed the screen list or ReportComLost added an advisory; the
        /// tick uses it to refill the list, cancel snooze and close an open details dialog.
        /// </summary>
        bool m_bNewAdvisories = false;
        /// <summary>
        /// Set after settings load from the controller or the dialog; the tick then applies them
        /// through ProcessConfigChange.
        /// </summary>
        bool m_blConfigChanged = false;

        /// <summary>
        /// Asks the next status read to fetch readable names for the points; set at start, after
        /// points reload, and when the refresh countdown reaches zero.
        /// </summary>
        bool m_blRefreshStatusPointerStrings = true;
        /// <summary>
        /// Makes the next status redraw clear the list view, so rows are rebuilt after a config
        /// change.
        /// </summary>
        bool m_blRebuildStatusListView = true;
        /// <summary>
        /// Asks the next successful poll to copy the parent's clock; set at start, at each new day
        /// and when an alarm timestamp drifts more than 5 minutes.
        /// </summary>
        bool m_blSyncTimeJson = true;
        /// <summary>
        /// Forces a full configuration read on the next poll even when the controller reports no
        /// change.
        /// </summary>
        bool m_blGetE2ConfigJson = true;
        /// <summary>
        /// Forces SetFirmwareRev on the next connected poll; set after every PowerUP.
        /// </summary>
        bool m_blSetE2RevJson = true;
        /// <summary>
        /// Set by GetE2StatusValues and cleared by DisplayStatusPointValues, so the status panel
        /// redraws only after a new read.
        /// </summary>
        bool m_blNewStatusRead = false;

        /// <summary>
        /// Program Global Variables
        /// </summary>
        public E2Commander m_oE2Cmdr = null;
        /// <summary>
        /// One details dialog shared by alarm details and status point details; since it is reused,
        /// every field it shows is set again before each ShowDialog.
        /// </summary>
        FormAlarmDetails m_oAdvDetails = new FormAlarmDetails();
        FormConfigDialog m_oConfigDialog = new FormConfigDialog();
        FormPasscodeDialog m_oPasscodeDialog = new FormPasscodeDialog();

        /// <summary>
        /// Threads, variables to comunicate and control of them.
        /// </summary>
        Thread m_tJson = null;
        Thread m_tBuzzer = null;
        Thread m_tSerial = null;

        /// <summary>
        /// Asks the next E2Com call to restart at PowerUP; GoConfigure sets it when the host
        /// changes.
        /// </summary>
        bool m_blResetJsonToPowerUp = false;
        /// <summary>
        /// Asks GetE2PanelConfig to push local settings to the controller; it is cleared after
        /// every successful status read, whether or not the push ran.
        /// </summary>
        bool m_blSendConfigToE2Json = false;
        /// <summary>
        /// Asks the serial thread to switch to the power-cycle command on its next pass.
        /// </summary>
        bool m_blSerialReboot = false;
        /// <summary>
        /// Asks the serial thread to resend both watchdog delays, which it starts only from the
        /// SetRelays step.
        /// </summary>
        bool m_blSendSerialConfig = false;

        /// <summary>
        /// False until the serial thread completes a pass, so the missing-board advisory isn't
        /// posted before the board had a chance to answer.
        /// </summary>
        bool m_blSerialRunOnce = false;

        /// <summary>
        /// Boot code from byte 5 of the last boot-code reply.
        /// </summary>
        byte m_bSerialRebootCode = 0;

        string m_szPanelInformation = "Status Display\r\nExample Controls Company\r\nCopyright 2008\r\n";

        /// <summary>
        /// Receive buffer for one frame; the version reply reads up to byte 9, so its frame is at
        /// least 12 bytes, and writes wrap modulo the 25-byte length.
        /// </summary>
        byte[] m_abInputBuffer = new byte[25];

        SerialStates m_eSerState = SerialStates.Idle;
        /// <summary>
        /// Frame layout shared by sends and replies: byte 0 is STX, byte 1 counts the bytes before
        /// the checksum, byte 2 is the command, then data, then a 16-bit sum with the high byte
        /// first.
        /// </summary>
        int COUNT_BYTE = 1;
        int COMMAND_BYTE = 2;
        /// <summary>
        /// Bytes stored so far in the frame being received.
        /// </summary>
        short m_SerBufCnt = 0;
        byte STX = 2;

        /// <summary>
        /// Command codes; a reply repeats its command in byte 2, and ProcessSerialData uses it to
        /// move m_eExtDevState on, except for relay replies.
        /// </summary>
        byte MSG_TYPE_RELAY = 1;
        byte MSG_TYPE_READ_VER = 2;
        byte MSG_TYPE_READ_TYPE = 3;
        byte MSG_TYPE_INITIAL_DELAY = 4;
        byte MSG_TYPE_COMMS_LOSS_DELAY = 5;
        byte MSG_TYPE_READ_BOOT_CODE = 6;
        byte MSG_TYPE_PWR_CYCLE = 0x55;

        /// <summary>
        /// Boot code and power-cycle count from the last boot-code reply; the count comes from
        /// bytes 3 and 4, high byte first.
        /// </summary>
        byte _SerialBootCodeRead = 0;
        ushort _CycleCountRead = 0;

        /// <summary>
        /// Lets the boot code be logged once per run even though it is read again after each
        /// lockup.
        /// </summary>
        bool bootCodeReported = false;

        /// <summary>
        /// Default setting here will be overwritten with E2 configuration download
        /// </summary>
        byte m_bInitialWDDelay = 3;
        /// <summary>
        /// Both delays go out as one byte in their frames, so values above 255 wrap.
        /// </summary>
        byte m_bCommLossWDDelay = 1;
        /// <summary>
        /// Seven characters from the version reply, added to the configure dialog's information
        /// text.
        /// </summary>
        string m_strSerialBoardRev = "";


        /// <summary>
        /// Serial passes in a row spent not Idle; CheckSerialPort treats more than 3 as a lockup.
        /// </summary>
        uint m_uiSerialPortLockedupTimer = 0;
        /// <summary>
        /// Total lockups since start, for the log line.
        /// </summary>
        uint m_uiSerialLockUpCnt = 0;

        /// <summary>
        /// Address of this panel's instance on the controller, formed as unit:0xHEX; all 7000-range
        /// configuration properties and the schedule point hang off it.
        /// </summary>
        string m_szPanelInstanceIdPtr = "";
        /// <summary>
        /// Global data point formed as unit:0xHEX:2048; used in place of the title point when that
        /// one is 0:0x0:0.
        /// </summary>
        string m_szGlobalDataPointer = "";


        /// <summary>
        /// First parent firmware string read; -1 marks that none has been read yet.
        /// </summary>
        string m_strParentVer = "-1";

        /// <summary>
        /// Last state given to SetBuzzerState, so sound starts only on a change from off to on.
        /// </summary>
        bool m_blPrevBuzzerState = false;


        int[,] astSleepTimes = new int[,]
        {
            {10, 990},
            {65, 935},
            {120, 880},
            {175, 825},
            {230, 770},
            {285, 715},
            {340, 660},
            {395, 605},
            {450, 550},
            {500, 500}
        };

        /// <summary>
        /// Set while the configure dialog is open, so the JSON thread skips E2Com but still handles
        /// queued commands.
        /// </summary>
        bool m_blSuspendJson = false;
        /// <summary>
        /// JSON thread passes since the last poll; each pass sleeps 1 s, so it counts roughly
        /// seconds.
        /// </summary>
        int m_nE2ComTimer = 0;
        /// <summary>
        /// Makes the next JSON pass poll at once; true at start and after ProcessE2Commands reports
        /// a sent command.
        /// </summary>
        bool m_blRunComNow = true;

        /// <summary>
        /// Parent unit number filled by getParentCtrlName; it prefixes the instance and global
        /// pointers.
        /// </summary>
        int m_ParentUnitNumber = 0;

        /// <summary>
        /// Lets loss and return of contact each be logged once, on the change only.
        /// </summary>
        bool m_blNetworkDown = false;
        /// <summary>
        /// Seconds left before the next readable-name refresh; counted down by the tick.
        /// </summary>
        int m_iDataPtrStringUpdateTimer = 0;

        string m_strHost = "";

        /// <summary>
        /// Controller and cell names of this panel from getAlarmPanelNames; they address the config
        /// status, version and instance properties.
        /// </summary>
        string m_strAPCtrlName = "";
        string m_strAPCellName = "";

        /// <summary>
        /// PASSCODE argument; the constructor parses it into the config.
        /// </summary>
        string m_strPasscode = "";

        /// <summary>
        /// Folder of pcd.xml and loader.xml; when LOCALDIR isn't given it is the executable's
        /// folder.
        /// </summary>
        string m_strLocalDirectory = "";

        string m_strConfigFile = "pcd.xml";
        string m_szHostCtrlName = "";

        /// <summary>
        /// Result of the schedule point read when night operations is 1; it stays true when the
        /// value can't be read.
        /// </summary>
        public bool m_blTimeScheduleOcc = true;


        /// <summary>
        /// Timestamp of the first advisory in the previous list; a change triggers the clock drift
        /// check.
        /// </summary>
        string m_prevTimeStamp = "";

        /// <summary>
        /// Status points loaded from the controller; both threads lock it with Monitor on the list.
        /// </summary>
        List<DataPoint> m_lstDataPointers = new List<DataPoint>();

        /// <summary>
        /// Value of the title or global point, slot 0 of each status read.
        /// </summary>
        PointValue m_oOAT = new PointValue();

        /// <summary>
        /// Title point from properties 7998 and 7999; its address 0:0x0:0 means none is set.
        /// </summary>
        DataPoint m_oTitlePointer = new DataPoint();

        string szSnoozeText = "";

        /// <summary>
        /// Second and day last seen, so TimeUpdate_Tick rebuilds its strings only when they change.
        /// </summary>
        int m_iLastSec = -1;

        int m_iLastDay = -1;

        /// <summary>
        /// Row made visible when paging the status list; 4 means the first five rows, and paging
        /// moves it 5 at a time.
        /// </summary>
        int m_nStatPtrPage = 4;
        #endregion

        #region Calls to the Windows CE Libraries

        /// <summary>
        /// Native calls from coredll.dll; the two time calls take the SYSTEMTIME struct by
        /// reference.
        /// </summary>
        [DllImport("coredll.dll")]
        static extern void GetLocalTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("coredll.dll")]
        static extern uint SetLocalTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("coredll.dll")]
        extern static uint
        SetSystemMemoryDivision(
        int pages
        );
        [DllImport("coredll.dll")]
        static extern uint
        PlaySound(string wav, IntPtr ptr, uint val);

        #endregion



        #region Overidden/Constructors
        /// <param name="astrArgs">
        /// Command line arguments.
        /// </param>
        public AlarmPanel(string[] astrArgs)
        {
            SetSystemMemoryDivision(255);


            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;

            SetBuzzerState(false);

            m_oConfigDialog.szPanelVersion = "Status Display - Revision: " + stVersion.toString();
            EMailer.m_parent = this;

            m_oE2Cmdr = new E2Commander();


            // Arguments come as KEY=value, split on '=' with exactly two parts required, so a
            // value holding '=' is skipped. Keys are upper-cased and both sides trimmed: " port =
            // 8080 " sets the port to 8080.
            char[] strDlmtr = { '=' };
            uint uiUnitNumber = 0;

            // Parse the arguments.  
            foreach (string strParam in astrArgs)
            {
                string[] astrParts = strParam.Split(strDlmtr);

                if (astrParts.Length == 2)
                {
                    string strArgType = astrParts[0].Trim().ToUpper();
                    string strArgValue = astrParts[1].Trim();

                    switch (strArgType)
                    {
                        // HOST = "JSONRPCHOST"
                        case "HOST":
                            m_strHost = strArgValue;
                            break;

                        // PORT = "portno"
                        case "PORT":
                            // A bad number is ignored and leaves 0, which below means the port
                            // from pcd.xml is used.
                            try
                            {
                                m_iPort = int.Parse(strArgValue);
                            }
                            catch (Exception) { }
                            break;

                        // NUMBER = "###"
                        case "NUMBER":
                            try
                            {
                                uiUnitNumber = uint.Parse(strArgValue);
                            }
                            catch (Exception) { }
                            break;

                        case "PASSCODE":
                            m_strPasscode = strArgValue;
                            break;

                        // Local directory
                        case "LOCALDIR":
                            m_strLocalDirectory = strArgValue;
                            break;

                    }
                }

            }

            // CodeBase gives the assembly path; its folder plus a trailing backslash becomes the
            // base for both XML files.
            if (m_strLocalDirectory.Length == 0)
            {
                m_strLocalDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase) + @"\";
            }

            Utils.szLocalPath = m_strLocalDirectory;

            // When Deserialize gives null, a new AlarmPanelConfig with its defaults is used
            // instead.
            m_oAlarmPanelConfig = (AlarmPanelConfig)Utils.Deserialize(m_strLocalDirectory + m_strConfigFile, typeof(AlarmPanelConfig));
            if (m_oAlarmPanelConfig == null)
            {
                m_oAlarmPanelConfig = new AlarmPanelConfig();
            }


            // A host or port given on the command line wins over the file and is written into the
            // config, so later saves keep it; an empty host or port 0 takes the file's value.
            if (m_strHost.Length == 0)
            {
                m_strHost = m_oAlarmPanelConfig.strHost;
            }
            else
            {
                m_oAlarmPanelConfig.strHost = m_strHost;
            }

            if (m_iPort == 0)
            {
                m_iPort = m_oAlarmPanelConfig.iPort;
            }
            else
            {
                m_oAlarmPanelConfig.iPort = m_iPort;
            }

            // Unit 0 means the argument was absent or unreadable, so the file's unit stays.
            if (uiUnitNumber != 0)
            {
                m_oAlarmPanelConfig.unUnitNumber = uiUnitNumber;
            }

            // The poll rate counts JSON thread passes of about a second each; anything below 5 is
            // raised to 5.
            if (m_oAlarmPanelConfig.unE2PollRate < 5)
            {
                m_oAlarmPanelConfig.unE2PollRate = 5;
            }

            // A missing or empty PASSCODE fails to parse and leaves the passcode from the file.
            try
            {
                m_oAlarmPanelConfig.unPasscode = uint.Parse(m_strPasscode);
            }
            catch
            {
            }

            // Starts the readable-name countdown at the configured number of seconds.
            m_iDataPtrStringUpdateTimer = m_oAlarmPanelConfig.nDataPointerStringRefreshRate;

            m_stNameBackColor = szPanelName.BackColor;

            // Turn Off the input panel if it is still on.
            inputPanelMain.Enabled = false;

            //
            // Set the Button Images all together
            //

            pbPrevAlarm.Image = ilstButtons.Images[0];
            // Each button has a pair in ilstButtons: the even index is its normal image and the
            // next odd index the pressed one set by its MouseDown handler.
            pbNextAlarm.Image = ilstButtons.Images[2];
            pbHome.Image = ilstButtons.Images[4];
            pbListAlarms.Image = ilstButtons.Images[6];
            pbDetails.Image = ilstButtons.Images[8];
            pbConfigure.Image = ilstButtons.Images[10];
            pbStatus.Image = ilstButtons.Images[12];
            // Link icons: index 0 idle, 1 after a poll that reached the schema check, 2 contact
            // lost, as chosen in tmrUpdate_Tick.
            pbComLink.Image = ilstHdrComIcons.Images[0];

            pbSnoozeButton.Image = ilstSnoozeButtons.Images[0];

            szPanelName.BackColor = Color.Transparent;

            // Places the details dialog 32 pixels above the alarm list, centered on the form's
            // width.
            int nInfoTop = lstAlarms.Top - 32;


            int nLeft = this.Width / 2 - m_oAdvDetails.Width / 2;
            Point oPoint = new Point(nLeft, nInfoTop);
            m_oAdvDetails.Location = oPoint;

            this.lstViewPointStatus.HeaderStyle = ColumnHeaderStyle.None;

            // Shows the starting view, the alarm list, and hides the logoff button until a user
            // logs in.
            this.SetVisible();

            // The stored byte maps straight onto the enum: 0 none, 1 external, 2 internal, as
            // GetE2PanelConfig stores them.
            m_eAudAlmSel = (AudibleAlarmSelect)m_oAlarmPanelConfig.bAudibleAlarmSelect;

            // The buzzer thread is started only for internal audible alarms; with audible alarms
            // off the muted icon shows instead.
            if (m_oAlarmPanelConfig.blAudibleAlarmEnable)
            {
                if (m_eAudAlmSel == AudibleAlarmSelect.Internal)
                {
                    StartBuzzerThread();
                }
            }
            else
            {
                pbAlarmMuted.Visible = true;
            }

            // The asset layout puts the source in the headline label, so it uses a smaller regular
            // font.
            if (m_oAlarmPanelConfig.blDisplayAssetAdvisory)
            {
                szAlmString.Font = new Font("Tahoma", 10, FontStyle.Regular); ;
            }
            else
            {
                szAlmString.Font = new Font("Tahoma", 14, FontStyle.Bold); ;
            }

            // The serial thread runs only when the config says a relay board is fitted.
            if (m_oAlarmPanelConfig.blUseExtSerBoard)
            {
                StartSerialThread();
            }

            m_lstCurrentAdvisories.Capacity = 202;
            m_lstNewAdvisoriesFiltered.Capacity = 202;

            // The JSON thread starts after the config is final, because it builds its URL and
            // timeout from it on every pass.
            StartJsonThread();


            // From here tmrUpdate_Tick runs every 250 ms on the UI thread.
            tmrUpdate.Enabled = true;       // Turn on the timer thing.



            // Releases of type 'F' skip the power-up e-mail.
            if (stVersion.m_RelType != 'F')
            {
                sendpowerup();
            }

            Utils.LogError("PowerUP: " + stVersion.toString());
        }

        /// <summary>
        /// Builds a priority-30 advisory with id 1 and hands it to EMailer. The date is MM-DD-YY,
        /// so 5 March 2024 gives 03-05-24, followed by a space and the long time string.
        /// </summary>
        private void sendpowerup()
        {
            DateTime tim = DateTime.Now;

            string szTime = tim.ToLongTimeString();
            string szDate = String.Format("{0:D2}-{1:D2}-{2:D2}", tim.Month, tim.Day, tim.Year - 2000);

            Advisory newAdv = new Advisory();

            newAdv.m_iPrority = 30;
            newAdv.m_strText = "The FSD has powered up";
            newAdv.m_strSource = "";
            newAdv.m_strReportValue = "";
            newAdv.m_strReportLimit = "";
            newAdv.m_iAdvisoryId = 0x01;
            newAdv.m_strEU = "";

            newAdv.m_strTimestamp = szDate + " " + szTime;
            EMailer.SendAdvisory(ref newAdv, true, "");
        }

        /// <summary>
        /// Hides first so the form leaves the screen at once, then stops the serial thread, which
        /// also closes the port, silences and stops the buzzer, and stops the JSON thread; each
        /// stop waits up to 5 s.
        /// </summary>
        private void AlarmPanel_Closing(object sender, CancelEventArgs e)
        {
            TopMost = false;
            this.Hide();

            StopSerialThread();

            SetBuzzerState(false);
            StopBuzzerThread();

            StopJsonThread();
        }
        #endregion

        #region Utility Routines
        /// <summary>
        /// Without a board that answered, runs \Windows\reboot.exe and waits for it to exit; a
        /// missing file or a failed start does nothing. With a board present, sets m_blSerialReboot
        /// so the serial thread sends the power-cycle command on its next pass.
        /// </summary>
        private void RebootDevice()
        {
            if (!m_blExtSerBrdPresent)
            {
                Process spProcess = null;

                if (File.Exists(@"\Windows\reboot.exe"))
                {
                    try
                    {
                        ProcessStartInfo psinfo = new ProcessStartInfo();

                        psinfo.FileName = @"\Windows\reboot.exe";
                        psinfo.UseShellExecute = false;
                        psinfo.WorkingDirectory = @"\Windows";
                        psinfo.Arguments = "";

                        spProcess = Process.Start(psinfo);
                        spProcess.WaitForExit();

                        spProcess = null;
                    }
                    catch
                    {
                        spProcess = null;
                    }
                }
            }
            else
            {
                m_blSerialReboot = true;

            }
        }
        #endregion


        /// <summary>
        /// Serial port Event for serial data being received.
        /// </summary>
        /// <param name="sender">
        /// Sending object.
        /// </param>
        /// <param name="args">
        /// Data Received Event Arguments
        /// </param>
        private void spCom1_DataReceived(object sender, SerialDataReceivedEventArgs args)
        {
            // Runs on the serial port's event thread, and from CheckSerialPortTransaction when the
            // event didn't fire. Reads each pending byte and feeds it to the frame parser; a read
            // timeout is logged and the loop goes on, and any other failure ends the loop quietly.
            try
            {
                while (spCom1.BytesToRead > 0)
                {
                    try
                    {
                        Int32 nByte = spCom1.ReadByte();

                        ProcessSerialByte(nByte);
                    }
                    catch (TimeoutException e)
                    {
                        Utils.LogError("Read timeout on sp1: " + e.ToString());
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only logs; an unanswered transaction is cleared later by the lockup check.
        /// </summary>
        private void spCom1_ErrorReceived(object sender, SerialErrorReceivedEventArgs args)
        {
            Utils.LogError(args.ToString());
        }

        /// <summary>
        /// Frame parser for one byte. After a relay command, bytes 02 04 01 03 00 0A arrive: 02 in
        /// SentCommand starts a frame at count 1, the next five raise it to 6, and 6 equals byte 1
        /// (4) plus 2, so ProcessSerialData runs.
        /// </summary>
        private void ProcessSerialByte(int nByte)
        {

            // Position wraps within the 25-byte buffer.
            int nBufPtr = m_SerBufCnt % m_abInputBuffer.Length;
            byte bInputByte = (byte)nByte;


            switch (m_eSerState)
            {
                // Nothing was asked, so the byte and any others pending are thrown away and
                // logged.
                case SerialStates.Idle:
                    m_SerBufCnt = 0;
                    spCom1.DiscardInBuffer();
                    Utils.LogError("Got extra byte from sp1: " + bInputByte.ToString("X"));
                    break;

                // Bytes before STX are dropped while waiting for a reply to start.
                case SerialStates.SentCommand:
                    if (bInputByte == STX)
                    {
                        m_abInputBuffer[nBufPtr] = bInputByte;
                        m_SerBufCnt++;
                        m_eSerState = SerialStates.Receiving;
                    }
                    break;

                case SerialStates.Receiving:
                    m_abInputBuffer[nBufPtr] = bInputByte;
                    m_SerBufCnt++;

                    // Byte 1 counts the bytes before the two checksum bytes, so the frame is
                    // complete at that count plus 2.
                    if ((m_abInputBuffer[COUNT_BYTE] + 2) == m_SerBufCnt)
                    {
                        ProcessSerialData();
                        m_SerBufCnt = 0;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Checks the checksum and, when it matches, marks the board present and moves
        /// m_eExtDevState on according to the reply's command byte. Either way the link is reset to
        /// Idle, so the next pass can send.
        /// </summary>
        private void ProcessSerialData()
        {
            ushort usSumChkSum = 0;
            ushort usRecvChkSum = 0;

            ushort usCount = m_abInputBuffer[COUNT_BYTE];

            // calculate checksum
            for (byte bC = 0; bC < usCount; bC++)
            {
                // Sum of bytes 0 through count-1, STX included, kept in 16 bits as SendBuffer
                // builds it.
                usSumChkSum += m_abInputBuffer[bC];
            }

            // Received sum sits at bytes count and count+1, high byte first.
            usRecvChkSum = (ushort)(m_abInputBuffer[usCount] << 8);
            usRecvChkSum |= m_abInputBuffer[usCount + 1];

            if (usRecvChkSum == usSumChkSum)
            {
                m_blExtSerBrdPresent = true;
                // Relay replies leave the step at SetRelays, so relays keep being refreshed every
                // pass.
                if (m_abInputBuffer[COMMAND_BYTE] != MSG_TYPE_RELAY)
                {
                    if (m_abInputBuffer[COMMAND_BYTE] == MSG_TYPE_READ_TYPE)
                    {
                        m_bSerialBoardType = m_abInputBuffer[3];
                        m_eExtDevState = enumExtDevStates.ReadVer;
                    }
                    else if (m_abInputBuffer[COMMAND_BYTE] == MSG_TYPE_READ_VER)
                    {
                        m_strSerialBoardRev = "";
                        // Seven characters taken one byte each from byte 3 on.
                        for (int i = 0, j = 3; i < 7; i++, j++)
                        {
                            m_strSerialBoardRev += (((char)m_abInputBuffer[j]).ToString());
                        }

                        m_eExtDevState = enumExtDevStates.SetRelays;
                    }
                    else if (m_abInputBuffer[COMMAND_BYTE] == MSG_TYPE_INITIAL_DELAY)
                    {
                        m_eExtDevState = enumExtDevStates.SetComlossDelay;
                    }
                    else if (m_abInputBuffer[COMMAND_BYTE] == MSG_TYPE_COMMS_LOSS_DELAY)
                    {
                        m_eExtDevState = enumExtDevStates.SetRelays;
                    }
                    else if (m_abInputBuffer[COMMAND_BYTE] == MSG_TYPE_PWR_CYCLE)
                    {
                        m_eExtDevState = enumExtDevStates.SetRelays;
                    }
                    else if (m_abInputBuffer[COMMAND_BYTE] == MSG_TYPE_READ_BOOT_CODE)
                    {
                        // Byte 5 holds the boot code; bytes 3 and 4 the cycle count, high byte
                        // first, so 01 2C gives 300.
                        _SerialBootCodeRead = m_abInputBuffer[5];
                        m_bSerialRebootCode = m_abInputBuffer[5];
                        _CycleCountRead = (ushort)(m_abInputBuffer[3] << 8);
                        _CycleCountRead += m_abInputBuffer[4];

                        if (!bootCodeReported)
                        {
                            Utils.LogError("Boot Code: " + m_bSerialRebootCode.ToString());
                        }

                        bootCodeReported = true;
                        m_eExtDevState = enumExtDevStates.ReadType;
                    }
                }
            }
            else
            {
                Utils.LogError("Serial Port Checksum Error");
            }

            // Runs after a bad checksum too, so the same step is sent again on the next pass.
            ResetSerialPort();
        }

        /// <summary>
        /// Called at the start of each serial pass to catch a transaction that never finished.
        /// </summary>
        void CheckSerialPort()
        {
            if (m_eSerState != SerialStates.Idle)
            {
                // Post-increment: values 0 to 3 pass, so the fifth pass in a row found not Idle,
                // about 10 s at 2 s a pass, resets the port and restarts at the boot code read.
                if (m_uiSerialPortLockedupTimer++ > 3)
                {
                    m_uiSerialLockUpCnt++;
                    ResetSerialPort();
                    Utils.LogError("Serial port Locked up: " + m_uiSerialLockUpCnt.ToString());
                    m_eExtDevState = enumExtDevStates.ReadBootCode;
                }
            }
            else
            {
                m_uiSerialPortLockedupTimer = 0;
            }
        }
        /// <summary>
        /// Runs 2 s after each send and only reports: an unanswered command, an unfinished frame,
        /// or bytes waiting with no event, which it then feeds to the data handler itself.
        /// </summary>
        private void CheckSerialPortTransaction()
        {
            if (m_eSerState == SerialStates.SentCommand)
            {
                if (spCom1.BytesToRead > 0)
                {
                    Utils.LogError("Data event not raised on SP1");
                    spCom1_DataReceived(this, null);
                }
                else
                {
                    Utils.LogError("Serial: Not responding at all: " + m_eExtDevState.ToString());
                }
            }
            else if ((m_eSerState == SerialStates.Receiving) && (m_SerBufCnt > 0))
            {
                Utils.LogError("Serial: incomplete transaction during: " + m_eExtDevState.ToString());
            }
        }

        /// <summary>
        /// Clears both port buffers, the parser count and the lockup count, and returns the link to
        /// Idle.
        /// </summary>
        private void ResetSerialPort()
        {
            spCom1.DiscardOutBuffer();
            spCom1.DiscardInBuffer();

            m_uiSerialPortLockedupTimer = 0;
            m_SerBufCnt = 0;
            m_eSerState = SerialStates.Idle;

            // Reopens the port if it was closed; an open failure here propagates to the caller.
            if (!spCom1.IsOpen)
            {
                spCom1.Open();
            }
        }

        /// <summary>
        /// Fills the last two bytes with the 16-bit sum of the rest, high byte first, then writes
        /// the frame only when Idle. A send during an open transaction is dropped, and the serial
        /// thread tries the same step next pass. Example: 02 04 01 03 sums to 10, giving 00 0A.
        /// </summary>
        private void SendBuffer(ref byte[] buffer)
        {
            ushort chkSum = 0;

            // Count of bytes before the checksum; every builder here sets byte 1 to the same
            // number.
            byte n = (byte)(buffer.Length - 2);    // this is number of data only, not checksum

            for (byte i = 0; i < n; i++)
            {
                chkSum += buffer[i];
            }

            buffer[n] = (byte)((chkSum & 0xFF00) >> 8);
            buffer[n + 1] = (byte)(chkSum & 0x00FF);

            if (m_eSerState == SerialStates.Idle)
            {
                try
                {
                    spCom1.Write(buffer, 0, buffer.Length);
                    // Only a finished write moves to SentCommand; after a write timeout the state
                    // stays Idle.
                    m_eSerState = SerialStates.SentCommand;
                }
                catch (TimeoutException e)
                {
                    Utils.LogError("Write timeout sp1: " + e.ToString());

                }
                catch (InvalidOperationException)
                {
                    // The port is closed, as when it failed to open at start: it is opened again
                    // for the next pass, and meanwhile the board counts as missing.
                    try
                    {
                        spCom1.Open();
                    }
                    catch
                    {
                    }
                }
            }

        }

        /// <summary>
        /// Seven-byte frame: STX, count 5, command, delay high byte always 0, delay low byte, then
        /// the two checksum bytes added by SendBuffer.
        /// </summary>
        private void SetCommLossWDDelay()
        {
            byte[] outBuffer = new byte[7];

            if (outBuffer != null)
            {
                outBuffer[0] = STX;
                outBuffer[COUNT_BYTE] = 5;       // number of data bytes
                outBuffer[COMMAND_BYTE] = MSG_TYPE_COMMS_LOSS_DELAY;
                outBuffer[3] = 0;       // MSB count would alway be zero
                outBuffer[4] = m_bCommLossWDDelay;        // LSB count of the data
                SendBuffer(ref outBuffer);

                outBuffer = null;
            }
        }
        /// <summary>
        /// Same layout as SetCommLossWDDelay, carrying m_bInitialWDDelay.
        /// </summary>
        private void SetInitialWDDelay()
        {
            byte[] outBuffer = new byte[7];

            if (outBuffer != null)
            {
                outBuffer[0] = STX;
                outBuffer[COUNT_BYTE] = 5;       // number of data bytes
                outBuffer[COMMAND_BYTE] = MSG_TYPE_INITIAL_DELAY;
                outBuffer[3] = 0;       // MSB count would alway be zero
                outBuffer[4] = m_bInitialWDDelay;    // LSB count of the data
                SendBuffer(ref outBuffer);

                outBuffer = null;
            }
        }
        /// <summary>
        /// Relay bits: 0x01 drives the alarm light and 0x02 the aux output, so both on sends 3 in a
        /// 6-byte frame.
        /// </summary>
        private void SetExternalRelays(bool blAlarmLight, bool blAuxRelay)
        {
            byte bRelaysValue = 0;

            byte[] outBuffer = new byte[6];

            if (outBuffer != null)
            {
                if (blAlarmLight)
                {
                    bRelaysValue |= 0x01;
                }

                if (blAuxRelay)
                {
                    bRelaysValue |= 0x02;
                }

                outBuffer[0] = STX;
                outBuffer[COUNT_BYTE] = 4;       // number of data bytes
                outBuffer[COMMAND_BYTE] = MSG_TYPE_RELAY;
                outBuffer[3] = bRelaysValue;

                SendBuffer(ref outBuffer);

                outBuffer = null;
            }
        }

        /// <summary>
        /// Command-only frames are 5 bytes: STX, count 3, command and the two checksum bytes.
        /// </summary>
        private void ReadExtBrdVer()
        {
            byte[] outBuffer = new byte[5];

            if (outBuffer != null)
            {
                outBuffer[0] = STX;
                outBuffer[COUNT_BYTE] = 3;       // number of data bytes
                outBuffer[COMMAND_BYTE] = MSG_TYPE_READ_VER;

                SendBuffer(ref outBuffer);

                outBuffer = null;
            }
        }

        /// <summary>
        /// The reply's byte 3 becomes m_bSerialBoardType and the step moves to ReadVer.
        /// </summary>
        private void ReadExtBrdType()
        {
            byte[] outBuffer = new byte[5];

            if (outBuffer != null)
            {
                outBuffer[0] = STX;
                outBuffer[COUNT_BYTE] = 3;       // number of data bytes
                outBuffer[COMMAND_BYTE] = MSG_TYPE_READ_TYPE;

                SendBuffer(ref outBuffer);

                outBuffer = null;
            }
        }

        /// <summary>
        /// The reply gives the cycle count and boot code, then the step moves to ReadType.
        /// </summary>
        private void ReadBootCode()
        {
            byte[] outBuffer = new byte[5];

            if (outBuffer != null)
            {
                outBuffer[0] = STX;
                outBuffer[COUNT_BYTE] = 3;       // number of data bytes
                outBuffer[COMMAND_BYTE] = MSG_TYPE_READ_BOOT_CODE;

                SendBuffer(ref outBuffer);

                outBuffer = null;
            }
        }

        /// <summary>
        /// The reply returns the step to SetRelays.
        /// </summary>
        private void SetPowerCycle()
        {
            byte[] outBuffer = new byte[5];

            if (outBuffer != null)
            {
                outBuffer[0] = STX;
                outBuffer[COUNT_BYTE] = 3;       // number of data bytes
                outBuffer[COMMAND_BYTE] = MSG_TYPE_PWR_CYCLE;

                SendBuffer(ref outBuffer);

                outBuffer = null;
            }
        }
        private void ForceBacklightOn()
        {
        }

        /// <summary>
        /// Sound is started only on a change from off to on; turning off just records the new
        /// state.
        /// </summary>
        private void SetBuzzerState(bool blState)
        {
            if ((m_blPrevBuzzerState != blState))
            {
                if (blState)
                {
                    PlaySound("", IntPtr.Zero, 0);
                }

            }
            m_blPrevBuzzerState = blState;
        }

        #region Serial thread Methods
        /// <summary>
        /// Any earlier serial thread is stopped first, so only one thread drives spCom1. Open
        /// failures are swallowed and the thread still runs; each send then opens the port again.
        /// </summary>
        private void StartSerialThread()
        {
            StopSerialThread();

            // Every fresh start begins with the boot code read and the identify sequence after it.
            m_eExtDevState = enumExtDevStates.ReadBootCode;
            try
            {
                spCom1.Open();
                // Timeouts in milliseconds; the read timeout bounds each ReadByte in the data
                // handler.
                spCom1.WriteTimeout = 500;
                spCom1.ReadTimeout = 600;
            }
            catch
            {
            }

            m_tSerial = new Thread(new ThreadStart(SerialThread));
            m_tSerial.Priority = ThreadPriority.Highest;
            m_tSerial.Start();
        }

        /// <summary>
        /// Clears the present and run-once flags, so ProcessNewAdvisoryList posts no missing-board
        /// advisory until a new thread completes a pass, then closes the port and aborts the
        /// thread, waiting up to 5 s.
        /// </summary>
        private void StopSerialThread()
        {
            m_blSerialRunOnce = false;
            m_blExtSerBrdPresent = false;

            spCom1.Close();

            if (m_tSerial != null)
            {
                try
                {
                    m_tSerial.Abort();
                    m_tSerial.Join(5000); // give it five seconds to die
                }
                catch (ThreadStateException)
                {
                }

                m_tSerial = null;
            }

        }

        /// <summary>
        /// Each pass, every 2 s: checks for lockup, applies a pending reboot or config request,
        /// sends the command for the current step, sleeps, then checks for a reply. Aborting the
        /// thread ends it through the ThreadAbortException catch.
        /// </summary>
        private void SerialThread()
        {
            try
            {
                while (true)
                {
                    CheckSerialPort();

                    // A reboot request wins over a config request; config is started only from
                    // SetRelays, so the identify sequence finishes first.
                    if (m_blSerialReboot)
                    {
                        m_blSerialReboot = false;
                        m_eExtDevState = enumExtDevStates.SetPowerCycle;
                    }
                    else if (m_blSendSerialConfig && m_eExtDevState == enumExtDevStates.SetRelays)
                    {
                        m_blSendSerialConfig = false;
                        m_eExtDevState = enumExtDevStates.SetInitalDelay;
                    }

                    switch (m_eExtDevState)
                    {
                        case enumExtDevStates.SetRelays:
                            {
                                bool blAuxRelay = false;

                                // The aux output follows an active, unsnoozed, enabled alarm set
                                // to External; the alarm light follows m_blAlarmActive alone.
                                if (m_blAlarmActive && m_oAlarmPanelConfig.blAudibleAlarmEnable && !m_blSnoozeActive && (m_eAudAlmSel == AudibleAlarmSelect.External))
                                {
                                    blAuxRelay = true;
                                }

                                SetExternalRelays(m_blAlarmActive, blAuxRelay);
                            }
                            break;
                        case enumExtDevStates.ReadBootCode:
                            // Presence is cleared until the boot-code reply proves the board is
                            // there.
                            m_blExtSerBrdPresent = false;
                            ReadBootCode();
                            break;

                        case enumExtDevStates.ReadType:
                            ReadExtBrdType();
                            break;

                        case enumExtDevStates.ReadVer:
                            ReadExtBrdVer();
                            break;

                        case enumExtDevStates.SetInitalDelay:
                            SetInitialWDDelay();
                            break;
                        case enumExtDevStates.SetComlossDelay:
                            SetCommLossWDDelay();
                            break;

                        case enumExtDevStates.SetPowerCycle:
                            SetPowerCycle();
                            break;
                    }

                    // The wait gives the board 2 s to answer before the transaction check runs.
                    Thread.Sleep(2000);
                    CheckSerialPortTransaction();

                    // Marks that a full pass, including its wait for a reply, has been done.
                    m_blSerialRunOnce = true;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch
            {
            }
        }

        #endregion

        #region Json Thread
        /// <summary>
        /// Start a new Json Thread.  This will stop the old one if it is running.
        /// </summary>
        private void StartJsonThread()
        {
            // Any earlier JSON thread is stopped first, so only one thread polls.
            StopJsonThread();

            m_tJson = new Thread(new ThreadStart(JsonThread));
            m_tJson.Priority = ThreadPriority.Normal;
            m_tJson.Start();
        }

        /// <summary>
        /// Stop JsonThread if it is running.
        /// </summary>
        private void StopJsonThread()
        {
            // Aborts the thread and waits up to 5 s; the thread ends its loop on the abort.
            if (m_tJson != null)
            {
                try
                {
                    m_tJson.Abort();
                    m_tJson.Join(5000); // give it five seconds to die
                }
                catch (ThreadStateException)
                {
                }

                m_tJson = null;
            }
        }

        /// <summary>
        /// Loops about once a second. It rebuilds the URL from config every pass so host, port or
        /// timeout changes apply, polls when due, then always runs queued controller commands and
        /// EMailer. Other errors are swallowed and retried next pass; only an abort ends the loop.
        /// </summary>
        private void JsonThread()
        {
            Json oJson = new Json();
            bool blNotDone = true;

            if (oJson == null) { return; }

            while (blNotDone)
            {
                try
                {

                    String szCtrlUrl = "http://" + m_oAlarmPanelConfig.strHost + ":" + m_oAlarmPanelConfig.iPort.ToString() +
                                        "/" + "JSON-RPC";

                    oJson.SetUrl(szCtrlUrl, m_oAlarmPanelConfig.nHTTPTimeout);

                    // The counter counts passes since the last poll; with a poll rate of 5 it
                    // polls on every fifth pass unless a command forced an earlier one.
                    if (m_blRunComNow || ((m_nE2ComTimer += 1) >= m_oAlarmPanelConfig.unE2PollRate))
                    {
                        if (!m_blSuspendJson)
                        {
                            E2Com(ref oJson);
                        }

                        // The counter resets even while the dialog suspends E2Com, so a skipped
                        // poll waits a full period.
                        m_nE2ComTimer = 0;
                        m_blRunComNow = false;
                    }

                    m_oE2Cmdr.ProcessE2Commands(ref oJson);
                    // A sent command makes the next pass poll at once, so its effect shows without
                    // waiting for the rate.
                    m_blRunComNow = m_oE2Cmdr.CommandSent();

                    // Runs every pass, independent of the poll rate.
                    EMailer.UpdateAdvisorys();  // if one needs to go do stuff

                }
                catch (ThreadAbortException)
                {
                    blNotDone = false;
                }
                catch
                {
                }

                if (blNotDone)
                {
                    Thread.Sleep(1000);
                }
            }

            oJson = null;
        }

        /// <summary>
        /// One poll, run as a small state machine. The while loop reruns the switch after each
        /// continue, so one call can go from PowerUP to E2Connected to E2ReportLost before a break
        /// ends it. Every call first checks the schema and reads the parent name, which picks where
        /// it starts.
        /// </summary>
        private void E2Com(ref Json roJson)
        {
            bool blDone = false;
            bool blError = false;
            bool blNewRev = false;

            // A host change from the dialog restarts the sequence with a new firmware check.
            if (m_blResetJsonToPowerUp)
            {
                m_eRunState = enumRunStates.PowerUP;
                m_blResetJsonToPowerUp = false;
            }

            // Perform a scema check.  This will let us know we are
            // connected.
            int nServerStatus = 0;

            // The result isn't checked; the parent name read below decides whether contact is up.
            roJson.getClientSchema(ref nServerStatus);

            // Set on every poll, even a failing one; the tick shows the active-link icon for it.
            m_blComActive = true;

            // Make sure this thing is running
            m_szHostCtrlName = roJson.getParentCtrlName(ref m_ParentUnitNumber);

            // No parent name reports loss unless already lost; a name while lost restarts at
            // PowerUP. Lost with no name stays E2Lost, which has no case below, so the call ends.
            if ((m_szHostCtrlName == null || m_szHostCtrlName.Length == 0))
            {
                if (m_eRunState != enumRunStates.E2Lost)
                {
                    m_eRunState = enumRunStates.E2ReportLost;
                }
            }
            else if (m_eRunState == enumRunStates.E2Lost)
            {
                m_eRunState = enumRunStates.PowerUP;
            }

            while (!blDone)
            {

                switch (m_eRunState)
                {
                    //
                    // The panel has just been turned on/loaded.  Start off by
                    // checking the E2's firmware revision, then go on with the
                    // new state right away.
                    //
                    case enumRunStates.PowerUP:
                        // The first read stores the revision; a later different one leads to exit.
                        // A failed read reports loss.
                        if (GetE2FirmwareRev(ref roJson, ref blNewRev))
                        {
                            if (blNewRev)
                            {
                                m_eRunState = enumRunStates.ExitingAp;
                            }
                            else
                            {
                                m_eRunState = enumRunStates.E2Connected;
                                m_blSetE2RevJson = true;
                            }
                        }
                        else
                        {
                            m_eRunState = enumRunStates.E2ReportLost;
                        }
                        continue;

                    //
                    // The parent device has a firmware mismatch.  Exit this thing.
                    //
                    case enumRunStates.ExitingAp:
                        // break ends the call; the flag is acted on by the next tick.
                        m_ExitApplication = true;
                        break;

                    //
                    // We are connected and everything is hunky dory.
                    // 
                    // Just repeat what we are already doing.
                    //
                    case enumRunStates.E2Connected:
                        // Names failing to read or coming back empty mark the config Unknown;
                        // ProcessNewAdvisoryList then adds a missing-panel advisory, as long as
                        // the rest of the poll succeeds.
                        blError = !roJson.getAlarmPanelNames(m_oAlarmPanelConfig.unUnitNumber, ref m_strAPCtrlName, ref m_strAPCellName);
                        if (m_strAPCtrlName.Length == 0 || m_strAPCellName.Length == 0)
                        {
                            // Oh Crap.. we couldn't get the UC PLUS CELL.  In this case
                            // we will tell the panel something is wrong...
                            // Set the state to UNKNOWN.
                            m_eE2ConfigState = enumConfigStates.Unknown;
                        }
                        else
                        {
                            // Version is written after every PowerUP and on every poll while the
                            // config state is Unknown.
                            if (m_blSetE2RevJson || m_eE2ConfigState == enumConfigStates.Unknown)
                            {
                                blError = !SetFirmwareRev(ref roJson);
                            }

                            if (!blError)
                            {
                                m_blSetE2RevJson = false;
                                blError = !GetE2PanelConfig(ref roJson);
                            }
                        }

                        // GetTimeScheduleValue returns true on error, unlike the calls around it,
                        // so its result is taken as is.
                        if (m_oAlarmPanelConfig.nNightOperations == 1 && !blError)
                        {
                            blError = GetTimeScheduleValue(ref roJson);
                        }

                        if (!blError)
                        {
                            // An empty string asks for the full alarm list; null means the read
                            // failed.
                            m_lstNewAdvisories = roJson.getAlarmList("");
                            if (m_lstNewAdvisories != null)
                            {
                                m_bNewAdvisories = ProcessNewAdvisoryList();
                            }
                            else
                            {
                                blError = true;
                            }
                        }

                        if (!blError)
                        {
                            blError = !GetE2StatusValues(ref roJson);
                        }

                        // The sync runs once per request; the flag is cleared even when it fails.
                        if (!blError && m_blSyncTimeJson)
                        {
                            blError = !SyncTime(ref roJson);
                            m_blSyncTimeJson = false;
                        }

                        // Any failed step moves to E2ReportLost within this same call.
                        if (blError)
                        {
                            m_eRunState = enumRunStates.E2ReportLost;
                            continue;
                        }
                        else
                        {
                            // Logs the return of contact once, after a poll that fully succeeded.
                            if (m_blNetworkDown)
                            {
                                Utils.LogError("E2 Comm Restored");
                            }
                            m_blNetworkDown = false;
                        }
                        break;

                    //
                    // We just lost contact.  Clear the list and
                    // pop up a Comm lost Marker.  Transition from
                    // E2ReportLost -> E2Lost.
                    //
                    case enumRunStates.E2ReportLost:
                        // A logged-in user is cleared when contact is lost.
                        if (m_oE2Cmdr.UserLoggedIn)
                        {
                            m_oE2Cmdr.ClearActiveUser();
                        }

                        // Puts the com-lost advisory at the top; ReportComLost skips it while one
                        // is already first.
                        ReportComLost();
                        if (!m_blNetworkDown)
                        {
                            Utils.LogError("E2 Comm Lost");
                        }
                        m_blNetworkDown = true;
                        m_eRunState = enumRunStates.E2Lost;
                        break;

                }

                blDone = true;
            }
        }

        /// <summary>
        /// Reads the changed flag, then loads all 41 panel properties when it says Changed or a
        /// full read is pending, or else pushes local settings if the dialog asked for it. Returns
        /// the status read's result, or the result of the push or the point read when those run.
        /// </summary>
        private bool GetE2PanelConfig(ref Json roJson)
        {
            bool blSuccess = false;

            blSuccess = GetE2ConfigStatus(ref roJson);

            if (blSuccess)
            {
                // Unknown only arms a full read for when the state becomes known.
                if (m_eE2ConfigState == enumConfigStates.Unknown)
                {
                    m_blGetE2ConfigJson = true;
                }
                else if (m_eE2ConfigState == enumConfigStates.Changed || m_blGetE2ConfigJson)
                {
                    // Instance pointers are refreshed first, since every property below is
                    // addressed from them.
                    GetPanelInstanceId(ref roJson);

                    // The index in this array is the index into lstPair below: index 7 is property
                    // 7012, the point count, and index 8 is 4096, the panel name.
                    string[] strProps = new string[41];
                    string szTempVal = "";

                    m_blGetE2ConfigJson = false;

                    if (strProps != null)
                    {
                        strProps[0] = m_szPanelInstanceIdPtr + ":" + "7000";
                        strProps[1] = m_szPanelInstanceIdPtr + ":" + "7001";
                        strProps[2] = m_szPanelInstanceIdPtr + ":" + "7002";
                        strProps[3] = m_szPanelInstanceIdPtr + ":" + "7003";
                        strProps[4] = m_szPanelInstanceIdPtr + ":" + "7004";
                        strProps[5] = m_szPanelInstanceIdPtr + ":" + "7005";
                        strProps[6] = m_szPanelInstanceIdPtr + ":" + "7006";
                        strProps[7] = m_szPanelInstanceIdPtr + ":" + "7012";
                        strProps[8] = m_szPanelInstanceIdPtr + ":" + "4096";
                        strProps[9] = m_szPanelInstanceIdPtr + ":" + "7007";
                        strProps[10] = m_szPanelInstanceIdPtr + ":" + "7008";
                        strProps[11] = m_szPanelInstanceIdPtr + ":" + "7009";
                        strProps[12] = m_szPanelInstanceIdPtr + ":" + "7010";
                        strProps[13] = m_szPanelInstanceIdPtr + ":" + "7011";
                        strProps[14] = m_szPanelInstanceIdPtr + ":" + "7013";
                        strProps[15] = m_szPanelInstanceIdPtr + ":" + "7014";
                        strProps[16] = m_szPanelInstanceIdPtr + ":" + "7015";
                        strProps[17] = m_szPanelInstanceIdPtr + ":" + "7016";
                        strProps[18] = m_szPanelInstanceIdPtr + ":" + "7017";
                        strProps[19] = m_szPanelInstanceIdPtr + ":" + "7019";
                        strProps[20] = m_szPanelInstanceIdPtr + ":" + "7020";
                        strProps[21] = m_szPanelInstanceIdPtr + ":" + "7021";
                        strProps[22] = m_szPanelInstanceIdPtr + ":" + "7022";
                        strProps[23] = m_szPanelInstanceIdPtr + ":" + "7023";
                        strProps[24] = m_szPanelInstanceIdPtr + ":" + "7024";
                        strProps[25] = m_szPanelInstanceIdPtr + ":" + "7025";
                        strProps[26] = m_szPanelInstanceIdPtr + ":" + "7026";
                        strProps[27] = m_szPanelInstanceIdPtr + ":" + "7027";
                        strProps[28] = m_szPanelInstanceIdPtr + ":" + "7028";
                        strProps[29] = m_szPanelInstanceIdPtr + ":" + "7029";
                        strProps[30] = m_szPanelInstanceIdPtr + ":" + "7030";
                        strProps[31] = m_szPanelInstanceIdPtr + ":" + "7031";
                        strProps[32] = m_szPanelInstanceIdPtr + ":" + "7032";
                        strProps[33] = m_szPanelInstanceIdPtr + ":" + "7033";
                        strProps[34] = m_szPanelInstanceIdPtr + ":" + "7034";
                        strProps[35] = m_szPanelInstanceIdPtr + ":" + "7035";
                        strProps[36] = m_szPanelInstanceIdPtr + ":" + "7036";
                        strProps[37] = m_szPanelInstanceIdPtr + ":" + "7037";
                        strProps[38] = m_szPanelInstanceIdPtr + ":" + "7038";
                        strProps[39] = m_szPanelInstanceIdPtr + ":" + "7039";
                        strProps[40] = m_szPanelInstanceIdPtr + ":" + "7040";


                        // The reply is read by position, in the order asked.
                        List<PropValuePair> lstPair = roJson.getConfigValues(strProps);
                        if (lstPair != null)
                        {
                            // First we need to lock the configuration from being used
                            // while we are configuring it.
                            Monitor.Enter(m_oAlarmPanelConfig);
                            try
                            {
                                // A passcode that won't parse falls back to 400.
                                szTempVal = lstPair[0].m_strValue.Trim();


                                try
                                {
                                    m_oAlarmPanelConfig.unPasscode = uint.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.unPasscode = 400;
                                }

                                string szTemp = lstPair[1].m_strBinValue.Trim();
                                // 0 is none, 1 external, 2 internal; any other text counts as
                                // none.
                                switch (szTemp)
                                {
                                    case "0":
                                    default:
                                        // none
                                        m_oAlarmPanelConfig.blAudibleAlarmEnable = false;
                                        m_oAlarmPanelConfig.bAudibleAlarmSelect = 0;
                                        break;

                                    case "1":
                                        // external
                                        m_oAlarmPanelConfig.blAudibleAlarmEnable = true;
                                        m_oAlarmPanelConfig.bAudibleAlarmSelect = 1;
                                        break;

                                    case "2":
                                        // Internal
                                        m_oAlarmPanelConfig.blAudibleAlarmEnable = true;
                                        m_oAlarmPanelConfig.bAudibleAlarmSelect = 2;
                                        break;
                                }

                                m_eAudAlmSel = (AudibleAlarmSelect)m_oAlarmPanelConfig.bAudibleAlarmSelect;

                                // A volume that won't parse falls back to 5.
                                szTempVal = lstPair[2].m_strValue.Trim();
                                try
                                {
                                    // BuzzerThread holds the volume to 1 to 10, its row in
                                    // astSleepTimes.
                                    m_oAlarmPanelConfig.uiAlarmVolume = uint.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.uiAlarmVolume = 5;
                                }

                                szTempVal = lstPair[3].m_strValue.Trim();
                                m_oAlarmPanelConfig.unSnoozeDelay = Utils.ParseTimeMin(ref szTempVal, 1800);
                                // Each flag is on only when its value is exactly "1" after
                                // trimming.
                                m_oAlarmPanelConfig.blShowRTNs = (lstPair[4].m_strBinValue.Trim() == "1" ? true : false);
                                m_oAlarmPanelConfig.blShowResets = (lstPair[15].m_strBinValue.Trim() == "1" ? true : false);
                                m_oAlarmPanelConfig.blShowNotices = (lstPair[5].m_strBinValue.Trim() == "1" ? true : false);
                                m_oAlarmPanelConfig.blFilterAdvisories = (lstPair[16].m_strBinValue.Trim() == "1" ? true : false);
                                m_oAlarmPanelConfig.blSortStatusData = (lstPair[17].m_strBinValue.Trim() == "1" ? true : false);
                                m_oAlarmPanelConfig.blDisplayAssetAdvisory = (lstPair[18].m_strBinValue.Trim() == "1" ? true : false);
                                m_oAlarmPanelConfig.blEnableAdvisoryActions = (lstPair[40].m_strBinValue.Trim() == "1" ? true : false);

                                // A filter that won't parse falls back to 0x1E, that is 30;
                                // advisories with a priority at or below the filter are kept.
                                szTempVal = lstPair[6].m_strValue.Trim();
                                try
                                {
                                    m_oAlarmPanelConfig.iPriorityFilter = int.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.iPriorityFilter = 0x1E;
                                }

                                // An empty name becomes "Default".
                                m_oAlarmPanelConfig.strName = lstPair[8].m_strValue.Trim();
                                if (m_oAlarmPanelConfig.strName.Length == 0)
                                {
                                    m_oAlarmPanelConfig.strName = "Default";
                                }

                                szTempVal = lstPair[9].m_strValue.Trim();
                                // The poll rate is stored without the minimum of 5 that the
                                // constructor applies.
                                m_oAlarmPanelConfig.unE2PollRate = (int)Utils.ParseTimeSec(ref szTempVal, 20);
                                m_oAlarmPanelConfig.strDeptTitle = lstPair[10].m_strValue.Trim();
                                szTempVal = lstPair[11].m_strValue.Trim();
                                try
                                {
                                    m_oAlarmPanelConfig.usInitialWDDelay = ushort.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.usInitialWDDelay = 3;
                                }
                                // Narrowed to a byte for the serial frame, so values above 255
                                // wrap.
                                m_bInitialWDDelay = (byte)m_oAlarmPanelConfig.usInitialWDDelay;

                                szTempVal = lstPair[12].m_strValue.Trim();
                                try
                                {
                                    m_oAlarmPanelConfig.usCommLossWDDelay = ushort.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.usCommLossWDDelay = 1;
                                }
                                m_bCommLossWDDelay = (byte)m_oAlarmPanelConfig.usCommLossWDDelay;

                                // Takes effect through ProcessConfigChange, which starts or stops
                                // the serial thread.
                                m_oAlarmPanelConfig.blUseExtSerBoard = ((lstPair[13].m_strBinValue.Trim() == "1") ? true : false);

                                szTempVal = lstPair[14].m_strValue.Trim();
                                try
                                {
                                    // Minutes to seconds, so 5 gives 300 for the tick's countdown;
                                    // a bad value keeps the old rate.
                                    int nMin = int.Parse(szTempVal);
                                    int nSec = nMin * 60;
                                    m_oAlarmPanelConfig.nDataPointerStringRefreshRate = nSec;
                                }
                                catch
                                {
                                }

                                // Parse the timeout value.
                                szTempVal = lstPair[19].m_strValue.Trim();
                                // A result of 0 is replaced by 180 s; the value is then turned
                                // into milliseconds, so 180 becomes 180000 for SetUrl.
                                uint uiHttpTimeout = Utils.ParseTimeSec(ref szTempVal, 0);

                                // if we got an error, use a default.
                                if (uiHttpTimeout == 0)
                                {
                                    uiHttpTimeout = 180;  // 180 seconds.
                                    Utils.LogError("Error Reading E2 config, defaulting http timeout");
                                }
                                // Converts seconds to milliseconds for SetUrl.
                                uiHttpTimeout *= 1000; // convert milliseconds
                                m_oAlarmPanelConfig.nHTTPTimeout = (int)uiHttpTimeout;

                                m_oAlarmPanelConfig.blEnableEmail = ((lstPair[20].m_strBinValue.Trim() == "1") ? true : false);
                                m_oAlarmPanelConfig.stSMTPServerIPAddress = lstPair[21].m_strValue.Trim();

                                szTempVal = lstPair[22].m_strValue.Trim();
                                try
                                {
                                    m_oAlarmPanelConfig.nSMTPServerIPPort = int.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.nSMTPServerIPPort = 25;
                                }
                                m_oAlarmPanelConfig.blSMTPServerReqiresAuthentication = ((lstPair[23].m_strBinValue.Trim() == "1") ? true : false);
                                m_oAlarmPanelConfig.stSMTPUsername = lstPair[24].m_strValue.Trim();
                                m_oAlarmPanelConfig.stSMTPPassword = lstPair[25].m_strValue.Trim();

                                szTempVal = lstPair[26].m_strValue.Trim();
                                m_oAlarmPanelConfig.nEmailSendTimeoutDay
                                    = Utils.ParseTimeMin(ref szTempVal, 1800);

                                szTempVal = lstPair[27].m_strValue.Trim();
                                m_oAlarmPanelConfig.nEmailResendTimeoutDay
                                    = Utils.ParseTimeMin(ref szTempVal, 3600);

                                szTempVal = lstPair[28].m_strValue.Trim();
                                m_oAlarmPanelConfig.nEmailSendTimeoutNight
                                    = Utils.ParseTimeMin(ref szTempVal, 1800);

                                szTempVal = lstPair[29].m_strValue.Trim();
                                m_oAlarmPanelConfig.nEmailResendTimeoutNight
                                    = Utils.ParseTimeMin(ref szTempVal, 3600);

                                szTempVal = lstPair[30].m_strBinValue.Trim();
                                try
                                {
                                    m_oAlarmPanelConfig.nNightOperations
                                        = uint.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.nNightOperations = 0;
                                }

                                szTempVal = lstPair[31].m_strBinValue.Trim();
                                try
                                {
                                    m_oAlarmPanelConfig.nUseNightOn
                                        = uint.Parse(szTempVal);
                                }
                                catch
                                {
                                    m_oAlarmPanelConfig.nUseNightOn = 0;
                                }

                                szTempVal = lstPair[32].m_strValue.Trim();

                                {
                                    // Treated as seconds since midnight: 23400 gives 6 hours and
                                    // (23400 - 21600) / 60 = 30 minutes.
                                    int nCalculatedSec = (int)Utils.ParseTimeMin(ref szTempVal, 0);
                                    int nHour = nCalculatedSec / 3600;
                                    int nMinutes = (nCalculatedSec - nHour * 3600) / 60;

                                    m_oAlarmPanelConfig.oNightStartTime = new TimeOfDay(new TimeSpan(nHour, nMinutes, 0));

                                    szTempVal = lstPair[33].m_strValue.Trim();

                                    nCalculatedSec = (int)Utils.ParseTimeMin(ref szTempVal, 0);
                                    nHour = nCalculatedSec / 3600;
                                    nMinutes = (nCalculatedSec - nHour * 3600) / 60;

                                    m_oAlarmPanelConfig.oNightEndTime = new TimeOfDay(new TimeSpan(nHour, nMinutes, 0));

                                    // Day and night e-mail addresses are stored as given, trimmed.
                                    m_oAlarmPanelConfig.stDayEmailAddress1
                                        = lstPair[34].m_strValue.Trim();
                                    m_oAlarmPanelConfig.stDayEmailAddress2
                                        = lstPair[35].m_strValue.Trim();
                                    m_oAlarmPanelConfig.stDayEmailAddress3
                                        = lstPair[36].m_strValue.Trim();
                                    m_oAlarmPanelConfig.stNightEmailAddress1
                                        = lstPair[37].m_strValue.Trim();
                                    m_oAlarmPanelConfig.stNightEmailAddress2
                                        = lstPair[38].m_strValue.Trim();
                                    m_oAlarmPanelConfig.stNightEmailAddress3
                                        = lstPair[39].m_strValue.Trim();

                                    blSuccess = true;

                                    // Saved without message boxes, since this runs on the JSON
                                    // thread.
                                    SaveConfigData(false);

                                    // The tick applies the new settings, and the serial thread
                                    // resends both watchdog delays once it reaches SetRelays.
                                    m_blConfigChanged = true;
                                    m_blSendSerialConfig = true;
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // Now done configuring if we exit this loop.
                                Monitor.Exit(m_oAlarmPanelConfig);
                            }

                            // The point count is read after the lock is released; a value that
                            // won't parse counts as 0.
                            szTempVal = lstPair[7].m_strValue.Trim();

                            try
                            {
                                m_nNumStatusPointers = int.Parse(szTempVal);
                            }
                            catch
                            {
                                m_nNumStatusPointers = 0;
                            }

                            // Points reload only when some are configured; the names are fetched
                            // again on the next status read.
                            if (m_nNumStatusPointers > 0)
                            {
                                blSuccess = GetE2StatusPointers(ref roJson);

                                m_blRefreshStatusPointerStrings = true;
                            }
                            // No pointers, or a failed read of their table, which sets the
                            // count to 0, drops the points loaded before too, since the status
                            // read sizes its request by the count.
                            if (m_nNumStatusPointers <= 0)
                            {
                                Monitor.Enter(m_lstDataPointers);
                                m_lstDataPointers.Clear();
                                Monitor.Exit(m_lstDataPointers);
                            }
                        }

                        strProps = null;

                        szTempVal = null;
                        if (lstPair != null)
                        {
                            lstPair.Clear();
                        }
                        lstPair = null;

                    }
                }
                else if (m_blSendConfigToE2Json)
                {
                    blSuccess = SetE2PanelConfig(ref roJson);
                }
                // Cleared after every successful status read, so a pending push runs at most once.
                m_blSendConfigToE2Json = false;
            }

            return blSuccess;
        }

        /// <returns>true if the time schedule could not be read.</returns>
        private bool GetTimeScheduleValue(ref Json roJson)
        {
            bool blError = false;
            string[] astrPoints = new string[1];

            if (astrPoints != null)
            {
                List<PointValue> lstValues = null;

                // Property 1 of the panel instance; a raw value of 0 means unoccupied. An empty
                // reply list lands in the catch, counts as occupied and isn't an error.
                astrPoints[0] = m_szPanelInstanceIdPtr + ":" + "1";

                lstValues = roJson.getPointValues(astrPoints);

                if (lstValues == null)
                {
                    blError = true;
                }
                else
                {
                    try
                    {
                        m_blTimeScheduleOcc = (lstValues[0].m_nRawVal == 0) ? false : true;

                        blError = false;
                    }
                    catch
                    {
                        m_blTimeScheduleOcc = true;
                    }
                }

                astrPoints = null;
                lstValues = null;
            }

            return blError;
        }

        /// <summary>
        /// Two reads. First, 2N+2 properties from 7998 up, taken in pairs: 7998 and 7999 are the
        /// title point and its label, then one address and label pair per point, so N = 3 asks for
        /// 7998 to 8005. Second, N readable names from 7100 up, stored only when their count
        /// matches the points loaded.
        /// </summary>
        private bool GetE2StatusPointers(ref Json roJson)
        {
            bool blSuccess = false;

            // With N points this is 2N+2 slots.
            string[] strProps = new string[(m_nNumStatusPointers * 2) + 2];
            if (strProps != null)
            {
                List<PropValuePair> lstPair = null;

                string szBase = m_szPanelInstanceIdPtr;
                uint uiOffset = 7998;

                for (uint uiName = 0; uiName < ((m_nNumStatusPointers * 2) + 2); uiName++)
                {
                    strProps[uiName] = szBase + ":" + uiOffset.ToString();
                    uiOffset++;
                }

                lstPair = roJson.getConfigValues(strProps);
                if (lstPair == null)
                {
                    blSuccess = false;
                    m_nNumStatusPointers = 0;
                }
                else
                {
                    Monitor.Enter(m_lstDataPointers);
                    try
                    {
                        m_lstDataPointers.Clear();

                        if (m_lstDataPointers != null)
                        {
                            //
                            // For now the OAT pointer.
                            //
                            m_oTitlePointer.m_strDataPointer = lstPair[0].m_strValue;
                            // Title point comes from the first pair and isn't added to the list.
                            m_oTitlePointer.m_strDescription = lstPair[1].m_strValue;

                            for (int i = 2; i < ((m_nNumStatusPointers * 2) + 2); i++)
                            {
                                //
                                // Now the rest.
                                //
                                DataPoint newPoint = new DataPoint();
                                // i advances two places per loop, once here and once in the for.
                                newPoint.m_strDataPointer = lstPair[i++].m_strValue;
                                newPoint.m_strDescription = lstPair[i].m_strValue;

                                m_lstDataPointers.Add(newPoint);

                            }
                            blSuccess = true;
                        }
                        else
                        {
                            blSuccess = false;
                        }
                    }
                    catch
                    {
                        blSuccess = false;
                    }
                    finally
                    {
                        Monitor.Exit(m_lstDataPointers);
                    }
                }

                strProps = null;
                lstPair = null;
            }

            // Runs even after a failed first read, then with a count of 0 and an empty request.
            string[] Expnames = new string[m_nNumStatusPointers];

            if (Expnames != null)
            {
                string szBase = m_szPanelInstanceIdPtr;
                uint uiOffset = 7100;

                for (uint uiName = 0; uiName < m_nNumStatusPointers; uiName++)
                {
                    Expnames[uiName] = szBase + ":" + uiOffset.ToString();
                    uiOffset++;
                }

                List<PropValuePair> NameList = roJson.getConfigValues(Expnames);

                // First we need to lock the configuration from being used
                // while we are configuring it.
                Monitor.Enter(m_lstDataPointers);

                // A null reply marks failure; a count that doesn't match leaves the names as they
                // were and the result unchanged.
                if (NameList == null)
                {
                    blSuccess = false;
                }
                else if (NameList.Count == m_lstDataPointers.Count)
                {
                    for (int i = 0; i < m_lstDataPointers.Count; i++)
                    {
                        m_lstDataPointers[i].m_strExpDataPointer = NameList[i].m_strValue;
                    }
                    blSuccess = true;
                }
                Monitor.Exit(m_lstDataPointers);
                NameList = null;
                Expnames = null;
            }

            return blSuccess;
        }

        /// <summary>
        /// Logs in as the panel service user, writes local settings to the same property numbers
        /// GetE2PanelConfig reads (7001 to 7006, 7014 to 7017, and 4096 for the name), then logs
        /// out and clears the active user. A nonzero login status returns true with nothing
        /// written.
        /// </summary>
        private bool SetE2PanelConfig(ref Json roJson)
        {
            bool blSuccess = false;

            int nStatusLoggedInUser = 0;

            // The service password comes from Utils.CalculateSalPassword on each call.
            string szPassword = Utils.CalculateSalPassword();
            int nAccessLevel = 0;
            int nSessionTimeout = 0;

            blSuccess = roJson.clientLogin(ref nStatusLoggedInUser,
                                            "PANELSVC",
                                            szPassword,
                                            ref nAccessLevel,
                                            ref nSessionTimeout);
            if (!blSuccess)
            {
                return false;
            }

            // Nonzero status ends here with success and no write.
            if (nStatusLoggedInUser != 0)
            {
                return true;
            }

            List<PropValuePair> lstPair = new List<PropValuePair>();

            if (lstPair != null)
            {
                // First we need to lock the configuration from being used
                // while we are reading it so we don't bugger the livedata
                Monitor.Enter(m_oAlarmPanelConfig);
                try
                {
                    //
                    // Set the Audible Alarm Enable Flag for the E2
                    //
                    string szCtrl;
                    PropValuePair newPair;
                    uint uiHour;
                    uint uiMin;

                    szCtrl = m_szPanelInstanceIdPtr;

                    newPair = new PropValuePair();

                    // Audible select goes back as 0, 1 or 2, the same codes read at index 1.
                    newPair.m_strProp = szCtrl + ":" + 7001;
                    switch (m_eAudAlmSel)
                    {
                        case AudibleAlarmSelect.None:
                            newPair.m_strBinValue = "0";
                            break;

                        case AudibleAlarmSelect.External:
                            newPair.m_strBinValue = "1";
                            break;

                        case AudibleAlarmSelect.Internal:
                            newPair.m_strBinValue = "2";
                            break;
                    }

                    lstPair.Add(newPair);


                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7002;
                    newPair.m_strValue = m_oAlarmPanelConfig.uiAlarmVolume.ToString();

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7003;

                    // Seconds to h:m with no padding, so 3900 gives "1:5".
                    uiHour = m_oAlarmPanelConfig.unSnoozeDelay / 3600;

                    uiMin = (m_oAlarmPanelConfig.unSnoozeDelay - (uiHour * 3600)) / 60;
                    newPair.m_strValue = uiHour.ToString() + ":" + uiMin.ToString();

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7004;
                    newPair.m_strBinValue = m_oAlarmPanelConfig.blShowRTNs ? "1" : "0";

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7014;
                    newPair.m_strBinValue = m_oAlarmPanelConfig.blShowResets ? "1" : "0";

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7015;
                    newPair.m_strBinValue = m_oAlarmPanelConfig.blFilterAdvisories ? "1" : "0";

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7005;
                    newPair.m_strBinValue = m_oAlarmPanelConfig.blShowNotices ? "1" : "0";

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7016;
                    newPair.m_strBinValue = m_oAlarmPanelConfig.blSortStatusData ? "1" : "0";

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7017;
                    newPair.m_strBinValue = m_oAlarmPanelConfig.blDisplayAssetAdvisory ? "1" : "0";

                    lstPair.Add(newPair);

                    newPair = new PropValuePair();

                    newPair.m_strProp = szCtrl + ":" + 7006;
                    newPair.m_strValue = m_oAlarmPanelConfig.iPriorityFilter.ToString();

                    lstPair.Add(newPair);


                    // The name is sent only when it differs from the cell name read from the
                    // controller; on success the cell name is updated to it.
                    if (String.Compare(m_strAPCellName, m_oAlarmPanelConfig.strName) != 0)
                    {
                        newPair = new PropValuePair();

                        newPair.m_strProp = szCtrl + ":" + 4096;
                        newPair.m_strValue = m_oAlarmPanelConfig.strName;

                        lstPair.Add(newPair);
                    }
                }
                catch
                {
                }
                finally
                {
                    // Now done configuring if we exit this loop.
                    Monitor.Exit(m_oAlarmPanelConfig);
                }

                // Any nonempty result string counts as success.
                string szResult = roJson.setConfigValues(lstPair);
                if (szResult != null && szResult.Length > 0)
                {
                    if (String.Compare(m_strAPCellName, m_oAlarmPanelConfig.strName) != 0)
                    {
                        m_strAPCellName = m_oAlarmPanelConfig.strName;
                    }

                    blSuccess = true;
                }

                lstPair.Clear();
                lstPair = null;
            }

            if (blSuccess)
            {
                // Logout runs only after a successful write; its result becomes the method's
                // result.
                blSuccess = roJson.clientLogout(ref nStatusLoggedInUser);
                m_oE2Cmdr.ClearActiveUser();
            }

            return blSuccess;
        }

        /// <summary>
        /// Reads properties 7090 and 7091 of the panel cell. 7091 equal to "1" requests a reboot
        /// and counts as unchanged; otherwise 7090 of "1", "0" or anything else gives Changed,
        /// Unchanged or Unknown.
        /// </summary>
        private bool GetE2ConfigStatus(ref Json roJson)
        {
            bool blSuccess = false;

            string[] strProps = new string[2];
            string szTempVal = "";

            if (strProps != null)
            {
                // Addressed by controller and cell name, so this works before the instance pointer
                // is known.
                strProps[0] = m_strAPCtrlName + ":" + m_strAPCellName + ":7090";
                strProps[1] = m_strAPCtrlName + ":" + m_strAPCellName + ":7091";

                List<PropValuePair> lstPair = roJson.getConfigValues(strProps);

                if (lstPair != null && lstPair.Count > 0)
                {
                    szTempVal = lstPair[1].m_strBinValue.Trim();

                    // The reboot request is checked first and, when set, the changed flag isn't
                    // read.
                    if (szTempVal == "1")
                    {
                        // Reboot the device.
                        m_blRebootDevice = true;
                        m_eE2ConfigState = enumConfigStates.Unchanged;
                    }
                    else
                    {

                        szTempVal = lstPair[0].m_strBinValue.Trim();

                        if (szTempVal == "1")
                        {
                            m_eE2ConfigState = enumConfigStates.Changed;
                        }
                        else if (szTempVal == "0")
                        {
                            m_eE2ConfigState = enumConfigStates.Unchanged;
                        }
                        else
                        {
                            m_eE2ConfigState = enumConfigStates.Unknown;
                        }
                    }

                    blSuccess = true;

                }
                strProps = null;
                if (lstPair != null)
                {
                    lstPair.Clear();
                }
                lstPair = null;
            }

            return blSuccess;
        }

        /// <summary>
        /// Reads property 4101 from the panel cell and from the GLOBAL DATA cell and writes each in
        /// hex after the parent unit: 26 with unit 1 gives 1:0x1A, and 1:0x1A:2048 for the global
        /// pointer. A null reply empties the panel pointer and keeps the old global one.
        /// </summary>
        private bool GetPanelInstanceId(ref Json roJson)
        {
            List<PropValuePair> lstPair = null;
            string[] astrTable = new string[2];

            astrTable[0] = m_strAPCtrlName + ":" + m_strAPCellName + ":4101";
            astrTable[1] = m_strAPCtrlName + ":" + "GLOBAL DATA" + ":4101";

            lstPair = roJson.getConfigValues(astrTable);
            if (lstPair == null)
            {
                m_szPanelInstanceIdPtr = "";
            }
            else
            {
                // Convert.ToUInt32 throws on text that isn't a number, and the caller's catch then
                // ends the config read.
                uint uiVal = Convert.ToUInt32(lstPair[0].m_strValue);
                string szHex = "0x" + uiVal.ToString("X");
                m_szPanelInstanceIdPtr = m_ParentUnitNumber.ToString() + ":" + szHex;

                uiVal = Convert.ToUInt32(lstPair[1].m_strValue);
                szHex = "0x" + uiVal.ToString("X");
                m_szGlobalDataPointer = m_ParentUnitNumber.ToString() + ":" + szHex + ":2048";
            }
            return false;
        }

        /// <summary>
        /// Asks for 1 + N values in one call: slot 0 is the title point, or the global pointer when
        /// the title is 0:0x0:0, then the points in list order. Results map back by position. Holds
        /// the point list lock for the whole exchange so the UI can't read half-updated values.
        /// </summary>
        private bool GetE2StatusValues(ref Json roJson)
        {
            bool blSuccess = false;
            bool blUpdateStrings = m_blRefreshStatusPointerStrings;

            // One slot for the title or global point plus one per configured point.
            string[] strPoints = new string[1 + m_nNumStatusPointers];
            if (strPoints != null)
            {
                // This is always the first one.
                if (m_oTitlePointer.m_strDataPointer != "0:0x0:0")
                {
                    strPoints[0] = m_oTitlePointer.m_strDataPointer;
                }
                else
                {
                    strPoints[0] = m_szGlobalDataPointer;
                }


                try
                {
                    Monitor.Enter(m_lstDataPointers);

                    // Populate from the List.
                    for (int n = 0; n < m_lstDataPointers.Count; n++)
                    {
                        // Slots follow list order, which is how the values are mapped back below.
                        strPoints[n + 1] = m_lstDataPointers[n].m_strDataPointer;
                    }

                    List<PointValue> lstvalues = roJson.getPointValues(strPoints);
                    if (lstvalues != null && lstvalues.Count > 0)
                    {
                        if (lstvalues.Count >= 1)
                        {
                            m_oOAT = lstvalues[0];

                            int i = 0;
                            for (int n = 1; n < lstvalues.Count; n++)
                            {
                                // Value n goes to point n-1.
                                m_lstDataPointers[i].m_stCurrentValue = lstvalues[n];
                                i++;
                            }

                            if ((blUpdateStrings) && (lstvalues.Count > 1))
                            {
                                // Readable names are fetched for the same slots when a refresh is
                                // pending; the first string belongs to slot 0 and is skipped.
                                List<PointerStringPair> lstStrings = roJson.getStringsForPointers(strPoints);
                                if (lstStrings.Count - 1 == m_lstDataPointers.Count)
                                {
                                    int n = 0;
                                    // Populate from the List.
                                    for (int x = 1; x < lstStrings.Count; x++)
                                    {
                                        m_lstDataPointers[n].m_strExpDataPointer = lstStrings[x].m_strString;
                                        n++;
                                    }

                                    // The refresh flag clears only after one name per point came
                                    // back, so a short reply is retried on the next poll.
                                    m_blRefreshStatusPointerStrings = false;
                                }
                            }
                            lstvalues = null;
                        }

                        blSuccess = true;
                        // Tells the tick to redraw the status panel.
                        m_blNewStatusRead = true;
                    }

                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(m_lstDataPointers);
                }

                strPoints = null;
            }

            return blSuccess;
        }


        /// <summary>
        /// Sets the device clock from the parent's current time; a failed read counts as lost
        /// contact in E2Com.
        /// </summary>
        private bool SyncTime(ref Json roJson)
        {
            bool blSuccess = false;
            SYSTEMTIME stTime = new SYSTEMTIME();

            blSuccess = roJson.getParentCurrentTime(ref stTime);

            if (blSuccess)
            {
                SetLocalTime(ref stTime);
            }

            return blSuccess;
        }

        /// <summary>
        /// Same login and logout pattern as SetE2PanelConfig; writes the four version fields to
        /// properties 5022 to 5025 of the panel cell, so version 3.6 'F' 1 writes 3, 6, F and 1.
        /// </summary>
        private bool SetFirmwareRev(ref Json roJson)
        {
            bool blSuccess = false;

            int nStatusLoggedInUser = 0;
            string szPassword = Utils.CalculateSalPassword();
            int nAccessLevel = 0;
            int nSessionTimeout = 0;

            blSuccess = roJson.clientLogin(ref nStatusLoggedInUser,
                                            "PANELSVC",
                                            szPassword,
                                            ref nAccessLevel,
                                            ref nSessionTimeout);
            if (!blSuccess)
            {
                return false;
            }

            // Nonzero status ends here with success and no write.
            if (nStatusLoggedInUser != 0)
            {
                return true;
            }

            List<PropValuePair> lstPair = new List<PropValuePair>();

            if (lstPair != null)
            {
                string szPoint = m_strAPCtrlName + ":" + m_strAPCellName;
                PropValuePair newPair = new PropValuePair();

                // Version properties are addressed by controller and cell name.
                newPair.m_strProp = szPoint + ":" + 5022;
                newPair.m_strValue = stVersion.m_Major.ToString();

                lstPair.Add(newPair);

                newPair = new PropValuePair();

                newPair.m_strProp = szPoint + ":" + 5023;
                newPair.m_strValue = stVersion.m_Minor.ToString();

                lstPair.Add(newPair);

                newPair = new PropValuePair();

                newPair.m_strProp = szPoint + ":" + 5024;
                newPair.m_strValue =  stVersion.m_RelType.ToString(); 

                lstPair.Add(newPair);

                newPair = new PropValuePair();

                newPair.m_strProp = szPoint + ":" + 5025;
                newPair.m_strValue = stVersion.m_ReleaseNum.ToString () ;

                lstPair.Add(newPair);
    

                string szResult = roJson.setConfigValues(lstPair);
                if (szResult != null && szResult.Length > 0)
                {
                    blSuccess = true;
                }

                lstPair.Clear();
                lstPair = null;
            }

            if (blSuccess)
            {
                blSuccess = roJson.clientLogout(ref nStatusLoggedInUser);
                m_oE2Cmdr.ClearActiveUser();
            }


            return blSuccess;
        }

        /// <summary>
        /// True when a nonempty version string came back. The first string read is kept for the
        /// whole run; rblRevChanged is set only when a later one differs and is never cleared here.
        /// </summary>
        private bool GetE2FirmwareRev(ref Json roJson, ref bool rblRevChanged)
        {
            bool blSuccess = false;
            string szTempVal = roJson.getParentCtrlVersion();

            if (szTempVal != null && szTempVal.Length > 0)
            {
                if (m_strParentVer == "-1")
                {
                    m_strParentVer = szTempVal;
                }
                else if (String.Compare(m_strParentVer, szTempVal) != 0)
                {
                    rblRevChanged = true;
                }
                blSuccess = true;
            }

            return blSuccess;
        }

        #endregion

        #region Specialized Advisory Methods
        /// <summary>
        /// Puts a priority-0 failing advisory with id 0 at the top of the screen list, raises the
        /// alarm, cancels snooze, shows it as #1 and e-mails it. The next successful poll replaces
        /// the whole list, which drops it.
        /// </summary>
        private void ReportComLost()
        {
            // Id 0 at the top means the com-lost advisory is already there, so repeats are
            // skipped.
            if ((m_lstCurrentAdvisories.Count > 0) &&
                (m_lstCurrentAdvisories[0].m_iAdvisoryId == 0))
            {
                return;
            }

            Advisory newAdv = new Advisory();
            if (newAdv != null)
            {

                newAdv.m_iAdvisoryId = 0;
                newAdv.m_bFail = true;
                newAdv.m_iPrority = 0;
                newAdv.m_strState = "FAIL ";
                newAdv.m_strText = "Network Down/Com Lost";

                // Always use local comp time.
                newAdv.m_strTimestamp = m_theDate + " " + m_theTime;
                newAdv.m_strSource = "E2 at: " + m_oAlarmPanelConfig.strHost +
                    ":" + m_oAlarmPanelConfig.iPort.ToString();

                Monitor.Enter(m_lstCurrentAdvisories);
                try
                {
                    // Inserted straight into the screen list, under its lock, rather than through
                    // the filter.
                    m_lstCurrentAdvisories.Insert(0, newAdv);

                    // Tell the display to update itself because there is new alarm info.
                    m_bNewAdvisories = true;

                    //!
                    //! Next we want to make sure we have an alarm present if this is the 
                    //! case.
                    //!
                    m_blAlarmActive = true;
                    m_blSnoozeActive = false;

                    //! 
                    //! Lastly we want to suppress the previous history 
                    //! and record this one right here for us. i.e. we want
                    //! to show this alarm by default.
                    //!
                    m_iAlarmDisplayed = 1;
                    m_iTotalAlarms = m_lstCurrentAdvisories.Count;
                }
                finally
                {
                    Monitor.Exit(m_lstCurrentAdvisories);
                    EMailer.SendAdvisory(ref newAdv, true, "");
                }

            }
            return;
        }

        /// <summary>
        /// Adds a failing advisory to the front of the filtered list being built, so it reaches the
        /// screen only through the list swap in ProcessNewAdvisoryList.
        /// </summary>
        private void ReportNoUCCell()
        {
            Advisory newAdv = new Advisory();

            if (newAdv != null)
            {

                newAdv.m_bFail = true;
                newAdv.m_iPrority = 0;
                newAdv.m_strState = "FAIL *";
                newAdv.m_strText = "Alarm Panel Ap# " + m_oAlarmPanelConfig.unUnitNumber.ToString() + " Missing";

                // Always use local comp time.
                newAdv.m_strTimestamp = m_theDate + " " + m_theTime;
                newAdv.m_strSource = "E2 at: " + m_oAlarmPanelConfig.strHost +
                    ":" + m_oAlarmPanelConfig.iPort.ToString();

                // Front of the list, so it shows as #1 after the swap.
                m_lstNewAdvisoriesFiltered.Insert(0, newAdv);
            }
        }

        /// <summary>
        /// Same for a relay board that hasn't answered; its source names this display.
        /// </summary>
        private void ReportNoExtSerialBoard()
        {
            Advisory newAdv = new Advisory();

            if (newAdv != null)
            {
                newAdv.m_bFail = true;
                newAdv.m_iPrority = 0;
                newAdv.m_strState = "FAIL ";
                newAdv.m_strText = "Relay Board Missing";

                // Always use local comp time.
                newAdv.m_strTimestamp = m_theDate + " " + m_theTime;
                newAdv.m_strSource = "On This Status Display";

                m_lstNewAdvisoriesFiltered.Insert(0, newAdv);
            }
        }

        #endregion

        #region Audible Buzzer Thread and Methods
        /// <summary>
        /// Starts only when none is running, so repeated config changes don't stack threads.
        /// </summary>
        private void StartBuzzerThread()
        {
            if (m_tBuzzer == null)
            {
                m_tBuzzer = new Thread(new ThreadStart(BuzzerThread));
                m_tBuzzer.Priority = ThreadPriority.Highest;
                m_tBuzzer.Start();
            }
        }

        /// <summary>
        /// Aborts, waits up to 5 s, then records the buzzer as off.
        /// </summary>
        private void StopBuzzerThread()
        {
            if (m_tBuzzer != null)
            {
                try
                {
                    m_tBuzzer.Abort();
                    m_tBuzzer.Join(5000); // give it five seconds to die
                }
                catch (ThreadStateException)
                {
                }

                m_tBuzzer = null;
            }

            SetBuzzerState(false);
        }

        /// <summary>
        /// Two short start-up beeps, then a one-second on/off cycle while an unsnoozed internal
        /// alarm is active. Each astSleepTimes row adds up to 1000 ms, and volume n uses row n-1:
        /// volume 1 is 10 ms on and 990 off, volume 10 is 500 and 500. A volume out of that range
        /// uses the nearest.
        /// </summary>
        private void BuzzerThread()
        {
            // The two start beeps run before the try, even with alarms off.
            for (int i = 0; i < 2; i++)
            {
                SetBuzzerState(true);
                Thread.Sleep(30);
                SetBuzzerState(false);
                Thread.Sleep(40);
            }

            try
            {
                while (true)
                {
                    // Conditions are checked every cycle of about a second, so snooze or config
                    // changes take effect within one cycle.
                    if (m_oAlarmPanelConfig.blAudibleAlarmEnable && m_blAlarmActive && !m_blSnoozeActive && (m_eAudAlmSel == AudibleAlarmSelect.Internal))
                    {
                        int n = (int)Math.Min(Math.Max(m_oAlarmPanelConfig.uiAlarmVolume, 1u), 10u) - 1;
                        SetBuzzerState(true);
                        Thread.Sleep(astSleepTimes[n, 0]);
                        SetBuzzerState(false);
                        Thread.Sleep(astSleepTimes[n, 1]);
                    }
                    else
                    {
                        SetBuzzerState(false);
                        Thread.Sleep(1000);
                    }


                }
            }
            catch (ThreadAbortException)
            {
            }
            catch
            {
            }
        }

        #endregion

        #region Screen Updates


        /// <summary>
        /// Passcode 0 skips the prompt. The config stays locked for the whole dialog while the
        /// timer is stopped and E2Com is skipped. After OK: a new host restarts at PowerUP, the
        /// same unit pushes settings to the controller, and a changed unit reloads settings from
        /// it.
        /// </summary>
        private void GoConfigure()
        {
            m_oPasscodeDialog.m_uiPasscode = m_oAlarmPanelConfig.unPasscode;

            // The passcode dialog is closed by the tick when its timer runs out, giving Cancel.
            if ((m_oAlarmPanelConfig.unPasscode == 0) ||
                (m_oPasscodeDialog.ShowDialog() == DialogResult.OK))
            {
                uint uiUnit = m_oAlarmPanelConfig.unUnitNumber;
                // The JSON thread's config read and the tick both lock this object, so they wait
                // while the dialog is open.
                Monitor.Enter(m_oAlarmPanelConfig);

                m_oConfigDialog.oConfigData = m_oAlarmPanelConfig;
                // Stopping the timer keeps the tick from touching the form while the dialog is
                // modal.
                tmrUpdate.Enabled = false;
                m_blSuspendJson = true;

                m_oConfigDialog.szPanelInformation = m_szPanelInformation;
                if (m_strSerialBoardRev.Length > 0)
                {
                    m_oConfigDialog.szPanelInformation += "\r\nExternal Serial PCB Ver: " + m_strSerialBoardRev;
                }

                try
                {
                    string szOldHost = m_oConfigDialog.oConfigData.strHost;

                    m_oConfigDialog.ShowDialog();

                    // Exit, reboot and show desktop are checked before OK, and only one of them
                    // acts.
                    if (m_oConfigDialog.m_blExitRequest)
                    {
                        m_ExitApplication = true;
                    }
                    else if (m_oConfigDialog.m_blRebootUnit)
                    {
                        m_blRebootDevice = true;
                    }
                    else if (m_oConfigDialog.m_blShowDesktop)
                    {
                        // Show desktop drops topmost and hides the form; AlarmPanel_GotFocus
                        // brings it back.
                        TopMost = false;
                        WindowState = FormWindowState.Normal;
                        this.Hide();
                    }
                    else if (m_oConfigDialog.DialogResult == DialogResult.OK)
                    {
                        // Saved with message boxes on failure, since this runs on the UI thread.
                        SaveConfigData(true);
                        m_blConfigChanged = true;

                        // The host is compared first, so a host change wins over a unit change.
                        if (szOldHost.CompareTo(m_oConfigDialog.oConfigData.strHost) != 0)
                        {
                            m_blResetJsonToPowerUp = true;
                        }
                        else if (uiUnit == m_oAlarmPanelConfig.unUnitNumber)
                        {
                            m_blSendConfigToE2Json = true;
                        }
                        else
                        {
                            m_blGetE2ConfigJson = true;
                        }
                    }
                }
                catch
                {
                }

                // and Now we go back to the default.
                Monitor.Exit(m_oAlarmPanelConfig);

                // Turn the comm thing back on
                m_blSuspendJson = false;

                // Turn off the keyboard thing
                inputPanelMain.Enabled = false;
                tmrUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// Writes pcd.xml under the config lock, then copies name, host, port and unit into
        /// loader.xml only if that file can already be read. Message boxes show only when
        /// blShowError is true, which comes from the dialog.
        /// </summary>
        private void SaveConfigData(bool blShowError)
        {
            // lets save it off to the appropriate settings file.
            Monitor.Enter(m_oAlarmPanelConfig);
            try
            {

                if (!Utils.Serialize(m_strLocalDirectory + m_strConfigFile, m_oAlarmPanelConfig))
                {
                    //
                    // Give a warning that the configuration is not saved
                    if (blShowError)
                    {
                        MessageBox.Show("Can not store configuration data.", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);
                    }
                }
            }
            finally
            {
                Monitor.Exit(m_oAlarmPanelConfig);
            }

            // loader.xml is updated, never created; a missing file is skipped.
            LoaderData oLoaderData = (LoaderData)Utils.Deserialize(m_strLocalDirectory + "loader.xml", typeof(LoaderData));
            if (oLoaderData != null)
            {
                oLoaderData.strName = m_oAlarmPanelConfig.strName;
                oLoaderData.strHost = m_oAlarmPanelConfig.strHost;
                oLoaderData.iPort = m_oAlarmPanelConfig.iPort;
                oLoaderData.unUnitNumber = m_oAlarmPanelConfig.unUnitNumber;

                if (!Utils.Serialize(m_strLocalDirectory + "loader.xml", oLoaderData))
                {
                    //
                    // Give a warning that the configuration is not saved
                    if (blShowError)
                    {
                        MessageBox.Show("Can not store Loader configuration data.", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the logoff button for a logged-in user, the controls of the current view, and the
        /// status button only when points are configured.
        /// </summary>
        private void SetVisible()
        {
            if (m_oE2Cmdr.UserLoggedIn)
            {
                btnLogoff.Show();
            }
            else
            {
                btnLogoff.Hide();
            }

            switch (m_eDisplayState)
            {
                case enumDisplayStates.AlarmList:
                    this.lstAlarms.Visible = true;
                    this.szAlmPointer.Visible = false;
                    this.szAlmString.Visible = false;
                    this.szAlmTimeStamp.Visible = false;
                    this.pnlStatus.Visible = false;
                    break;

                case enumDisplayStates.SingleAlarm:
                    this.lstAlarms.Visible = false;
                    this.szAlmPointer.Visible = true;
                    this.szAlmString.Visible = true;
                    this.szAlmTimeStamp.Visible = true;
                    this.pnlStatus.Visible = false;
                    break;

                case enumDisplayStates.SystemStatus:
                    this.lstAlarms.Visible = false;
                    this.szAlmPointer.Visible = false;
                    this.szAlmString.Visible = false;
                    this.szAlmTimeStamp.Visible = false;
                    this.pnlStatus.Visible = true;
                    break;
            }

            // A count of 0, including after a failed point read, hides the status button.
            if (m_nNumStatusPointers > 0)
            {
                this.pbStatus.Visible = true;
            }
            else
            {
                this.pbStatus.Visible = false;
            }
        }

        /// <summary>
        /// Locks the screen list; the helpers lock it again, which Monitor allows on the same
        /// thread.
        /// </summary>
        private void DisplayAlarms(bool blFillList)
        {
            Monitor.Enter(m_lstCurrentAdvisories);
            try
            {
                // When asked to fill, the list is rebuilt even in the other views, so it is
                // current when the user switches.
                if (m_eDisplayState == enumDisplayStates.AlarmList || blFillList)
                {
                    DisplayAlarmList(blFillList);
                }

                if (m_eDisplayState == enumDisplayStates.SingleAlarm)
                {
                    DisplayAlarm();
                }
            }
            finally
            {
                Monitor.Exit(m_lstCurrentAdvisories);
            }
        }

        /// <summary>
        /// Shows the advisory at m_iAlarmDisplayed in three labels, or a green no-alarm line when
        /// there are none. Colors: red for an alarm or failure not yet returned, green once
        /// returned, gold for a notice, blue for others and for any acked or reset advisory.
        /// </summary>
        private void DisplayAlarm()
        {
            // No alarms also resets the position to -1.
            if (m_iTotalAlarms <= 0)
            {
                szAlmPointer.Text = "";
                szAlmString.Text = "No Alarms - System Normal";
                szAlmString.ForeColor = Color.Green;
                szAlmTimeStamp.Text = "";
                m_iAlarmDisplayed = -1;
            }
            else
            {
                // An index past the end of the list throws inside the try and leaves the labels as
                // they were.
                int iAlarm = m_iAlarmDisplayed - 1;
                if (iAlarm >= 0)
                {
                    try
                    {
                        Monitor.Enter(m_lstCurrentAdvisories);
                        Advisory oAdv = m_lstCurrentAdvisories[iAlarm];

                        // Reads like "#2 of 7" followed by the timestamp and the state.
                        this.szAlmTimeStamp.Text =
                            ("#" + m_iAlarmDisplayed.ToString() + " of " + m_iTotalAlarms.ToString() +
                             "    " + oAdv.m_strTimestamp.Trim() + "    " + oAdv.m_strState.Trim());

                        // Acked or reset advisories show blue whatever their type.
                        if (!(oAdv.m_bAcked || oAdv.m_bReset))
                        {
                            if ((oAdv.m_bAlarm || oAdv.m_bFail) && (!oAdv.m_bRTN))
                            {
                                szAlmString.ForeColor = Color.Red;
                            }
                            else if (oAdv.m_bAlarm || oAdv.m_bFail)
                            {
                                szAlmString.ForeColor = Color.Green;
                            }
                            else if (oAdv.m_bNotice)
                            {
                                szAlmString.ForeColor = Color.Gold;
                            }
                            else
                            {
                                szAlmString.ForeColor = Color.Blue;
                            }
                        }
                        else
                        {
                            szAlmString.ForeColor = Color.Blue;
                        }

                        // The asset layout swaps which label holds the source and which the text.
                        if (m_oAlarmPanelConfig.blDisplayAssetAdvisory)
                        {
                            this.szAlmString.Text = oAdv.m_strSource.Trim();
                            this.szAlmPointer.Text = oAdv.m_strText.Trim();
                        }
                        else
                        {
                            this.szAlmString.Text = (oAdv.m_strText.Trim());
                            this.szAlmPointer.Text = oAdv.m_strSource.Trim();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Monitor.Exit(m_lstCurrentAdvisories);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds rows only when blFillList is set, otherwise just moves the selection. Each row
        /// is timestamp, state and text joined by commas.
        /// </summary>
        private void DisplayAlarmList(bool blFillList)
        {
            try
            {
                Monitor.Enter(m_lstCurrentAdvisories);
                if (m_lstCurrentAdvisories.Count > 0)
                {
                    if (blFillList)
                    {
                        lstAlarms.Items.Clear();
                        foreach (Advisory oAdv in m_lstCurrentAdvisories)
                        {
                            this.lstAlarms.Items.Add(oAdv.m_strTimestamp.Trim() + ", " + oAdv.m_strState.Trim() + ", " + oAdv.m_strText.Trim());
                        }
                    }

                    // Setting the index raises lstAlarms_SelectedIndexChanged, which writes the
                    // same position back.
                    this.lstAlarms.SelectedIndex = m_iAlarmDisplayed - 1;
                }
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(m_lstCurrentAdvisories);
            }
        }

        /// <summary>
        /// Copies the shown advisory's text and its ack and reset state into the shared details
        /// dialog under the list lock, then shows it after releasing the lock so polling can go on.
        /// </summary>
        private void DisplayAlarmDetails()
        {
            if (m_iTotalAlarms > 0)
            {
                int nAlarm = m_iAlarmDisplayed - 1;

                if (nAlarm >= 0)
                {
                    string szTitle = "";
                    string szDetails = "";

                    Monitor.Enter(m_lstCurrentAdvisories);
                    try
                    {
                        Advisory oAdv = m_lstCurrentAdvisories[nAlarm];

                        if (oAdv != null)
                        {
                            szTitle = "Advisory Detail - #" + m_iAlarmDisplayed.ToString() + " of " + m_iTotalAlarms.ToString();
                            Utils.PrintAdvisoryDetail(ref oAdv, ref szDetails);
                            m_oAdvDetails.m_szTitle = szTitle;
                            m_oAdvDetails.m_szDetails = szDetails;
                            m_oAdvDetails.m_parent = this;
                            // Setup for the Ack.
                            m_oAdvDetails.m_blAlarmDetails = m_oAlarmPanelConfig.blEnableAdvisoryActions;

                            // The dialog gets the advisory id and state for its actions, which are
                            // enabled by blEnableAdvisoryActions.
                            m_oAdvDetails.m_advID = oAdv.m_iAdvisoryId;
                            m_oAdvDetails.m_blAcked = oAdv.m_bAcked;
                            m_oAdvDetails.m_blReset = oAdv.m_bReset;

                        }
                    }
                    finally
                    {
                        Monitor.Exit(m_lstCurrentAdvisories);
                    }

                    // Modal, so the tick's updates wait until it closes; the tick asks it to close
                    // when new advisories arrive.
                    m_oAdvDetails.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Runs on the JSON thread after each alarm read. It checks the first timestamp for clock
        /// drift, filters the raw list, adds the panel's own failure advisories, and swaps the
        /// result into the screen list only if it differs. Returns whether it swapped, and sets
        /// m_blAlarmActive from what it kept.
        /// </summary>
        private bool ProcessNewAdvisoryList()
        {
            bool blAlarm = false;

            // An empty list skips the drift check but still runs the filter and the compare.
            if (m_lstNewAdvisories.Count > 0)
            {
                // first verify the time of stamp of the list
                if (m_prevTimeStamp.Length == 0)
                {
                    // First list only records the timestamp; the drift check runs when the first
                    // advisory's timestamp changes.
                    m_prevTimeStamp = String.Copy(m_lstNewAdvisories[0].m_strTimestamp);
                }
                else if (String.Compare(m_lstNewAdvisories[0].m_strTimestamp, m_prevTimeStamp) != 0)
                {
                    // Compare with local time.
                    SYSTEMTIME stLocalTime = new SYSTEMTIME();
                    int nDataHour = 0;
                    int nPos = 0;
                    int nDataMin = 0;
                    int nDataTime = 0;
                    int nLocalTime = 0;
                    string szTimeStamp = m_lstNewAdvisories[0].m_strTimestamp;

                    // The check below runs only for local hours strictly between 1 and 23, so
                    // times near midnight aren't compared across the day change.
                    GetLocalTime(ref stLocalTime);

                    // Only do a base compare if the time is 1 AM to 11 pm
                    if ((1 < stLocalTime.wHour) && (stLocalTime.wHour < 23))
                    {
                        // Hour is the two characters before the first colon, minutes the two
                        // after. "... 02:45 PM" gives 2, then 14 with PM, and 14*60+45 = 885; a
                        // local 14:52 is 892, 7 apart, so a sync is requested.
                        nDataHour = nPos = szTimeStamp.IndexOf(':');
                        string szTime = szTimeStamp.Substring(nDataHour - 2, 2);
                        nDataHour = int.Parse(szTime);

                        // Any 'A' in the timestamp counts as AM and any 'P' as PM: 12 AM becomes
                        // 0, and 1 to 11 PM gain 12.
                        if (szTimeStamp.IndexOf('A') != -1)
                        {
                            if (nDataHour == 12)
                            {
                                nDataHour = 0;
                            }
                        }

                        if (szTimeStamp.IndexOf('P') != -1)
                        {
                            if (nDataHour < 12)
                            {
                                nDataHour += 12;
                            }
                        }

                        szTime = szTimeStamp.Substring(nPos + 1, 2);
                        nDataMin = int.Parse(szTime);

                        nDataTime = (nDataHour * 60) + nDataMin;

                        nLocalTime = (stLocalTime.wHour * 60) + stLocalTime.wMinute;

                        // If different by more than 5 mins do a sync time 
                        int nDiff = Math.Abs(nLocalTime - nDataTime);
                        // More than 5 minutes apart, either way, asks for a clock sync on the next
                        // poll.
                        if (nDiff > 5)
                        {
                            m_blSyncTimeJson = true;
                        }
                    }

                    m_prevTimeStamp = String.Copy(m_lstNewAdvisories[0].m_strTimestamp);
                }
            }

            foreach (Advisory stAdv in m_lstNewAdvisories)
            {

                bool blFilteredOut = false;

                Monitor.Enter(m_lstDataPointers);
                // With filtering on and points loaded, an advisory stays only if its source equals
                // some point's readable name; with no points, nothing is filtered out.
                if (m_oAlarmPanelConfig.blFilterAdvisories &&
                    (m_lstDataPointers != null) && (m_lstDataPointers.Count > 0))
                {
                    blFilteredOut = true;

                    foreach (DataPoint pDataPoint in m_lstDataPointers)
                    {
                        if (pDataPoint.m_strExpDataPointer == stAdv.m_strSource)
                        {
                            blFilteredOut = false;
                            break;
                        }
                    }
                }
                Monitor.Exit(m_lstDataPointers);

                if (!blFilteredOut)
                {
                    // Next, notices, returns to normal and resets are dropped unless the config
                    // shows them, and priorities above the filter are dropped.
                    if (m_oAlarmPanelConfig.blShowNotices || !stAdv.m_bNotice)
                    {
                        if (m_oAlarmPanelConfig.blShowRTNs || !stAdv.m_bRTN)
                        {
                            if (m_oAlarmPanelConfig.blShowResets || !stAdv.m_bReset)
                            {
                                if (stAdv.m_iPrority <= m_oAlarmPanelConfig.iPriorityFilter)
                                {
                                    // Make sure we turn the buzzer back on.
                                    if (stAdv.m_bAlarm || stAdv.m_bFail)
                                    {
                                        // Only an alarm or failure that is not returned, acked or
                                        // reset raises the alarm.
                                        if (!stAdv.m_bRTN && !stAdv.m_bAcked && !stAdv.m_bReset)
                                        {
                                            blAlarm = true;
                                        }
                                    }

                                    // Kept in the controller's order.
                                    m_lstNewAdvisoriesFiltered.Add(stAdv);
                                }
                            }
                        }
                    }
                }
            }

            // Added after filtering, at the front, and always raises the alarm.
            if (m_eE2ConfigState == enumConfigStates.Unknown)
            {
                ReportNoUCCell();
                blAlarm = true;
            }

            // The missing-board advisory waits until the serial thread has run a full pass.
            if (m_oAlarmPanelConfig.blUseExtSerBoard && !m_blExtSerBrdPresent && m_blSerialRunOnce)
            {
                ReportNoExtSerialBoard();
                blAlarm = true;
            }

            // Compare Filtered Alarm List with Master List.
            bool blListsDiffer = false;
            // Lists are compared item by item with Utils.CompareAdvisorys; any difference in
            // length counts as changed.
            if (m_lstNewAdvisoriesFiltered.Count == m_lstCurrentAdvisories.Count)
            {
                for (int iAdv = 0; iAdv < m_lstNewAdvisoriesFiltered.Count; iAdv++)
                {
                    if (!Utils.CompareAdvisorys(m_lstCurrentAdvisories[iAdv], m_lstNewAdvisoriesFiltered[iAdv]))
                    {
                        blListsDiffer = true;
                        break;
                    }
                }
            }
            else
            {
                blListsDiffer = true;
            }


            // If the lists are different then swap them.
            if (blListsDiffer)
            {
                // Trailing '*', '-' and spaces come off each state before display.
                char[] cTrmChr = { '*', '-', ' ' };

                // EMailer is told about each advisory of the new list between these enter and exit
                // calls.
                EMailer.EnterUdateAdvisoryEvents();
                Monitor.Enter(m_lstCurrentAdvisories);
                try
                {
                    m_lstCurrentAdvisories.Clear();
                    foreach (Advisory oAdv in m_lstNewAdvisoriesFiltered)
                    {
                        // Colons come out of the source and '&' is doubled, since a Windows Forms
                        // label treats a single '&' as a mnemonic marker.
                        Utils.RemoveColons(ref oAdv.m_strSource);
                        oAdv.m_strSource = oAdv.m_strSource.Replace("&", "&&");
                        oAdv.m_strState = oAdv.m_strState.TrimEnd(cTrmChr);

                        m_lstCurrentAdvisories.Add(oAdv);

                        EMailer.UpdateAdvisoryEvents(oAdv);
                    }

                    m_iTotalAlarms = m_lstCurrentAdvisories.Count;

                    // A new set puts the display back at the top, or -1 when empty.
                    if (m_iTotalAlarms > 0)
                    {

                        // Since there is a new set, reset the index to the top one.
                        m_iAlarmDisplayed = 1;
                    }
                    else
                    {
                        m_iAlarmDisplayed = -1;
                    }
                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(m_lstCurrentAdvisories);
                    EMailer.ExitUdateAdvisoryEvents();
                }
            }

            // The scratch list is emptied for the next poll and the raw list released.
            m_lstNewAdvisoriesFiltered.Clear();
            m_lstNewAdvisories.Clear();
            m_lstNewAdvisories = null;

            // Set last, after any swap, from the kept advisories and the panel's own failures.
            m_blAlarmActive = blAlarm;

            // E2Com stores this as m_bNewAdvisories for the tick.
            return blListsDiffer;
        }

        /// <summary>
        /// Runs every 250 ms on the UI thread. Each tick acts on flags from the worker threads and
        /// counts down the passcode dialog; the rest runs once per second, when the shown second
        /// changes, under the config lock.
        /// </summary>
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            bool blNewAdvisories = false;
            bool blTimeUpdated = false;

            // Reboot is tried before exit, and the flag clears whether or not the reboot started.
            if (m_blRebootDevice)
            {
                RebootDevice();
                m_blRebootDevice = false;
            }

            // Close runs AlarmPanel_Closing, which stops all threads.
            if (m_ExitApplication)
            {
                this.Close();
                return;
            }

            // Config changes are applied here on the UI thread, since they touch controls and
            // threads.
            if (m_blConfigChanged)
            {
                ProcessConfigChange();
                m_blConfigChanged = false;
            }

            if (m_oPasscodeDialog.Visible)
            {
                // The close timer drops by one per 250 ms tick, so 4 per second.
                if (--m_oPasscodeDialog.m_iCloseTimer <= 0)
                {
                    m_oPasscodeDialog.DialogResult = DialogResult.Cancel;
                    m_oPasscodeDialog.Close();
                }
            }

            // New advisories ask an open details dialog to close, since the list it came from was
            // replaced.
            if (m_oAdvDetails.Visible && (m_bNewAdvisories))
            {
                m_oAdvDetails.CloseRequest = true;
            }

            // True only on a new second, which gates everything below.
            blTimeUpdated = TimeUpdate_Tick();

            // Boo this!!
            if (blTimeUpdated)
            {
                // So that the local string pointers are not updated
                // continuously.
                if (--m_iDataPtrStringUpdateTimer == 0)
                {
                    // Counts down once a second; on reaching 0 it requests readable names and
                    // restarts from the configured rate.
                    m_blRefreshStatusPointerStrings = true;
                    m_iDataPtrStringUpdateTimer
                            = m_oAlarmPanelConfig.nDataPointerStringRefreshRate;
                }

                if (m_blAlarmActive)
                {
                    ForceBacklightOn();
                }

                Monitor.Enter(m_oAlarmPanelConfig);

                try
                {
                    // New advisories cancel snooze and make DisplayAlarms refill the list.
                    if (m_bNewAdvisories)
                    {
                        m_bNewAdvisories = false;
                        m_blSnoozeActive = false;
                        blNewAdvisories = true;
                    }

                    if (m_blAlarmActive)
                    {
                        this.lblAlarmActive.Visible = true;

                        // This is so that the active
                        // alarm is rudunant.  Cool.
                        if (m_blAlmToggle)
                        {
                            // Alternating blank and the alarm text once a second makes the label
                            // blink.
                            this.lblAlarmActive.Text = "";
                        }
                        else
                        {
                            this.lblAlarmActive.Text = m_strAlarmActive;
                        }

                        m_blAlmToggle = !m_blAlmToggle;

                        // Allow the Snooze button to work;

                        if (m_oAlarmPanelConfig.blAudibleAlarmEnable && !m_blSnoozeActive)
                        {
                            // The snooze button is offered only when audible alarms are on and not
                            // already snoozing.
                            this.pbSnoozeButton.Visible = true;
                        }
                        else
                        {
                            this.pbSnoozeButton.Visible = false;
                        }
                    }
                    else
                    {
                        this.lblAlarmActive.Visible = false;
                        this.m_blAlmToggle = false;
                        m_blSnoozeActive = false;
                        this.pbSnoozeButton.Visible = false;
                    }

                    if (m_blSnoozeActive == true)
                    {
                        uint uiHrs, uiMin, uiSec;

                        // 3725 s shows "Snoozing: 1:02:05"; the count drops once per second and
                        // snooze ends after it reaches 0.
                        uiHrs = m_uiSnoozeTimer / 3600;
                        uiMin = (m_uiSnoozeTimer - (uiHrs * 3600)) / 60;
                        uiSec = m_uiSnoozeTimer % 60;

                        szSnoozeText = String.Format("Snoozing: {0:D}:{1:D2}:{2:D2}",
                                                        uiHrs, uiMin, uiSec);

                        if (m_uiSnoozeTimer > 0)
                        {
                            m_uiSnoozeTimer--;
                        }
                        else
                        {
                            // At 0 the text is blanked and snooze ends, so the buzzer and aux
                            // relay can sound again.
                            szSnoozeText = "                    ";
                            m_blSnoozeActive = false;
                        }

                        lblSnoozeTime.Visible = true;
                        lblSnoozeTime.Text = szSnoozeText;
                    }
                    else
                    {
                        szSnoozeText = "                    ";
                        lblSnoozeTime.Visible = false;
                        lblSnoozeTime.Text = szSnoozeText;
                    }

                    // While lost, the view is forced every second to the single alarm at #1, where
                    // ReportComLost put the com-lost advisory.
                    if (m_eRunState == enumRunStates.E2Lost)
                    {
                        m_eDisplayState = enumDisplayStates.SingleAlarm;
                        m_iAlarmDisplayed = 1;

                        pbComLink.Visible = true;
                        pbComLink.Image = ilstHdrComIcons.Images[2];
                    }
                    else if (m_blComActive)
                    {
                        // Active icon for one second per poll, after which m_blComActive is
                        // cleared.
                        pbComLink.Image = ilstHdrComIcons.Images[1];
                        pbComLink.Visible = true;
                        pbComLink.Show();
                        this.m_blComActive = false;
                    }
                    else
                    {
                        // Idle icon between polls.
                        pbComLink.Image = ilstHdrComIcons.Images[0];
                        pbComLink.Visible = true;
                        pbComLink.Show();
                    }

                    // Always update the time.
                    szPanelName.Text = m_oAlarmPanelConfig.strName;
                    lblStatusTitle.Text = m_oAlarmPanelConfig.strDeptTitle;
                    szTime.Text = m_theTime;
                    szDate.Text = m_theDate;


                    //!
                    //! Now we want to put the status on the screen
                    //!
                    DisplayStatusPointValues();

                    if (m_oE2Cmdr.UserLoggedIn)
                    {
                        btnLogoff.Text = "Logoff: " + m_oE2Cmdr.UserName;
                    }
                    else
                    {
                        btnLogoff.Text = "";
                    }
                    // Visibility is refreshed every second, since login state and point count
                    // change on the JSON thread.
                    this.SetVisible();
                    // Passes whether new advisories arrived, so the list is rebuilt only then.
                    this.DisplayAlarms(blNewAdvisories);
                }
                finally
                {

                    Monitor.Exit(m_oAlarmPanelConfig);
                }
            }
        }

        /// <summary>
        /// Redraws the status panel only after a new status read. With sorting on, points in status
        /// 1 or 2 come first, then status 3, then the rest, each group in list order: statuses 0,
        /// 3, 2, 1, 0 for points A to E give C, D, B, A, E.
        /// </summary>
        private void DisplayStatusPointValues()
        {
            if (m_blNewStatusRead)
            {
                m_blNewStatusRead = false;
                // With a title point, shows its label and at most the first 4 characters of its
                // value; otherwise "OAT:" with the global point's value, or nothing when that is
                // empty.
                if (m_oTitlePointer.m_strDataPointer != "0:0x0:0")
                {
                    lblOAT.Text = m_oTitlePointer.m_strDescription + ": ";
                    if (m_oOAT.m_strValue.Length > 4)
                    {
                        lblOAT.Text += (m_oOAT.m_strValue.Substring(0, 4).Trim());
                    }
                    else
                    {
                        lblOAT.Text += (m_oOAT.m_strValue.Trim());
                    }
                }
                else if (m_oOAT.m_strValue.Length > 0)
                {
                    lblOAT.Text = "OAT: " + m_oOAT.m_strValue.Trim() + " ";
                }
                else
                {
                    lblOAT.Text = "";
                }

                Monitor.Enter(m_lstDataPointers);
                try
                {
                    List<DataPoint> lstTempPtr = null;
                    // Sorting builds a new list, so the stored order is never changed.
                    if (m_oAlarmPanelConfig.blSortStatusData)
                    {
                        lstTempPtr = new List<DataPoint>();

                        int nAlarmInsertIdx = 0;
                        int nAppendIdx = 0;

                        for (int nRawIdx = 0; nRawIdx < m_lstDataPointers.Count; nRawIdx++)
                        {
                            int nCurVal = m_lstDataPointers[nRawIdx].m_stCurrentValue.m_nStatus;

                            if (nCurVal == 1 || nCurVal == 2)
                            {
                                // Alarms and failures are inserted at the end of their group;
                                // notices go after them, and both shift the rest down.
                                lstTempPtr.Insert(nAlarmInsertIdx, m_lstDataPointers[nRawIdx]);
                                nAlarmInsertIdx++;
                            }
                            else if (nCurVal == 3)
                            {
                                lstTempPtr.Insert(nAlarmInsertIdx + nAppendIdx, m_lstDataPointers[nRawIdx]);
                                nAppendIdx++;
                            }
                            else
                            {
                                lstTempPtr.Add(m_lstDataPointers[nRawIdx]);
                            }
                        }
                    }
                    else
                    {
                        lstTempPtr = m_lstDataPointers;
                    }

                    if (m_blRebuildStatusListView)
                    {
                        lstViewPointStatus.Items.Clear();
                        m_blRebuildStatusListView = false;
                    }

                    // Rows are rebuilt only when the count changes. Otherwise each row keeps its
                    // text, and the loop below rewrites it and its point from the sorted list by
                    // position.
                    if (m_lstDataPointers.Count != lstViewPointStatus.Items.Count)
                    {
                        lstViewPointStatus.Items.Clear();
                        if (m_lstDataPointers.Count > 0)
                        {
                            for (int nIdx = 0; nIdx < m_lstDataPointers.Count; nIdx++)
                            {
                                ListViewItem oItem = new ListViewItem(lstTempPtr[nIdx].m_strExpDataPointer);
                                oItem.Tag = lstTempPtr[nIdx];

                                lstViewPointStatus.Items.Add(oItem);
                            }
                        }
                    }

                    if (lstTempPtr != null)
                    {
                        for (int nIdx = 0; nIdx < lstViewPointStatus.Items.Count; nIdx++)
                        {
                            string szStatName = lstTempPtr[nIdx].m_strDescription;
                            // The label falls back to the readable name without colons, then to
                            // "---".
                            if (szStatName.Length == 0 && lstTempPtr[nIdx].m_strExpDataPointer != null)
                            {

                                szStatName = lstTempPtr[nIdx].m_strExpDataPointer.Trim();
                                Utils.RemoveColons(ref szStatName);
                            }
                            lstViewPointStatus.Items[nIdx].Text = (szStatName.Length > 0) ? szStatName : "---";
                            lstViewPointStatus.Items[nIdx].Tag = lstTempPtr[nIdx];

                            szStatName = lstTempPtr[nIdx].m_stCurrentValue.m_strValue.Trim();
                            if (szStatName.Length == 0) { szStatName = "---"; }

                            // The value column is added on the first fill and rewritten
                            // afterwards.
                            if (lstViewPointStatus.Items[nIdx].SubItems.Count == 1)
                            {
                                lstViewPointStatus.Items[nIdx].SubItems.Add(szStatName);
                            }
                            else
                            {
                                lstViewPointStatus.Items[nIdx].SubItems[1].Text = szStatName;
                            }

                            // Override on a normal point shows cyan; otherwise status 0 is azure,
                            // 1 or 2 red, 3 yellow, and any other status keeps its last color.
                            if ((lstTempPtr[nIdx].m_stCurrentValue.m_nStatus == 0)
                                && (lstTempPtr[nIdx].m_stCurrentValue.m_nOverride > 0))
                            {
                                lstViewPointStatus.Items[nIdx].BackColor = Color.Cyan;
                            }
                            else
                            {
                                switch (lstTempPtr[nIdx].m_stCurrentValue.m_nStatus)
                                {
                                    case 0:
                                        lstViewPointStatus.Items[nIdx].BackColor = Color.Azure;
                                        break;
                                    case 1:
                                    case 2:
                                        lstViewPointStatus.Items[nIdx].BackColor = Color.Red;
                                        break;
                                    case 3:
                                        lstViewPointStatus.Items[nIdx].BackColor = Color.Yellow;
                                        break;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(m_lstDataPointers);
                }
            }
        }

        /// <summary>
        /// Shows the focused row's point in the shared details dialog with actions off; no focused
        /// row shows a prompt instead. The point comes from the row's Tag, so it matches the sorted
        /// order on screen.
        /// </summary>
        private void DisplayStatusPointDetails()
        {
            if (lstViewPointStatus.Items.Count >= 1)
            {
                ListViewItem oItem = lstViewPointStatus.FocusedItem;

                m_oAdvDetails.m_blAlarmDetails = false;

                if (oItem == null)
                {
                    m_oAdvDetails.m_szTitle = "";
                    m_oAdvDetails.m_szDetails = "Select a data point first.";
                    m_oAdvDetails.ShowDialog();
                    return;
                }

                int nPtrIdx = oItem.Index;

                if (nPtrIdx >= 0)
                {
                    string szTitle = "";
                    string szDetails = "";

                    Monitor.Enter(m_lstDataPointers);
                    try
                    {
                        DataPoint oPointer = (DataPoint)oItem.Tag;
                        string szDescr = "";

                        if (oPointer != null && oPointer.m_stCurrentValue != null)
                        {
                            int nVis = nPtrIdx + 1;
                            if (m_lstDataPointers != null)
                            {
                                szDescr = oPointer.m_strDescription;
                            }
                            szTitle = "Data Point - #" + (nVis).ToString() + " of " + (lstViewPointStatus.Items.Count).ToString();

                            if (szDescr.Length > 0)
                            {
                                szDetails += "\r\nName: " + szDescr.Trim();
                            }

                            if (oPointer.m_strExpDataPointer.Length > 0)
                            {
                                szDescr = oPointer.m_strExpDataPointer.Trim();
                                Utils.RemoveColons(ref szDescr);
                                szDetails += "\r\nPointer: " + szDescr;
                                szDetails += "\r\nValue: " + (oPointer.m_stCurrentValue.m_strValue.Trim());
                                if (oPointer.m_stCurrentValue.m_nOverride > 0)
                                {
                                    szDetails += "  In Override";
                                }
                                switch (oPointer.m_stCurrentValue.m_nStatus)
                                {
                                    case 1:
                                        szDetails += " Failed";
                                        break;

                                    case 2:
                                        szDetails += " Alarm";
                                        break;

                                    case 3:
                                        szDetails += " Notice";
                                        break;
                                }
                            }
                            else
                            {
                                szDetails += "\r\nNo pointer is defined.";
                            }
                        }
                    }
                    finally
                    {
                        Monitor.Exit(m_lstDataPointers);
                    }

                    m_oAdvDetails.m_szTitle = szTitle;
                    m_oAdvDetails.m_szDetails = szDetails;

                    m_oAdvDetails.ShowDialog();
                }
            }
        }


        /// <summary>
        /// True once per new second, which gates the tick's per-second work.
        /// </summary>
        private bool TimeUpdate_Tick()
        {
            bool blTimeUpdated = false;

            DateTime theTime = DateTime.Now;

            if (this.m_iLastSec != theTime.Second)
            {
                // The long time string plus a trailing space.
                m_theTime = theTime.ToLongTimeString() + " ";
                m_iLastSec = theTime.Second;
                blTimeUpdated = true;
            }

            if (m_iLastDay != theTime.Day)
            {
                // A new day rebuilds the date as MM-DD-YY and asks for a clock sync on the next
                // poll.
                m_theDate = String.Format("{0:D2}-{1:D2}-{2:D2}", theTime.Month, theTime.Day, theTime.Year - 2000);
                m_iLastDay = theTime.Day;

                m_blSyncTimeJson = true;
            }

            return blTimeUpdated;
        }

        /// <summary>
        /// Applies the config on the UI thread: starts or stops the buzzer thread and shows or
        /// hides the muted icon, restarts or stops the serial thread, clears snooze, sets the
        /// headline font for the layout and forces the status list to rebuild.
        /// </summary>
        private void ProcessConfigChange()
        {
            m_eAudAlmSel = (AudibleAlarmSelect)m_oAlarmPanelConfig.bAudibleAlarmSelect;

            if (m_oAlarmPanelConfig.blAudibleAlarmEnable)
            {
                pbAlarmMuted.Visible = false;

                if (m_eAudAlmSel == AudibleAlarmSelect.Internal)
                {
                    StartBuzzerThread();
                }
            }
            else
            {
                pbAlarmMuted.Visible = true;

                StopBuzzerThread();
            }

            // A restart reruns the board's identify sequence from the boot code read.
            if (m_oAlarmPanelConfig.blUseExtSerBoard)
            {
                StartSerialThread();
            }
            else
            {
                StopSerialThread();
            }

            m_blSnoozeActive = false;
            szSnoozeText = "           ";

            if (m_oAlarmPanelConfig.blDisplayAssetAdvisory)
            {
                szAlmString.Font = new Font("Tahoma", 10, FontStyle.Regular);
            }
            else
            {
                szAlmString.Font = new Font("Tahoma", 14, FontStyle.Bold); ;
            }

            // The next status redraw clears and rebuilds its rows.
            m_blRebuildStatusListView = true;
        }
        #endregion

        #region GUI Buttons

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void AlarmPanel_Load(object sender, EventArgs e)
        {
            btnSnoozeButton.Hide();
        }

        private void AlarmListChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Button to snooze and return back to the alarm list.
        /// </summary>
        /// <param name="sender">
        /// Sending object.
        /// </param>
        /// <param name="e">
        /// Snooze Event.
        /// </param>
        private void btnSnoozeButton_Click(object sender, EventArgs e)
        {
            // A second press during snooze doesn't restart the count.
            if (!m_blSnoozeActive)
            {
                m_uiSnoozeTimer = m_oAlarmPanelConfig.unSnoozeDelay;
            }

            m_blSnoozeActive = true;
        }

        private void btnConfiguration_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 1-based, so no selection (-1) gives 0.
        /// </summary>
        private void lstAlarms_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_iAlarmDisplayed = lstAlarms.SelectedIndex + 1;
        }

        /// <summary>
        /// Shows the on-screen keyboard for passcode entry.
        /// </summary>
        private void tbxPassCode_GotFocus(object sender, EventArgs e)
        {
            inputPanelMain.Enabled = true;
        }

        private void tabPageSingleAlarm_GotFocus(object sender, EventArgs e)
        {
        }

        private void btnAlarmDetail_Click(object sender, EventArgs e)
        {
        }

        private void tbxPassCode_LostFocus(object sender, EventArgs e)
        {
        }

        private void AlarmPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        private void DrawHeader(PaintEventArgs e)
        {
            return;
        }

        private void AlarmPanel_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// In the status view with more than 5 rows, pages up 5 rows: from 9 it shows row 4, and
        /// below 0 it shows row 0 and resets to 4. Otherwise the list view steps back 10, not below
        /// 1, and the single view back 1.
        /// </summary>
        private void pbPrevAlarm_Click(object sender, EventArgs e)
        {
            if ((m_eDisplayState == enumDisplayStates.SystemStatus) && (lstViewPointStatus.Items.Count > 5))
            {
                m_nStatPtrPage -= 5;
                if (m_nStatPtrPage < 0)
                {
                    lstViewPointStatus.EnsureVisible(0);
                    m_nStatPtrPage = 4;
                    return;
                }

                lstViewPointStatus.EnsureVisible(m_nStatPtrPage);

                return;
            }

            if (m_iTotalAlarms > 1
                && m_iAlarmDisplayed > 1)
            {
                if (m_eDisplayState == enumDisplayStates.AlarmList)
                {
                    // From #8 the list view goes to #1, since -2 is not above 1.
                    int nVal = m_iAlarmDisplayed - 10;
                    if (nVal > 1)
                    {
                        m_iAlarmDisplayed = nVal;
                    }
                    else
                    {
                        m_iAlarmDisplayed = 1;
                    }
                }
                else
                {
                    m_iAlarmDisplayed--;
                }
            }

            DisplayAlarms(false);
        }

        private void pbPrevAlarm_MouseDown(object sender, MouseEventArgs e)
        {
            pbPrevAlarm.Image = ilstButtons.Images[1];
        }

        private void pbPrevAlarm_MouseUp(object sender, MouseEventArgs e)
        {
            pbPrevAlarm.Image = ilstButtons.Images[0];
        }

        /// <summary>
        /// Pages down 5 rows: with 12 rows, 4 goes to 9, then 14 passes the end, so the last row
        /// shows and the page becomes 7. The list view jumps 19 from #1, then 10 at a time, clamped
        /// to the total: with 35 alarms, 1, 20, 30, 35.
        /// </summary>
        private void pbNextAlarm_Click(object sender, EventArgs e)
        {

            if ((m_eDisplayState == enumDisplayStates.SystemStatus) && (lstViewPointStatus.Items.Count > 5))
            {
                m_nStatPtrPage += 5;
                if (m_nStatPtrPage >= lstViewPointStatus.Items.Count)
                {
                    lstViewPointStatus.EnsureVisible(lstViewPointStatus.Items.Count - 1);
                    m_nStatPtrPage = lstViewPointStatus.Items.Count - 5;
                    return;
                }

                lstViewPointStatus.EnsureVisible(m_nStatPtrPage);

                return;
            }
            if (m_iTotalAlarms > 1
                && m_iAlarmDisplayed < m_iTotalAlarms)
            {
                if (m_eDisplayState == enumDisplayStates.AlarmList)
                {
                    // The first jump from #1 is 19, later ones 10.
                    int nVal =
                        m_iAlarmDisplayed + ((m_iAlarmDisplayed == 1) ? 19 : 10);
                    if (nVal < m_iTotalAlarms)
                    {
                        m_iAlarmDisplayed = nVal;
                    }
                    else
                    {
                        m_iAlarmDisplayed = m_iTotalAlarms;
                    }
                }
                else
                {
                    m_iAlarmDisplayed++;
                }
            }

            DisplayAlarms(false);
        }

        private void pbNextAlarm_MouseDown(object sender, MouseEventArgs e)
        {
            pbNextAlarm.Image = ilstButtons.Images[3];
        }

        private void pbNextAlarm_MouseUp(object sender, MouseEventArgs e)
        {
            pbNextAlarm.Image = ilstButtons.Images[2];
        }

        private void btnStatus_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Home always goes to the single view at the first alarm.
        /// </summary>
        private void pbHome_Click(object sender, EventArgs e)
        {
            m_eDisplayState = enumDisplayStates.SingleAlarm;
            m_iAlarmDisplayed = 1;
            this.DisplayAlarms(false);
            this.SetVisible();
        }

        private void pbHome_MouseDown(object sender, MouseEventArgs e)
        {
            pbHome.Image = ilstButtons.Images[5];
        }

        private void pbHome_MouseUp(object sender, MouseEventArgs e)
        {
            pbHome.Image = ilstButtons.Images[4];
        }

        /// <summary>
        /// Switches to the list when there are alarms, otherwise to the single view.
        /// </summary>
        private void pbListAlarms_Click(object sender, EventArgs e)
        {
            if (((m_eDisplayState == enumDisplayStates.SingleAlarm) ||
               (m_eDisplayState == enumDisplayStates.SystemStatus)) &&
               (m_iTotalAlarms > 0))
            {
                m_eDisplayState = enumDisplayStates.AlarmList;

            }
            else
            {
                m_eDisplayState = enumDisplayStates.SingleAlarm;
            }
            this.DisplayAlarms(false);
            this.SetVisible();
        }

        private void pbListAlarms_MouseDown(object sender, MouseEventArgs e)
        {
            pbListAlarms.Image = ilstButtons.Images[7];
        }

        private void pbListAlarms_MouseUp(object sender, MouseEventArgs e)
        {
            pbListAlarms.Image = ilstButtons.Images[6];
        }

        /// <summary>
        /// Details follow the view: the shown alarm, or the focused status row.
        /// </summary>
        private void pbDetails_Click(object sender, EventArgs e)
        {
            if (((m_eDisplayState == enumDisplayStates.SingleAlarm) ||
              (m_eDisplayState == enumDisplayStates.AlarmList)))
            {
                DisplayAlarmDetails();
            }
            else if (m_eDisplayState == enumDisplayStates.SystemStatus)
            {
                DisplayStatusPointDetails();
            }
        }

        private void pbDetails_MouseDown(object sender, MouseEventArgs e)
        {
            pbDetails.Image = ilstButtons.Images[9];
        }

        private void pbDetails_MouseUp(object sender, MouseEventArgs e)
        {
            pbDetails.Image = ilstButtons.Images[8];
        }

        private void pbConfigure_Click(object sender, EventArgs e)
        {
            GoConfigure();
        }

        private void pbConfigure_MouseDown(object sender, MouseEventArgs e)
        {
            pbConfigure.Image = ilstButtons.Images[11];
        }

        private void pbConfigure_MouseUp(object sender, MouseEventArgs e)
        {
            pbConfigure.Image = ilstButtons.Images[10];
        }

        /// <summary>
        /// A second press goes home; the first press shows the status panel from the top.
        /// </summary>
        private void pbStatus_Click(object sender, EventArgs e)
        {
            if (m_eDisplayState == enumDisplayStates.SystemStatus)
            {
                // oh just go home.
                pbHome_Click(sender, e);
            }
            else
            {
                m_eDisplayState = enumDisplayStates.SystemStatus;
                // Paging starts from the first five rows.
                m_nStatPtrPage = 4;
                if (lstViewPointStatus.Items.Count > 0)
                {
                    lstViewPointStatus.EnsureVisible(0);
                }
                this.SetVisible();
            }


        }

        private void pbStatus_MouseDown(object sender, MouseEventArgs e)
        {
            pbStatus.Image = ilstButtons.Images[13];
        }

        private void pbStatus_MouseUp(object sender, MouseEventArgs e)
        {
            pbStatus.Image = ilstButtons.Images[12];
        }

        /// <summary>
        /// A second press during snooze doesn't restart the count.
        /// </summary>
        private void pbSnoozeButton_Click(object sender, EventArgs e)
        {
            if (!m_blSnoozeActive)
            {
                m_uiSnoozeTimer = m_oAlarmPanelConfig.unSnoozeDelay;
            }

            m_blSnoozeActive = true;
        }

        private void pbSnoozeButton_MouseUp(object sender, MouseEventArgs e)
        {
            pbSnoozeButton.Image = ilstSnoozeButtons.Images[0];
        }

        private void pbSnoozeButton_MouseDown(object sender, MouseEventArgs e)
        {
            pbSnoozeButton.Image = ilstSnoozeButtons.Images[1];
        }
        #endregion

        /// <summary>
        /// Restores topmost and shows the form again when it regains focus, as after show desktop.
        /// </summary>
        private void AlarmPanel_GotFocus(object sender, EventArgs e)
        {
            TopMost = true;
            this.Show();

        }

        /// <summary>
        /// Paging continues from the row the user picked.
        /// </summary>
        private void lstViewPointStatus_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (lstViewPointStatus.SelectedIndices.Count >= 1)
            {
                m_nStatPtrPage = lstViewPointStatus.SelectedIndices[0];
            }
        }

        /// <summary>
        /// Logs the user out through m_oE2Cmdr and clears it, which hides the logoff button on the
        /// next tick.
        /// </summary>
        private void btnLogoff_Click(object sender, EventArgs e)
        {
            if (m_oE2Cmdr.UserLoggedIn)
            {
                m_oE2Cmdr.LogoutUser();
                m_oE2Cmdr.ClearActiveUser();
            }
        }
    }
}
