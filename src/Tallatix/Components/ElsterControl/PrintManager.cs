using System;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.GenerableTaskDialog;
using LannetraComponentsElsterDbDeclarations = Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace Tallatix.Components.ElsterControl
{
  /// <summary>
  /// Opens the print preview or the employee-selection dialog for an ELSTER filing. It checks the
  /// user's rights first, and it takes the window handle and the rights query from the tab
  /// container it is given.
  /// </summary>
  internal class PrintManager
  {
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    private const string SchemeElsterV11 = "http://www.elster.de/elsterxml/schema/v11";
    private const string ElsterSchemeContentLstbTemplateDeprecated = "http://www.elsterlohn.de/{0}-{1}/XMLSchema";
    private const string ElsterSchemeNameLstbTemplate = "Lstb{0}{1}";
    private const string ElsterSchemeContentLstbTemplate = "http://finkonsens.de/rms/elo/lstb/v{0}";
    private const string ElsterXmlHeader = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
    /// <summary>
    /// The text values are XML-escaped before they are inserted into the request text. The tax type goes in as the
    /// integer value of the enum, not as its name.
    /// </summary>
    private const string ElsterRightsRequestXml = "{0}<RightsRequest><CompanyId>{1}</CompanyId><CompanyName>{2}</CompanyName><TaxType>{3}</TaxType><ElsterGuid>{4}</ElsterGuid></RightsRequest>";
    private const string SchemeElsterYr = "schemeElsterYr";
    private const string Scheme = "scheme";

    /// <summary>
    ///   nur zum Aufruf aus UmsatzsteuerVA heraus
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="fileName"></param>
    /// <param name="taxType"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public bool ExportPdf(string guid, string fileName, LannetraComponentsElsterDbDeclarations.TaxType taxType, LannetraComponentsElsterDbDeclarations.PrintActionType actionType, IDataServer dataServer)
    {
      // This path does not use the tab container or the rights check, so it also works on an
      // instance whose container is null. The caller gets back the generator's result as it is.
      var pdfGenerator = new PdfGenerator();
      return pdfGenerator.ExportPdf(guid, fileName, taxType, actionType, dataServer);
    }

    private readonly ElsterTabContainer _elsterTabContainer;
    public PrintManager(ElsterTabContainer elsterTabContainer)
    {
      _elsterTabContainer = elsterTabContainer;
    }

    public void ExecPrintFunction(string xmlData, string xmlProtocol, string formular, LannetraComponentsElsterDbDeclarations.TaxType taxType, int taxYear, int taxTimeCode, LannetraComponentsElsterDbDeclarations.PrintActionType actionType, string displayDate, IDataServer dataServer)
    {
      // This check sits outside the try block, so a null argument reaches the caller as an
      // exception instead of a message box. An empty string passes here and is handled further
      // down.
      if (xmlData == null)
      {
        throw new ArgumentNullException(nameof(xmlData));
      }
      try
      {
        // Employee selection always opens the selection dialog, whatever the tax type. For Lstb
        // with any other action, PrintDocument or empty data stops with a message. Every other
        // Lstb action falls through to the normal print preview.
        if (actionType == LannetraComponentsElsterDbDeclarations.PrintActionType.PrintEmployeeSelection || taxType == LannetraComponentsElsterDbDeclarations.TaxType.LstB)
        {
          // Aufruf der Elster-Mitarbeiterauswahl
          if (actionType == LannetraComponentsElsterDbDeclarations.PrintActionType.PrintEmployeeSelection)
          {
            var contentDialog = new ContentDialog {AppId = string.Empty, DataPath = string.Empty, ProtocolXml = xmlProtocol};
            // The tax type is passed in its enum spelling here. ShowPrintForm passes it in lower
            // case.
            contentDialog.ShowModalEx(_elsterTabContainer.Handle,
              xmlData, formular, taxType.ToString(), displayDate,
              actionType, string.Empty, dataServer);
            return;
          }
          if (actionType == LannetraComponentsElsterDbDeclarations.PrintActionType.PrintDocument || xmlData == "")
          {
            MessageBox.Show(
              "Die Mitarbeiterauswahl kann nicht geöffnet werden, da die bereitgestellten Daten unzureichend sind.");
            return;
          }
        }
        // Aufruf der Druckansicht
        ShowPrintForm(xmlData, xmlProtocol, formular, taxType, taxYear, taxTimeCode, actionType, displayDate, dataServer);
      }
      catch (Exception exp)
      {
        // The message shows the full exception text, including the stack trace.
        string ex = string.Format("Ausnahmefehler beim Erzeugen der Druckvorschau: {0}", exp);
        MessageBox.Show(ex);
      }
    }  // 'public void ExecPrintFunction(' ends here

    /// <summary>
    /// The rights check must pass before a form is looked up or any dialog is shown. A denied check
    /// only shows the no-rights dialog.
    /// </summary>
    protected void ShowPrintForm(string xmlData, string xmlProtocol, string formular, 
      LannetraComponentsElsterDbDeclarations.TaxType taxType, int taxYear, int taxTimeCode, 
      LannetraComponentsElsterDbDeclarations.PrintActionType actionType, string displayDate, IDataServer dataServer)
    {
      try
      {

        #region ELSTER-Rechteabfrage
        string companyId;
        string companyName;

        // enstsprechend der Steuerart eine Firmendaten aus dem Übergabestring holen
        GetCompanyIdName(xmlData, taxType, out companyId, out companyName);

        // Die für die API erwartete Steuerart wird als Ganzzahl an diese Methode übergeben.
        var ssteuerartInt = ((int) taxType).ToString();

        var xd = new XmlDocument();
        xd.LoadXml(xmlData);
        XmlNode xmlNodeGUID = xd.SelectSingleNode("//ElsterDaten/Steuerdaten/GUID");
        // A filing without a GUID element still sends a request, with an empty ElsterGuid.
        string guid = xmlNodeGUID != null ? xmlNodeGUID.InnerText : string.Empty;
        string rightsRequest = string.Format(ElsterRightsRequestXml, ElsterXmlHeader, SecurityElement.Escape(companyId), SecurityElement.Escape(companyName), ssteuerartInt, SecurityElement.Escape(guid));
        if (_elsterTabContainer.GetElsterRights(rightsRequest))
        {
          #region Ermittlung des Formulars
          // A form path passed in by the caller takes precedence. The generator is asked only when
          // none was passed.
          if (string.IsNullOrEmpty(formular))
          {
            formular = PdfGenerator.GetPrintForm(taxType, taxYear, taxTimeCode, actionType);
          }
          #endregion

          // If the form file does not exist, nothing is shown and no message is given here.
          if (File.Exists(formular))
          {
            var contentDialog = new ContentDialog { AppId = string.Empty, DataPath = string.Empty, ProtocolXml = xmlProtocol };
            contentDialog.ShowModal(_elsterTabContainer.Handle, xmlData, formular,
              Enum.GetName(typeof (LannetraComponentsElsterDbDeclarations.TaxType), taxType).ToLower(), displayDate,
              actionType, dataServer);
          }
        }
        else
        {
          TaskDialogBase dialog = new SendungenNoRightTaskDialog();
          dialog.Show();
        }
        #endregion ELSTER-Rechteabfrage

      }
      catch (Exception exp)
      {
        Log.Warn(exp, "Ausnahmefehler beim Erzeugen der Druckvorschau");
        var ex = string.Format("Ausnahmefehler beim Erzeugen der Druckvorschau: {0}", exp);
        MessageBox.Show(ex);
      }
    }

    /// <summary>
    /// Ermittelt anhand des in xml übergebenen Datensatzes die für die steuerart notwendigen Daten firmaId und firmaName
    /// </summary>
    /// <param name="xml"> XML-Dokument in Bearbeitung</param>
    /// <param name="taxType">Steuerart</param>
    /// <param name="companyId"> ELSTER-FirmenId </param>
    /// <param name="companyName">Firmenname</param>
    public void GetCompanyIdName(string xml, LannetraComponentsElsterDbDeclarations.TaxType taxType, out string companyId, out string companyName)
    {
      // The company id is always read from the same absolute path in the root, whatever the tax
      // type. The name depends on the type.
      string xmlNodePath;
      // die FirmaId ist für alle Steuerarten in 'LX_Elsa' vorhanden
      xmlNodePath = string.Format("//{0}/{1}/{2}/{3}/{4}", "ElsterDaten", "Steuerdaten", "Verwaltung", "LX_Elsa", "FirmaId");
      companyId = GetTagFromRoot(xml, xmlNodePath);

      switch (taxType)
      {
        case LannetraComponentsElsterDbDeclarations.TaxType.UstVa:
        case LannetraComponentsElsterDbDeclarations.TaxType.LstA:
        case LannetraComponentsElsterDbDeclarations.TaxType.UstDv:
          xmlNodePath = string.Format("//{0}/{1}/{2}/{3}/{4}", "ElsterDaten", "Steuerdaten", "Verwaltung", "LX_Elsa", "Firma1");
          // First try: an absolute path from the root. If that yields an empty result, the
          // relative path below is resolved under Nutzdaten/Anmeldungssteuern.
          companyName = GetTagFromTaxNode(xml, xmlNodePath, taxType, true);
          if (companyName == "")
          {
            xmlNodePath = string.Format("{0}/{1}", "DatenLieferant", "Name");
            companyName = GetTagFromTaxNode(xml, xmlNodePath, taxType);
          }
          break;

        case LannetraComponentsElsterDbDeclarations.TaxType.LstB:
          // This path is relative and has no namespace prefix. GetTagFromTaxNode adds the prefix
          // of the Lstb schema it detects to every segment.
          xmlNodePath = string.Format("{0}/{1}/{2}", "Besteuerungsgrundlagen", "Arbeitgeber", "ArbGName");
          companyName = GetTagFromTaxNode(xml, xmlNodePath, taxType);
          break;
        default:
          // Other tax types get an empty company name, and the rights request is still sent with
          // it.
          companyName = "";
          break;

      }  // 'switch (taxType)' ends here
    }

    /// <summary>
    /// Returns the base path of the form template, with no year and no extension, plus a display
    /// name for the tax type. Callers append the year and ".vmb". On any message both outputs stay
    /// empty.
    /// </summary>
    public static void GetBasicPrintTexts(
      LannetraComponentsElsterDbDeclarations.TaxType taxType, LannetraComponentsElsterDbDeclarations.PrintActionType actionType,
      out string elsterFormular, out string elsterTaxType)
    {
      elsterFormular = string.Empty;
      elsterTaxType = string.Empty;

      // The template directory comes only from this machine-wide registry value. A missing value
      // or a missing directory ends the method with a message.
      var formularPath = RegUtil.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Formulare");

      if (string.IsNullOrEmpty(formularPath))
      {
        MessageBox.Show(
          "Der Pfad zu <Tallatix ELSTER Steuerdatenübertragung> konnte nicht gefunden werden.\n\nEine ELSTER Reparaturinstallation könnte das Problem beheben.");
        return;
      }

      if (!Directory.Exists(formularPath))
      {
        MessageBox.Show(
          string.Format("Der ELSTER-Formularpfad '{0}' konnte nicht gefunden werden.\n\nEine ELSTER Reparaturinstallation könnte das Problem beheben.", formularPath));
        return;
      }

      switch (actionType)
      {
        // Only these two action types pick a template per tax type. The employee selection uses
        // one shared template for every tax type.
        case LannetraComponentsElsterDbDeclarations.PrintActionType.PrintAllDaqProtocols:
        case LannetraComponentsElsterDbDeclarations.PrintActionType.PrintReceipt:
          switch (taxType)
          {
            case LannetraComponentsElsterDbDeclarations.TaxType.UstVa:
              elsterFormular = Path.Combine(formularPath, "elsUStVA");
              elsterTaxType = "Umsatzsteuervoranmeldung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.LstA:
              elsterFormular = Path.Combine(formularPath, "elsLStA");
              elsterTaxType = "Lohnsteueranmeldung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.LstB:
              elsterFormular = Path.Combine(formularPath, "elsLStB");
              elsterTaxType = "Lohnsteuerbescheinigung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.UstDv:
              elsterFormular = Path.Combine(formularPath, "elsUStDV");
              elsterTaxType = "Dauerfristverlängerung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.EstE:
              elsterFormular = Path.Combine(formularPath, "elsEstE");
              elsterTaxType = "Einkommensteuererklärung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.Zm:
              elsterFormular = Path.Combine(formularPath, "elsZm");
              elsterTaxType = "Zusammenfassende Meldung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.Ebilanz:
              elsterFormular = Path.Combine(formularPath, "elsEbilanz");
              elsterTaxType = "Elektronische Bilanz";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.EueR:
              elsterFormular = Path.Combine(formularPath, "elsEueR");
              elsterTaxType = "Einnahmen-Überschussrechnung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.ElstamAn:
              elsterFormular = Path.Combine(formularPath, "elsElstamMeldung");
              elsterTaxType = "ELStAM Arbeitnehmer-Anmeldung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.ElstamAb:
              // Registration, deregistration and change share one template and differ only in the
              // display name.
              elsterFormular = Path.Combine(formularPath, "elsElstamMeldung");
              elsterTaxType = "ELStAM Arbeitnehmer-Abmeldung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.ElstamUm:
              elsterFormular = Path.Combine(formularPath, "elsElstamMeldung");
              elsterTaxType = "ELStAM Datenübermittler-Wechsel";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.ElstamAenListAbh:
              elsterFormular = Path.Combine(formularPath, "elsElstamListe");
              elsterTaxType = "ELStAM Änderungslisten-Abholung";
              break;
            case LannetraComponentsElsterDbDeclarations.TaxType.UstE:
              elsterFormular = Path.Combine(formularPath, "elsUStE");
              elsterTaxType = "Umsatzsteuererklärung";
              break;
            default:
              // Any tax type not listed, None included, throws here. GetPrintForm screens out None
              // before it calls this method.
              throw new ArgumentOutOfRangeException(nameof(taxType), taxType, null);
          }
          break;
        case LannetraComponentsElsterDbDeclarations.PrintActionType.PrintEmployeeSelection:
          elsterFormular = Path.Combine(formularPath, "elsprot");
          elsterTaxType = "Steuerdatenübermittlung";
          break;
        // For other action types the outputs stay empty after the message. GetPrintForm then goes
        // on and builds its file names from an empty base.
        default:
          MessageBox.Show(
            "Es konnte keine Druckansicht zu diesem Datensatz erzeugt werden, weil der Druckaktionstyp nicht erkannt wurde.");
          break;
      }
    }

    /// <summary>
    /// Looks for a year-specific template first, then the yearless one. When neither exists,
    /// formular is set to an empty string and a message is shown.
    /// </summary>
    public static void GetPrintForm(LannetraComponentsElsterDbDeclarations.TaxType taxType, int taxYear, int taxTimeCode, LannetraComponentsElsterDbDeclarations.PrintActionType actionType, out string formular)
    {
      if (taxType == LannetraComponentsElsterDbDeclarations.TaxType.Default)
      {
        MessageBox.Show("Die Steuerart konnte vom Druckmodul nicht erkannt werden.");
        formular = string.Empty;
        return;
      }

      // im Slot aktuelles Jahr kann es neben den normalen Formularen die Vorjahresformulare geben
      // Vorjahresformulare sind in diesem Fall vorrangig
      // vgl. hierzu auch ElsterDialogsExtern.tab, Funktion GetFormular
      // es wird daher das Formular mit dem aktuellen (Übermittlungs-) Jahr ausgewählt, falls es vorhanden ist
      //  soweit erkennbar, ist das Druckmodul, das dieser Methode aufruft, nicht in der Lage,
      //  editierte Jahresabschlußdatensätze zu erkennen, so dass der Aufruf ins Leere geht
      //  und das konkrete editierte Jahr im Druckmodul korrekt erkannt wird.
      var dt = DateTime.Now;
      // A tax year of 0 means the current year is used. With the base path ...\elsUStVA and year
      // Y, the lookup first tries elsUStVAY.vmb and then elsUStVA.vmb.
      int year = dt.Year;
      if (taxYear == 0)
        taxYear = year; // Steuerjahr('Melden für Jahr') bei manchen Steuerarten initial leer
      string syear = taxYear.ToString();

      string elsterFormularPath;
      string elsterTaxType;
      GetBasicPrintTexts(taxType, actionType, out elsterFormularPath, out elsterTaxType);
      string formularWithYear = elsterFormularPath + syear + ".vmb";
      if (File.Exists(formularWithYear))
      {
        formular = formularWithYear;
        return;
      }

      string formular2 = elsterFormularPath;
      formular2 += ".vmb";
      if (File.Exists(formular2))
      {
        formular = formular2;
        return;
      }

      string msg = string.Format("Das ELSTER-Formular '{0}' konnte nicht gefunden werden.\n\nEine ELSTER Reparaturinstallation könnte das Problem beheben.", formular2);
      // A year after the current one replaces the generic "not found" message with one that says
      // the form is not yet published.
      if (taxYear > year)
        msg = $"Die ausgewählte Ansicht der {elsterTaxType} bezieht sich nicht auf das aktuelle, sondern auf ein zukünftiges Jahr, für das das Formular noch nicht verfügbar ist.\n\nFormulare für die {elsterTaxType} für neue Jahre werden rechtzeitig zum Jahresende des vorhergehenden Jahres bereitgestellt.";
      MessageBox.Show(msg);
      // An empty result tells the caller that no template was found.
      formular = "";
    }


    /// <summary>
    /// Wertet aus dem angegeben XML-Doc den Inhalt des Tags tag aus.
    /// Der Datensatz kann auch aus dem Cache gelesen werden. In diesem Fall
    /// muss vor der übergabe mit ReadXMLFromCache der Datensatz aus dem Cache gelesen werden.
    /// Ist das Tag bei der angegebenen taxType im Container TaxData der Eingabeübergabe vorhanden, so wird dessen Inhalt
    /// zurückgegeben. Andernfalls wird im Root-Element der Übergabe gesucht. Das ist notwendig, da die FirmaId im Root-Element
    /// und nicht wie bei allen andere Steuerarten im TaxData-Element angegeben wird.
    /// </summary>
    /// <param name="xml">Lannetra-XML-Eingabeübergabe</param>
    /// <param name="tag">getaggter Xml-Text, aus dem der Inhalt des Tags gesucht werden soll</param>
    /// <param name="taxType">Steuerart</param>
    /// <returns></returns>
    protected string GetTagFromTaxNode(string xml, string tag, LannetraComponentsElsterDbDeclarations.TaxType taxType)
    {
      return GetTagFromTaxNode(xml, tag, taxType, false);
    }

    /// <summary>
    /// Wertet aus dem angegeben XML-Doc den Inhalt des Tags tag aus.
    /// Der Datensatz kann auch aus dem Cache gelesen werden. In diesem Fall
    /// muss vor der übergabe mit ReadXMLFromCache der Datensatz aus dem Cache gelesen werden.
    /// Ist das Tag bei der angegebenen taxType im Container TaxData der Eingabeübergabe vorhanden, so wird dessen Inhalt
    /// zurückgegeben. Wird der Parameter fromRoot auf 'true' gesetzt, so wird im Root-Element der Übergabe gesucht.
    /// Das ist notwendig, da die FirmaId im Root-Element und nicht wie bei allen andere Steuerarten im TaxData-Element angegeben wird.
    /// </summary>
    /// <param name="xml">Lannetra-XML-Eingabeübergabe</param>
    /// <param name="tag">getaggter Xml-Text, aus dem der Inhalt des Tags gesucht werden soll</param>
    /// <param name="taxType">Steuerart</param>
    /// <param name="fromRoot">Suche ab dem Root-Element</param>
    /// <returns></returns>
    protected string GetTagFromTaxNode(string xml, string tag, LannetraComponentsElsterDbDeclarations.TaxType taxType, bool fromRoot)
    {
      // An empty xml or tag gives an empty result without parsing. A null xml makes LoadXml throw,
      // the catch below handles it, and the result is also empty.
      if (tag == "" || xml == "")
      {
        return "";
      }
      string tagContent = "";

      try
      {
        var xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml);
        // Nutzdaten is searched anywhere in the document and without a namespace. Lstb handles the
        // namespaced case separately.
        string xmlnodePathTaxData = string.Format("//{0}", "Nutzdaten");
        XmlNode xmlnodeSteuerfall = null;
        switch (taxType)
        {
          case LannetraComponentsElsterDbDeclarations.TaxType.UstVa:
          case LannetraComponentsElsterDbDeclarations.TaxType.LstA:
          case LannetraComponentsElsterDbDeclarations.TaxType.UstDv:
            if (fromRoot == false)
            {
              var xmlnode = xmldoc.SelectSingleNode(xmlnodePathTaxData);
              if (xmlnode != null)
              {
                xmlnodePathTaxData = string.Format("{0}", "Anmeldungssteuern");
                var xmlnode1 = xmlnode.SelectSingleNode(xmlnodePathTaxData);
                if (xmlnode1 != null)
                  xmlnodeSteuerfall = xmlnode1.SelectSingleNode(tag);
              }
            }
            else
            {
              // With fromRoot the tag is evaluated as an XPath from the document itself, so it has
              // to be absolute or start with "//".
              xmlnodeSteuerfall = xmldoc.SelectSingleNode(tag);
            }
            if (xmlnodeSteuerfall != null)
              tagContent = xmlnodeSteuerfall.InnerText;
            break;

          case LannetraComponentsElsterDbDeclarations.TaxType.LstB:
            {
              XmlNode xmlnodeTaxForm = null;
              var xmlNSManager = new XmlNamespaceManager(xmldoc.NameTable);
              string schemePrefixActive = "";
              string schemePrefixActive2 = "";

              var xmlnode = xmldoc.SelectSingleNode(xmlnodePathTaxData);
              // Without an unprefixed Nutzdaten, the element is looked for in the v11 ELSTER
              // namespace. Its prefix is then used in every later path.
              if (xmlnode == null)
              {
                xmlNSManager.AddNamespace(SchemeElsterYr, SchemeElsterV11);
                schemePrefixActive2 = SchemeElsterYr + ":";
                xmlnodePathTaxData = $"//{schemePrefixActive2}{"Nutzdaten"}";
                xmlnode = xmldoc.SelectSingleNode(xmlnodePathTaxData, xmlNSManager);
              }

              if (xmlnode != null)
              {
                // First attempt: Lohnsteuerbescheinigung with no namespace of its own. Both
                // prefixes are still empty at this point.
                xmlnodePathTaxData = string.Format("//{0}Nutzdaten/{1}Lohnsteuerbescheinigung", schemePrefixActive2, schemePrefixActive);
                XmlNodeList xmlTaxFormList = xmlnode.SelectNodes(xmlnodePathTaxData, xmlNSManager);
                if (xmlTaxFormList != null)
                {
                  if (xmlTaxFormList.Count <= 0)
                  {
                    // Tries the current schemas from next year down to 2022, months 01 and 02. The
                    // first match stops both loops and leaves schemePrefixActive on the prefix
                    // that matched, and the lookup below depends on that. The URI template has
                    // only {0}, so the month changes the prefix name but not the URI. For example,
                    // isch 2023 and imon 2 give the prefix Lstb202302 and a namespace ending in
                    // v2023.
                    int year = DateTime.Now.Year+1;
                    for (int isch = year; isch >= 2022; isch--)
                    {
                      for (int imon = 1; imon <= 2; imon++)
                      {
                        string scheme = string.Format(ElsterSchemeContentLstbTemplate, isch.ToString("d4"), imon.ToString("d2"));
                        string schemeName = string.Format(ElsterSchemeNameLstbTemplate, isch.ToString("d4"), imon.ToString("d2"));
                        schemePrefixActive = schemeName + ":";
                        xmlNSManager.AddNamespace(schemeName, scheme);
                        xmlnodePathTaxData = $"//{schemePrefixActive2}{"Nutzdaten"}/{schemePrefixActive}{"Lohnsteuerbescheinigung"}";
                        xmlTaxFormList = xmlnode.SelectNodes(xmlnodePathTaxData, xmlNSManager);

                        if (xmlTaxFormList != null && xmlTaxFormList.Count > 0)
                        {
                          break;
                        }
                      }
                      if (xmlTaxFormList != null && xmlTaxFormList.Count > 0)
                      {
                        break;
                      }
                    }
                  }

                  // The deprecated schemas are tried only when no current one matched.
                  if (xmlTaxFormList.Count <= 0)
                  {
                    int year = DateTime.Now.Year;
                    const int year_des = 21;
                    const int year_beg = 10;
                    // These are the deprecated schemas from 2010-01 to 2021-02, searched oldest
                    // first. For example, iyear 21 and imon 2 give ischeme 2102, the prefix
                    // "scheme2102" and the year and month 2021 and 02 in the URI.
                    for (int iyear = year_beg; iyear <= year_des; iyear++)
                    {
                      for (int imon = 1; imon <= 2; imon++)
                      {
                        int ischeme = 100 * iyear + imon;
                        schemePrefixActive = Scheme + ischeme.ToString("d4");
                        string scheme = string.Format(ElsterSchemeContentLstbTemplateDeprecated, (2000 + iyear).ToString("d4"), imon.ToString("d2"));
                        xmlNSManager.AddNamespace(schemePrefixActive, scheme);
                        schemePrefixActive += ":";
                        xmlnodePathTaxData = $"//{schemePrefixActive2}{"Nutzdaten"}/{schemePrefixActive}{"Lohnsteuerbescheinigung"}";
                        xmlTaxFormList = xmlnode.SelectNodes(xmlnodePathTaxData, xmlNSManager);

                        if (xmlTaxFormList != null && xmlTaxFormList.Count > 0)
                        {
                          break;
                        }
                      }
                      if (xmlTaxFormList != null && xmlTaxFormList.Count > 0)
                      {
                        break;
                      }
                    }
                  }

                  if (xmlTaxFormList != null && xmlTaxFormList.Count > 0)
                  {
                    // Only the first certificate in the list is used. A filing with several
                    // certificates takes its values from the first one.
                    for (int inode = 0; inode < xmlTaxFormList.Count; inode++)
                    {
                      xmlnodeTaxForm = xmlTaxFormList.Item(inode);
                      if (xmlnodeTaxForm != null)
                        break;
                    }

                    if (xmlnodeTaxForm != null)
                    {
                      // Every segment of the path gets the detected prefix, so all segments have
                      // to be in the same namespace. For example, "Arbeitgeber/ArbGName" with
                      // "Lstb202302:" becomes "Lstb202302:Arbeitgeber/Lstb202302:ArbGName".
                      tag = tag.Replace("/", "/" + schemePrefixActive);
                      xmlnodePathTaxData = $"{schemePrefixActive}{tag}";
                      xmlnodeSteuerfall = xmlnodeTaxForm.SelectSingleNode(xmlnodePathTaxData, xmlNSManager);
                      if (xmlnodeSteuerfall != null)
                        tagContent = xmlnodeSteuerfall.InnerText;
                    }
                  }
                }
              }

              break;
            }
          default:
            tagContent = "";
            break;
        }
      }
      catch (Exception)
      {
        // Parse or XPath errors give an empty result, which the callers treat the same as a
        // missing tag.
        tagContent = "";
      }
      return tagContent;
    }

    /// <summary>
    /// Wertet aus dem angegeben XML-Doc den Inhalt des Tag aus.
    /// Der Datensatz kann auch aus dem Cache gelesen werden. In diesem Fall
    /// muss vor der Übergabe mit ReadXMLFromCache der Datensatz aus dem Cache gelesen werden.
    /// </summary>
    /// <param name="xml"> xml-Datensatz, in dem der Inhalt von tag gesucht werden soll</param>
    /// <param name="tag">getaggter Xml-Text, aus dem gesucht werden soll</param>
    /// <returns>wenn nicht vorhanden '' </returns>
    protected string GetTagFromRoot(string xml, string tag)
    {
      // The tag is evaluated as an XPath from the document. It returns an empty string when the
      // input is empty, the node is missing or the input cannot be parsed.
      if (tag == "" || xml == "")
      {
        return "";
      }
      string tagContent = "";
      try
      {
        var xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml);
        var xmlnodeTaxdaten = xmldoc.SelectSingleNode(tag);
        if (xmlnodeTaxdaten != null)
          tagContent = xmlnodeTaxdaten.InnerText;
      }
      catch (Exception)
      {
        tagContent = "";
      }
      return tagContent;
    }
  }  // 'internal class PrintManager{' ends here
}    // 'namespace Tallatix.Components.ElsterControl{' ends here
