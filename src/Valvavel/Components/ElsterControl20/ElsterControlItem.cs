/*
 * Turns tax-case records from an ELSTER data server into display items for an outbox and a history
 * list, and writes those items into ElsterDataSet rows. The static loaders query record summaries
 * and map each one through CreateItem. CreateItem loads the stored payload blob, corrects the LStB
 * status from its protocol, and only then derives the period and the outbox/history flags, since
 * both depend on the corrected State and DateDelivered. When the history is large, dialogs ask the
 * user which years to load, and UpdateItem later refreshes a single item the same way from the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Valvavel.Core.Persistence;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.LstbStateChecker;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

namespace Valvavel.Components.ElsterControl20
{
    public class ElsterControlItem
    {
        /// <summary>
        /// Public so other code can match the label that GetRowTaxTypeDescription returns for LStB
        /// cases still waiting for their protocol.
        /// </summary>
        public const string LstbProtokollabholung = "Protokollabholung LStB";

        /// <summary>
        /// Shown in the company column for change-list pickups instead of a company name, because
        /// they are not tied to one company.
        /// </summary>
        private const string ColTextCompanyComprehensive = "firmenübergreifend";

        /// <summary>
        /// Action labels that GetActionType puts into a row's action column; GetInfoType repeats
        /// the same label for tax types with info.
        /// </summary>
        private const string ActionPreview = "Vorschau";
        private const string ActionProtocol = "Anzeigen";
        private const string ActionDetails = "Details";

        private const string TaxTypeUndefined = "unbestimmt";
        private const string TaxTypeUstva = "Umsatzsteuervoranmeldung";
        private const string TaxTypeLsta = "Lohnsteueranmeldung";
        private const string TaxTypeLstb = "Lohnsteuerbescheinigung";
        private const string TaxTypeUstDv = "Dauerfristverlängerung";
        private const string TaxTypeZm = "Zusammenfassende Meldung";
        private const string TaxTypeEbilanz = "Elektronische Bilanz";
        private const string TaxTypeEuer = "Einnahmen-Überschussrechnung";
        private const string TaxTypeElstamAn = "ELStAM Arbeitnehmer-Anmeldung";
        private const string TaxTypeElstamAb = "ELStAM Arbeitnehmer-Abmeldung";
        private const string TaxTypeElstamUm = "ELStAM Datenübermittler-Wechsel";
        private const string TaxTypeElstamAenListAbh = "ELStAM Änderungslisten-Abholung";
        private const string TaxTypeUste = "Umsatzsteuererklärung";

        /// <summary>
        /// Period text used by GetZeitraum when no known code pattern matches.
        /// </summary>
        private const string StateDefault = "unbestimmt";

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private static readonly string[] Roemisch = { "I", "II", "III", "IV" };

        /// <summary>
        /// Set from the record's hide flag and reread in UpdateItem; it only matters for partially
        /// accepted LStB cases in GetShowInOutbox.
        /// </summary>
        private bool _isMarkedAsHidden;
        /// <summary>
        /// Empty when the record's company GUID does not parse; used only by CompanyGuidIsKnown.
        /// </summary>
        private Guid _companyGuid;
        /// <summary>
        /// Stored request XML read by GetElstamZeitraum; stays empty when no blob exists for the
        /// case.
        /// </summary>
        private string _payload;
        /// <summary>
        /// Only preview cases may be removed through DeleteIfPreview.
        /// </summary>
        private bool _isPreview;

        /// <summary>
        /// The server query runs when this method is called, but CreateItem runs lazily for each
        /// element on every enumeration, so each enumeration builds fresh items and may yield null
        /// for records that failed to load.
        /// </summary>
        public static IEnumerable<ElsterControlItem> LoadItemsForOutbox(IDataServer dataServer)
        {
            return dataServer.GetProminentTaxDataOutboxFieldList().Select(e => CreateItem(dataServer, e));
        }

        /// <summary>
        /// Loads everything when there are fewer than 4000 records or when the current process has
        /// the given name; otherwise the user must pick a year range through dialogs before
        /// anything is loaded.
        /// </summary>
        public static IEnumerable<ElsterControlItem> LoadItemsForHistory(IDataServer dataServer)
        {
            dataServer.GetTaxDataCount(out long numberOfEntries);

            if (numberOfEntries < 4000 || Process.GetCurrentProcess().ProcessName == "ElsterConfig")
            {
                return dataServer.GetProminentTaxDataHistoryFieldList().Select(e => CreateItem(dataServer, e));
            }

            // January to March counts as the first quarter, and then the previous year is offered
            // alongside the current one.
            var firstQuarter = DateTime.Now.Month < 4;

            if (CurrentYearForDisplayInElsterCentralChosen(firstQuarter))
            {
                // The range runs from the first year of GetCurrentYearsInterval up to the current
                // year.
                return dataServer.GetProminentTaxDataHistoryFieldListForYearSpan(GetCurrentYearsInterval(firstQuarter).Item1.Year, GetCurrentYearsInterval(firstQuarter).Item2.Year).
                    Select(e => CreateItem(dataServer, e));
            }

            // Opens a modal year picker; the result covers exactly the one chosen calendar year.
            var formerYearsInterval = GetFormerYearsInterval(firstQuarter, dataServer);
            return dataServer.GetProminentTaxDataHistoryFieldListForYearSpan(formerYearsInterval.Item1.Year, formerYearsInterval.Item2.Year)
                .
                Select(e => CreateItem(dataServer, e));
        }

        /// <summary>
        /// Returns null, after a message box, when building the item throws, so callers must handle
        /// null elements.
        /// </summary>
        public static ElsterControlItem CreateItem(IDataServer dataServer, ProminentTaxDataFieldsQueryEntity entity)
        {
            ElsterControlItem rIt = null;

            // All lookups for one item, including the blob query and the protocol reads in
            // AdjustState and GetTransmissionPeriod, run inside this entity context scope.
            using (new EntityContextScope(dataServer.GetEntityContextScope()))
            {
                // Unparsable GUIDs become Guid.Empty rather than failing; DeleteIfPreview then
                // refuses to delete such an item.
                if (!Guid.TryParse(entity.Guid, out Guid id)) { id = Guid.Empty; }
                if (!Guid.TryParse(entity.CompanyGuid, out Guid companyGuid)) { companyGuid = Guid.Empty; }

                var blobAccessor = new QueryEntityAccessor<BlobDataQueryEntity>();
                var parameters = new SqlParameterCollection {
                    new SqlParameter(BlobDataQueryEntity.Parameters.TAXDATAGUID, id.ToString())
                };

                // The payload blob is looked up by the tax case GUID; a missing blob leaves blob
                // null.
                blobAccessor.TryLoadEntity(parameters, BlobDataQueryEntity.Selects.Default, out var blob);

                var payload = string.Empty;
                // A case without a blob keeps an empty payload. The ELSTAM period then comes from
                // the protocol of a change list, else it falls back to the year.
                if (blob != null) 
                {
                    payload = StringUtil.ByteArrayToString(blob.Data);
                }

                try
                {
                    // Only the construction is guarded, so conversion failures such as the cast of
                    // entity.Year end here. Exceptions in the later steps propagate to the caller.
                    rIt = new ElsterControlItem
                    {
                        Id = id,
                        Type = DataTools.GetTaxTypeFromTaxTypeString(entity.TaxType),
                        State = DataTools.GetStatusEnum(entity.Status),
                        _companyGuid = companyGuid,
                        CompanyId = entity.FirmaId,
                        User = GetUser(entity.UserIdAuthor),
                        DateDelivered = GetDateDelivered(entity),
                        Year = (int) entity.Year,
                        Code = entity.Code,
                        _isPreview = entity.Preview,
                        _payload = payload,
                        _isMarkedAsHidden = entity.HideTaxCase,
                    };
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        "Beim Laden der ELSTER-Daten ist ein Fehler aufgetreten.\r\nDer Fehler lautet: " + ex.Message +
                        "\r\n\r\nDie Daten können daher nicht in der ELSTER-Zentrale / ELSTER-Historie angezeigt werden.");

                    return null;
                }

                // AdjustState must run first because the period and both visibility flags read
                // State; it may also write a corrected state back to the database.
                rIt.AdjustState(dataServer);
                rIt.Company = GetCompanyIdentifier(rIt.Type, entity.Firma1);
                rIt.Period = rIt.GetTransmissionPeriod(dataServer);
                rIt.ShowInOutbox = GetShowInOutbox(rIt, true);
                // History visibility is the negation of the outbox test run with isOutbox false,
                // so a partially accepted LStB case appears in the history and, unless hidden, in
                // the outbox as well.
                rIt.ShowInHistory = !GetShowInOutbox(rIt, false);
            }

            return rIt;
        }

        /// <summary>
        /// Maps a stored period code and a year string to display text, code and month; int.Parse
        /// on strJahr throws when the year string is not numeric.
        /// </summary>
        public static CPeriod GetZeitraum(ElsterDbDeclarations.TaxType taxCaseType, string strCode, string strJahr)
        {
            if (taxCaseType == ElsterDbDeclarations.TaxType.LstB)
            {
                // LStB codes are padded to eight digits, and the last two digits are read as the
                // month, so "312" becomes "00000312" and month 12.
                strCode = strCode.PadLeft(8, '0');
                if (strCode == "01013112")
                {
                    // This exact padded code yields a whole-year period with code 100 and month
                    // 12, like code 19 for other types.
                    return new CPeriod {Text = strJahr, Code = 100, Year = int.Parse(strJahr), Month = 12};
                }

                // An LStB code whose last two digits are outside 1 to 12 falls through to the
                // undefined period at the end.
                var monthCode = strCode.Substring(6);
                var month = int.Parse(monthCode);
                if (month >= 1 && month <= 12)
                {
                    var formatInfo = DateTimeFormatInfo.GetInstance(CultureInfo.CurrentCulture);
                    return new CPeriod
                    {
                        Text = formatInfo.MonthNames[month - 1] + " " + strJahr,
                        Code = month,
                        Year = int.Parse(strJahr),
                        Month = month
                    };
                }
            }
            else
            {
                // A non-numeric code is logged and yields an empty period with code 0, which
                // differs from the -1 used for unknown numeric codes.
                int code;
                try
                {
                    code = int.Parse(strCode);
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, "ElsterControllItem::GetZeitraum");
                    return new CPeriod {Text = string.Empty, Code = 0};
                }

                // Codes 1 to 12 are months, so with the German culture code 3 gives "März "
                // followed by the year.
                if (code >= 1 && code <= 12)
                {
                    var formatInfo = DateTimeFormatInfo.GetInstance(CultureInfo.CurrentCulture);
                    return new CPeriod
                    {
                        Text = formatInfo.MonthNames[code - 1] + " " + strJahr,
                        Code = code,
                        Year = int.Parse(strJahr),
                        Month = code
                    };
                }

                // Code 42 gives "II. Quartal " plus the year; Month holds the raw code 41 to 44,
                // not a calendar month.
                if (code >= 41 && code <= 44)
                {
                    var quarter = Roemisch[code - 41];
                    return new CPeriod
                    {
                        Text = quarter + ". Quartal " + strJahr,
                        Code = code,
                        Year = int.Parse(strJahr),
                        Month = code
                    };
                }

                if (code == 19)
                {
                    return new CPeriod {Text = strJahr, Code = 100, Year = int.Parse(strJahr), Month = 12};
                }

                // Two-month periods are only recognised for the Zm type; other types with codes 51
                // to 54 get the undefined period.
                if (taxCaseType == ElsterDbDeclarations.TaxType.Zm && code >= 51 && code <= 54)
                {
                    switch (code)
                    {
                        case 51:
                            return new CPeriod {Text = "Jan-Feb " + strJahr, Code = code, Year = int.Parse(strJahr), Month = 1};
                        case 52:
                            return new CPeriod {Text = "April-Mai " + strJahr, Code = code, Year = int.Parse(strJahr), Month = 4};
                        case 53:
                            return new CPeriod {Text = "Juli-Aug " + strJahr, Code = code, Year = int.Parse(strJahr), Month = 7};
                        case 54:
                            return new CPeriod {Text = "Okt-Nov " + strJahr, Code = code, Year = int.Parse(strJahr), Month = 10};
                    }
                }

                return new CPeriod {Text = StateDefault, Code = -1};
            }

            return new CPeriod {Text = StateDefault, Code = -1};
        }

        /// <summary>
        /// Finds the enum member whose bridge identifier matches appId, ignoring case; no match
        /// throws ArgumentOutOfRangeException rather than returning a default.
        /// </summary>
        public static ApplicationId GetApplicationId(string appId)
        {
            foreach (var applicationId in Enum.GetValues(typeof(ApplicationId)).Cast<ApplicationId>())
            {
                if (string.Compare(Lannetra.Components.Elster.TransmissionInterfaces.EnumExtensions.GetBridgeIdentifier(applicationId), appId,
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return applicationId;
                }
            }

            throw new ArgumentOutOfRangeException(nameof(appId));
        }

        public Guid Id { get; private set; }
        public ElsterDbDeclarations.TaxType Type { get; private set; }
        public ElsterDbDeclarations.StatusIDs State { get; private set; }
        public string User { get; private set; }
        public long Code { get; private set; }
        public int Year { get; private set; }
        public string CompanyId { get; private set; }
        public string Company { get; private set; }
        public CPeriod Period { get; private set; }
        public DateTime DateDelivered { get; private set; }

        public bool ShowInOutbox { get; private set; }
        public bool ShowInHistory { get; private set; }

        /// <summary>
        /// Refreshes the item from the database. The status is reloaded and corrected before the
        /// delivery date and hide flag are reread, and the visibility flags are recomputed last
        /// because they depend on all three.
        /// </summary>
        public void UpdateItem(IDataServer dataServer)
        {
            State = DataServerProvider.GetStatus(dataServer, Id);
            AdjustState(dataServer);
            // A missing delivery date is replaced by the current time.
            DateDelivered = DataServerProvider.GetDateDelivered(dataServer, Id) ?? DateTime.Now;
            _isMarkedAsHidden = DataServerProvider.GetHiddenFlag(dataServer, Id);
            ShowInOutbox = GetShowInOutbox(this, true);
            ShowInHistory = !GetShowInOutbox(this, false);
        }

        public void DeleteTaxCase(IDataServer dataServer)
        {
            DataServerProvider.DeleteTaxCase(dataServer, Id);
        }

        /// <summary>
        /// Returns true only when a delete was requested, which requires a preview case with a
        /// parsed, non-empty id.
        /// </summary>
        public bool DeleteIfPreview(IDataServer dataServer)
        {
            if (!_isPreview || Id == Guid.Empty) 
            {
                return false;
            }

            DeleteTaxCase(dataServer);

            return true;
        }

        public void HideTaxCase(IDataServer dataServer)
        {
            DataServerProvider.SetHideTaxCase(dataServer, Id);
        }

        /// <summary>
        /// Without a filter, only cases from year 2011 onward count as known; with a filter, the
        /// company GUID must be in it, and an unparsed GUID is Guid.Empty.
        /// </summary>
        public bool CompanyGuidIsKnown(ICollection<Guid> filteredCompanyGuids)
        {
            if (filteredCompanyGuids == null)
            {
                return Year >= 2011;
            }

            return filteredCompanyGuids.Contains(_companyGuid);
        }

        /// <summary>
        /// ActionType is set before InfoType because the info column copies the action label.
        /// </summary>
        public void FillViewModel(IDataServer dataServer, ElsterDataSet.ElsterDatenRow row, bool isOutbox)
        {
            row.Guid = Id;
            row.TaxType = GetTaxTypeString();
            row.TaxTypeText = GetRowTaxTypeDescription();
            row.StatusID = GetAdjustedStateForViewModel();
            row.DeliverDate = DateDelivered;
            row.CompanyId = CompanyId;
            row.Company = Company;
            row.Year = Year.ToString();
            row.Code = Code.ToString();
            row.User = User;
            row.ActionType = GetActionType(isOutbox);
            row.InfoType = GetInfoType(row.ActionType);
            row.Period = Period;
        }

        /// <summary>
        /// Refreshes only the fields that UpdateItem can change: status, delivery date and action.
        /// </summary>
        public void UpdateViewModel(ElsterDataSet.ElsterDatenRow vm, bool isOutbox)
        {
            vm.StatusID = GetAdjustedStateForViewModel();
            vm.DeliverDate = DateDelivered;
            vm.ActionType = GetActionType(isOutbox);
        }

        /// <summary>
        /// Every known type has a German label; any other value throws.
        /// </summary>
        public string GetRowTaxTypeDescription()
        {
            switch (Type)
            {
                case ElsterDbDeclarations.TaxType.Default:
                    return TaxTypeUndefined;

                case ElsterDbDeclarations.TaxType.UstVa:
                    return TaxTypeUstva;

                case ElsterDbDeclarations.TaxType.LstA:
                    return TaxTypeLsta;

                case ElsterDbDeclarations.TaxType.LstB:
                    // A delayed LStB case more than one hour past DateDelivered is labelled as a
                    // protocol pickup; GetAdjustedStateForViewModel shows it with the Protocol
                    // status at the same point.
                    if (State == ElsterDbDeclarations.StatusIDs.Delayed)
                    {
                        if ((DateTime.Now - DateDelivered).TotalHours > 1)
                        {
                            return LstbProtokollabholung;
                        }
                    }
                    return TaxTypeLstb;
                        
                case ElsterDbDeclarations.TaxType.UstDv:
                    return TaxTypeUstDv;

                case ElsterDbDeclarations.TaxType.Zm:
                    return TaxTypeZm;

                case ElsterDbDeclarations.TaxType.Ebilanz:
                    return TaxTypeEbilanz;

                case ElsterDbDeclarations.TaxType.EueR:
                    return TaxTypeEuer;

                case ElsterDbDeclarations.TaxType.ElstamAn:
                    return TaxTypeElstamAn;

                case ElsterDbDeclarations.TaxType.ElstamAb:
                    return TaxTypeElstamAb;

                case ElsterDbDeclarations.TaxType.ElstamUm:
                    return TaxTypeElstamUm;

                case ElsterDbDeclarations.TaxType.ElstamAenListAbh:
                    return TaxTypeElstamAenListAbh;

                case ElsterDbDeclarations.TaxType.UstE:
                    return TaxTypeUste;

                default:
                    throw new ArgumentOutOfRangeException(nameof(Type), Type, null);
            }
        }

        /// <summary>
        /// Builds the comparison values from the tax type and year, adds the certificate values
        /// when configuration data is available, and leaves the blocking decision to EngelHelper
        /// for this component identifier.
        /// </summary>
        public bool IsBlockedByEngel(IntPtr? parentWnd, IDataServer dataServer)
        {
            var comparisonValues = new List<EngelHelper.ComparisonValue> 
            {
                EngelHelper.CreateForTaxType(DataTools.GetElsterTaxType(Type)),
                EngelHelper.CreateForYear(Year),
            };

            var configData = Lannetra.Components.Elster.DataProvider.ConfigDataProvider.Create(dataServer);
            if (configData != null)
            {
                comparisonValues.AddRange(configData.CertificateComparisonValues);
            }

            return EngelHelper.IsBlockedByEngel(parentWnd, "Lannetra.Components.Elster.Zentrale", comparisonValues);
        }

        /// <summary>
        /// Only LStB cases that are Rejected or Default are checked against their protocol. Any
        /// other type or state returns at once, and a changed result is written to the database
        /// together with the unchanged delivery date before State is updated.
        /// </summary>
        private void AdjustState(IDataServer dataServer)
        {
            if (Type != ElsterDbDeclarations.TaxType.LstB ||
                (State != ElsterDbDeclarations.StatusIDs.Rejected &&
                State != ElsterDbDeclarations.StatusIDs.Default))
            {
                return;
            }

            var stateFromProtocol = ExtractStateFromProtocol(dataServer, this);
            if (stateFromProtocol == State)
            {
                return;
            }

            UpdateDateDeliveredAndState(dataServer, Id, DateDelivered, stateFromProtocol);
            State = stateFromProtocol;
        }

        /// <summary>
        /// Returns the status number shown in the grid, which may differ from State. The values for
        /// ELStAM cases lie above the highest defined StatusIDs member and so cannot match any real
        /// status: if that member were 9, a delayed ELStAM case would show 10 and an accepted
        /// change-list pickup 11.
        /// </summary>
        private int GetAdjustedStateForViewModel()
        {
            var rState = State;

            switch (rState)
            {
                case ElsterDbDeclarations.StatusIDs.Delayed:
                    switch (Type)
                    {
                        case ElsterDbDeclarations.TaxType.LstB:
                            var elapsed = DateTime.Now - DateDelivered;
                            if (elapsed.TotalHours > 1)
                            {
                                rState = ElsterDbDeclarations.StatusIDs.Protocol;
                            }
                            break;
                        case ElsterDbDeclarations.TaxType.ElstamAn:
                        case ElsterDbDeclarations.TaxType.ElstamAb:
                        case ElsterDbDeclarations.TaxType.ElstamUm:
                        case ElsterDbDeclarations.TaxType.ElstamAenListAbh:
                            rState = (ElsterDbDeclarations.StatusIDs)(int)Enum.GetValues(typeof(ElsterDbDeclarations.StatusIDs)).Cast<ElsterDbDeclarations.StatusIDs>().Max() + 1;
                            break;
                    }
                    break;

                case ElsterDbDeclarations.StatusIDs.Accepted:
                    if (Type == ElsterDbDeclarations.TaxType.ElstamAenListAbh)
                        rState = (ElsterDbDeclarations.StatusIDs)(int)Enum.GetValues(typeof(ElsterDbDeclarations.StatusIDs)).Cast<ElsterDbDeclarations.StatusIDs>().Max() + 2;
                    break;
            }

            return (int)rState;
        }

        /// <summary>
        /// A partially accepted LStB case offers Details only in the outbox grid while it is still
        /// shown there; everywhere else it offers the protocol.
        /// </summary>
        private string GetActionType(bool isOutbox)
        {
            if (Type == ElsterDbDeclarations.TaxType.LstB && State == ElsterDbDeclarations.StatusIDs.PartiallyAccepted)
            {
                return (ShowInOutbox && isOutbox) ? ActionDetails : ActionProtocol;
            }

            return GetActionTypeStringFromStatusId(State);
        }

        private string GetInfoType(string actionType)
        {
            return HasInfo(Type) ? actionType : string.Empty;
        }

        /// <summary>
        /// These codes are written to the row's TaxType column; unknown types throw.
        /// </summary>
        private string GetTaxTypeString()
        {
            switch (Type)
            {
                case ElsterDbDeclarations.TaxType.Default:
                    return "Default";
                case ElsterDbDeclarations.TaxType.UstVa:
                    return "UStVA";
                case ElsterDbDeclarations.TaxType.LstA:
                    return "LStA";
                case ElsterDbDeclarations.TaxType.LstB:
                    return "LStB";
                case ElsterDbDeclarations.TaxType.UstDv:
                    return "UStDV";
                case ElsterDbDeclarations.TaxType.Zm:
                    return "Zm";
                case ElsterDbDeclarations.TaxType.Ebilanz:
                    return "Ebilanz";
                case ElsterDbDeclarations.TaxType.EueR:
                    return "EueR";
                case ElsterDbDeclarations.TaxType.ElstamAn:
                    return "ElstamAn";
                case ElsterDbDeclarations.TaxType.ElstamAb:
                    return "ElstamAb";
                case ElsterDbDeclarations.TaxType.ElstamUm:
                    return "ElstamUm";
                case ElsterDbDeclarations.TaxType.ElstamAenListAbh:
                    return "ElstamAenListAbh";
                case ElsterDbDeclarations.TaxType.UstE:
                    return "UstE";
                default:
                    throw new ArgumentOutOfRangeException("type", Type, null);
            }
        }

        /// <summary>
        /// ELStAM cases take their period from the payload or protocol XML; all other types decode
        /// Code and Year through GetZeitraum.
        /// </summary>
        private CPeriod GetTransmissionPeriod(IDataServer dataServer)
        {
            if (Type == ElsterDbDeclarations.TaxType.ElstamAn ||
                Type == ElsterDbDeclarations.TaxType.ElstamAb ||
                Type == ElsterDbDeclarations.TaxType.ElstamUm ||
                Type == ElsterDbDeclarations.TaxType.ElstamAenListAbh)
            {
                return GetElstamZeitraum(dataServer);
            }

            return GetZeitraum(Type, Code.ToString(), Year.ToString());
        }

        /// <summary>
        /// Text starts as the case year and is replaced by year plus month name when a date is
        /// found. Year and Month hold the last date parsed, or 0 when none was parsed. Code is
        /// always 100.
        /// </summary>
        private CPeriod GetElstamZeitraum(IDataServer dataServer)
        {
            var appendix = Year.ToString();
            var year = 0;
            var maxYear = 0;
            var maxMonth = 0;
            var month = 0;

            try
            {
                XmlNamespaceManager xnm = null;
                XmlNodeList nl = null;
                var xmlDoc = new XmlDocument();

                // The employee nodes are searched under the three request namespaces in turn, and
                // the first one with matches wins.
                if (!string.IsNullOrEmpty(_payload))
                {
                    xmlDoc.LoadXml(_payload);
                    xnm = new XmlNamespaceManager(xmlDoc.NameTable);
                    xnm.AddNamespace("an", @"http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAnmeldenRequest");
                    xnm.AddNamespace("ab", @"http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAbmeldenRequest");
                    xnm.AddNamespace("um", @"http://www.elster.de/elo2/datenuebermittler/DatenuebermittlerWechselRequest");
                    nl = xmlDoc.SelectNodes("//an:Arbeitnehmer", xnm);
                }
                // When the payload is empty, xmlDoc stays empty and xnm stays null, so these
                // queries are skipped.
                if (xnm != null && (nl == null || nl.Count == 0))
                    nl = xmlDoc.SelectNodes("//ab:Arbeitnehmer", xnm);
                if (xnm != null && (nl == null || nl.Count == 0))
                    nl = xmlDoc.SelectNodes("//um:Arbeitnehmer", xnm);

                if (nl != null)
                {
                    foreach (XmlNode n in nl)
                    {
                        if (n.Attributes != null)
                        {
                            foreach (XmlAttribute no in n.Attributes)
                            {
                                // Registration and sender-change requests carry their date in
                                // refDatumAG, deregistration requests in abmeldeDatum; the first
                                // four characters are parsed as the year and the next two as the
                                // month.
                                switch (Type)
                                {
                                    case ElsterDbDeclarations.TaxType.ElstamAn:
                                    case ElsterDbDeclarations.TaxType.ElstamUm:

                                        if (no.Name == "refDatumAG")
                                        {
                                            var refDatum = no.InnerText;
                                            year = int.Parse(refDatum.Substring(0, 4));
                                            month = int.Parse(refDatum.Substring(4, 2));

                                            // A date replaces the text only if its month is
                                            // greater than every month taken so far and its year
                                            // is not lower; " MMMM" gives a space and the month
                                            // name in the current culture.
                                            if (year >= maxYear && month > maxMonth)
                                            {
                                                var newDate = new DateTime(year, month, 1);
                                                appendix = refDatum.Substring(0, 4) + newDate.ToString(" MMMM");
                                                maxMonth = month;
                                                maxYear = year;
                                            }
                                        }
                                        break;

                                    case ElsterDbDeclarations.TaxType.ElstamAb:
                                        if (no.Name == "abmeldeDatum")
                                        {
                                            var refDatum = no.InnerText;
                                            year = int.Parse(refDatum.Substring(0, 4));
                                            month = int.Parse(refDatum.Substring(4, 2));

                                            if (year >= maxYear && month > maxMonth)
                                            {
                                                var newDate = new DateTime(year, month, 1);
                                                appendix = refDatum.Substring(0, 4) + newDate.ToString(" MMMM");
                                                maxMonth = month;
                                                maxYear = year;
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }

                // Change-list pickups take their month from the protocol's TransferHeader, unless
                // the case was rejected.
                if (Type == ElsterDbDeclarations.TaxType.ElstamAenListAbh && State != ElsterDbDeclarations.StatusIDs.Rejected)
                {
                    XmlNode n = null;

                    var protocol = DataServerProvider.GetProtocol(dataServer, this.Id);

                    if (protocol != "")
                    {
                        // Loading the protocol replaces the payload document parsed above.
                        xmlDoc.LoadXml(protocol);
                        var nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                        nsmgr.AddNamespace("ab", "http://www.elster.de/elo2/datenuebermittler");

                        n = xmlDoc.SelectSingleNode("//ab:TransferHeader", nsmgr);
                    }

                    if (n != null && n.Attributes != null)
                    {
                        var art = n.Attributes["art"];
                        if (art != null)
                        {
                            switch (art.InnerText)
                            {
                                // Only a MONATSLISTE header is read: its laufendeNummer is parsed
                                // with the same year-then-month layout as the request dates.
                                case "MONATSLISTE":
                                    var nummer = n.Attributes["laufendeNummer"];
                                    if (nummer != null)
                                    {
                                        var refDatum = nummer.InnerText;
                                        year = int.Parse(refDatum.Substring(0, 4));
                                        month = int.Parse(refDatum.Substring(4, 2));

                                        if (year >= maxYear && month > maxMonth)
                                        {
                                            var newDate = new DateTime(year, month, 1);
                                            appendix = refDatum.Substring(0, 4) + newDate.ToString(" MMMM");
                                        }
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse failure is logged, and the text and numbers reached so far are
                // returned.
                Log.Warn(ex, "ElsterControllItem::GetElstamZeitraum");
            }
           
            return new CPeriod {Text = appendix, Code = 100, Year = year, Month = month};
        }

        /// <summary>
        /// Falls back from the delivery date to the supply date, and then to default(DateTime),
        /// which equals DateTime.MinValue.
        /// </summary>
        private static DateTime GetDateDelivered(ProminentTaxDataFieldsQueryEntity entity)
        {
            var dateDelivered = entity.DateDelivered;
            if (dateDelivered != DateTime.MinValue)
            {
                return dateDelivered;
            }

            var dateCreated = entity.DateSupplied;
            if (dateCreated != DateTime.MinValue)
            {
                return dateCreated;
            }

            return new DateTime();
        }

        /// <summary>
        /// Ready, Delayed and Protocol offer the preview; accepted states offer the protocol; all
        /// other states offer details.
        /// </summary>
        private static string GetActionTypeStringFromStatusId(ElsterDbDeclarations.StatusIDs statusId)
        {
            switch (statusId)
            {
                case ElsterDbDeclarations.StatusIDs.Ready:
                    return ActionPreview;
                case ElsterDbDeclarations.StatusIDs.Delayed:
                    return ActionPreview;
                case ElsterDbDeclarations.StatusIDs.Accepted:
                case ElsterDbDeclarations.StatusIDs.ManuallyAccepted:
                    return ActionProtocol;
                case ElsterDbDeclarations.StatusIDs.Rejected:
                case ElsterDbDeclarations.StatusIDs.Default:
                    return ActionDetails;
                case ElsterDbDeclarations.StatusIDs.Protocol:
                    return ActionPreview;
                case ElsterDbDeclarations.StatusIDs.PartiallyAccepted:
                    return ActionDetails;
                default:
                    return ActionDetails;
            }
        }

        /// <summary>
        /// Accepted cases are in the outbox only while DateDelivered is still in the future, so
        /// once that time has passed they move to the history. Delayed ELStAM cases are kept out of
        /// the outbox, and every other case not handled here goes to the outbox and not the
        /// history.
        /// </summary>
        private static bool GetShowInOutbox(ElsterControlItem item, bool isOutbox)
        {
            if (item.State == ElsterDbDeclarations.StatusIDs.Accepted ||
                item.State == ElsterDbDeclarations.StatusIDs.ManuallyAccepted)
            {
                return item.DateDelivered >= DateTime.Now;
            }

            if (item.Type == ElsterDbDeclarations.TaxType.LstB && item.State == ElsterDbDeclarations.StatusIDs.PartiallyAccepted)
            {
                return isOutbox && !item._isMarkedAsHidden;
            }

            if (item.State == ElsterDbDeclarations.StatusIDs.Delayed &&
                (item.Type == ElsterDbDeclarations.TaxType.ElstamAn ||
                 item.Type == ElsterDbDeclarations.TaxType.ElstamAb ||
                 item.Type == ElsterDbDeclarations.TaxType.ElstamUm ||
                 item.Type == ElsterDbDeclarations.TaxType.ElstamAenListAbh))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tax types listed here repeat the action label in the info column; LStB and the ELStAM
        /// types get an empty info cell.
        /// </summary>
        private static bool HasInfo(ElsterDbDeclarations.TaxType taxType)
        {
            switch (taxType)
            {
                case ElsterDbDeclarations.TaxType.UstVa:
                case ElsterDbDeclarations.TaxType.LstA:
                case ElsterDbDeclarations.TaxType.UstDv:
                case ElsterDbDeclarations.TaxType.Zm:
                case ElsterDbDeclarations.TaxType.UstE:
                case ElsterDbDeclarations.TaxType.EueR:
                case ElsterDbDeclarations.TaxType.Ebilanz:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Versucht, den Status aus dem Protokoll aufzufüllen, falls
        /// der Status wahrscheinlich falsch ist.
        /// Die Voraussetung hierfür ist, dass der Status fehler
        /// bzw den Zuständen nach dem Versenden entspricht oder der Status
        /// Fehlerhaft schon gesetzt ist.
        /// </summary>
        private static ElsterDbDeclarations.StatusIDs ExtractStateFromProtocol(IDataServer dataServer, ElsterControlItem item)
        {
            // The delivery date is read from the database here, not taken from the item.
            var dateDelivered = DataServerProvider.GetDateDelivered(dataServer, item.Id);
            if (dateDelivered == null)
            {
                return item.State;
            }

            // Cases delivered before the cutoff keep their stored state and are never repaired.
            if (IgnoreOldCase(dateDelivered.Value))
            {
                return item.State;
            }

            var repairer = LstbProtocolStateRepairer.Create(DataServerProvider.GetProtocol(dataServer, item.Id));

            // A corrupted protocol resets the stored state to Delayed, so the protocol can be
            // picked up again.
            if (repairer.ProtocolIsCorrupted)
            {
                repairer.RepairDatabaseState(dataServer, item.Id, ElsterDbDeclarations.StatusIDs.Delayed);
                return ElsterDbDeclarations.StatusIDs.Delayed;
            }

            if (repairer.ProtocolIsGivenAndValid)
            {
                // Only a present and valid protocol may change the state; otherwise the current
                // state is kept.
                return TranslateProtocolStateToTaxCaseState(repairer.Protocol.State);
            }

            return item.State;
        }

        private static void UpdateDateDeliveredAndState(IDataServer dataServer, Guid guid, DateTime dateDelivered,
            ElsterDbDeclarations.StatusIDs state)
        {
            DataServerProvider.SetStateAndDateDelivered(dataServer, guid, state, dateDelivered);
        }

        /// <summary>
        /// Protocol states without a mapping throw instead of falling back to a default status.
        /// </summary>
        private static ElsterDbDeclarations.StatusIDs TranslateProtocolStateToTaxCaseState(LstbProtocolState state)
        {
            switch (state)
            {
                case LstbProtocolState.ValidProtocol:
                    return ElsterDbDeclarations.StatusIDs.Accepted;
                case LstbProtocolState.ProtocolPartiallyAccepted:
                    return ElsterDbDeclarations.StatusIDs.PartiallyAccepted;
                case LstbProtocolState.ProtocolWithErrors:
                    return ElsterDbDeclarations.StatusIDs.Rejected;
                case LstbProtocolState.ProtocolNotYetProcessed:
                    return ElsterDbDeclarations.StatusIDs.Delayed;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static bool IgnoreOldCase(DateTime dateDelivered)
        {
            return dateDelivered < new DateTime(2016, 1, 1);
        }

        private static string GetCompanyIdentifier(ElsterDbDeclarations.TaxType type, string company)
        {
            return type == ElsterDbDeclarations.TaxType.ElstamAenListAbh ? ColTextCompanyComprehensive : company;
        }

        private static string GetUser(string user)
        {
            return !string.IsNullOrEmpty(user) ? user : "Nicht bekannt";
        }

        /// <summary>
        /// In the first quarter the dialog offers the previous and the current year together;
        /// otherwise it offers only the current year.
        /// </summary>
        private static bool CurrentYearForDisplayInElsterCentralChosen(bool firstQuarter)
        {
            return
                ElsterTaskDialogs.UserChoosedCurrentYearForDisplayInElsterCentral(
                    firstQuarter
                        ? "Die Jahre " + (DateTime.Now.Year - 1) + " und " + DateTime.Now.Year + " anzeigen"
                        : "Das Jahr " + DateTime.Now.Year + " anzeigen");
        }

        /// <summary>
        /// The interval ends at the present moment and starts on January 1 of the previous or the
        /// current year.
        /// </summary>
        private static Tuple<DateTime, DateTime> GetCurrentYearsInterval(bool firstQuarter)
        {
            if (firstQuarter)
            {
                return Tuple.Create(new DateTime(DateTime.Now.Year - 1, 1, 1), DateTime.Now);
            }
            return Tuple.Create(new DateTime(DateTime.Now.Year, 1, 1), DateTime.Now);
        }

        private static Tuple<DateTime, DateTime> GetFormerYearsInterval(bool firstQuarter, IDataServer dataServer)
        {
            // The latest selectable former year is the one just before the range that the
            // current-year option already covers.
            var maxYear = firstQuarter ? DateTime.Now.Year - 2 : DateTime.Now.Year - 1;
            var yearSelectionDialog =
            new YearSelectComboboxDialog(GetMinYearWithNumberOfRecordsNotNull(DateTime.Now.Year - 9, maxYear,
                dataServer), maxYear);
            yearSelectionDialog.ShowDialog();
            return Tuple.Create(new DateTime(yearSelectionDialog.ChosenYear, 1, 1),
                new DateTime(yearSelectionDialog.ChosenYear, 12, 31));
        }

        /// <summary>
        /// Scans from absoluteMinYear up to, but not including, maxYear, and returns the first year
        /// that has any history records. If none is found it returns maxYear, so the picker offers
        /// at least that year.
        /// </summary>
        private static int GetMinYearWithNumberOfRecordsNotNull(int absoluteMinYear, int maxYear, IDataServer dataServer)
        {
            for (var year = absoluteMinYear; year < maxYear; year++)
            {
                if (
                    dataServer.GetProminentTaxDataHistoryFieldListForTimeSpan(new DateTime(year, 1, 1),
                        new DateTime(year, 12, 31)).Count() > 0)
                {
                    return year;
                }
            }
            return maxYear;
        }
    }
}
