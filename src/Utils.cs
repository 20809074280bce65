using System;
using System.IO;
using System.Xml.Serialization;

using E2Json;

namespace AlarmPanelNamespace
{
	/// <summary>
	/// Shared helpers: settings files, the error log, advisory text and the controller's time
	/// formats.
	/// </summary>
	public static class Utils
	{
		/// <summary>The local directory, with its trailing separator; file names are appended.</summary>
		public static string szLocalPath = "";

		public const string szErrorLogFile = "errorlog.txt";

		static object m_oLogLock = new object();

		public static bool Serialize(string szPath, object oData)
		{
			try
			{
				using (StreamWriter w = new StreamWriter(szPath))
				{
					new XmlSerializer(oData.GetType()).Serialize(w, oData);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <returns>null when the file is missing or unreadable.</returns>
		public static object Deserialize(string szPath, Type tData)
		{
			try
			{
				using (StreamReader r = new StreamReader(szPath))
				{
					return new XmlSerializer(tData).Deserialize(r);
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Appends one time-stamped line to the error log in the local directory; several threads
		/// log.
		/// </summary>
		public static void LogError(string szText)
		{
			lock (m_oLogLock)
			{
				try
				{
					File.AppendAllText(szLocalPath + szErrorLogFile,
						DateTime.Now.ToString("MM-dd-yy HH:mm:ss") + " " + szText + Environment.NewLine);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The detail text of one advisory, shown in the details dialog and mailed as the body.
		/// </summary>
		public static void PrintAdvisoryDetail(ref Advisory a, ref string szDetail)
		{
			szDetail = "Source: " + a.m_strSource.Trim() + "\r\n" +
				"Advisory: " + a.m_strText.Trim() + "\r\n" +
				"Time: " + a.m_strTimestamp.Trim() + "\r\n" +
				"State: " + a.m_strState.Trim() + "\r\n" +
				"Priority: " + a.m_iPrority.ToString() + "\r\n";

			if (a.m_strReportValue.Trim().Length > 0)
			{
				szDetail += "Value: " + a.m_strReportValue.Trim() + " " + a.m_strEU.Trim() + "\r\n";
			}

			if (a.m_strReportLimit.Trim().Length > 0)
			{
				szDetail += "Limit: " + a.m_strReportLimit.Trim() + " " + a.m_strEU.Trim() + "\r\n";
			}
		}

		/// <summary>
		/// Reads up to nFields colon-separated numbers, each field worth 60 of the next: "1:30"
		/// gives 90.
		/// </summary>
		static bool ParseTimeFields(string szTime, int nFields, out uint uiValue)
		{
			string[] astrFields = szTime.Split(':');
			uiValue = 0;

			if (astrFields.Length > nFields)
			{
				return false;
			}

			foreach (string szField in astrFields)
			{
				uint uiField;
				if (!uint.TryParse(szField.Trim(), out uiField))
				{
					return false;
				}
				uiValue = uiValue * 60 + uiField;
			}
			return true;
		}

		/// <summary>
		/// Seconds from the controller's "hours:minutes" text: "1:30" gives 5400, "5:45" gives
		/// 20700. uiDefault when the text can't be read.
		/// </summary>
		public static uint ParseTimeMin(ref string szTime, uint uiDefault)
		{
			uint uiMinutes;
			return ParseTimeFields(szTime, 2, out uiMinutes) ? uiMinutes * 60 : uiDefault;
		}

		/// <summary>
		/// Seconds from the controller's "hours:minutes:seconds" text: "0:03:00" gives 180.
		/// uiDefault when the text can't be read.
		/// </summary>
		public static uint ParseTimeSec(ref string szTime, uint uiDefault)
		{
			uint uiSeconds;
			return ParseTimeFields(szTime, 3, out uiSeconds) ? uiSeconds : uiDefault;
		}

		/// <summary>
		/// True when two advisories are the same as the display shows them. Source and state are
		/// left out, since the displayed copy has them rewritten (ProcessNewAdvisoryList); the
		/// flags carry the state. The panel's own advisories (id 0) are stamped anew on each poll,
		/// so their time stamp is left out too.
		/// </summary>
		public static bool CompareAdvisorys(Advisory a, Advisory b)
		{
			return a.m_iAdvisoryId == b.m_iAdvisoryId &&
				a.m_iPrority == b.m_iPrority &&
				a.m_strText == b.m_strText &&
				(a.m_iAdvisoryId == 0 || a.m_strTimestamp == b.m_strTimestamp) &&
				a.m_strReportValue == b.m_strReportValue &&
				a.m_strReportLimit == b.m_strReportLimit &&
				a.m_bAlarm == b.m_bAlarm &&
				a.m_bFail == b.m_bFail &&
				a.m_bNotice == b.m_bNotice &&
				a.m_bRTN == b.m_bRTN &&
				a.m_bAcked == b.m_bAcked &&
				a.m_bReset == b.m_bReset;
		}

		/// <summary>
		/// The controller's "controller:cell:property" names read as words: "HVAC-1 AHU-1 TEMP".
		/// </summary>
		public static void RemoveColons(ref string szText)
		{
			szText = szText.Replace(':', ' ');
		}

		/// <summary>
		/// The password of the panel's service user PANELSVC: its name folded into five digits.
		/// </summary>
		public static string CalculateSalPassword()
		{
			uint uiSum = 0;
			foreach (char c in "PANELSVC")
			{
				uiSum = uiSum * 31 + c;
			}
			return (uiSum % 100000).ToString("D5");
		}
	}
}
