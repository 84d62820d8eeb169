/*
 * Opens print and preview dialogs for stored tax declarations and reads company details out of the
 * declaration XML. ExecPrintFunction decides whether to show the employee selection, a message or
 * the regular print form. The regular form is shown by ShowPrintForm, which for PrintDocument
 * first runs CheckTaxCase and passes any returned HTML error page to the dialog. GetCompanyIdName
 * reads the company id with GetTagFromRoot and the company name with GetTagFromTaxNode. For LstB
 * data, GetTagFromTaxNode tries a series of namespace URIs until the payroll certificate nodes are
 * found. The only shared state is the context that supplies AppId and DataPath to each dialog.
 */
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Valvavel.Components.ElsterControl20;

internal class PrintManager
{
    /// <summary>
    /// Can be null; every dialog built here then gets empty AppId and DataPath instead of throwing.
    /// </summary>
    private readonly IElsterContext _elsterContext;

    /// <summary>
    /// Fallback namespace, bound to the schemeElsterYr prefix, that is used only when the Nutzdaten
    /// node cannot be found without a namespace.
    /// </summary>
    private const string SchemeElsterV11 = "http://www.elster.de/elsterxml/schema/v11";

    //Deprecated form of scheme elster for regular income tax declaration and declaration of income tax
    private const string ElsterSchemeContentLstbTemplateDeprecated = "http://www.elsterlohn.de/{0}-{1}/XMLSchema";

    //Current scheme elster for regular income tax declaration and declaration of income tax
    private const string ElsterSchemeNameLstbTemplate = "Lstb{0}{1}";
    private const string ElsterSchemeContentLstbTemplate = "http://finkonsens.de/rms/elo/lstb/v{0}";

    private const string SchemeElsterYr = "schemeElsterYr";
    private const string Scheme = "scheme";

    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    #region Methods (public)
    /// <summary>
    /// Builds a new generator on each call and returns its result unchanged.
    /// </summary>
    public bool ExportPdf(string guid, string fileName, ElsterDbDeclarations.TaxType taxType,
        ElsterDbDeclarations.PrintActionType actionType, IDataServer dataServer)
    {
        var creator = new PdfGenerator();
        return creator.ExportPdf(guid, fileName, taxType, actionType, dataServer);
    }
    #endregion

    #region Construction
    public PrintManager(IElsterContext elsterContext)
    {
        _elsterContext = elsterContext;
    }
    #endregion

    #region Methods (public)
    public void ExecPrintFunction(string xmlData, string xmlProtocol, string formular,
        ElsterDbDeclarations.TaxType taxType, int taxYear, int taxTimeCode,
        ElsterDbDeclarations.PrintActionType actionType, string displayDate, IDataServer dataServer,
        IntPtr parentWnd)
    {
        // Thrown before the try block, so a null payload reaches the caller instead of the catch
        // below.
        if (xmlData == null) { throw new ArgumentNullException(nameof(xmlData)); }
        try
        {
            // The employee selection action is checked first, so it wins even for LstB. LstB data
            // with any other action must pass the preview and empty-data check below.
            if (actionType == ElsterDbDeclarations.PrintActionType.PrintEmployeeSelection
                || taxType == ElsterDbDeclarations.TaxType.LstB)
            {
                if (actionType == ElsterDbDeclarations.PrintActionType.PrintEmployeeSelection)
                {
                    var cd = new ContentDialog
                    {
                        AppId = _elsterContext != null ? _elsterContext.AppId : string.Empty,
                        DataPath = _elsterContext != null ? _elsterContext.DataPath : string.Empty,
                        ProtocolXml = xmlProtocol
                    };
                    // Unlike ShowPrintForm, this passes the tax type name as written rather than
                    // lowercased.
                    cd.ShowModalEx(parentWnd, xmlData, formular, taxType.ToString(), displayDate, actionType, string.Empty, dataServer); //zeige hier die Mitarbeiterauswahl
                    return;
                }
                // LstB data cannot be previewed and needs a non-empty payload; otherwise the user
                // gets a message and no dialog opens.
                if (actionType == ElsterDbDeclarations.PrintActionType.Preview || xmlData == "")
                {
                    MessageBox.Show("Die Mitarbeiterauswahl kann nicht geöffnet werden, da die bereitgestellten Daten unzureichend sind.");
                    return;
                }
            }
            // Reached for all non-LstB data and for LstB data with a non-empty payload and neither
            // preview nor employee selection.
            ShowPrintForm(xmlData, xmlProtocol, formular, taxType, taxYear, taxTimeCode, actionType, displayDate, dataServer, parentWnd);
        }
        catch (Exception ex)
        {
            // Any failure is logged and shown to the user with the full exception text; nothing is
            // rethrown.
            Log.Warn(ex, "Ausnahmefehler beim Erzeugen der Druckvorschau");
            MessageBox.Show($"Ausnahmefehler beim Erzeugen der Druckvorschau: {ex}");
        }
    }

    protected void ShowPrintForm(string xmlData, string xmlProtocol, string formular,
        ElsterDbDeclarations.TaxType taxType, int taxYear, int taxTimeCode,
        ElsterDbDeclarations.PrintActionType actionType, string displayDate, IDataServer dataServer,
        IntPtr parentWnd)
    {
        try
        {
            // If the form file does not exist, the method returns without opening anything and
            // without telling the user.
            if (File.Exists(formular))
            {
                var contentDialog = new ContentDialog
                {
                    AppId = _elsterContext != null ? _elsterContext.AppId : string.Empty,
                    DataPath = _elsterContext != null ? _elsterContext.DataPath : string.Empty,
                    ProtocolXml = xmlProtocol
                };

                // Only a real print runs the validation; previews and other actions always open
                // the plain dialog.
                var errortext = actionType == ElsterDbDeclarations.PrintActionType.PrintDocument
                    ? CheckTaxCase(xmlData, taxType)
                    : string.Empty;
                if (!string.IsNullOrWhiteSpace(errortext))
                {
                    // A non-blank result is an HTML error page, which the dialog gets through the
                    // extended overload.
                    contentDialog.ShowModalEx(parentWnd, xmlData, formular, Enum.GetName(typeof(ElsterDbDeclarations.TaxType), taxType).ToLower(), displayDate, actionType, errortext, dataServer);
                }
                else
                {
                    contentDialog.ShowModal(parentWnd, xmlData, formular, Enum.GetName(typeof(ElsterDbDeclarations.TaxType), taxType).ToLower(), displayDate, actionType, dataServer);
                }
            }
        }
        catch (Exception ex)
        {
            Log.Warn(ex, "Ausnahmefehler beim Erzeugen der Druckvorschau");
            MessageBox.Show($"Ausnahmefehler beim Erzeugen der Druckvorschau: {ex}");
        }
    }

    /// <summary>
    /// Returns an HTML page listing validation errors, or an empty string when the data is valid,
    /// the tax type is LstB, the server result has no item list, or memory runs out.
    /// </summary>
    private static string CheckTaxCase(string xmlData, ElsterDbDeclarations.TaxType taxType)
    {
        string xml = string.Empty;

        if (taxType == ElsterDbDeclarations.TaxType.LstB) { return string.Empty; }

        if (xmlData != null)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlData);
            // Searches at any depth. If no RealData node exists, the empty string is validated
            // instead.
            var realdata = doc.SelectSingleNode("//RealData");
            if (realdata != null)
            {
                xml = realdata.InnerXml;
            }
        }
        if (xml != null)
        {
            string testxml = XmlUtils.SetUtf8Declaration(xml);
            using (EricAccess ericAccess = new EricAccess())
            {
                ElsterExecuteOperation elsterExecuteOperation = new ElsterExecuteOperation(ericAccess);
                IProcessResult result = elsterExecuteOperation.ElsterValidate(testxml);
                // A non-zero code means validation failed; the HTML page is built only in that
                // case.
                if (result.ErrorCode != 0)
                {
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("<HTML><BODY>");
                        sb.AppendLine("<H3>Die Plausibilitätsprüfung des ELSTER-Moduls meldet folgende Fehler:</H3>");
                        sb.AppendLine(result.ErrorText);
                        sb.AppendLine("<UL>");
                        // If the server result is not of this type, no page is returned and the
                        // method ends with an empty string.
                        if (result.ServerResult is IEricBearbeiteVorgang res)
                        {
                            object[] vs = res.Items();
                            foreach (object v in vs)
                            {
                                if (v is IFehlerRegelpruefungTyp errorItem)
                                {
                                    // Each rule violation becomes one list item made of its error
                                    // id and its text, both HTML-encoded.
                                    sb.AppendLine(
                                        $"<LI>{WebUtility.HtmlEncode(errorItem.FachlicheFehlerId)}, <STRONG><FONT color=\"red\">{WebUtility.HtmlEncode(errorItem.Text)}</FONT></STRONG></LI>");
                                }
                            }
                            sb.AppendLine("</UL>");
                            sb.AppendLine("</Body></Html>");
                            return sb.ToString();
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        // On this exception the name is cut to at most 30 characters for the trace
                        // log, and the caller gets an empty string, so the dialog opens without
                        // errors.
                        string methodInfo = $"OutOfMem: {System.Reflection.MethodBase.GetCurrentMethod().Name}";
                        Log.Trace(methodInfo.Substring(0, Math.Min(30, methodInfo.Length)));
                    }
                }
            }
        }
        return string.Empty;
    }

    public void GetCompanyIdName(string xml, ElsterDbDeclarations.TaxType taxType, out string companyId, out string companyName)
    {
        // Absolute XPath evaluated from the document root, used for every tax type.
        string tag = "//ElsterDaten/Steuerdaten/Verwaltung/LX_Elsa/FirmaId";
        companyId = GetTagFromRoot(xml, tag);

        switch (taxType)
        {
            case ElsterDbDeclarations.TaxType.LstA:
            case ElsterDbDeclarations.TaxType.Zm:
            case ElsterDbDeclarations.TaxType.UstVa:
                // For these types the name is first read from the root; if that yields an empty
                // string, it falls back to the data supplier name under
                // Nutzdaten/Anmeldungssteuern.
                tag = "//ElsterDaten/Steuerdaten/Verwaltung/LX_Elsa/Firma1";
                companyName = GetTagFromTaxNode(xml, tag, taxType, true);
                if (companyName == "")
                {
                    tag = $"{ElsterDataTagConstant.DataLieferantTag}/{ElsterDataTagConstant.NameTag}";
                    companyName = GetTagFromTaxNode(xml, tag, taxType);
                }
                break;
            case ElsterDbDeclarations.TaxType.LstB:
                tag = $"{ElsterDataTagConstant.BesteuerungsgrundlagenTag}/{ElsterDataTagConstant.ArbeitgeberTag}/{ElsterDataTagConstant.ArbGNameTag}";
                companyName = GetTagFromTaxNode(xml, tag, taxType);
                break;
            // Types without a known name location always return an empty name, though the company
            // id is still read.
            default:
                companyName = "";
                break;
        }
    }

    protected string GetTagFromTaxNode(string xml, string tag, ElsterDbDeclarations.TaxType taxType)
    {
        // Delegates with fromRoot false, so the tag is resolved relative to the tax node.
        return GetTagFromTaxNode(xml, tag, taxType, false);
    }

    protected string GetTagFromTaxNode(string xml, string tag, ElsterDbDeclarations.TaxType taxType, bool fromRoot)
    {
        // Empty input short-circuits. Parse errors and missing nodes are caught or checked below,
        // so every failure yields an empty string.
        if (tag == "" || xml == "")
        {
            return "";
        }

        string retVal = "";

        try
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var tagpath = $"//{ElsterDataTagConstant.NutzdatenTag}";
            XmlNode? node = null;
            switch (taxType)
            {
                case ElsterDbDeclarations.TaxType.LstA:
                case ElsterDbDeclarations.TaxType.Zm:
                case ElsterDbDeclarations.TaxType.UstVa:
                    // With fromRoot, the tag is used as an absolute XPath; otherwise it is
                    // resolved beneath Nutzdaten and then Anmeldungssteuern.
                    if (fromRoot)
                    {
                        node = doc.SelectSingleNode(tag);
                    }
                    else
                    {
                        var rootNode = doc.SelectSingleNode(tagpath);
                        if (rootNode != null)
                        {
                            tagpath = $"{ElsterDataTagConstant.AnmeldungssteuernTag}";
                            var anmeldungssteuernNode = rootNode.SelectSingleNode(tagpath);
                            if (anmeldungssteuernNode != null)
                            {
                                node = anmeldungssteuernNode.SelectSingleNode(tag);
                            }
                        }
                    }

                    if (node != null)
                    {
                        retVal = node.InnerText;
                    }

                    break;
                case ElsterDbDeclarations.TaxType.LstB:
                    {
                        XmlNode? node1 = null;
                        var nm = new XmlNamespaceManager(doc.NameTable);
                        string schemaPrefix = "";
                        string schemaPrefixNs = "";
                        // First tries the document without namespaces. Only if Nutzdaten is
                        // missing is the v11 namespace bound and schemaPrefixNs set to
                        // "schemeElsterYr:" for all later paths.
                        var n = doc.SelectSingleNode(tagpath);
                        if (n == null)
                        {
                            nm.AddNamespace(SchemeElsterYr, SchemeElsterV11);
                            schemaPrefixNs = $"{SchemeElsterYr}:";
                            tagpath = $"//{schemaPrefixNs}{ElsterDataTagConstant.NutzdatenTag}";
                            n = doc.SelectSingleNode(tagpath, nm);
                        }

                        if (n != null)
                        {
                            // The first attempt uses an empty schemaPrefix, i.e.
                            // Lohnsteuerbescheinigung without a namespace.
                            tagpath = $"//{schemaPrefixNs}{ElsterDataTagConstant.NutzdatenTag}/{schemaPrefix}{ElsterDataTagConstant.Lohnsteuerbescheinigung}";
                            var nodes = n.SelectNodes(tagpath, nm);

                            if (nodes != null)
                            {
                                // Walks years from next year down to 2022, two variants per year,
                                // and stops at the first match. With the current year 2025, the
                                // order is Lstb202601 and Lstb202602 for 2026, then the same pair
                                // for 2025, and so on. Each tried prefix stays registered in nm.
                                if (nodes.Count <= 0)
                                {
                                    var now = DateTime.Now;

                                    for (var year = now.Year + 1; year >= 2022; year--)
                                    {
                                        for (int mm = 1; mm <= 2; mm++)
                                        {
                                            string elsterNamespaceURI = $@"{string.Format(ElsterSchemeContentLstbTemplate, year.ToString("d4"), mm.ToString("d2"))}";
                                            string elsterPrefix = $@"{string.Format(ElsterSchemeNameLstbTemplate, year.ToString("d4"), mm.ToString("d2"))}";
                                            schemaPrefix = $"{elsterPrefix}:";
                                            nm.AddNamespace(elsterPrefix, elsterNamespaceURI);
                                            tagpath = $"//{schemaPrefixNs}{ElsterDataTagConstant.NutzdatenTag}/{schemaPrefix}{ElsterDataTagConstant.Lohnsteuerbescheinigung}";
                                            nodes = n.SelectNodes(tagpath, nm);
                                            if (nodes is not null and { Count: > 0 })
                                            {
                                                break;
                                            }
                                        }

                                        if (nodes is not null and { Count: > 0 })
                                        {
                                            break;
                                        }
                                    }
                                }

                                // If no current scheme matches, the older namespaces are tried for
                                // 2010 to 2021.
                                if (nodes.Count <= 0)
                                {
                                    for (int MonthYear = 10; MonthYear <= 21; MonthYear++)
                                    {
                                        for (int v = 1; v <= 2; v++)
                                        {
                                            int MonthYearBisher = 100 * MonthYear + v;
                                            schemaPrefix = Scheme + MonthYearBisher.ToString("d4");

                                            string elsterNamespaceURI = $@"{string.Format(ElsterSchemeContentLstbTemplateDeprecated, (2000 + MonthYear).ToString("d4"), v.ToString("d2"))}"; //http://www.elsterlohn.de/2021-01/XMLSchema
                                            nm.AddNamespace(schemaPrefix, elsterNamespaceURI);
                                            schemaPrefix = $"{schemaPrefix}:";

                                            tagpath = $"//{schemaPrefixNs}{ElsterDataTagConstant.NutzdatenTag}/{schemaPrefix}{ElsterDataTagConstant.Lohnsteuerbescheinigung}";
                                            nodes = n.SelectNodes(tagpath, nm);
                                            if (nodes is not null and { Count: > 0 })
                                            {
                                                break;
                                            }
                                        }

                                        if (nodes is not null and { Count: > 0 })
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (nodes is not null and { Count: > 0 })
                                {
                                    // Takes the first non-null item; any further certificates are
                                    // ignored.
                                    for (int i = 0; i < nodes.Count; i++)
                                    {
                                        node1 = nodes.Item(i);
                                        if (node1 != null) { break; }
                                    }
                                    if (node1 != null)
                                    {
                                        // schemaPrefix still holds the prefix of the matching
                                        // attempt, and it is added to every step of the tag. For
                                        // example, "A/B/C" with "Lstb202601:" becomes
                                        // "Lstb202601:A/Lstb202601:B/Lstb202601:C".
                                        tag = tag.Replace("/", "/" + schemaPrefix);
                                        tagpath = $"{schemaPrefix}{tag}";

                                        var test = node1.SelectSingleNode(tagpath, nm);
                                        if (test != null)
                                        {
                                            retVal = test.InnerText;
                                        }
                                    }
                                }
                            }
                        }

                        break;
                    }
                default:
                    retVal = "";
                    break;
            }
        }
        catch (Exception ex)
        {
            // Malformed XML or an invalid XPath ends here and returns an empty string.
            Log.Warn(ex, "PrintManager::GetTaxFromTaxNode");
            retVal = "";
        }
        return retVal;
    }

    /// <summary>
    /// Evaluates the tag as an XPath on the whole document and returns the InnerText of the first
    /// match. Empty input, a missing node or a parse error all yield an empty string.
    /// </summary>
    protected string GetTagFromRoot(string xml, string tag)
    {
        if (tag == "" || xml == "")
        {
            return "";
        }

        string retVal = "";

        try
        {
            var doc1 = new XmlDocument();
            doc1.LoadXml(xml);
            var node = doc1.SelectSingleNode(tag);
            if (node != null)
            {
                retVal = node.InnerText;
            }
        }
        catch (Exception ex)
        {
            Log.Warn(ex, "PrintManager::GetTagFromRoot");
            retVal = "";
        }
        return retVal;
    }
    #endregion
}
