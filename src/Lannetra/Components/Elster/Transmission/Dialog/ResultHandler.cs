/*
 * Turns the outcome of a transmission into a status call on the ITransmissionController. OnResult
 * stores any ElsterInfo text, then either reports success or routes the failure by its type. LstB
 * protocol failures map to one of five LstB states. Other failures go through Helper.TypeSwitch
 * into a TransmissionFailureModel that carries the error details and the transmission's AppId.
 */
using Lannetra.Components.Elster.Transmission.Dialog.Model;
using Lannetra.Components.Elster.Transmission.Result;
using Lannetra.Components.Elster.TransmissionInterfaces;

namespace Lannetra.Components.Elster.Transmission.Dialog
{
	public class ResultHandler
	{
		private readonly ITransmissionController _controller;

		public ResultHandler(ITransmissionController controller)
		{
			_controller = controller;
		}

		public void OnResult(TransmissionModel transmission, ITransmissionResult result)
		{
			// An empty ElsterInfo does not overwrite one kept from an earlier result on the same
			// handler.
			if (!string.IsNullOrEmpty(result.ElsterInfo))
			{
				this.ElsterInfo = result.ElsterInfo;
			}

			if (result.WasSuccessful)
			{
				_controller.SetSuccess(transmission.AppId);
			}
			else
			{
				// LstbProtocolFailure is tested before the general path, so those results never
				// reach HandleFailure.
				var protocolFailure = result as LstbProtocolFailure;
				if (protocolFailure != null)
				{
					HandleLstbProtocolFailure(transmission, protocolFailure);
				}
				else
				{
					// A failed result that does not implement ITransmissionFailure arrives as
					// null; null matches no Case, so no controller call is made.
					HandleFailure(transmission, result as ITransmissionFailure);
				}
			}
		}

		public string ElsterInfo { get; private set; }

		private void HandleLstbProtocolFailure(TransmissionModel transmission, LstbProtocolFailure result)
		{
			// The first matching type decides. The long-lasting pending case also passes the
			// transfer ticket and supplied date, and any LstbProtocolFailure type not listed here
			// is reported as rejected.
			if (result is ProtocolPendingFailureLongLasting)
			{
				_controller.SetLstbProtocolPendingLongLasting(transmission.AppId, transmission.TransferTicket, transmission.DateSupplied);
			}
			else if (result is ProtocolPendingFailure)
			{
				_controller.SetLstbProtocolPending(transmission.AppId);
			}
			else if (result is ProtocolDifferentCertificateFailure)
			{
				_controller.SetLstbProtocolDifferentCertificate(transmission.AppId, result.ErrorMessage);
			}
			else if (result is ProtocolPartiallyAcceptedFailure)
			{
				_controller.SetLstbProtocolPartiallyAccepted(transmission.AppId);
			}
			else
			{
				_controller.SetLstbProtocolRejected(transmission.AppId);
			}
		}

		private void HandleFailure(TransmissionModel transmission, ITransmissionFailure result)
		{
			// PlausibilityFailure, XmlDataFailure and TransmissionFailure are copied field for
			// field into the model; a failure of any other type matches no Case and, with no
			// Default, is not reported.
			Helper.TypeSwitch.On(result)
				.Case<PlausibilityFailure>(r => _controller.SetFailure(new TransmissionFailureModel
				{
					ErrorCode = r.ErrorCode,
					ErrorSubcode = r.ErrorSubcode,
					ErrorMessage = r.ErrorMessage,
					Explanation = r.Explanation,
					Workaround = r.Workaround,
					AdditionalInfo = r.AdditionalInfo,
					SuppressErrorMessage = r.SuppressErrorMessage,
					InfoIsGiven = r.InfoIsGiven,
					AppId = transmission.AppId
				}))
				.Case<XmlDataFailure>(
					r => _controller.SetFailure(new TransmissionFailureModel
					{
						ErrorCode = r.ErrorCode,
						ErrorSubcode = r.ErrorSubcode,
						ErrorMessage = r.ErrorMessage,
						Explanation = r.Explanation,
						Workaround = r.Workaround,
						AdditionalInfo = r.AdditionalInfo,
						SuppressErrorMessage = r.SuppressErrorMessage,
						InfoIsGiven = r.InfoIsGiven,
						AppId = transmission.AppId
					}))
				.Case<TransmissionFailure>(r =>
				{
					// IsRepeatable is read from the interface; only a repeatable
					// TransmissionFailure sets Repeat, and the other branch leaves it at its
					// default.
					if (result.IsRepeatable)
					{
						_controller.SetFailure(new TransmissionFailureModel
						{
							ErrorCode = r.ErrorCode,
							ErrorSubcode = r.ErrorSubcode,
							ErrorMessage = r.ErrorMessage,
							Explanation = r.Explanation,
							Workaround = r.Workaround,
							AdditionalInfo = r.AdditionalInfo,
							SuppressErrorMessage = r.SuppressErrorMessage,
							InfoIsGiven = r.InfoIsGiven,
							Repeat = true,
							AppId = transmission.AppId
						});
					}
					else
					{
						_controller.SetFailure(new TransmissionFailureModel
						{
							ErrorCode = r.ErrorCode,
							ErrorSubcode = r.ErrorSubcode,
							ErrorMessage = r.ErrorMessage,
							Explanation = r.Explanation,
							Workaround = r.Workaround,
							AdditionalInfo = r.AdditionalInfo,
							SuppressErrorMessage = r.SuppressErrorMessage,
							InfoIsGiven = r.InfoIsGiven,
							AppId = transmission.AppId
						});
					}
				});
		}
	}
}
