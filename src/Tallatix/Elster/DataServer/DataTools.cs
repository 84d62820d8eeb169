/*
 * Holds the constants used around ELSTER tax data and the write-side entry points that act on it.
 * The constants are XML schema prefixes, namespace format strings, element names, short
 * message-type codes, status strings and German dialog texts for checks on overlapping reporting
 * periods. Each public Exec method first calls CheckIfObjectIsDisposed. ExecSetData then validates
 * and dispatches a set-data action. ExecSetStatus, ExecCopyDataDelivererToTaxCase and
 * ExecSetResultEntry instead walk a comma-separated GUID list and update the matching
 * TaxDataEntity rows inside a scope over SqLiteEntityContext and a transaction.
 * SqLiteEntityContext must be assigned before those three methods run, and this object owns it:
 * Dispose releases it.
 */
namespace Tallatix.Elster.DataServer
{
    using VALVAVEL.Core.Diagnostics.LoggingV4;
    using Valvavel.Core.Persistence;
    using Valvavel.Core.Persistence.SqlQuery;
    using Lannetra.Components.Elster.TransmissionInterfaces;
    using Lannetra.Components.ElsterInterfaces.V2;
    using Lannetra.Components.ElsterUtilities;
    using Lannetra.Components.Elster.DbUtilities;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.XPath;

    public partial class DataTools : IDisposable
    {
        #region Constants
        protected const string ProviderVersion = "1.0";

        /// <summary>
        /// Under the XML Namespaces standard, this is the reserved namespace URI of xmlns
        /// declaration attributes.
        /// </summary>
        protected const string W3OrgNameSpace = "http://www.w3.org/2000/xmlns/";


        /// <summary>
        /// A UTF-8 XML declaration string, kept separate from the schema constants below.
        /// </summary>
        protected const string ElsterXmlHeaderConfig = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

        /// <summary>Name des XML-Ausgabeschemas: Elster-XML V1.1</summary>
        protected const string ElsterSchemeNameV11 = "elsterV11";
        /// <summary>Inhalt des XML-Ausgabeschemas: Elster-XML V1.1</summary>
        protected const string ElsterSchemeContentV11 = "http://www.elster.de/elsterxml/schema/v11";


        /// <summary>Name des XML-Ausgabeschemas: Ustva 2020</summary>
        protected const string ElsterSchemeNameUstva20Root = "Ustva20";
        /// <summary>Name des XML-Ausgabeschemas: Ustva</summary>
        protected const string ElsterSchemeNameUstvaTemplate = "Ustva{0}";
        /// <summary>Inhalt des XML-Ausgabeschemas: Ustva</summary>
        protected const string ElsterSchemeContentUstvaTemplate = "http://finkonsens.de/elster/elsteranmeldung/ustva/v{0}";


        /// <summary>Name des XML-Ausgabeschemas:  Lsta</summary>
        protected const string ElsterSchemeNameLstaTemplate = "Lsta{0}";
        /// <summary>Inhalt des XML-Ausgabeschemas: Lsta</summary>
        protected const string ElsterSchemeContentLstaTemplate = "http://finkonsens.de/elster/elsteranmeldung/lsta/v{0}";


        /// <summary>Name des XML-Ausgabeschemas:  Uste</summary>
        protected const string ElsterSchemeNameUsteTemplate = "Uste{0}";
        /// <summary>Inhalt des XML-Ausgabeschemas: Uste</summary>
        protected const string ElsterSchemeContentUsteTemplate = "http://finkonsens.de/elster/elstererklaerung/ust/e50/v{0}";


        /// <summary>Name des XML-Ausgabeschemas: Euer</summary>
        protected const string ElsterSchemeNameEuerTemplate = "Euer{0}";
        /// <summary>Inhalt des XML-Ausgabeschemas: Euer</summary>
        protected const string ElsterSchemeContentEuerTemplate = "http://finkonsens.de/elster/elstererklaerung/euer/e77/v{0}";


        /// <summary>Name des XML-Ausgabeschemas: Elsterlohn</summary>
        protected const string ElsterSchemeNameLstbTemplateDeprecated = "elsterlohn";

        /// <summary>Inhalt des XML-Ausgabeschemas: Elsterlohn</summary>
        protected const string ElsterSchemeContentLstbTemplateDeprecated = "http://www.elsterlohn.de/{0}/XMLSchema";

        /// <summary>Inhalt des XML-Ausgabeschemas: Elsterlohn</summary>
        protected const string ElsterSchemeContentLstbTemplate = "http://finkonsens.de/rms/elo/lstb/v{0}";


        /// <summary>Name des XML-Ausgabeschemas: ElsterlohnStorno</summary>
        protected const string ElsterlohnStornoSchemeName = "elsterlohnStorno";
        /// <summary>Inhalt des XML-Ausgabeschemas: ElsterlohnStorno</summary>
        protected const string ElsterlohnStornoSchemeDeprecated = "http://www.elsterlohn.de/LStBStornoV1/XMLSchema";
        /// <summary>Inhalt des XML-Ausgabeschemas: ElsterlohnStorno</summary>
        protected const string ElsterlohnStornoScheme = "http://finkonsens.de/rms/elo/lstbstorno/v2";


        /// <summary>Name des XML-Ausgabeschemas: elsterloh2</summary>
        protected const string Elsterlohn2SchemeName = "elsterlohn2";
        /// <summary>Inhalt des XML-Ausgabeschemas: elsterlohn2</summary>
        protected const string Elsterlohn2Scheme = "http://www.elster.de/elo2/datenuebermittler";


        /// <summary>Name des XML-Ausgabeschemas: Eloa</summary>
        protected const string Elo2AnAnmeldenSchemeName = "Elo2AnAnmelden";
        /// <summary>
        /// Namespace value that goes with Elo2AnAnmeldenSchemeName. The next four value constants
        /// follow the same name/value pairing as the summarised pairs above.
        /// </summary>
        protected const string Elo2AnAnmeldenScheme = "http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAnmeldenRequest";


        /// <summary>Name des XML-Ausgabeschemas: Eloa</summary>
        protected const string Elo2AnAbmeldenSchemeName = "Elo2AnAbmelden";
        protected const string Elo2AnAbmeldenScheme = "http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAbmeldenRequest";


        /// <summary>Name des XML-Ausgabeschemas: Eloa</summary>
        protected const string Elo2DueWechselSchemeName = "Elo2DueWe";
        protected const string Elo2DueWechselScheme = "http://www.elster.de/elo2/datenuebermittler/DatenuebermittlerWechselRequest";


        /// <summary>Name des XML-Ausgabeschemas: Eloa</summary>
        protected const string Elo2AnmAgSchemeName = "Elo2AnAg";
        protected const string Elo2AnmAgScheme = "http://www.elster.de/elo2/datenuebermittler/anmelden/Arbeitgeber";


        /// <summary>Name des XML-Ausgabeschemas: Eloa</summary>
        protected const string Elo2AnmAnSchemeName = "Elo2AnAn";
        protected const string Elo2AnmAnScheme = "http://www.elster.de/elo2/datenuebermittler/anmelden/Arbeitnehmer";


        /// <summary>Name des XML-Ausgabeschemas: Xbrl</summary>
        protected const string XbrlSchemeName = "Xbrl2003";
        /// <summary>
        /// Namespace value that goes with XbrlSchemeName.
        /// </summary>
        protected const string XbrlScheme = "http://www.xbrl.org/2003/instance";


        /// <summary>Name des XML-Ausgabeschemas: Covid</summary>
        protected const string CovidSchemeName = "Covid";
        /// <summary>Inhalt des XML-Ausgabeschemas: Covid</summary>
        protected const string CovidScheme = "http://finkonsens.de/elster/elsternachricht/SteuererleichterungCOVID/v1";


        /// <summary>
        /// Element names used to navigate the data and configuration XML. Each constant holds the
        /// exact element name, so changing a value changes which nodes are found.
        /// </summary>
        protected const string ElsdatElsterDaten = "ElsterDaten";
        protected const string ElsdatZentrale = "Zentrale";
        /// <summary>
        /// ExecCopyDataDelivererToTaxCase searches for this element anywhere in the configuration
        /// document to read the certificate characteristics.
        /// </summary>
        protected const string ElsdatKonfiguration = "Konfiguration";
        protected const string Certificate = "HistoryItem";
        /// <summary>
        /// Child of the Konfiguration element. Its content is converted to bytes and stored in
        /// ReserveBlob3 of each updated tax data case.
        /// </summary>
        protected const string ElsdatCertCharacteristics = "CertificateCharacteristics";
        /// <summary>
        /// ExecSetData passes this as the first argument to ModifyListAdd for
        /// ActionSetDataChgTaxData.
        /// </summary>
        protected const string ElsdatSteuerdaten = "Steuerdaten";
        protected const string ElsdatVerwaltung = "Verwaltung";
        protected const string ElsdatLxElsa = "LX_Elsa";
        protected const string ElsdatRealdata = "RealData";
        protected const string ElsdatLinkdata = "LinkData";
        protected const string ElsdatEmployees = "Employees";
        protected const string ElsdatSendcase = "SendCase";
        /// <summary>
        /// Configuration element holding the data deliverer. Its child elements Name, Strasse, Plz,
        /// Ort, Tel, Email and Web are copied onto tax data cases.
        /// </summary>
        protected const string ElsdatSendungsLieferant = "SendungsLieferant";
        protected const string ElsdatGuid = "GUID";

        protected const string ElsdatElster = "Elster";
        protected const string ElsdatXbrl = "xbrl";
        protected const string ElsdatTransferHeader = "TransferHeader";

        /// <summary>
        /// Element names inside the data part and the Nutzdatenblock of an ELSTER document.
        /// </summary>
        protected const string ElsdatDatenArt = "DatenArt";
        protected const string ElsdatElstDatenteil = "DatenTeil";
        protected const string ElsdatNutzdatenblock = "Nutzdatenblock";
        protected const string ElsdatNdblckNdhEmpfaenger = "Empfaenger";
        protected const string ElsdatNdblckNutzdaten = "Nutzdaten";
        protected const string ElsdatNdblckNdAnmeldest = "Anmeldungssteuern";
        protected const string ElsdatNdblckNdE50 = "E50";
        protected const string ElsdatNdblckNdE77 = "E77";
        protected const string ElsdatNdblckNdArbeitnehmerAn = "ArbeitnehmerAnmeldenRequest";
        protected const string ElsdatNdblckNdArbeitnehmerAb = "ArbeitnehmerAbmeldenRequest";
        protected const string ElsdatNdblckNdDueWechsel = "DatenuebermittlerWechselRequest";
        protected const string ElsdatNdblckNdDatenabholung = "Datenabholung";
        protected const string ElsdatNdblckNdBestgrundlagen = "Besteuerungsgrundlagen";
        protected const string ElsdatNdblckNdArbeitgeber = "Arbeitgeber";
        protected const string ElsdatNdblckNdArbeitnehmer = "Arbeitnehmer";
        protected const string ElsdatNdblckNdArbgname = "ArbGName";
        protected const string ElsdatNdblckNdArbgFaNr = "ArbGFANr";
        protected const string ElsdatNdblckNdArbgStNr = "ArbGStNr";
        protected const string ElsdatNdblckNdDauer = "Dauer";
        protected const string ElsdatNdblckNdAnfang = "Anfang";
        protected const string ElsdatNdblckNdEnde = "Ende";
        protected const string ElsdatNdblckNdAnfrage = "Anfrage";
        protected const string ElsdatNdblckNdJste = "Jahressteuererklaerung";
        protected const string ElsdatNdblckNdJsteVorsatz = "Vorsatz";
        protected const string ElsdatNdblckNdJsteUnterfallart = "Unterfallart";
        protected const string ElsdatNdblckNdJsteStNr = "StNr";
        protected const string ElsdatNdblckNdJsteId = "ID";
        /// <summary>
        /// Has the same value as ElsdatNdblckNdCode further down, so a lookup through either
        /// constant matches the same element.
        /// </summary>
        protected const string ElsdatNdblckNdJsteZeitraum = "Zeitraum";
        protected const string ElsdatNdblckAnweisung = "Anweisung";
        protected const string ElsdatNdblckNdRefKmId = "RefKmId";
        protected const string ElsdatNdblckNdCovid = "SteuererleichterungCOVID";

        /// <summary>
        /// Public short codes of the message types, visible to code outside this class.
        /// </summary>
        public const string ElsdatUstva = "UStVA";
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
        /// Long names of the message types.
        /// </summary>
        protected const string ElsdatSteueranmeldung = "Steueranmeldung";
        protected const string ElsdatLohnsteueranmeldung = "Lohnsteueranmeldung";
        protected const string ElsdatLohnsteuerbescheinigung = "Lohnsteuerbescheinigung";
        protected const string ElsdatLohnsteuerbescheinigungStorno = "LStBStorno";
        protected const string ElsdatUmsatzsteuerVoranmeldung = "Umsatzsteuervoranmeldung";
        protected const string ElsdatDauerfristVerlaengerung = "Dauerfristverlaengerung";
        protected const string ElsdatUmsatzsteuerSvz = "Umsatzsteuersondervorauszahlung";
        protected const string ElsdatUmsatzsteuerErklaerung = "Umsatzsteuererklärung";
        /// <summary>
        /// Unlike the element-name constants, this value contains a space, so it cannot be used as
        /// an XML element name.
        /// </summary>
        protected const string ElsdatZusammenfassendeMeldung = "Zusammenfassende Meldung";

        protected const string ElsdatNdblckNdJahr = "Jahr";
        /// <summary>
        /// Same value as ElsdatNdblckNdJsteZeitraum.
        /// </summary>
        protected const string ElsdatNdblckNdCode = "Zeitraum";
        protected const string ElsdatNdblckNdSteuernummer = "Steuernummer";
        protected const string ElsdatNdblckNdSteuerfall = "Steuerfall";
        /// <summary>
        /// Root element name of the protocol document that ExecSetResultEntry builds and extends.
        /// </summary>
        protected const string ElsnodeResult = "Result";

        /// <summary>
        /// ExecSetResultEntry inserts each new entry right before the first closing tag of this
        /// element.
        /// </summary>
        protected const string ElsnodeStatusTextLog = "StatusTextLog";

        /// <summary>
        /// File names of two XML info files.
        /// </summary>
        protected const string ElsterInfoLg = "ElsterInfo.xml";
        protected const string ElsterInfoBh = "ElsterInfoBh.xml";

        /// <summary>
        /// Public status strings that can be stored in the Status field of a tax data case.
        /// </summary>
        public const string StatusTxtDefault = "Default";
        public const string StatusTxtReady = "Ready";
        public const string StatusTxtDelayed = "Delayed";
        public const string StatusTxtWaitingForProtocol = "WaitingForProtocol";
        public const string StatusTxtAccepted = "Accepted";
        public const string StatusTxtRejected = "Rejected";
        public const string StatusTxtProtocol = "Protocol";
        public const string StatusTxtPartiallyAccepted = "PartiallyAccepted";

        /// <summary>
        /// Element name and the two allowed values of the scale option.
        /// </summary>
        protected const string ElsdatScaleOption = "ScaleOption";
        protected const string ScaleOptionSingle = "SINGLE";
        protected const string ScaleOptionConfig = "CONFIG";

        protected const string ElsterPrintDirectory = "ElsterPrint";

        #region Prüfungen auf bereits gesendete Meldungen

        /// <summary>
        /// Separator of GUID lists. The methods in this file split on a literal ',' rather than on
        /// this constant.
        /// </summary>
        protected const string Comma = ",";
        /// <summary>
        /// Dialog title format: {0} receives the message type name.
        /// </summary>
        protected const string TimeCheckTitle = "Prüfung {0}";

        /// <summary>
        /// {0} is the message type and {1} is the phrase for where the earlier message lies. The
        /// details text below is shown with it.
        /// </summary>
        protected const string DuplexAst = "Eine “{0}“ für diesen Zeitraum wurde bereits gesendet oder liegt {1}.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        protected const string DuplexAstDetails = "Sollte keine Anforderung des Finanzamts vorliegen, aktivieren Sie für erneute Sendungen das Kontrollkästchen “Berichtigte Meldung“.";

        /// <summary>
        /// {0} is the message type and {1} the location phrase. The companion details text takes
        /// the same location phrase as {0}.
        /// </summary>
        protected const string FirstAstInSendingBasket = "Sie versuchen eine berichtigte “{0}“ für einen Zeitraum zu senden, für den bereits eine andere Meldung {1} liegt.\n\nDer Vorgang wird abgebrochen.";
        protected const string FirstAstInSendingBasketDetails = "Versenden oder Löschen Sie zuerst die Meldung {0}, bevor Sie eine weitere Meldung senden.";

        /// <summary>
        /// Has no placeholders, so it is used as is.
        /// </summary>
        protected const string FirstLstbInSendingBasket = "Sie versuchen eine berichtigte Lohnsteuerbescheinigung zu senden, obwohl für diesen Zeitraum noch eine nicht versendete Lohnsteuerbescheinigung im Ausgangskorb liegt. Versenden Sie zuerst die Lohnsteuerbescheinigung im Ausgangskorb, und anschließend ggf. eine berichtigte Sendung.";

        /// <summary>
        /// {0} is the message type. Together with its details text, this covers a correction sent
        /// before any first message for the period.
        /// </summary>
        protected const string CorrectionSendedFirst = "Sie versuchen, eine berichtigte “{0}“ zu senden. Für diesen Zeitraum wurde noch keine Erstmeldung gesendet.\n\nDer Vorgang wird abgebrochen.";
        protected const string CorrectionSendedFirstDetails = "Erst nach erfolgreichem Versand der Erstsendung kann eine “Berichtigte Meldung“ gesendet werden.";

        /// <summary>
        /// {0} is the period and {1} the location phrase.
        /// </summary>
        protected const string DuplexLstbReady = "Es befindet sich bereits eine Lohnsteuerbescheinigung für {0} {1}. Versenden oder löschen Sie diese zunächst.";

        /// <summary>
        /// {0} is the period.
        /// </summary>
        protected const string DuplexLstbDelayed = "Es wurde bereits eine Lohnsteuerbescheinigung für {0} gesendet. Holen Sie zunächst das entsprechende Protokoll ab.";

        /// <summary>
        /// {0} is the location phrase, as in the texts above.
        /// </summary>
        protected const string DuplexLstbReadyDetails = "Es ist nicht möglich eine Lohnsteuerbescheinigung für einen Zeitraum erneut zu versenden, wenn für diesen Zeitraum bereits eine versendete Meldung {0} liegt, für die das Protokoll noch nicht abgeholt wurde.";

        /* [0] Aktuelle Meldungsart [1] ausgewählter Zeitraum, [2] Zeitraum Vorraussendung */

        // Doppelmonat inkludiert Monat
        protected const string DoublemonthInclMonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für den bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// Same text as DoublemonthInclMonth except for the article before {2}. German uses den for
        /// Doppelmonat and das for Quartal and Jahr.
        /// </summary>
        protected const string QuarterInclMonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// Identical text to QuarterInclMonth. A separate constant is kept per period pair.
        /// </summary>
        protected const string YearInclMonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        // Quartal inkludiert Doppelmonat
        protected const string QuarterInclDoublemonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// Identical text to QuarterInclDoublemonth.
        /// </summary>
        protected const string YearInclDoublemonth = "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        // Jahr inkludiert Quartal
        protected const string YearInclQuarter = "Das zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        // [0] Meldungsart
        protected const string DoublemonthInclMonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für diesen Doppelmonat nur noch berichtigte “{0}en“ gesendet werden.\nFür die kommenden Doppelmonate ist es möglich Monatsmeldungen zu senden, sofern noch keine Doppelmonatsmeldung gesendet wurde.";
        /// <summary>
        /// {0} is the singular message type. The text appends en to it to form the plural, for
        /// example Meldung becomes Meldungen.
        /// </summary>
        protected const string QuarterInclMonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Quartal nur noch berichtigte “{0}en“ gesendet werden.\nFür die kommenden Quartale ist es möglich Monatsmeldungen zu senden, sofern noch keine Quartalsmeldung gesendet wurde.";
        protected const string YearInclMonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\nFür die kommenden Jahre ist es möglich Monatsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.";
        protected const string QuarterInclDoublemonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Quartal nur noch berichtigte “{0}en“ gesendet werden.\nFür die kommenden Quartale ist es möglich Doppelmonate zu senden, sofern noch keine Quartalsmeldung gesendet wurde.";
        protected const string YearInclDoublemonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\nFür die kommenden Jahre ist es möglich Doppelmonatsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.";
        protected const string YearInclQuarterDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\nFür die kommenden Jahre ist es möglich Quartalsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.";

        /* [0] aktuelle Meldungart, [1] neuer Zeitraum, [2] Exklusions-Zeitraum */

        // Monat exklusiv Doppelmonat
        protected const string MonthInDoublemonth = "Sie versuchen eine “{0}“ für den {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// Placeholders follow the comment above: {1} is the newly chosen period and {2} the
        /// already sent one. The article before each matches its period, with den for Monat and
        /// Doppelmonat and das for Quartal and Jahr.
        /// </summary>
        protected const string MonthInQuarter = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        protected const string MonthInYear = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        // Doppelmonat exklusiv Quartal
        protected const string DoublemonthInQuarter = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        /// <summary>
        /// Identical text to DoublemonthInQuarter.
        /// </summary>
        protected const string DoublemonthInYear = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";
        // Quartal exklusiv Jahr
        protected const string QuarterInYear = "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für das {2} gesendet haben. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\nMöchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?";

        // [0] aktuelle Meldungart
        protected const string MonthInDoublemonthDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Doppelmonat nur noch “{0}en“ für einzelne Monate versenden.";
        /// <summary>
        /// Like the details texts above, {0} is the singular message type and the plural is built
        /// by appending en.
        /// </summary>
        protected const string MonthInQuarterDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Quartal nur noch “{0}en“ für einzelne Monate versenden.";
        protected const string MonthInYearDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.";
        protected const string DoublemonthInQuarterDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Quartal nur noch eine “{0}“ für den verbliebenen Monat, oder “berichtigte Meldungen“ für den gesamten Doppelmonat versenden.";
        protected const string DoublemonthInYearDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.";
        protected const string QuarterInYearDetails = "Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.";

        #endregion

        #endregion

        #region Members

        /// <summary>
        /// All six lists are readonly, so the list instances stay fixed for the object's lifetime
        /// and only their contents change.
        /// </summary>
        private readonly List<string> _listModifyBase = new List<string>();
        private readonly List<string> _listModifyAction = new List<string>();
        private readonly List<string> _listModifyTag = new List<string>();
        private readonly List<string> _listModifyCompData = new List<string>();
        private readonly List<string> _listModifyNewData = new List<string>();
        private readonly List<string> _listTag = new List<string>();

        private long _clnPdf;
        private long _clnXml;

        /// <summary>
        /// Set once by Dispose(bool). Later Dispose calls then do nothing.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Owned by this object: Dispose(true) disposes it and sets the field to null.
        /// </summary>
        private IEntityContext _sqLiteEntityContext;

        /// <summary>
        /// Static, so every DataTools instance in the process shares these two values.
        /// </summary>
        private static string _dataPath;
        private static string _appId;

        #endregion


        #region Constructor (nur SignatureV6)

        /// <summary>
        /// Internal, so only code in the same assembly can create instances.
        /// </summary>
        internal DataTools()
        {
            HideProgressBar = false;
        }

        #endregion


        #region Destructor
        /// <summary>
        /// Runs only if Dispose() was not called. It passes false, so the entity context is not
        /// touched from the finalizer thread.
        /// </summary>
        ~DataTools()
        {
            Dispose(false);
        }
        #endregion

        #region Implementation of the Factory interface

        /// <summary>
        /// The setter replaces the field without disposing an earlier context. The context assigned
        /// last is the one Dispose releases.
        /// </summary>
        public IEntityContext SqLiteEntityContext
        {
            get { return _sqLiteEntityContext; }
            set { _sqLiteEntityContext = value; }
        }



        public bool HideProgressBar { get; set; }

        #endregion

        #region Implementation of the IDisposable interface

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Disposal is already done, so the finalizer is suppressed and does not run
            // Dispose(false) later.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Disposes all managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">Indicates whether managed resources should be disposed. </param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls, or a finalizer after an explicit Dispose, do nothing.
            if (_disposed)
            {
                return;
            }

            // Managed objects are released only on an explicit Dispose. During finalization, the
            // context may already have been finalized itself.
            if (disposing)
            {
                if (_sqLiteEntityContext != null)
                {
                    _sqLiteEntityContext.Dispose();
                    _sqLiteEntityContext = null;
                }
            }

            // Set on both paths, so even a finalizer run marks the object as disposed.
            _disposed = true;
        }

        #endregion

        public IProductInfo ProductInfo { get; set; }

        public HandleExceptionHandler Callback { get; set; }

        /// <summary>
        /// bestimmt die Steuernummer für einen gegebenen Bundesland-Schlüssel
        /// </summary>
        /// <param name="classicTaxNr">Steuernummer nach der Papierregel (bundeseinheitliches System)</param>
        /// <param name="bundesLandId">Bundesland in Enumeration, cf. <see cref="FederalState"/></param>
        /// <returns>Bundesspezifische Steuernummer, Zeichenkette ohne Trennzeichen</returns>
        public static string GetFederalTaxNr(string classicTaxNr, long bundesLandId)
        {
            // The id is turned into an invariant string and parsed as the enum. A numeric string
            // parses even when no FederalState member has that value, so for example 99 is passed
            // on as (FederalState)99. A value outside the enum's underlying range fails to parse
            // and yields an empty string.
            if (Enum.TryParse(Convert.ToString(bundesLandId, CultureInfo.InvariantCulture), out FederalState federalState))
            {
                // A null from TaxNumber becomes an empty string, so callers never receive null.
                return TaxNumber.GetFederalTaxNumber(classicTaxNr, federalState) ?? string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the action, the XML, the tags and the GUIDs, then dispatches. It returns 0
        /// unless removing a tax data case fails, in which case it returns -1. Details come back
        /// through the ref error parameters.
        /// </summary>
        public int ExecSetData(DataProviderActionType action, string guidListIn, ref string guidListOut, string tagList, string xmlDataIn, ref string xmlDataOut, ref ErrorCode errCode, ref string errorTitle, ref string errorText, ref string errorDetails)
        {
            CheckIfObjectIsDisposed();

            // Only the ActionSetDataRemTaxData branch changes this. Every other path returns 0,
            // even when validation rejects the input.
            int retVal = 0;

            // Stays false if any of the three parameter checks fails. The method then returns 0
            // and leaves guidListOut and xmlDataOut untouched.
            bool doWork = false;
            // The check runs on the integer values of the enum. Every action from
            // ActionSetDataAddChgConfig to ActionSetDataRemTaxData, ends included, passes.
            // Anything outside throws ElsterException with InvalidParameter, which is the only case
            // where this method throws for bad input itself.
            if (((int)action >= (int)DataProviderActionType.ActionSetDataAddChgConfig) && ((int)action <= (int)DataProviderActionType.ActionSetDataRemTaxData))
            {
                // Alles OK, also weiter mit der Verarbeitung...
                if (IsParamXmlDataOk(DataProviderMethodCode.MethodSetData, action, xmlDataIn) == true && IsParamTagOk(DataProviderMethodCode.MethodSetData, action, tagList) == true)
                {
                    // This relies on the enum order: every action numbered below
                    // ActionSetDataAddTaxData is a configuration action, and those return an empty
                    // GUID list.
                    if ((action >= DataProviderActionType.ActionSetDataAddChgConfig) && (action < DataProviderActionType.ActionSetDataAddTaxData))
                    {
                        guidListOut = "";
                    }

                    // gültige Wildcard für Wildcard von Elster, um Verwechslung zu umgehen
                    if (String.Compare(guidListIn, "wildcard", true) == 0)
                    {
                        // The comparison ignores case, so Wildcard or WILDCARD also become "*".
                        // This happens before IsParamGuidOk, which therefore sees "*".
                        guidListIn = "*";
                    }

                    if (action == DataProviderActionType.ActionSetDataAddChgConfig)
                    {
                        // Configuration changes take no GUIDs. Any input list is dropped before
                        // the GUID check.
                        guidListIn = "";
                    }
                    
                    if (IsParamGuidOk(DataProviderMethodCode.MethodSetData, action, guidListIn) == true)
                    {
                        doWork = true;
                    }
                }
            }
            else
            {
                // Illegaler Aktionsparameter...
                Exception e = new ElsterException(string.Format("Illegal Action Value!"), (int)ErrorCode.InvalidParameter);
                throw e;
            }


            if (doWork == true)
            {
                string tagListResult = tagList;
                // Every action echoes the input XML back unchanged as output.
                xmlDataOut = xmlDataIn;

                // Runs before every action, so modify entries from an earlier call are cleared
                // first.
                ModifyListClear();

                switch (action)
                {

                    case DataProviderActionType.ActionSetDataAddChgConfig:
                        AddChgConfigData(xmlDataIn);
                        break;

                    case DataProviderActionType.ActionSetDataAddTaxData:
                        {
                            // Turns a null value into an empty string before AddTaxData receives
                            // it by reference.
                            if (string.IsNullOrEmpty(guidListOut))
                            {
                                guidListOut = string.Empty;
                            }

                            // Steuerdaten hinzufügen
                            if ((AddTaxData(ref guidListOut, tagListResult, xmlDataIn, ref errCode, ref errorTitle, ref errorText, ref errorDetails) && errCode == ErrorCode.NoError) || errCode == ErrorCode.DuplexDataCase)
                            {
                                // This branch runs when AddTaxData returns true with NoError. It
                                // also runs whenever errCode is DuplexDataCase, whatever
                                // AddTaxData returned. In both cases the send-case list is cleaned
                                // first and then extended by the new GUIDs.
                                CleanupSendCasesGuidList();
                                AddGuidListToSendCases(guidListOut);
                            }
                            else
                            {
                                // On any other outcome, no GUIDs are returned, so the caller
                                // cannot pick up a partial list.
                                guidListOut = string.Empty;
                            }
                        }
                        break;

                    case DataProviderActionType.ActionSetDataChgTaxData:
                        // Records the change through ModifyListAdd. This method itself writes
                        // nothing to the database for this action.
                        ModifyListAdd(ElsdatSteuerdaten, "Chg", tagListResult, string.Empty, xmlDataOut);
                        break;


                    case DataProviderActionType.ActionSetDataRemTaxData:
                        // An empty list skips the whole branch, including the send-case update
                        // below.
                        if (guidListIn != string.Empty)
                        {
                            // Entries are trimmed and blank ones skipped. For example, "a, ,b"
                            // removes a and then b.
                            string[] guidListArray = guidListIn.Split(',');
                            foreach (var guid in guidListArray)
                            {
                                string tmp = guid.Trim();
                                if (!string.IsNullOrEmpty(tmp))
                                {
                                    ExecRemoveSingleTaxDataCase(tmp, ref errCode, ref errorText);
                                    // Stops at the first failing GUID and returns -1. The GUIDs
                                    // after it are not processed.
                                    if (errCode != ErrorCode.NoError)
                                    {
                                        retVal = -1;
                                        break;
                                    }
                                }
                            }

                            // Runs after a failure too. guidListOut is never set in this branch,
                            // so the caller's incoming value is what gets added.
                            CleanupSendCasesGuidList();
                            AddGuidListToSendCases(guidListOut);
                        }

                        break;
                }
            }

            return retVal;
        }

        // Setzt den Status des Steuerdatenfalls und entfernt ihn ggf. aus den Sendefällen
        public int ExecSetStatus(string guidList, StatusIDs status, string deliveredDateTime, ref ErrorCode errCode, ref string errorText)
        {
            CheckIfObjectIsDisposed();

            int retVal = 0;

            // A null or empty list returns 0 without touching the database or the error
            // parameters.
            if (string.IsNullOrEmpty(guidList))
            {
                return retVal;
            }

            try
            {
                // The accessor and the transaction are created without naming a context, so they
                // rely on this enclosing scope over SqLiteEntityContext.
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    EntityAccessor<TaxDataEntity> ea = new EntityAccessor<TaxDataEntity>();
                    using (EntityTransactionScope scope = new EntityTransactionScope())
                    {
                        // Entries are not trimmed here, unlike the remove path in ExecSetData. "a,
                        // b" looks up " b", which needs its leading space to match.
                        string[] guidListArray = guidList.Split(',');
                        foreach (var guid in guidListArray)
                        {
                            EntityQuery query = new EntityQuery();
                            query.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, guid);
                            // GUIDs with no matching row are skipped without an error.
                            if (ea.TryLoadEntity(query, out TaxDataEntity loadedEntity))
                            {
                                loadedEntity.Status = GetStatusText(status);
                                loadedEntity.DateDelivered = XmlUtils.GetDateFromString(deliveredDateTime);
                                // Status values 2 to 4 and 6 to 8 also take the GUID out of the
                                // send cases. Values 0, 1, 5 and anything from 9 up leave it in.
                                // For example, status 5 updates the row but keeps the send case.
                                if ((int)status is (>= 2 and <= 4) or (>= 6 and <= 8))
                                {
                                    RemoveSendCaseGuid(guid);
                                }
                            }
                        }
                        // Called only after every GUID has been handled. An exception before this
                        // line skips it and goes to the catch below.
                        scope.Complete();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a date string that cannot be converted, is reported as
                // WriteAccessFailed with -1.
                errCode = ErrorCode.WriteAccessFailed;
                errorText = "Der Status des Steuerdatenfalls konnte nicht geschrieben werden. ";
                retVal = -1;
            }
            return retVal;
        }

        public void ExecCopyDataDelivererToTaxCase(string guidList)
        {
            CheckIfObjectIsDisposed();

            try
            {
                string configData = "";
                // ReadConfigData fills configData through the ref parameter.
                ReadConfigData(ref configData);

                XmlDocument configDoc = new XmlDocument();
                // An empty or malformed configuration throws here, and the catch below turns that
                // into an ElsterException.
                configDoc.LoadXml(configData);

                // The "//" search returns the first SendungsLieferant element anywhere in the
                // document, whatever its depth.
                var transferSender = configDoc.SelectSingleNode("//" + ElsdatSendungsLieferant);
                if (transferSender == null)
                {
                    // Without a deliverer element, nothing is written and no error is raised.
                    return;
                }

                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    EntityAccessor<TaxDataEntity> ea = new EntityAccessor<TaxDataEntity>();
                    using (EntityTransactionScope scope = new EntityTransactionScope())
                    {
                        // Entries are used untrimmed as in ExecSetStatus, and GUIDs with no
                        // matching row are skipped.
                        string[] guidListArray = guidList.Split(',');
                        foreach (var guid in guidListArray)
                        {
                            EntityQuery query = new EntityQuery();
                            query.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, guid);
                            if (ea.TryLoadEntity(query, out TaxDataEntity loadedEntity))
                            {
                                /* Only set when not set yet. */
                                if (loadedEntity.DatSendName == null)
                                {
                                    // DatSendName decides for all eight fields. A case whose name
                                    // is already set, even to an empty string, keeps its existing
                                    // address, contact and blob values, even when some of them are
                                    // null.
                                    loadedEntity.DatSendName = GetStringFromChildNode(transferSender, "Name");
                                    loadedEntity.DatSendStrasse = GetStringFromChildNode(transferSender, "Strasse");
                                    loadedEntity.DatSendPlz = GetStringFromChildNode(transferSender, "Plz");
                                    loadedEntity.DatSendOrt = GetStringFromChildNode(transferSender, "Ort");
                                    loadedEntity.DatSendTel = GetStringFromChildNode(transferSender, "Tel");
                                    loadedEntity.DatSendEmail = GetStringFromChildNode(transferSender, "Email");
                                    loadedEntity.DatSendWeb = GetStringFromChildNode(transferSender, "Web");
                                    /* Blob3 for Protokollabholung. */
                                    var root = configDoc.SelectSingleNode("//" + ElsdatKonfiguration);
                                    // If the configuration has no Konfiguration element,
                                    // ReserveBlob3 keeps its previous value while the deliverer
                                    // fields are still filled.
                                    if (root != null)
                                    {
                                        loadedEntity.ReserveBlob3 = GetByteArrayFromNode(root, ElsdatCertCharacteristics);
                                    }
                                }
                            }
                        }
                        // Commits only after all GUIDs are handled. A failure before this line
                        // skips it and goes to the catch below.
                        scope.Complete();
                    }
                }
            }
            catch (Exception)
            {
                // Every failure here, including malformed configuration XML or a null guid list,
                // surfaces as ElsterException with InvalidParameter. The original exception is not
                // passed on.
                var e = new ElsterException(string.Format("Illegal data assessment!"), (int)ErrorCode.InvalidParameter);
                throw e;
            }
        }

        public int ExecSetResultEntry(string guidList, string resultEntry, string creator, string logType, ref ErrorCode errCode, ref string errorText)
        {
            CheckIfObjectIsDisposed();

            int retVal = 0;

            // A null or empty list returns 0 without touching the database or the error
            // parameters.
            if (string.IsNullOrEmpty(guidList))
            {
                return retVal;
            }

            try
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    EntityAccessor<TaxDataEntity> ea = new EntityAccessor<TaxDataEntity>();
                    using (EntityTransactionScope scope = new EntityTransactionScope())
                    {
                        string[] guidListArray = guidList.Split(',');
                        foreach (var guid in guidListArray)
                        {
                            EntityQuery query = new EntityQuery();
                            query.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, guid);
                            if (ea.TryLoadEntity(query, out TaxDataEntity loadedEntity))
                            {
                                // The stored protocol is bytes. A null or empty result starts from
                                // a skeleton: for creator "X" it is <Result
                                // creator="X"><StatusTextLog></StatusTextLog></Result>. The
                                // creator text is inserted without escaping, so a quote in it
                                // makes the later XML check fail.
                                string strResult = StringUtil.ByteArrayToString(loadedEntity.Result);
                                if (string.IsNullOrEmpty(strResult))
                                {
                                    strResult = string.Format(@"<{0} creator=""{1}""><{2}></{2}></{0}>", ElsnodeResult,
                                        creator, ElsnodeStatusTextLog);
                                }
                                
                                try
                                {
                                    var sb = new StringBuilder();
                                    // The entry is spliced in before the first closing
                                    // StatusTextLog tag. For example, appending <E/> to the
                                    // skeleton gives
                                    // ...<StatusTextLog><E/></StatusTextLog></Result>. If the tag
                                    // is missing, IndexOf returns -1 and Substring throws, which
                                    // the outer catch reports as WriteAccessFailed.
                                    string searchString = string.Format("</{0}>", ElsnodeStatusTextLog);

                                    sb.Append(strResult.Substring(0, strResult.IndexOf(searchString)));
                                    sb.Append(resultEntry);
                                    sb.Append(strResult.Substring(strResult.IndexOf(searchString)));
                                    strResult = sb.ToString();
                                } 
                                catch (OutOfMemoryException) 
                                {
                                    // Only OutOfMemoryException is caught here. Other splice
                                    // failures reach the outer catch.
                                    var msg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                                    Log.Trace(msg.Substring(0, 30));
                                }
                                var testDoc = new XmlDocument();
                                // Parses the combined text only to check that it is well-formed
                                // XML. If it is not, this throws before Result is assigned, the
                                // remaining GUIDs are skipped, and Complete is not called.
                                testDoc.LoadXml(strResult);
                                // Stores the checked text back into the entity as bytes.
                                loadedEntity.Result = StringUtil.StringToByteArray(strResult);
                            }
                        }
                        // Reached only when every GUID in the list passed the XML check.
                        scope.Complete();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in loading, splicing or checking the protocol, for any GUID, ends
                // with WriteAccessFailed and -1.
                errCode = ErrorCode.WriteAccessFailed;
                errorText = "Das technische Protokoll des Steuerdatenfalls konnte nicht geschrieben werden. ";
                retVal = -1;
            }
            return retVal;
        }
    }
}
