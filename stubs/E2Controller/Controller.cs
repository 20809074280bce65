// Stand-in for the E2 building controller, a device that commands other machines and is not
// rebuilt here. It serves the panel's JSON-RPC (src/E2Json.cs) over HTTP on 127.0.0.1 and
// answers from a JSON data file: cells with their properties (also the points), advisories and
// users. Writes, logins and alarm actions change its state in memory. Its clock is this machine's,
// moved by the data's optional "clockOffset" in minutes.
// Usage: mono E2Controller.exe PORT DATAFILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace E2Controller
{
	public class Controller
	{
		/// <summary>The controller's state; lock it to change it while serving.</summary>
		public readonly JObject Data;

		readonly HttpListener m_oListener = new HttpListener();
		readonly Dictionary<string, JToken> m_Sessions = new Dictionary<string, JToken>();

		public Controller(int nPort, string strDataFile)
		{
			Data = JObject.Parse(File.ReadAllText(strDataFile));
			// A property given as plain text is its value.
			foreach (JToken oCell in Data["cells"])
			{
				foreach (JProperty oProp in ((JObject)oCell["props"]).Properties())
				{
					if (oProp.Value is JValue)
					{
						oProp.Value = new JObject(new JProperty("value", oProp.Value));
					}
				}
			}
			m_oListener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
		}

		public static void Main(string[] args)
		{
			new Controller(int.Parse(args[0]), args[1]).Start();
			Console.WriteLine("E2 controller stand-in on http://127.0.0.1:" + args[0] + "/JSON-RPC");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			m_oListener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_oListener.Stop();
		}

		void Serve()
		{
			while (m_oListener.IsListening)
			{
				HttpListenerContext oContext;
				try
				{
					oContext = m_oListener.GetContext();
				}
				catch
				{
					return;
				}

				JObject oReply = new JObject(new JProperty("jsonrpc", "2.0"));
				try
				{
					JObject oRequest = JObject.Parse(new StreamReader(oContext.Request.InputStream).ReadToEnd());
					oReply["id"] = oRequest["id"];
					lock (Data)
					{
						oReply["result"] = Answer((string)oRequest["method"], (JArray)oRequest["params"], (string)oRequest["session"] ?? "");
					}
				}
				catch (Exception e)
				{
					oReply["error"] = new JObject(new JProperty("code", -32000), new JProperty("message", e.Message));
				}

				byte[] abReply = Encoding.UTF8.GetBytes(oReply.ToString());
				oContext.Response.ContentType = "application/json";
				oContext.Response.OutputStream.Write(abReply, 0, abReply.Length);
				oContext.Response.Close();
			}
		}

		JToken Answer(string strMethod, JArray aParams, string strSession)
		{
			switch (strMethod)
			{
				case "GetClientSchema":
					return new JObject(new JProperty("name", Data["name"]), new JProperty("firmware", Data["firmware"]));

				case "GetParentCtrlName":
					return new JObject(new JProperty("name", Data["name"]), new JProperty("unit", Data["unit"]));

				case "GetParentCtrlVersion":
					return Data["firmware"];

				case "GetAlarmPanelNames":
					{
						JToken oId = Data["panels"][(string)aParams[0]];
						JToken oCell = (oId == null) ? null : Data["cells"].FirstOrDefault(c => Id(c) == (uint)oId);
						return new JObject(new JProperty("controller", (oCell == null) ? "" : (string)oCell["controller"]),
							new JProperty("cell", (oCell == null) ? "" : Name(oCell)));
					}

				case "GetConfigValues":
					return new JArray(aParams[0].Select(t =>
					{
						JObject oProp = Find((string)t, false) ?? new JObject();
						string strValue = (string)oProp["value"] ?? "";
						return new JObject(new JProperty("prop", t), new JProperty("value", strValue),
							new JProperty("bin", (string)oProp["bin"] ?? strValue));
					}));

				case "SetConfigValues":
					foreach (JToken oPair in aParams[0])
					{
						JObject oProp = Find((string)oPair["prop"], true);
						if (oProp == null)
						{
							throw new ArgumentException("no such property: " + oPair["prop"]);
						}
						foreach (string strField in new string[] { "value", "bin" })
						{
							if (oPair[strField] != null && oPair[strField].Type != JTokenType.Null)
							{
								oProp[strField] = oPair[strField];
							}
						}
					}
					return "OK";

				case "GetPointValues":
					return new JArray(aParams[0].Select(t =>
					{
						JObject oProp = Find((string)t, false) ?? new JObject();
						string strValue = (string)oProp["value"] ?? "";
						double dValue;
						double.TryParse(strValue, out dValue);
						return new JObject(new JProperty("value", strValue),
							new JProperty("raw", oProp["raw"] ?? (int)dValue),
							new JProperty("status", oProp["status"] ?? 0),
							new JProperty("override", oProp["override"] ?? 0));
					}));

				case "GetStringsForPointers":
					return new JArray(aParams[0].Select(t => new JObject(new JProperty("name", ReadableName((string)t)))));

				case "GetAlarmList":
					return Data["advisories"];

				case "GetCurrentTime":
					return DateTime.Now.AddMinutes((double?)Data["clockOffset"] ?? 0);

				case "Login":
					{
						JToken oUser = Data["users"].FirstOrDefault(u => (string)u["name"] == (string)aParams[0] && (string)u["password"] == (string)aParams[1]);
						if (oUser == null)
						{
							return new JObject(new JProperty("status", 1));
						}
						string strNewSession = Guid.NewGuid().ToString();
						m_Sessions[strNewSession] = oUser;
						return new JObject(new JProperty("status", 0), new JProperty("level", oUser["level"]),
							new JProperty("timeout", oUser["timeout"]), new JProperty("session", strNewSession));
					}

				case "Logout":
					m_Sessions.Remove(strSession);
					return 0;

				case "AlarmAction":
					{
						// 0 ack, 1 reset, 2 clear; actionLevels gives the access level each needs.
						int nAction = (int)aParams[0];
						JToken oUser;
						m_Sessions.TryGetValue(strSession, out oUser);
						if (oUser == null || (int)oUser["level"] < (int)Data["actionLevels"][nAction])
						{
							return "1";
						}
						foreach (JToken oId in aParams[1])
						{
							JToken oAdv = Data["advisories"].FirstOrDefault(a => (string)a["id"] == (string)oId);
							if (oAdv == null)
							{
								continue;
							}
							if (nAction == 0)
							{
								oAdv["acked"] = true;
							}
							else if (nAction == 1)
							{
								oAdv["reset"] = true;
							}
							else
							{
								oAdv.Remove();
							}
						}
						return "0";
					}
			}
			throw new ArgumentException("unknown method: " + strMethod);
		}

		static string Name(JToken oCell)
		{
			return (string)oCell["props"]["4096"]["value"];
		}

		static uint Id(JToken oCell)
		{
			return (uint)oCell["props"]["4101"]["value"];
		}

		/// <summary>
		/// The cell of "controller:cell:property" or "unit:0xID:property", or null.
		/// </summary>
		JToken FindCell(string[] astrParts)
		{
			if (astrParts.Length != 3)
			{
				return null;
			}
			if (astrParts[1].StartsWith("0x"))
			{
				uint uiId = Convert.ToUInt32(astrParts[1], 16);
				return Data["cells"].FirstOrDefault(c => Id(c) == uiId);
			}
			return Data["cells"].FirstOrDefault(c => (string)c["controller"] == astrParts[0] && Name(c) == astrParts[1]);
		}

		/// <summary>
		/// The property a pointer names, or null; blCreate adds a missing property to its cell.
		/// </summary>
		JObject Find(string strPointer, bool blCreate)
		{
			string[] astrParts = (strPointer ?? "").Split(':');
			JToken oCell = FindCell(astrParts);
			if (oCell == null)
			{
				return null;
			}
			JObject oProps = (JObject)oCell["props"];
			if (oProps[astrParts[2]] == null && blCreate)
			{
				oProps[astrParts[2]] = new JObject();
			}
			return (JObject)oProps[astrParts[2]];
		}

		string ReadableName(string strPointer)
		{
			string[] astrParts = (strPointer ?? "").Split(':');
			JToken oCell = FindCell(astrParts);
			return (oCell == null) ? "" : (string)oCell["controller"] + ":" + Name(oCell) + ":" + astrParts[2];
		}
	}
}
