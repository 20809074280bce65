/*
 * Exercises the alarm panel's rules through xUnit tests: time parsing, advisory comparison, the
 * JSON client's failure values, the blocking command queue, day and night choice, snooze and mute,
 * the settings dialog's checks, the ways out of the configure dialogs, firmware change, the serial
 * relay board and acknowledging from the details form. Most tests build a Rig, which holds a
 * working folder and the E2 server whose Data the tests edit under its lock, then start the panel
 * and drive its timers, polls and modal dialogs by hand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

using AlarmPanelNamespace;
using E2Json;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void TimeTexts_ReadWithTheirFallbacks()
	{
		string s = "1:30";
		// The text is read as hours and minutes, so 1*3600 + 30*60 = 5400 seconds.
		Assert.Equal(5400u, Utils.ParseTimeMin(ref s, 7));
		s = "";
		// Empty text gives back the fallback of 7.
		Assert.Equal(7u, Utils.ParseTimeMin(ref s, 7));
		s = "1:00:00";
		// A third field is not accepted here, so the fallback comes back.
		Assert.Equal(7u, Utils.ParseTimeMin(ref s, 7));
		s = "0:03:00";
		// Three fields are read as hours, minutes and seconds: 0*3600 + 3*60 + 0 = 180.
		Assert.Equal(180u, Utils.ParseTimeSec(ref s, 7));
		s = "3 min";
		Assert.Equal(7u, Utils.ParseTimeSec(ref s, 7));
	}

	[Fact]
	public void CompareAdvisorys_IgnoresTheDisplayRewriteButNotAChange()
	{
		// The source holds colons and the state carries a trailing marker, both of which the
		// display rewrites.
		JObject a = JObject.Parse("{ 'id': 7, 'state': 'ALARM *', 'text': 'Case Temp High', 'source': 'HVAC-1:CASE-3:CASE TEMP', 'alarm': true }");
		Advisory shown = a.ToObject<Advisory>();
		// Rewrites only the copy that is shown, so the compare has to look past these two edits to
		// find the pair equal.
		Utils.RemoveColons(ref shown.m_strSource);
		shown.m_strState = "ALARM";
		Assert.True(Utils.CompareAdvisorys(shown, a.ToObject<Advisory>()));

		// Changing a field outside those edits must make the pair differ.
		a["acked"] = true;
		Assert.False(Utils.CompareAdvisorys(shown, a.ToObject<Advisory>()));
	}

	[Fact]
	public void Json_FailureValuesWhenNothingAnswersOrTheReplyIsAnError()
	{
		// With false the E2 server is not started until later in this test, so every call below
		// gets no answer.
		using (Rig rig = new Rig(false))
		{
			Json json = rig.Client();
			int n = 0;
			string strCtrl = "", strCell = "";
			SYSTEMTIME st = new SYSTEMTIME();

			Assert.False(json.getClientSchema(ref n));
			Assert.Equal("", json.getParentCtrlName(ref n));
			Assert.Equal("", json.getParentCtrlVersion());
			Assert.False(json.getAlarmPanelNames(1, ref strCtrl, ref strCell));
			Assert.Null(json.getConfigValues(new[] { "HVAC-1:GLOBAL DATA:4101" }));
			Assert.Null(json.getPointValues(new[] { "1:0x10:2048" }));
			Assert.Null(json.getStringsForPointers(new[] { "1:0x10:2048" }));
			Assert.Null(json.getAlarmList(""));
			Assert.Equal("", json.setConfigValues(new List<PropValuePair>()));
			Assert.False(json.getParentCurrentTime(ref st));
			Assert.False(json.clientLogin(ref n, "manager", "2222", ref n, ref n));
			Assert.False(json.clientLogout(ref n));
			Assert.Equal("", json.setAlarmAction(E2Cmds.Acknowledge, new[] { "101" }));

			// With the server running, a write to a cell name that does not exist still comes back
			// as an empty string.
			rig.E2.Start();
			PropValuePair pair = new PropValuePair();
			pair.m_strProp = "HVAC-1:NO SUCH CELL:7000";
			pair.m_strValue = "1";
			Assert.Equal("", json.setConfigValues(new List<PropValuePair> { pair }));
		}
	}

	/// <summary>Queues one request on the commander and runs one pass of its loop for it.</summary>
	static string Send(E2Commander cmdr, Json json, Func<string> request)
	{
		// The request runs on a worker thread because the commander's calls block until a pass of
		// its loop answers them.
		System.Threading.Tasks.Task<string> reply = System.Threading.Tasks.Task.Run(request);
		// The pass runs only once the request sits in m_CmdReq; a pass run earlier would find the
		// queue empty and the reply would never come.
		Rig.WaitFor(() => Rig.Count(Rig.Get<object>(cmdr, "m_CmdReq")) > 0, "the queued request");
		cmdr.ProcessE2Commands(ref json);
		return reply.Result;
	}

	[Fact]
	public void E2Commander_FailedLoginAndTheSessionTimeout()
	{
		// Sets the timeout for the second user to 2 before the panel data is served.
		using (Rig rig = new Rig(true, r => r.E2.Data["users"][1]["timeout"] = 2))
		{
			Json json = rig.Client();
			E2Commander cmdr = new E2Commander();

			// A wrong password gets an empty reply and leaves no one logged in.
			Assert.Equal("", Send(cmdr, json, () => cmdr.LoginUser("manager", "bad")));
			Assert.False(cmdr.UserLoggedIn);

			// The login's reply waits while a second caller asks: each takes its own. The login's
			// pass counts one; the ack starts the count again.
			System.Threading.Tasks.Task<string> login = System.Threading.Tasks.Task.Run(() => cmdr.LoginUser("manager", "2222"));
			Rig.WaitFor(() => Rig.Count(Rig.Get<object>(cmdr, "m_CmdReq")) > 0, "the queued login");
			cmdr.ProcessE2Commands(ref json);
			// The ack blocks this thread, so a helper waits for its request to be queued and runs
			// the pass that answers it.
			System.Threading.Tasks.Task.Run(() =>
			{
				System.Threading.SpinWait.SpinUntil(() => Rig.Count(Rig.Get<object>(cmdr, "m_CmdReq")) > 0);
				cmdr.ProcessE2Commands(ref json);
			});
			Assert.Equal("0", cmdr.AckAdvisory(101));
			Assert.Equal("OK", login.Result);
			Assert.True(cmdr.UserLoggedIn);
			// Reads true once and false right after, so reading it also clears it.
			Assert.True(cmdr.CommandSent());
			Assert.False(cmdr.CommandSent());

			// One more pass with nothing queued reaches the timeout of 2 and logs the user out.
			cmdr.ProcessE2Commands(ref json);
			Assert.False(cmdr.UserLoggedIn);
			Assert.Equal("1", Send(cmdr, json, () => cmdr.ResetAdvisory(102)));
		}
	}

	static TimeSpan FromNow(int nHours)
	{
		// Adding 86400 before the modulo keeps a negative shift in range: at 00:30 with -1 hour,
		// 1800 - 3600 + 86400 = 84600, which is 23:30.
		return TimeSpan.FromSeconds(((int)DateTime.Now.TimeOfDay.TotalSeconds + nHours * 3600 + 86400) % 86400);
	}

	[Fact]
	public void NightOrDay_ByScheduleOrStartStopTimeAndWeekends()
	{
		using (Rig rig = new Rig(false))
		{
			AlarmPanel panel = rig.Start();
			AlarmPanelConfig c = panel.m_oAlarmPanelConfig;
			// A static method of EMailer reached by reflection; it decides from the config of the
			// panel started here.
			Func<bool> day = () => (bool)Rig.Call(typeof(EMailer), "IsDayOps");

			// Mode 0 reports day whatever the time.
			c.nNightOperations = 0;
			Assert.True(day());

			c.nNightOperations = 1;
			// Mode 1 follows the schedule flag, and false means night.
			panel.m_blTimeScheduleOcc = false;
			Assert.False(day());

			c.nNightOperations = 2;
			c.nUseNightOn = 0;
			// The night span runs from an hour ago to an hour ahead, so the present time falls
			// inside it.
			c.oNightStartTime = new TimeOfDay(FromNow(-1));
			c.oNightEndTime = new TimeOfDay(FromNow(1));
			Assert.False(day());

			// Reversed, the night span wraps past midnight and leaves out the present hour, so it
			// is day.
			c.oNightStartTime = new TimeOfDay(FromNow(1));
			c.oNightEndTime = new TimeOfDay(FromNow(-1));
			Assert.True(day());

			// Saturdays, Sundays, both: night all day on the days they name.
			DayOfWeek today = DateTime.Now.DayOfWeek;
			DayOfWeek[][] aWeekends = { new[] { DayOfWeek.Saturday }, new[] { DayOfWeek.Sunday }, new[] { DayOfWeek.Saturday, DayOfWeek.Sunday } };
			// The reversed span from above stays set, so only the days the weekend setting names
			// turn to night.
			for (c.nUseNightOn = 1; c.nUseNightOn <= 3; c.nUseNightOn++)
			{
				Assert.Equal(!aWeekends[c.nUseNightOn - 1].Contains(today), day());
			}
		}
	}

	[Fact]
	public void Advisories_AnUnknownPanelNumberIsReportedMissingAndASnoozeHolds()
	{
		using (Rig rig = new Rig())
		{
			// Writes the config to the Rig's folder before start so that the panel loads it with
			// audible alarms enabled.
			AlarmPanelConfig saved = new AlarmPanelConfig();
			saved.bAudibleAlarmSelect = 2;
			saved.blAudibleAlarmEnable = true;
			Assert.True(Utils.Serialize(rig.Dir + "pcd.xml", saved));
			AlarmPanel panel = rig.Start("NUMBER=2");
			// The missing panel's advisory comes first and adds one to the five advisories the
			// server holds.
			Rig.WaitFor(() => rig.Advisories().Count == 6, "the list with the missing panel");
			Assert.Equal("Alarm Panel Ap# 2 Missing", rig.Advisories()[0].m_strText);
			Assert.True(Rig.Get<bool>(panel, "m_blAlarmActive"));

			// The missing panel's advisory is stamped anew on each poll.
			rig.Tick();
			Rig.Click(Rig.Get<PictureBox>(panel, "pbSnoozeButton"));
			for (int i = 0; i < 2; i++)
			{
				// Waiting more than a second gives each poll a new stamp, so the list differs each
				// time, yet the snooze must hold.
				System.Threading.Thread.Sleep(1100);
				rig.Tick();
				rig.Poll();
			}
			Assert.True(Rig.Get<bool>(panel, "m_blSnoozeActive"));
		}
	}

	[Fact]
	public void Sound_SnoozeOutlastsAnUnchangedListAndSoundOffMutes()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => Rig.Get<bool>(panel, "m_blAlarmActive"), "an active alarm");
			rig.Tick();
			Rig.Click(Rig.Get<PictureBox>(panel, "pbSnoozeButton"));
			rig.Poll();
			Assert.True(Rig.Get<bool>(panel, "m_blSnoozeActive"));
			Assert.False(Rig.Get<PictureBox>(panel, "pbAlarmMuted").Visible);

			// The lock is held while both properties change, so no poll sees only one of them.
			lock (rig.E2.Data)
			{
				rig.Prop("7001")["bin"] = "0";
				rig.Prop("7090")["bin"] = "1";
			}
			// After this poll reads the two changes, the panel shows muted, drops its buzzer
			// thread and hides the snooze button.
			rig.Poll();
			Assert.True(Rig.Get<PictureBox>(panel, "pbAlarmMuted").Visible);
			Assert.Null(Rig.Get<System.Threading.Thread>(panel, "m_tBuzzer"));
			Assert.False(Rig.Get<PictureBox>(panel, "pbSnoozeButton").Visible);
		}
	}

	[Fact]
	public void ConfigDialog_ChecksItsBoxesAndFallsBackOnOk()
	{
		AlarmPanelConfig c = new AlarmPanelConfig();
		c.iPriorityFilter = 20;
		c.unSnoozeDelay = 600;
		FormConfigDialog dlg = new FormConfigDialog();
		dlg.oConfigData = c;
		Rig.Call(dlg, "FormConfigDialog_Load", null, EventArgs.Empty);
		TextBox port = Rig.Get<TextBox>(dlg, "tbxE2IPPort");
		Button ok = Rig.Get<Button>(dlg, "btnOK");

		// An out-of-range port is clamped at once to 65534 going up and to 1 going down.
		port.Text = "70000";
		Assert.Equal("65534", port.Text);
		port.Text = "0";
		Assert.Equal("1", port.Text);
		// Text that is not a number disables OK; a lone minus sign does the same for the snooze
		// box.
		Rig.Get<TextBox>(dlg, "tbxMinAlarmPriority").Text = "x";
		Assert.False(ok.Enabled);
		Rig.Get<TextBox>(dlg, "tbxSnoozeDelay").Text = "-";
		Assert.False(ok.Enabled);

		// Cancel leaves the config unchanged.
		dlg.DialogResult = DialogResult.Cancel;
		Rig.Call(dlg, "FormConfigDialog_Closing", null, new CancelEventArgs());
		Assert.Equal(20, c.iPriorityFilter);

		// OK keeps the clamped port and puts the fallbacks 50 and 1800 in place of the two boxes
		// holding bad text.
		dlg.DialogResult = DialogResult.OK;
		Rig.Call(dlg, "FormConfigDialog_Closing", null, new CancelEventArgs());
		Assert.Equal(1, c.iPort);
		Assert.Equal(50, c.iPriorityFilter);
		Assert.Equal(1800u, c.unSnoozeDelay);

		Utils.szLocalPath = Path.GetTempPath();
		// The hash code makes this line unlike any that an earlier run wrote to the same log.
		Utils.LogError("ConfigDialog test line " + c.GetHashCode());
		string strShown = null;
		// While the modal log is open, the callback reads its text once and closes the log.
		using (Rig.WhileModal(() =>
		{
			FormErrorLog log = Application.OpenForms.OfType<FormErrorLog>().FirstOrDefault();
			if (log != null && strShown == null)
			{
				strShown = Rig.Get<TextBox>(log, "tbxLog").Text;
				log.DialogResult = DialogResult.OK;
			}
		}))
		{
			Rig.Call(dlg, "btnErrors_Click", null, EventArgs.Empty);
		}
		Assert.EndsWith("ConfigDialog test line " + c.GetHashCode() + Environment.NewLine, strShown);
	}

	[Theory]
	[InlineData("host", "m_blResetJsonToPowerUp")]
	[InlineData("unit", "m_blGetE2ConfigJson")]
	[InlineData("exit", "m_ExitApplication")]
	[InlineData("reboot", "m_blRebootDevice")]
	[InlineData("idle", null)]
	public void Configure_EachWayOutOfTheDialogs(string strWay, string strFlag)
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 5, "the first poll");
			// Raises the poll rate before any dialog opens.
			panel.m_oAlarmPanelConfig.unE2PollRate = 100000;
			FormPasscodeDialog passcode = Rig.Get<FormPasscodeDialog>(panel, "m_oPasscodeDialog");
			FormConfigDialog config = Rig.Get<FormConfigDialog>(panel, "m_oConfigDialog");

			using (Rig.WhileModal(() =>
			{
				if (passcode.Visible && strWay == "idle")
				{
					// A close timer of 1 makes the passcode dialog close itself without a passcode
					// being entered.
					passcode.m_iCloseTimer = 1;
				}
				else if (passcode.Visible)
				{
					Rig.Get<TextBox>(passcode, "tbxPasscode").Text = "400";
					Rig.Click(Rig.Get<Button>(passcode, "btnOK"));
				}
				else if (config.Visible && strWay == "host")
				{
					Rig.Get<TextBox>(config, "tbxE2IP").Text = "localhost";
					Rig.Click(Rig.Get<Button>(config, "btnOK"));
				}
				else if (config.Visible && strWay == "unit")
				{
					Rig.Get<NumericUpDown>(config, "nudAlarmPanelNumber").Value = 2;
					Rig.Click(Rig.Get<Button>(config, "btnOK"));
				}
				else if (config.Visible)
				{
					Button way = Rig.Get<Button>(config, strWay == "exit" ? "btnExitApplication" : "btnRebootUnit");
					((TabControl)way.Parent.Parent).SelectedTab = (TabPage)way.Parent;
					Rig.Click(way);
				}
			}))
			{
				Rig.Click(Rig.Get<PictureBox>(panel, "pbConfigure"));
			}

			string[] astrFlags = { "m_blResetJsonToPowerUp", "m_blGetE2ConfigJson", "m_ExitApplication", "m_blRebootDevice", "m_blSendConfigToE2Json" };
			// SingleOrDefault fails if more than one flag is set, so each way must set only its
			// own flag, and the idle way must set none of the five.
			Assert.Equal(strFlag, astrFlags.SingleOrDefault(f => Rig.Get<bool>(panel, f)));
		}
	}

	[Fact]
	public void ControllerRequests_NewFirmwareExits()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 5, "the first poll");
			rig.Tick();

			// The server is down for one poll, then comes back reporting other firmware; the
			// forced run must then close the panel.
			rig.E2.Stop();
			rig.Poll();
			lock (rig.E2.Data)
			{
				rig.E2.Data["firmware"] = "4.20F01";
			}
			rig.E2.Start();
			Rig.Set(panel, "m_blRunComNow", true);
			Rig.WaitFor(() => panel.IsDisposed, "the panel to exit");
			Assert.True(Rig.Get<bool>(panel, "m_ExitApplication"));
		}
	}

	[Fact]
	public void RelayBoard_APortThatWontOpenOrASilentBoardIsReportedMissing()
	{
		using (RelayBoard board = new RelayBoard { Answer = false })
		using (Rig rig = new Rig(true, r => r.Prop("7011")["bin"] = "1"))
		{
			AlarmPanel panel = rig.Start();
			System.IO.Ports.SerialPort port = Rig.Get<System.IO.Ports.SerialPort>(panel, "spCom1");
			// A name inside the working folder that no port uses, so opening the port fails.
			port.PortName = rig.Dir + "no-such-port";
			Rig.WaitFor(() => rig.Advisories().Any(a => a.m_strText == "Relay Board Missing"), "the board behind a port that won't open");

			port.PortName = board.PortName;
			Rig.WaitFor(() => board.Sent().Length > 0, "the port opened later");
			// Only one kind of message reaches the board, and a board that never answers keeps its
			// advisory.
			Assert.Equal(new[] { "06" }, board.Sent().Distinct());
			Assert.Contains(rig.Advisories(), a => a.m_strText == "Relay Board Missing");
		}
	}

	[Fact]
	public void Details_AckAsksForALoginWhichMayFailOrBeCancelled()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 5, "the first poll");
			FormAlarmDetails details = Rig.Get<FormAlarmDetails>(panel, "m_oAdvDetails");
			List<string> seen = new List<string>();
			int nStep = 0;
			// The flag stops the login branch from running again while its own button clicks are
			// being handled.
			bool blBusy = false;

			using (Rig.WhileModal(() =>
			{
				FormUserLogin login = details.m_oUserLoginDialog;
				if (nStep == 0 && details.Visible)
				{
					nStep = 1;
					// The second line of the details text names the advisory on show.
					seen.Add(details.m_szDetails.Split(new[] { "\r\n" }, StringSplitOptions.None)[1]);
					// Posted, since this timer does not tick again until its handler returns.
					details.BeginInvoke(new Action(() =>
					{
						Rig.Click(Rig.Get<Button>(details, "btnAck"));
						seen.Add("acked: " + rig.StandInAdvisory(101)["acked"]);
						nStep = 3;
						Rig.Click(Rig.Get<Button>(details, "btnAck"));
					}));
				}
				else if (login != null && login.Visible && !blBusy)
				{
					blBusy = true;
					if (nStep == 1)
					{
						Rig.Get<TextBox>(login, "tbxUser").Text = "manager";
						Rig.Get<TextBox>(login, "tbxPassword").Text = "bad";
						Rig.Click(Rig.Get<Button>(login, "btnOK"));
						// The failed login leaves its status on the dialog, and cancelling then
						// leaves the advisory not yet acked.
						seen.Add(Rig.Get<Label>(login, "lblStatus").Text);
						nStep = 2;
						Rig.Click(Rig.Get<Button>(login, "btnCancel"));
					}
					else if (nStep == 3)
					{
						Rig.Get<TextBox>(login, "tbxUser").Text = "manager";
						Rig.Get<TextBox>(login, "tbxPassword").Text = "2222";
						nStep = 4;
						Rig.Click(Rig.Get<Button>(login, "btnOK"));
					}
					blBusy = false;
				}
			}))
			{
				Rig.Click(Rig.Get<PictureBox>(panel, "pbDetails"));
			}

			// The order shows that the advisory was still not acked after the cancel and that only
			// the second login acked it.
			Assert.Equal(new[] { "Advisory: Case Temp High", "Login Failed", "acked: " }, seen);
			Assert.True((bool)rig.StandInAdvisory(101)["acked"]);
			Assert.False(details.Visible);
		}
	}
}
