/*
 * Translates transmission progress steps into calls on the ITransmissionController. The
 * constructor picks one of two callbacks by send case and exposes it as OnProgress. The data
 * retrieval callback also walks a private sub-step through RequestOfIdList, DataRequest and
 * Confirmation, so what it reports depends on the order in which steps arrive.
 */
using System;
using System.Globalization;

using Lannetra.Components.Elster.TransmissionInterfaces;

namespace Lannetra.Components.Elster.Transmission.Dialog
{
	internal class ProgressHandler
	{
		private readonly ITransmissionController _controller;
		private TransmissionStepDataRetrieval _dataRetrievalStep;

		public ProgressHandler(ITransmissionController controller, SendCaseType sendCaseType)
		{
			_controller = controller;

			// ElsterdatenAbfordern starts at RequestOfIdList and ElsterdatenBestätigen at
			// Confirmation. LohnsteuerbescheinigungJahr uses the data retrieval callback with the
			// field left at its default enum value, and every other case uses the standard
			// callback.
			switch (sendCaseType)
			{
				case SendCaseType.ElsterdatenAbfordern:
					_dataRetrievalStep = TransmissionStepDataRetrieval.RequestOfIdList;
					this.OnProgress = this.OnDataRetrievalProgress;
					break;
				case SendCaseType.ElsterdatenBestätigen:
					_dataRetrievalStep = TransmissionStepDataRetrieval.Confirmation;
					this.OnProgress = this.OnDataRetrievalProgress;
					break;
				case SendCaseType.LohnsteuerbescheinigungJahr:
					this.OnProgress = this.OnDataRetrievalProgress;
					break;
				default:
					this.OnProgress = this.OnStandardProgress;
					break;
			}
		}

		public Action<TransmissionStep> OnProgress { get; private set; }

		private void OnStandardProgress(TransmissionStep currentStep)
		{
			// Only the Transmission step is passed on; all other steps are ignored.
			if (currentStep == TransmissionStep.Transmission)
			{
				_controller.SetStepToTransmission();
			}
		}

		private void OnDataRetrievalProgress(TransmissionStep currentStep)
		{
			// Preparation reports the current sub-step and ProtocolRetrieval advances it; other
			// steps are ignored. For ElsterdatenAbfordern, three rounds of Preparation then
			// ProtocolRetrieval report RequestOfIdList, DataRequest and then Confirmation.
			switch (currentStep)
			{
				case TransmissionStep.Preparation:
					_controller.SetTransmissionStepDataRetrieval(_dataRetrievalStep);
					break;
				case TransmissionStep.ProtocolRetrieval:
					// Stopping at Confirmation keeps SetNextDataRetrievalStep from reaching its
					// throwing branch.
					if (this._dataRetrievalStep != TransmissionStepDataRetrieval.Confirmation)
					{
						this.SetNextDataRetrievalStep();
					}
					break;
			}
		}

		private void SetNextDataRetrievalStep()
		{
			switch (_dataRetrievalStep)
			{
				case TransmissionStepDataRetrieval.RequestOfIdList:
					_dataRetrievalStep = TransmissionStepDataRetrieval.DataRequest;
					break;
				case TransmissionStepDataRetrieval.DataRequest:
					_dataRetrievalStep = TransmissionStepDataRetrieval.Confirmation;
					break;
				case TransmissionStepDataRetrieval.Confirmation:
					throw new ArgumentException(
						String.Format(CultureInfo.InvariantCulture, "{0} is not valid at this point", _dataRetrievalStep.ToString()));
				default:
					throw new ArgumentOutOfRangeException("_dataRetrievalStep", _dataRetrievalStep, null);
			}
		}
	}
}
