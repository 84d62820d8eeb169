namespace ControlBar
{
	/// <summary>
	/// The pane of the status bar whose control IStatusBar.get_Control returns (interop declaration). Its members
	/// are defined in the ControlBar type library, which is not part of the project; nothing here calls that method.
	/// </summary>
	public enum SBPane
	{
	}
}
