namespace AlarmPanelNamespace
{
	/// <summary>
	/// The panel's firmware revision, shown as major.minor, release type and number: 3.06F01.
	/// </summary>
	public class FirmwareVersion
	{
		public int m_Major;
		public int m_Minor;
		public char m_RelType;
		public int m_ReleaseNum;

		public FirmwareVersion(int nMajor, int nMinor, char cRelType, int nReleaseNum)
		{
			m_Major = nMajor;
			m_Minor = nMinor;
			m_RelType = cRelType;
			m_ReleaseNum = nReleaseNum;
		}

		public string toString()
		{
			return m_Major.ToString() + "." + m_Minor.ToString("D2") + m_RelType + m_ReleaseNum.ToString("D2");
		}
	}
}
