/*
 * Prepares tax-case XML documents for the native Eric library and runs its validation and PDF
 * preview steps through the IEricFacade taken from an EricAccess. Validation and preview share one
 * path: force a UTF-8 declaration, identify the tax case, let the plausibility repairer rewrite
 * the document, build the transfer header with ElsterCreateTh, derive the schema name with
 * GetTaxTypeAndVersion, then call EricBearbeiteVorgang. Where possible the native answer text is
 * deserialized, and it is packed with the Eric code and that code's looked-up error text into a
 * ProcessResult. The string overloads only parse their input and delegate to the XmlDocument
 * overloads. The private helpers find elements either without a namespace or under the elsterV11
 * prefix, and try the plain name first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.EricWrapper;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.ElsterAccess
{
    /// <summary>
    /// Contains necessary method for eric protocol.
    /// </summary>
    public sealed class ElsterExecuteOperation : IElsterExecuteOperation
    {
        /// <summary>
        /// Taken from EricAccess.Eric in the constructor, so it is the same facade that EricAccess
        /// lazily creates and disposes in its Dispose; calls through this instance need that
        /// EricAccess to stay undisposed.
        /// </summary>
        private readonly IEricFacade _eric;
        /// <summary>
        /// Prefix and namespace pair for elements in the elsterV11 namespace; the helpers below use
        /// it only when a plain, unprefixed lookup finds nothing.
        /// </summary>
        private const string ElsterSchemeNameV11 = "elsterV11";
        private const string ElsterSchemeContentV11 = "http://www.elster.de/elsterxml/schema/v11";
        /// <summary>
        /// The Ustva and Lsta templates take a four-digit year as {0}: year Y yields the prefix
        /// UstvaY and the ustva namespace ending in vY. GetProducerIdFromTaxCase fills them for a
        /// range of years.
        /// </summary>
        private const string ElsterSchemeNameUstvaTemplate = "Ustva{0}";
        private const string ElsterSchemeContentUstvaTemplate = "http://finkonsens.de/elster/elsteranmeldung/ustva/v{0}";
        private const string ElsterSchemeNameLstaTemplate = "Lsta{0}";
        private const string ElsterSchemeContentLstaTemplate = "http://finkonsens.de/elster/elsteranmeldung/lsta/v{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="ElsterExecuteOperation"/> class.
        /// </summary>
        /// <param name="eric">Eric instance.</param>
        public ElsterExecuteOperation(EricAccess eric)
        {
            if (eric != null)
            {
                // Reading Eric creates the facade on first access when the EricAccess holds none
                // yet.
                _eric = eric.Eric;
            }
        }

        /// <summary>
        /// Sends the specified tax case to elster.
        /// WILL BE REMOVED IN THE NEAR FUTURE
        /// Please migrate to the method which takes an XmlDocument.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <returns>Process result.</returns>
        public IProcessResult ElsterSend(string taxCase)
        {
            // Null and empty strings are rejected here. Malformed XML makes LoadXml throw an
            // XmlException, and this overload passes it on unwrapped, unlike the catch block of
            // the XmlDocument overloads.
            if (string.IsNullOrEmpty(taxCase))
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            // Parsing into an XmlDocument lets the XmlDocument overload do all further work,
            // including the encoding and repair steps that edit the document.
            var taxCaseDoc = new XmlDocument();
            taxCaseDoc.LoadXml(taxCase);
            return ElsterSend(taxCaseDoc);
        }

        /// <summary>
        /// Validates the specified tax case.
        /// WILL BE REMOVED IN THE NEAR FUTURE
        /// Please migrate to the method which takes an XmlDocument.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <returns>Process result.</returns>
        public IProcessResult ElsterValidate(string taxCase)
        {
            // Same parse-and-delegate pattern as ElsterSend(string), with the same handling of
            // null, empty and malformed input.
            if (string.IsNullOrEmpty(taxCase))
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            var taxCaseDoc = new XmlDocument();
            taxCaseDoc.LoadXml(taxCase);
            return ElsterValidate(taxCaseDoc);
        }

        /// <summary>
        /// Creates a preview for the specified tax case into a PDF-file.
        /// WILL BE REMOVED IN THE NEAR FUTURE
        /// Please migrate to the method which takes an XmlDocument.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <param name="pdfPathName">The path where to save the PDF document.</param>
        /// <returns>Process result.</returns>
        public IProcessResult ElsterPreview(string taxCase, string pdfPathName)
        {
            // Same parse-and-delegate pattern as the other string overloads; pdfPathName is passed
            // through unchanged and is not checked here.
            if (string.IsNullOrEmpty(taxCase))
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            var taxCaseDoc = new XmlDocument();
            taxCaseDoc.LoadXml(taxCase);
            return ElsterPreview(taxCaseDoc, pdfPathName);
        }

        /// <summary>
        /// Sends the specified tax case to elster.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <returns>Process Result.</returns>
        /// <exception cref="ArgumentException">Exception will be thrown, if taxCase is null.</exception>
        public IProcessResult ElsterSend(XmlDocument taxCase)
        {
            if (taxCase == null)
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            ////Set Utf-8 if not set
            AssureValidElsterEncoding(taxCase);
            throw new NotImplementedException("The method or operation is not implemented." + taxCase.OuterXml);
        }

        /// <summary>
        /// Validates the specified tax case.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <returns>Process Result.</returns>
        /// <exception cref="ArgumentException">Exception will be thrown, if taxCase is null.</exception>
        /// <exception cref="InvalidDataException">Exception will be thrown, if taxCase contains invalid data.</exception>
        public IProcessResult ElsterValidate(XmlDocument taxCase)
        {
            if (taxCase == null)
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            // Every exception inside is wrapped in a new InvalidDataException with the original as
            // inner exception. This includes the InvalidDataException from ElsterCreateTh and the
            // ArgumentOutOfRangeException from GetTaxTypeAndVersion.
            try
            {
                ////Set Utf-8 if not set
                AssureValidElsterEncoding(taxCase);
                ////Get taxcase type
                var taxCaseIdent = new TaxTypeIdent().GetTaxCaseIdentifierFieldsOfTaxData(taxCase);
                // The repair has to run after identification, because it needs the tax type. It
                // also has to run before the header is built, because it rewrites the InnerXml
                // that ElsterCreateTh reads.
                AssureValidData(taxCase, taxCaseIdent);

                string processResult;
                string serverErrors;

                // Validation passes useDummies as true, so dummy values are applied to the tax
                // data before the header is created. On return, processResult holds the document
                // with its header, and serverErrors holds the error text for the returned code.
                EricFehlerCode ericTransferApiPrecheck = ElsterCreateTh(taxCase, true, out serverErrors, out processResult);
                // Computed before any success check because both the XML check and the validation
                // call below need it.
                string taxTypeAndVersion = GetTaxTypeAndVersion(taxCase, taxCaseIdent);

                object serverResult;
                object serverAnswer;
                string ericHoleFehlerText;

                ////XML query doesn't work with Bilanz
                if (taxCaseIdent.ElsterTaxType != ElsterTaxType.Ebilanz && ericTransferApiPrecheck == EricFehlerCode.Successful)
                {
                    // Only reached for non-Bilanz cases whose header was built. A failing
                    // EricCheckXml ends validation at once: the result carries the check's own
                    // error text and no server objects, and the validation call is skipped.
                    string checkErrors;
                    ericTransferApiPrecheck = _eric.NativeBindings.EricCheckXml(
                        processResult,
                        taxTypeAndVersion,
                        out checkErrors);

                    if (ericTransferApiPrecheck != EricFehlerCode.Successful)
                    {
                        return new ProcessResult((int)ericTransferApiPrecheck,
                                                    checkErrors,
                                                    null,
                                                    null);
                    }
                }

                // A success code arrives here either after a passed XML check or, for Bilanz,
                // straight from header creation. Any earlier failure code skips validation and is
                // reported as it stands.
                if (ericTransferApiPrecheck == EricFehlerCode.Successful)
                {
                    // processResult is both input and out target: the header-wrapped document goes
                    // in by value and the native answer replaces it. serverErrors is overwritten
                    // the same way.
                    ericTransferApiPrecheck = _eric.NativeBindings.EricBearbeiteVorgang(
                        processResult,
                        taxTypeAndVersion,
                        EricBearbeitung.Validierung,
                        null,
                        null,
                        null,
                        out serverErrors,
                        out processResult);
                }

                // The declaration is set again because the native call returns a new string.
                processResult = XmlUtils.SetUtf8Declaration(processResult);
                // If header creation failed, serverErrors still holds the looked-up error text
                // instead of server XML. Deserializing it then fails quietly and yields null.
                GetValidSerializationObjects(serverErrors, processResult, out serverResult, out serverAnswer);

                ////Die Server Ergebniss müssen ueber die Funktion EricHoleFehlerText ermittelt werden
                _eric.NativeBindings.EricHoleFehlerText(ericTransferApiPrecheck, out ericHoleFehlerText);

                // The returned code is the last one set in the chain above, so the code and its
                // text belong to whichever step stopped or finished the process.
                return new ProcessResult(
                    (int)ericTransferApiPrecheck,
                    ericHoleFehlerText,
                    serverResult,
                    serverAnswer);
            }
            catch (Exception e)
            {
                throw new InvalidDataException("The given taxdata xml is not valid.", e);
            }
        }

        /// <summary>
        /// Creates a preview for the specified tax data into a PDF-file.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <param name="pdfPathName">The path where to save the PDF document.</param>
        /// <returns>Process Result.</returns>
        /// <exception cref="ArgumentException">Exception will be thrown, if taxCase is null.</exception>
        /// <exception cref="InvalidDataException">Exception will be thrown, if taxCase contains invalid data.</exception>
        public IProcessResult ElsterPreview(XmlDocument taxCase, string pdfPathName)
        {
            if (taxCase == null)
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            // Same wrapping of any exception into InvalidDataException as in ElsterValidate.
            try
            {
                ////Set Utf-8 if not set
                AssureValidElsterEncoding(taxCase);
                ////Get taxcase type
                var taxCaseIdent = new TaxTypeIdent().GetTaxCaseIdentifierFieldsOfTaxData(taxCase);
                AssureValidData(taxCase, taxCaseIdent);

                string processResult;
                string serverErrors;
                // Preview passes useDummies as false, so the real tax data go into header creation
                // without dummy values. Unlike validation, no EricCheckXml step runs before
                // printing.
                EricFehlerCode ericTransferApiPrecheck = ElsterCreateTh(
                    taxCase,
                    false,
                    out serverErrors,
                    out processResult);

                object serverResult;
                object serverAnswer;
                string ericHoleFehlerText;

                if (ericTransferApiPrecheck == EricFehlerCode.Successful)
                {
                    // The schema name is only computed when the header was built, so after a
                    // failed header GetTaxTypeAndVersion cannot throw here.
                    string taxTypeAndVersion = GetTaxTypeAndVersion(taxCase, taxCaseIdent);
                    // The print parameters carry the caller's PDF path; the remaining members are
                    // fixed for every preview.
                    var druckPara = new EricDruckParameter
                    {
                        Vorschau = 1, ErsteSeite = 0, PdfName = pdfPathName, FussText = null
                    };
                    // As in validation, processResult is handed in and replaced by the native
                    // answer, and serverErrors is overwritten.
                    ericTransferApiPrecheck = _eric.NativeBindings.EricBearbeiteVorgang(
                        processResult,
                        taxTypeAndVersion,
                        EricBearbeitung.EricVorschauDrucken,
                        druckPara,
                        null,
                        null,
                        out serverErrors,
                        out processResult);
                }

                processResult = XmlUtils.SetUtf8Declaration(processResult);
                GetValidSerializationObjects(serverErrors, processResult, out serverResult, out serverAnswer);

                ////Die Server Ergebniss müssen ueber die Funktion EricHoleFehlerText ermittelt werden
                _eric.NativeBindings.EricHoleFehlerText(ericTransferApiPrecheck, out ericHoleFehlerText);

                return new ProcessResult(
                    (int)ericTransferApiPrecheck,
                    ericHoleFehlerText,
                    serverResult,
                    serverAnswer);
            }
            catch (Exception e)
            {
                throw new InvalidDataException("The given taxdata xml is not valid.", e);
            }
        }

        /// <summary>
        /// Sends the specified tax case to elster.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <returns>Process Result.</returns>
        public IProcessResult ElsterSend(XDocument taxCase)
        {
            if (taxCase == null)
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            throw new NotImplementedException("The method or operation is not implemented." + taxCase.ToString());
        }

        /// <summary>
        /// Validates the specified tax case.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <returns>Process Result.</returns>
        public IProcessResult ElsterValidate(XDocument taxCase)
        {
            if (taxCase == null)
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            throw new NotImplementedException("The method or operation is not implemented." + taxCase.ToString());
        }

        /// <summary>
        /// Creates a preview for the specified tax data into a PDF-file.
        /// </summary>
        /// <param name="taxCase">The tax case.</param>
        /// <param name="pdfPathName">The path where to save the PDF document.</param>
        /// <returns>Process Result.</returns>
        public IProcessResult ElsterPreview(XDocument taxCase, string pdfPathName)
        {
            if (taxCase == null)
            {
                throw new ArgumentException("The given taxdata xml is not provided.");
            }

            throw new NotImplementedException("The method or operation is not implemented." + taxCase.ToString());
        }

        /// <summary>
        /// The returned code is the code of the header creation. serverErrors receives its text
        /// from the error-text lookup.
        /// </summary>
        private EricFehlerCode ElsterCreateTh(
            XmlDocument taxCaseXml,
            bool useDummies,
            out string serverErrors,
            out string processedTaxCase)
        {
            // ----------------------------------
            // GENERAL COMMON SECTION
            // -> PreCheck and Create TaxCase Data
            // ----------------------------------
            try
            {
                var taxTypeIdent = new TaxTypeIdent();

                // With useDummies, the document is replaced by whatever ApplyDummiesToTaxDataNode
                // returns. All later reads and the header creation use that result.
                if (useDummies)
                {
                    taxCaseXml = taxTypeIdent.ApplyDummiesToTaxDataNode(taxCaseXml);
                }

                // Tax type and test marker are read after the dummies step, so they come from the
                // document that is actually passed on.
                ElsterTaxType taxType = taxTypeIdent.GetTaxTypeFromTaxDataNode(taxCaseXml);
                string testMerkmal = taxTypeIdent.GetTestMerkerFromTaxDataNode(taxCaseXml);
                // This is empty when no DatenLieferant element is found, and that empty string is
                // passed on to EricCreateTh.
                string datenLieferant = GetDatenUebermittler(taxCaseXml);

                // =========================
                // "ElsterAnmeldung" section
                // =========================
                string modulNew, datenArt;
                // Every branch that does not throw assigns a non-empty producer id, so this
                // initial empty value never reaches EricCreateTh.
                string producerId = string.Empty;

                // Picks the module name and data kind for EricCreateTh by tax type, and UStDV
                // shares the UStVA branch. Types without a branch fall to default and throw. EStE
                // is one of them, even though GetTaxTypeAndVersion maps it. The catch below turns
                // such throws into InvalidDataException.
                switch (taxType)
                {
                    ////Umsatzsteuervoranmeldungen
                    case ElsterTaxType.UStDV:
                    case ElsterTaxType.UStVA:
                        modulNew = "ElsterAnmeldung";
                        datenArt = "UStVA";
                        // Uses the Kz09 text from the tax data when there is one. For example, a
                        // document with Kz09 text 12345 sends 12345, and one without Kz09 gets the
                        // fixed fallback below.
                        producerId = GetProducerIdFromTaxCase(taxCaseXml);
                        // set a mandatory producerId if missing
                        if (string.IsNullOrEmpty(producerId))
                        {
                            producerId = "00215";
                        }

                        // Only an empty marker is replaced, and only while
                        // Options.TestmerkerActivated is set.
                        testMerkmal = GetTestmerkerIfNecessary(testMerkmal, "700000001");
                        break;

                    ////Lohnsteuer-Anmeldung
                    case ElsterTaxType.LStA:
                        modulNew = "ElsterAnmeldung";
                        datenArt = "LStA";
                        producerId = GetProducerIdFromTaxCase(taxCaseXml);
                        // set a mandatory producerId if missing
                        if (string.IsNullOrEmpty(producerId))
                        {
                            producerId = "00217";
                        }

                        testMerkmal = GetTestmerkerIfNecessary(testMerkmal, "700000001");
                        break;
                    case ElsterTaxType.LStB:
                        throw new NotImplementedException("Tax type is not implemented");

                    // Zahlungsauftrag ZMDO
                    case ElsterTaxType.Zm:
                        modulNew = "ElsterExtern";
                        datenArt = "ZMDO";
                        producerId = "00215";
                        testMerkmal = GetTestmerkerIfNecessary(testMerkmal, "700000001");
                        break;

                    // EUER
                    case ElsterTaxType.EueR:
                        // Sets the Vorgang element to send-Auth and adds the required Feld. Both
                        // helpers edit the document they are given in place and return that same
                        // instance.
                        taxCaseXml = SetProcessToTransferHeader(taxCaseXml, "send-Auth");
                        taxCaseXml = AddRequiredFieldsToUsteEuerTaxdata(taxCaseXml, taxType);
                        modulNew = "ElsterErklaerung";
                        datenArt = "EUER";
                        producerId = "00215";
                        testMerkmal = GetTestmerkerIfNecessary(testMerkmal, "700000001");
                        break;
                    // USt
                    case ElsterTaxType.UstE:
                        taxCaseXml = SetProcessToTransferHeader(taxCaseXml, "send-Auth");
                        taxCaseXml = AddRequiredFieldsToUsteEuerTaxdata(taxCaseXml, taxType);
                        modulNew = "ElsterErklaerung";
                        datenArt = "USt";
                        producerId = "00215";
                        testMerkmal = GetTestmerkerIfNecessary(testMerkmal, "700000001");
                        break;
                    // Bilanz
                    case ElsterTaxType.Ebilanz:
                        modulNew = "ElsterBilanz";
                        datenArt = "Bilanz";
                        producerId = "00215";
                        testMerkmal = GetTestmerkerIfNecessary(testMerkmal, "700000001");
                        break;

                    // =========================
                    // "ElsterLohn2" section
                    // Dauerfristverlängerung Anmeldung
                    case ElsterTaxType.ElstamAn:
                        // The ElsterLohn2 branches skip GetTestmerkerIfNecessary, so an empty test
                        // marker stays empty for them.
                        modulNew = "ElsterLohn2";
                        datenArt = "DUeAnmelden";
                        producerId = "00217";
                        break;

                    // Dauerfristverlängerung Abmeldung
                    case ElsterTaxType.ElstamAb:
                        modulNew = "ElsterLohn2";
                        datenArt = "DUeAbmelden";
                        producerId = "00217";
                        break;

                    // Dauerfristverlängerung Ummeldung
                    case ElsterTaxType.ElstamUm:
                        modulNew = "ElsterLohn2";
                        datenArt = "DUeUmmelden";
                        producerId = "00217";
                        break;

                    // Service-Verzeichnis 12
                    case ElsterTaxType.ElstamAenListAbh:
                        throw new NotImplementedException("Tax type is not implemented");

                    default:
                        throw new NotImplementedException("Tax type is not implemented");
                }

                // The process name, the version 1.0 and the null last argument are the same for
                // every tax type. Only module, data kind, test marker, producer id and data
                // supplier vary.
                EricFehlerCode ericTransferApiPrecheck = _eric.NativeBindings.EricCreateTh(
                    taxCaseXml.InnerXml,
                    modulNew,
                    datenArt,
                    "send-Auth",
                    testMerkmal,
                    producerId,
                    datenLieferant,
                    "1.0",
                    null,
                    out processedTaxCase);

                // serverErrors is filled from the code's error text whether or not the header call
                // succeeded; the header call's code is what gets returned.
                processedTaxCase = XmlUtils.SetUtf8Declaration(processedTaxCase);
                _eric.NativeBindings.EricHoleFehlerText(ericTransferApiPrecheck, out serverErrors);

                return ericTransferApiPrecheck;
            }
            catch (Exception e)
            {
                // Any failure, including the NotImplementedException for unsupported types, is
                // rethrown as InvalidDataException. It carries only the original message and no
                // inner exception.
                throw new InvalidDataException("The given taxdata xml is not valid.: " + e.Message);
            }
        }

        /// <summary>
        /// Returns the fallback only when the given marker is null or empty and the global option
        /// is on. Example: an empty marker with the option on gives 700000001, an empty one with it
        /// off gives the empty string, and any non-empty marker comes back unchanged.
        /// </summary>
        private static string GetTestmerkerIfNecessary(string testmerker, string taxTypeDependentTestmerker)
        {
            if (string.IsNullOrEmpty(testmerker) && Options.TestmerkerActivated)
            {
                return taxTypeDependentTestmerker;
            }

            return testmerker;
        }

        /// <summary>
        /// Both strings are deserialized into the same EricBearbeiteVorgang type. Null, empty or
        /// whitespace input, and any deserialization failure, each give null. So this step never
        /// throws, and callers must handle null result objects.
        /// </summary>
        private static void GetValidSerializationObjects(string serverDocument, string serverAnswer, out object serverDoc, out object answerDoc)
        {
            try
            {
                serverDoc = string.IsNullOrWhiteSpace(serverDocument)
                     ? null
                     : SerializationService.Deserialize(serverDocument, typeof(ElsterBearbeiteVorgang.EricBearbeiteVorgang));
            }
            catch (Exception)
            {
                serverDoc = null;
            }

            try
            {
                answerDoc = string.IsNullOrWhiteSpace(serverAnswer)
                     ? null
                     : SerializationService.Deserialize(serverAnswer, typeof(ElsterBearbeiteVorgang.EricBearbeiteVorgang));
            }
            catch (Exception)
            {
                answerDoc = null;
            }
        }

        /// <summary>
        /// Makes sure the first node is a UTF-8 XML declaration. An existing declaration keeps its
        /// version and standalone values, and only its encoding changes. The comparison is case
        /// sensitive, so utf-8 is rewritten to UTF-8 as well.
        /// </summary>
        internal static void AssureValidElsterEncoding(XmlDocument xml)
        {
            XmlDeclaration dec;
            if (xml.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
            {
                dec = (XmlDeclaration)xml.FirstChild;
                if (!dec.Encoding.Equals("UTF-8"))
                {
                    dec.Encoding = "UTF-8";
                }
            }
            else
            {
                // Without a declaration, a new one with version 1.0, UTF-8 and standalone yes is
                // created and inserted ahead of the root element.
                dec = xml.CreateXmlDeclaration("1.0", "UTF-8", "yes");
                XmlElement root = xml.DocumentElement;
                if (
                    root != null
                    &&
                    root.InnerText != null
                    &&
                    !XmlUtils.IsUtf8Format(root.InnerText)
                )
                {
                    root.InnerText = XmlUtils.SetUtf8Declaration(root.InnerText);
                }

                xml.InsertBefore(dec, root);
            }
        }

        /// <summary>
        /// Returns the Kz09 text, or an empty string. Lookups run in this order and the first hit
        /// wins: no namespace, then elsterV11, then each Ustva year prefix from newest to oldest,
        /// then each Lsta year prefix the same way.
        /// </summary>
        private static string GetProducerIdFromTaxCase(XmlDocument doc)
        {
            string producerIdNew = string.Empty;

            string xPath = string.Empty;
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);

            // Years run from next year down to 2021 inclusive. With Y the current year, each loop
            // visits Y - 2021 + 2 years, so when Y is five years past 2021 that is seven prefixes
            // per template.
            var yearMax = DateTime.Now.Year + 1;
            var yearMin = 2021;
            string schemeContentUstva = string.Empty;
            string schemeNameUstva = string.Empty;
            string schemeContentLsta = string.Empty;
            string schemeNameLsta = string.Empty;

            // Registers every year's Ustva and Lsta prefix up front. The d4 format pads the year
            // to four digits.
            for (var year = yearMax; year >= yearMin; year--)
            {
                schemeContentUstva = string.Format(CultureInfo.CurrentCulture, ElsterSchemeContentUstvaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                schemeNameUstva = string.Format(CultureInfo.CurrentCulture, ElsterSchemeNameUstvaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                nsmgr.AddNamespace(schemeNameUstva, schemeContentUstva);
                schemeContentLsta = string.Format(CultureInfo.CurrentCulture, ElsterSchemeContentLstaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                schemeNameLsta = string.Format(CultureInfo.CurrentCulture, ElsterSchemeNameLstaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                nsmgr.AddNamespace(schemeNameLsta, schemeContentLsta);
            }

            // With an empty xPath this matches only a Kz09 element in no namespace, because an
            // unprefixed XPath name never matches a namespaced element.
            var node = doc.SelectSingleNode("//" + xPath + "Kz09", nsmgr);

            if (node == null)
            {
                xPath = ElsterSchemeNameV11 + ":";                
                node = doc.SelectSingleNode("//" + xPath + "Kz09", nsmgr);
            }

            if (node == null)
            {
                // Tries the Ustva prefixes from the newest year down and stops at the first year
                // whose namespace holds a Kz09.
                for (var year = yearMax; year >= yearMin; year--)
                {
                    schemeContentUstva = string.Format(CultureInfo.CurrentCulture, ElsterSchemeContentUstvaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                    schemeNameUstva = string.Format(CultureInfo.CurrentCulture, ElsterSchemeNameUstvaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                    xPath = schemeNameUstva + ":";
                    nsmgr.AddNamespace(schemeNameUstva, schemeContentUstva);
                    node = doc.SelectSingleNode("//" + xPath + "Kz09", nsmgr);
                    if (node != null)
                    {
                        break;
                    }
                }
            }

            if (node == null)
            {
                // The Lsta prefixes are only tried when no Ustva year matched.
                for (var year = yearMax; year >= yearMin; year--)
                {
                    schemeContentLsta = string.Format(CultureInfo.CurrentCulture, ElsterSchemeContentLstaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                    schemeNameLsta = string.Format(CultureInfo.CurrentCulture, ElsterSchemeNameLstaTemplate, year.ToString("d4", CultureInfo.CurrentCulture));
                    xPath = schemeNameLsta + ":";
                    nsmgr.AddNamespace(schemeNameLsta, schemeContentLsta);
                    node = doc.SelectSingleNode("//" + xPath + "Kz09", nsmgr);
                    if (node != null)
                    {
                        break;
                    }
                }
            }

            if (node != null)
            {
                producerIdNew = node.InnerText;
            }

            return producerIdNew;
        }

        /// <summary>
        /// Finds the first Vorgang element, unprefixed first and then in elsterV11, and replaces
        /// its text with process. A document without Vorgang comes back unchanged.
        /// </summary>
        private static XmlDocument SetProcessToTransferHeader(XmlDocument doc, string process)
        {
            string xPath = string.Empty;
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
            var node = doc.SelectSingleNode("//" + xPath + "Vorgang", nsmgr);

            if (node == null)
            {
                xPath = ElsterSchemeNameV11 + ":";
                node = doc.SelectSingleNode("//" + xPath + "Vorgang", nsmgr);
            }

            if (node != null)
            {
                node.InnerText = process;
            }

            return doc;
        }

        /// <summary>
        /// Adds one Feld with a type-specific nr: 3000013 for UstE and 6000021 for EueR. Any other
        /// type returns the document untouched, as does a document without a Jahressteuererklaerung
        /// element.
        /// </summary>
        private static XmlDocument AddRequiredFieldsToUsteEuerTaxdata(XmlDocument doc, ElsterTaxType elsterTaxType)
        {
            var xmlDoc = doc;
            var dataTradeMarkId = string.Empty;
            if (elsterTaxType == ElsterTaxType.UstE)
            {
                dataTradeMarkId = "3000013";
            }

            if (elsterTaxType == ElsterTaxType.EueR)
            {
                dataTradeMarkId = "6000021";
            }

            if (string.IsNullOrEmpty(dataTradeMarkId))
            {
                return doc;
            }

            string xPath = string.Empty;
            var nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
            var node = doc.SelectSingleNode("//" + xPath + "Jahressteuererklaerung", nsmgr);

            if (node == null)
            {
                xPath = ElsterSchemeNameV11 + ":";
                node = doc.SelectSingleNode("//" + xPath + "Jahressteuererklaerung", nsmgr);
            }

            if (node != null)
            {
                // The leading // makes this search the whole document, not only below node.
                // Comparing @nr with a bare number converts the attribute text to a number, so
                // both nr="3000013" and nr="03000013" count as already present.
                var stnrtest = node.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "//{0}Feld[@nr={1}]", xPath, dataTradeMarkId), nsmgr);

                if (stnrtest != null)
                {
                    return xmlDoc; // schon existent
                }

                // This is also a whole-document search. When no Feld exists at all, nothing is
                // added.
                var fields = node.SelectNodes("//" + xPath + "Feld", nsmgr);
                if (fields == null)
                {
                    return doc;
                }

                if (fields.Count > 0)
                {
                    var firstFeld = fields.Item(0);

                    // The new Feld takes the prefix and namespace of its siblings.
                    var feldNode = xmlDoc.CreateNode(XmlNodeType.Element, firstFeld.Prefix, "Feld", firstFeld.NamespaceURI);
                    // It goes in before the first Feld found, under that Feld's parent, which
                    // may lie below node.
                    firstFeld.ParentNode.InsertBefore(feldNode, firstFeld);
                    // The new element gets nr, index 01, lfdNr 00001 and wert X as unqualified
                    // attributes. SetNamedItem replaces any attribute that has the same name.
                    var newFieldAttributes = feldNode.Attributes;
                    if (newFieldAttributes != null)
                    {
                        newFieldAttributes.SetNamedItem(CreateAttribute(xmlDoc, "nr", dataTradeMarkId));
                        newFieldAttributes.SetNamedItem(CreateAttribute(xmlDoc, "index", "01"));
                        newFieldAttributes.SetNamedItem(CreateAttribute(xmlDoc, "lfdNr", "00001"));
                        newFieldAttributes.SetNamedItem(CreateAttribute(xmlDoc, "wert", "X"));
                    }
                }
            }

            return xmlDoc;
        }

        private static XmlAttribute CreateAttribute(XmlDocument doc, string name, string value)
        {
            var attr = doc.CreateAttribute(string.Empty, name, null);
            attr.InnerText = value;
            return attr;
        }

        /// <summary>
        /// Maps the identified tax type to the schema name the native calls expect. Year-based
        /// types append the year, so LStA with Year Y gives LStA_Y, while fixed names such as ZMDO
        /// ignore the year.
        /// </summary>
        internal static string GetTaxTypeAndVersion(XmlDocument xmlDoc, TaxCaseIdentifier taxCaseIdent)
        {
            string taxTypeAndVersion;
            switch (taxCaseIdent.ElsterTaxType)
            {
                case ElsterTaxType.UStDV:
                case ElsterTaxType.UStVA:
                    taxTypeAndVersion = string.Format(CultureInfo.CurrentCulture, "UStVA_{0}", taxCaseIdent.Year);
                    break;
                case ElsterTaxType.LStA:
                    taxTypeAndVersion = string.Format(CultureInfo.CurrentCulture, "LStA_{0}", taxCaseIdent.Year);
                    break;
                case ElsterTaxType.LStB:
                    taxTypeAndVersion = "ElsterLohn";
                    break;
                case ElsterTaxType.EStE:
                    taxTypeAndVersion = string.Format(CultureInfo.CurrentCulture, "ESt_{0}", taxCaseIdent.Year);
                    break;
                case ElsterTaxType.Zm:
                    taxTypeAndVersion = "ZMDO";
                    break;
                case ElsterTaxType.Ebilanz:
                    // Get taxonomy Version from taxdata.xml
                    var taxonomyVersion = TaxTypeIdent.GetTaxonomyFromTaxDataNode(xmlDoc);
                    // A missing taxonomy version falls back to 5.0, giving Bilanz_5.0, while a
                    // version of 6.2 in the data gives Bilanz_6.2.
                    taxTypeAndVersion = string.Format(CultureInfo.CurrentCulture, "Bilanz_{0}", string.IsNullOrEmpty(taxonomyVersion) ? "5.0" : taxonomyVersion);
                    break;
                case ElsterTaxType.EueR:
                    taxTypeAndVersion = string.Format(CultureInfo.CurrentCulture, "EUER_{0}", taxCaseIdent.Year);
                    break;
                case ElsterTaxType.ElstamAn:
                    taxTypeAndVersion = "DUeAnmelden";
                    break;
                case ElsterTaxType.ElstamAb:
                    taxTypeAndVersion = "DUeAbmelden";
                    break;
                case ElsterTaxType.ElstamUm:
                    taxTypeAndVersion = "DUeUmmelden";
                    break;
                case ElsterTaxType.ElstamAenListAbh:
                    taxTypeAndVersion = "ElsterLohn2Daten";
                    break;
                case ElsterTaxType.UstE:
                    taxTypeAndVersion = string.Format(CultureInfo.CurrentCulture, "USt_{0}", taxCaseIdent.Year);
                    break;
                // Unlisted types throw with xmlDoc as the parameter name. Inside ElsterValidate
                // and ElsterPreview this is wrapped as InvalidDataException.
                default:
                    throw new ArgumentOutOfRangeException("xmlDoc", "Invalid elster tax type.");
            }

            return taxTypeAndVersion;
        }

        /// <summary>
        /// The repairer works on the document's text and fixes the transfer header before the tax
        /// data. The result is written back through InnerXml, which replaces the whole content of
        /// the caller's document, so node references taken earlier no longer belong to it.
        /// </summary>
        private static void AssureValidData(XmlDocument taxCaseXml, TaxCaseIdentifier taxCaseIdent)
        {
            var repaird = PlausibilityRepairer.Create(taxCaseXml.InnerXml, taxCaseIdent.ElsterTaxType);

            repaird.RepairTransferHeader();
            repaird.RepairTaxData();

            taxCaseXml.InnerXml = repaird.ToString();
        }

        /// <summary>
        /// Returns the DatenLieferant text under the first TransferHeader, or an empty string when
        /// either element is missing.
        /// </summary>
        private static string GetDatenUebermittler(XmlDocument xmlDoc)
        {
            // Check, if the TransferHeader has the namespace element elsterV11.
            var nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);

            string xPath = string.Empty;

            var node = xmlDoc.SelectSingleNode("//TransferHeader", nsmgr);
            if (node == null)
            {
                // The elsterV11 prefix is registered only on this fallback path, and the same
                // prefix is then used for the child lookup. So an unprefixed header is searched
                // for an unprefixed child, and a prefixed header for a prefixed child.
                xPath = ElsterSchemeNameV11 + ":";
                nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
                node = xmlDoc.SelectSingleNode(string.Format(CultureInfo.CurrentCulture, "//{0}TransferHeader", xPath), nsmgr);
            }

            if (node != null)
            {
                node = node.SelectSingleNode(string.Format(CultureInfo.CurrentCulture, "{0}DatenLieferant", xPath), nsmgr);
                if (node != null)
                {
                    return node.InnerText;
                }
            }

            return string.Empty;
        }
    }
}
