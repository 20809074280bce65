using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

using AlarmPanelNamespace;
using E2Json;

/// <summary>
/// A controller stand-in on a free port with the sample data, and a panel started against it
/// with its command-line arguments and a temporary local directory.
/// </summary>
sealed class Rig : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "alarmpanel-" + Guid.NewGuid().ToString("N")) + "/";
	public readonly int Port;
	public readonly E2Controller.Controller E2;
	public AlarmPanel Panel;

	public Rig(bool blStartController = true, Action<Rig> edit = null)
	{
		Directory.CreateDirectory(Dir);
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		E2 = new E2Controller.Controller(Port, "sample.json");
		if (edit != null)
		{
			edit(this);
		}
		if (blStartController)
		{
			E2.Start();
		}
	}

	public AlarmPanel Start(params string[] astrArgs)
	{
		Panel = new AlarmPanel(new[] { "HOST=127.0.0.1", "PORT=" + Port, "NUMBER=1", "LOCALDIR=" + Dir }.Concat(astrArgs).ToArray());
		Panel.Show();
		return Panel;
	}

	/// <summary>A property of the panel's cell (or another) in the stand-in's data.</summary>
	public JObject Prop(string strProp, string strCell = "STATUS DISP 1")
	{
		return (JObject)E2.Data["cells"].First(c => (string)c["props"]["4096"]["value"] == strCell)["props"][strProp];
	}

	public JToken StandInAdvisory(uint uiId)
	{
		return E2.Data["advisories"].FirstOrDefault(a => (uint)a["id"] == uiId);
	}

	public List<Advisory> Advisories()
	{
		return Get<List<Advisory>>(Panel, "m_lstCurrentAdvisories");
	}

	public Json Client()
	{
		Json oJson = new Json();
		oJson.SetUrl("http://127.0.0.1:" + Port + "/JSON-RPC", 5000);
		return oJson;
	}

	/// <summary>Pumps the panel's messages until the condition holds, for at most 30 s.</summary>
	public static void WaitFor(Func<bool> condition, string strWhat)
	{
		DateTime end = DateTime.Now.AddSeconds(30);
		while (!condition() && DateTime.Now < end)
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}
		Assert.True(condition(), "waited for " + strWhat);
	}

	/// <summary>
	/// Asks the polling thread for a poll now, twice, so at least one whole poll starts after
	/// this call; then one display pass.
	/// </summary>
	public void Poll()
	{
		for (int i = 0; i < 2; i++)
		{
			Set(Panel, "m_blRunComNow", true);
			WaitFor(() => !Get<bool>(Panel, "m_blRunComNow"), "a poll");
		}
		Tick();
	}

	/// <summary>One display pass of the panel's timer, as when the second changes.</summary>
	public void Tick()
	{
		Set(Panel, "m_iLastSec", -1);
		Call(Panel, "tmrUpdate_Tick", null, EventArgs.Empty);
	}

	/// <summary>
	/// Runs step on the UI thread every 100 ms while the calls that open modal dialogs run; after
	/// 30 s it cancels the dialogs still open instead.
	/// </summary>
	public static System.Windows.Forms.Timer WhileModal(Action step)
	{
		System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
		DateTime end = DateTime.Now.AddSeconds(30);
		t.Interval = 100;
		t.Tick += (s, e) =>
		{
			if (DateTime.Now < end)
			{
				step();
				return;
			}
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
			{
				f.DialogResult = DialogResult.Cancel;
			}
		};
		t.Start();
		return t;
	}

	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static T Get<T>(object o, string strName)
	{
		Type t = (o as Type) ?? o.GetType();
		return (T)t.GetField(strName, All).GetValue(o is Type ? null : o);
	}

	public static void Set(object o, string strName, object value)
	{
		o.GetType().GetField(strName, All).SetValue(o, value);
	}

	public static object Call(object o, string strName, params object[] args)
	{
		Type t = (o as Type) ?? o.GetType();
		return t.GetMethod(strName, All).Invoke(o is Type ? null : o, args);
	}

	/// <summary>A user's click on a control, which must be shown and enabled.</summary>
	public static void Click(Control c)
	{
		Assert.True(c.Visible && c.Enabled, c.Name + " is shown and enabled");
		if (c is Button)
		{
			((Button)c).PerformClick();
		}
		else
		{
			Call(c, "OnClick", EventArgs.Empty);
		}
	}

	public static int Count(object oCollection)
	{
		return ((ICollection)oCollection).Count;
	}

	public void Dispose()
	{
		if (Panel != null)
		{
			// The timer is none of the panel's components, so it would tick on after the panel
			// closes: the program ends there, a test run does not.
			Get<System.Windows.Forms.Timer>(Panel, "tmrUpdate").Enabled = false;
			if (!Panel.IsDisposed)
			{
				Panel.Close();
				Panel.Dispose();
			}
		}
		E2.Stop();
		Directory.Delete(Dir, true);
	}
}

/// <summary>
/// This process's standard output, moved into a file while it lives, so what the native coredll
/// stand-in prints can be read.
/// </summary>
sealed class NativeOutput : IDisposable
{
	[DllImport("libc")]
	static extern int dup(int fd);

	[DllImport("libc")]
	static extern int dup2(int fd, int fdTo);

	[DllImport("libc")]
	static extern int open(string strPath, int nFlags);

	[DllImport("libc")]
	static extern int close(int fd);

	readonly string m_strFile = Path.GetTempFileName();
	readonly int m_fdSaved = dup(1);

	public NativeOutput()
	{
		// O_WRONLY | O_APPEND
		int fd = open(m_strFile, 0x401);
		dup2(fd, 1);
		close(fd);
	}

	/// <summary>The lines that hold strWhat, so far.</summary>
	public string[] Lines(string strWhat)
	{
		return File.ReadAllLines(m_strFile).Where(l => l.Contains(strWhat)).ToArray();
	}

	public void Dispose()
	{
		dup2(m_fdSaved, 1);
		close(m_fdSaved);
		File.Delete(m_strFile);
	}
}

/// <summary>
/// The relay board, played on a pseudo-terminal whose other end the panel's spCom1 opens. Each
/// frame the panel sends with a right sum is kept and, while Answer holds, answered the way the
/// board does: STX, count, the command, its data, then the 16-bit sum, high byte first.
/// </summary>
sealed class RelayBoard : IDisposable
{
	[DllImport("libc")]
	static extern int posix_openpt(int nFlags);

	[DllImport("libc")]
	static extern int grantpt(int fd);

	[DllImport("libc")]
	static extern int unlockpt(int fd);

	[DllImport("libc")]
	static extern IntPtr ptsname(int fd);

	[DllImport("libc")]
	static extern int open(string strPath, int nFlags);

	[DllImport("libc")]
	static extern int read(int fd, byte[] ab, IntPtr n);

	[DllImport("libc")]
	static extern int write(int fd, byte[] ab, IntPtr n);

	[DllImport("libc")]
	static extern int close(int fd);

	// O_RDWR | O_NOCTTY
	readonly int m_fdMaster = posix_openpt(0x102);
	readonly int m_fdSlave;
	public readonly string PortName;
	readonly List<byte[]> m_lstFrames = new List<byte[]>();
	public bool Answer = true;

	public RelayBoard()
	{
		grantpt(m_fdMaster);
		unlockpt(m_fdMaster);
		PortName = Marshal.PtrToStringAnsi(ptsname(m_fdMaster));
		// Held open, so the board reads on while the panel closes and reopens its port.
		m_fdSlave = open(PortName, 0x102);
		new Thread(Run) { IsBackground = true }.Start();
	}

	static int Sum(IEnumerable<byte> ab)
	{
		return ab.Sum(b => b) & 0xFFFF;
	}

	void Run()
	{
		byte[] ab = new byte[1];
		List<byte> frame = new List<byte>();
		while (read(m_fdMaster, ab, (IntPtr)1) == 1)
		{
			if (frame.Count > 0 || ab[0] == 2)
			{
				frame.Add(ab[0]);
			}
			if (frame.Count < 2 || frame.Count < frame[1] + 2)
			{
				continue;
			}
			byte[] abFrame = frame.ToArray();
			frame.Clear();
			if (Sum(abFrame.Take(abFrame[1])) != (abFrame[abFrame[1]] << 8 | abFrame[abFrame[1] + 1]))
			{
				continue;
			}
			lock (m_lstFrames)
			{
				m_lstFrames.Add(abFrame);
			}
			if (Answer)
			{
				// Boot code: cycle count 300 and code 5; type 7; the version's seven characters.
				byte[] abData = abFrame[2] == 6 ? new byte[] { 0x01, 0x2C, 5 } : abFrame[2] == 3 ? new byte[] { 7 }
					: abFrame[2] == 2 ? System.Text.Encoding.ASCII.GetBytes("2.05B01") : new byte[0];
				List<byte> reply = new List<byte> { 2, (byte)(3 + abData.Length), abFrame[2] };
				reply.AddRange(abData);
				int nSum = Sum(reply);
				reply.Add((byte)(nSum >> 8));
				reply.Add((byte)nSum);
				write(m_fdMaster, reply.ToArray(), (IntPtr)reply.Count);
			}
		}
	}

	/// <summary>The commands sent so far, each with its data bytes.</summary>
	public string[] Sent()
	{
		lock (m_lstFrames)
		{
			return m_lstFrames.Select(f => BitConverter.ToString(f, 2, f[1] - 2)).ToArray();
		}
	}

	public void Dispose()
	{
		// With no end of the terminal left open, the board's read fails and it stops.
		close(m_fdSlave);
		close(m_fdMaster);
	}
}
