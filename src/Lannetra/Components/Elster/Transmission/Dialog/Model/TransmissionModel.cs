/*
 * Builds a COM-visible snapshot of one transmission from an ITransmissionInfo, for passing to
 * AddTransmission. The private constructor leaves Create as the only way to make one, and the
 * private setters stop callers from changing the values afterwards.
 */
namespace Lannetra.Components.Elster.Transmission.Dialog.Model
{
    using System;
    using System.Runtime.InteropServices;
    using Lannetra.Components.Elster.TransmissionInterfaces;
    using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class TransmissionModel
    {
        private TransmissionModel()
        {
        }

        /// <summary>
        /// Most values are copied unchanged; Helper turns the tax type, and the period details
        /// together with the type, into display strings. A null info throws a
        /// NullReferenceException on the first property read.
        /// </summary>
        public static TransmissionModel Create(ITransmissionInfo info)
        {
            return new TransmissionModel
            {
                Guid = info.Guid,
                AppId = info.AppId,
                Identifier = Helper.GetTaxTypeRepresentation(info.Type),
                Company = info.Company,
                Period = Helper.GetTaxablePeriodRepresentation(info.TaxablePeriodDetails, info.Type),
                IsTestTransmission = info.IsTestTransmission,
                IsOnlyValidationNoTransmission = info.IsOnlyValidationNoTransmission,
                IsElstamMonthlyRetrieval = info.IsElstamMonthlyRetrieval,
                TransferTicket = info.TransferTicket,
                DateSupplied = info.DateSupplied
            };
        }

        public Guid Guid { get; private set; }

        public ApplicationId AppId { get; private set; }

        public string Identifier { get; private set; }

        public string Period { get; private set; }

        public string Company { get; private set; }

        public bool IsTestTransmission { get; private set; }

        public bool IsOnlyValidationNoTransmission { get; private set; }

        public bool IsElstamMonthlyRetrieval { get; private set; }

        // LSTB Authentisierung
        public string TransferTicket { get; private set; }

        public DateTime DateSupplied { get; private set; }
    }
}
