using System;
using System.Xml.Serialization;

namespace AlarmPanelNamespace
{
	/// <summary>
	/// A time of day that XmlSerializer can store, which it cannot do with a TimeSpan.
	/// </summary>
	public class TimeOfDay
	{
		/// <summary>Seconds since midnight.</summary>
		public int Seconds = 0;

		public TimeOfDay()
		{
		}

		public TimeOfDay(TimeSpan t)
		{
			Seconds = (int)t.TotalSeconds;
		}

		[XmlIgnore]
		public TimeSpan TimeOfDayStamp
		{
			get { return TimeSpan.FromSeconds(Seconds); }
		}
	}
}
