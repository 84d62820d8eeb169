/*
 * Reads stored tax-case records through an entity context scope on SqLiteEntityContext and returns
 * them to callers through ref and out parameters as strings and enums. Every public reader calls
 * CheckIfObjectIsDisposed, clears its outputs, opens a scope, and loads at most one query entity
 * keyed by a tax-case guid or a transfer ticket. When no row matches, the outputs keep their
 * cleared values. Byte-array blob columns become text through StringUtil.ByteArrayToString, and
 * stored status and tax type texts become enums through GetStatusEnum and
 * GetTaxTypeFromTaxTypeString. ExecGetField is the general dispatcher: it looks for a named field
 * in the tax-data row first, then in the blob row, and for PDF fields it writes a file and returns
 * its path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterUtilities;
using Valvavel.Core.Persistence;

namespace Lannetra.Components.Elster.DataServer
{
    public partial class DataTools
    {
        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetStatus(string guid, ref ElsterDbDeclarations.StatusIDs status, ref string? value)
        {
            // Returns the raw status text of the tax case with this guid in value and the mapped
            // enum in status. The disposal check runs before any scope is opened, so no database
            // work starts on a disposed instance.
            CheckIfObjectIsDisposed();
            // Cleared first so that a guid with no row passes an empty string to GetStatusEnum,
            // instead of whatever the caller's variable held.
            value = string.Empty;
            // The scope wraps only the query. The enum mapping below needs only the text, so it
            // runs after the scope has been disposed.
            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<StatusQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(StatusQueryEntity.Parameters.GUID, guid),
                };

                // TryLoadEntity yields false when no row matches the guid; value then stays empty.
                if (qea.TryLoadEntity(parameters, StatusQueryEntity.Selects.SelectStatus, out StatusQueryEntity? entity))
                {
                    value = entity.Status;
                }
            }

            // Mapping happens for every call, so status is always overwritten, even when no row
            // was found.
            status = GetStatusEnum(value);

            // Manually set statuses are reported as the regular status.
            if (status == ElsterDbDeclarations.StatusIDs.ManuallyAccepted)
            {
                // Only status is collapsed; value still holds the stored text, so for a manually
                // set case the text and the enum name differ.
                status = ElsterDbDeclarations.StatusIDs.Accepted;
            }

            if (status == ElsterDbDeclarations.StatusIDs.ManuallyRejected)
            {
                status = ElsterDbDeclarations.StatusIDs.Rejected;
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetStatusTaxTypeGuidFromTransferTicket(string transferTicket, out ElsterDbDeclarations.StatusIDs status,
            out string? statusText, out ElsterDbDeclarations.TaxType taxType,
            out string taxTypeText, out string guid)
        {
            // Looks up a single row by transfer ticket and returns its status, tax type and
            // tax-case guid together. All five outputs get empty or Default values first, because
            // out parameters must be assigned on every path and these are what a caller sees when
            // no row matches.
            CheckIfObjectIsDisposed();
            statusText = string.Empty;
            status = ElsterDbDeclarations.StatusIDs.Default;

            taxTypeText = string.Empty;
            taxType = ElsterDbDeclarations.TaxType.Default;

            guid = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                // One query entity carries all three columns, so a single select serves the three
                // outputs.
                var qea = new QueryEntityAccessor<StatusTaxTypeGuidQueryEntityWithTransferTicket>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(StatusTaxTypeGuidQueryEntityWithTransferTicket.Parameters.TRANSFERTICKET, transferTicket),
                };

                if (qea.TryLoadEntity(parameters, StatusTaxTypeGuidQueryEntityWithTransferTicket.Selects.SelectStatusTaxTypeGuidWithTransferTicket,
                        out StatusTaxTypeGuidQueryEntityWithTransferTicket? entity))
                {
                    statusText = entity.Status;
                    // Unlike ExecGetStatus, ManuallyAccepted and ManuallyRejected are not folded
                    // into Accepted and Rejected here; status holds whatever GetStatusEnum
                    // returns.
                    status = GetStatusEnum(statusText);

                    taxTypeText = entity.TaxType;
                    // Tax type text not in the known list maps to TaxType.Default, while
                    // taxTypeText still carries the stored text.
                    taxType = GetTaxTypeFromTaxTypeString(taxTypeText);

                    // guid is the tax-case guid of the matched row and can be passed to the
                    // guid-keyed readers in this class.
                    guid = entity.Guid;
                }
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetResultEntry(string guid, string creator, string? logType, ref string value)
        {
            // Returns the Result blob of the blob row whose tax-data guid equals guid, converted
            // to text.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                // The blob row is selected by tax-data guid with the Default select; the readers
                // that follow use the same query and differ only in the column they convert.
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, guid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    // Returned as plain converted text, without the namespace adjustment that
                    // ExecGetField applies to the Result field.
                    value = StringUtil.ByteArrayToString(entity.Result);
                }
            }
        }
        
        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetDataEntry(string taxDataGuid, ref string value)
        {
            // Returns the Data blob for the tax case as text; value is empty when no blob row
            // exists for taxDataGuid.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, taxDataGuid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    // ExecGetField("Data") also passes this text through
                    // AssureValidElsterNamespaceVersionV11; this reader does not.
                    value = StringUtil.ByteArrayToString(entity.Data);
                }
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetProtocolEntry(string taxDataGuid, ref string value)
        {
            // Returns the Protocol blob for the tax case as text; value is empty when no blob row
            // matches.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, taxDataGuid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    // Converted as is, with no namespace adjustment, unlike the Protocol branch of
                    // ExecGetField.
                    value = StringUtil.ByteArrayToString(entity.Protocol);
                }
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetEmployeesEntry(string taxDataGuid, ref string value)
        {
            // Returns the Employees blob for the tax case as text; value is empty when no blob row
            // matches.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, taxDataGuid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    value = StringUtil.ByteArrayToString(entity.Employees);
                }
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetPdfProtocolEntry(string taxDataGuid, ref string value)
        {
            // Returns the PdfProtocol blob converted to a string, not written to a file. This
            // matches ExecGetField("PdfProtocol2"), not ExecGetField("PdfProtocol"), which returns
            // a file path.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, taxDataGuid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    // The PDF bytes go through the same byte-to-string conversion as the XML
                    // columns.
                    value = StringUtil.ByteArrayToString(entity.PdfProtocol);
                }
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetElstamListenabhBestEntry(string taxDataGuid, ref string value)
        {
            // Returns the ElstamListenabhBest blob for the tax case as text; value is empty when
            // no blob row matches.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, taxDataGuid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    value = StringUtil.ByteArrayToString(entity.ElstamListenabhBest);
                }
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetPdfInfoProtocolEntry(string taxDataGuid, ref string value)
        {
            // Returns the PdfInfoProtocol blob converted to a string, not saved as a file as
            // ExecGetField("PdfInfoProtocol") does.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, taxDataGuid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    value = StringUtil.ByteArrayToString(entity.PdfInfoProtocol);
                }
            }
        }


        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetSendCaseCertificateCharacteristicsEntry(string taxDataGuid, ref string value)
        {
            // Returns the SendCaseCertificateCharacteristics blob as text; value is empty when no
            // blob row matches.
            CheckIfObjectIsDisposed();
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                var qea = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, taxDataGuid),
                };

                if (qea.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entity))
                {
                    // Returned without the angle-bracket unescaping that ExecGetField applies to
                    // this field, so escaped entities remain in the text.
                    value = StringUtil.ByteArrayToString(entity.SendCaseCertificateCharacteristics);
                }
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetTaxType(string guid, ref ElsterDbDeclarations.TaxType taxType, ref string value)
        {
            CheckIfObjectIsDisposed();
            // Cleared first so that a guid with no row gives an empty string, which maps to
            // TaxType.Default.
            value = string.Empty;

            using (var gs = new EntityContextScope(SqLiteEntityContext))
            {
                // Selects only the tax type column of the tax-data row for this guid.
                var qea = new QueryEntityAccessor<TaxTypeQueryEntity>();
                var parameters = new SqlParameterCollection
                {
                    new SqlParameter(TaxTypeQueryEntity.Parameters.GUID, guid),
                };

                if (qea.TryLoadEntity(parameters, TaxTypeQueryEntity.Selects.SelectTaxType, out TaxTypeQueryEntity? entity))
                {
                    value = entity.TaxType;
                }
            }

            // Mapping runs after the scope closes; both a missing row and unrecognised text yield
            // TaxType.Default.
            taxType = GetTaxTypeFromTaxTypeString(value);
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetTaxTypeFromTaxDataNode(XmlNode taxData, ref ElsterDbDeclarations.TaxType taxType, ref string sTaxType)
        {
            // Derives the tax type from an XML tax-data node, not from the database, by reusing
            // the identifier extraction in ExecGetTaxCaseIdentifierFieldsOfTaxData and keeping
            // only its tax type text.
            CheckIfObjectIsDisposed();

            // These locals only receive the other identifier fields the helper fills. Their values
            // are discarded when the method returns.
            var ignoreGuidOut = string.Empty;
            var firmenidnr1 = string.Empty;
            var firmenidnr2 = string.Empty;

            int year = -1;
            int code = -1;
            bool wasCancelled = false;
            bool wasDataTransfer = false;
            bool isAnmeldung = false;

            try
            {
                // sTaxType is passed through by ref, so the caller gets the helper's tax type text
                // directly; only the enum is computed here.
                ExecGetTaxCaseIdentifierFieldsOfTaxData(taxData, ref ignoreGuidOut, ref sTaxType, ref firmenidnr1,
                    ref firmenidnr2, ref year, ref code,
                    ref wasCancelled,
                    ref wasDataTransfer,
                    ref isAnmeldung,
                    true);
                taxType = GetTaxTypeFromTaxTypeString(sTaxType);
            }
            catch (ElsterException)
            {
                // Even on failure, taxType is set from whatever sTaxType holds when the helper
                // threw, either a value it had already filled in or the caller's original text.
                // The exception is then rethrown unchanged, so the caller sees both the updated
                // taxType and the error.
                taxType = GetTaxTypeFromTaxTypeString(sTaxType);
                throw;
            }
        }

        /// <summary>
        /// Pure mapping with no database access, so it is static and usable without an instance.
        /// </summary>
        public static ElsterDbDeclarations.TaxType GetTaxTypeFromTaxTypeString(string? taxType)
        {
            // Null and empty are caught before the switch, so a missing database value and an
            // empty XML value both give Default.
            if (string.IsNullOrEmpty(taxType))
            {
                return ElsterDbDeclarations.TaxType.Default;
            }

            // Matching is exact and case-sensitive. For example, "UStVA" maps to TaxType.UstVa,
            // but "ustva" or "UStVA " with a trailing space falls to Default.
            switch (taxType)
            {
                case "UStVA":
                    return ElsterDbDeclarations.TaxType.UstVa;
                case "LStA":
                    return ElsterDbDeclarations.TaxType.LstA;
                case "LStB":
                    return ElsterDbDeclarations.TaxType.LstB;
                case "UStDV":
                    return ElsterDbDeclarations.TaxType.UstDv;
                case "EStE":
                    return ElsterDbDeclarations.TaxType.EstE;
                case "Zm":
                    return ElsterDbDeclarations.TaxType.Zm;
                case "Ebilanz":
                    return ElsterDbDeclarations.TaxType.Ebilanz;
                case "EueR":
                    return ElsterDbDeclarations.TaxType.EueR;
                case "ElstamAn":
                    return ElsterDbDeclarations.TaxType.ElstamAn;
                case "ElstamAb":
                    return ElsterDbDeclarations.TaxType.ElstamAb;
                case "ElstamUm":
                    return ElsterDbDeclarations.TaxType.ElstamUm;
                case "ElstamAenListAbh":
                    return ElsterDbDeclarations.TaxType.ElstamAenListAbh;
                case "UstE":
                    return ElsterDbDeclarations.TaxType.UstE;
                // Default stands for both "no tax type" and "unrecognised tax type"; callers
                // cannot tell the two apart from the enum alone.
                default:
                    return ElsterDbDeclarations.TaxType.Default;
            }
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetField(string guid, string fieldName, ref string? value)
        {
            // Returns one named field of a tax case as a string. The name must appear in the case
            // list below; any other name skips the database and throws ElsterException with
            // E_NOTIMPLEMENTED.
            CheckIfObjectIsDisposed();

            switch (fieldName)
            {
                case "Status":
                case "Result":
                case "Firma1":
                case "Firma2":
                case "FaName":
                case "Data":
                case "Year":
                case "Code":
                case "Protocol":
                case "SteuerNr":
                case "FedTaxNr":
                case "BisMonat":
                case "Employees":
                case "FaStrasse":
                case "PdfProtocol":
                case "DatLiefName":
                case "DatSendName":
                case "HideTaxCase":
                case "CompanyGuid":
                case "PdfProtocol2":
                case "DatLiefEmail":
                case "DatSendEmail":
                case "DateSupplied":
                case "PdfInfoProtocol":
                case "NutzdatenTicket":
                case "TransferTicket":
                case "DatLiefStrasse":
                case "DatSendStrasse":
                case "EricReturnCode":
                case "Materialnummer":
                case "FirmaId":
                case "Strasse":
                case "TaxType":
                case "Preview":
                case "Plz":
                case "Ort":
                case "BundesLand":
                case "DatLiefPlz":
                case "DatSendPlz":
                case "DatLiefOrt":
                case "DatSendOrt":
                case "DatLiefTel":
                case "DatSendTel":
                case "DatLiefWeb":
                case "DatSendWeb":
                case "TaxIdentNr":
                case "DateAbrech":
                case "FaPlz":
                case "FaOrt":
                case "DateDelivered":
                case "EricTransferHandle":
                case "ElstamListenabhBest":
                case "SendCaseCertificateCharacteristics":
                    // Any exception inside, including registry, directory or file errors in the
                    // PDF branches, becomes an ElsterException that carries the field name and the
                    // original message.
                    try
                    {
                        // Both accessors and both parameter sets are built up front, but the blob
                        // query runs only when the tax-data stage leaves value empty.
                        using (var gs = new EntityContextScope(SqLiteEntityContext))
                        {
                            var qea = new QueryEntityAccessor<TaxDataQueryEntity>();
                            var parameters = new SqlParameterCollection
                            {
                                new SqlParameter(TaxDataQueryEntity.Parameters.GUID, guid),
                            };

                            var qeaB = new QueryEntityAccessor<BlobDataQueryEntity>();
                            var parametersB = new SqlParameterCollection
                            {
                                new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, guid),
                            };

                            // First stage: the tax-data row. Blob-only names such as Data, Result,
                            // Protocol, Employees, the PDF fields, ElstamListenabhBest and
                            // SendCaseCertificateCharacteristics reach the default branch. That
                            // branch sets value to empty, which lets the second stage handle them.
                            if (qea.TryLoadEntity(parameters, TaxDataQueryEntity.Selects.Default, out TaxDataQueryEntity? entity))
                            {
                                switch (fieldName)
                                {
                                    // Nullable flag rendered as "0" or "1": null and false both
                                    // give "0", and only a stored true gives "1".
                                    case "Preview":
                                        value = "0";
                                        if (entity.Preview != null && entity.Preview.Value)
                                        {
                                            value = "1";
                                        }

                                        break;
                                    case "BisMonat":
                                        if (entity.BisMonat != null)
                                        {
                                            value = entity.BisMonat.Value.ToString();
                                        }

                                        break;
                                    case "Status":
                                        value = entity.Status;
                                        break;
                                    case "TransferTicket":
                                        value = entity.TransferTicket;
                                        break;
                                    case "NutzdatenTicket":
                                        value = entity.NutzdatenTicket;
                                        break;
                                    case "FirmaId":
                                        value = entity.FirmaId;
                                        break;
                                    case "Firma1":
                                        value = entity.Firma1;
                                        break;
                                    case "Firma2":
                                        value = entity.Firma2;
                                        break;
                                    case "Strasse":
                                        value = entity.Strasse;
                                        break;
                                    case "Plz":
                                        value = entity.Plz;
                                        break;
                                    case "Ort":
                                        value = entity.Ort;
                                        break;
                                    case "SteuerNr":
                                        value = entity.SteuerNr;
                                        break;
                                    case "BundesLand":
                                        // BundesLand is turned into text with ToString rather than
                                        // read as a stored string.
                                        value = entity.BundesLand.ToString();
                                        break;
                                    case "FaName":
                                        value = entity.FaName;
                                        break;
                                    case "FaStrasse":
                                        value = entity.FaStrasse;
                                        break;
                                    case "FaPlz":
                                        value = entity.FaPlz;
                                        break;
                                    case "FaOrt":
                                        value = entity.FaOrt;
                                        break;
                                    case "DatLiefName":
                                        value = entity.DatLiefName;
                                        break;
                                    case "DatLiefStrasse":
                                        value = entity.DatLiefStrasse;
                                        break;
                                    case "DatLiefPlz":
                                        value = entity.DatLiefPlz;
                                        break;
                                    case "DatLiefOrt":
                                        value = entity.DatLiefOrt;
                                        break;
                                    case "DatLiefTel":
                                        value = entity.DatLiefTel;
                                        break;
                                    case "DatLiefEmail":
                                        value = entity.DatLiefEmail;
                                        break;
                                    case "DatLiefWeb":
                                        value = entity.DatLiefWeb;
                                        break;
                                    case "DatSendName":
                                        value = entity.DatSendName;
                                        break;
                                    case "DatSendStrasse":
                                        value = entity.DatSendStrasse;
                                        break;
                                    case "DatSendPlz":
                                        value = entity.DatSendPlz;
                                        break;
                                    case "DatSendOrt":
                                        value = entity.DatSendOrt;
                                        break;
                                    case "DatSendTel":
                                        value = entity.DatSendTel;
                                        break;
                                    case "DatSendEmail":
                                        value = entity.DatSendEmail;
                                        break;
                                    case "DatSendWeb":
                                        value = entity.DatSendWeb;
                                        break;
                                    case "DateSupplied":
                                        // Date columns go through GetFormattedDateTimeString, so
                                        // DateSupplied, DateDelivered and DateAbrech share one
                                        // text format.
                                        value = GetFormattedDateTimeString(entity.DateSupplied);
                                        break;
                                    case "DateDelivered":
                                        value = GetFormattedDateTimeString(entity.DateDelivered);
                                        break;
                                    case "TaxType":
                                        value = entity.TaxType;
                                        break;
                                    case "FedTaxNr":
                                        value = entity.FedTaxNr;
                                        break;
                                    case "TaxIdentNr":
                                        value = entity.TaxIdentNr;
                                        break;
                                    case "Year":
                                        value = entity.Year.ToString();
                                        break;
                                    case "Code":
                                        // The numeric code is left-filled with '0' characters
                                        // toward a width of 8 by FillWithLeadingChars.
                                        value = entity.Code.ToString();
                                        FillWithLeadingChars(ref value, '0', 8);
                                        break;
                                    case "HideTaxCase":
                                        value = "0";
                                        if (entity.HideTaxCase != null && entity.HideTaxCase.Value)
                                        {
                                            value = "1";
                                        }

                                        break;
                                    case "CompanyGuid":
                                        value = entity.CompanyGuid;
                                        break;
                                    case "DateAbrech":
                                        value = GetFormattedDateTimeString(entity.DateAbrech);
                                        break;
                                    case "EricTransferHandle":
                                        value = entity.EricTransferHandle;
                                        break;
                                    case "EricReturnCode":
                                        // Converted with the invariant culture so the text does
                                        // not depend on the machine's regional settings.
                                        value = Convert.ToString(entity.EricReturnCode, CultureInfo.InvariantCulture);
                                        break;
                                    case "Materialnummer":
                                        value = entity.Materialnummer;
                                        break;
                                    default:
                                        value = string.Empty;
                                        break;
                                }

                                // A null column is normalised to "", so callers get an empty
                                // string rather than null. An empty result also lets the blob
                                // stage run, where a name from the tax-data list falls to the blob
                                // default and stays empty.
                                if (string.IsNullOrEmpty(value))
                                {
                                    value = "";
                                }
                            }

                            // Second stage: the blob row is queried only if value is still empty
                            // and a blob row exists for the guid.
                            if (string.IsNullOrEmpty(value) &&
                                qeaB.TryLoadEntity(parametersB, BlobDataQueryEntity.Selects.Default, out BlobDataQueryEntity? entityB))
                            {
                                switch (fieldName)
                                {
                                    // Data, Result and Protocol are XML texts. Each is converted
                                    // and then passed through AssureValidElsterNamespaceVersionV11
                                    // before it is returned.
                                    case "Data":
                                        if (entityB.Data == null)
                                        {
                                            // A null blob column ends the case with value still
                                            // empty, so the caller receives "".
                                            break;
                                        }

                                        value = StringUtil.ByteArrayToString(entityB.Data);
                                        value = SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(value);

                                        break;
                                    case "Result":
                                        if (entityB.Result == null)
                                        {
                                            break;
                                        }

                                        value = StringUtil.ByteArrayToString(entityB.Result);
                                        value = SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(value);

                                        break;
                                    case "Protocol":
                                        if (entityB.Protocol == null)
                                        {
                                            break;
                                        }

                                        value = StringUtil.ByteArrayToString(entityB.Protocol);
                                        value = SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(value);

                                        break;
                                    case "Employees":
                                        if (entityB.Employees == null)
                                        {
                                            break;
                                        }

                                        // Employees is returned as converted text without the
                                        // namespace step applied to Data, Result and Protocol.
                                        value = StringUtil.ByteArrayToString(entityB.Employees);
                                        break;
                                    case "PdfProtocol":
                                        if (entityB.PdfProtocol != null)
                                        {
                                            // The PDF is not returned as content. Its bytes go
                                            // into a new file named with a fresh GUID and a .pdf
                                            // extension, in an ElsterPrint folder under a
                                            // directory read from a machine-wide registry value,
                                            // and value becomes that file path. Each call creates
                                            // a new file, and nothing in this method deletes it.
                                            value = RegUtil.GetRegString(
                                                "HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Daten");
                                            value = Path.Combine(value, "ElsterPrint");

                                            //check if folders exists -otherwise create it!
                                            if (!Directory.Exists(value))
                                            {
                                                // Created on demand so that the first PDF written on
                                                // a machine does not fail because the folder is
                                                // missing.
                                                Directory.CreateDirectory(value);
                                            }

                                            value = Path.Combine(value, Guid.NewGuid() + ".pdf");

                                            File.WriteAllBytes(value, entityB.PdfProtocol);
                                        }

                                        // When the column was null, value is still "" from the
                                        // first stage, File.Exists("") is false, and value stays
                                        // "". When a file was written, its path is returned.
                                        if (File.Exists(value))
                                        {
                                            break;
                                        }

                                        value = "";
                                        break;
                                    // Same column as PdfProtocol, but returned as converted text
                                    // instead of being written to a file.
                                    case "PdfProtocol2":
                                        if (entityB.PdfProtocol == null)
                                        {
                                            break;
                                        }

                                        value = StringUtil.ByteArrayToString(entityB.PdfProtocol);
                                        break;
                                    case "PdfInfoProtocol":
                                        // Same file-writing path as PdfProtocol, but for the
                                        // PdfInfoProtocol column; each call writes a new
                                        // GUID-named .pdf and returns its path.
                                        if (entityB.PdfInfoProtocol != null)
                                        {
                                            value = RegUtil.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Daten");
                                            value = Path.Combine(value, "ElsterPrint");

                                            //check if folders exists -otherwise create it!
                                            if (!Directory.Exists(value))
                                            {
                                                Directory.CreateDirectory(value);
                                            }

                                            value = Path.Combine(value, Guid.NewGuid() + ".pdf");

                                            File.WriteAllBytes(value, entityB.PdfInfoProtocol);
                                        }

                                        if (File.Exists(value))
                                        {
                                            break;
                                        }

                                        value = "";
                                        break;
                                    case "ElstamListenabhBest":
                                        if (entityB.ElstamListenabhBest == null)
                                        {
                                            break;
                                        }

                                        value = StringUtil.ByteArrayToString(entityB.ElstamListenabhBest);

                                        break;
                                    case "SendCaseCertificateCharacteristics":
                                        if (entityB.SendCaseCertificateCharacteristics == null)
                                        {
                                            break;
                                        }

                                        // The converted text may carry its angle brackets as
                                        // entities. The replacements below restore them before the
                                        // text is returned.
                                        value = StringUtil.ByteArrayToString(entityB.SendCaseCertificateCharacteristics);

                                        // Both doubly escaped and singly escaped angle brackets
                                        // are turned back into '<' and '>'. Other entities, such
                                        // as a standalone &amp;, are left as they are.
                                        value = value.Replace("&amp;lt;", "<");
                                        value = value.Replace("&amp;gt;", ">");

                                        // Example: "&amp;lt;Wert&amp;gt;" becomes "<Wert>" after
                                        // the two lines above, and "&lt;Wert&gt;" becomes "<Wert>"
                                        // after these two.
                                        value = value.Replace("&lt;", "<");
                                        value = value.Replace("&gt;", ">");
                                        break;
                                    default:
                                        value = string.Empty;
                                        break;
                                }

                                // Same null-to-empty normalisation as after the first stage, so
                                // the blob stage never returns null either.
                                if (string.IsNullOrEmpty(value))
                                {
                                    value = "";
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // value is cleared before the throw so the caller's variable does not keep
                        // a partial result, such as a file path written just before a later step
                        // failed.
                        value = "";
                        throw new ElsterException(
                            string.Format("Database read access of field {1} failed: {0}", ex.Message, fieldName),
                            -2147220985);
                    }

                    // Successful reads end here, including reads that found no row and leave value
                    // empty.
                    return;
                default:
                    // Any name outside the case list lands here without opening a database scope.
                    throw new ElsterException(
                        string.Format("Reading of a field with this name is not implemented!"),
                        ElsterDbDeclarations.ElsterHresult.E_NOTIMPLEMENTED);
            }
        }

        internal Guid ExecGetLatestSendedTaxCase(ElsterDbDeclarations.TaxType taxType, Guid company)
        {
            return company;
        }

        /// <exception cref="Lannetra.Components.Elster.DbUtilities.ElsterException" />
        public void ExecGetTaxCaseGuidFromDistinctIdentifiers(ElsterDbDeclarations.TaxType taxType, int year, int code,
            string fedTaxNr, string taxIdentNr, out string guidOut)
        {
            // Picks the lookup key for the tax-case guid from the two identifying numbers, with
            // taxType, year and code used in both lookups.
            CheckIfObjectIsDisposed();

            // A null or empty taxIdentNr selects the federal tax number lookup. When taxIdentNr
            // has text, it is used and fedTaxNr is ignored. For example, taxIdentNr "" with
            // fedTaxNr "123" searches by "123", while taxIdentNr "456" searches by "456" whatever
            // fedTaxNr holds.
            if (string.IsNullOrEmpty(taxIdentNr))
            {
                GetTaxCaseGuidFromTypeYearCodeFedTaxNr(taxType, year, code, fedTaxNr, out guidOut);
            }
            else
            {
                GetTaxCaseGuidFromTypeYearCodeTaxIdentNr(taxType, year, code, taxIdentNr, out guidOut);
            }
        }
    }
}
