namespace Lannetra.Components.Elster.Transmission.Result
{
	/// <summary>
	/// The protocol is not ready yet.
	/// </summary>
	public class ProtocolPendingFailure : LstbProtocolFailure
	{
	}
}
