/*
 * Stores tax cases handed in by .NET clients in the entity store behind SqLiteEntityContext, and
 * reads them back. Creating a case first checks for duplicates and year locks. It then fills a
 * tax-data row with placeholders, overwrites them from the client info and the case, and writes
 * the serialized case into a linked blob row. Optionally, the new guid is queued as a send case
 * and a counter in the general table is raised. Reading works by guid: status and tax type come
 * from small query entities, and a full case is rebuilt by normalizing the stored XML and
 * deserializing it into a type chosen by tax type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Valvavel.Core.Persistence;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterSchema.Usta;
using Lannetra.Components.ElsterSchema.Lsta;
using Lannetra.Components.ElsterXmlLibrary.Lstb;
using Helper = Lannetra.Components.ElsterObjects.Helper;
using ElsterDbDeclarations = Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace Lannetra.Components.Elster.DataServer
{
    /// <summary>
    /// Datamanager operations for .NET Clients.
    /// </summary>
    public class DataToolsNet : DataTools
    {
        #region Create

        /// <summary>
        /// Entry point for storing one case: returns the new guid, or Guid.Empty when elsterData is
        /// null or the Callback vetoes a failed check.
        /// </summary>
        public Guid ExecCreateTaxData(IClientInfo clientInfo, object elsterData, bool addToSendList)
        {
            // Every public operation starts with this guard, so a disposed instance fails before
            // any database access.
            CheckIfObjectIsDisposed();
            Guid taxDataGuid = AddTaxDataNet(clientInfo, elsterData);
            // An empty guid means nothing was written, so nothing is queued for sending.
            if (addToSendList && taxDataGuid != Guid.Empty)
            {
                AddGuidToSendCasesNet(taxDataGuid);
            }
            return taxDataGuid;
        }

        /// <summary>
        /// Queues a stored case for sending by adding a row to the send-case table, then raises the
        /// send-case counter held in the general table.
        /// </summary>
        public void AddGuidToSendCasesNet(Guid newGuid)
        {
            try
            {
                // The context scope binds the accessors created inside it to SqLiteEntityContext;
                // the transaction writes only because Complete is called.
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    EntityAccessor<SendCasesEntity> sendCasesAccessor = new EntityAccessor<SendCasesEntity>();
                    using (EntityTransactionScope scope = new EntityTransactionScope())
                    {
                        SendCasesEntity sendCasesEntity = sendCasesAccessor.New();
                        // Only the guid's string form is stored, which is the key other lookups
                        // compare against.
                        sendCasesEntity.Guid = newGuid.ToString();
                        scope.Complete();
                    }
                }

                // The counter is raised after the send-case transaction has completed, in its own
                // context and transaction, so the two writes are not atomic together.
                IncrementNrOfSendCases();
            }
            catch (Exception ex)
            {
                // Any failure, including one from the counter update, surfaces as an
                // ElsterException with this fixed code and the inner message.
                throw new ElsterException(string.Format("Improper writing of guid: {0}!", ex.Message), -2147220975);
            }
        }

        /// <summary>
        /// Raises the send-case count kept on the single general row, creating a row when exactly
        /// one does not exist.
        /// </summary>
        protected void IncrementNrOfSendCases()
        {
            try
            {
                // Runs before the load so the list read below reflects whatever cleanup this
                // performs.
                CleanupGeneralList();

                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    EntityAccessor<GeneralEntity> generalAccessor = new EntityAccessor<GeneralEntity>();
                    IList<GeneralEntity> generalEntityList = generalAccessor.LoadEntities();
                    using (EntityTransactionScope transScope = new EntityTransactionScope())
                    {
                        // Exactly one row is reused; with zero rows, or more than one, a new
                        // entity is created instead, and that new entity's count is incremented.
                        GeneralEntity generalEntity = (generalEntityList.Count == 1) ? generalEntityList[0] : generalAccessor.New();
                        long? nr = generalEntity.SendCase;
                        // Only a stored number is incremented, so a count of 4 becomes 5; a null
                        // count is written back as null and stays null.
                        generalEntity.SendCase = nr.HasValue ? (long?)(nr.GetValueOrDefault() + 1) : default(long?);
                        transScope.Complete();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are rewrapped with their own error code, separate from the one used
                // when writing the guid.
                throw new ElsterException(string.Format("Illegal send case number serialization: {0}!", ex.Message), -2147220988);
            }
        }

        /// <summary>
        /// Creates the tax-data and blob rows for one case and returns the new guid, or Guid.Empty
        /// for null input or a vetoed check.
        /// </summary>
        private Guid AddTaxDataNet(IClientInfo clientInfo, object elsterData)
        {
            Guid tempTaxDataGuid = Guid.Empty;
            if (elsterData != null)
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    // The input arrives as object, so the interface check here is the first point
                    // where an unsupported type is rejected.
                    IElsterTaxCase elsterTaxCase = elsterData as IElsterTaxCase;
                    if (elsterTaxCase == null)
                    {
                        throw new ElsterException("AddTaxDataNet: elsterData is not of type IElsterTaxCase", (int)ElsterDbDeclarations.ErrorCode.InvalidParameter);
                    }

                    try
                    {
                        // Both checks report problems by throwing ElsterException; a returned
                        // value is not used.
                        IsTaxCaseDuplexNet(clientInfo, elsterTaxCase);
                        CheckJahressperren(elsterTaxCase.TaxType.ToString(), elsterTaxCase.Year);
                    }
                    catch (ElsterException ee)
                    {
                        // The Callback decides whether a failed check stops creation: returning
                        // false aborts with Guid.Empty. When there is no Callback, or it returns
                        // true, the exception is swallowed and the case is written anyway.
                        if (Callback != null && !Callback(ee))
                        {
                            return Guid.Empty;
                        }
                    }

                    EntityAccessor<TaxDataEntity> taxDataAccessor = new EntityAccessor<TaxDataEntity>();
                    EntityAccessor<BlobDataEntity> blobDataAccessor = new EntityAccessor<BlobDataEntity>();
                    // Both entities come from their accessors before the transaction opens, and
                    // are filled and committed inside it.
                    TaxDataEntity taxDataEntity = taxDataAccessor.New();
                    BlobDataEntity blobDataEntity = blobDataAccessor.New();
                    using (EntityTransactionScope transScope = new EntityTransactionScope())
                    {
                        // Every column gets a placeholder first, so any field the case writer does
                        // not set still has a defined value.
                        InitTaxDataEntity(taxDataEntity);
                        InitBlobDataEntity(blobDataEntity);

                        // Fills both entities from the client and the case; the returned guid is
                        // the one assigned to the tax-data row.
                        tempTaxDataGuid = WriteSingleTaxDataCaseToDbNet(taxDataEntity, blobDataEntity, clientInfo, elsterData);

                        // Without Complete, the transaction scope does not commit and both new
                        // rows are lost.
                        transScope.Complete();
                    }
                }
            }
            return tempTaxDataGuid;
        }

        /// <summary>
        /// Resets all tax-data columns to placeholders: empty strings for text, -1 for numeric
        /// codes, false for flags, and the current time for dates. Guid is deliberately not touched
        /// here.
        /// </summary>
        private void InitTaxDataEntity(TaxDataEntity taxDataEntity)
        {
            taxDataEntity.Version = string.Empty;
            taxDataEntity.Creator = string.Empty;
            taxDataEntity.NameSpace1 = string.Empty;
            taxDataEntity.PgmName = string.Empty;
            taxDataEntity.PgmId = string.Empty;
            taxDataEntity.AppTitle = string.Empty;
            taxDataEntity.RegPath = string.Empty;
            taxDataEntity.Testmerker = string.Empty;
            taxDataEntity.Preview = false;
            taxDataEntity.TransferTicket = string.Empty;
            taxDataEntity.NutzdatenTicket = string.Empty;
            taxDataEntity.EStTeleNummer = string.Empty;
            taxDataEntity.FirmaId = string.Empty;
            taxDataEntity.Firma1 = string.Empty;
            taxDataEntity.Firma2 = string.Empty;
            taxDataEntity.Strasse = string.Empty;
            taxDataEntity.Plz = string.Empty;
            taxDataEntity.Ort = string.Empty;
            taxDataEntity.Tel = string.Empty;
            taxDataEntity.Email = string.Empty;
            taxDataEntity.Web = string.Empty;
            taxDataEntity.FaName = string.Empty;
            taxDataEntity.FaStrasse = string.Empty;
            taxDataEntity.FaPlz = string.Empty;
            taxDataEntity.FaOrt = string.Empty;
            taxDataEntity.FaTel = string.Empty;
            taxDataEntity.FaEmail = string.Empty;
            taxDataEntity.FaWeb = string.Empty;
            taxDataEntity.SteuerNr = string.Empty;
            taxDataEntity.SteuerId = string.Empty;
            // Minus one marks an unset numeric field, here and in the other int columns below.
            taxDataEntity.BundesLand = -1;
            taxDataEntity.DatWVonJahr = DateTime.Now;
            taxDataEntity.DatWBisJahr = DateTime.Now;
            taxDataEntity.DatEndElsSend = DateTime.Now;
            taxDataEntity.VonMonat = -1;
            taxDataEntity.BisMonat = -1;
            taxDataEntity.IsKorrektur = false;
            taxDataEntity.IsKennz39ToSend = false;
            taxDataEntity.DatLiefTransfHead = string.Empty;
            taxDataEntity.DatLiefNuDaHead = string.Empty;
            taxDataEntity.DatLiefName = string.Empty;
            taxDataEntity.DatLiefStrasse = string.Empty;
            taxDataEntity.DatLiefPlz = string.Empty;
            taxDataEntity.DatLiefOrt = string.Empty;
            taxDataEntity.DatLiefTel = string.Empty;
            taxDataEntity.DatLiefEmail = string.Empty;
            taxDataEntity.DatLiefWeb = string.Empty;
            taxDataEntity.DatSendName = string.Empty;
            taxDataEntity.DatSendStrasse = string.Empty;
            taxDataEntity.DatSendPlz = string.Empty;
            taxDataEntity.DatSendOrt = string.Empty;
            taxDataEntity.DatSendTel = string.Empty;
            taxDataEntity.DatSendEmail = string.Empty;
            taxDataEntity.DatSendWeb = string.Empty;
            taxDataEntity.Zeitraum = -1;
            taxDataEntity.Ident = string.Empty;
            // An empty Status is what later makes WriteSingleTaxDataCaseToDbNet set it to "Ready".
            taxDataEntity.Status = string.Empty;
            taxDataEntity.SendAfterGuid = string.Empty;
            taxDataEntity.DateSupplied = DateTime.Now;
            taxDataEntity.DateDelivered = DateTime.Now;
            taxDataEntity.DateElstam = DateTime.Now;
            taxDataEntity.UserIdAuthor = string.Empty;
            taxDataEntity.UserIdSender = string.Empty;
            taxDataEntity.Materialnummer = string.Empty;
            taxDataEntity.IsProducerTest = false;
            taxDataEntity.IsTest = false;
            taxDataEntity.IsRepetition = false;
            taxDataEntity.IsCorrection = false;
            taxDataEntity.IsToAssignAsSended = false;
            taxDataEntity.IsTransferRefund = false;
            taxDataEntity.IsRecallDebtOrder = false;
            taxDataEntity.TaxType = string.Empty;
            taxDataEntity.Year = -1;
            taxDataEntity.Code = -1;
            taxDataEntity.FedTaxNr = string.Empty;
            taxDataEntity.TaxIdentNr = string.Empty;
            taxDataEntity.CompanyGuid = string.Empty;
            // Stays at the current time unless the client supplies a parsable billing date.
            taxDataEntity.DateAbrech = DateTime.Now;
            taxDataEntity.EricTransferHandle = string.Empty;
            taxDataEntity.HideTaxCase = false;
            taxDataEntity.EricReturnCode = -1;
            taxDataEntity.ReserveText1 = string.Empty;
            taxDataEntity.ReserveText2 = string.Empty;
            taxDataEntity.ReserveText3 = string.Empty;
            taxDataEntity.ReserveInt1 = -1;
            taxDataEntity.ReserveInt2 = -1;
            taxDataEntity.ReserveInt3 = -1;
            taxDataEntity.ReserveDate1 = DateTime.Now;
            taxDataEntity.ReserveDate2 = DateTime.Now;
            taxDataEntity.ReserveDate3 = DateTime.Now;
            taxDataEntity.ReserveBool1 = false;
            taxDataEntity.ReserveBool2 = false;
            taxDataEntity.ReserveBool3 = false;
        }

        /// <summary>
        /// Clears every blob column, so a new case starts with no data, result, protocol or PDF
        /// content.
        /// </summary>
        private void InitBlobDataEntity(BlobDataEntity blobDataEntity)
        {
            blobDataEntity.Data = null;
            blobDataEntity.Result = null;
            blobDataEntity.Protocol = null;
            blobDataEntity.Employees = null;
            blobDataEntity.PdfProtocol = null;
            blobDataEntity.ElstamListenabhBest = null;
            blobDataEntity.PdfInfoProtocol = null;
            blobDataEntity.SendCaseCertificateCharacteristics = null;
            blobDataEntity.ReserveBlob1 = null;
            blobDataEntity.ReserveBlob2 = null;
            blobDataEntity.ReserveBlob3 = null;
        }

        /// <summary>
        /// Copies client, header and case data onto both entities and serializes the case into the
        /// blob. Returns the tax-data row's guid.
        /// </summary>
        private Guid WriteSingleTaxDataCaseToDbNet(TaxDataEntity taxDataEntity, BlobDataEntity blobDataEntity, IClientInfo clientInfo, object elsterData)
        {
            // The same object must implement both IElsterTaxCase and IElsterMain, and must carry a
            // transfer header; otherwise an ArgumentException is thrown.
            IElsterTaxCase elsterTaxCase = elsterData as IElsterTaxCase;
            if (elsterTaxCase == null)
            {
                throw new ArgumentException("WriteSingleTaxDataCaseToDbNet: elsterData does not support IElsterTaxCase");
            }

            IElsterMain elsterMain = elsterData as IElsterMain;
            if (elsterMain == null)
            {
                throw new ArgumentException("WriteSingleTaxDataCaseToDbNet: elsterData does not support IElsterMain");
            }

            IElsterTransferHeader transferHeader = elsterMain.TransferHeader;
            if (transferHeader == null)
            {
                throw new ArgumentException("WriteSingleTaxDataCaseToDbNet: elsterData does not support IElsterTransferHeader");
            }

            // A guid is created only when the row has none, and the same string is put on the
            // blob's TaxDataGuid; GetTaxData relies on this link to find the blob.
            if (string.IsNullOrEmpty(taxDataEntity.Guid))
            {
                string guid = Guid.NewGuid().ToString();
                taxDataEntity.Guid = guid;
                blobDataEntity.TaxDataGuid = guid;
            }

            taxDataEntity.Version = "2.0";
            taxDataEntity.Creator = "ElsterController";
            taxDataEntity.PgmId = clientInfo.ProductInfo.PgmId;
            taxDataEntity.AppTitle = clientInfo.ProductInfo.AppTitle;
            taxDataEntity.Testmerker = Helper.GetTestmerker(elsterTaxCase.TaxType);
            taxDataEntity.TransferTicket = transferHeader.TransferTicket;
            taxDataEntity.FirmaId = clientInfo.FirmaId.ToString(CultureInfo.CurrentCulture);
            taxDataEntity.CompanyGuid = clientInfo.FirmaGuid.ToString();
            taxDataEntity.Firma1 = clientInfo.Firma1;
            taxDataEntity.Firma2 = clientInfo.Firma2;
            taxDataEntity.Strasse = clientInfo.Strasse;
            taxDataEntity.Plz = clientInfo.Plz;
            taxDataEntity.Ort = clientInfo.Ort;
            taxDataEntity.Tel = clientInfo.Telefon;
            taxDataEntity.Email = clientInfo.Email;
            taxDataEntity.Web = clientInfo.Web;
            // The state is first mapped to a federal tax district, which is then combined with the
            // formatted tax number to look up the tax office.
            int bundesFinanzBezirk = TaxNr.GetBundesFinanzBezirk(clientInfo.Bundesland);
            taxDataEntity.SteuerNr = Lannetra.Components.ElsterUtilities.Helper.FormatTaxNr(clientInfo.SteuerNr);
            ITaxOfficeData taxOfficeData = TaxNr.GetFinanzamtDaten(TaxNr.GetBundesFinanzamtNr(bundesFinanzBezirk, taxDataEntity.SteuerNr));
            // When no tax office is found, the four tax-office fields keep their empty
            // placeholders.
            if (taxOfficeData != null)
            {
                taxDataEntity.FaName = taxOfficeData.TaxOfficeName;
                taxDataEntity.FaStrasse = taxOfficeData.Street;
                taxDataEntity.FaPlz = taxOfficeData.ZipCode;
                taxDataEntity.FaOrt = taxOfficeData.Town;
            }
            taxDataEntity.BundesLand = clientInfo.Bundesland;
            taxDataEntity.DatWVonJahr = clientInfo.WirtschaftsjahrVon;
            taxDataEntity.DatWBisJahr = clientInfo.WirtschaftsjahrBis;
            DateTime tempDateAbrech;
            // Only an eight-digit year-month-day string in invariant culture is accepted; anything
            // else leaves the placeholder time from InitTaxDataEntity.
            if (DateTime.TryParseExact(clientInfo.DateAbrech, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDateAbrech))
            {
                taxDataEntity.DateAbrech = tempDateAbrech;
            }
            taxDataEntity.IsKorrektur = elsterTaxCase.IsCorrection;
            // The same data supplier value goes into both the transfer-header field and the
            // payload-header field.
            taxDataEntity.DatLiefTransfHead = clientInfo.DatenLieferant;
            taxDataEntity.DatLiefNuDaHead = clientInfo.DatenLieferant;
            taxDataEntity.FedTaxNr = GetFederalTaxNr(clientInfo.SteuerNr, clientInfo.Bundesland);
            taxDataEntity.Ident = transferHeader.HerstellerId;
            // After InitTaxDataEntity, Status is empty, so a new case always becomes "Ready"; a
            // value of "default" in any letter case is treated the same way.
            if (string.IsNullOrEmpty(taxDataEntity.Status) || taxDataEntity.Status.ToLower() == "default")
            {
                taxDataEntity.Status = "Ready";
            }

            taxDataEntity.DateSupplied = DateTime.Now;
            taxDataEntity.UserIdAuthor = clientInfo.UserIdAuthor;
            // The test flag comes from the provider, not from the case, and matches the flag that
            // exempts a case from the duplicate check.
            taxDataEntity.IsTest = clientInfo.Provider.TestmerkerSetByApp;
            taxDataEntity.IsCorrection = elsterTaxCase.IsCorrection;
            // The tax type is stored in the string form used by the duplicate query and by
            // GetTaxData.
            taxDataEntity.TaxType = TaxTypeAsString(elsterTaxCase.TaxType);
            taxDataEntity.Year = elsterTaxCase.Year;
            taxDataEntity.Code = elsterTaxCase.Code;
            // Only the first payload block's ticket is stored; a case with no payload blocks fails
            // here with an index error.
            taxDataEntity.NutzdatenTicket = elsterMain.NutzdatenBlockList[0].NutzdatenHeader.NutzdatenTicket;
            // The blob holds the case's sending serialization; GetTaxData later turns these bytes
            // back into a string and parses them.
            blobDataEntity.Data = StringUtil.StringToByteArray(elsterTaxCase.SerializeSending());
            // Result and protocol are copied only when extended info exists and each text is
            // non-null; otherwise the blob columns stay null.
            if (clientInfo.TaxCaseExtendedInfo != null)
            {
                ITaxCaseExtendedInfo taxCaseExtendedInfo = clientInfo.TaxCaseExtendedInfo;
                if (taxCaseExtendedInfo.Result != null)
                {
                    blobDataEntity.Result = StringUtil.StringToByteArray(taxCaseExtendedInfo.Result);
                }

                if (taxCaseExtendedInfo.Protocol != null)
                {
                    blobDataEntity.Protocol = StringUtil.StringToByteArray(taxCaseExtendedInfo.Protocol);
                }
            }
            return new Guid(taxDataEntity.Guid);
        }

        /// <summary>
        /// Throws an ElsterException (code 7) when a matching case already exists in a blocking
        /// status; otherwise it returns without effect. Test cases and corrections are never
        /// checked.
        /// </summary>
        private void IsTaxCaseDuplexNet(IClientInfo clientInfo, IElsterTaxCase elsterTaxCase)
        {
            string taxTypeString = TaxTypeAsString(elsterTaxCase.TaxType);
            string federalTaxNr = GetFederalTaxNr(clientInfo.SteuerNr, clientInfo.Bundesland);
            string taxIdentNr = elsterTaxCase.TaxIdentNr;
            int year = elsterTaxCase.Year;
            int code = elsterTaxCase.Code;
            bool testCase = clientInfo.Provider.TestmerkerSetByApp;
            bool correction = elsterTaxCase.IsCorrection;
            try
            {
                // Test cases and corrections skip the duplicate query entirely.
                if (!testCase && !correction)
                {
                    QueryEntityAccessor<TaxDataDuplexQueryEntity> taxDataDuplexAccessor = new QueryEntityAccessor<TaxDataDuplexQueryEntity>();
                    // A possible duplicate shares tax type, federal tax number, code and year;
                    // code and year are passed as current-culture strings.
                    SqlParameterCollection possibleDuplexParameters = new SqlParameterCollection
                    {
                        new SqlParameter(TaxDataDuplexQueryEntity.Parameters.TAXTYPE, taxTypeString),
                        new SqlParameter(TaxDataDuplexQueryEntity.Parameters.FEDTAXNR, federalTaxNr),
                        new SqlParameter(TaxDataDuplexQueryEntity.Parameters.CODE, code.ToString(CultureInfo.CurrentCulture)),
                        new SqlParameter(TaxDataDuplexQueryEntity.Parameters.YEAR, year.ToString(CultureInfo.CurrentCulture)),
                    };
                    IList<TaxDataDuplexQueryEntity> possibleDuplex = taxDataDuplexAccessor.LoadEntities(possibleDuplexParameters, TaxDataDuplexQueryEntity.Selects.SelectDuplex);
                    if (possibleDuplex.Count > 0)
                    {
                        string guids = string.Empty;
                        // The guids of all matching cases come back as one comma-separated string,
                        // which is split below; the tax identification number is part of this
                        // lookup but not of the first query.
                        ExecGetTaxCaseGuidFromDistinctIdentifiers(GetTaxTypeFromTaxTypeString(taxTypeString), year, code, federalTaxNr, taxIdentNr, out guids);
                        string[] guidArray = guids.Split(',');
                        ElsterDbDeclarations.StatusIDs statusCode = ElsterDbDeclarations.StatusIDs.Default;
                        string statusText = string.Empty;
                        // Only the listed tax types can block; any other tax type passes even when
                        // matches exist.
                        switch (taxTypeString)
                        {
                            case "LStB":
                                {
                                    foreach (string guid in guidArray)
                                    {
                                        ExecGetStatus(guid, ref statusCode, ref statusText);
                                        // For wage tax certificates, only a case still waiting to
                                        // be sent (Ready) blocks a new one.
                                        if (statusCode == ElsterDbDeclarations.StatusIDs.Ready)
                                        {
                                            throw new ElsterException(string.Format("Es befindet sich bereits eine Lohnsteuerbescheinigung für {0} {1}. Versenden oder löschen Sie diese zunächst.", Naming.GetZeitraum(GetElsterTaxType(GetTaxTypeFromTaxTypeString(taxTypeString)), code.ToString(CultureInfo.InvariantCulture), year), GetOutputBasketName()), 7);
                                        }
                                    }
                                }

                                break;
                            case "LStA":
                            case "UStVA":
                            case "UStDV":
                            case "UstE":
                                {
                                    foreach (string guid in guidArray)
                                    {
                                        ExecGetStatus(guid, ref statusCode, ref statusText);
                                        // For these return types, a case that is Ready or already
                                        // Accepted blocks a new one.
                                        if (statusCode == ElsterDbDeclarations.StatusIDs.Ready || statusCode == ElsterDbDeclarations.StatusIDs.Accepted)
                                        {
                                            throw new ElsterException(string.Format("Eine “{0}“ für diesen Zeitraum wurde bereits gesendet oder liegt {1}.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?", GetTaxTypeName(taxTypeString), GetOutputBasketName()), 7);
                                        }
                                    }
                                }

                                break;
                        }
                    }
                }
            }
            catch (ElsterException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure during the query is reported as an installation error with its
                // own code.
                throw new ElsterException(string.Format("Fehlerhafte Installation: '{0}'", ex.Message), -2147220992);
            }
        }
        #endregion

        #region Status
        /// <summary>
        /// Looks up a case's status string by guid and converts it with GetStatusEnum; when no row
        /// matches, an empty string is converted.
        /// </summary>
        public ElsterDbDeclarations.StatusIDs GetStatus(System.Guid guid)
        {
            CheckIfObjectIsDisposed();
            string statusString = string.Empty;
            using (new EntityContextScope(this.SqLiteEntityContext))
            {
                QueryEntityAccessor<StatusQueryEntity> statusQueryAccessor = new QueryEntityAccessor<StatusQueryEntity>();
                // The Guid value itself is passed as the parameter here, whereas GetTaxData passes
                // the guid's string form.
                SqlParameterCollection statusWhereParameters = new SqlParameterCollection { new SqlParameter(StatusQueryEntity.Parameters.GUID, guid) };
                StatusQueryEntity statusQueryEntity;
                if (statusQueryAccessor.TryLoadEntity(statusWhereParameters, StatusQueryEntity.Selects.SelectStatus, out statusQueryEntity))
                {
                    statusString = statusQueryEntity.Status;
                }
            }

            return GetStatusEnum(statusString);
        }

        /// <summary>
        /// Looks up the stored tax-type string by guid and maps it to ElsterTaxType through the
        /// internal tax-type enum. When no row matches, an empty string is mapped.
        /// </summary>
        public ElsterTaxType GetTaxType(System.Guid guid)
        {
            CheckIfObjectIsDisposed();
            string taxTypeString = string.Empty;
            using (new EntityContextScope(this.SqLiteEntityContext))
            {
                QueryEntityAccessor<TaxTypeQueryEntity> taxTypeQueryAccessor = new QueryEntityAccessor<TaxTypeQueryEntity>();
                SqlParameterCollection taxTypeWhereParameters = new SqlParameterCollection { new SqlParameter(TaxTypeQueryEntity.Parameters.GUID, guid) };
                TaxTypeQueryEntity taxTypeQueryEntity;
                if (taxTypeQueryAccessor.TryLoadEntity(taxTypeWhereParameters, TaxTypeQueryEntity.Selects.SelectTaxType, out taxTypeQueryEntity))
                {
                    taxTypeString = taxTypeQueryEntity.TaxType;
                }
            }

            return GetElsterTaxType(GetTaxTypeFromTaxTypeString(taxTypeString));
        }

        /// <summary>
        /// Returns whatever ExecGetField writes for the "PdfProtocol2" field of this case, starting
        /// from an empty string.
        /// </summary>
        public string GetPdf(System.Guid guid)
        {
            string pdf = string.Empty;
            ExecGetField(guid.ToString(), "PdfProtocol2", ref pdf);
            return pdf;
        }

        /// <summary>
        /// Rebuilds a stored case as a deserialized object. Returns null for Guid.Empty, and also
        /// when the tax-data row or its blob row is missing.
        /// </summary>
        public object GetTaxData(System.Guid guid)
        {
            object elsterTaxCase = null;
            if (guid != System.Guid.Empty)
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    QueryEntityAccessor<TaxDataQueryEntity> taxDataAccessor = new QueryEntityAccessor<TaxDataQueryEntity>();
                    SqlParameterCollection taxDataParameters = new SqlParameterCollection { new SqlParameter(TaxDataQueryEntity.Parameters.GUID, guid.ToString()) };

                    QueryEntityAccessor<BlobDataQueryEntity> blobDataAccessor = new QueryEntityAccessor<BlobDataQueryEntity>();
                    SqlParameterCollection blobDataParameters = new SqlParameterCollection { new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, guid.ToString()) };

                    TaxDataQueryEntity taxDataQueryEntity;
                    BlobDataQueryEntity blobDataQueryEntity;
                    // Both rows must exist; the blob is found through the TaxDataGuid link set
                    // when the case was written.
                    if (taxDataAccessor.TryLoadEntity(taxDataParameters, TaxDataQueryEntity.Selects.Default, out taxDataQueryEntity)
                        && blobDataAccessor.TryLoadEntity(blobDataParameters, BlobDataQueryEntity.Selects.Default, out blobDataQueryEntity))
                    {
                        ElsterDbDeclarations.TaxType taxType = GetTaxTypeFromTaxTypeString(taxDataQueryEntity.TaxType);
                        string xml = StringUtil.ByteArrayToString(blobDataQueryEntity.Data);
                        // Any text before the root element is cut off. At position 0 there is
                        // nothing to cut, and when "<Elster" is absent (-1) the string is kept
                        // whole.
                        int xmlPos = xml.IndexOf("<Elster", StringComparison.CurrentCulture);
                        if (xmlPos > 0)
                        {
                            xml = xml.Substring(xmlPos);
                        }

                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(xml);
                        // With the prefix removed, FirstChild is the root element. All its
                        // attributes are replaced by a single default namespace, so the stored
                        // namespace never reaches the deserializer.
                        if (xmlDocument.FirstChild.Attributes != null)
                        {
                            xmlDocument.FirstChild.Attributes.RemoveAll();
                            XmlAttribute attribute = xmlDocument.CreateAttribute("xmlns");
                            attribute.InnerText = @"http://www.elster.de/elsterxml/schema/v11";
                            if (xmlDocument.FirstChild.Attributes != null)
                            {
                                xmlDocument.FirstChild.Attributes.Append(attribute);
                            }
                            xml = xmlDocument.OuterXml;
                        }

                        Type raw;
                        // Sales tax and wage tax returns inspect the XML to pick their schema
                        // type; wage tax certificates always use the Lstb Elster type; any other
                        // tax type throws NotSupportedException.
                        switch (taxType)
                        {
                            case ElsterDbDeclarations.TaxType.UstVa:
                            case ElsterDbDeclarations.TaxType.UstDv:
                                raw = UstaSchema.GetTypeOfXml(xml);
                                break;
                            case ElsterDbDeclarations.TaxType.LstA:
                                raw = LstaSchema.GetTypeOfXml(xml);
                                break;
                            case ElsterDbDeclarations.TaxType.LstB:
                                raw = typeof(Lannetra.Components.ElsterXmlLibrary.Lstb.Elster);
                                break;
                            default:
                                throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "DataToolsNet::GetTaxData TaxType not supported {0}", taxDataQueryEntity.TaxType));
                        }

                        // The normalized XML is streamed into the deserializer as the type chosen
                        // above.
                        using (Stream stream = Helper.GetStream(xml))
                        {
                            elsterTaxCase = SerializationService.Deserialize(stream, raw);
                        }
                    }
                }
            }
            return elsterTaxCase;
        }

        /// <summary>
        /// Converts the tax type to the string stored in the database. Each listed member maps to a
        /// fixed string; any other member keeps its ToString name.
        /// </summary>
        public string TaxTypeAsString(ElsterTaxType taxType)
        {
            string taxTypeString = taxType.ToString();
            switch (taxType)
            {
                case ElsterTaxType.UStDV:
                    taxTypeString = "UStDV";
                    break;
                case ElsterTaxType.EStE:
                    taxTypeString = "EStE";
                    break;
                case ElsterTaxType.Zm:
                    taxTypeString = "Zm";
                    break;
                case ElsterTaxType.LStB:
                    taxTypeString = "LStB";
                    break;
                case ElsterTaxType.UStVA:
                    taxTypeString = "UStVA";
                    break;
                case ElsterTaxType.LStA:
                    taxTypeString = "LStA";
                    break;
                case ElsterTaxType.ElstamUm:
                    taxTypeString = "ElstamUm";
                    break;
                case ElsterTaxType.ElstamAenListAbh:
                    taxTypeString = "ElstamAenListAbh";
                    break;
                case ElsterTaxType.UstE:
                    taxTypeString = "UstE";
                    break;
                case ElsterTaxType.ElstamAb:
                    taxTypeString = "ElstamAb";
                    break;
                case ElsterTaxType.Ebilanz:
                    taxTypeString = "Ebilanz";
                    break;
                case ElsterTaxType.EueR:
                    taxTypeString = "EueR";
                    break;
                case ElsterTaxType.ElstamAn:
                    taxTypeString = "ElstamAn";
                    break;
            }

            return taxTypeString;
        }
        #endregion
    }
}
