namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The steps a transmission reports through ITransmissionInfo.ProgressCallback, in their order.
	/// </summary>
	public enum TransmissionStep
	{
		Preparation,
		Transmission,
		ProtocolRetrieval
	}
}
