/*
 * Creates tax-case records in a SQLite entity store, queues them for sending, and reads status,
 * tax type, PDF and payload back by guid. ExecCreateTaxData passes the case to AddTaxDataNet. That
 * method checks the type, then runs the duplicate check and CheckJahressperren; if either throws
 * an ElsterException, Callback decides whether to continue. It then fills a new TaxDataEntity with
 * defaults (InitTaxDataEntity) and overwrites them from the client and the case
 * (WriteSingleTaxDataCaseToDbNet) inside one transaction. A non-empty guid can then be added to
 * the send-cases table, which also bumps the send counter in the general record. GetTaxData
 * rebuilds an object from the stored bytes, after forcing the root namespace and picking a target
 * type by tax type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUtilities;
using Valvavel.Core.Persistence;
using Helper = Lannetra.Components.ElsterObjects.Helper;
using Lannetra.Components.Elster.DbUtilities;

namespace Tallatix.Elster.DataServer
{
    /// <summary>
    /// Builds on DataTools: SqLiteEntityContext, Callback, the Elsdat tax type strings and the
    /// status texts used here are not declared in this class.
    /// </summary>
    public class DataToolsNet : DataTools
    {
        /// <summary>
        /// Create and possibly save a  new dataset with the specified IElsterTaxCase.
        /// 
        /// </summary>
        /// <param name="clientInfo">Provider and general user data</param>
        /// <param name="elsterData">ElsterTaxCase details as serializable C# objects.</param>
        /// <param name="addToSendList">Add the dataset to the send queue</param>
        /// <returns>global id of transfer</returns>
        /// <exception cref="T:Tallatix.Elster.DataServer.ElsterException"></exception>
        public Guid ExecCreateTaxData(IClientInfo clientInfo, object elsterData, bool addToSendList)
        {
            // The disposal check runs before any database work, so a disposed instance neither
            // writes nor queues anything.
            this.CheckIfObjectIsDisposed();
            // Guid.Empty comes back when elsterData is null, or when Callback returned false after
            // a validation error.
            Guid guid = this.AddTaxDataNet(clientInfo, elsterData);
            // An empty guid means no record was written, so nothing is queued. For example, with
            // addToSendList true and a callback that rejected a duplicate, the method returns
            // Guid.Empty and leaves the send list untouched.
            if (addToSendList && !(guid == Guid.Empty))
                this.AddGuidToSendCasesNet(guid);
            return guid;
        }
        /// <summary>Set a newly created transmission case as "ready to send".</summary>
        /// <param name="newGuid">Global id of the new transmission case</param>
        public void AddGuidToSendCasesNet(Guid newGuid)
        {
            try
            {
                // The row counts only if transactionScope.Complete is reached inside both scopes.
                // An exception before it leaves the transaction uncompleted.
                using (new EntityContextScope(SqLiteEntityContext))
                {
                    EntityAccessor<SendCasesEntity> entityAccessor1 = new EntityAccessor<SendCasesEntity>();
                    using (EntityTransactionScope transactionScope = new EntityTransactionScope())
                    {
                        // The guid is stored in its string form, the same form GetTaxData later
                        // queries with.
                        entityAccessor1.New().Guid = newGuid.ToString();
                        transactionScope.Complete();
                    }
                }
                // Runs after the send-case scope is disposed, so the counter update opens its own
                // context and transaction.
                this.IncrementNrOfSendCases();
            }
            catch (Exception ex)
            {
                // Any failure is wrapped here, including the ElsterException thrown by
                // IncrementNrOfSendCases. The message therefore nests the inner message, and the
                // outer error code replaces the inner one.
                throw new ElsterException(string.Format("Improper writing of guid: {0}!", ex.Message), -2147220975);
            }
        }
        /// <summary>
        /// Increment the internal counter of send cases in the general element.
        /// </summary>
        /// <exception cref="T:Tallatix.Elster.DataServer.ElsterException"></exception>
        protected void IncrementNrOfSendCases()
        {
            try
            {
                // Runs before loading, so the count check below sees the list as it is after
                // cleanup.
                this.CleanupGeneralList();
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    EntityAccessor<GeneralEntity> entityAccessor1 = new EntityAccessor<GeneralEntity>();
                    IList<GeneralEntity> entities = entityAccessor1.LoadEntities();
                    using (EntityTransactionScope transactionScope = new EntityTransactionScope())
                    {
                        // Exactly one general row is reused. With zero rows, or with two or more,
                        // a new row is created instead, and its counter is the one changed.
                        GeneralEntity generalEntity = entities.Count == 1 ? entities[0] : entityAccessor1.New();
                        long? sendCase = generalEntity.SendCase;
                        // The increment only works on a value that is already set. For example, 4
                        // becomes 5, but null stays null, so this method never starts a counter
                        // that was never set.
                        generalEntity.SendCase = sendCase.HasValue ? new long?(sendCase.Value + 1L) : new long?();
                        transactionScope.Complete();
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps every failure, including those from CleanupGeneralList, in an
                // ElsterException with a fixed error code.
                throw new ElsterException(string.Format("Illegal send case number serialization: {0}!", ex.Message), -2147220988);
            }
        }

        /// <summary>
        /// Add a new tax data record to the database.
        /// </summary>
        /// <param name="clientInfo">Provider and general user data</param>
        /// <param name="elsterData">ElsterTaxCase</param>
        private Guid AddTaxDataNet(IClientInfo clientInfo, object elsterData)
        {
            // A null elsterData returns Guid.Empty without touching the database.
            Guid guid = Guid.Empty;
            if (elsterData != null)
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    // The type check sits outside the try below, so this ElsterException is never
                    // offered to Callback and always reaches the caller.
                    if (!(elsterData is IElsterTaxCase modelInstance))
                    {
                        throw new ElsterException("AddTaxDataNet: elsterData is not of type IElsterTaxCase", (int)ErrorCode.InvalidParameter);
                    }
                    try
                    {
                        // Throws an ElsterException with DuplexDataCase when an earlier case with
                        // the same identifiers is still Ready (or Accepted, for most types). The
                        // year-lock check follows only if no duplicate was found.
                        this.IsTaxCaseDuplexNet(clientInfo, modelInstance);
                        ElsterTaxType taxType = modelInstance.TaxType;
                        this.CheckJahressperren(this.TaxTypeAsString(taxType), modelInstance.Year);
                    }
                    catch (ElsterException ex)
                    {
                        // When Callback returns false, creation is aborted with Guid.Empty. When
                        // Callback is null or returns true, the error is dropped and the record is
                        // still created. Exceptions other than ElsterException are not caught
                        // here.
                        if (this.Callback != null && !this.Callback(ex))
                            return Guid.Empty;
                    }
                    
                    // The entity is created before the transaction opens. The defaults and values
                    // are set inside the transaction, so they are committed together with the
                    // Complete call.
                    var t = new EntityAccessor<TaxDataEntity>().New();
                    TaxDataEntity taxData = t;
                    using (EntityTransactionScope transactionScope = new EntityTransactionScope())
                    {
                        // Defaults come first so that every field the write step does not set has
                        // a defined value. Examples are VonMonat and BisMonat, which stay at -1
                        // for records created here.
                        this.InitTaxDataEntity(taxData);
                        // The returned guid is the one stored on the entity, which
                        // WriteSingleTaxDataCaseToDbNet generates because InitTaxDataEntity left
                        // it empty.
                        guid = this.WriteSingleTaxDataCaseToDbNet(taxData, clientInfo, elsterData);
                        transactionScope.Complete();
                    }
                }
            }
            return guid;
        }
        /// <summary>
        /// Initialize the essential entries of a InextElsterTax dataset.
        /// </summary>
        /// <param name="taxDataEntity">The dataset to be initialized</param>
        private void InitTaxDataEntity(TaxDataEntity taxDataEntity)
        {
            // Strings start empty rather than null, and most flags start false rather than unset.
            // The write step replaces only part of these values.
            taxDataEntity.BisMonat = new long?(-1L);
            taxDataEntity.VonMonat = new long?(-1L);
            taxDataEntity.AppTitle = string.Empty;
            taxDataEntity.BundesLand = new long?(0L);
            taxDataEntity.Code = new long?();
            taxDataEntity.Creator = string.Empty;
            taxDataEntity.DatEndElsSend = new DateTime?();
            taxDataEntity.DatLiefEmail = string.Empty;
            taxDataEntity.DatLiefName = string.Empty;
            taxDataEntity.DatLiefNuDaHead = string.Empty;
            taxDataEntity.DatLiefOrt = string.Empty;
            taxDataEntity.DatLiefPlz = string.Empty;
            taxDataEntity.DatLiefStrasse = string.Empty;
            taxDataEntity.DatLiefTel = string.Empty;
            taxDataEntity.DatLiefTransfHead = string.Empty;
            taxDataEntity.DatLiefWeb = string.Empty;
            taxDataEntity.DatSendEmail = string.Empty;
            taxDataEntity.DatSendName = string.Empty;
            taxDataEntity.DatSendOrt = string.Empty;
            taxDataEntity.DatSendPlz = string.Empty;
            taxDataEntity.DatSendStrasse = string.Empty;
            taxDataEntity.DatSendTel = string.Empty;
            taxDataEntity.DatSendWeb = string.Empty;
            taxDataEntity.DatWBisJahr = new DateTime?();
            taxDataEntity.DatWVonJahr = new DateTime?();
            taxDataEntity.Data = null;
            taxDataEntity.DateDelivered = new DateTime?();
            // Set again in the write step, so the stored time is the later of the two.
            taxDataEntity.DateSupplied = new DateTime?(DateTime.Now);
            taxDataEntity.IsRecallDebtOrder = new bool?();
            taxDataEntity.EStTeleNummer = string.Empty;
            taxDataEntity.Email = string.Empty;
            taxDataEntity.Employees = null;
            taxDataEntity.FaEmail = string.Empty;
            taxDataEntity.FaName = string.Empty;
            taxDataEntity.FaOrt = string.Empty;
            taxDataEntity.FaPlz = string.Empty;
            taxDataEntity.FaStrasse = string.Empty;
            taxDataEntity.FaTel = string.Empty;
            taxDataEntity.FaWeb = string.Empty;
            taxDataEntity.FedTaxNr = string.Empty;
            taxDataEntity.Firma1 = string.Empty;
            taxDataEntity.Firma2 = string.Empty;
            taxDataEntity.FirmaId = string.Empty;
            // Left empty on purpose: the write step only generates a new guid when this field is
            // null or empty.
            taxDataEntity.Guid = string.Empty;
            taxDataEntity.Ident = string.Empty;
            taxDataEntity.IsCorrection = new bool?(false);
            taxDataEntity.IsKennz39ToSend = new bool?(false);
            taxDataEntity.IsKorrektur = new bool?(false);
            taxDataEntity.IsProducerTest = new bool?(false);
            taxDataEntity.IsRecallDebtOrder = new bool?(false);
            taxDataEntity.IsRepetition = new bool?(false);
            taxDataEntity.IsTest = new bool?(false);
            taxDataEntity.IsToAssignAsSended = new bool?(false);
            taxDataEntity.IsTransferRefund = new bool?(false);
            taxDataEntity.NameSpace1 = string.Empty;
            taxDataEntity.NutzdatenTicket = string.Empty;
            taxDataEntity.Ort = string.Empty;
            taxDataEntity.PdfProtocol = null;
            taxDataEntity.PgmId = string.Empty;
            taxDataEntity.PgmName = string.Empty;
            taxDataEntity.Plz = string.Empty;
            taxDataEntity.Preview = new bool?(false);
            taxDataEntity.Printform = string.Empty;
            taxDataEntity.Protocol = null;
            taxDataEntity.RegPath = string.Empty;
            taxDataEntity.ReserveBlob1 = null;
            taxDataEntity.ReserveBlob2 = null;
            taxDataEntity.ReserveBlob3 = null;
            taxDataEntity.ReserveFlag1 = new bool?(false);
            taxDataEntity.ReserveFlag2 = new bool?(false);
            taxDataEntity.ReserveFlag3 = new bool?(false);
            taxDataEntity.ReserveInt1 = new long?();
            taxDataEntity.ReserveInt2 = new long?();
            taxDataEntity.ReserveInt3 = new long?();
            taxDataEntity.ReserveText1 = string.Empty;
            taxDataEntity.ReserveText2 = string.Empty;
            taxDataEntity.ReserveText3 = string.Empty;
            taxDataEntity.Result = null;
            taxDataEntity.SendAfterGuid = string.Empty;
            // The write step replaces this with StatusTxtReady only when the status is empty or
            // reads "default" in any casing.
            taxDataEntity.Status = StatusTxtDefault;
            taxDataEntity.SteuerId = string.Empty;
            taxDataEntity.SteuerNr = string.Empty;
            taxDataEntity.Strasse = string.Empty;
            taxDataEntity.TaxIdentNr = string.Empty;
            taxDataEntity.TaxType = string.Empty;
            taxDataEntity.Tel = string.Empty;
            taxDataEntity.Testmerker = string.Empty;
            taxDataEntity.TransferTicket = string.Empty;
            taxDataEntity.UserIdAuthor = string.Empty;
            taxDataEntity.UserIdSender = string.Empty;
            taxDataEntity.Version = ProviderVersion;
            taxDataEntity.Web = string.Empty;
            taxDataEntity.Year = new long?();
            taxDataEntity.Zeitraum = new long?();
        }
        /// <summary>
        /// Write a single tax data case to the database.
        /// This method defines the default values and serializes the command itself in 
        /// binary form.
        /// </summary>
        /// <param name="taxDataEntity">New dataset</param>
        /// <param name="clientInfo">General information about user and provider.</param>
        /// <param name="elsterData">Tax data to be sent.</param>
        private Guid WriteSingleTaxDataCaseToDbNet(TaxDataEntity taxDataEntity, IClientInfo clientInfo, object elsterData)
        {
            // All three casts fail with ArgumentException rather than ElsterException.
            // AddTaxDataNet does not catch it, so the transaction is never completed.
            if (!(elsterData is IElsterTaxCase elsterData1))
                throw new ArgumentException("WriteSingleTaxDataCaseToDbNet: elsterData does not support IElsterTaxCase");
            if (!(elsterData is IElsterMain elsterMain))
                throw new ArgumentException("WriteSingleTaxDataCaseToDbNet: elsterData does not support IElsterMain");
            // The transfer header must also implement IElsterTransferHeader, because its ticket
            // and producer id fill TransferTicket and Ident below.
            if (!(elsterMain.TransferHeader is IElsterTransferHeader transferHeader))
                throw new ArgumentException("WriteSingleTaxDataCaseToDbNet: elsterData does not support IElsterTransferHeader");
            // Only an empty guid is replaced, so an entity that already carries a guid keeps it
            // and the same guid is returned.
            if (string.IsNullOrEmpty(taxDataEntity.Guid))
                taxDataEntity.Guid = Guid.NewGuid().ToString();
            taxDataEntity.Version = ProviderVersion;
            taxDataEntity.Creator = "ElsterController";
            taxDataEntity.PgmId = clientInfo.ProductInfo.PgmId;
            taxDataEntity.AppTitle = clientInfo.ProductInfo.AppTitle;
            taxDataEntity.Testmerker = Helper.GetTestmerker(elsterData1.TaxType);
            taxDataEntity.TransferTicket = transferHeader.TransferTicket;
            // FirmaId is formatted with the current culture, so the stored text can differ between
            // machines with different settings.
            taxDataEntity.FirmaId = clientInfo.FirmaId.ToString(CultureInfo.CurrentCulture);
            // The company guid and the accounting date are kept in the generic reserve text
            // columns.
            taxDataEntity.ReserveText1 = clientInfo.FirmaGuid.ToString();
            taxDataEntity.Firma1 = clientInfo.Firma1;
            taxDataEntity.Firma2 = clientInfo.Firma2;
            taxDataEntity.Strasse = clientInfo.Strasse;
            taxDataEntity.Plz = clientInfo.Plz;
            taxDataEntity.Ort = clientInfo.Ort;
            taxDataEntity.Tel = clientInfo.Telefon;
            taxDataEntity.Email = clientInfo.Email;
            taxDataEntity.Web = clientInfo.Web;
            // The tax office is found in three steps: Bundesland to federal district, the
            // formatted tax number, then the office number built from both. If no office is found,
            // the Fa fields keep their empty defaults.
            int bundesFinanzBezirk = TaxNr.GetBundesFinanzBezirk(clientInfo.Bundesland);
            taxDataEntity.SteuerNr = Lannetra.Components.ElsterUtilities.Helper.FormatTaxNr(clientInfo.SteuerNr);
            ITaxOfficeData finanzamtDaten = TaxNr.GetFinanzamtDaten(TaxNr.GetBundesFinanzamtNr(bundesFinanzBezirk, taxDataEntity.SteuerNr));
            if (finanzamtDaten != null)
            {
                taxDataEntity.FaName = finanzamtDaten.TaxOfficeName;
                taxDataEntity.FaStrasse = finanzamtDaten.Street;
                taxDataEntity.FaPlz = finanzamtDaten.ZipCode;
                taxDataEntity.FaOrt = finanzamtDaten.Town;
            }
            taxDataEntity.BundesLand = new long?(clientInfo.Bundesland);
            taxDataEntity.DatWVonJahr = new DateTime?(clientInfo.WirtschaftsjahrVon);
            taxDataEntity.DatWBisJahr = new DateTime?(clientInfo.WirtschaftsjahrBis);
            taxDataEntity.ReserveText2 = clientInfo.DateAbrech;
            // IsKorrektur and IsCorrection both take the case's IsCorrection flag.
            taxDataEntity.IsKorrektur = new bool?(elsterData1.IsCorrection);
            // The same data-provider text goes into both the transfer-header column and the
            // Nutzdaten-header column.
            taxDataEntity.DatLiefTransfHead = clientInfo.DatenLieferant;
            taxDataEntity.DatLiefNuDaHead = clientInfo.DatenLieferant;
            taxDataEntity.FedTaxNr = GetFederalTaxNr(clientInfo.SteuerNr, clientInfo.Bundesland);
            taxDataEntity.Ident = transferHeader.HerstellerId;
            // Replacing the status here means a newly initialized record is stored with the ready
            // status.
            if (string.IsNullOrEmpty(taxDataEntity.Status) || taxDataEntity.Status.ToLower() == "default")
                taxDataEntity.Status = StatusTxtReady;
            taxDataEntity.DateSupplied = new DateTime?(DateTime.Now);
            taxDataEntity.UserIdAuthor = clientInfo.UserIdAuthor;
            // IsTest follows the provider's test flag, the same flag that makes IsTaxCaseDuplexNet
            // skip its duplicate search.
            taxDataEntity.IsTest = new bool?(clientInfo.Provider.TestmerkerSetByApp);
            taxDataEntity.IsCorrection = new bool?(elsterData1.IsCorrection);
            taxDataEntity.TaxType = this.TaxTypeAsString(elsterData1.TaxType);
            taxDataEntity.Year = new long?(elsterData1.Year);
            taxDataEntity.Code = new long?(elsterData1.Code);
            // Takes the ticket from the first Nutzdaten block only, so the list must hold at least
            // one block or indexing fails.
            taxDataEntity.NutzdatenTicket = elsterMain.NutzdatenBlockList[0].NutzdatenHeader.NutzdatenTicket;
            // The payload is stored as the byte form of the serialized string. GetTaxData reverses
            // this with ByteArrayToString.
            taxDataEntity.Data = StringUtil.StringToByteArray(elsterData1.SerializeSending());
            ITaxCaseExtendedInfo caseExtendedInfo = clientInfo.TaxCaseExtendedInfo;
            // Result and Protocol are stored only when extended info is supplied and the value is
            // not null. Otherwise they keep the null set by InitTaxDataEntity.
            if (caseExtendedInfo != null)
            {
                if (caseExtendedInfo.Result != null)
                    taxDataEntity.Result = StringUtil.StringToByteArray(caseExtendedInfo.Result);
                if (caseExtendedInfo.Protocol != null)
                    taxDataEntity.Protocol = StringUtil.StringToByteArray(caseExtendedInfo.Protocol);
            }
            // The guid is parsed back from the stored string, so the returned value matches the
            // database row exactly.
            return new Guid(taxDataEntity.Guid);
        }

        /// <summary>
        /// Test if the corresponding tax data has already be sent before.
        /// </summary>
        /// <param name="clientInfo">Client info</param>
        /// <param name="elsterTaxCase">Tax case to test</param>
        /// <exception cref="T:Tallatix.Elster.DataServer.ElsterException">On duplex</exception>
        private void IsTaxCaseDuplexNet(IClientInfo clientInfo, IElsterTaxCase elsterTaxCase)
        {
            string taxType = this.TaxTypeAsString(elsterTaxCase.TaxType);
            // The federal tax number is built the same way as the FedTaxNr column written for new
            // records, so the duplicate query compares like with like.
            string federalTaxNr = GetFederalTaxNr(clientInfo.SteuerNr, clientInfo.Bundesland);
            string taxIdentNr = elsterTaxCase.TaxIdentNr;
            int year = elsterTaxCase.Year;
            int code = elsterTaxCase.Code;
            bool testSet = clientInfo.Provider.TestmerkerSetByApp;
            bool isCorrection = elsterTaxCase.IsCorrection;
            try
            {
                // Test transmissions and corrections are never checked for duplicates.
                if (!testSet && !isCorrection)
                {
                    QueryEntityAccessor<TaxDataDuplexQueryEntity> accessor = new QueryEntityAccessor<TaxDataDuplexQueryEntity>();
                    // Code and year are passed as text formatted with the current culture.
                    SqlParameterCollection parameters = new SqlParameterCollection
                        {
                            new SqlParameter(TaxDataDuplexQueryEntity.Parameters.TAXTYPE, taxType),
                            new SqlParameter(TaxDataDuplexQueryEntity.Parameters.FEDTAXNR, federalTaxNr),
                            new SqlParameter(TaxDataDuplexQueryEntity.Parameters.CODE, code.ToString(CultureInfo.CurrentCulture)),
                            new SqlParameter(TaxDataDuplexQueryEntity.Parameters.YEAR, year.ToString(CultureInfo.CurrentCulture))
                        };
                    // A match only triggers the status check. Whether it counts as a duplicate
                    // depends on the status of each matching case.
                    if (accessor.LoadEntities(parameters, TaxDataDuplexQueryEntity.Selects.SelectDuplex).Count > 0)
                    {
                        // The matching case guids come back as one comma-separated string.
                        this.ExecGetTaxCaseGuidFromDistinctIdentifiers(GetTaxTypeFromTaxTypeString(taxType), year, code, federalTaxNr, taxIdentNr, out string strTaxCaseGuids);
                        string[] strArray = strTaxCaseGuids.Split(',');
                        // The status variables are reused across iterations. Each ExecGetStatus
                        // call receives the previous case's values by reference.
                        StatusIDs statusIDs = StatusIDs.Default;
                        string statusId = string.Empty;
                        switch (taxType)
                        {
                            // For LStB only a case that is still Ready blocks the new one. The
                            // message includes the period derived from code and year, plus the
                            // output basket name.
                            case ElsdatLstb:
                                foreach (string strGuid in strArray)
                                {
                                    this.ExecGetStatus(strGuid, ref statusIDs, ref statusId);
                                    if (statusIDs == StatusIDs.Ready)
                                        throw new ElsterException(string.Format(DuplexLstbReady, Naming.GetZeitraum(GetElsterTaxType(GetTaxTypeFromTaxTypeString(taxType)), code.ToString(CultureInfo.InvariantCulture), year), this.GetOutputBasketName()), (int)ErrorCode.DuplexDataCase);
                                }
                                break;
                            // For these tax types a case that is Ready or already Accepted blocks
                            // the new one. Other tax types pass even when matches exist.
                            case ElsdatLsta:
                            case ElsdatUstva:
                            case ElsdatUstdv:
                            case ElsdatUstE:
                                foreach (string strGuid in strArray)
                                {
                                    this.ExecGetStatus(strGuid, ref statusIDs, ref statusId);
                                    if (statusIDs == StatusIDs.Ready || statusIDs == StatusIDs.Accepted)
                                        throw new ElsterException(string.Format(DuplexAst, this.GetTaxTypeName(taxType), GetOutputBasketName()), (int)ErrorCode.DuplexDataCase);
                                }
                                break;
                        }
                    }
                }
            }
            catch (ElsterException)
            {
                // Rethrown unchanged so that AddTaxDataNet and its Callback receive the
                // DuplexDataCase error code.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure, such as a query or lookup error, becomes an ElsterException
                // with a fixed installation error code.
                throw new ElsterException(string.Format("Fehlerhafte Installation: '{0}'", ex.Message), -2147220992);
            }
        }     
        /// <summary>Determine the status of the transmission.</summary>
        /// <param name="guid">The global id of the transmission data record.</param>
        /// <returns>Status of the transmission.</returns>
        /// <exception cref="T:Tallatix.Elster.DataServer.ElsterException">Status  is cannot be determined</exception>
        public StatusIDs GetStatus(Guid guid)
        {
            // The disposal check runs before the store is queried.
            this.CheckIfObjectIsDisposed();
            string status = string.Empty;
            using (new EntityContextScope(this.SqLiteEntityContext))
            {
                QueryEntityAccessor<StatusQueryEntity> accessor = new QueryEntityAccessor<StatusQueryEntity>();
                SqlParameterCollection parameters = new SqlParameterCollection();
                parameters.Add(new SqlParameter(StatusQueryEntity.Parameters.GUID, guid));
                StatusQueryEntity entity;
                // When no row matches, status stays an empty string, and that empty string is what
                // GetStatusEnum maps.
                if (accessor.TryLoadEntity(parameters, StatusQueryEntity.Selects.SelectStatus, out entity))
                    status = entity.Status;
            }
            // Converts the stored status text to a StatusIDs value.
            return GetStatusEnum(status);
        }

        /// <summary>Determine the tax type of the transmission.</summary>
        /// <param name="guid">The global id of the transmission data record.</param>
        /// <returns>Tax type of the transmission.</returns>
        /// <exception cref="T:Tallatix.Elster.DataServer.ElsterException">Tax type cannot be determined</exception>
        public ElsterTaxType GetTaxType(Guid guid)
        {
            this.CheckIfObjectIsDisposed();
            string taxType = string.Empty;
            using (new EntityContextScope(this.SqLiteEntityContext))
            {
                QueryEntityAccessor<TaxTypeQueryEntity> accessor = new QueryEntityAccessor<TaxTypeQueryEntity>();              
                SqlParameterCollection parameters = new SqlParameterCollection();
                parameters.Add(new SqlParameter(TaxTypeQueryEntity.Parameters.GUID, guid));
                TaxTypeQueryEntity entity;
                // When no row matches, the empty string goes through both conversions below.
                if (accessor.TryLoadEntity(parameters, TaxTypeQueryEntity.Selects.SelectTaxType, out entity))
                    taxType = entity.TaxType;
            }
            // The stored text is mapped first to TaxType and then to ElsterTaxType.
            return GetElsterTaxType(GetTaxTypeFromTaxTypeString(taxType));
        }

        /// <summary>Returns the protocol pdf of a transmission</summary>
        /// <param name="guid">Record identification of the transmission</param>
        /// <returns>Protocol pdf as string or empty string</returns>
        public string GetPdf(Guid guid)
        {
            // Starts empty, so the empty string is returned unless ExecGetField assigns the field
            // value.
            string data = string.Empty;
            // The PDF is read from the field named PdfProtocol2.
            this.ExecGetField(guid.ToString(), "PdfProtocol2", ref data);
            return data;
        }
        /// <summary>
        /// Read and de-serialize tax data specified by its guid
        /// </summary>
        /// <param name="guid">Guid of a transmission case</param>
        /// <returns>Tax data object if data are available </returns>
        public object GetTaxData(Guid guid)
        {
            object taxData = null;
            // Guid.Empty or a missing row both return null.
            if (guid != Guid.Empty)
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    QueryEntityAccessor<TaxDataQueryEntity> accessor = new QueryEntityAccessor<TaxDataQueryEntity>();                    
                    SqlParameterCollection parameters = new SqlParameterCollection();
                    parameters.Add(new SqlParameter(TaxDataQueryEntity.Parameters.GUID, guid.ToString()));
                    TaxDataQueryEntity queryEntity;
                    if (accessor.TryLoadEntity(parameters, TaxDataQueryEntity.Selects.Default, out queryEntity))
                    {
                        TaxType taxTypeFromTaxTypeString = GetTaxTypeFromTaxTypeString(queryEntity.TaxType);
                        string source = StringUtil.ByteArrayToString(queryEntity.Data);
                        // Drops everything before the first "<Elster", such as an XML declaration.
                        // Only a positive index trims: 0 means the text already starts there, and
                        // -1 leaves it unchanged for LoadXml.
                        int num = source.IndexOf("<Elster", StringComparison.CurrentCulture);
                        if (num > 0)
                            source = source.Substring(num);

                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(source);
                        // All attributes of the first node are removed and replaced by a single
                        // xmlns set to ElsterSchemeContentV11. This forces the namespace the
                        // target types are deserialized against, whatever the stored namespace
                        // was.
                        if (xmlDocument.FirstChild.Attributes != null)
                        {
                            xmlDocument.FirstChild.Attributes.RemoveAll();
                            XmlAttribute node = xmlDocument.CreateAttribute("xmlns");
                            node.InnerText = ElsterSchemeContentV11;
                            if (xmlDocument.FirstChild.Attributes != null)
                                xmlDocument.FirstChild.Attributes.Append(node);
                            // Re-serializing makes source carry the rewritten root, and that text
                            // feeds both the type detection and the stream below.
                            source = xmlDocument.OuterXml;
                        }

                        Type nutzdatenType;
                        // UStVA and UStDV share the Usta schema type detection, LStA uses the Lsta
                        // schema, and LStB always uses one fixed type. Any other stored type,
                        // including ones TaxTypeAsString can produce such as Zm or EStE, throws
                        // NotSupportedException even though the record exists.
                        switch (taxTypeFromTaxTypeString)
                        {
                            case TaxType.UstVa:
                            case TaxType.UstDv:
                                nutzdatenType = Lannetra.Components.ElsterSchema.Usta.UstaSchema.GetTypeOfXml(source);
                                break;
                            case TaxType.LstA:
                                nutzdatenType = Lannetra.Components.ElsterSchema.Lsta.LstaSchema.GetTypeOfXml(source);
                                break;
                            case TaxType.LstB:
                                nutzdatenType = typeof(Lannetra.Components.ElsterXmlLibrary.Lstb.Elster);
                                break;
                            default:
                                throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "DataToolsNet::GetTaxData TaxType not supported {0}", queryEntity.TaxType));
                        }
                        // Deserialization works from the rewritten text, not from the raw stored
                        // bytes.
                        using (Stream stream = Helper.GetStream(source))
                        {
                            taxData = SerializationService.Deserialize(stream, nutzdatenType);
                        }
                    }
                }
            }
            return taxData;
        }
        /// <summary>Serialize a given tax type in standard form.</summary>
        /// <param name="taxType">Tax-type</param>
        /// <returns>Serialized tax type output string</returns>
        public string TaxTypeAsString(ElsterTaxType taxType)
        {
            // An unmapped enum value falls back to its own name. For example, a member not listed
            // below is stored and compared as its ToString text.
            string str = taxType.ToString();
            switch (taxType)
            {
                case ElsterTaxType.UStDV:
                    str = ElsdatUstdv;
                    break;
                case ElsterTaxType.EStE:
                    str = ElsdatEste;
                    break;
                case ElsterTaxType.Zm:
                    str = ElsdatZm;
                    break;
                case ElsterTaxType.LStB:
                    str = ElsdatLstb;
                    break;
                case ElsterTaxType.UStVA:
                    str = ElsdatUstva;
                    break;
                case ElsterTaxType.LStA:
                    str = ElsdatLsta;
                    break;
                case ElsterTaxType.ElstamUm:
                    str = ElsdatElstamUm;
                    break;
                case ElsterTaxType.ElstamAenListAbh:
                    str = ElsdatElstamAenListAbh;
                    break;
                case ElsterTaxType.UstE:
                    str = ElsdatUstE;
                    break;
                case ElsterTaxType.ElstamAb:
                    str = ElsdatElstamAb;
                    break;
                case ElsterTaxType.Ebilanz:
                    str = ElsdatEbilanz;
                    break;
                case ElsterTaxType.EueR:
                    str = ElsdatEueR;
                    break;
                case ElsterTaxType.ElstamAn:
                    str = ElsdatElstamAn;
                    break;
            }
            return str;
        }
    }
}
