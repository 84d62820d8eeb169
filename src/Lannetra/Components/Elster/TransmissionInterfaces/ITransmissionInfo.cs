using System;

namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// One send case as the transmission program hands it to the dialog. The dialog sets the two
	/// callbacks; the transmission calls them with each step reached and with the result.
	/// </summary>
	public interface ITransmissionInfo
	{
		Guid Guid { get; }

		ApplicationId AppId { get; }

		SendCaseType Type { get; }

		string Company { get; }

		ITaxablePeriodDetails TaxablePeriodDetails { get; }

		bool IsTestTransmission { get; }

		bool IsOnlyValidationNoTransmission { get; }

		bool IsElstamMonthlyRetrieval { get; }

		string TransferTicket { get; }

		DateTime DateSupplied { get; }

		Action<ITransmissionResult> ResultCallback { get; set; }

		Action<TransmissionStep> ProgressCallback { get; set; }
	}
}
