using Lannetra.Components.Elster.TransmissionInterfaces;

namespace Lannetra.Components.Elster.Transmission.Result
{
	/// <summary>
	/// The tax data is no valid ELSTER XML for its data kind (ERiC's schema check).
	/// </summary>
	public class XmlDataFailure : ITransmissionFailure
	{
		public string ErrorCode { get; set; }

		public string ErrorSubcode { get; set; }

		public string ErrorMessage { get; set; }

		public string Explanation { get; set; }

		public string Workaround { get; set; }

		public string AdditionalInfo { get; set; }

		public bool SuppressErrorMessage { get; set; }

		public bool InfoIsGiven { get; set; }

		public bool IsRepeatable { get; set; }

		public string ElsterInfo { get; set; }

		public bool WasSuccessful => false;
	}
}
