namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The outcome of one transmission, handed to ITransmissionInfo.ResultCallback. ElsterInfo holds
	/// the notices the tax authority sent with it (empty if none).
	/// </summary>
	public interface ITransmissionResult
	{
		string ElsterInfo { get; }

		bool WasSuccessful { get; }
	}
}
