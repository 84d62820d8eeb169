/*
 * Carries the details of a failed transmission to the controller's SetFailure over COM: error
 * codes, messages, explanatory text, flags, and the ApplicationId it belongs to. Every member is a
 * plain settable property with no logic.
 */
namespace Lannetra.Components.Elster.Transmission.Dialog.Model
{
    using System;
    using System.Runtime.InteropServices;
    using Lannetra.Components.Elster.TransmissionInterfaces;
    using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class TransmissionFailureModel
    {
        public string ErrorCode { get; set; }
        public string ErrorSubcode { get; set; }
        public string ErrorMessage { get; set; }
        public string Explanation { get; set; }
        public string Workaround { get; set; }
        public string AdditionalInfo { get; set; }
        public bool SuppressErrorMessage { get; set; }
        public bool InfoIsGiven { get; set; }
        public bool Repeat { get; set; }
        public ApplicationId AppId { get; set; }
    }
}
