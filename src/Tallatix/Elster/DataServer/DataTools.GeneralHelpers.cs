namespace Tallatix.Elster.DataServer
{
  using System;
  using System.IO;
  using System.Text;
  using System.Xml;
  using System.Data;
  using System.Xml.XPath;
  using System.Diagnostics;
  using System.ComponentModel;
  using System.Globalization;
  using System.Linq;
  using System.Reflection;
  using Lannetra.Components.ElsterObjects;
  using Lannetra.Components.Elster.DbUtilities;
  using Lannetra.Components.ElsterUtilities;
  using LannetraComponentsElsterCrypt;
  using VALVAVEL.Core.Diagnostics.LoggingV4;
  using Lannetra.Components.ElsterInterfaces.V2;

  /// <summary>
  /// Contains general functionality for the Tallatix Elster data server 
  /// and other utility classes, e.g. for reading the Tallatix Buha SQLite database.
  /// </summary>
  public partial class DataTools
  {

      /// <summary>Logger class instance for this class</summary>
      private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The data access mode determines which kind of data access will be done with a SQLite database.
    /// </summary>
    public enum DataAccessMode
    {
      /// <summary>In read mode the database will be opened only for reading without write access.</summary>
      Read = 1,
      /// <summary>In modify mode the database will be opened for writing in addition to read access. For example update statements can only be executed in this mode.</summary>
      Modify = 2
    }

    /// <summary>
    /// Date time formats
    /// </summary>
    public enum DateTimeFormat
    {
      /// <summary>Year, month and day</summary>
      YyyyMmDd = 0,
      /// <summary>Year, month, day, hours, minutes and seconds</summary>
      YyyyMmDdHhmmss = 1,
      /// <summary>Year, month, day, hours, minutes, seconds and milliseconds</summary>
      YyyyMmDdHhmmssfff = 2
    }

    /// <summary>
    /// Period types
    /// </summary>
    public enum PeriodType
    {
      /// <summary>Monthly period</summary>
      Month = 0,
      /// <summary>Quarterly period</summary>
      Quarter = 1,
      /// <summary>Yearly period</summary>
      Year = 2
    }

    /// <summary>
    /// Helper method for loading an XML file
    /// </summary>
    /// <param name="fileInfoPathName">Xml file name with info about the tax cases</param>
    /// <returns>Loaded XmlDocument object</returns>
    protected XmlDocument LoadXmlFile(string fileInfoPathName)
    {
      XmlDocument xmlFile = new XmlDocument();
      try
      {
        string encryptedContent = String.Empty;
        // The reference parameter receives the file content as text, whether the file was stored
        // encrypted or as plain XML.
        ElsterCrypt.GetContentOfPossiblyEncryptedXmlFile(fileInfoPathName, out encryptedContent);
        // remove control characters that are not allowed in XML
        var xmlContentFiltered = new string(encryptedContent.Select(c => (int)c).Where(i => i >= 32 || i == 9 || i == 10 || i == 13).Select(i => (char)i).ToArray());
        xmlFile.LoadXml(xmlContentFiltered);
      }
      catch (Exception ex)
      {
        // Every load or parse failure, including a missing file, reaches the caller as an
        // ElsterException with ReadAccessFailed.
        throw new ElsterException(String.Format("Error in LoadXmlFile(), reason: {0}", ex.Message), (int)ErrorCode.ReadAccessFailed);
      }
      return xmlFile;
    }

    /// <summary>
    /// Reads a comma separated list of companyGUIDs of a given year and of a given tax type from
    /// the info file (binary or plain XML) and returns it as a string back. This list of 
    /// companies can be used to filter the underlying database select operations 
    /// referring the correct tax type.
    /// The given info file(s) were saved during Elster Online Portal initialization
    /// and contains all companies with Elster Online Portal contact. Therefore it
    /// is an superset for the tax check operation, in contrast to company guid list from
    /// the handed over query expression.
    /// The relevant info file(s) can be found at the Tallatix Buha or Tallatix Lohn application directory
    /// and has the following name.
    /// Buha: ElsterInfo.xml 
    /// Logelux: ElsterInfoUstdv.xml ElsterInfoUstva.xml ElsterInfoUste.xml ElsterInfoLstA.xml ElsterInfoLstB.xml
    /// </summary>
    /// <param name="taxType">Used to get the respectively Logelux tag name</param>
    /// <param name="fileElsterInfo">Stores the processed existence of the info file (in full file path format)</param>
    /// <param name="existsCheckFile">Stores the processed existence of the check file</param>
    /// <param name="companyGuidListOut">A comma separated list of company guids delimited by comma WITHOUT
    /// any blank inside the list. Where the given tax type (e.g. UStVA) does exists.</param>
    /// <param name="countOfCompanyGuids">Count of companies within the returned list of companies (companyGuidListOut)</param>
    public void GetCompanyGuidList(TaxType taxType, string fileElsterInfo, ref bool existsCheckFile,
      ref string companyGuidListOut, ref int countOfCompanyGuids)
    {
      companyGuidListOut = String.Empty;
      countOfCompanyGuids = 0;
      existsCheckFile = false;
      // Payroll tax types read the LogeGuid element of each company and all other types read
      // BuhaGuid.
      var taxTypeName = taxType == TaxType.LstA || taxType == TaxType.LstB ?  "LogeGuid" : "BuhaGuid";
      // For any tax type outside this list the method returns with an empty list, zero count and
      // existsCheckFile false.
      if (taxType != TaxType.LstA && taxType != TaxType.LstB && 
          taxType != TaxType.UstVa && taxType != TaxType.UstDv  && 
          taxType != TaxType.UstE  && taxType != TaxType.EueR && 
          taxType != TaxType.Default)
      {
        return;
      }
      // The registry data path is used only when neither a data path nor an application id was set
      // beforehand.
      if (String.IsNullOrEmpty(_dataPath) && String.IsNullOrEmpty(_appId))
      {
        _dataPath = RegUtil.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Tallatix professional\\Verzeichnisse\\Daten");
      }
      var filePath = Path.Combine(FileUtils.GetValidElsterDatabaseSubdirectory(_dataPath), fileElsterInfo);

      // A missing info file is not an error: the outputs stay empty and existsCheckFile stays
      // false.
      if (!File.Exists(filePath))
      {
        return;
      }

      existsCheckFile = true;

      try
      {
        var sb = new StringBuilder();
        try
        {
          var xmlNode = LoadXmlFile(filePath).SelectSingleNode(@"//Companies");
          
          if (xmlNode != null)
          {
            // The query starts with "//", so it searches the whole document rather than only below
            // the Companies node.
            var xmlNodeList = xmlNode.SelectNodes(@"//Company");
            if (xmlNodeList != null)
              foreach (XmlNode node in xmlNodeList)
              {
                var xmlNodeByTaxTypeName = node.SelectSingleNode(taxTypeName);
                if (xmlNodeByTaxTypeName != null)
                {
                  string companyGuid = xmlNodeByTaxTypeName.InnerText;
                  // ReSharper disable once RedundantStringFormatCall
                  if (!String.IsNullOrEmpty(companyGuid))
                  {
                    sb.Append(String.Format("{0}", companyGuid));
                    sb.Append(",");
                    countOfCompanyGuids++;
                  }
                }
              }
          }
          // Strip last delimiter token ","
          if (sb.Length > 0) companyGuidListOut = sb.ToString(0, sb.Length - 1);
        }
#pragma warning disable S2221 // "Exception" should not be caught when not required by called methods CS0168
        catch (OutOfMemoryException exceptionOutOfMemory)
#pragma warning restore S2221 // "Exception" should not be caught when not required by called methods
        {
#pragma warning disable CS0168
          var text = String.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
#pragma warning restore CS0168
          // The trace text is cut to at most 30 characters.
          Log.Trace(text.Substring(0, Math.Min(30, text.Length)));
        }
      }
      catch (Exception ex)
      {
        throw new ElsterException(String.Format("Error in GetCompanyGuidList(), reason: {0}", ex.Message), (int)ErrorCode.ReadAccessFailed);
      }
    }

    /// <summary>
    /// Returns the current version string (Compatible Datadir structure version)
    /// </summary>
    /// <param name="version">Version string</param>
    public void GetProviderVersion(out string version)
    {
      CheckIfObjectIsDisposed();
      version = ProviderVersion;
    }

    /// <summary>
    /// Checks if a given version string is "higher" than the current version (Compatible Datadir structure version)
    /// </summary>
    /// <param name="version">Highest version</param>
    /// <param name="highestVersion">Current version string</param>
    public void GetHighestVersion(string version, out string highestVersion)
    {
      CheckIfObjectIsDisposed();
      version = version.Trim();
      highestVersion = version;
      var ci = CultureInfo.InvariantCulture;
      double checkVersion;
      // Parsing uses the invariant culture, so "1.5" is read the same on German systems. A string
      // that cannot be parsed counts as 0.
      double.TryParse(version, NumberStyles.Number, ci, out checkVersion);
      double currentVersion;
      double.TryParse(ProviderVersion, NumberStyles.Number, ci, out currentVersion);

      // The given version is returned unless it is numerically lower, e.g. given "2.0" against a
      // current "2.1" returns "2.1".
      if (checkVersion < currentVersion) highestVersion = ProviderVersion;
    }

    /// <summary>
    /// Internal function for getting the status text from the status ID
    /// </summary>
    /// <param name="status">Status</param>
    private static string GetStatusText(StatusIDs status)
    {
      switch (status)
      {
        // Manual and automatic acceptance share one text, so GetStatusEnum maps that text back
        // only to Accepted.
        case StatusIDs.Accepted:
        case StatusIDs.ManuallyAccepted:
          return StatusTxtAccepted;

        case StatusIDs.Delayed:
          return StatusTxtDelayed;

        case StatusIDs.Protocol:
          return StatusTxtProtocol;

        case StatusIDs.Ready:
          return StatusTxtReady;

        case StatusIDs.Rejected:
        case StatusIDs.ManuallyRejected:
          return StatusTxtRejected;

        case StatusIDs.PartiallyAccepted:
          return StatusTxtPartiallyAccepted;

        default:
          return StatusTxtDefault;
      }
    }

    /// <summary>
    /// Internal function for getting the string representation from the TaxType enum
    /// </summary>
    /// <param name="taxType">TaxType</param>
    /// <returns>The string representation of taxType</returns>
    public static string GetTaxTypeAsString(TaxType taxType)
    {
      var taxTypeText = "";
      // Tax types without a case here yield an empty string.
      switch (taxType)
      {
        case TaxType.UstVa:
          taxTypeText = ElsdatUstva;
          break;
        case TaxType.UstDv:
          taxTypeText = ElsdatUstdv;
          break;
        case TaxType.LstA:
          taxTypeText = ElsdatLsta;
          break;
        case TaxType.LstB:
          taxTypeText = ElsdatLstb;
          break;
        case TaxType.EstE:
          taxTypeText = ElsdatEste;
          break;
        case TaxType.Zm:
          taxTypeText = ElsdatZm;
          break;
        case TaxType.Ebilanz:
          taxTypeText = ElsdatEbilanz;
          break;
        case TaxType.EueR:
          taxTypeText = ElsdatEueR;
          break;
        case TaxType.ElstamAn:
          taxTypeText = ElsdatElstamAn;
          break;
        case TaxType.ElstamAb:
          taxTypeText = ElsdatElstamAb;
          break;
        case TaxType.ElstamUm:
          taxTypeText = ElsdatElstamUm;
          break;
        case TaxType.ElstamAenListAbh:
          taxTypeText = ElsdatElstamAenListAbh;
          break;
        case TaxType.UstE:
          taxTypeText = ElsdatUstE;
          break;
      }
      return taxTypeText;
    }

    /// <summary>
    /// Returns the StatusIDs enum from the given XML serialized status text.
    /// Serves as decoder for DataTools.GetStatusText.
    /// </summary>
    /// <param name="statusText">"Default", "Ready", "Delayed", "WaitingForProtocol", "Rejected", "Accepted", "Protocol", "PartiallyAccepted"</param>
    /// <returns>a StatusIDs enum</returns>
    public static StatusIDs GetStatusEnum(string statusText)
    {
      switch (statusText)
      {
        case StatusTxtAccepted:
          return StatusIDs.Accepted;

        case StatusTxtDelayed:
        // The waiting-for-protocol text is decoded as Delayed, so this status cannot survive a
        // round trip.
        case StatusTxtWaitingForProtocol:
          return StatusIDs.Delayed;

        case StatusTxtProtocol:
          return StatusIDs.Protocol;

        case StatusTxtReady:
          return StatusIDs.Ready;

        case StatusTxtRejected:
          return StatusIDs.Rejected;

        case StatusTxtPartiallyAccepted:
          return StatusIDs.PartiallyAccepted;

        default:
          return StatusIDs.Default;
      }
    }

    /// <summary>
    /// Helper method for getting the select and where part from the query string
    /// </summary>
    /// <param name="cmd">The query string, that was issued by the caller</param>
    /// <param name="where">The where part of the query (eg WHERE Bezeichnung EQ 'Musterfirma')</param>
    /// <param name="select">The select part of the query (eg SELECT * FROM FIRMA)</param>
    /// <returns>TRUE, if splitting was successful</returns>
    private static bool SplitQLcmd(string cmd, ref string select, ref string where)
    {
      where = "";
      select = "";
      // An empty command succeeds with empty select and where parts. The method never returns
      // false.
      if (cmd.Length <= 0)
        return true;
      // remove leading and trailing blanks, select command only as string
      cmd = cmd.Trim();
      // is it a SELECT statement?
      if (cmd.StartsWith("SELECT"))
      {
        var tmp = cmd.Substring(6).TrimStart();
        // Where condition exists?
        var whereIndex = tmp.IndexOf("WHERE");
        if (whereIndex >= 0)
        {
          // whereIndex - 1 drops the blank in front of WHERE. If WHERE comes directly after
          // SELECT, whereIndex is 0 and Substring throws.
          select = tmp.Substring(0, whereIndex - 1).Trim();
          where = tmp.Substring(whereIndex + 5).Trim();
          if (where.Length > 0)
          {
            where = where.Replace(" EQ ", " = ");
            where = where.Replace(" NE ", " <> ");
            where = where.Replace(" GE ", " >= ");
            where = where.Replace(" LE ", " <= ");
            where = where.Replace(" GT ", " > ");
            where = where.Replace(" LT ", " < ");
          }
        }
      }
      // no query statement, only op
      else
        select = cmd;
      return true;
    }

    /// <summary>
    /// In der Hilfsfunktion WrapWithXmlConfigPrefix werden die 
    /// bisher laufenden Ergebnisdaten aus den SDK-Datenbankfunktionen
    /// über xmlOut aufbereitet.
    /// Hierbei bekommen die Daten einen XML-Header und ebenfalls
    /// einen ELSTER-Daten-Tag am Beginn.
    /// Der übergebene Wrap-Tag wird 2-fach gesetzt und zwar
    /// wird einmal der gesamte Inhalt mit diesem Tag eingerahmt und
    /// zusätzlich auch jeder einzelne Datensatz.
    /// 
    /// Hierbei stammt die Ergebnismenge aus den SDK-Datenbank-
    /// (küpfen (ExecSelect1, ExecSelect2 ...)) und enthält somit
    /// keine Dokumentengrenzen, die für die Weiterverarbeitung
    /// des XML-Inhaltes benötigt wird (wenn es sich um mehr als einen
    /// Datensatz handelt).
    /// 
    /// enthält einen führenden XML-Headerteil!!
    /// </summary>
    /// <param name="xmlIn">in xml string</param>
    /// <param name="wrapTag">ElsterDaten</param>
    /// <param name="xmlOut">Outcome of processing</param>
    /// <param name="setHeader">true/false</param>
    private static void WrapWithXmlConfigPrefix(string xmlIn, string wrapTag, out string xmlOut, bool setHeader)
    {
      var encodingHeaderOnTop = string.Empty;

      // With no wrap tag the content is wrapped in the ElsterDaten tag and gets no trailing line
      // break.
      if (string.IsNullOrEmpty(wrapTag)) xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>", encodingHeaderOnTop, ElsdatElsterDaten, xmlIn);
      else xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>\r\n", encodingHeaderOnTop, wrapTag, xmlIn);

      // The UTF-8 declaration is added after wrapping so that it ends up in front of the root tag.
      if (setHeader) xmlOut = XmlUtils.SetUtf8Declaration(xmlOut);

      // This writes a copy of the result to a file, depending on a registry setting.
      FileUtils.WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet("datatoolsWrapWithXmlConfigPrefix.xml", xmlOut);
      Log.Trace(CultureInfo.CurrentCulture, "WrapWithXmlConfigPrefix Encoding: {0}", xmlOut);
    }

    /// <summary>
    /// In der Hilfsfunktion WrapWithXmlPrefix werden die 
    /// bisher laufenden Ergebnisdaten über xmlOut aufbereitet.
    /// Hierbei bekommen die Daten einen XML-Header und ebenfalls
    /// einen ELSTER-Daten-Tag am Beginn.
    /// Der übergebene Wrap-Tag wird 2-fach gesetzt und zwar
    /// wird einmal der gesamte Inhalt mit diesem Tag eingerahmt und
    /// zusätzlich auch jeder einzelne Datensatz.
    /// 
    /// Hierbei ist die Klausel, wie in WrapWithXmlConfigPrefix() 
    /// nur die Tatsache, dass hierbei über die SDK-Datenbank-
    /// (Operationen (ExecGetTaxCasesOfGivenCompanyTaxTypeSinceDate, ExecGetTaxCasesOfGivenCompanyGuid)
    /// gefertigt werden.
    /// 
    /// enthält einen führenden XML-Headerteil!!
    /// </summary>
    /// <param name="xmlIn">in xml source</param>
    /// <param name="wrapTag">wrap tag</param>
    /// <param name="xmlOut">out xml result</param>
    /// <param name="setHeader">true/false</param>
    private static void WrapWithXmlPrefix(string xmlIn, string wrapTag, out string xmlOut, bool setHeader)
    {
      var encodingHeaderOnTop = string.Empty;

      if (string.IsNullOrEmpty(wrapTag)) xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>", encodingHeaderOnTop, ElsdatElsterDaten, xmlIn);
      else xmlOut = string.Format("{0}<{1}>\r\n{2}\r\n</{1}>\r\n", encodingHeaderOnTop, wrapTag, xmlIn);

      if (setHeader) xmlOut = XmlUtils.SetUtf8Declaration(xmlOut);

      FileUtils.WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet("datatoolsWrapWithXmlPrefix.xml", xmlOut);
      Log.Trace(CultureInfo.CurrentCulture, "WrapWithXmlPrefix Encoding: {0}", xmlOut);
    }

    /// <summary>
    /// Hilfsfunktion für den Zusammenbau von Start- und Endtags in Root-Level
    /// Hier wird der führende und schließende Tag ermittelt
    /// Eingangsparameter darf kein &lt;? oder &gt;? enthalten und kein oder mehrere / am Beginn des Tagnamens
    /// </summary>
    /// <param name="tagName">ElsterDaten</param>
    /// <returns>&lt;ElsterDaten&gt;</returns>
    public string WithStartTagBraces(string tagName)
    {
      CheckIfObjectIsDisposed();
      var tag = tagName;
      tag = tag.Trim();
      // Blanks, angle brackets and slashes are removed on both ends, e.g. " </Tag> " becomes
      // "Tag".
      tag = tag.Trim('<');
      tag = tag.Trim('>');
      tag = tag.Trim('/');
      tag = tag.Trim();
      // add braces at the end of tag
      return "<" + tag + ">";
    }

    /// <summary>
    /// Hilfsfunktion für den Zusammenbau von Start- und Endtags in Root-Level Ende-Tag
    /// - Eingangsparameter darf kein &lt;? oder &gt;? enthalten und kein oder mehrere / am Beginn des Tagnamens
    /// </summary>
    /// <param name="tagName">ElsterDaten</param>
    /// <returns>&lt;/ElsterDaten&gt;</returns>
    public string WithEndTagBraces(string tagName)
    {
      CheckIfObjectIsDisposed();
      var tag = tagName;
      tag = tag.Trim();
      tag = tag.Trim('<');
      tag = tag.Trim('>');
      tag = tag.Trim('/');
      tag = tag.Trim();
      return "</" + tag + ">";
    }

    /// <summary>
    /// If the whereDateCode is non-*empty, GetLowerDateCode
    /// compares the DateCodeSpecimen (eg. 3112) as date value with codeValue,
    /// if the specimen is earlier than codeValue, 
    /// the codeValue will be overwritten with DateCodeSpecimen.
    /// The DateCodeSpecimen (eg. 3112) is in date format DDMM    
    /// </summary>
    /// <param name="codeValue">token</param>
    /// <param name="codeSpecimen">token</param>
    private void GetLowerDateCode(ref string codeValue, int codeSpecimen)
    {
      GetHigherDateCodeIfFlagIsSetTrueElseLower(false, ref codeValue, codeSpecimen);
    }

    /// <summary>
    /// GetHigherDateCode
    /// </summary>
    /// <param name="codeValue">token</param>
    /// <param name="codeSpecimen">token</param>
    private void GetHigherDateCode(ref string codeValue, int codeSpecimen)
    {
      GetHigherDateCodeIfFlagIsSetTrueElseLower(true, ref codeValue, codeSpecimen);
    }

    /// <summary>
    /// Returns true if at least one tax case exist with given attributes.
    /// </summary>
    public void ExecIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(string companyGuid, TaxType taxType, StatusIDs status, out string guidListOut, out int nrOfItems)
    {
      guidListOut = string.Empty;
      nrOfItems = 0;
      try
      {
        GetIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(companyGuid, taxType, status, out guidListOut, out nrOfItems);
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Get LStA and LStB tax cases of current year filtered by time code
    /// </summary>
    /// <param name="companyGuid">The company guid for tax case filtering</param>
    /// <param name="taxType">The tax type for filtering</param>
    /// <param name="year">The target year for filtering</param>
    /// <param name="code">The payroll period code for filtering. -1 = (no filtering)</param>
    /// <param name="xmlData">XML result and also return value.</param>
    public void ExecGetTaxCasesOfGivenCompanyTaxTypeSinceDate(string companyGuid, TaxType taxType, int year, int code, ref string xmlData)
    {
      // Only LstA is accepted, even though the summary mentions LstB.
      if (taxType != TaxType.LstA)
      {
        // ReSharper disable once RedundantStringFormatCall
        throw new ElsterException(String.Format("Error in GetTaxCasesOfGivenCompanyTaxTypeSinceDate(), reason: TaxType '{0}' not supported", taxType), (int)ErrorCode.InvalidParameter);
      }

      xmlData = "";
      // A positive code filters by payroll period code. Zero or -1 selects by payroll date
      // instead.
      if (code > 0) GetTaxDataQueryEntitiesWithTaxTypeSinceYearCode(companyGuid, taxType, year, code, out xmlData);
      else GetTaxDataQueryEntitiesWithTaxTypeSincePayrollDate(companyGuid, taxType, year, out xmlData);
    }

    /// <summary>
    /// Keeps in codeValue the later (getHigher true) or the earlier of two DDMM day codes within
    /// one year.
    /// </summary>
    private static void GetHigherDateCodeIfFlagIsSetTrueElseLower(bool getHigher, ref string codeValue, int codeSpecimen)
    {
      // A specimen of -1 means no filtering and leaves codeValue untouched.
      if (codeSpecimen == -1)
        return;
      // When codeValue is not yet a four-digit code, any specimen of at least 101 is taken as is,
      // padded to four digits, e.g. 305 becomes "0305".
      if (codeValue.Length != 4)
      {
        if (codeSpecimen >= 101)
          codeValue = codeSpecimen.ToString("d4");
        return;
      }
      try
      {
        var specimenDateMonth = 0;
        // ReSharper disable once RedundantAssignment
        int.TryParse(codeValue.Substring(2, 2), out specimenDateMonth);      // MM
        var specimenDateDay = 0;
        // ReSharper disable once RedundantAssignment
        int.TryParse(codeValue.Substring(0, 2), out specimenDateDay);        // DD
        // The stored code is read as DDMM and checked against the fixed leap year 2008, so 29
        // February is accepted. An invalid day or month makes the DateTime constructor throw, and
        // the catch below leaves codeValue unchanged.
        var dtOrg = new DateTime(2008, specimenDateMonth, specimenDateDay);
        // The specimen is split the same way: for 3112 the remainder 12 is the month and the
        // quotient 31 is the day, giving 31 December.
        specimenDateMonth = codeSpecimen - 100 * (int)Math.Truncate((double)codeSpecimen / 100);
        specimenDateDay = (int)Math.Truncate((double)codeSpecimen / 100);
        var dtNew = new DateTime(2008, specimenDateMonth, specimenDateDay);
        if (getHigher)
        {
          if (dtNew > dtOrg) codeValue = codeSpecimen.ToString("d4");
        }
        else
        {
          if (dtNew < dtOrg) codeValue = codeSpecimen.ToString("d4");
        }
      }
      // ReSharper disable once UnusedVariable
      catch (Exception exception)
      {
      }
    }

    private static void ReplaceXmlEntities(ref string xml)
    {
      // Entity with single occurrence, must be handled first!
      xml = xml.Replace("&", "&amp;");
      // Entity with multiple occurrence.
      xml = xml.Replace("&amp;amp;", "&amp;");
    }

    /// <summary>
    /// Returns the output basket name
    /// </summary>
    internal string GetOutputBasketName()
    {
      // ReSharper disable once InconsistentNaming
      var appIDLower = _appId.ToLower();
      // The application ids are compared in lower case, so the case of _appId does not matter. A
      // null _appId throws here.
      if ((appIDLower == "bh") || (appIDLower == "lg") || (appIDLower == "logestd") ||
        (appIDLower == "buhastd") || (appIDLower == "qb") || (appIDLower == "quickbooks") ||
          (appIDLower == "bueroeasy")) return "in den “Offenen Vorgängen“";
      return "im “Ausgangskorb“";
    }

    /// <summary>
    /// Helper method for setting the data path replacing the Tallatix registry
    /// query for data path.
    /// </summary>
    public void SetDataPath(string dataPath)
    {
      _dataPath = dataPath;
    }

    /// <summary>
    /// Helper method for setting the application ID replacing the Tallatix registry
    /// query for application ID.
    /// </summary>
    public void SetAppId(string appId)
    {
      _appId = appId;
    }

    internal void SetRegKeyIfEmpty(string keyValueName, long keyValue)
    {
      var regKeyValueAsString = RegUtil.GetRegString(keyValueName);
      // A missing value is treated like "0". Only then is the value written, so a non-zero value
      // in the registry is never overwritten.
      if (String.IsNullOrEmpty(regKeyValueAsString)) regKeyValueAsString = "0";
      if (regKeyValueAsString != "0") return;
      var keyValueAsString = keyValue.ToString();
      RegUtil.SetRegString(keyValueName, keyValueAsString);
    }

    /// <summary>
    /// Checks if the current object was already disposed and throws an automatically created exception if so.
    /// </summary>
    protected void CheckIfObjectIsDisposed()
    {
      if (_disposed) throw new ObjectDisposedException(GetType().ToString());
    }

    /// <summary>
    /// Issues the HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\Logging. 
    /// Returns true if it exists and is set "1".
    /// </summary>
    public bool IsLoggingRegKeySet()
    {
      const string loggingRegKey = "HKEY_CURRENT_USER\\Software\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\Logging";

      // Only the exact text "1" enables logging; a missing value or any other value means false.
      return RegUtil.GetRegString(loggingRegKey) == "1";
    }

    /// <summary>
    /// Issues the HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\LockYears. 
    /// If it exists and is set "1", the Sdk LockYear() will return 1.
    /// </summary>
    public bool IsLockYearsRegKeySet()
    {
      const string lockYearRegKey = "HKEY_CURRENT_USER\\Software\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\LockYears";

      return RegUtil.GetRegString(lockYearRegKey) == "1";
    }

    /// <summary>
    /// Issues the HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\LockYear
    /// </summary>
    public string GetLockedYearFromRegistry()
    {
      const string lockedYearRegKey = "HKEY_CURRENT_USER\\Software\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\LockYear";

      return RegUtil.GetRegString(lockedYearRegKey);
    }

    /// <summary>
    /// Maps the Elsters.TaxType onto the ElsterInterfaces.V2.ElsterTaxType
    /// </summary>
    public static ElsterTaxType GetElsterTaxType(TaxType taxType)
    {
      switch (taxType)
      {
        case TaxType.UstVa:
          return ElsterTaxType.UStVA;
        case TaxType.LstA:
          return ElsterTaxType.LStA;
        case TaxType.LstB:
          return ElsterTaxType.LStB;
        case TaxType.UstDv:
          return ElsterTaxType.UStDV;
        case TaxType.EstE:
          return ElsterTaxType.EStE;
        case TaxType.Zm:
          return ElsterTaxType.Zm;
        case TaxType.Ebilanz:
          return ElsterTaxType.Ebilanz;
        case TaxType.EueR:
          return ElsterTaxType.EueR;
        case TaxType.ElstamAn:
          return ElsterTaxType.ElstamAn;
        case TaxType.ElstamAb:
          return ElsterTaxType.ElstamAb;
        case TaxType.ElstamUm:
          return ElsterTaxType.ElstamUm;
        case TaxType.ElstamAenListAbh:
          return ElsterTaxType.ElstamAenListAbh;
        case TaxType.UstE:
          return ElsterTaxType.UstE;

        default:
          // Tax types without a mapping, including None, throw instead of returning a default.
          throw new InvalidEnumArgumentException("Given TaxType not supported");
      }
    }

    /// <summary>
    /// Converts short tax name to specific tax name
    /// </summary>
    internal string GetTaxTypeName(string taxType)
    {
      switch (taxType)
      {
        case ElsdatLsta:
          return ElsdatLohnsteueranmeldung;
        case ElsdatUstva:
          return ElsdatUmsatzsteuerVoranmeldung;
        case ElsdatUstdv:
          return ElsdatDauerfristVerlaengerung;
        case ElsdatUstE:
          return ElsdatUmsatzsteuerErklaerung;
        case ElsdatZm:
          return ElsdatZusammenfassendeMeldung;
        default:
          return ElsdatSteueranmeldung;
      }
    }

    /// <summary>
    /// Checks if tax type is category ElstAM (LstA exclusive)
    /// </summary>
    private bool IsTaxTypeElstam(string taxType)
    {
      return taxType == ElsdatElstamAn ||
        taxType == ElsdatElstamAb ||
        taxType == ElsdatElstamUm ||
        taxType == ElsdatElstamAenListAbh;
    }

    /// <summary>
    /// Löscht die veralteten Lohn-Steuerfälle, sofern der zur Programmversion passende Zeitraum das aktuelle Jahr ist.
    /// </summary>
    /// <param name="appId">Application id</param>
    public void ExecCleanOldTaxCases(string appId)
    {
      var currentYear = DateTime.Now.Year;
      // The major part of the running executable's file version selects the period.
      var programVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo.FileMajorPart;

      var matchingPeriod = AppVersionMapper.GetMatchingPeriod(appId, programVersion);
      //Abrufe müssen im aktuellen Jahr geschehen, ansonsten den Löschvorgang nicht starten
      if (matchingPeriod != currentYear) return;

      //Fälle, die älter als das Vorjahr abzüglich 11 Jahre sind, gelten als veraltet
      var oldestYearWithTaxCases = currentYear - 1 - 11;
      var nrOfTaxCasesToClean = ExecNumberOfLogeTaxCases(oldestYearWithTaxCases);
      // Deletion starts only if the counted payroll cases are above zero.
      if (nrOfTaxCasesToClean <= 0) return;

      //Alle Elster-Fälle die zu alt sind löschen
      ExecRemoveTaxDataCases(oldestYearWithTaxCases, TaxType.LstA);
      ExecRemoveTaxDataCases(oldestYearWithTaxCases, TaxType.LstB);
      ExecRemoveTaxDataCases(oldestYearWithTaxCases, TaxType.ElstamAn);
      ExecRemoveTaxDataCases(oldestYearWithTaxCases, TaxType.ElstamAb);
      ExecRemoveTaxDataCases(oldestYearWithTaxCases, TaxType.ElstamUm);
      ExecRemoveTaxDataCases(oldestYearWithTaxCases, TaxType.ElstamAenListAbh);
    }

  }
}
