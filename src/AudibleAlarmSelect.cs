/*
 * Enumerates the audible alarm choices: none, external or internal.
 */
namespace AlarmPanelNamespace
{
	public enum AudibleAlarmSelect
	{
		None,
			
		External,
		Internal
	}

}
