/*
 * Defines the late-bound COM contract that drives the transmission dialog. Content is loaded with
 * a completion callback, a controller is created for a number of transmissions, and each
 * transmission is added. Each outcome is then reported per ApplicationId through the success,
 * failure and LSTB protocol setters. Because the interface is exposed as IDispatch only, callers
 * bind to its members by name at run time.
 */
namespace Lannetra.Components.Elster.Transmission.Dialog
{
    using System;
    using System.Runtime.InteropServices;
    using Lannetra.Components.Elster.Transmission.Dialog.Model;
    using Lannetra.Components.Elster.TransmissionInterfaces;
    using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITransmissionController
    {
        void SetContent(string content, Action callback);

        void CreateJsController(int numOfTransmissions, bool isBundledTransmission, string elsterVersion);

        void AddTransmission(TransmissionModel transmission, SendCaseType type);

        void SetStepToTransmission();

        void SetSuccess(ApplicationId appId);

        void SetFailure(TransmissionFailureModel failure);

        void SetLstbProtocolPending(ApplicationId appId);

        void SetLstbProtocolPendingLongLasting(ApplicationId appId, string transferTicket, DateTime dateSupplied);

        void SetLstbProtocolDifferentCertificate(ApplicationId appId, string workaroundMessage);

        void SetLstbProtocolPartiallyAccepted(ApplicationId transmissionAppId);

        void SetLstbProtocolRejected(ApplicationId appId);

        void SetToFinished();

        void SetTransmissionStepDataRetrieval(TransmissionStepDataRetrieval step);

        /// <summary>
        /// The Display methods take the identifier as a string, whereas the registered callbacks
        /// receive a Guid.
        /// </summary>
        void DisplayTransmissionProtocol(string guid);

        void DisplayErrorProtocol(string guid);

        void DisplayLstbErrorProtocol(string guid);

        void AddDisplayTransmissionProtocolCallback(Action<Guid> callback);

        void AddDisplayErrorProtocolCallback(Action<Guid> callback);

        void AddDisplayLstbErrorProtocolCallback(Action<Guid> callback);
    }

    public enum TransmissionStepDataRetrieval
    {
        RequestOfIdList,
        DataRequest,
        Confirmation
    }
}
