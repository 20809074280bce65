namespace AlarmPanelNamespace
{
	/// <summary>
	/// The part of loader.xml that the panel keeps up to date when it saves its settings.
	/// </summary>
	public class LoaderData
	{
		public string strName = "";
		public string strHost = "";
		public int iPort = 14106;
		public uint unUnitNumber = 1;
	}
}
