/*
 * Runs each of the panel's jobs end to end against E2Controller.Controller. Every test builds a
 * Rig, which serves sample.json on a free loopback port, applies an optional edit before its
 * server thread starts, then constructs and shows the panel with HOST, PORT, NUMBER and LOCALDIR
 * arguments. Private members are reached by reflection. Rig.Tick runs one display pass, Rig.Poll
 * waits for whole polls, and Rig.WaitFor pumps window messages until a condition holds. Data
 * changed while the controller serves is edited under lock on E2.Data, which its server thread
 * also holds while answering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

using AlarmPanelNamespace;
using E2Json;

/// <summary>
/// One test for each of the panel's jobs, through the panel as its arguments start it.
/// </summary>
public class JobTests
{
	[Fact]
	public void Start_ReadsPcdXmlAndTheArgumentsOverrideIt()
	{
		// The controller is built but not started, so no poll is answered and the assertions rest
		// only on pcd.xml and the arguments.
		using (Rig rig = new Rig(false))
		{
			AlarmPanelConfig saved = new AlarmPanelConfig();
			saved.strName = "Front Panel";
			saved.strHost = "old-host";
			saved.iPort = 1;
			saved.unUnitNumber = 3;
			saved.unE2PollRate = 2;
			Assert.True(Utils.Serialize(rig.Dir + "pcd.xml", saved));

			AlarmPanel panel = rig.Start("PASSCODE=1234");
			rig.Tick();

			// Rig's arguments win over the saved old-host, port 1 and unit 3, and PASSCODE gives
			// 1234. The poll rate is expected as 5 rather than the saved 2, and the name is kept
			// from the file.
			AlarmPanelConfig c = panel.m_oAlarmPanelConfig;
			Assert.Equal("127.0.0.1", c.strHost);
			Assert.Equal(rig.Port, c.iPort);
			Assert.Equal(1u, c.unUnitNumber);
			Assert.Equal(1234u, c.unPasscode);
			Assert.Equal(5, c.unE2PollRate);
			Assert.Equal("Front Panel", Rig.Get<Label>(panel, "szPanelName").Text);
			Assert.Equal(DateTime.Now.ToString("MM-dd-yy"), Rig.Get<Label>(panel, "szDate").Text);
		}
	}

	[Fact]
	public void Advisories_FilteredToTheStatusPointsAndPagedWithNextAndPrev()
	{
		// The edit runs before the server thread starts, so it needs no lock.
		using (Rig rig = new Rig(true, r => r.Prop("7015")["bin"] = "1"))
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 4, "the filtered list");
			// 103's source is no status point and 106 is below the priority filter.
			Assert.Equal(new uint[] { 101, 102, 104, 105 }, rig.Advisories().Select(a => a.m_iAdvisoryId));

			rig.Poll();
			Rig.Click(Rig.Get<PictureBox>(panel, "pbHome"));
			Label stamp = Rig.Get<Label>(panel, "szAlmTimeStamp");
			Label text = Rig.Get<Label>(panel, "szAlmString");
			Assert.StartsWith("#1 of 4", stamp.Text);
			Assert.Equal("Case Temp High", text.Text);

			Rig.Click(Rig.Get<PictureBox>(panel, "pbNextAlarm"));
			Assert.StartsWith("#2 of 4", stamp.Text);
			Assert.Equal("Fan Proof Failure", text.Text);
			Rig.Click(Rig.Get<PictureBox>(panel, "pbPrevAlarm"));
			Assert.StartsWith("#1 of 4", stamp.Text);

			Label active = Rig.Get<Label>(panel, "lblAlarmActive");
			rig.Tick();
			string strFirst = active.Text;
			rig.Tick();
			Assert.True(active.Visible);
			// The label blinks, so two passes give "" and "*Alarm*" in either order; sorting makes
			// the check independent of the starting state.
			Assert.Equal(new[] { "", "*Alarm*" }, new[] { strFirst, active.Text }.OrderBy(s => s));
		}
	}

	[Fact]
	public void Sound_BeatsWhileAnAlarmIsActiveAndSnoozeSilencesItForTheDelay()
	{
		// Opened before the rig, so beeps printed from the panel's start on land in its file;
		// standard output is restored only after the rig is disposed.
		using (NativeOutput output = new NativeOutput())
		// A volume of 0, out of 1 to 10, sounds as 1.
		using (Rig rig = new Rig(true, r => { r.Prop("7003")["value"] = "0:45"; r.Prop("7002")["value"] = "0"; }))
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => Rig.Get<bool>(panel, "m_blAlarmActive") && panel.m_oAlarmPanelConfig.uiAlarmVolume == 0, "an active alarm at volume 0");
			int nBeeps = output.Lines("beep").Length;
			Rig.WaitFor(() => output.Lines("beep").Length >= nBeeps + 2, "the buzzer's beat");
			rig.Tick();

			Rig.Click(Rig.Get<PictureBox>(panel, "pbSnoozeButton"));
			rig.Tick();
			Label snooze = Rig.Get<Label>(panel, "lblSnoozeTime");
			Assert.Equal("Snoozing: 0:45:00", snooze.Text);
			// The buzzer sees the snooze within one beat.
			System.Threading.Thread.Sleep(1500);
			nBeeps = output.Lines("beep").Length;
			System.Threading.Thread.Sleep(2500);
			Assert.Equal(nBeeps, output.Lines("beep").Length);
			// No messages are pumped while sleeping, so the panel's own timer cannot run. Between
			// the two Tick calls the label is expected to fall by one second, 0:45:00 to 0:44:59,
			// though about four seconds pass.
			rig.Tick();
			Assert.Equal("Snoozing: 0:44:59", snooze.Text);

			lock (rig.E2.Data)
			{
				rig.E2.Data["advisories"].Replace(new Newtonsoft.Json.Linq.JArray());
			}
			rig.Poll();
			Assert.False(Rig.Get<bool>(panel, "m_blAlarmActive"));
			Assert.False(Rig.Get<bool>(panel, "m_blSnoozeActive"));
			Assert.False(snooze.Visible);
		}
	}

	[Fact]
	public void StatusPoints_SortedFailAndAlarmFirstWithTheirColours()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			ListView points = Rig.Get<ListView>(panel, "lstViewPointStatus");
			// The list is filled in a display pass, so each wait step runs one Tick.
			Rig.WaitFor(() => { rig.Tick(); return points.Items.Count == 5; }, "the status points");

			IEnumerable<ListViewItem> rows = points.Items.Cast<ListViewItem>();
			Assert.Equal(new[] { "Supply Fan", "HVAC-1 CASE-3 CASE TEMP", "Humidity", "Space Temp", "Outside Damper" }, rows.Select(r => r.Text));
			Assert.Equal(new[] { "OFF", "48.0", "61", "72.5", "45" }, rows.Select(r => r.SubItems[1].Text));
			Assert.Equal(new[] { Color.Red, Color.Red, Color.Yellow, Color.Azure, Color.Cyan }, rows.Select(r => r.BackColor));
			Assert.Equal("OAT: 54.3 ", Rig.Get<Label>(panel, "lblOAT").Text);
			Assert.Equal("MAIN STORE", Rig.Get<Label>(panel, "lblStatusTitle").Text);

			// Space Temp fails and sorts first; its row's details show it.
			lock (rig.E2.Data)
			{
				// Prop with a cell name finds that cell by its property 4096 value, here AHU-1's
				// SPACE TEMP.
				rig.Prop("SPACE TEMP", "AHU-1")["status"] = 1;
			}
			rig.Poll();
			Assert.Equal("Space Temp", points.Items[0].Text);
			Rig.Click(Rig.Get<PictureBox>(panel, "pbStatus"));
			points.Items[0].Focused = true;
			FormAlarmDetails details = Rig.Get<FormAlarmDetails>(panel, "m_oAdvDetails");
			string strDetails = null;
			// The click's dialog is modal, so the WhileModal timer reads the text and presses OK
			// from inside its message loop. Disposing the timer at the end of the using stops it.
			using (Rig.WhileModal(() =>
			{
				if (details.Visible)
				{
					strDetails = details.m_szDetails;
					Rig.Click(Rig.Get<Button>(details, "btnOK"));
				}
			}))
			{
				Rig.Click(Rig.Get<PictureBox>(panel, "pbDetails"));
			}
			Assert.StartsWith("\r\nName: Space Temp\r\n", strDetails);
		}
	}

	[Fact]
	public void AdvisoryActions_AckReachesTheControllerAndALowLevelIsRefused()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 5, "the advisories");
			E2Commander cmdr = panel.m_oE2Cmdr;

			Assert.Equal("OK", cmdr.LoginUser("manager", "2222"));
			Assert.Equal("0", cmdr.AckAdvisory(101));
			Assert.True((bool)rig.StandInAdvisory(101)["acked"]);
			Rig.WaitFor(() => rig.Advisories()[0].m_bAcked, "the acked advisory on the panel");

			// Logging in as tech replaces the session. The controller answers "1" when the user's
			// level is below the action's entry in actionLevels, so the reset is refused and no
			// reset field appears.
			Assert.Equal("OK", cmdr.LoginUser("tech", "1111"));
			Assert.Equal("1", cmdr.ResetAdvisory(102));
			Assert.Null(rig.StandInAdvisory(102)["reset"]);

			rig.Tick();
			Assert.Equal("Logoff: tech", Rig.Get<Button>(panel, "btnLogoff").Text);
			Rig.Click(Rig.Get<Button>(panel, "btnLogoff"));
			Assert.False(cmdr.UserLoggedIn);
		}
	}

	[Fact]
	public void Configuration_PasscodeThenOkSavesAndPushesTheEdits()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 5, "the first poll");
			FormPasscodeDialog passcode = Rig.Get<FormPasscodeDialog>(panel, "m_oPasscodeDialog");
			FormConfigDialog config = Rig.Get<FormConfigDialog>(panel, "m_oConfigDialog");
			List<string> seen = new List<string>();

			// The first passcode, 401, is wrong, and the dialog is expected to open again. 400
			// then opens the configuration dialog, which reads the passcode dialog's status label,
			// still "Wrong Passcode", before editing and pressing OK.
			using (Rig.WhileModal(() =>
			{
				if (passcode.Visible)
				{
					Rig.Get<TextBox>(passcode, "tbxPasscode").Text = seen.Count == 0 ? "401" : "400";
					seen.Add("passcode");
					Rig.Click(Rig.Get<Button>(passcode, "btnOK"));
				}
				else if (config.Visible)
				{
					seen.Add(Rig.Get<Label>(passcode, "lblStatus").Text);
					Rig.Get<TextBox>(config, "tbxSnoozeDelay").Text = "45";
					Rig.Get<TextBox>(config, "tbxPanelName").Text = "DOCK OFFICE";
					Rig.Click(Rig.Get<Button>(config, "btnOK"));
				}
			}))
			{
				Rig.Click(Rig.Get<PictureBox>(panel, "pbConfigure"));
			}
			Assert.Equal(new[] { "passcode", "passcode", "Wrong Passcode" }, seen);
			// The 45 minutes are held in seconds: 45 × 60 = 2700.
			Assert.Equal(2700u, panel.m_oAlarmPanelConfig.unSnoozeDelay);
			AlarmPanelConfig saved = (AlarmPanelConfig)Utils.Deserialize(rig.Dir + "pcd.xml", typeof(AlarmPanelConfig));
			Assert.Equal("DOCK OFFICE", saved.strName);

			rig.Poll();
			// The pushed edits rename the cell, so it is found as DOCK OFFICE, with 7003 holding
			// the delay as "0:45".
			Assert.Equal("0:45", (string)rig.Prop("7003", "DOCK OFFICE")["value"]);
		}
	}

	[Fact]
	public void SettingsFromTheController_TakenWhenTheChangeFlagIsSet()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 5, "the first poll");
			Assert.Equal("3", (string)rig.Prop("5022")["value"]);
			Assert.Equal("F", (string)rig.Prop("5024")["value"]);

			// 7090 and the new values change in one lock, so no poll can see the values without
			// 7090.
			lock (rig.E2.Data)
			{
				rig.Prop("7090")["bin"] = "1";
				rig.Prop("7008")["value"] = "DELI";
				rig.Prop("7003")["value"] = "1:30";
			}
			rig.Poll();

			Assert.Equal("DELI", panel.m_oAlarmPanelConfig.strDeptTitle);
			// The "1:30" of 7003 is 90 minutes, and 90 × 60 = 5400 seconds.
			Assert.Equal(5400u, panel.m_oAlarmPanelConfig.unSnoozeDelay);
			AlarmPanelConfig saved = (AlarmPanelConfig)Utils.Deserialize(rig.Dir + "pcd.xml", typeof(AlarmPanelConfig));
			Assert.Equal("DELI", saved.strDeptTitle);

			// No status points any more: the page goes and the link stays.
			lock (rig.E2.Data)
			{
				rig.Prop("7012")["value"] = "0";
			}
			rig.Poll();
			Assert.False(Rig.Get<PictureBox>(panel, "pbStatus").Visible);
			Assert.DoesNotContain(rig.Advisories(), a => a.m_strText == "Network Down/Com Lost");
		}
	}

	[Fact]
	public void LinkLoss_ComLostLeadsTheListUntilTheControllerAnswers()
	{
		using (Rig rig = new Rig())
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => rig.Advisories().Count == 5, "the first poll");

			// Stopping the listener makes the panel's requests fail. Start serves again on the
			// same port with a new server thread.
			rig.E2.Stop();
			rig.Poll();
			Assert.Equal("Network Down/Com Lost", rig.Advisories()[0].m_strText);
			Assert.True(Rig.Get<bool>(panel, "m_blAlarmActive"));

			rig.E2.Start();
			rig.Poll();
			Assert.Equal(5, rig.Advisories().Count);
			Assert.DoesNotContain(rig.Advisories(), a => a.m_strText == "Network Down/Com Lost");
		}
	}

	[Fact]
	public void TimeSync_SetsTheControllersTimeAtStartAndEachNewDay()
	{
		using (NativeOutput output = new NativeOutput())
		using (Rig rig = new Rig(true, r => r.E2.Data["clockOffset"] = -90))
		{
			AlarmPanel panel = rig.Start();
			Rig.WaitFor(() => output.Lines("SetLocalTime").Length == 1, "the start's sync");

			// A last day of -1 makes the next display pass see a new day, and the poll after it
			// carries the second sync.
			Rig.Set(panel, "m_iLastDay", -1);
			rig.Tick();
			rig.Poll();
			string[] astrSet = output.Lines("SetLocalTime");
			Assert.Equal(2, astrSet.Length);
			// The words at indexes 3 and 4 are the date and time set. That time must follow the
			// controller's clock, 90 minutes behind this machine's, within 5 seconds.
			DateTime set = DateTime.ParseExact(string.Join(" ", astrSet[1].Split(' '), 3, 2), "yyyy-MM-dd HH:mm:ss", null);
			Assert.InRange(set, DateTime.Now.AddMinutes(-90).AddSeconds(-5), DateTime.Now.AddMinutes(-90).AddSeconds(5));
		}
	}

	[Fact]
	public void EMail_SentAfterTheDelayAndTrackedUntilAcked()
	{
		// A fresh entry is not due with a first argument of 60 but is with 0. It is then in retry
		// and is due again with a second argument of 0, not 3600.
		EMailer.EventAdvisory timing = new EMailer.EventAdvisory();
		Assert.False(timing.IsExpired(60, 3600));
		Assert.True(timing.IsExpired(0, 3600));
		Assert.True(timing.IsInRetry());
		Assert.False(timing.IsExpired(0, 3600));
		Assert.True(timing.IsExpired(0, 0));

		// The tracking dictionary is static in EMailer, so entries from other tests are cleared
		// first.
		Dictionary<uint, EMailer.EventAdvisory> tracked = Rig.Get<Dictionary<uint, EMailer.EventAdvisory>>(typeof(EMailer), "m_AdvEvents");
		tracked.Clear();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// The refused mail is printed with Console.WriteLine on the panel's threads, so output
		// goes to a synchronized writer until the finally restores it.
		Console.SetOut(TextWriter.Synchronized(output));
		try
		{
			using (Rig rig = new Rig(true, r => { r.Prop("7026")["value"] = "0:00"; r.Prop("7030")["bin"] = "0"; }))
			{
				AlarmPanel panel = rig.Start();
				Rig.WaitFor(() => output.ToString().Contains("day.manager@example.com \"FSD Advisory: Case Temp High\" refused"), "the refused mail");
				Assert.Equal(new uint[] { 101, 102, 105 }, tracked.Keys.OrderBy(k => k));

				lock (rig.E2.Data)
				{
					rig.StandInAdvisory(101)["acked"] = true;
				}
				rig.Poll();
				// Acking 101 in the controller's data and polling drops it from the tracking.
				Assert.Equal(new uint[] { 102, 105 }, tracked.Keys.OrderBy(k => k));
				// Passes of the send loop have run since, inside the retry delay of 0:05.
				Assert.Single(output.ToString().Split('\n'), l => l.Contains("Fan Proof Failure"));
			}
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	[Fact]
	public void RelayBoard_StartedReadFollowsTheAlarmAndCyclesThePower()
	{
		using (RelayBoard board = new RelayBoard())
		using (Rig rig = new Rig(true, r =>
		{
			r.Prop("7011")["bin"] = "1";
			r.Prop("7001")["bin"] = "1";
			r.Prop("7009")["value"] = "7";
			r.Prop("7010")["value"] = "9";
		}))
		{
			AlarmPanel panel = rig.Start();
			Rig.Get<System.IO.Ports.SerialPort>(panel, "spCom1").PortName = board.PortName;
			Rig.WaitFor(() => board.Sent().Contains("01-03"), "the alarm light and aux relay");
			// Sent gives each command and its data in hex, and SkipWhile drops what came before
			// the first 06. The values 7 and 9 of 7009 and 7010 are expected as data 00-07 and
			// 00-09 of commands 04 and 05.
			Assert.Equal(new[] { "06", "03", "02", "04-00-07", "05-00-09", "01-03" }, board.Sent().SkipWhile(c => c != "06").Distinct());

			Rig.WaitFor(() => Rig.Get<PictureBox>(panel, "pbSnoozeButton").Visible, "the snooze button");
			Rig.Click(Rig.Get<PictureBox>(panel, "pbSnoozeButton"));
			Rig.WaitFor(() => board.Sent().Last() == "01-01", "the alarm light alone");

			FormPasscodeDialog passcode = Rig.Get<FormPasscodeDialog>(panel, "m_oPasscodeDialog");
			FormConfigDialog config = Rig.Get<FormConfigDialog>(panel, "m_oConfigDialog");
			string strAbout = null;
			using (Rig.WhileModal(() =>
			{
				if (passcode.Visible)
				{
					Rig.Get<TextBox>(passcode, "tbxPasscode").Text = "400";
					Rig.Click(Rig.Get<Button>(passcode, "btnOK"));
				}
				else if (config.Visible)
				{
					strAbout = Rig.Get<Label>(config, "lblPanelInformation").Text;
					Rig.Click(Rig.Get<Button>(config, "btnCancel"));
				}
			}))
			{
				Rig.Click(Rig.Get<PictureBox>(panel, "pbConfigure"));
			}
			// 2.05B01 is the version the relay board answers to command 02. Cancel closes the
			// dialog without pressing OK.
			Assert.EndsWith("\r\nExternal Serial PCB Ver: 2.05B01", strAbout);

			lock (rig.E2.Data)
			{
				rig.Prop("7091")["bin"] = "1";
			}
			// Setting 7091's bin is expected to send command 55.
			Rig.WaitFor(() => board.Sent().Contains("55"), "the power cycle");
			Assert.DoesNotContain(rig.Advisories(), a => a.m_strText == "Relay Board Missing");
		}
	}
}
