using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using AlarmPanelNamespace;

namespace E2Json
{
	/// <summary>
	/// One advisory from the controller's alarm list. Strings start empty, so advisories made by
	/// the panel itself can be shown as they are.
	/// </summary>
	public class Advisory
	{
		[JsonProperty("id")] public uint m_iAdvisoryId = 0;
		/// <summary>Lower is more urgent.</summary>
		[JsonProperty("priority")] public int m_iPrority = 0;
		[JsonProperty("state")] public string m_strState = "";
		[JsonProperty("text")] public string m_strText = "";
		[JsonProperty("source")] public string m_strSource = "";
		[JsonProperty("value")] public string m_strReportValue = "";
		[JsonProperty("limit")] public string m_strReportLimit = "";
		[JsonProperty("eu")] public string m_strEU = "";
		[JsonProperty("timestamp")] public string m_strTimestamp = "";
		[JsonProperty("alarm")] public bool m_bAlarm = false;
		[JsonProperty("fail")] public bool m_bFail = false;
		[JsonProperty("notice")] public bool m_bNotice = false;
		[JsonProperty("rtn")] public bool m_bRTN = false;
		[JsonProperty("acked")] public bool m_bAcked = false;
		[JsonProperty("reset")] public bool m_bReset = false;
	}

	/// <summary>
	/// A property named "controller:cell:property" or "unit:0xID:property", with its text and its
	/// coded value ("0"/"1" for flags, the number of a choice). A null value is not written.
	/// </summary>
	public class PropValuePair
	{
		[JsonProperty("prop")] public string m_strProp = null;
		[JsonProperty("value")] public string m_strValue = null;
		[JsonProperty("bin")] public string m_strBinValue = null;
	}

	/// <summary>
	/// A point's value; m_nStatus is 0 normal, 1 fail, 2 alarm, 3 notice.
	/// </summary>
	public class PointValue
	{
		[JsonProperty("value")] public string m_strValue = "";
		[JsonProperty("raw")] public int m_nRawVal = 0;
		[JsonProperty("status")] public int m_nStatus = 0;
		[JsonProperty("override")] public int m_nOverride = 0;
	}

	public class PointerStringPair
	{
		[JsonProperty("name")] public string m_strString = "";
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SYSTEMTIME
	{
		public ushort wYear;
		public ushort wMonth;
		public ushort wDayOfWeek;
		public ushort wDay;
		public ushort wHour;
		public ushort wMinute;
		public ushort wSecond;
		public ushort wMilliseconds;
	}

	/// <summary>
	/// Client for the controller's JSON-RPC interface. Each call POSTs one request to the URL
	/// given to SetUrl; a refused connection, a timeout or an error reply gives the failure value
	/// (null for lists, false for bools, "" for strings). Nothing is retried here.
	/// </summary>
	public class Json
	{
		string m_strUrl = "";
		int m_nTimeout = 180000;
		int m_nRequestId = 0;
		// Handed out by a login and sent with every request until the logout.
		string m_strSession = "";

		public void SetUrl(string strUrl, int nTimeoutMs)
		{
			m_strUrl = strUrl;
			m_nTimeout = nTimeoutMs;
		}

		/// <summary>
		/// Sends {"jsonrpc","id","method","params","session"} and returns the reply's "result",
		/// or null when no reply or an "error" came back.
		/// </summary>
		JToken Call(string strMethod, params object[] aParams)
		{
			try
			{
				JObject oRequest = new JObject();
				oRequest["jsonrpc"] = "2.0";
				oRequest["id"] = ++m_nRequestId;
				oRequest["method"] = strMethod;
				oRequest["params"] = JArray.FromObject(aParams);
				oRequest["session"] = m_strSession;
				byte[] abBody = Encoding.UTF8.GetBytes(oRequest.ToString(Formatting.None));

				HttpWebRequest oHttp = (HttpWebRequest)WebRequest.Create(m_strUrl);
				oHttp.Method = "POST";
				oHttp.ContentType = "application/json";
				oHttp.Timeout = m_nTimeout;
				oHttp.ReadWriteTimeout = m_nTimeout;
				using (Stream s = oHttp.GetRequestStream())
				{
					s.Write(abBody, 0, abBody.Length);
				}

				using (WebResponse oResp = oHttp.GetResponse())
				using (StreamReader r = new StreamReader(oResp.GetResponseStream()))
				{
					JObject oReply = JObject.Parse(r.ReadToEnd());
					JToken oError = oReply["error"];
					if (oError != null && oError.Type != JTokenType.Null)
					{
						return null;
					}
					return oReply["result"];
				}
			}
			catch
			{
				return null;
			}
		}

		List<T> CallList<T>(string strMethod, params object[] aParams)
		{
			JToken t = Call(strMethod, aParams);
			return (t == null) ? null : t.ToObject<List<T>>();
		}

		public bool getClientSchema(ref int nStatus)
		{
			nStatus = (Call("GetClientSchema") == null) ? -1 : 0;
			return nStatus == 0;
		}

		public string getParentCtrlName(ref int nUnitNumber)
		{
			JToken t = Call("GetParentCtrlName");
			if (t == null)
			{
				return "";
			}
			nUnitNumber = (int)t["unit"];
			return (string)t["name"];
		}

		public string getParentCtrlVersion()
		{
			JToken t = Call("GetParentCtrlVersion");
			return (t == null) ? "" : (string)t;
		}

		/// <summary>
		/// The controller and cell of alarm panel #uiPanel; both are empty when the controller has
		/// no such panel. False only when the call failed.
		/// </summary>
		public bool getAlarmPanelNames(uint uiPanel, ref string strCtrlName, ref string strCellName)
		{
			JToken t = Call("GetAlarmPanelNames", uiPanel);
			if (t == null)
			{
				return false;
			}
			strCtrlName = (string)t["controller"];
			strCellName = (string)t["cell"];
			return true;
		}

		public List<PropValuePair> getConfigValues(string[] astrProps)
		{
			return CallList<PropValuePair>("GetConfigValues", (object)astrProps);
		}

		public string setConfigValues(List<PropValuePair> lstPairs)
		{
			JToken t = Call("SetConfigValues", lstPairs);
			return (t == null) ? "" : (string)t;
		}

		public List<PointValue> getPointValues(string[] astrPoints)
		{
			return CallList<PointValue>("GetPointValues", (object)astrPoints);
		}

		public List<PointerStringPair> getStringsForPointers(string[] astrPoints)
		{
			return CallList<PointerStringPair>("GetStringsForPointers", (object)astrPoints);
		}

		public List<Advisory> getAlarmList(string strFilter)
		{
			return CallList<Advisory>("GetAlarmList", strFilter);
		}

		public bool getParentCurrentTime(ref SYSTEMTIME stTime)
		{
			JToken t = Call("GetCurrentTime");
			if (t == null)
			{
				return false;
			}
			DateTime d = (DateTime)t;
			stTime.wYear = (ushort)d.Year;
			stTime.wMonth = (ushort)d.Month;
			stTime.wDayOfWeek = (ushort)d.DayOfWeek;
			stTime.wDay = (ushort)d.Day;
			stTime.wHour = (ushort)d.Hour;
			stTime.wMinute = (ushort)d.Minute;
			stTime.wSecond = (ushort)d.Second;
			stTime.wMilliseconds = (ushort)d.Millisecond;
			return true;
		}

		/// <summary>
		/// nStatus is 0 for a good login, which also gives the user's access level and session
		/// timeout. False only when the call failed.
		/// </summary>
		public bool clientLogin(ref int nStatus, string strUser, string strPassword, ref int nAccessLevel, ref int nSessionTimeout)
		{
			JToken t = Call("Login", strUser, strPassword);
			if (t == null)
			{
				return false;
			}
			nStatus = (int)t["status"];
			if (nStatus == 0)
			{
				nAccessLevel = (int)t["level"];
				nSessionTimeout = (int)t["timeout"];
				m_strSession = (string)t["session"];
			}
			return true;
		}

		public bool clientLogout(ref int nStatus)
		{
			JToken t = Call("Logout");
			if (t == null)
			{
				return false;
			}
			nStatus = (int)t;
			m_strSession = "";
			return true;
		}

		/// <summary>
		/// The controller codes the actions 0 ack, 1 reset, 2 clear. The reply is "0" when done and
		/// "1" when the user's access level is too low.
		/// </summary>
		public string setAlarmAction(E2Cmds cmd, string[] astrAdvisoryIds)
		{
			JToken t = Call("AlarmAction", (int)cmd - 1, astrAdvisoryIds);
			return (t == null) ? "" : (string)t;
		}
	}
}
