/*
 * Sends advisory e-mails through EASendMail for alarms that stay active past a configured delay,
 * then resends them at a retry interval until they clear. The static dictionary of EventAdvisory
 * entries, keyed by advisory id, is rebuilt by a mark-and-sweep. EnterUdateAdvisoryEvents marks
 * every entry invalid, UpdateAdvisoryEvents re-marks or adds each advisory still in alarm, and
 * ExitUdateAdvisoryEvents drops whatever stayed invalid, so the three calls only work in that
 * order. UpdateAdvisorys then checks each surviving entry's timer and sends a mail on expiry.
 * IsDayOps picks the day or night timeouts and recipients for each pass.
 */
using System;

using System.Collections.Generic;
using EASendMail;		// ref: easc20.net
using E2Json;
 
namespace AlarmPanelNamespace
{
	public static class EMailer
	{
		/// <summary>
		/// Pairs an advisory with its own e-mail timer, which starts in the initial-timing state
		/// with the clock set at construction.
		/// </summary>
		public class EventAdvisory
		{
			public E2Json.Advisory a;

			enum States
			{
				InitialTiming,
				RetryTiming
			};

			private DateTime m_oStartTime = new DateTime(DateTime.Now.Ticks);
			States m_state;
			/// <summary>
			/// Sweep flag: cleared at the start of each update pass and set again only while the
			/// advisory is still in alarm.
			/// </summary>
			private bool m_blValidEvent;

			public bool validEvent
			{
				get { return m_blValidEvent; }
				set { m_blValidEvent = value; }
			}

			/// <summary>
			/// Chooses the timeout in seconds from the state. On expiry it restarts the clock and
			/// moves to retry timing, so an initial 60 and a retry 300 give true at 60 s and then
			/// every 300 s after that.
			/// </summary>
			public bool IsExpired(uint initialTimeout, uint retryTimeout)
			{
				bool blExpired = false;

				TimeSpan t = new TimeSpan(0, 0, (int)((m_state == States.InitialTiming)? initialTimeout : retryTimeout));

				if (DateTime.Now >= m_oStartTime + t)
					blExpired = true;

				if (blExpired)
				{
					m_oStartTime = DateTime.Now;
					if (m_state == States.InitialTiming)
						m_state = States.RetryTiming;

				}

				return blExpired;
			}
			public bool IsInRetry()
			{
				return (m_state == States.RetryTiming);
			}
			/// <summary>
			/// Returns the entry to initial timing and restarts the clock, so the longer first
			/// delay applies again.
			/// </summary>
			public void Reset()
			{
				m_state = States.InitialTiming;
				m_oStartTime = DateTime.Now;
			}

		}


		static private string EAMailLicenseKey = "YOUR-EASENDMAIL-LICENSE-KEY";

		/// <summary>
		/// Keyed by advisory id, so each advisory has at most one timer.
		/// </summary>
		static private Dictionary<uint, EventAdvisory> m_AdvEvents = new Dictionary<uint,EventAdvisory>();

		/// <summary>
		/// Every method reads configuration through this reference without a null check, so it must
		/// be assigned before any call.
		/// </summary>
		public static AlarmPanel m_parent = null;

		public static void UpdateAdvisorys()
		{
			if (!m_parent.m_oAlarmPanelConfig.blEnableEmail)
				return;

			// when emails are generated and timed out, this function is resonsible for the smtp calls

			uint uiWhenToSendEmail = 0;

			uint uiRetryEmailAfter = 0;
			// The day or night mode is decided once per pass and used for both the timeouts and
			// the recipients.
			bool blDayTime = IsDayOps();

			if (blDayTime)
			{
				uiWhenToSendEmail = m_parent.m_oAlarmPanelConfig.nEmailSendTimeoutDay;
				uiRetryEmailAfter = m_parent.m_oAlarmPanelConfig.nEmailResendTimeoutDay;
			}
			else
			{
				uiWhenToSendEmail = m_parent.m_oAlarmPanelConfig.nEmailSendTimeoutNight;
				uiRetryEmailAfter = m_parent.m_oAlarmPanelConfig.nEmailResendTimeoutNight;
			}

			Dictionary<uint, EventAdvisory>.Enumerator emailEvents = m_AdvEvents.GetEnumerator();
			bool blIsRetry;

			while (emailEvents.MoveNext())
			{
				// The retry state is read before IsExpired because that call switches the state on
				// the first expiry, which would tag the first mail "Retry".
				blIsRetry = emailEvents.Current.Value.IsInRetry();

				if (emailEvents.Current.Value.IsExpired(uiWhenToSendEmail, uiRetryEmailAfter))
				{
					SendAdvisory(ref emailEvents.Current.Value.a, blDayTime, (blIsRetry) ? "Retry" : "");
				}
			}
		}

		/// <summary>
		/// The numeric order matters because these values are cast straight from configuration
		/// integers: 0 = NoDay through 3 = SatAndSundays.
		/// </summary>
		private enum UseNightOn { NoDay, Saturdays, Sundays, SatAndSundays}
		/// <summary>
		/// Config values 0, 1 and 2 map to Disabled, TimeSchedule and StartStopTime in this order.
		/// </summary>
		private enum NightOps {Disabled, TimeSchedule, StartStopTime}

		// this function is responsible for checking the system mode so that the correct email addresses are used
		static private bool IsDayOps()
		{
			// true is day ops
			// false is night ops
			bool blDayTime = true;

			NightOps nightOps = (NightOps)m_parent.m_oAlarmPanelConfig.nNightOperations;
			UseNightOn useNightOn = (UseNightOn)m_parent.m_oAlarmPanelConfig.nUseNightOn;
			DateTime now;
			TimeSpan nightStart, nightStop;

			// With night operations disabled the result stays true, so day settings always apply.
			if (nightOps != NightOps.Disabled)
			{
				if (nightOps == NightOps.StartStopTime)
				{
					now = DateTime.Now;
					nightStart = m_parent.m_oAlarmPanelConfig.oNightStartTime.TimeOfDayStamp;
					nightStop = m_parent.m_oAlarmPanelConfig.oNightEndTime.TimeOfDayStamp;

					// A configured weekend day counts as night all day, checked before the time
					// window.
					if ((useNightOn == UseNightOn.SatAndSundays) &&
						((now.DayOfWeek == System.DayOfWeek.Saturday) || (now.DayOfWeek == System.DayOfWeek.Sunday)))
					{
						blDayTime = false;
					}
					else if ((useNightOn == UseNightOn.Saturdays) && (now.DayOfWeek == System.DayOfWeek.Saturday))
					{
						blDayTime = false;
					}
					else if ((useNightOn == UseNightOn.Sundays) && (now.DayOfWeek == System.DayOfWeek.Sunday))
					{
						blDayTime = false;
					}
					else if (	(nightStart < nightStop) && 
										(nightStart <= now.TimeOfDay) && (now.TimeOfDay < nightStop) ||
										(nightStart > nightStop) && ( (now.TimeOfDay >= nightStart) || (now.TimeOfDay < nightStop))
										)
					{
						// Night window test. If start is before stop, night is start <= now <
						// stop. If start is after stop, the window wraps midnight, so with
						// 22:00–06:00 both 23:00 and 02:00 count. Equal times never match.
						blDayTime = false;
					}
				}
				else if (nightOps == NightOps.TimeSchedule)
				{
					// this should be hit from the device
					blDayTime =  m_parent.m_blTimeScheduleOcc;
				}
			}

			return blDayTime;
		}

		// this function is responsible for enumerating advisory events.
		static public void EnterUdateAdvisoryEvents()
		{
			// Sweep start: every entry is marked invalid until UpdateAdvisoryEvents sees it again.
			if (m_parent.m_oAlarmPanelConfig.blEnableEmail)
			{
				Dictionary<uint, EventAdvisory>.Enumerator emailEvents = m_AdvEvents.GetEnumerator();

				while (emailEvents.MoveNext())
				{
					emailEvents.Current.Value.validEvent = false;
				}
			}
		}

		// this function is responsible for adding a advisory to the email advisory list
		static public void UpdateAdvisoryEvents(Advisory a)
		{
			if (!m_parent.m_oAlarmPanelConfig.blEnableEmail)
			{
				return;
			}

			// Acked, reset or returned advisories are not re-marked, so ExitUdateAdvisoryEvents
			// removes them and their mails stop.
			if (a.m_bAcked || a.m_bReset || a.m_bRTN)
			{
				// on if the advisory is in alarm
				return;
			}

			EventAdvisory evAdv;

			// A new entry starts its initial timer now. An existing entry keeps its running timer.
			if (m_AdvEvents.ContainsKey(a.m_iAdvisoryId) == false)
			{
				evAdv = new EventAdvisory();
				evAdv.a = a;

				evAdv.validEvent = true;

				m_AdvEvents.Add(a.m_iAdvisoryId, evAdv);
			}
			else
			{
				m_AdvEvents.TryGetValue(a.m_iAdvisoryId, out evAdv);
				if (evAdv != null)
				{
					evAdv.validEvent = true;
				}
			}
		}

		// this function is responsible for removing expired advisorys
		static public void ExitUdateAdvisoryEvents()
		{
			// Keys are collected first and removed afterwards, because removing from a Dictionary
			// while enumerating it invalidates the enumerator. When e-mail is disabled, every
			// entry is dropped.
			if (m_AdvEvents.Count > 0)
			{
				List<uint> oExpiredEvents = new List<uint>();
				Dictionary<uint, EventAdvisory>.Enumerator emailEvents = m_AdvEvents.GetEnumerator();

				while (emailEvents.MoveNext())
				{
					if ((emailEvents.Current.Value.validEvent == false) || (m_parent.m_oAlarmPanelConfig.blEnableEmail == false))
					{
						oExpiredEvents.Add(emailEvents.Current.Value.a.m_iAdvisoryId);
					}
				}

				foreach (uint u in oExpiredEvents)
				{
					m_AdvEvents.Remove(u);
				}

				oExpiredEvents.Clear();
				oExpiredEvents = null;

			}
				
		}

		// this function is responsible sending the e-mail
		static public void SendAdvisory(ref Advisory a, bool blDayTime, string extra)
		{
			if (!m_parent.m_oAlarmPanelConfig.blEnableEmail)
			{
				return;
			}
			// Exactly three address slots are read from the configuration. Empty ones are skipped
			// below.
			string[] recipients = new string[3];
			// format email body

			string szAlarms = "";

			if (blDayTime)
			{
				recipients[0] = m_parent.m_oAlarmPanelConfig.stDayEmailAddress1;
				recipients[1] = m_parent.m_oAlarmPanelConfig.stDayEmailAddress2;
				recipients[2] = m_parent.m_oAlarmPanelConfig.stDayEmailAddress3;
			}
			else
			{
				recipients[0] = m_parent.m_oAlarmPanelConfig.stNightEmailAddress1;
				recipients[1] = m_parent.m_oAlarmPanelConfig.stNightEmailAddress2;
				recipients[2] = m_parent.m_oAlarmPanelConfig.stNightEmailAddress3;
			}
			


			AddressCollection oAdrColl = new AddressCollection();

			foreach (string s in recipients)
			{
				if (s.Length > 0)
					oAdrColl.Add(s);
			}
			

			
			// can only send email if there are addresses
			if (oAdrColl.Count > 0)
			{
				// Any exception is swallowed and the mail is lost, but IsExpired has already
				// restarted the clock, so the next retry interval tries again.
				try
				{
					// Create SmtpMail object
					SmtpMail oMail = new SmtpMail(EAMailLicenseKey);

					// Create SmtpClient object
					SmtpClient oSmtp = new SmtpClient();


					DateTime d = DateTime.Now;
					DateTime l = d.ToLocalTime();

					string szTime = l.ToLongTimeString();
					// Zero-padded month-day-year, with the year reduced by 2000 to two digits.
					string szDate = String.Format("{0:D2}-{1:D2}-{2:D2}",l.Month, l.Day, l.Year-2000);


					// Set sender email address
					oMail.Reset();
					foreach (string s in recipients)
					{
						if (s.Length > 0)
						{
							// The sender shows the panel name with the first non-empty recipient
							// address.
							oMail.From = new MailAddress(m_parent.m_oAlarmPanelConfig.strName + " <" + s + ">");
							break;
						}
					}

					// Set recipient email address
					oMail.To = oAdrColl;

					// Set email subject
					oMail.Subject = "FSD Advisory: " + a.m_strText;

					if (extra.Length > 0)
					{
						oMail.Subject += " (" + extra + ")";
					}

					// The subject gains " (Retry)" on resends and " {Night}" in night mode.
					if (!blDayTime)
					{
						oMail.Subject += " {Night}";
					}

					// Set email body

					oMail.TextBody = "FSD Advisory on: " + szDate + " " + szTime + " \r\n\r\n";

					// Fills szAlarms with the advisory's detail text for the body.
					Utils.PrintAdvisoryDetail(ref a, ref szAlarms);

					oMail.TextBody += szAlarms;

				

					// Set SMTP server address
					SmtpServer oServer = new SmtpServer(m_parent.m_oAlarmPanelConfig.stSMTPServerIPAddress, m_parent.m_oAlarmPanelConfig.nSMTPServerIPPort );

					// Credentials are set only when the server is configured to require
					// authentication.
					if (m_parent.m_oAlarmPanelConfig.blSMTPServerReqiresAuthentication)
					{
						oServer.User = m_parent.m_oAlarmPanelConfig.stSMTPUsername;
						oServer.Password = m_parent.m_oAlarmPanelConfig.stSMTPPassword;
					}

					// send email
					oSmtp.SendMail(oServer, oMail);

					oSmtp.Close();
					oServer = null;
					oMail = null;
					oSmtp = null;
				}
				catch
				{
				}
			}
		}
	}
}
