namespace Lannetra.Components.Elster.Transmission.Result
{
	/// <summary>
	/// The protocol has been pending for a long time.
	/// </summary>
	public class ProtocolPendingFailureLongLasting : ProtocolPendingFailure
	{
	}
}
