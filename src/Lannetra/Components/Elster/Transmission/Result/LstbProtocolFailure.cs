using Lannetra.Components.Elster.TransmissionInterfaces;

namespace Lannetra.Components.Elster.Transmission.Result
{
	/// <summary>
	/// The protocol of a wage tax certificate was not (fully) accepted. A plain LstbProtocolFailure
	/// means rejected; the subclasses name the other states.
	/// </summary>
	public class LstbProtocolFailure : ITransmissionFailure
	{
		public string ErrorMessage { get; set; }

		public bool IsRepeatable { get; set; }

		public string ElsterInfo { get; set; }

		public bool WasSuccessful => false;
	}
}
