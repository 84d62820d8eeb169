/*
 * Holds the shared constants for the Elster component: data directories read from the registry,
 * database and file names, XML element names, namespace templates, COM-style error codes, enums
 * for provider actions and states, and German message templates for send checks. The only runtime
 * work is the set of static readonly registry lookups, which run once when the type is first
 * initialized. Consumers use the `{0}`-style templates with `string.Format`, for namespaces,
 * registry keys and messages. Const fields are copied into calling assemblies at compile time, so
 * changing one means rebuilding every assembly that uses it.
 */
using System;
using System.Runtime.InteropServices;
using Lannetra.Components.ElsterUtilities;
using System.Security.Cryptography;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.Elster.DbDeclarations
{
    /// <summary>
    /// Static-only holder. Its nested enums and error class are addressed through it, for example
    /// `ElsterDbDeclarations.TaxType`.
    /// </summary>
    public class ElsterDbDeclarations
    {
        #region Pfade

        /// <summary>
        /// These static readonly fields are filled by the type initializer on first access to a
        /// non-const member. They are never filled when code only reads the const fields, because
        /// const values are inlined. The values stay fixed for the life of the process, so a later
        /// registry change is not seen. An exception thrown by `RegUtil.GetRegString` here would
        /// surface as a `TypeInitializationException` on that first access.
        /// </summary>
        public static readonly string ProAppDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
        public static readonly string ElsterDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Daten");
        public static readonly string LogeStdDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\lohn + gehalt\Verzeichnisse\Daten");
        public static readonly string BuhaStdDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\buchhalter\Verzeichnisse\Daten");
        public static readonly string BeStdDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\QuickBooks\Verzeichnisse\Daten");
        #endregion

        /// <summary>
        /// Per-user key template. `string.Format` must supply the `{0}` suffix before the key is
        /// read or written, so each suffix gives its own value under the options key.
        /// </summary>
        public const string strRegKeyBulkName = @"HKEY_CURRENT_USER\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Optionen\cln{0}";
        /// <summary>
        /// Unlike the data paths, this is a literal key path under the current user, not a value
        /// read at startup. It is static readonly rather than const, so it is not inlined into
        /// callers.
        /// </summary>
        public static readonly string RegKeyShowLstbHasWrongStates = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\ShowLstbHasWrongStates";

        /// <summary>
        /// Version string published by the data provider. As a const, callers in other assemblies
        /// keep the value they were compiled with.
        /// </summary>
        public const string ProviderVersion = "2.0";

        /// <summary>
        /// The older database file name sits beside a variant with a changed extension, so the old
        /// file can be set aside under the second name once the newer `ElsDataDb` is in use.
        /// </summary>
        public const string OldElsDataDb = "Elster.sdb";
        public const string OldElsDataDbDeprecated = "Elster._sdbDeprecated";
        public const string ElsDataDb = "Magpie.sdb";
        /// <summary>
        /// The template database, together with `ElsTemplateTsr`, forms a pair with the working
        /// files `ElsDataDb` and `ElsterTsr`.
        /// </summary>
        public const string ElsTemplateDb = "MagpieTemplate.sdb";
        public const string ElsterTsr = "Elster.dd";
        public const string ElsTemplateTsr = "ElsTemplate.dd";

        /// <summary>
        /// Same value as `Comma`. Either can be used to join and split lists, but both ends of a
        /// round trip must use the same one.
        /// </summary>
        public const string SplitSeparator = ",";

        #region Element-Namen

        /// <summary>
        /// Same value as `ElsdatGuid`. Both name the GUID element, so changing one without the
        /// other lets lookups by the two names drift apart.
        /// </summary>
        public const string ElsnodeGuid = "GUID";
        public const string ElsnodeGuidList = "GuidList";
        public const string ElsnodeTag = "Tag";
        public const string ElsnodeQuery = "Query";
        public const string ElsnodeTagList = "TagList";
        #endregion

        /// <summary>
        /// Subdirectory name for print output, to be combined with one of the data paths above.
        /// </summary>
        public const string ElsterPrintDirectory = "ElsterPrint";

        // Log
        public const string ElsterInfoLgFlag = "ElsterInfoFlag.txt";
        /// <summary>
        /// The Log and Buha groups each pair a `.txt` flag file with an `.xml` data file.
        /// </summary>
        public const string ElsterInfoLg = "ElsterInfo.xml";

        // Buha
        public const string ElsterInfoBhFlag = "ElsterInfoBhFlag.txt";
        /// <summary>
        /// Buha counterpart of `ElsterInfoLg`. Only the `Bh` part of the name differs.
        /// </summary>
        public const string ElsterInfoBh = "ElsterInfoBh.xml";

        // Fehler
        public const string ErrActiveCompanyGuidmissing = "\nBitte installieren Sie das aktuelle Servicepack Ihrer Anwendung, um diese Detailansicht zu öffnen";

        // Datenart
        public const string ElsdatUstva = "UStVA";
        /// <summary>
        /// The thirteen data-kind strings from `ElsdatUstva` to `ElsdatUstE` follow the same order
        /// as the `TaxType` members `UstVa` through `UstE`, whose values are 1 to 13. Keeping the
        /// two lists in step keeps any mapping between them by position or by name working.
        /// </summary>
        public const string ElsdatLsta = "LStA";
        public const string ElsdatLstb = "LStB";
        public const string ElsdatUstdv = "UStDV";
        public const string ElsdatEste = "EStE";
        public const string ElsdatZm = "Zm";
        public const string ElsdatEbilanz = "Ebilanz";
        public const string ElsdatEueR = "EueR";
		public const string ElsdatElstamAn = "ElstamAn";
		public const string ElsdatElstamAb = "ElstamAb";
		public const string ElsdatElstamUm = "ElstamUm";
		public const string ElsdatElstamAenListAbh = "ElstamAenListAbh";
        public const string ElsdatUstE = "UstE";

        /// <summary>
        /// Textual forms of the send states. `StatusTxtWaitingForProtocol` has no member in
        /// `StatusIDs`, and `ManuallyAccepted` and `ManuallyRejected` in `StatusIDs` have no text
        /// here, so a conversion between the two must handle those cases.
        /// </summary>
        public const string StatusTxtDefault = "Default";
        public const string StatusTxtReady = "Ready";
        public const string StatusTxtDelayed = "Delayed";
        public const string StatusTxtWaitingForProtocol = "WaitingForProtocol";
        public const string StatusTxtAccepted = "Accepted";
        public const string StatusTxtRejected = "Rejected";
        public const string StatusTxtProtocol = "Protocol";
        /// <summary>
        /// Matches `StatusIDs.PartiallyAccepted`, which has value 6.
        /// </summary>
        public const string StatusTxtPartiallyAccepted = "PartiallyAccepted";

        #region Schema Names and Values

        /// <summary>
        /// Reserved XML namespace for `xmlns` declarations. DOM code has to use it as the namespace
        /// URI when adding `xmlns:prefix` attributes explicitly.
        /// </summary>
        public const string W3OrgNameSpace = "http://www.w3.org/2000/xmlns/";

        /// <summary>
        /// The Name/Content pairs are a prefix and its namespace URI, meant to be written together
        /// as one `xmlns:prefix` declaration.
        /// </summary>
        public const string ElsterSchemeNameV11 = "elsterV11";
        public const string ElsterSchemeContentV11 = "http://www.elster.de/elsterxml/schema/v11";

        /// <summary>
        /// This equals `string.Format(ElsterSchemeNameUstvaTemplate, "20")`: the template
        /// `Ustva{0}` with version "20" gives "Ustva20".
        /// </summary>
        public const string ElsterSchemeNameUstva20Root = "Ustva20";

        /// <summary>
        /// The version placeholder appears in both the prefix and the URI, so formatting both with
        /// the same version keeps the prefix and namespace consistent. For example, version "35"
        /// gives the prefix `Ustva35` and a URI ending in `/ustva/v35`.
        /// </summary>
        public const string ElsterSchemeNameUstvaTemplate = "Ustva{0}";
        public const string ElsterSchemeContentUstvaTemplate = "http://finkonsens.de/elster/elsteranmeldung/ustva/v{0}";

        /// <summary>
        /// Same pattern as Ustva. Prefix and URI must be formatted with the same version argument.
        /// </summary>
        public const string ElsterSchemeNameLstaTemplate = "Lsta{0}";
        public const string ElsterSchemeContentLstaTemplate = "http://finkonsens.de/elster/elsteranmeldung/lsta/v{0}";

        /// <summary>
        /// The fixed path part of the URI, `e50`, lines up with the `E50` payload element name
        /// declared further down.
        /// </summary>
        public const string ElsterSchemeNameUsteTemplate = "Uste{0}";
        public const string ElsterSchemeContentUsteTemplate = "http://finkonsens.de/elster/elstererklaerung/ust/e50/v{0}";

        /// <summary>
        /// The fixed path part of the URI, `e77`, lines up with the `E77` payload element name.
        /// </summary>
        public const string ElsterSchemeNameEuerTemplate = "Euer{0}";
        public const string ElsterSchemeContentEuerTemplate = "http://finkonsens.de/elster/elstererklaerung/euer/e77/v{0}";

        /// <summary>
        /// The old prefix is a fixed string, while the old URI takes a `{0}` segment. Both old and
        /// new URI forms are kept, so code can recognize documents in either namespace.
        /// </summary>
        public const string ElsterSchemeNameLstbTemplateDeprecated = "elsterlohn";
        public const string ElsterSchemeContentLstbTemplateDeprecated = "http://www.elsterlohn.de/{0}/XMLSchema";
        /// <summary>
        /// The current LStB URI has no prefix constant of its own.
        /// </summary>
        public const string ElsterSchemeContentLstbTemplate = "http://finkonsens.de/rms/elo/lstb/v{0}";

        /// <summary>
        /// One prefix is shared by the old and the current storno URI, so a document can declare
        /// only one of them under this prefix.
        /// </summary>
        public const string ElsterlohnStornoSchemeName = "elsterlohnStorno";
        public const string ElsterlohnStornoSchemeDeprecated = "http://www.elsterlohn.de/LStBStornoV1/XMLSchema";
        public const string ElsterlohnStornoScheme = "http://finkonsens.de/rms/elo/lstbstorno/v2";

        /// <summary>
        /// The Elo2 request namespaces below end in the same words as the request element names
        /// `ArbeitnehmerAnmeldenRequest`, `ArbeitnehmerAbmeldenRequest` and
        /// `DatenuebermittlerWechselRequest`.
        /// </summary>
        public const string Elsterlohn2SchemeName = "elsterlohn2";
        public const string Elsterlohn2Scheme = "http://www.elster.de/elo2/datenuebermittler";
        public const string Elo2AnAnmeldenSchemeName = "Elo2AnAnmelden";
        /// <summary>
        /// Namespace for the employee registration request. Its element name is
        /// `ElsdatNdblckNdArbeitnehmerAn`.
        /// </summary>
        public const string Elo2AnAnmeldenScheme = "http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAnmeldenRequest";
        public const string Elo2AnAbmeldenSchemeName = "Elo2AnAbmelden";
        /// <summary>
        /// Namespace for the employee deregistration request. Its element name is
        /// `ElsdatNdblckNdArbeitnehmerAb`.
        /// </summary>
        public const string Elo2AnAbmeldenScheme = "http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAbmeldenRequest";
        public const string Elo2DueWechselSchemeName = "Elo2DueWe";
        /// <summary>
        /// Namespace for the change-of-transmitter request. Its element name is
        /// `ElsdatNdblckNdDueWechsel`.
        /// </summary>
        public const string Elo2DueWechselScheme = "http://www.elster.de/elo2/datenuebermittler/DatenuebermittlerWechselRequest";
        public const string Elo2AnmAgSchemeName = "Elo2AnAg";
        /// <summary>
        /// Both the employer and the employee namespace extend the `anmelden` path below
        /// `Elsterlohn2Scheme`.
        /// </summary>
        public const string Elo2AnmAgScheme = "http://www.elster.de/elo2/datenuebermittler/anmelden/Arbeitgeber";
        public const string Elo2AnmAnSchemeName = "Elo2AnAn";
        public const string Elo2AnmAnScheme = "http://www.elster.de/elo2/datenuebermittler/anmelden/Arbeitnehmer";

        /// <summary>
        /// Standard XBRL 2003 instance namespace with a fixed prefix. It is used together with the
        /// `xbrl` element name below.
        /// </summary>
        public const string XbrlSchemeName = "Xbrl2003";
        public const string XbrlScheme = "http://www.xbrl.org/2003/instance";

        #endregion

        // Node-Name Declarations
        // http://www.elster.de/xsd/elster310020.xsd

        #region Element-Namen

        public const string ElsdatElsterDaten = "ElsterDaten";
        /// <summary>
        /// From here on the values are XML element names, so they must match the stored and
        /// exchanged documents exactly, including case.
        /// </summary>
        public const string ElsdatZentrale = "Zentrale";
        public const string ElsdatKonfiguration = "Konfiguration";
        /// <summary>
        /// The constant is named for certificates, but the element it selects is `HistoryItem`.
        /// </summary>
        public const string ElsdatCertificate = "HistoryItem";
        public const string ElsdatCertCharacteristics = "CertificateCharacteristics";

        // 20060929: Einschubdaten
        public const string ElsdatSteuerdaten = "Steuerdaten";
        /// <summary>
        /// Element names for the inserted data sections: administrative, real and link data, and
        /// employees.
        /// </summary>
        public const string ElsdatVerwaltung = "Verwaltung";
        public const string ElsdatLxElsa = "LX_Elsa";
        public const string ElsdatRealdata = "RealData";
        public const string ElsdatLinkdata = "LinkData";
        public const string ElsdatEmployees = "Employees";

        // 20060208: f. div Lsta-Versionen
        public const string ElsdatSendcase = "SendCase";
        public const string ElsdatSendungsLieferant = "SendungsLieferant";

        public const string ElsdatGuid = "GUID";

        public const string ElsdatElster = "Elster";

        public const string ElsdatXbrl = "xbrl";

        /// <summary>
        /// Transfer header and data part, together with the `DatenArt` child, make up the envelope
        /// around the payload block.
        /// </summary>
        public const string ElsdatTransferHeader = "TransferHeader";
        public const string ElsdatDatenArt = "DatenArt";
        public const string ElsdatElstDatenteil = "DatenTeil";

        /// <summary>
        /// Constants with the `Ndblck` prefix name elements inside the payload block: its
        /// recipient, the payload itself and the payload root per tax kind.
        /// </summary>
        public const string ElsdatNutzdatenblock = "Nutzdatenblock";
        public const string ElsdatNdblckNdhEmpfaenger = "Empfaenger";
        public const string ElsdatNdblckNutzdaten = "Nutzdaten";
        public const string ElsdatNdblckNdAnmeldest = "Anmeldungssteuern";
        public const string ElsdatNdblckNdE50 = "E50";
        public const string ElsdatNdblckNdE77 = "E77";
        /// <summary>
        /// These three request roots go with the Elo2 namespaces declared above. Each one pairs
        /// with the namespace whose URI ends in the same words.
        /// </summary>
        public const string ElsdatNdblckNdArbeitnehmerAn = "ArbeitnehmerAnmeldenRequest";
        public const string ElsdatNdblckNdArbeitnehmerAb = "ArbeitnehmerAbmeldenRequest";
        public const string ElsdatNdblckNdDueWechsel = "DatenuebermittlerWechselRequest";
        // ArbeitnehmerArbeitgeberDatenabrufRequest
        public const string ElsdatNdblckNdDatenabholung = "Datenabholung";
        public const string ElsdatNdblckNdBestgrundlagen = "Besteuerungsgrundlagen";
        public const string ElsdatNdblckNdArbeitgeber = "Arbeitgeber";
        public const string ElsdatNdblckNdArbeitnehmer = "Arbeitnehmer";

        // Version 2.0
        public const string ElsdatNdblckNdArbgname = "ArbGName";
        /// <summary>
        /// Employer name and tax number, duration with start and end, and the request element.
        /// </summary>
        public const string ElsdatNdblckNdArbgStNr = "ArbGStNr";
        public const string ElsdatNdblckNdDauer = "Dauer";
        public const string ElsdatNdblckNdAnfang = "Anfang";
        public const string ElsdatNdblckNdEnde = "Ende";
        public const string ElsdatNdblckNdAnfrage = "Anfrage";
        // /Version 2.0

        // 20060208: f. LstB-Stornotypen
        public const string ElsdatNdblckNdJste = "Jahressteuererklaerung";
        // /20060208

        public const string ElsdatNdblckNdJsteVorsatz = "Vorsatz";
        /// <summary>
        /// Child elements of the annual-declaration block: header, subcase type, tax number, ID and
        /// period.
        /// </summary>
        public const string ElsdatNdblckNdJsteUnterfallart = "Unterfallart";
        public const string ElsdatNdblckNdJsteStNr = "StNr";
        public const string ElsdatNdblckNdJsteId = "ID";
        /// <summary>
        /// Has the same value as `ElsdatNdblckNdCode`, so both constants select the same `Zeitraum`
        /// element.
        /// </summary>
        public const string ElsdatNdblckNdJsteZeitraum = "Zeitraum";

        // 20060208: f. LstB
        public const string ElsdatNdblckAnweisung = "Anweisung";

        // 20115473: EKS zu ERIC
        public const string ElsdatNdblckNdRefKmId = "RefKmId";

        // Dokumenten Steuerfall         lt. Norm XP090132_Eingangsformate_SprA_LSt_V2_1_2 (30.11.2006)
        public const string ElsdatSteueranmeldung = "Steueranmeldung";                  // MCU-Code_041
        /// <summary>
        /// The values in this group are document tax-case names, not all of them element names.
        /// </summary>
        public const string ElsdatLohnsteueranmeldung = "Lohnsteueranmeldung";          // MCU-Code_200
        public const string ElsdatLohnsteuerbescheinigung = "Lohnsteuerbescheinigung";  // MCU-Code_NO015
        public const string ElsdatLohnsteuerbescheinigungStorno = "LStBStorno";         // MCU-Code_NO015_Storno
        public const string ElsdatUmsatzsteuerVoranmeldung = "Umsatzsteuervoranmeldung"; // MCU-Code_010
        public const string ElsdatDauerfristVerlaengerung = "Dauerfristverlaengerung"; // MCU-Code_021
        public const string ElsdatUmsatzsteuerSvz = "Umsatzsteuersondervorauszahlung"; // MCU-Code_021
        /// <summary>
        /// Contains an umlaut, so any comparison has to keep the text as Unicode. Umlauts are
        /// allowed in XML names.
        /// </summary>
        public const string ElsdatUmsatzsteuerErklaerung = "Umsatzsteuererklärung"; // MCU-Code_021
        /// <summary>
        /// This value contains a space, which XML names cannot contain. It can therefore appear
        /// only as text or as an attribute value, never as an element name.
        /// </summary>
        public const string ElsdatZusammenfassendeMeldung = "Zusammenfassende Meldung"; // MCU-Code_011

        // Datenblatt-Subteile
        public const string ElsdatNdblckNdJahr = "Jahr";
        /// <summary>
        /// The constant is named `Code`, but the element it selects is `Zeitraum`, which is the
        /// same as `ElsdatNdblckNdJsteZeitraum`.
        /// </summary>
        public const string ElsdatNdblckNdCode = "Zeitraum";
        public const string ElsdatNdblckNdSteuernummer = "Steuernummer";
        public const string ElsdatNdblckNdSteuerfall = "Steuerfall";

        /// <summary>
        /// Names of the result element and the status-text log element.
        /// </summary>
        public const string ElsnodeResult = "Result";
        public const string ElsnodeStatusTextLog = "StatusTextLog";

        public const string ElsdatScaleOption = "ScaleOption";

        /// <summary>
        /// Text forms of `ScaleOption.Single` and `ScaleOption.Config`. `ScaleOption.NoOption` has
        /// no text here.
        /// </summary>
        public const string ScaleOptionSingle = "SINGLE";
        public const string ScaleOptionConfig = "CONFIG";

        /// <summary>
        /// Duplicate of `SplitSeparator`.
        /// </summary>
        public const string Comma = ",";

        #endregion

        #region Error declaration

        /// <summary>
        /// COM-style failure codes. Each has the severity bit set and facility 4, with codes from
        /// `0x200` upward. The `unchecked` cast is needed because values such as `0x80040200`
        /// exceed `int.MaxValue` as unsigned literals, so they become negative ints.
        /// </summary>
        public class ElsterHresult
        {
            public const int E_NOTIMPLEMENTED = unchecked((int)0x80040200); // -2147220992 
            public const int E_INVALIDDIR = unchecked((int)0x80040201);  // -2147220991 
            public const int E_INVALIDFILE = unchecked((int)0x80040202);  // -2147220990 
            public const int E_INVALIDPARAM = unchecked((int)0x80040203);  // -2147220989 
            public const int E_INVALIDDATA = unchecked((int)0x80040204);  // -2147220988 
            public const int E_INVALIDDATAUSAGE = unchecked((int)0x80040205);  // -2147220987 
            public const int E_MISSINGDATA = unchecked((int)0x80040206);  // -2147220986 
            public const int E_ILLEGALACTION = unchecked((int)0x80040207);  // -2147220985 
            public const int E_ILLEGALGUIDUSAGE = unchecked((int)0x80040208);  // -2147220984
            public const int E_TOOMANYGUIDS = unchecked((int)0x80040209);  // -2147220983

            /// <summary>
            /// The hex sequence jumps from `...209` to `...210`, so the decimal value jumps by 7,
            /// from -2147220983 to -2147220976, not by 1.
            /// </summary>
            public const int E_MISSINGGUID = unchecked((int)0x80040210);  // -2147220976
            public const int E_ILLEGALGUIDFORMAT = unchecked((int)0x80040211);  // -2147220975
            public const int E_ILLEGALTAGFORMAT = unchecked((int)0x80040212);  // -2147220974
            public const int E_ILLEGALTAGUSAGE = unchecked((int)0x80040213);  // -2147220973 
            public const int E_MISSINGTAG = unchecked((int)0x80040214);  // -2147220972 
            /// <summary>
            /// Highest code in the list, `0x80040215`, which is -2147220971.
            /// </summary>
            public const int E_DEPRECATEDDATABASEVERSION = unchecked((int)0x80040215);  // -2147220971 
        }

        #endregion


        #region enum

        /// <summary>
        /// Values start at 1, so `default(DataAccessMode)`, which is 0, matches no named member.
        /// </summary>
        public enum DataAccessMode
        {
            Read = 1,
            Modify = 2
        }

        /// <summary>
        /// Explicit values are grouped by tens: get at 10 to 12, status at 20, config at 30, tax
        /// data at 40 to 42, set status at 50 to 55. The unnumbered members continue from 55:
        /// `SETSENDCASE` is 56, `GETNROFTAXCASES` is 63 and `PRINT_PROTOCOL` is 65. Inserting or
        /// reordering members below `ActionSetStatusRejected` changes those numbers.
        /// </summary>
        public enum DataProviderActionType
        {
            ActionGetDataFromConfig = 10,
            ActionGetDataFromTaxData = 11,
            ActionGetDataByQuery = 12,
            ActionGetStatus = 20,
            ActionSetDataAddChgConfig = 30,
            ActionSetDataAddTaxData = 40,
            ActionSetDataChgTaxData = 41,
            ActionSetDataRemTaxData = 42,
            ActionSetStatusReady = 50,
            ActionSetStatusDelayed = 51,
            ActionSetStatusToBeSend = 52,
            ActionSetStatusAccepted = 53,
            ActionSetStatusProtocol = 54,
            ActionSetStatusRejected = 55,
            SETSENDCASE,
            ADDSENDCASE,
            ADDSENDCASE_VOLATILE,
            REMOVESENDCASE,
            REMOVETAXCASES,
            REMOVEALLTAXCASES,
            REMOVETAXCASESBYYEAR,
            GETNROFTAXCASES,
            GetVcsDataList,
            PRINT_PROTOCOL
        }

        /// <summary>
        /// The unnumbered members continue from 5: `INIT` is 6, `SET` 7, `ADD` 8 and `REMOVE` 9.
        /// </summary>
        public enum DataProviderMethodCode
        {
            MethodGetGuidList = 1,
            MethodGetData = 2,
            MethodGetStatus = 3,
            MethodSetData = 4,
            MethodSetStatus = 5,
            INIT,
            SET,
            ADD,
            REMOVE
        }

        /// <summary>
        /// Members with implicit values 0 to 2. The names spell out date patterns of growing
        /// precision, down to milliseconds.
        /// </summary>
        public enum DateTimeFormat
        {
            YyyyMmDd,
            YyyyMmDdHhmmss,
            YyyyMmDdHhmmssfff
        }

        /// <summary>
        /// Namespace generation. `V11` matches `ElsterSchemeNameV11` and `ElsterSchemeContentV11`.
        /// </summary>
        public enum ElsterNamespaceVersion
        {
            V01,
            V11
        }

        /// <summary>
        /// The fixed GUID and `ComVisible` expose this enum to COM under a stable identity, so COM
        /// clients see the same numbers. `NoError` is 0, and the following members count up to
        /// `CorrectionSendedFirst` at 13. Reordering them changes what those clients receive.
        /// </summary>
        [Guid("93607DB7-A970-49E8-A82D-5A056FEE9DF8")]
        [ComVisible(true)]
        public enum ErrorCode
        {
            NoError = 0,
            ComponentAccessFailed,
            OpenAccessFailed,
            ReadAccessFailed,
            WriteAccessFailed,
            MissingParameter,
            InvalidParameter,
            DuplexDataCase,
            /// <summary>
            /// Value 8. Its message text is `ErrActiveCompanyGuidmissing`.
            /// </summary>
            ActiveCompanyGuidMissing,
            VcRuntimeNotInstalled,
            CertificateIsLocked,
            InvalidTaxCaseSettings,
            UserIgnoredEricDataProtectionInfo,
            /// <summary>
            /// Value 13. Its message texts are `CorrectionSendedFirst` and
            /// `CorrectionSendedFirstDetails`.
            /// </summary>
            CorrectionSendedFirst
        }

        /// <summary>
        /// `AppID` is 0 and `DataPath` is 1.
        /// </summary>
        public enum ParamIdentifier
        {
            AppID,
            DataPath
        }

        /// <summary>
        /// Granularity of a reporting period. The overlap messages below also use a two-month
        /// period, which has no member here.
        /// </summary>
        public enum PeriodType
        {
            Month,
            Quarter,
            Year
        }

        /// <summary>
        /// `Default` is 0. The last two members, in upper case, are 8 and 9.
        /// </summary>
        public enum PrintActionType
        {
            Default,
            Preview,
            Protocol,
            Details,
            PrintEmployeeSelection,
            PrintDocument,
            PrintAllDaqProtocols,
            PrintReceipt,
            DATEN_HATTEN_FEHLER,
            DRUCKEN_PREVIEW_FOR_MANIPULATED_DATA
        }

        /// <summary>
        /// Enum form of the scale option. `NoOption` is 0, `Single` 1 and `Config` 2.
        /// </summary>
        public enum ScaleOption
        {
            NoOption,
            Single,
            Config
        }

        /// <summary>
        /// `Default` to `PartiallyAccepted` are 0 to 6, in the same order as the `StatusTxt`
        /// constants apart from `WaitingForProtocol`. `ManuallyAccepted` is 7 and
        /// `ManuallyRejected` is 8.
        /// </summary>
        public enum StatusIDs
        {
            Default,
            Ready,
            Delayed,
            Accepted,
            Rejected,
            Protocol,
            PartiallyAccepted,
            /// <summary>
            /// The `ComVisible(false)` attribute applies only to the member that follows it, not to
            /// `ManuallyRejected`.
            /// </summary>
            [ComVisible(false)]
            ManuallyAccepted,
            ManuallyRejected
        }

        /// <summary>
        /// `Default` is 0, then `UstVa` to `UstE` are 1 to 13, matching the `Elsdat` data-kind
        /// strings. Members from the first `TAXTYPE__` onward continue at 14, up to
        /// `StateFiscalData` at 29.
        /// </summary>
        public enum TaxType
        {
            Default,
            UstVa,
            LstA,
            LstB,
            UstDv,
            EstE,
            Zm,
            Ebilanz,
            EueR,
            ElstamAn,
            ElstamAb,
            ElstamUm,
            ElstamAenListAbh,
            UstE,
            TAXTYPE__VORANMELDUNG__NORMAL,
            TAXTYPE__VORANMELDUNG__SONDERABSCHLUSS,
            TAXTYPE__VORANMELDUNG__SONDERABSCHLUSSS,
            TAXTYPE__VORANMELDUNG__DAUERFRISTVERLAENGERUNG,
            TAXTYPE__VORAUSZAHLUNG_ANMELDUNG,
            TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__NORMAL,
            TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__KORREKTUR,
            TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__KORREKTUR_FUER_VORHERGEHENDE_JAHRE,
            TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__VERGUETUNG_VON_VORSTEUERBETRAEGEN,
            TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__SONDERFAELLE,
            /// <summary>
            /// The last six members have values 24 to 29.
            /// </summary>
            Anmeldungssteuern,
            Sozialversicherung,
            Abrufprotokoll,
            GewerbeAnzeige,
            GenericFiscalData,
            StateFiscalData
        }

        #endregion

        #region Sendung Check.

        // title
        public const string TimeCheckTitle = "Prüfung {0}";

        // doublication
        public const string DuplexAst = "Eine “{0}“ für diesen Zeitraum wurde bereits gesendet oder liegt {1}.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// No placeholder. This text can be shown as it is or passed through `string.Format`
        /// without arguments.
        /// </summary>
        public const string DuplexAstDetails = "Sollte keine Anforderung des Finanzamts vorliegen, aktivieren Sie für erneute Sendungen das Kontrollkästchen “Berichtigte Meldung“.";

        // first in sendingbasket
        public const string FirstAstInSendingBasket = "Sie versuchen eine berichtigte “{0}“ für einen Zeitraum zu senden, für den bereits eine andere Meldung {1} liegt.\n\n" +
          "Der Vorgang wird abgebrochen.";

        /// <summary>
        /// `{0}` again names the place where the blocking report lies.
        /// </summary>
        public const string FirstAstInSendingBasketDetails = "Versenden oder Löschen Sie zuerst die Meldung {0}, bevor Sie eine weitere Meldung senden.";

        /// <summary>
        /// No placeholder. This is the LStB-specific form of the first-in-basket message.
        /// </summary>
        public const string FirstLstbInSendingBasket = "Sie versuchen eine berichtigte Lohnsteuerbescheinigung zu senden, obwohl für diesen Zeitraum noch eine nicht versendete Lohnsteuerbescheinigung im Ausgangskorb liegt. "
                                                     + "Versenden Sie zuerst die Lohnsteuerbescheinigung im Ausgangskorb, und anschließend ggf. eine berichtigte Sendung.";

        // correction sendet first
        public const string CorrectionSendedFirst = "Sie versuchen, eine berichtigte “{0}“ zu senden. Für diesen Zeitraum wurde noch keine Erstmeldung gesendet.\n\n" +
          "Der Vorgang wird abgebrochen.";
        /// <summary>
        /// Pairs with `ErrorCode.CorrectionSendedFirst`.
        /// </summary>
        public const string CorrectionSendedFirstDetails = "Erst nach erfolgreichem Versand der Erstsendung kann eine “Berichtigte Meldung“ gesendet werden.";

        // duplicate Lstb with same year
        public const string DuplexLstbReady = "Es befindet sich bereits eine Lohnsteuerbescheinigung für {0} {1}. " +
                "Versenden oder löschen Sie diese zunächst.";
        /// <summary>
        /// One placeholder, for the period.
        /// </summary>
        public const string DuplexLstbDelayed = "Es wurde bereits eine Lohnsteuerbescheinigung für {0} gesendet. " +
                "Holen Sie zunächst das entsprechende Protokoll ab.";
        /// <summary>
        /// `{0}` names the place where the sent but not yet fetched report lies.
        /// </summary>
        public const string DuplexLstbReadyDetails = "Es ist nicht möglich eine Lohnsteuerbescheinigung für einen Zeitraum erneut zu versenden, " +
                "wenn für diesen Zeitraum bereits eine versendete Meldung {0} liegt, " +
                "für die das Protokoll noch nicht abgeholt wurde.";

        // tPeriodSelection

        public const string DoublemonthInclMonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für den bereits eine “{0}“ versandt wurde. " +
          "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// `{2}` is a quarter, which is grammatically neuter, so the text reads "für das", unlike
        /// the two-month case.
        /// </summary>
        public const string QuarterInclMonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. " +
          "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        public const string YearInclMonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. " +
          "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        public const string QuarterInclDoublemonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// Same wording as `QuarterInclDoublemonth`. It is a separate constant, so the two can
        /// diverge.
        /// </summary>
        public const string YearInclDoublemonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        /// <summary>
        /// Begins with "Das" rather than "Der" because the selected period `{1}` here is a quarter.
        /// </summary>
        public const string YearInclQuarter = "Das zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        /// <summary>
        /// `{0}en` appends a plural ending to the report name. A name like "Anmeldung" becomes
        /// "Anmeldungen", so `{0}` should be a noun that forms its plural that way.
        /// </summary>
        public const string DoublemonthInclMonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für diesen Doppelmonat nur noch berichtigte “{0}en“ gesendet werden.\n" +
          "Für die kommenden Doppelmonate ist es möglich Monatsmeldungen zu senden, sofern noch keine Doppelmonatsmeldung gesendet wurde.";
        public const string QuarterInclMonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Quartal nur noch berichtigte “{0}en“ gesendet werden.\n" +
          "Für die kommenden Quartale ist es möglich Monatsmeldungen zu senden, sofern noch keine Quartalsmeldung gesendet wurde.";
        public const string YearInclMonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\n" +
          "Für die kommenden Jahre ist es möglich Monatsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.";

        public const string QuarterInclDoublemonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Quartal nur noch berichtigte “{0}en“ gesendet werden.\n" +
          "Für die kommenden Quartale ist es möglich Doppelmonate zu senden, sofern noch keine Quartalsmeldung gesendet wurde.";
        public const string YearInclDoublemonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\n" +
          "Für die kommenden Jahre ist es möglich Doppelmonatsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.";

        public const string YearInclQuarterDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\n" +
          "Für die kommenden Jahre ist es möglich Quartalsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.";

        // tPeriodSelection2
        public const string MonthInDoublemonth = "Sie versuchen eine “{0}“ für den {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// `{1}` takes "das" because it is a quarter, and `{2}` takes "den" because it is a month.
        /// </summary>
        public const string MonthInQuarter = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        public const string MonthInYear = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        public const string DoublemonthInQuarter = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        public const string DoublemonthInYear = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        /// <summary>
        /// Both periods are neuter here, a year and a quarter, so both placeholders follow "das".
        /// </summary>
        public const string QuarterInYear = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für das {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        /// <summary>
        /// As above, `{0}en` forms the plural of the report name.
        /// </summary>
        public const string MonthInDoublemonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Doppelmonat nur noch “{0}en“ für einzelne Monate versenden.";
        public const string MonthInQuarterDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Quartal nur noch “{0}en“ für einzelne Monate versenden.";
        public const string MonthInYearDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.";

        /// <summary>
        /// Unlike the other details texts, this one uses `{0}` without the plural ending.
        /// </summary>
        public const string DoublemonthInQuarterDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Quartal nur noch eine “{0}“ für den verbliebenen Monat, oder “berichtigte Meldungen“ für den gesamten Doppelmonat versenden.";
        public const string DoublemonthInYearDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.";

        /// <summary>
        /// Closing details text. It takes the same single placeholder with the plural ending as the
        /// month and two-month year cases.
        /// </summary>
        public const string QuarterInYearDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.";

        #endregion
    }

}
