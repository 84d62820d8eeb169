/*
 * Static helpers that create an initialized IElsterDataServer and read or write single fields of a
 * tax case, addressed by the string form of its GUID. SetField, SetStateAndDateDelivered and
 * WriteConfigData turn any ErrorCode other than NoError into an ElsterException. Most readers
 * return whatever value the server hands back and leave parsing failures to the caller. Typed
 * readers such as GetDateDelivered, GetProtocol and TaxCaseExists are built on GetField or
 * GetTaxType, so they depend on the same field names.
 */
using System;
using System.Globalization;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;
using Lannetra.Components.Elster.DbUtilities;

namespace Tallatix.Elster.DataServer
{
    public static class DataServerProvider
    {
        public static IElsterDataServer GetInitializedDataServer(string dataPath)
        {
            return GetInitializedDataServer(dataPath, string.Empty);
        }

        public static IElsterDataServer GetInitializedDataServer(string dataPath, string appId)
        {
            // Holds the server while it is being set up. The finally block disposes whatever is
            // still referenced here, so every early return and every exception releases it.
            IElsterDataServer server = null;

            try
            {
                server = new DataServer();

                // A null or empty path or ID skips that parameter rather than sending an empty
                // value. As a result, the overload without appId never sets AppID.
                if (!string.IsNullOrEmpty(dataPath))
                {
                    ErrorCode errorCode;
                    string errorMessage;
                    server.SetParam(ParamIdentifier.DataPath, dataPath, out errorCode, out errorMessage);
                    if (errorCode != ErrorCode.NoError)
                    {
                        return null;
                    }
                }
                
                if (!string.IsNullOrEmpty(appId))
                {
                    ErrorCode errorCode;
                    string errorMessage;
                    server.SetParam(ParamIdentifier.AppID, appId, out errorCode, out errorMessage);
                    if (errorCode != ErrorCode.NoError)
                    {
                        return null;
                    }
                }

                // Initialize2 runs only after both optional parameters are set. A false result
                // returns null, and the finally block disposes the server.
                if (!server.Initialize2())
                {
                    return null;
                }
                
                // Moving the reference to ret and clearing server hands ownership to the caller.
                // The finally block then sees null and leaves the returned server open.
                var ret = server;
                server = null;
                return ret;
            }
            finally
            {
                if (server != null)
                    server.Dispose();
            }
        }

        /// <summary>
        /// Writes one named field of the tax case, sending a null value as an empty string. Any
        /// error code other than NoError becomes an ElsterException carrying the server's message
        /// and the code as an int.
        /// </summary>
        public static void SetField(IElsterDataServer dataServer, Guid guid, string fieldName, string value)
        {
            ErrorCode errorCode;
            string errorMessage;
            dataServer.SetSingleTaxDataField(guid.ToString(), fieldName, string.IsNullOrEmpty(value) ? string.Empty : value, out errorCode, out errorMessage);
            if (errorCode != ErrorCode.NoError)
            {
                throw new ElsterException(errorMessage, (int)errorCode);
            }
        }
        
        public static void SetHideTaxCase(IElsterDataServer dataServer, Guid taxCaseId)
        {
            SetField(dataServer, taxCaseId, "HideTaxCase", "1");
        }

        /// <summary>
        /// The delivery date is sent as a 14-digit invariant-culture string in yyyyMMddHHmmss
        /// order. GetDateDelivered parses the same pattern, so a value written here reads back to
        /// the same second; fractions of a second are dropped.
        /// </summary>
        public static void SetStateAndDateDelivered(IElsterDataServer dataServer, Guid taxCaseId, StatusIDs state, DateTime dateDelivered)
        {
            ErrorCode errorCode;
            string errorMessage;
            dataServer.SetStatus(taxCaseId.ToString(), state, dateDelivered.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), out errorCode, out errorMessage);
            if (errorCode != ErrorCode.NoError)
            {
                throw new ElsterException(errorMessage, (int)errorCode);
            }
        }

        /// <summary>
        /// Returns the out value as the server sets it and checks no error, so an unknown case or
        /// field is not reported here.
        /// </summary>
        public static string GetField(IElsterDataServer dataServer, Guid guid, string fieldName)
        {
            string returnValue;
            dataServer.GetField(guid.ToString(), fieldName, out returnValue);
            return returnValue;
        }

        /// <summary>
        /// The error message from GetStatus is discarded, and the caller gets only the status
        /// value.
        /// </summary>
        public static StatusIDs GetStatus(IElsterDataServer dataServer, Guid guid)
        {
            StatusIDs statusIds;
            string errorMessage;
            dataServer.GetStatus(guid.ToString(), out statusIds, out errorMessage);
            return statusIds;
        }

        public static string GetDateDeliveredAsString(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "DateDelivered");
        }

        /// <summary>
        /// Returns null when the stored text is missing, empty, or not exactly in yyyyMMddHHmmss
        /// form. A value written by SetStateAndDateDelivered parses back to a DateTime of
        /// unspecified kind.
        /// </summary>
        public static DateTime? GetDateDelivered(IElsterDataServer dataServer, Guid guid)
        {
            DateTime returnValue;
            return DateTime.TryParseExact(GetDateDeliveredAsString(dataServer, guid),
                                          "yyyyMMddHHmmss",
                                          CultureInfo.InvariantCulture,
                                          DateTimeStyles.None,
                                          out returnValue)
                ? returnValue
                : (DateTime?) null;
        }

        public static string GetDateSuppliedAsString(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "DateSupplied");
        }

        /// <summary>
        /// The calculation date is kept in the ReserveText2 field as eight digits in yyyyMMdd
        /// order. An empty field or any other format yields null instead of an exception.
        /// </summary>
        public static DateTime? GetCalculationDate(IElsterDataServer dataServer, Guid guid)
        {
            const string yyyyMMdd = "yyyyMMdd";
            string calculationDataString = GetField(dataServer, guid, "ReserveText2");

            if (string.IsNullOrEmpty(calculationDataString))
                return null;

            DateTime calculationDate;
            return DateTime.TryParseExact(calculationDataString, yyyyMMdd, CultureInfo.InvariantCulture, DateTimeStyles.None, out calculationDate)
                       ? calculationDate
                       : (DateTime?) null;
        }
        
        public static string GetPdfProtocol(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "PdfProtocol");
        }

        public static bool GetHiddenFlag(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "HideTaxCase") == "1";
        }

        public static ICertificateProperties GetCertificatePropertiesFromSendCase(IElsterDataServer dataServer, Guid sendCaseId)
        {
            return CertificateProperties.Create(ReadCertificateInfoFromTaxCase(dataServer, sendCaseId));
        }

        /// <summary>
        /// The stored protocol is passed through LstbProtocolTransformer only for LstB cases, which
        /// costs a second field read for TaxType. Other tax types get the text unchanged.
        /// </summary>
        public static string GetProtocol(IElsterDataServer dataServer, Guid guid)
        {
            var protocol = GetField(dataServer, guid, "Protocol");

            return GetTaxType(dataServer, guid) == TaxType.LstB ? LstbProtocolTransformer.TransformFromV3ToV6ForNamespaceV11(protocol) : protocol;
        }

        /// <summary>
        /// int.Parse throws when the Year field is null, empty, or not an integer, so callers need
        /// a case that has a year stored.
        /// </summary>
        public static int GetYear(IElsterDataServer dataServer, Guid guid)
        {
            return int.Parse(GetField(dataServer, guid, "Year"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parsing ignores case and also accepts numeric text, as Enum.TryParse does. Any text that
        /// fails falls back to TaxType.Default, which TaxCaseExists treats as absent.
        /// </summary>
        public static TaxType GetTaxType(IElsterDataServer dataServer, Guid guid)
        {
            TaxType taxType;
            return !Enum.TryParse(GetField(dataServer, guid, "TaxType"), true, out taxType) ? TaxType.Default : taxType;
        }

        public static string GetCompany(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "Firma1");
        }

        public static bool IsPreview(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "Preview") == "1";
        }

        public static string GetCodeAsString(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "Code");
        }

        /// <summary>
        /// Follows the same parsing rules as GetYear: a missing or non-numeric Code field throws
        /// instead of returning a default.
        /// </summary>
        public static int GetCode(IElsterDataServer dataServer, Guid guid)
        {
            return int.Parse(GetCodeAsString(dataServer, guid), System.Globalization.CultureInfo.InvariantCulture);
        }
        
        public static string GetPayload(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "Data");
        }

        public static string GetTaxNumber(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "SteuerNr");
        }

        public static string GetTaxIdentNumber(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "TaxIdentNr");
        }

        /// <summary>
        /// Convert.ToInt64 returns 0 for a null field but throws FormatException for empty or
        /// non-numeric text.
        /// </summary>
        public static long GetFederalStateId(IElsterDataServer dataServer, Guid guid)
        {
            return Convert.ToInt64(GetField(dataServer, guid, "BundesLand"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The company GUID is read from ReserveText1. The Guid constructor throws if that field is
        /// null or not in a GUID format.
        /// </summary>
        public static Guid GetCompanyGuid(IElsterDataServer dataServer, Guid guid)
        {
            return new Guid(GetField(dataServer, guid, "ReserveText1"));
        }

        public static long GetCompanyId(IElsterDataServer dataServer, Guid guid)
        {
            return Convert.ToInt64(GetField(dataServer, guid, "FirmaId"), CultureInfo.InvariantCulture);
        }

        public static string GetTransferTicket(IElsterDataServer dataServer, Guid guid)
        {
            return GetField(dataServer, guid, "TransferTicket");
        }

        /// <summary>
        /// Reads the five DatLief fields with one GetField call each and leaves PhoneNumber unset,
        /// unlike GetDataTransmitter in ConfigDataProvider.
        /// </summary>
        public static IProviderInfo GetDataProvider(IElsterDataServer dataServer, Guid guid)
        {
            string name;
            dataServer.GetField(guid.ToString(), "DatLiefName", out name);
            string street;
            dataServer.GetField(guid.ToString(), "DatLiefStrasse", out street);
            string zipCode;
            dataServer.GetField(guid.ToString(), "DatLiefPlz", out zipCode);
            string city;
            dataServer.GetField(guid.ToString(), "DatLiefOrt", out city);
            string email;
            dataServer.GetField(guid.ToString(), "DatLiefEmail", out email);

            return new ProviderInfo() { Name = name, City = city, Email = email, Street = street, ZipCode = zipCode };
        }

        /// <summary>
        /// Requests the case's data for namespace version V11 with an empty query string, and
        /// ignores the status text.
        /// </summary>
        public static string GetTaxCaseData(IElsterDataServer dataServer, Guid guid)
        {
            string statusText;
            string data;
            dataServer.GetData(
                DataProviderActionType.ActionGetDataFromTaxData,
                guid.ToString(),
                out statusText,
                string.Empty,
                out data,
                ElsterNamespaceVersion.V11);

            return data;
        }

        /// <summary>
        /// The server reports the count as a long, which is narrowed to int by the cast.
        /// </summary>
        public static int GetNumberOfTaxData(IElsterDataServer dataServer)
        {
            long nrOfTaxData;
            dataServer.GetTaxDataCount(out nrOfTaxData);
            return (int)nrOfTaxData;
        }

        /// <summary>
        /// Reads the whole configuration document, passing empty GUID and query arguments.
        /// ConfigDataProvider.Create parses this text as XML.
        /// </summary>
        public static string GetConfigData(IElsterDataServer dataServer)
        {
            string statusText;
            string data;
            dataServer.GetData(
                DataProviderActionType.ActionGetDataFromConfig, 
                "",
                out statusText,
                "",
                out data);
            return data;
        }

        public static void WriteConfigData(IElsterDataServer dataServer, string data)
        {
            ErrorCode errorCode;
            string errorMessage;
            string statusText;
            // Any error reported by SetData is raised as an ElsterException.
            dataServer.SetData(
                DataProviderActionType.ActionSetDataAddChgConfig,
                "",
                out statusText,
                "",
                data,
                out errorCode,
                out errorMessage);
            if (errorCode != ErrorCode.NoError)
            {
                throw new ElsterException(errorMessage, (int)errorCode);
            }
        }

        /// <summary>
        /// Reports failure as false rather than throwing, unlike SetField and WriteConfigData.
        /// </summary>
        public static bool DeleteTaxCase(IElsterDataServer dataServer, Guid taxCaseId)
        {
            ErrorCode errorCode;
            string errorMessage;
            dataServer.RemoveSingleTaxDataCase(taxCaseId.ToString(), out errorCode, out errorMessage);
            return errorCode == ErrorCode.NoError;
        }

        /// <summary>
        /// Existence is inferred from the TaxType field: a case counts as present only if that
        /// field parses to a TaxType other than Default.
        /// </summary>
        public static bool TaxCaseExists(IElsterDataServer dataServer, Guid guid)
        {
            return GetTaxType(dataServer, guid) != TaxType.Default;
        }

        public static void SetChangeScaleOption(IElsterDataServer dataServer, string scaleOption, bool value)
        {
            ErrorCode errorCode;
            string statusText;
            dataServer.ChangeScaleOption(scaleOption, value, out errorCode, out statusText);
        }

        /// <summary>
        /// Queries the DataPath parameter with a null second argument and returns the out value
        /// without checking it.
        /// </summary>
        public static string GetDefinedDataPath(IElsterDataServer dataServer)
        {
            string returnValue;
            dataServer.GetParam(ParamIdentifier.DataPath, null, out returnValue);

            return returnValue;
        }

        /// <summary>
        /// Reads the certificate properties stored in ReserveBlob3. An empty field yields null,
        /// which GetCertificatePropertiesFromSendCase passes straight to
        /// CertificateProperties.Create. A non-empty field has its escaped special characters
        /// removed first.
        /// </summary>
        private static string ReadCertificateInfoFromTaxCase(IElsterDataServer dataServer, Guid taxCaseGuid)
        {
            string certificatePropertiesString;
            dataServer.GetField(taxCaseGuid.ToString(), "ReserveBlob3", out certificatePropertiesString);

            return string.IsNullOrEmpty(certificatePropertiesString)
                       ? null
                       : CertificateProperties.RemoveEscapedSpecialChars(certificatePropertiesString);
        }
    }
}
