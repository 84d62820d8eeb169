namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// A result that failed; IsRepeatable says whether the user may try the transmission again.
	/// </summary>
	public interface ITransmissionFailure : ITransmissionResult
	{
		bool IsRepeatable { get; }
	}
}
