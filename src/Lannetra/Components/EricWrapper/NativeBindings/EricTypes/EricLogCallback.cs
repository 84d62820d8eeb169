namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// A log entry of ERiC, handed to the managed caller together with its own data object.
	/// </summary>
	public delegate void EricLogCallback(string category, int level, string message, object data);
}
