namespace AlarmPanelNamespace
{
	/// <summary>
	/// The panel's settings, saved to pcd.xml and read back at start. The controller's panel cell
	/// overwrites most of them (GetE2PanelConfig). A new panel starts on these defaults.
	/// </summary>
	public class AlarmPanelConfig
	{
		public string strName = "Default";
		public string strHost = "";
		public int iPort = 14106;
		public uint unUnitNumber = 1;
		public uint unPasscode = 400;

		public byte bAudibleAlarmSelect = (byte)AudibleAlarmSelect.None;
		public bool blAudibleAlarmEnable = false;
		/// <summary>Seconds.</summary>
		public uint unSnoozeDelay = 1800;
		/// <summary>1 to 10.</summary>
		public uint uiAlarmVolume = 5;
		public int iPriorityFilter = 50;

		public bool blShowRTNs = true;
		public bool blShowResets = true;
		public bool blShowNotices = true;
		public bool blFilterAdvisories = true;
		public bool blSortStatusData = true;
		public bool blDisplayAssetAdvisory = true;
		public bool blEnableAdvisoryActions = false;
		public bool blUseExtSerBoard = false;

		/// <summary>Polling passes of about one second each.</summary>
		public int unE2PollRate = 20;
		/// <summary>Milliseconds.</summary>
		public int nHTTPTimeout = 180000;
		/// <summary>Seconds.</summary>
		public int nDataPointerStringRefreshRate = 300;
		public string strDeptTitle = "";

		public ushort usInitialWDDelay = 3;
		public ushort usCommLossWDDelay = 1;

		public bool blEnableEmail = false;
		public string stSMTPServerIPAddress = "";
		public int nSMTPServerIPPort = 25;
		public bool blSMTPServerReqiresAuthentication = false;
		public string stSMTPUsername = "";
		public string stSMTPPassword = "";
		/// <summary>Seconds.</summary>
		public uint nEmailSendTimeoutDay = 1800;
		public uint nEmailResendTimeoutDay = 3600;
		public uint nEmailSendTimeoutNight = 1800;
		public uint nEmailResendTimeoutNight = 3600;
		public string stDayEmailAddress1 = "";
		public string stDayEmailAddress2 = "";
		public string stDayEmailAddress3 = "";
		public string stNightEmailAddress1 = "";
		public string stNightEmailAddress2 = "";
		public string stNightEmailAddress3 = "";

		/// <summary>0 disabled, 1 time schedule, 2 start/stop time.</summary>
		public uint nNightOperations = 0;
		/// <summary>0 no day, 1 Saturdays, 2 Sundays, 3 Saturdays and Sundays.</summary>
		public uint nUseNightOn = 0;
		public TimeOfDay oNightStartTime = new TimeOfDay();
		public TimeOfDay oNightEndTime = new TimeOfDay();
	}
}
