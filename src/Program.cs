using System;
using System.Windows.Forms;

namespace AlarmPanelNamespace
{
	/// <summary>
	/// Starts the panel with its NAME=value arguments.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new AlarmPanel(args));
		}
	}
}
