/*
 * Offers entry points for tax cases given as XML text. Validate runs ERiC's validation through an
 * ElsterAccessCreator and reports the result. The text form of Send first maps tax type and period
 * to a schema root type via ElsterNewArchitectureValidator. It then deserializes the text into
 * that type and passes the object to the object overload of Send, so both send paths end in the
 * same AppAdaptor call.
 */
using System;
using System.Text;

using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.IO;

using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterDataSupplier;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.ElsterSchema
{
    public static partial class ElsterSchemaWrapper
    {
        /// <summary>
        /// True only when ElsterValidate returns error code 0. Blank text returns false without
        /// touching error.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "period"), SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "type"), SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "4#"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static bool Validate(string data, TaxTypes type, AssessmentPeriod period, ElsterError error, out IElsterSchema obj)
        {
            obj = null;
            if (string.IsNullOrWhiteSpace(data))
            {
                return false;
            }

            bool success = false;
            try
            {
                // The using block disposes the access objects even when validation throws.
                using (ElsterAccessCreator elsterAccessCreator = new ElsterAccessCreator())
                {
                    var ElsterValidateOperation = elsterAccessCreator.CreateElsterExecuteOperation();
                    IProcessResult ret = ElsterValidateOperation.ElsterValidate(data);
                    if (ret.ErrorCode == 0)
                    {
                        success = true;
                    }
                    else if (error != null)
                    {
                        error.Errorcode = ret.ErrorCode;
                        error.Errormessage = ret.ErrorText;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from creating the operation or from validating, becomes code -1
                // with its message, and success stays false.
                if (error != null)
                {
                    error.Errorcode = -1;
                    error.Errormessage = ex.Message;
                }
            }

            return success;
        }

        /// <summary>
        /// XmlSerializer throws InvalidOperationException when the text's root element does not fit
        /// the schema type chosen for type and period.
        /// </summary>
        public static IElsterSchema GetElsterSchema(string data, TaxTypes type, AssessmentPeriod period)
        {
            TryGetSupportedElsterType(type, period, out Type elsterType);
            XmlSerializer serializer = new XmlSerializer(elsterType);
            // The text is read as text, so the encoding that its declaration names doesn't apply.
            using (StringReader reader = new StringReader(data))
            {
                return (IElsterSchema)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Blank text returns false with sendingId empty and error untouched. Exceptions from
        /// deserializing are not caught here and reach the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "5#")]
        public static bool Send(IClientInfo metadata, string data, TaxTypes type, AssessmentPeriod period, ElsterError error, out Guid sendingId)
        {
            sendingId = Guid.Empty;

            if (string.IsNullOrWhiteSpace(data))
            {
                return false;
            }

            IElsterSchema Obj = GetElsterSchema(data, type, period);

            return Send(metadata, Obj, type, error, out sendingId);
        }

        public static bool TryGetSupportedElsterType(TaxTypes type, AssessmentPeriod period, out Type elsterType)
        {
            // The validator's entry for the tax type is a function of the period; it yields both
            // the schema root type and whether the combination is supported.
            ElsterNewArchitectureType elsterTypeTMP = ElsterNewArchitectureValidator.Instance[type](period);
            elsterType = elsterTypeTMP.ElsterSchemaType;
            return elsterTypeTMP.IsSupported;
        }
    }
}
