namespace AlarmPanelNamespace
{
	/// <summary>
	/// A point's graph. The details dialog keeps its Graph button hidden and disabled, so this
	/// stays an empty form.
	/// </summary>
	public class FormPointGraph : System.Windows.Forms.Form
	{
	}
}
