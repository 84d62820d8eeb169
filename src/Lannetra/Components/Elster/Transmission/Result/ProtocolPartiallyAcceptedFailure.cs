namespace Lannetra.Components.Elster.Transmission.Result
{
	/// <summary>
	/// Only some of the certificates were accepted.
	/// </summary>
	public class ProtocolPartiallyAcceptedFailure : LstbProtocolFailure
	{
	}
}
