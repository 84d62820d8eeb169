/*
 * Reads and writes tax data cases, their blob rows, the configuration and the list of cases to
 * send, all through the entity context held in SqLiteEntityContext, which this object disposes in
 * Dispose(true). Each public instance method first calls CheckIfObjectIsDisposed. The write
 * methods then open an EntityContextScope on that context and an EntityTransactionScope, load rows
 * by comparing a Guid or TaxDataGuid column with each entry of a comma-separated guid list, set
 * entity properties and call Complete. ExecSetData and ExecGetData are the action-driven entry
 * points: they check that the action lies in their enum range, validate guids, tags and XML
 * through the IsParam helpers, then switch to the matching reader or writer. Errors come back
 * either through ref errCode and errorText with a -1 result, or as a thrown ElsterException for
 * illegal actions, unknown field names and read failures.
 */
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterInterfaces.V2;
using VALVAVEL.Core.Diagnostics.LoggingV4;

#pragma warning disable CA1873
namespace Lannetra.Components.Elster.DataServer
{
    /// <summary>
    ///     Hilfsmethoden, Felder für den Elster-Core
    /// </summary>
    public partial class DataTools
    {
        #region member variables

        /// <summary>
        /// Static, so one value is shared by every DataTools instance in the process; assigning it
        /// through one instance changes it for all of them.
        /// </summary>
        private static string _dataPath;

        /// <summary>
        /// Static like _dataPath, so it is held once per process rather than per object.
        /// </summary>
        private static string _appId;

        private long _clnPdf;

        private long _clnXml;

        /// <summary>
        /// Set by the first Dispose(bool) call and never reset; it makes later Dispose calls and a
        /// later finalizer run return without doing anything.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// readonly only fixes the list reference, not its contents, so the list can still grow and
        /// shrink; a reset must clear it rather than assign a new list.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _listModifyBase =
            new System.Collections.Generic.List<string>();

        private readonly System.Collections.Generic.List<string> _listModifyAction =
            new System.Collections.Generic.List<string>();

        private readonly System.Collections.Generic.List<string> _listModifyTag =
            new System.Collections.Generic.List<string>();

        private readonly System.Collections.Generic.List<string> _listModifyCompData =
            new System.Collections.Generic.List<string>();

        private readonly System.Collections.Generic.List<string> _listModifyNewData =
            new System.Collections.Generic.List<string>();

        /// <summary>
        /// Initialized inline like the modify lists, so it is non-null in every constructed
        /// instance.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _listTag = new System.Collections.Generic.List<string>();

        #endregion

        #region IData Members

        /// <summary>
        ///     Infos zum Produkt
        /// </summary>
        public IProductInfo ProductInfo { get; set; }

        /// <summary>
        ///     Fehlerbehandlung
        /// </summary>
        public HandleExceptionHandler Callback { get; set; }

        #endregion

        #region constructors

        /// <summary>
        ///     Konstruktor
        /// </summary>
        internal DataTools()
        {
            // The constructor is internal, so only code in this assembly can create a DataTools;
            // SqLiteEntityContext stays null until a caller assigns it.
            this.HideProgressBar = false;
        }

        /// <summary>
        /// Runs only when Dispose() was not called, because Dispose() suppresses finalization; in
        /// that case it clears the ElsterDbUpdateRanButLogeNotInitialized option, which lives on
        /// the static ElsterUtilities.Options and so affects the whole process. The check means the
        /// option is written only when it is set.
        /// </summary>
        ~DataTools()
        {
            if (ElsterUtilities.Options.ElsterDbUpdateRanButLogeNotInitialized)
            {
                ElsterUtilities.Options.ElsterDbUpdateRanButLogeNotInitialized = false;
            }
            // Passes false so that code running on the finalizer thread leaves SqLiteEntityContext
            // alone, since that object may already have been finalized itself.
            this.Dispose(false);
        }

        #region Dispose-Metoden

        /// <summary>
        ///     Öffentlicher Dispose-Schnittstelle hinzufügen, Verwalteten und nicht verwalteten Code bereinigen.
        /// </summary>
        public void Dispose()
        {
            // Takes the disposing=true path, which releases the entity context; SuppressFinalize
            // then stops the finalizer, so the option reset in ~DataTools does not happen after an
            // explicit Dispose.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Verwalteten und nicht verwalteten Code bereinigen. Wenn Wert disposing true, verwalteten und nicht
        ///     verwalteten Code bereinigen; bei Wert false nur nicht verwalteten Code bereinigen.
        /// </summary>
        /// <param name="disposing">Dispose-Status</param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes Dispose idempotent: a second call, or a finalizer run after a first call,
            // returns here without touching SqLiteEntityContext again.
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                // Code zum expliziten Bereinigen von das verwaltete Objekt hinzufügen.
                if (this.SqLiteEntityContext != null)
                {
                    // Because the property is public and settable, disposing this object also
                    // disposes any context a caller assigned to it; setting it to null afterwards
                    // keeps later code from reusing the disposed context.
                    this.SqLiteEntityContext.Dispose();
                    this.SqLiteEntityContext = null;
                }
            }

            // Nicht verwalteten Code zum expliziten Bereinigen des nicht verwalteten Objekts hinzufügen.
            this._disposed = true;
        }

        #endregion Dispose-Metoden

        #endregion

        #region public properties

        /// <summary>
        /// Every EntityContextScope in this class is opened on this context, so it must be assigned
        /// before those methods run. Dispose(true) disposes and clears it.
        /// </summary>
        public Valvavel.Core.Persistence.IEntityContext SqLiteEntityContext { get; set; }

        /// <summary>
        ///     Gibt an, ob der Fortschrittsbalken beim  Update des Datenbankschemas angezeigt werden soll.
        /// </summary>
        public bool HideProgressBar { get; set; }

        #endregion

        /// <summary>
        ///     Gibt zu einer Steuernummer und einem Bundesland die bundeslandspezifische Steuernummer zurück.
        /// </summary>
        public static string GetFederalTaxNr(string classicTaxNr, long bundesLandId)
        {
            // The long id is turned into its invariant digit string and parsed as a FederalState.
            // Enum.TryParse also accepts numeric strings that match no named member, so success
            // here does not by itself prove that the id names a real state.
            if (System.Enum.TryParse(System.Convert.ToString(bundesLandId, System.Globalization.CultureInfo.InvariantCulture),
                    out ElsterUtilities.FederalState id))
            {
                // A null result from GetFederalTaxNumber becomes an empty string, so callers get
                // string.Empty both for an id that fails to parse and for a number with no result.
                return ElsterUtilities.TaxNumber.GetFederalTaxNumber(classicTaxNr, id) ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        ///     Ausführung eines Schreibbefehls in der Datenbank (auch Steuerdaten einlesen und ändern)
        /// </summary>
        ///
        /// <param name="action">Aktionstyp, z.B. DataProviderActionType.ActionSetDataAddChgConfig für Konfiguration</param>
        /// <param name="guidListIn">Liste von Guids der Steuerdaten, im Falle einer Konfigurationsänderung spielt sie keine Rolle</param>
        /// <param name="guidListOut">Liste von in einem Prozess bearbeiteten Guids</param>
        /// <param name="tagList">Liste der zu lesenden Tags</param>
        /// <param name="xmlDataIn">XML Daten für den Lesevorgang</param>
        /// <param name="xmlDataOut">Von der Datenbank gelesene XML Daten</param>
        /// <param name="errCode">
        ///     Elstererrorcode <ref name="ElsterDbDeclarations" />
        ///     <see cref="ElsterDbDeclarations.ErrorCode" />
        /// </param>
        /// <param name="errorTitle">Fehlertitel für GUI</param>
        /// <param name="errorText">Fehlertext für GUI</param>
        /// <param name="errorDetails">Aufklappbarer Fehlertext</param>
        /// <returns></returns>
        public int ExecSetData(ElsterDbDeclarations.DataProviderActionType action,
                               string guidListIn,
                               ref string guidListOut,
                               string tagList,
                               string xmlDataIn,
                               ref string xmlDataOut,
                               ref ElsterDbDeclarations.ErrorCode errCode,
                               ref string errorTitle,
                               ref string errorText,
                               ref string errorDetails)
        {
            // Called before any argument is examined, as in every public instance method of this
            // class.
            this.CheckIfObjectIsDisposed();
            // ret stays 0 on every path except a failed removal in the RemTaxData branch. A call
            // that fails validation also returns 0 and leaves xmlDataOut untouched, so callers
            // cannot tell a rejected call from a success by the return value alone.
            var ret = 0;
            var proceed = false;

            // The range tests depend on the numeric order of DataProviderActionType. Values from
            // AddChgConfig to RemTaxData are write actions, and values below AddTaxData are the
            // non-tax-data ones. Reordering the enum changes which actions pass these checks. Any
            // value outside the outer range throws ElsterException with E_ILLEGALACTION.
            if (action is >= ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddChgConfig
                and <= ElsterDbDeclarations.DataProviderActionType.ActionSetDataRemTaxData)
            {
                // XML is checked before tags, and both before the guid list, so the guid
                // normalisation below runs only for calls whose XML and tag arguments pass.
                if (IsParamXmlDataOk(ElsterDbDeclarations.DataProviderMethodCode.MethodSetData, action, xmlDataIn) &&
                    IsParamTagOk(ElsterDbDeclarations.DataProviderMethodCode.MethodSetData, action, tagList))
                {
                    // Ok?
                    if (action is >= ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddChgConfig
                        and < ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddTaxData)
                    {
                        // This applies to every action valued from AddChgConfig up to but not
                        // including AddTaxData. guidListOut is cleared here even if the guid check
                        // below then fails.
                        guidListOut = string.Empty; // Bei Log, LogObj und Attr sinnlos
                    }

                    // The comparison ignores case, so "Wildcard" or "WILDCARD" also become "*"
                    // before validation and before the removal loop sees them.
                    if (string.Compare(guidListIn, "wildcard", System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        guidListIn = "*";
                    }

                    // Overrides the wildcard mapping above: for a config change, any incoming guid
                    // list, including "*", is dropped.
                    if (action == ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddChgConfig)
                    {
                        guidListIn = string.Empty; // in Sql ist     Guid='' sinnlos
                    }

                    // Validation runs on the normalised list, so IsParamGuidOk sees "*" or an
                    // empty string rather than the raw argument.
                    if (IsParamGuidOk(ElsterDbDeclarations.DataProviderMethodCode.MethodSetData, action, guidListIn))
                    {
                        proceed = true;
                    }
                }
            }
            else
            {
                throw new ElsterException(string.Format("Illegal Action Value!"),
                                          ElsterDbDeclarations.ElsterHresult.E_ILLEGALACTION);
            }

            if (proceed)
            {
                var localTagList = tagList;
                // Set before the switch, so every write action hands back the input XML, even one
                // whose branch then fails.
                xmlDataOut = xmlDataIn; // In jedem Fall irgendwas schreiben

                // Im Prinzip sind alle Schreibprozesse gleich:
                // 1) Schreiben des Persistenzfalls, beim Einfügen neuer Daten geht der Persistenzfall
                //    an den Core zurück und muss gespeichert werden. Der Zeitstempel im Persistenzfall kann efolgen.
                // 2) Anlegen eines Änderungsdatensatzes.

                this.ModifyListClear();
                // Actions inside the validated range that have no case below do nothing beyond the
                // steps above and return 0.
                switch (action)
                {
                    case ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddChgConfig:
                        // A config change needs no guids; guidListIn was already forced to an
                        // empty string above.
                        this.AddChgConfigData(xmlDataIn);
                        break;

                    case ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddTaxData:
                    {
                        // allow empty guidListOut
                        if (System.String.IsNullOrEmpty(guidListOut))
                        {
                            // Turns a null guidListOut into an empty string, so AddTaxData always
                            // receives a non-null ref string.
                            guidListOut = string.Empty;
                        }

                        // A new case reaches the send list in two ways: AddTaxData returns true
                        // and leaves errCode at NoError, or errCode comes back as DuplexDataCase,
                        // which counts even when AddTaxData returned false. Example: false with
                        // DuplexDataCase still passes guidListOut to the send list, while true
                        // with any other error code empties guidListOut instead.
                        if ((this.AddTaxData(ref guidListOut,
                                             localTagList,
                                             xmlDataIn,
                                             ref errCode,
                                             ref errorTitle,
                                             ref errorText,
                                             ref errorDetails) &&
                             errCode == ElsterDbDeclarations.ErrorCode.NoError) ||
                            errCode == ElsterDbDeclarations.ErrorCode.DuplexDataCase)
                        {
                            // new taxcase in send list
                            this.CleanupSendCasesGuidList();
                            // CleanupSendCasesGuidList runs first, so the send list is rebuilt
                            // from guidListOut rather than extended with it.
                            this.AddGuidListToSendCases(guidListOut);
                        }
                        else
                        {
                            // error while saving
                            guidListOut = string.Empty;
                        }
                    }
                        break;
                    case ElsterDbDeclarations.DataProviderActionType.ActionSetDataChgTaxData:
                    {
                        // For a tax data change, the incoming XML (xmlDataOut still equals
                        // xmlDataIn here) goes to ModifyListAdd together with the literals
                        // "Steuerdaten" and "Chg", the tag list and an empty string. The guid list
                        // plays no part in this branch.
                        this.ModifyListAdd("Steuerdaten",
                                           "Chg",
                                           localTagList,
                                           string.Empty,
                                           xmlDataOut);
                        break;
                    }
                    case ElsterDbDeclarations.DataProviderActionType.ActionSetDataRemTaxData:
                    {
                        // An empty or null guid list skips both the removals and the send list
                        // rebuild.
                        if (!string.IsNullOrEmpty(guidListIn))
                        {
                            // Unlike the other guid loops in this class, entries here are split
                            // with RemoveEmptyEntries and trimmed. Example: "a, b,,c" removes a, b
                            // and c.
                            var guidList = guidListIn.Split(new[]
                                                     {
                                                         ","
                                                     }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (var guid in guidList)
                            {
                                var guidTrim = guid.Trim();
                                if (!string.IsNullOrEmpty(guidTrim))
                                {
                                    // Removal stops at the first guid whose removal reports an
                                    // error. Guids before it stay removed, guids after it are not
                                    // tried, and ret becomes -1.
                                    ExecRemoveSingleTaxDataCase(guidTrim, ref errCode, ref errorText);
                                    if (errCode != ElsterDbDeclarations.ErrorCode.NoError)
                                    {
                                        // error while saving
                                        ret = -1;
                                        break;
                                    }
                                }
                            }

                            // Reached after a full loop and also after an error, because the break
                            // above leaves only the foreach. The send list is rebuilt from
                            // guidListOut exactly as the caller passed it in, since nothing in
                            // this branch changes that value.
                            this.CleanupSendCasesGuidList();
                            this.AddGuidListToSendCases(guidListOut);
                        }
                    }
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        ///     Ausführung eines Schreibbefehls in der Datenbank (nur Setzen vom Status eines Steuerdatenfalls)
        /// </summary>
        ///
        /// <param name="guidList">Liste von Guids der Steuerdaten</param>
        /// <param name="status">Statuswert</param>
        /// <param name="deliveredDateTime">Lieferdatum des Status</param>
        /// <param name="errCode">Elstererrorcode <ref name="ElsterDbDeclarations"/> <see cref="ElsterDbDeclarations.ErrorCode"/></param>
        /// <param name="errorText">Fehlertext</param>
        /// <returns></returns>
        public int ExecSetStatus(string guidList,
                                 ElsterDbDeclarations.StatusIDs status,
                                 string deliveredDateTime,
                                 ref ElsterDbDeclarations.ErrorCode errCode,
                                 ref string errorText)
        {
            this.CheckIfObjectIsDisposed();
            var ret = 0;
            // A null or empty list returns 0 without opening a scope and without touching errCode
            // or errorText.
            if (string.IsNullOrEmpty(guidList))
            {
                return ret;
            }

            try
            {
                // The accessor and queries are created inside a scope opened on
                // SqLiteEntityContext. All status changes sit inside one transaction scope whose
                // Complete call follows the loop; an exception skips Complete and lands in the
                // catch below.
                using (Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext))
                {
                    Valvavel.Core.Persistence.EntityAccessor<TaxDataEntity> entityAccessor = new();
                    using (Valvavel.Core.Persistence.EntityTransactionScope transactionScope = new())
                    {
                        // The list is split on commas without trimming or dropping empty entries.
                        // Example: for "g1, g2", the second lookup compares the Guid column with "
                        // g2", including the space.
                        var guids = guidList.Split(new[]
                                              {
                                                  ','
                                              });
                        foreach (var guid in guids)
                        {
                            Valvavel.Core.Persistence.SqlQuery.EntityQuery query = new();
                            _ = query.WherePhrase.Terms.AddCompare(
                                Lannetra.Components.Elster.DataServer.TaxDataEntity.Fields.Guid,
                                Valvavel.Core.Persistence.SqlQuery.CompareOperator.Equal,
                                guid);

                            // A guid that matches no row is skipped without an error; only a
                            // thrown exception produces -1. For a found row, the status text and
                            // delivered date are overwritten. For the six final statuses, the guid
                            // is also removed from the send list, while any other status leaves it
                            // there.
                            if (entityAccessor.TryLoadEntity(query, out TaxDataEntity entity))
                            {
                                // Status speichern
                                entity.Status = GetStatusText(status);

                                // Lieferdatum speichern
                                entity.DateDelivered =
                                    ElsterUtilities.XmlUtils.GetDateFromString(deliveredDateTime);

                                // Statuswerte, die das Ende der Bearbeitung anzeigen
                                if ((status == ElsterDbDeclarations.StatusIDs.Delayed ||
                                     status == ElsterDbDeclarations.StatusIDs.Accepted ||
                                     status == ElsterDbDeclarations.StatusIDs.Rejected) ||
                                    (status == ElsterDbDeclarations.StatusIDs.PartiallyAccepted ||
                                     status == ElsterDbDeclarations.StatusIDs.ManuallyAccepted ||
                                     status == ElsterDbDeclarations.StatusIDs.ManuallyRejected))
                                {
                                    // These statuses end the processing, so the case leaves the
                                    // send list.
                                    this.RemoveSendCaseGuid(guid);
                                }
                            }
                        }
                        // Reached only if no exception occurred for any guid; a failure on one
                        // guid makes the whole call report -1.
                        transactionScope.Complete();
                    }
                }
            }
            catch (System.Exception)
            {
                // Every exception type maps to the same error code and fixed text; the exception
                // itself is neither logged nor passed on.
                errCode = ElsterDbDeclarations.ErrorCode.WriteAccessFailed;
                errorText = "Der Status des Steuerdatenfalls konnte nicht geschrieben werden. ";
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        ///     kopiert Felder aus dem SendungsLieferant-Knoten in den Steuerdatenfall
        /// </summary>
        /// <param name="guidList">kommaseparierte Liste von Guids </param>
        public void ExecCopyDataDelivererToTaxCase(string guidList)
        {
            this.CheckIfObjectIsDisposed();

            try
            {
                var xmlConfig = string.Empty;
                this.ReadConfigData(ref xmlConfig);
                System.Xml.XmlDocument xmlDocConfig = new();
                xmlDocConfig.LoadXml(xmlConfig);
                // The configuration is read once as XML. "//SendungsLieferant" selects the first
                // such element at any depth.
                var sendungsLieferant =
                    xmlDocConfig.SelectSingleNode("//" + "SendungsLieferant");

                // Without a SendungsLieferant element, the method returns before opening a scope,
                // so no tax case changes.
                if (sendungsLieferant == null)
                {
                    // nothing delivershipper found
                    return;
                }

                // loop through taxdatacases
                using (Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext))
                {
                    Valvavel.Core.Persistence.EntityAccessor<TaxDataEntity> taxDataEntityAccessor = new();
                    Valvavel.Core.Persistence.EntityAccessor<BlobDataEntity> blobDataEntityAccessor = new();
                    using (Valvavel.Core.Persistence.EntityTransactionScope transactionScope = new())
                    {
                        // guidList is split on commas without trimming. A null guidList throws
                        // inside the try and comes out as the ElsterException below.
                        var guids = guidList.Split(new[]
                        {
                            ','
                        });
                        foreach (var guid in guids)
                        {
                            // guid for TaxData
                            Valvavel.Core.Persistence.SqlQuery.EntityQuery queryTaxData = new();
                            _ = queryTaxData.WherePhrase.Terms.AddCompare(
                                Lannetra.Components.Elster.DataServer.TaxDataEntity.Fields.Guid,
                                Valvavel.Core.Persistence.SqlQuery.CompareOperator.Equal,
                                guid);

                            // guid for BlobData
                            Valvavel.Core.Persistence.SqlQuery.EntityQuery queryBlobData = new();
                            _ = queryBlobData.WherePhrase.Terms.AddCompare(
                                Lannetra.Components.Elster.DataServer.BlobDataEntity.Fields.TaxDataGuid,
                                Valvavel.Core.Persistence.SqlQuery.CompareOperator.Equal,
                                guid);

                            // Both the TaxData row and a BlobData row for the same guid must
                            // exist, otherwise the guid is skipped. && short-circuits, so the blob
                            // query runs only when the TaxData row was found.
                            if (taxDataEntityAccessor.TryLoadEntity(queryTaxData, out TaxDataEntity taxDataEntity) &&
                                blobDataEntityAccessor.TryLoadEntity(queryBlobData, out BlobDataEntity blobDataEntity))
                            {
                                // get data from config
                                if (taxDataEntity.DatSendName == null)
                                {
                                    // Deliverer fields are filled only while DatSendName is still
                                    // null. A case whose name was already set, even to an empty
                                    // string, keeps all its DatSend values. Each value is read
                                    // from the child element of the same name under
                                    // SendungsLieferant.
                                    taxDataEntity.DatSendName =
                                        this.GetStringFromChildNode(sendungsLieferant, "Name");
                                    taxDataEntity.DatSendStrasse =
                                        this.GetStringFromChildNode(sendungsLieferant, "Strasse");
                                    taxDataEntity.DatSendPlz =
                                        this.GetStringFromChildNode(sendungsLieferant, "Plz");
                                    taxDataEntity.DatSendOrt =
                                        this.GetStringFromChildNode(sendungsLieferant, "Ort");
                                    taxDataEntity.DatSendTel =
                                        this.GetStringFromChildNode(sendungsLieferant, "Tel");
                                    taxDataEntity.DatSendEmail =
                                        this.GetStringFromChildNode(sendungsLieferant, "Email");
                                    // Web is copied here as DatSendWeb, a field name that
                                    // ExecSetSingleTaxDataField does not accept.
                                    taxDataEntity.DatSendWeb =
                                        this.GetStringFromChildNode(sendungsLieferant, "Web");

                                    // certificate characteristics in concern with page count
                                    var knotenKonfiguration =
                                        xmlDocConfig.SelectSingleNode("//" + "Konfiguration");
                                    // The certificate characteristics come from the first
                                    // Konfiguration element, not from SendungsLieferant, and are
                                    // stored on the blob row; without that element the blob row is
                                    // left as it is.
                                    if (knotenKonfiguration != null)
                                    {
                                        blobDataEntity.SendCaseCertificateCharacteristics =
                                            GetByteArrayFromNode(knotenKonfiguration, "CertificateCharacteristics");
                                    }
                                }
                            }
                        }

                        // One Complete covers all guids; an exception before it leaves Complete
                        // uncalled and is turned into the ElsterException in the catch.
                        transactionScope.Complete();
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure, from reading the config to loading or saving a row, becomes this
                // ElsterException with a fixed message and code; the original exception is not
                // attached.
                throw new ElsterException(string.Format("Illegal data assessment!"), -2147220987);
            }
        }


        /// <summary>
        ///     Ausführung eines Schreibbefehls in der Datenbank (nur Protokoll eines Steuerdatenfalls)
        /// </summary>
        ///
        /// <param name="guidList">Liste von Guids der Steuerdaten</param>
        /// <param name="resultEntry">einzufügendes Protokoll</param>
        /// <param name="creator"></param>
        /// <param name="logType"></param>
        /// <param name="errCode">Elstererrorcode <ref name="ElsterDbDeclarations"/> <see cref="ElsterDbDeclarations.ErrorCode"/></param>
        /// <param name="errorText">Fehlertext</param>
        /// <returns></returns>
        public int ExecSetResultEntry(string guidList,
                                      string resultEntry,
                                      string creator,
                                      string logType,
                                      ref ElsterDbDeclarations.ErrorCode errCode,
                                      ref string errorText)
        {
            this.CheckIfObjectIsDisposed();
            var ret = 0;
            // A null or empty list returns 0 and leaves errCode and errorText as the caller set
            // them.
            if (string.IsNullOrEmpty(guidList))
            {
                return ret;
            }

            try
            {
                using Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext);
                // The using declaration above keeps the context scope open until the method
                // returns, so it covers the transaction scope and the whole loop.
                Valvavel.Core.Persistence.EntityAccessor<BlobDataEntity> entityAccessor = new();
                using (Valvavel.Core.Persistence.EntityTransactionScope transactionScope = new())
                {
                    var guids = guidList.Split(new[]
                                          {
                                              ','
                                          });
                    // Guids are split on commas without trimming, as in ExecSetStatus. Here the
                    // guid is matched against BlobData.TaxDataGuid, because the technical log is
                    // stored on the blob row of each case.
                    foreach (var guid in guids)
                    {
                        Valvavel.Core.Persistence.SqlQuery.EntityQuery query = new();
                        _ = query.WherePhrase.Terms.AddCompare(
                            Lannetra.Components.Elster.DataServer.BlobDataEntity.Fields.TaxDataGuid,
                            Valvavel.Core.Persistence.SqlQuery.CompareOperator.Equal,
                            guid);

                        if (entityAccessor.TryLoadEntity(query, out BlobDataEntity entity))
                        {
                            // hole bestehendes technisches Protokoll aus der Datenbank
                            var xmlData = ElsterUtilities.StringUtil.ByteArrayToString(entity.Result);
                            // A case without a stored result starts from a skeleton. Example:
                            // creator "Core" gives <Result
                            // creator="Core"><StatusTextLog></StatusTextLog></Result>. creator is
                            // inserted as raw text, so a creator containing a double quote
                            // produces text that LoadXml below rejects.
                            if (string.IsNullOrEmpty(xmlData))
                            {
                                xmlData = string.Format("<{0} creator=\"{1}\"><{2}></{2}></{0}>", "Result", creator, "StatusTextLog");
                            }

                            // füge neuen Logeintrag ans Elsterprotokoll an
                            try
                            {
                                var sb = new System.Text.StringBuilder();
                                var endNode = string.Format("</{0}>", "StatusTextLog");
                                // The entry goes in front of the first </StatusTextLog>: first the
                                // text before that tag, then resultEntry, then the closing tag and
                                // the rest. Example: <StatusTextLog><A/></StatusTextLog></Result>
                                // with entry <B/> becomes
                                // <StatusTextLog><A/><B/></StatusTextLog></Result>. If the stored
                                // XML has no such tag, IndexOf gives -1 and Substring throws
                                // ArgumentOutOfRangeException. The inner catch does not handle it,
                                // so the outer catch reports WriteAccessFailed.
                                _ = sb.Append(xmlData.Substring(0,
                                                                xmlData.IndexOf(endNode,
                                                                               System.StringComparison.CurrentCulture
                                                                               )));
                                _ = sb.Append(resultEntry);
                                _ = sb.Append(xmlData.Substring(xmlData.IndexOf(endNode, System.StringComparison.CurrentCulture)));
                                xmlData = sb.ToString();
                            }
                            catch(System.OutOfMemoryException)
                            {
                                // Only OutOfMemoryException is handled here. On that path xmlData
                                // keeps its earlier text, so the row is written back without the
                                // new entry.
                                var msg = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod()?.Name);
                                Log.Trace(msg.Substring(0, 30));
                            }

                            // The parsed document is not kept; LoadXml only rejects text that is
                            // not well-formed XML. In that case the exception skips the assignment
                            // below and Complete, and the method returns -1.
                            System.Xml.XmlDocument docXml = new();
                            docXml.LoadXml(xmlData);
                            entity.Result = ElsterUtilities.StringUtil.StringToByteArray(xmlData);
                        }
                    }

                    transactionScope.Complete();
                }
            }
            catch (System.Exception)
            {
                // All guids share one outcome: a failure on any of them gives -1 with this fixed
                // text.
                errCode = ElsterDbDeclarations.ErrorCode.WriteAccessFailed;
                errorText = "Das technische Protokoll des Steuerdatenfalls konnte nicht geschrieben werden. ";
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        ///     Ausführung eines Schreibbefehls in der Datenbank
        ///     (nur ein für die Vorbereitung (Verschlüsselung, Transfer) benötigtes Steuerdatenfeld wird gesetzt)
        /// </summary>
        ///
        /// <param name="guidList">Liste von Guids der Steuerdaten</param>
        /// <param name="fieldName">Feldname des einzusetzenden Feldes</param>
        /// <param name="value">Wert des einzusetzenden Feldes</param>
        /// <param name="errCode">Elstererrorcode <ref name="ElsterDbDeclarations"/> <see cref="ElsterDbDeclarations.ErrorCode"/></param>
        /// <param name="errorText">Fehlertext</param>
        /// <returns></returns>
        public void ExecSetSingleTaxDataField(string guidList,
                                              string fieldName,
                                              string value,
                                              ref ElsterDbDeclarations.ErrorCode errCode,
                                              ref string errorText)
        {
            this.CheckIfObjectIsDisposed();

            // The outer switch is a whitelist. A listed name goes on to the guid handling; any
            // other name throws below before guidList is examined. A name has an effect only if
            // one of the inner switches also handles it.
            switch (fieldName)
            {
                case "TransferTicket":
                case "Firma1":
                case "FirmaId":
                case "NutzdatenTicket":
                case "EricTransferHandle":
                case "EricReturnCode":
                case "Data":
                case "Protocol":
                case "Result":
                case "Employees":
                case "DatLiefName":
                case "DatLiefStrasse":
                case "DatLiefPlz":
                case "DatLiefOrt":
                case "DatLiefTel":
                case "DatLiefEmail":
                case "DatLiefWeb":
                case "DatSendName":
                case "DatSendStrasse":
                case "DatSendPlz":
                case "DatSendOrt":
                case "DatSendTel":
                case "DatSendEmail":
                case "SteuerNr":
                case "BundesLand":
                case "VonMonat":
                case "BisMonat":
                case "Year":
                case "HideTaxCase":
                case "PdfProtocol":
                case "PdfInfoProtocol":
                case "CompanyGuid":
                case "DateSupplied":
                case "DateAbrech":
                case "Materialnummer":
                case "SendCaseCertificateCharacteristics":
                case "ElstamListenabhBest":
                    // Once the name has passed the whitelist, an empty or null guid list returns
                    // silently.
                    if (string.IsNullOrEmpty(guidList))
                    {
                        return;
                    }

                    try
                    {
                        using (Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext))
                        {
                            Valvavel.Core.Persistence.EntityAccessor<TaxDataEntity> taxDataEntityAccessor = new();
                            Valvavel.Core.Persistence.EntityAccessor<BlobDataEntity> blobDataEntityAccessor = new();
                            using (Valvavel.Core.Persistence.EntityTransactionScope transactionScope = new())
                            {
                                var isTaxDataEntityField = false;
                                var guids = guidList.Split(new[]
                                                      {
                                                          ','
                                                      });
                                // Each guid is handled on its own. The TaxData row is tried first;
                                // if the name is not one of its fields, or no TaxData row exists
                                // for that guid, the BlobData row with the same TaxDataGuid is
                                // tried.
                                foreach (var guid in guids)
                                {
                                    // Reset for each guid, so that a TaxData hit for one guid does
                                    // not suppress the blob lookup for the next.
                                    isTaxDataEntityField = false;
                                    // is it a taxData or a blobData field?
                                    // First check TaxData => fetch taxData via GUID list
                                    Valvavel.Core.Persistence.SqlQuery.EntityQuery taxDataQuery = new();
                                    _ = taxDataQuery.WherePhrase.Terms.AddCompare(
                                        Lannetra.Components.Elster.DataServer.TaxDataEntity.Fields.Guid,
                                        Valvavel.Core.Persistence.SqlQuery.CompareOperator.Equal,
                                        guid);

                                    // If no TaxData row matches, even a TaxData field name such as
                                    // SteuerNr falls through to the blob switch. There it reaches
                                    // the default case, provided a blob row exists; with neither
                                    // row, the guid is skipped.
                                    if (taxDataEntityAccessor.TryLoadEntity(taxDataQuery, out TaxDataEntity taxDataEntity))
                                    {
                                        // for all fields: code complexity is OK, it is simply a switch-statement
                                        switch (fieldName)
                                        {
                                            case "Materialnummer":
                                                taxDataEntity.Materialnummer = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "TransferTicket":
                                                taxDataEntity.TransferTicket = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "NutzdatenTicket":
                                                taxDataEntity.NutzdatenTicket = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "FirmaId":
                                                taxDataEntity.FirmaId = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "Firma1":
                                                taxDataEntity.Firma1 = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatLiefName":
                                                taxDataEntity.DatLiefName = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatLiefStrasse":
                                                taxDataEntity.DatLiefStrasse = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatLiefPlz":
                                                taxDataEntity.DatLiefPlz = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatLiefOrt":
                                                taxDataEntity.DatLiefOrt = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatLiefTel":
                                                taxDataEntity.DatLiefTel = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatLiefEmail":
                                                taxDataEntity.DatLiefEmail = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatLiefWeb":
                                                taxDataEntity.DatLiefWeb = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatSendName":
                                                taxDataEntity.DatSendName = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatSendStrasse":
                                                taxDataEntity.DatSendStrasse = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatSendPlz":
                                                taxDataEntity.DatSendPlz = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatSendOrt":
                                                taxDataEntity.DatSendOrt = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatSendTel":
                                                taxDataEntity.DatSendTel = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DatSendEmail":
                                                taxDataEntity.DatSendEmail = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DateSupplied":
                                                // DateSupplied and DateAbrech are stored as the date
                                                // that GetDateFromString produces from the text, not
                                                // as the raw string.
                                                taxDataEntity.DateSupplied =
                                                    ElsterUtilities.XmlUtils.GetDateFromString(value);
                                                isTaxDataEntityField = true;
                                                break;
                                            case "SteuerNr":
                                                taxDataEntity.SteuerNr = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "BundesLand":
                                                // The TryParse result is discarded. An unparsable
                                                // value leaves intValue2 at 0, which passes the 0 to
                                                // 15 check and is stored as 0. Numbers outside 0 to
                                                // 15, for example 16 or -3, are stored as -1.
                                                _ = System.Int64.TryParse(value, out var intValue2);
                                                // validate if correct bundesland
                                                if (intValue2 < 0 || intValue2 > 15)
                                                {
                                                    intValue2 = -1;
                                                }

                                                taxDataEntity.BundesLand = intValue2;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "VonMonat":
                                                // Months outside 1 to 12 become -1. Unparsable text
                                                // yields 0 and so also ends as -1. Example: "13" is
                                                // stored as -1, "7" as 7.
                                                _ = System.Int64.TryParse(value, out var intValue3);
                                                // validate month
                                                if (intValue3 
                                                    is < 1L 
                                                    or > 12L)
                                                {
                                                    intValue3 = -1;
                                                }

                                                taxDataEntity.VonMonat = intValue3;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "BisMonat":
                                                // Same rule as VonMonat: values from 1 to 12 are
                                                // kept, and everything else, including unparsable
                                                // text, is stored as -1.
                                                _ = System.Int64.TryParse(value, out var intValue4);
                                                // validate month
                                                if (intValue4
                                                    is < 1L
                                                    or > 12L)
                                                {
                                                    intValue4 = -1;
                                                }

                                                taxDataEntity.BisMonat = intValue4;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "HideTaxCase":
                                                // Only the exact string "1" sets true; "true", " 1"
                                                // and "01" all give false.
                                                taxDataEntity.HideTaxCase = value == "1";
                                                isTaxDataEntityField = true;
                                                break;
                                            case "Year":
                                                // Years from 2000 to 2099 are kept. "1999", "2100"
                                                // and unparsable text give -1.
                                                _ = System.Int64.TryParse(value, out var intYear);
                                                // validate year
                                                if (intYear
                                                    is < 2000L
                                                    or > 2099L)
                                                {
                                                    intYear = -1;
                                                }

                                                taxDataEntity.Year = intYear;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "CompanyGuid":
                                                taxDataEntity.CompanyGuid = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "DateAbrech":
                                                taxDataEntity.DateAbrech =
                                                    ElsterUtilities.XmlUtils.GetDateFromString(value);
                                                isTaxDataEntityField = true;
                                                break;
                                            case "EricTransferHandle":
                                                taxDataEntity.EricTransferHandle = value;
                                                isTaxDataEntityField = true;
                                                break;
                                            case "EricReturnCode":
                                                // Convert.ToInt32 throws on non-numeric text or a
                                                // number outside the Int32 range, and the outer
                                                // catch then reports WriteAccessFailed with that
                                                // message. A null value converts to 0.
                                                taxDataEntity.EricReturnCode = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                                                isTaxDataEntityField = true;
                                                break;
                                        }

                                    }

                                    // -- second: is it a blob data field
                                    if (!isTaxDataEntityField)
                                    {
                                        // Blob fields are stored as bytes. Data, Protocol, Result,
                                        // ElstamListenabhBest and
                                        // SendCaseCertificateCharacteristics go through
                                        // ReplaceXmlEntities first; Employees is converted as
                                        // given.
                                        Valvavel.Core.Persistence.SqlQuery.EntityQuery blobDataQuery = new();
                                        _ = blobDataQuery.WherePhrase.Terms.AddCompare(
                                            Lannetra.Components.Elster.DataServer.BlobDataEntity.Fields.TaxDataGuid,
                                            Valvavel.Core.Persistence.SqlQuery.CompareOperator.Equal,
                                            guid);

                                        if (blobDataEntityAccessor.TryLoadEntity(blobDataQuery, out BlobDataEntity entity))
                                        {
                                            // for all fields: code complexity is OK, it is simply a switch-statement
                                            switch (fieldName)
                                            {
                                                // ReplaceXmlEntities changes value through ref. With
                                                // several guids, the next guid starts from the text
                                                // that has already been replaced.
                                                case "Data":
                                                    ReplaceXmlEntities(ref value);
                                                    entity.Data = ElsterUtilities.StringUtil.StringToByteArray(value);
                                                    break;
                                                case "Protocol":
                                                    ReplaceXmlEntities(ref value);
                                                    entity.Protocol = ElsterUtilities.StringUtil.StringToByteArray(value);
                                                    break;
                                                case "Result":
                                                    ReplaceXmlEntities(ref value);
                                                    entity.Result = ElsterUtilities.StringUtil.StringToByteArray(value);
                                                    break;
                                                case "Employees":
                                                    entity.Employees = ElsterUtilities.StringUtil.StringToByteArray(value);
                                                    break;
                                                case "PdfProtocol":
                                                    // For PdfProtocol and PdfInfoProtocol, value is a
                                                    // file path and the file's bytes are stored. A path
                                                    // that does not exist leaves the field unchanged and
                                                    // sets no error.
                                                    if (System.IO.File.Exists(value))
                                                    {
                                                        entity.PdfProtocol = System.IO.File.ReadAllBytes(value);
                                                    }

                                                    break;
                                                case "PdfInfoProtocol":
                                                    if (System.IO.File.Exists(value))
                                                    {
                                                        entity.PdfInfoProtocol =
                                                            System.IO.File.ReadAllBytes(value);
                                                    }

                                                    // After PdfInfoProtocol is handled, a PdfProtocol
                                                    // whose text form is shorter than three characters
                                                    // is replaced by the info protocol bytes.
                                                    if (ElsterUtilities.StringUtil.ByteArrayToString(entity
                                                                                   .PdfProtocol)
                                                               .Length < 3)
                                                    {
                                                        // copy the info protocol into the protocol
                                                        entity.PdfProtocol = entity.PdfInfoProtocol;
                                                    }

                                                    break;

                                                case "ElstamListenabhBest":
                                                    ReplaceXmlEntities(ref value);
                                                    entity.ElstamListenabhBest = ElsterUtilities.StringUtil.StringToByteArray(value);
                                                    break;
                                                case "SendCaseCertificateCharacteristics":
                                                    ReplaceXmlEntities(ref value);
                                                    entity.SendCaseCertificateCharacteristics = ElsterUtilities.StringUtil.StringToByteArray(value);
                                                    break;
                                                default:
                                                    // Every whitelisted name is handled by one of the
                                                    // two inner switches, so this case is reached only
                                                    // for a TaxData field name whose guid has no TaxData
                                                    // row but does have a BlobData row. The error is
                                                    // set, but the loop goes on to the next guid.
                                                    errCode = ElsterDbDeclarations.ErrorCode.InvalidParameter;
                                                    errorText = string.Format(
                                                        "Das Schreiben des Feldes mit dem Namen '{0}' ist nicht implementiert. ",
                                                        fieldName);
                                                    break;
                                            }
                                        }
                                    }

                                    transactionScope.Complete();
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Any exception, for example from Convert.ToInt32 or ReadAllBytes, stops
                        // processing of the remaining guids and puts its message into errorText.
                        // errCode is overwritten even if an earlier guid set InvalidParameter.
                        errCode = ElsterDbDeclarations.ErrorCode.WriteAccessFailed;
                        errorText = string.Format("Der Feldinhalt konnte nicht geschrieben werden. Ursache: {0}", e.Message);
                    }

                    break;
                default:
                    // Thrown for any name not listed above, before the guid list is checked, so an
                    // unknown name throws even when the guid list is empty.
                    throw new ElsterException(string.Format("Writing of a field with this name is not implemented!"),
                                              ElsterDbDeclarations.ElsterHresult.E_NOTIMPLEMENTED);
            }
        }

        /// <summary>
        ///     Frisches Anlegen der ListeDerVersand-Tabelle in der Datenbank
        /// </summary>
        ///
        /// <param name="guidList">Liste von Guids der Steuerdaten</param>
        /// <returns>-</returns>
        public void ExecSetListOfSendCases(string guidList)
        {
            // guidList here is XML, not a comma list. The old send list is cleared first, then the
            // elements matched by //GUID are joined with commas by BuildCsListFromXmlString and
            // added as the new send list.
            this.CheckIfObjectIsDisposed();
            // loesche die alte Liste
            this.CleanupSendCasesGuidList();

            // Liste der abzusendenden Faelle neu anlegen
            // hole die Steuerdatenfall-Guids heraus
            var newGuidList =
                ElsterUtilities.XmlUtils.BuildCsListFromXmlString(guidList, "//GUID", ",");

            // ok; nun Satz erzeugen:
            this.AddGuidListToSendCases(newGuidList);
        }

        /// <summary>
        ///     Aktion zum Auslesen von Daten aus der SQLite-DB; Ziel ist ein XML-String mit passender Struktur
        /// </summary>
        /// <param name="action">auszuführende Aktion, z.B. DataProviderActionType.ActionGetDataFromConfig</param>
        /// <param name="guidListIn">Liste von Guids; üblicherweise GUIDs von Steuerdatenfällen,
        ///   im Falle eines Konfigurationszugriffs ungenutzt</param>
        /// <param name="tagList">die durch das Komma getrennte Liste der Tags, z.B. "<*pdfInfoProtocol*>"</param>
        /// <param name="xmlDataOut">der Rueckgabe-String, falls das Auslesen erfolgreich ist</param>
        public void ExecGetData(ElsterDbDeclarations.DataProviderActionType action, string guidListIn, string tagList, ref string xmlDataOut)
        {
            this.CheckIfObjectIsDisposed();
            var okay = false;
            // Cleared before validation, so the XML check below always sees an empty string, and a
            // call that fails validation returns empty output instead of the caller's old text.
            xmlDataOut = string.Empty;

            // Reading accepts the range from GetDataFromConfig to GetDataByQuery and relies on the
            // numeric order of the enum, as ExecSetData does; other values throw.
            if (action is >= ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig and <= ElsterDbDeclarations.DataProviderActionType.ActionGetDataByQuery)
            {
                // Unlike ExecSetData, a config read skips the wildcard mapping entirely, through
                // the else if.
                if (action == ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig)
                {
                    guidListIn = string.Empty; // in Sql ist     Guid='' sinnlos
                }
                else if (string.Compare(guidListIn, "wildcard", System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    guidListIn = "*";
                }

                // If any check fails, okay stays false and the method returns with xmlDataOut
                // empty and no exception.
                if (IsParamGuidOk(ElsterDbDeclarations.DataProviderMethodCode.MethodGetData, action, guidListIn) &&
                    IsParamTagOk(ElsterDbDeclarations.DataProviderMethodCode.MethodGetData, action, tagList) &&
                    IsParamXmlDataOk(ElsterDbDeclarations.DataProviderMethodCode.MethodGetData, action, xmlDataOut))
                {
                    // OK?
                    okay = true;
                }
            }
            else
            {
                throw new ElsterException(string.Format("Illegal Action Value!"),
                                          ElsterDbDeclarations.ElsterHresult.E_ILLEGALACTION);
            }

            if (okay)
            {
                // Every exception in this try, including the not-implemented and tag-format
                // ElsterExceptions thrown in the switch, is caught below and rethrown as a new
                // read-failure ElsterException that keeps only the original message text.
                try
                {
                    var xmlDataRaw = string.Empty;

                    switch (action)
                    {
                        case ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig:
                            this.ReadConfigData(ref xmlDataRaw);
                            // Config data gets the ElsterDaten root through
                            // WrapWithXmlConfigPrefix; the other branches use WrapWithXmlPrefix
                            // instead.
                            WrapWithXmlConfigPrefix(xmlDataRaw,
                                                          "ElsterDaten",
                                                          out xmlDataOut,
                                                          true);
                            break;

                        case ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData:
                        {
                            this.ReadTaxData(guidListIn, ref xmlDataRaw);
                            if (!string.IsNullOrEmpty(xmlDataRaw))
                            {
                                // The data is wrapped twice: first the raw tax data goes under a
                                // Steuerdaten element with the flag false, then that result is
                                // wrapped again with an empty name and true, the same final wrap
                                // the query branch uses. If no data is found, xmlDataOut stays
                                // empty.
                                WrapWithXmlPrefix(xmlDataRaw,
                                                       "Steuerdaten",
                                                       out xmlDataOut,
                                                       false);
                                xmlDataRaw = xmlDataOut;
                                WrapWithXmlPrefix(xmlDataRaw, string.Empty,
                                                       out xmlDataOut, true);
                            }
                        }
                            break;
                        case ElsterDbDeclarations.DataProviderActionType.GetVcsDataList:
                            throw new ElsterException(string.Format("Diese Funktion ist nicht implementiert!"),
                                                      ElsterDbDeclarations.ElsterHresult.E_NOTIMPLEMENTED);

                        case ElsterDbDeclarations.DataProviderActionType.ActionGetDataByQuery:
                            var source = string.Empty;
                            var filter = string.Empty;
                            // SplitQLcmd splits tagList into source and filter. On success, the
                            // tag list is emptied before the query runs, so only source and filter
                            // steer ElsterDatenQueryProcess; on failure an ElsterException is
                            // thrown and then rewrapped by the catch below.
                            if (SplitQLcmd(tagList, ref source, ref filter))
                            {
                                tagList = string.Empty;
                                this.ElsterDatenQueryProcess(action,
                                                             ElsterDbDeclarations.DataAccessMode.Read,
                                                             tagList,
                                                             source,
                                                             filter,
                                                             ref xmlDataRaw);

                                //  <ElsterDaten>...hier die Blätter...</ElsterDaten>
                                WrapWithXmlPrefix(xmlDataRaw, string.Empty,
                                                       out xmlDataOut, true);
                            }
                            else
                            {
                                throw new ElsterException(string.Format("Illegal Tag Format!"),
                                                          ElsterDbDeclarations.ElsterHresult.E_ILLEGALTAGFORMAT);
                            }

                            break;
                    }
                }
                catch (System.Exception e)
                {
                    // The output is emptied before rethrowing, so the caller never receives a
                    // partial result from a failed wrap.
                    xmlDataOut = string.Empty;
                    throw new ElsterException(string.Format("Database read access failed: {0}", e.Message),
                                              -2147220985);
                }
            }
        }

        /// <summary>
        /// The static loader runs inside a context scope opened on SqLiteEntityContext; the using
        /// declaration closes that scope when the method returns.
        /// </summary>
        public System.Collections.Generic.IList<ProminentTaxDataFieldsQueryEntity> ExecGetProminentDataFieldList()
        {
            this.CheckIfObjectIsDisposed();
            using Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext);
            return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFields();
        }

        /// <summary>
        /// Same scope handling as ExecGetProminentDataFieldList, with the outbox loader.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentOutboxDataFieldList()
        {
            this.CheckIfObjectIsDisposed();
            using Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext);
            return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForOutbox();
        }

        /// <summary>
        /// Same scope handling as ExecGetProminentDataFieldList, with the history loader.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentHistoryDataFieldList()
        {
            this.CheckIfObjectIsDisposed();
            using Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext);
            return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForHistory();
        }

        /// <summary>
        /// startTime and endTime are passed to the loader without any check here.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentHistoryDataFieldListForTimeSpan(System.DateTime startTime, System.DateTime endTime)
        {
            this.CheckIfObjectIsDisposed();
            using Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext);
            return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndTimeSpan(startTime, endTime);
        }

        /// <summary>
        /// startYear and endYear are passed to the loader unchecked; this method does not test that
        /// the start comes before the end.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ProminentTaxDataFieldsQueryEntity> ExecGetProminentHistoryDataFieldListForYearSpan(int startYear, int endYear)
        {
            this.CheckIfObjectIsDisposed();
            using Valvavel.Core.Persistence.EntityContextScope entityScope = new(this.SqLiteEntityContext);
            return ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndYearSpan(startYear, endYear);
        }

        /// <summary>
        ///     Lade Steuerdaten aus der Datenbank, durch Identifikation des Falles anhand der eindeutigen Kennzeichen
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="year"></param>
        /// <param name="code"></param>
        /// <param name="fedTaxNr"></param>
        /// <param name="taxIdentNr"></param>
        /// <param name="xmlData">Steuerdaten</param>
        /// <param name="xmlProtocol">Protokoll der Steuerdaten</param>
        public void ExecGetTaxCase(ElsterDbDeclarations.TaxType taxType,
                                   int year,
                                   int code,
                                   string fedTaxNr,
                                   string taxIdentNr,
                                   out string xmlData,
                                   out string xmlProtocol)
        {
            this.CheckIfObjectIsDisposed();
            // Both outputs start empty, so they have defined values before any lookup runs.
            xmlData = string.Empty;
            xmlProtocol = string.Empty;

            var guidTaxDataCase = string.Empty;
            // The case is first identified by tax type, year, code, federal tax number and tax
            // identification number; the guid found is then used for both reads below.
            this.ExecGetTaxCaseGuidFromDistinctIdentifiers(taxType,
                                                           year,
                                                           code,
                                                           fedTaxNr,
                                                           taxIdentNr,
                                                           out guidTaxDataCase);

            this.ExecGetDataEntry(guidTaxDataCase, ref xmlData);
            this.ExecGetProtocolEntry(guidTaxDataCase, ref xmlProtocol);

            // Only for LstB is the protocol passed through LstbProtocolTransformer before it is
            // returned; other tax types return the protocol as read.
            if (taxType == ElsterDbDeclarations.TaxType.LstB)
            {
                // Lohnsteuerbescheinigung
                xmlProtocol = ElsterInternals.TaxDataAccess.Lstb.LstbProtocolTransformer.TransformFromV3ToV6ForNamespaceV11(xmlProtocol);
            }
        }
    }
}
