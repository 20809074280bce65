// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Windows CE device's soft keyboard,
// which does not exist off the device. It only keeps the Enabled flag and reports its changes;
// no keyboard is shown.
using System;
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel : Component
	{
		bool m_blEnabled = false;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return m_blEnabled; }
			set
			{
				if (m_blEnabled != value)
				{
					m_blEnabled = value;
					if (EnabledChanged != null)
					{
						EnabledChanged(this, EventArgs.Empty);
					}
				}
			}
		}
	}
}
