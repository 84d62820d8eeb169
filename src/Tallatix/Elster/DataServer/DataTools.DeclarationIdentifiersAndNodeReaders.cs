  /*
   * Reads identifying fields (tax type, tax number, tax ID, year and a numeric code) out of ELSTER
   * tax-case XML, and writes configuration XML into database entities.
   * GetTaxCaseIdentifierFieldsOfElsterErklaerung and GetTaxCaseIdentifierFieldsOfFurtherTaxCases
   * walk the document from its root, passing one shared XmlNamespaceManager down to the three
   * GetSingle…DataFields readers, which register more prefixes in it as they go. Each lookup first
   * tries unqualified element names, then a fixed V11 namespace, and for some nodes year-versioned
   * namespaces tried from next year down to 2021. WriteConfigDataToDb and UpdateCertificates fill
   * entities from a configuration node, and several GUIDs of matching tax cases are read through
   * the SQLite entity context. Small helpers read strings, flags, integers, dates and raw XML from
   * child nodes, with a fixed default when the node is absent.
   */
  using Valvavel.Core.Persistence;
  using Lannetra.Components.ElsterUtilities;
  using System;
  using System.Collections.Generic;
  using System.Data.SQLite;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows.Forms;
  using System.Xml;
  using Lannetra.Components.ElsterInternals;
  using Lannetra.Components.Elster.DbUtilities;
  
  
  
  namespace Tallatix.Elster.DataServer
  {
      public partial class DataTools
      {

          /// <summary>
          /// Finds tax cases whose tax type, status and company GUID match, with the company GUID
          /// sent as the RESERVETEXT1 parameter. The GUIDs come back as one comma-separated string,
          /// with their count as a second output. When nothing matches, both outputs keep their
          /// defaults of "" and 0.
          /// </summary>
          private void GetIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(
              string companyGuid,
              TaxType taxType, StatusIDs status,
              out String guidListOut, out int nrOfItems)
          {
              // The out parameters are set first so that the early return on an empty result still
              // leaves them defined.
              guidListOut = "";
              nrOfItems = 0;

              // The enum values are turned into the text form that the query parameters are
              // compared against.
              String taxTypeText = GetTaxTypeAsString(taxType);
              String statusText = GetStatusText(status);

              // The scope wraps SqLiteEntityContext for the duration of the load and ends with the
              // using block.
              using (var entityContextScope = new EntityContextScope(SqLiteEntityContext))
              {
                  var entityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                  var sqlParameter = new SqlParameterCollection();

                  sqlParameter.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                  sqlParameter.Add(new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText));
                  sqlParameter.Add(new SqlParameter(GuidQueryEntity.Parameters.RESERVETEXT1, companyGuid));

                  var result = entityAccessor.LoadEntities(sqlParameter, GuidQueryEntity.Selects.SelectTaxCaseOfGivenCompanyTaxTypeStatusAvailable);
                  // An empty result returns here, so callers see "" and 0.
                  if (result.Count <= 0) return;
                  // The count is stored before the string is built. If building runs out of
                  // memory, nrOfItems still reports the matches while guidListOut stays "".
                  nrOfItems = result.Count;

                  try
                  {
                      StringBuilder guidListSB = new StringBuilder();
                      foreach (GuidQueryEntity guidQueryItem in result)
                      {
                          guidListSB.Append(guidQueryItem.Guid);
                          // A comma follows every GUID, so the string always ends with one extra
                          // comma.
                          guidListSB.Append(",");
                      }

                      // The trailing comma is cut off, so "a,b," becomes "a,b". The length check
                      // keeps ToString from getting a negative length.
                      if (guidListSB.Length > 0) guidListOut = guidListSB.ToString(0, guidListSB.Length - 1);
                  }
                  catch (OutOfMemoryException)
                  {
                      // The out-of-memory case is only traced and not rethrown, so the caller
                      // continues with the count set and an empty list.
                      string msg = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
                      // Only the first 30 characters of the message are written to the trace.
                      Log.Trace(msg.Substring(0, 30));
                  }
              }
          }

          /// <summary>
          /// Walks Elster, ElstDatenteil, Nutzdatenblock and Nutzdaten from the tax data, then
          /// fills the ref fields from the first declaration node it finds. It tries the
          /// annual-declaration node first, then an E50 node under a year-versioned USt namespace,
          /// then an E77 node under a year-versioned EÜR namespace. If none is found, the ref
          /// values stay as the caller passed them. Any exception on the way is replaced by an
          /// ElsterException.
          /// </summary>
          private static void GetTaxCaseIdentifierFieldsOfElsterErklaerung(
              XmlNode taxData,
              ref String taxType, ref String taxNr, ref String taxId, ref int year, ref int code)
          {
              try
              {
                  // An empty prefix means the first attempt uses unqualified element names.
                  String prefix = "";

                  // This first lookup gets no namespace manager, so it only matches an Elster
                  // element that is in no namespace.
                  XmlNode nodeElsdatElster = taxData.SelectSingleNode(prefix + ElsdatElster);

                  // The new XmlDocument only supplies a name table for the namespace manager.
                  // Prefixes added later exist only in this manager, which is handed to the
                  // readers below.
                  var doc = new XmlDocument();
                  XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

                  //falls kein Schema sondern noch ein Namespace angegeben ist
                  if (nodeElsdatElster == null)
                  {
                      // Fallback for a namespaced document: V11 is registered and its prefix is
                      // kept for every deeper step, so the whole path must be in that one
                      // namespace.
                      nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
                      prefix = ElsterSchemeNameV11 + ":";
                      nodeElsdatElster = taxData.SelectSingleNode(prefix + ElsdatElster, nsmgr);
                  }

                  if (nodeElsdatElster != null)
                  {
                      // nsmgr is passed even when the prefix is empty. Unprefixed names then
                      // resolve as before.
                      XmlNode nodeElstDatenteil = nodeElsdatElster.SelectSingleNode(prefix + ElsdatElstDatenteil, nsmgr);
                      if (nodeElstDatenteil != null)
                      {
                          XmlNode nodeNutzdatenblock = nodeElstDatenteil.SelectSingleNode(prefix + ElsdatNutzdatenblock, nsmgr);
                          if (nodeNutzdatenblock != null)
                          {
                              XmlNode nodeNutzdaten = nodeNutzdatenblock.SelectSingleNode(prefix + ElsdatNdblckNutzdaten, nsmgr);
                              if (nodeNutzdaten != null)
                              {
                                  XmlNode nodeJahressteuererklaerung = nodeNutzdaten.SelectSingleNode(prefix + ElsdatNdblckNdJste, nsmgr);
                                  if (nodeJahressteuererklaerung != null)
                                  {
                                      // The deprecated reader resets year and code to -1 before it
                                      // searches its own subnodes.
                                      GetSingleDeprecatedElsterErklaerungDataFields(nodeJahressteuererklaerung, nsmgr, ref taxType, ref taxNr, ref taxId, ref year, ref code);
                                  }
                                  else
                                  {
                                      // schemePrefix is kept apart from prefix, because the USt
                                      // and EÜR nodes sit in their own namespaces, not the Elster
                                      // one.
                                      string schemePrefix = prefix;
                                      XmlNode nodeUste = null;
                                      // Years are counted down from next calendar year to 2021
                                      // inclusive, so the newest schema version is tried first.
                                      // For example, with a current year of Y, the years Y+1, Y,
                                      // …, 2021 are tried. Each year registers another prefix in
                                      // nsmgr.
                                      for (int maxYearInt = DateTime.Now.Year + 1; maxYearInt >= 2021; maxYearInt--)
                                      {
                                          // The year is formatted with four digits ("d4") and put
                                          // into the namespace URI template and into the prefix
                                          // template.
                                          String content = string.Format(ElsterSchemeContentUsteTemplate, maxYearInt.ToString("d4"));
                                          String name = string.Format(ElsterSchemeNameUsteTemplate, maxYearInt.ToString("d4"));
                                          schemePrefix = name + ":";
                                          nsmgr.AddNamespace(name, content);
                                          // The E50 node is looked for directly under Nutzdaten,
                                          // qualified with this year's prefix.
                                          nodeUste = nodeNutzdaten.SelectSingleNode(schemePrefix + ElsdatNdblckNdE50, nsmgr);

                                          if (nodeUste != null)
                                          {
                                              GetSingleElsterErklaerungDataFields(nodeUste, nsmgr, ref taxType, ref taxNr, ref taxId, ref year, ref code);
                                              // The first matching year wins, and older versions
                                              // are not tried.
                                              break;
                                          }
                                      }
                                      // EÜR namespaces are tried only when no USt node was found
                                      // for any year.
                                      if (nodeUste == null)
                                      {
                                          XmlNode nodeEuer = null;
                                          for (int maxYearInt = DateTime.Now.Year + 1; maxYearInt >= 2021; maxYearInt--)
                                          {
                                              String content = string.Format(ElsterSchemeContentEuerTemplate, maxYearInt.ToString("d4"));
                                              String name = string.Format(ElsterSchemeNameEuerTemplate, maxYearInt.ToString("d4"));
                                              schemePrefix = name + ":";
                                              nsmgr.AddNamespace(name, content);
                                              // Same search as the USt loop, for an E77 node under
                                              // the EÜR templates.
                                              nodeEuer = nodeNutzdaten.SelectSingleNode(schemePrefix + ElsdatNdblckNdE77, nsmgr);

                                              if (nodeEuer != null)
                                              {
                                                  // When found, the EÜR reader resets year and code to
                                                  // -1 before filling them.
                                                  GetSingleElsterEuerDataFields(nodeEuer, nsmgr, ref taxType, ref taxNr, ref taxId, ref year, ref code);
                                                  break;
                                              }
                                          }
                                      }
                                  }
                              }
                          }
                      }
                  }
              }
              catch (System.Exception)
              {
                  // A StackFrame built here reports the current method, whose name is put into the
                  // message. The caught exception itself is dropped.
                  StackFrame frame = new StackFrame();
                  throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", frame.GetMethod()), -2147220988);
              }
          }


          /// <summary>
          /// Reads identifiers for non-annual cases. It first takes the tax number and tax ID from
          /// a Verwaltung/LxElsa block, then branches on Realdata/Elster/TransferHeader/DatenArt.
          /// "ZMDO" sets the ZM tax type and takes code and year from zm/unternehmer/zm-zeilen/mzr.
          /// "Bilanz" sets the E-Bilanz tax type and takes the year from the first XBRL context
          /// instant. Fields with no matching node keep their incoming values.
          /// </summary>
          private void GetTaxCaseIdentifierFieldsOfFurtherTaxCases(XmlNode taxData,
                                               ref String taxType, ref String taxNr, ref String taxId, ref int year, ref int code)
          {
              try
              {
                  // The prefix stays "" through the Verwaltung part and the Realdata lookup. It
                  // only changes if the Elster root has to be found under V11.
                  String prefix = "";

                  XmlNode nodeVerwaltung = taxData.SelectSingleNode(prefix + ElsdatVerwaltung);
                  if (nodeVerwaltung != null)
                  {
                      XmlNode nodeLxElsa = nodeVerwaltung.SelectSingleNode(prefix + ElsdatLxElsa);
                      if (nodeLxElsa != null)
                      {
                          // Missing SteuerNr or BundesLand children leave these as "", and both
                          // are still passed on below.
                          String taxNrShort = "";
                          String buLaKeyShort = "";

                          XmlNode nodeStNr = nodeLxElsa.SelectSingleNode(prefix + "SteuerNr");
                          if (nodeStNr != null)
                          {
                              taxNrShort = nodeStNr.InnerText;
                          }

                          XmlNode nodeBuLa = nodeLxElsa.SelectSingleNode(prefix + "BundesLand");
                          if (nodeBuLa != null)
                          {
                              buLaKeyShort = nodeBuLa.InnerText;
                          }

                          // A missing or non-numeric BundesLand value becomes -1 before
                          // GetFederalTaxNr gets it.
                          long buLaKeyAsInt;
                          if (!long.TryParse(buLaKeyShort, out buLaKeyAsInt))
                              buLaKeyAsInt = -1;

                          // taxNr is overwritten whenever LxElsa exists, even if SteuerNr was
                          // missing and the short number is "".
                          taxNr = GetFederalTaxNr(taxNrShort, buLaKeyAsInt);

                          XmlNode nodeStId = nodeLxElsa.SelectSingleNode(prefix + "SteuerId");
                          if (nodeStId != null)
                          {
                              taxId = nodeStId.InnerText;
                          }
                      }
                  }

                  // The Realdata branch runs whether or not the Verwaltung block was present, so
                  // both parts can set fields.
                  XmlNode nodeRealdataFirst = taxData.SelectSingleNode(prefix + ElsdatRealdata);

                  if (nodeRealdataFirst != null)
                  {
                      XmlNode nodeElsdatElster = nodeRealdataFirst.SelectSingleNode(prefix + ElsdatElster);

                      // The namespace manager is only needed, and only created, for the Realdata
                      // part.
                      var doc = new XmlDocument();
                      XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

                      //falls kein Schema sondern noch ein Namespace angegeben ist
                      if (nodeElsdatElster == null)
                      {
                          // Same V11 fallback as in the annual-declaration reader. The chosen
                          // prefix then applies to TransferHeader, DatenArt and the whole ZM path.
                          nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
                          prefix = ElsterSchemeNameV11 + ":";
                          nodeElsdatElster = nodeRealdataFirst.SelectSingleNode(prefix + ElsdatElster, nsmgr);
                      }

                      if (nodeElsdatElster != null)
                      {
                          XmlNode nodeTransferHeader = nodeElsdatElster.SelectSingleNode(prefix + ElsdatTransferHeader, nsmgr);
                          if (nodeTransferHeader != null)
                          {
                              XmlNode nodeDatenArt = nodeTransferHeader.SelectSingleNode(prefix + ElsdatDatenArt, nsmgr);
                              if (nodeDatenArt != null)
                              {
                                  // The "ZMDO" and "Bilanz" checks are separate ifs. A DatenArt
                                  // text equals at most one literal, so only one branch runs, and
                                  // any other value sets nothing here.
                                  if (nodeDatenArt.InnerText.Equals("ZMDO"))
                                  {
                                      taxType = ElsdatZm;

                                      XmlNode nodeElstDatenteil = nodeElsdatElster.SelectSingleNode(prefix + ElsdatElstDatenteil, nsmgr);
                                      if (nodeElstDatenteil != null)
                                      {
                                          XmlNode nodeNutzdatenblock = nodeElstDatenteil.SelectSingleNode(prefix + ElsdatNutzdatenblock, nsmgr);
                                          if (nodeNutzdatenblock != null)
                                          {
                                              XmlNode nodeNutzdaten = nodeNutzdatenblock.SelectSingleNode(prefix + ElsdatNdblckNutzdaten, nsmgr);
                                              if (nodeNutzdaten != null)
                                              {
                                                  // The ZM element names are literal and take the
                                                  // Elster prefix, so they must be in the same
                                                  // namespace as the Elster root.
                                                  XmlNode nodeZm = nodeNutzdaten.SelectSingleNode(prefix + "zm", nsmgr);
                                                  if (nodeZm != null)
                                                  {
                                                      XmlNode nodeUnternehmer = nodeZm.SelectSingleNode(prefix + "unternehmer", nsmgr);
                                                      if (nodeUnternehmer != null)
                                                      {
                                                          XmlNode nodeZmZeilen = nodeUnternehmer.SelectSingleNode(prefix + "zm-zeilen", nsmgr);
                                                          if (nodeZmZeilen != null)
                                                          {
                                                              XmlNode nodeMzr = nodeZmZeilen.SelectSingleNode(prefix + "mzr", nsmgr);
                                                              if (nodeMzr != null)
                                                              {
                                                                  XmlNode nodeQuart = nodeMzr.SelectSingleNode(prefix + "quart", nsmgr);
                                                                  if (nodeQuart != null)
                                                                  {
                                                                      // A quart value that is not an integer gives code -1
                                                                      // and skips the mapping.
                                                                      if (!int.TryParse(nodeQuart.InnerText, out code))
                                                                          code = -1;
                                                                      else
                                                                      {
                                                                          // Maps the raw quart value to the stored code: 1–4
                                                                          // become 41–44, 5 becomes 19, 11–14 become 51–54,
                                                                          // and 21–32 become 1–12. Any other value becomes -1.
                                                                          // For example, quart "23" gives code 3 and quart
                                                                          // "12" gives 52.
                                                                          switch (code)
                                                                          {
                                                                              case 1:
                                                                              case 2:
                                                                              case 3:
                                                                              case 4:
                                                                                  code = code + 40;
                                                                                  break;
                                                                              case 5:
                                                                                  code = 19;
                                                                                  break;
                                                                              case 11:
                                                                              case 12:
                                                                              case 13:
                                                                              case 14:
                                                                                  code = code + 40;
                                                                                  break;
                                                                              case 21:
                                                                              case 22:
                                                                              case 23:
                                                                              case 24:
                                                                              case 25:
                                                                              case 26:
                                                                              case 27:
                                                                              case 28:
                                                                              case 29:
                                                                              case 30:
                                                                              case 31:
                                                                              case 32:
                                                                                  code = code - 20;
                                                                                  break;
                                                                              default:
                                                                                  code = -1;
                                                                                  break;
                                                                          }
                                                                      }
                                                                  }

                                                                  // The year is read independently of quart. If mzr
                                                                  // has no jahr child, year keeps its incoming value.
                                                                  XmlNode nodeJahr = nodeMzr.SelectSingleNode(prefix + "jahr", nsmgr);
                                                                  if (nodeJahr != null)
                                                                  {
                                                                      // A jahr that does not parse becomes -1 explicitly,
                                                                      // because TryParse alone would leave 0.
                                                                      if (!int.TryParse(nodeJahr.InnerText, out year))
                                                                          year = -1;
                                                                  }
                                                              }
                                                          }
                                                      }
                                                  }
                                              }
                                          }
                                      }
                                  }
                                  if (nodeDatenArt.InnerText.Equals("Bilanz"))
                                  {
                                      taxType = ElsdatEbilanz;

                                      XmlNode nodeElstDatenteil = nodeElsdatElster.SelectSingleNode(prefix + ElsdatElstDatenteil, nsmgr);
                                      if (nodeElstDatenteil != null)
                                      {
                                          XmlNode nodeNutzdatenblock = nodeElstDatenteil.SelectSingleNode(prefix + ElsdatNutzdatenblock, nsmgr);
                                          if (nodeNutzdatenblock != null)
                                          {
                                              XmlNode nodeNutzdaten = nodeNutzdatenblock.SelectSingleNode(prefix + ElsdatNdblckNutzdaten, nsmgr);
                                              if (nodeNutzdaten != null)
                                              {
                                                  // The prefix is reset because XBRL elements are not
                                                  // in the Elster namespace. The search starts again
                                                  // with unqualified names.
                                                  prefix = "";
                                                  // A path that starts with "//" is resolved from the
                                                  // root of the owning document, so this finds the
                                                  // first xbrl element anywhere in that document.
                                                  XmlNode nodeXbrlData = nodeRealdataFirst.SelectSingleNode("//" + prefix + ElsdatXbrl);
                                                  if (nodeXbrlData == null)
                                                  {
                                                      // If no unqualified xbrl element exists, XbrlScheme
                                                      // is registered under XbrlSchemeName and the search
                                                      // is repeated with that prefix.
                                                      nsmgr.AddNamespace(XbrlSchemeName, XbrlScheme);
                                                      prefix = XbrlSchemeName + ":";
                                                      nodeXbrlData = nodeRealdataFirst.SelectSingleNode("//" + prefix + ElsdatXbrl, nsmgr);
                                                  }

                                                  if (nodeXbrlData != null)
                                                  {

                                                      // With prefix "" this selects "./context//instant":
                                                      // every instant element at any depth below a direct
                                                      // context child of the xbrl node, in document order.
                                                      XmlNodeList nodeXbrlList = nodeXbrlData.SelectNodes(string.Format("./{0}context//{0}instant", prefix), nsmgr);
                                                      if (nodeXbrlList != null)
                                                      {
                                                          foreach (XmlNode nodeXbrlEntry in nodeXbrlList)
                                                          {
                                                              var tmpString = nodeXbrlEntry.InnerText;
                                                              if (!string.IsNullOrEmpty(tmpString))
                                                              {
                                                                  // The first four characters are read as the year, so
                                                                  // an instant text such as "YYYY-MM-DD" yields YYYY
                                                                  // and code 19. A non-numeric start sets year to -1
                                                                  // and the loop goes on to the next instant. Text
                                                                  // shorter than four characters makes Substring
                                                                  // throw, and the outer catch turns that into an
                                                                  // ElsterException.
                                                                  if (!int.TryParse(tmpString.Substring(0, 4), out year))
                                                                      year = -1;
                                                                  else
                                                                  {
                                                                      code = 19;
                                                                      // The loop stops at the first instant whose year
                                                                      // parses, so later contexts are ignored.
                                                                      break;
                                                                  }
                                                              }
                                                          }
                                                      }
                                                  }



                                              }
                                          }
                                      }
                                  }
                              }
                          }
                      }
                  }

              }
              catch (Exception)
              {
                  // Same error mapping as in GetTaxCaseIdentifierFieldsOfElsterErklaerung, with
                  // the same fixed code.
                  StackFrame frame = new StackFrame();
                  throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", frame.GetMethod()), -2147220988);
              }
          }
  


          /// <summary>
          /// Reads the older annual-declaration layout, where the subcase is an unterfallart
          /// attribute on the Vorsatz node. year and code are reset to -1 on entry, so a
          /// declaration without a usable Zeitraum reports -1 for code. taxType, taxNr and taxId
          /// change only when their source is present.
          /// </summary>
          private static void GetSingleDeprecatedElsterErklaerungDataFields(XmlNode nodeJahressteuererklaerung, XmlNamespaceManager nsmgr, ref String taxType, ref String taxNr, ref String taxId, ref int year, ref int code)
          {
              year = -1;
              code = -1;
              String prefix = "";

              // The Vorsatz node is looked for without a namespace first. Only if that fails is
              // V11 registered in the shared manager and the lookup retried with its prefix.
              XmlNode nodeErkl = nodeJahressteuererklaerung.SelectSingleNode(prefix + ElsdatNdblckNdJsteVorsatz);

              //falls kein Schema sondern noch ein Namespace angegeben ist
              if (nodeErkl == null)
              {
                  nsmgr.AddNamespace(ElsterSchemeNameV11, ElsterSchemeContentV11);
                  prefix = ElsterSchemeNameV11 + ":";
                  nodeErkl = nodeJahressteuererklaerung.SelectSingleNode(prefix + ElsdatNdblckNdJsteVorsatz, nsmgr);
              }

              if (nodeErkl != null)
              {
                  XmlAttributeCollection attrCol = nodeErkl.Attributes;
                  // The attribute value is trimmed before the switch. "50" maps to ElsdatUstE and
                  // "77" to ElsdatEueR, and any other value leaves taxType unchanged.
                  if (attrCol != null && attrCol.GetNamedItem("unterfallart") != null)
                  {
                      String unterfallart = attrCol.GetNamedItem("unterfallart").InnerText;
                      switch (unterfallart.Trim())
                      {
                          case "50":
                              taxType = ElsdatUstE;
                              break;
                          case "77":
                              taxType = ElsdatEueR;
                              break;
                      }
                  }

                  // The tax number and ID are child elements of Vorsatz, read with whichever
                  // prefix found Vorsatz.
                  XmlNode nodeSteuernummer = nodeErkl.SelectSingleNode(prefix + ElsdatNdblckNdJsteStNr, nsmgr);
                  if (nodeSteuernummer != null)
                  {
                      taxNr = nodeSteuernummer.InnerText;
                  }
                  XmlNode nodeIdStr = nodeErkl.SelectSingleNode(prefix + ElsdatNdblckNdJsteId, nsmgr);
                  if (nodeIdStr != null)
                  {
                      taxId = nodeIdStr.InnerText;
                  }

                  // code becomes 19 only when Zeitraum parses as an integer. If Zeitraum is
                  // present but not numeric, TryParse leaves year at 0 while code stays -1.
                  XmlNode nodeYear = nodeErkl.SelectSingleNode(prefix + "Zeitraum", nsmgr);
                  if (nodeYear != null)
                  {
                      if (int.TryParse(nodeYear.InnerText, out year))
                          code = 19;
                  }

              }

          }


          /// <summary>
          /// Reads the E50 layout, where the subcase is a child element of Vorsatz rather than an
          /// attribute. Vorsatz is searched unqualified, then under each USt year namespace, then
          /// under each EÜR year namespace, newest year first in both. year and code start at -1,
          /// and the other ref fields change only when found.
          /// </summary>
          private static void GetSingleElsterErklaerungDataFields(XmlNode nodeErkl, XmlNamespaceManager nsmgr, ref String taxType, ref String taxNr, ref String taxId, ref int year, ref int code)
          {
              year = -1;
              code = -1;
              String prefix = "";

              // The unqualified lookup gets no namespace manager, so it matches only a Vorsatz
              // element in no namespace.
              XmlNode nodeUfa = nodeErkl.SelectSingleNode(prefix + ElsdatNdblckNdJsteVorsatz);
              if (nodeUfa == null)
              {
                  // Each year adds a prefix to the caller's manager, so these registrations remain
                  // visible to the caller after return.
                  for (int maxYearInt = (DateTime.Now.Year + 1); maxYearInt >= 2021; maxYearInt--)
                  {
                      String content = string.Format(ElsterSchemeContentUsteTemplate, maxYearInt.ToString("d4"));
                      String name = string.Format(ElsterSchemeNameUsteTemplate, maxYearInt.ToString("d4"));
                      prefix = name + ":";
                      nsmgr.AddNamespace(name, content);
                      nodeUfa = nodeErkl.SelectSingleNode(prefix + ElsdatNdblckNdJsteVorsatz, nsmgr);
                      if (nodeUfa != null)
                          break;
                  }
              }

              // The EÜR templates are tried only when no USt-year prefix matched.
              if (nodeUfa == null)
              {
                  for (int maxYearInt = (DateTime.Now.Year + 1); maxYearInt >= 2021; maxYearInt--)
                  {
                      String content = string.Format(ElsterSchemeContentEuerTemplate, maxYearInt.ToString("d4"));
                      String name = string.Format(ElsterSchemeNameEuerTemplate, maxYearInt.ToString("d4"));
                      prefix = name + ":";
                      nsmgr.AddNamespace(name, content);
                      nodeUfa = nodeErkl.SelectSingleNode(prefix + ElsdatNdblckNdJsteVorsatz, nsmgr);
                      if (nodeUfa != null)
                          break;
                  }
              }

              if (nodeUfa != null)
              {
                  XmlNode nodeUnterfallart = nodeUfa.SelectSingleNode(prefix + ElsdatNdblckNdJsteUnterfallart, nsmgr);
                  if (nodeUnterfallart != null)
                  {
                      // Unlike the deprecated reader, the text is compared untrimmed, so "50" with
                      // surrounding whitespace matches neither case and taxType is left as it was.
                      switch (nodeUnterfallart.InnerText)
                      {
                          case "50":
                              taxType = ElsdatUstE;
                              break;
                          case "77":
                              taxType = ElsdatEueR;
                              break;
                      }
                  }

                  XmlNode nodeSteuernummer = nodeUfa.SelectSingleNode(prefix + ElsdatNdblckNdJsteStNr, nsmgr);
                  if (nodeSteuernummer != null)
                  {
                      taxNr = nodeSteuernummer.InnerText;
                  }

                  XmlNode nodeIdStr = nodeUfa.SelectSingleNode(prefix + ElsdatNdblckNdJsteId, nsmgr);
                  if (nodeIdStr != null)
                  {
                      taxId = nodeIdStr.InnerText;
                  }

                  // As in the deprecated reader, a non-numeric Zeitraum leaves year at 0 from
                  // TryParse and code at -1.
                  XmlNode nodeYear = nodeUfa.SelectSingleNode(prefix + "Zeitraum", nsmgr);
                  if (nodeYear != null)
                  {
                      if (int.TryParse(nodeYear.InnerText, out year))
                          code = 19;
                  }
              }
          }



          /// <summary>
          /// Reads an E77 node like GetSingleElsterErklaerungDataFields, but only the EÜR year
          /// namespaces are tried after the unqualified lookup. The unterfallart switch can still
          /// set ElsdatUstE if the node says "50".
          /// </summary>
          private static void GetSingleElsterEuerDataFields(XmlNode nodeE77, XmlNamespaceManager nsmgr, ref String taxType, ref String taxNr, ref String taxId, ref int year, ref int code)
          {
              year = -1;
              code = -1;
              String prefix = "";

              // The unqualified lookup runs first without a namespace manager.
              XmlNode nodeEuer = nodeE77.SelectSingleNode(prefix + ElsdatNdblckNdJsteVorsatz);

              if (nodeEuer == null)
              {
                  // Same year countdown as in the other readers, newest first and stopping at the
                  // first year whose prefix finds Vorsatz.
                  for (int maxYearInt = (DateTime.Now.Year + 1); maxYearInt >= 2021; maxYearInt--)
                  {
                      String content = string.Format(ElsterSchemeContentEuerTemplate, maxYearInt.ToString("d4"));
                      String name = string.Format(ElsterSchemeNameEuerTemplate, maxYearInt.ToString("d4"));
                      prefix = name + ":";
                      nsmgr.AddNamespace(name, content);
                      nodeEuer = nodeE77.SelectSingleNode(prefix + ElsdatNdblckNdJsteVorsatz, nsmgr);
                      if (nodeEuer != null)
                          break;
                  }
              }

              if (nodeEuer != null)
              {

                  XmlNode nodeUnterfallart = nodeEuer.SelectSingleNode(prefix + ElsdatNdblckNdJsteUnterfallart, nsmgr);
                  if (nodeUnterfallart != null)
                  {
                      switch (nodeUnterfallart.InnerText)
                      {
                          case "50":
                              taxType = ElsdatUstE;
                              break;
                          case "77":
                              taxType = ElsdatEueR;
                              break;
                      }
                  }

                  XmlNode nodeSteuernummer = nodeEuer.SelectSingleNode(prefix + ElsdatNdblckNdJsteStNr, nsmgr);
                  if (nodeSteuernummer != null)
                  {
                      taxNr = nodeSteuernummer.InnerText;
                  }

                  XmlNode nodeIdStr = nodeEuer.SelectSingleNode(prefix + ElsdatNdblckNdJsteId, nsmgr);
                  if (nodeIdStr != null)
                  {
                      taxId = nodeIdStr.InnerText;
                  }

                  XmlNode nodeYear = nodeEuer.SelectSingleNode(prefix + "Zeitraum", nsmgr);
                  if (nodeYear != null)
                  {
                      // A numeric Zeitraum gives that year and code 19. A non-numeric one gives
                      // year 0 and code -1.
                      if (int.TryParse(nodeYear.InnerText, out year))
                          code = 19;
                  }
              }
          }

          /// <summary>
          /// Maps a two-letter short code to a key string and a number from 0 to 15, with both
          /// outputs always carrying the same value. "ND" and "NI" both give 8. Any other input,
          /// including null or lower case, leaves "-1" and -1. Every comparison is evaluated, but
          /// at most one can match.
          /// </summary>
          public void GetBuLaKeyFromBuLaShortString(string buLaShortString, out string buLaKey, out long buLaNr)
          {
              // CheckIfObjectIsDisposed runs before any output is assigned.
              CheckIfObjectIsDisposed();

              buLaKey = "-1";
              buLaNr = -1;
              if (buLaShortString == "BW") { buLaKey = "0"; buLaNr = 0; }
              if (buLaShortString == "BY") { buLaKey = "1"; buLaNr = 1; }
              if (buLaShortString == "BE") { buLaKey = "2"; buLaNr = 2; }
              if (buLaShortString == "BB") { buLaKey = "3"; buLaNr = 3; }
              if (buLaShortString == "HB") { buLaKey = "4"; buLaNr = 4; }
              if (buLaShortString == "HH") { buLaKey = "5"; buLaNr = 5; }
              if (buLaShortString == "HE") { buLaKey = "6"; buLaNr = 6; }
              if (buLaShortString == "MV") { buLaKey = "7"; buLaNr = 7; }
              if (buLaShortString == "ND" ||
                  buLaShortString == "NI") { buLaKey = "8"; buLaNr = 8; }
              if (buLaShortString == "NW") { buLaKey = "9"; buLaNr = 9; }
              if (buLaShortString == "RP") { buLaKey = "10"; buLaNr = 10; }
              if (buLaShortString == "SL") { buLaKey = "11"; buLaNr = 11; }
              if (buLaShortString == "SN") { buLaKey = "12"; buLaNr = 12; }
              if (buLaShortString == "ST") { buLaKey = "13"; buLaNr = 13; }
              if (buLaShortString == "SH") { buLaKey = "14"; buLaNr = 14; }
              if (buLaShortString == "TH") { buLaKey = "15"; buLaNr = 15; }
          }

          /// <summary>
          /// Copies the Konfiguration, DatenBereitsteller, Sendungslieferant, SendCases and
          /// ProxyHttps sections into generalEntity, new send-case entities and certificate
          /// entities. A missing section leaves its entity fields untouched. The order matters:
          /// certCharacteristics from Konfiguration and the supplier fields from DatenBereitsteller
          /// are read first because they are packed into SlTel and SlEmail.
          /// </summary>
          private void WriteConfigDataToDb(GeneralEntity generalEntity, EntityAccessor<SendCasesEntity> entityAccessorSendCases, EntityAccessor<CertificatesEntity> entityAccessorCertificates, XmlNode node)
          {
              //<Konfiguration>
              XmlNode nodeConfiguration = node.SelectSingleNode(ElsdatKonfiguration);
              // certCharacteristics stays empty when there is no Konfiguration section, and SlTel
              // then ends with "|".
              string certCharacteristics = string.Empty;

              if (nodeConfiguration != null)
              {
                  generalEntity.ScaleOption = GetStringFromChildNode(nodeConfiguration, ElsdatScaleOption);
                  string version;
                  // The raw Version text goes through GetHighestVersion, and only its output is
                  // stored.
                  GetHighestVersion(GetStringFromChildNode(nodeConfiguration, "Version"), out version);
                  generalEntity.Version = version;
                  certCharacteristics = GetStringFromChildNode(nodeConfiguration, ElsdatCertCharacteristics);
              }

              //<DatenbereitstellerDaten>
              XmlNode nodeSupplierData = node.SelectSingleNode("DatenBereitsteller");
              // These defaults are used when DatenBereitsteller is absent, so the packed SlEmail
              // then ends with "1" for providerIsCompany.
              string providerItStreet = string.Empty,
                  providerItCeoFirstname = string.Empty,
                  providerItCeoSurname = string.Empty,
                  providerItZipCode = string.Empty,
                  providerItCity = string.Empty,
                  providerItTel = string.Empty,
                  providerItEMail = string.Empty,
                  providerItWWW = string.Empty,
                  providerIsCompany = "1";

              if (nodeSupplierData != null)
              {
                  // Every "|" is removed from each value, because the values are later joined with
                  // "|" as the separator. This keeps the field positions fixed. The Name child is
                  // stored in providerItCeoFirstname.
                  providerItCeoFirstname = GetStringFromChildNode(nodeSupplierData, "Name").Replace("|", "");
                  providerItStreet = GetStringFromChildNode(nodeSupplierData, "Strasse").Replace("|", "");
                  providerItZipCode = GetStringFromChildNode(nodeSupplierData, "Plz").Replace("|", "");
                  providerItCity = GetStringFromChildNode(nodeSupplierData, "Ort").Replace("|", "");
                  providerItTel = GetStringFromChildNode(nodeSupplierData, "Tel").Replace("|", "");
                  providerItEMail = GetStringFromChildNode(nodeSupplierData, "Email").Replace("|", "");
                  providerItWWW = GetStringFromChildNode(nodeSupplierData, "Web").Replace("|", "");
                  providerIsCompany = GetStringFromChildNode(nodeSupplierData, "ProviderIsCompany").Replace("|", "");
              }

              //<Sendungslieferant>
              XmlNode nodeSendungsLieferant = node.SelectSingleNode(ElsdatSendungsLieferant);
              if (nodeSendungsLieferant != null)
              {
                  generalEntity.SlName = GetStringFromChildNode(nodeSendungsLieferant, "Name");
                  generalEntity.SlStrasse = GetStringFromChildNode(nodeSendungsLieferant, "Strasse");
                  generalEntity.SlPlz = GetStringFromChildNode(nodeSendungsLieferant, "Plz");
                  generalEntity.SlOrt = GetStringFromChildNode(nodeSendungsLieferant, "Ort");
                  // SlTel holds two "|"-separated fields, the telephone text and
                  // certCharacteristics. For example, "T" and "C" give "T|C".
                  generalEntity.SlTel = GetStringFromChildNode(nodeSendungsLieferant, "Tel").Replace("|", "") + "|" + certCharacteristics;
                  // SlEmail packs ten "|"-separated fields in this order: email, web, name,
                  // street, zip code, city, telephone, email and web of the supplier, and
                  // providerIsCompany. With no DatenBereitsteller section and email "e", web "w",
                  // the result is "e|w||||||||1".
                  generalEntity.SlEmail = GetStringFromChildNode(nodeSendungsLieferant, "Email").Replace("|", "") + "|" +
                                                             GetStringFromChildNode(nodeSendungsLieferant, "Web").Replace("|", "") + "|" +
                                                             providerItCeoFirstname + "|" + providerItStreet + "|" +
                                                             providerItZipCode + "|" + providerItCity + "|" +
                                                             providerItTel + "|" + providerItEMail + "|" +
                                                             providerItWWW + "|" + providerIsCompany;
                  // Name, Strasse, Plz, Ort and StickName are stored as read, without removing
                  // "|", since they are not packed with other fields.
                  generalEntity.SlStickName = GetStringFromChildNode(nodeSendungsLieferant, "StickName");
                  string signaturPin = GetStringFromChildNode(nodeSendungsLieferant, "SignaturPin").Replace("|", "");
                  string signaturSavePin = GetStringFromChildNode(nodeSendungsLieferant, "SignaturSavePin").Replace("|", "");
                  // SlCardName holds three "|"-separated fields: the card name, then the two PINs
                  // with "|" removed.
                  generalEntity.SlCardName = GetStringFromChildNode(nodeSendungsLieferant, "CardName") + "|" + signaturPin + "|" + signaturSavePin;
                  // Besides the built-in tokens, "0" is passed as the extra false token. A missing
                  // Signatur node gives false.
                  generalEntity.SlSignatur = GetBoolFromChildNode(nodeSendungsLieferant, "Signatur", "0");
                  // A missing or non-numeric SignaturType is stored as -1.
                  generalEntity.SlSignaturType = GetLongFromChildNode(nodeSendungsLieferant, "SignaturType");

                  // Certificates are updated only when a Sendungslieferant section exists.
                  UpdateCertificates(entityAccessorCertificates, nodeSendungsLieferant);
              }

              //<SendCases>
              XmlNode nodeSendcase = node.SelectSingleNode(ElsdatSendcase);
              if (nodeSendcase != null)
              {
                  // Each Guid child adds one new SendCasesEntity through New(). Existing send-case
                  // rows are not removed here.
                  XmlNodeList nodeGuidList = nodeSendcase.SelectNodes(ElsdatGuid);
                  if (nodeGuidList != null)
                  {
                      if (nodeGuidList.Count > 0)
                      {
                          for (int sendCnt = 0; sendCnt < nodeGuidList.Count; sendCnt++)
                          {
                              SendCasesEntity sendCases = entityAccessorSendCases.New();
                              sendCases.Guid = nodeGuidList.Item(sendCnt).InnerText;
                          }
                          // SendCase is set only when there is at least one Guid, so an empty
                          // SendCases section leaves the previous count.
                          generalEntity.SendCase = nodeGuidList.Count;
                      }
                  }
              }

              //<ProxyHttps>
              XmlNode nodeProxyHttps = node.SelectSingleNode("ProxyHttps");
              if (nodeProxyHttps != null)
              {
                  // The three proxy flags use the same true/false rules as Signatur. The addresses
                  // and ports are stored as raw strings.
                  generalEntity.HttpsUseProxy = GetBoolFromChildNode(nodeProxyHttps, "UseProxy", "0");
                  generalEntity.HttpsUseUrl = GetBoolFromChildNode(nodeProxyHttps, "UseURL", "0");
                  generalEntity.HttpsAuthentifyProxy = GetBoolFromChildNode(nodeProxyHttps, "AuthentifyProxy", "0");
                  generalEntity.HttpsIp = GetStringFromChildNode(nodeProxyHttps, "IP");
                  generalEntity.HttpsIpPort = GetStringFromChildNode(nodeProxyHttps, "Port");
                  generalEntity.HttpsUrl = GetStringFromChildNode(nodeProxyHttps, "Url");
                  generalEntity.HttpsUrlPort = GetStringFromChildNode(nodeProxyHttps, "UrlPort");
              }
          }

          /// <summary>
          /// Collects name and key pairs from HistoryItemList: first the unnumbered Certificate
          /// child, then Certificate0 to Certificate9, stopping at the first numbered one with an
          /// empty name. Existing rows are overwritten in load order, extra pairs get new rows, and
          /// leftover rows are deleted. Nothing changes when HistoryItemList is missing.
          /// </summary>
          private void UpdateCertificates(IEntityAccessor<CertificatesEntity> entityAccessorCertificates, XmlNode sendungsLieferant)
          {
              XmlNode nodeCertificateList = sendungsLieferant.SelectSingleNode("HistoryItemList");
              if (nodeCertificateList != null)
              {
                  // The existing rows are loaded once, and their positions decide which row each
                  // collected pair reuses.
                  IList<CertificatesEntity> list = entityAccessorCertificates.LoadEntities();

                  List<Tuple<string, string>> certificateNamesAndKeys = new List<Tuple<string, string>>();

                  // The key is the child's "info" attribute, which is null when the attribute or
                  // child is missing.
                  string certName = GetStringFromChildNode(nodeCertificateList, Certificate);
                  string key = GetAttributeFromChildNode(nodeCertificateList, Certificate);
                  // An empty unnumbered entry is skipped, but the numbered entries are still read.
                  // This gives at most 11 pairs.
                  if (!string.IsNullOrEmpty(certName))
                      certificateNamesAndKeys.Add(Tuple.Create(certName, key));

                  // i.ToString("d1") gives "0" to "9", so the children read are Certificate0 to
                  // Certificate9.
                  for (int i = 0; i < 10; i++)
                  {
                      certName = GetStringFromChildNode(nodeCertificateList, Certificate + i.ToString("d1"));
                      if (string.IsNullOrEmpty(certName))
                          break;
                      key = GetAttributeFromChildNode(nodeCertificateList, Certificate + i.ToString("d1"));
                      certificateNamesAndKeys.Add(Tuple.Create(certName, key));
                  }

                  for (int i = 0; i < certificateNamesAndKeys.Count; i++)
                  {
                      string fullCertName;
                      // Without a key, the name is stored as is. With a key, "|" is removed from
                      // the name and the key is appended after a "|". For example, ("A|B", "k")
                      // becomes "AB|k".
                      if (string.IsNullOrEmpty(certificateNamesAndKeys[i].Item2))
                      {
                          fullCertName = certificateNamesAndKeys[i].Item1;
                      }
                      else
                      {
                          Tuple<string, string> x = certificateNamesAndKeys[i];
                          fullCertName = x.Item1.Replace("|", string.Empty) + "|" + x.Item2;
                      }

                      // Pair i overwrites row i when that row exists. Otherwise a new row is
                      // created.
                      if (i < list.Count)
                      {
                          list[i].CertificateName = fullCertName;
                      }
                      else
                      {
                          entityAccessorCertificates.New().CertificateName = fullCertName;
                      }
                  }

                  // At most 11 pairs are collected, so the Math.Min bound leaves the count
                  // unchanged. Rows from that index on are surplus.
                  int indexBehindLast = Math.Min(certificateNamesAndKeys.Count, 11);
                  // Rows are deleted from the end backwards. For example, with 5 rows and 2 pairs,
                  // rows 4, 3 and 2 are deleted. With no pairs, all loaded rows are deleted.
                  for (int i = list.Count - 1; i >= indexBehindLast; i--)
                  {
                      entityAccessorCertificates.Delete(list[i]);
                  }
              }
          }

  
          /// <summary>
          /// Gives a 14-digit yyyyMMddHHmmss string for a value. null and DateTime.MinValue both
          /// give "".
          /// </summary>
          public string GetFormattedDateTimeString(DateTime? dateTime)
          {
              string resultString = "";
              if (dateTime.HasValue && (dateTime.Value != DateTime.MinValue))
              {
                  resultString = $"{dateTime:yyyyMMddHHmmss}";
              }
              return resultString;
          }
  
          /// <summary>
          /// Returns the InnerText of the first node matched by the XPath in child, and "" when the
          /// node is null or nothing matches. CheckIfObjectIsDisposed runs before the lookup.
          /// </summary>
          public  string GetStringFromChildNode(XmlNode node, string child)
          {
              CheckIfObjectIsDisposed();

              string returnString = "";

              if (node != null)
              {
                  XmlNode newNode = node.SelectSingleNode(child);
                  if (newNode != null)
                  {
                      returnString = newNode.InnerText;
                  }
              }

              return returnString;
          }

          /// <summary>
          /// Returns the "info" attribute of the first child matched by the XPath. It returns null,
          /// not "", when the node, the child or the attribute is missing.
          /// </summary>
          private string GetAttributeFromChildNode(XmlNode node, string child)
          {
              CheckIfObjectIsDisposed();

              if (node == null)
                  return null;

              XmlNode newNode = node.SelectSingleNode(child);
              if (newNode == null || newNode.Attributes == null)
                  return null;

              XmlAttribute attribute = newNode.Attributes["info"];
              if (attribute != null)
                  return attribute.Value;

              return null;
          }

          /// <summary>
          /// Returns the matched child's OuterXml, which includes the child's own start and end
          /// tags, or "" when the node or child is missing.
          /// </summary>
          private static string GetInnerXmlFromNode(XmlNode node, string child)
          {
              string returnString = "";

              if (node != null)
              {
                  XmlNode theNode = node.SelectSingleNode(child);
                  if (theNode != null)
                  {
                      returnString = theNode.OuterXml;
                  }
              }

              return returnString;
          }

          /// <summary>
          /// Returns only the content of the matched child (InnerXml), without its own tags, or ""
          /// when missing.
          /// </summary>
          private string GetInnerXmlFromChildNode(XmlNode node, string child)
          {
              string returnString = "";

              if (node != null)
              {
                  XmlNode theNode = node.SelectSingleNode(child);
                  if (theNode != null)
                  {
                      returnString = theNode.InnerXml;
                  }
              }

              return returnString;
          }

          /// <summary>
          /// Gives true when the child has non-empty text that equals none of "0", "N", " " and
          /// falseToken. Each token is trimmed before comparing, but the text is not. " ".Trim() is
          /// "", and empty text never reaches the loop, so that token never matches. For example,
          /// "Y" gives true, "N" gives false, " 0" gives true, and a missing child gives false.
          /// </summary>
          private static bool GetBoolFromChildNode(XmlNode node, string child, string falseToken)
          {
              bool returnBool = false;

              if (node != null)
              {
                  XmlNode theNode = node.SelectSingleNode(child);
                  if (theNode != null)
                  {
                      if (!String.IsNullOrEmpty(theNode.InnerText))
                      {
                          // A null falseToken would make Trim throw in the loop.
                          String[] falseTokenArray = { "0", "N", " ", falseToken };

                          returnBool = true;
                          foreach (String falseTokenString in falseTokenArray)
                          {

                              // The comparison is case-sensitive, so "n" counts as true.
                              if (theNode.InnerText == falseTokenString.Trim())
                              {
                                  returnBool = false;
                              }
                          }
                      }
                  }
              }

              return returnBool;
          }

          /// <summary>
          /// Despite its name this returns an int parsed with Int32.TryParse. A missing child,
          /// non-numeric text or a value outside the int range gives -1, which cannot be told apart
          /// from a stored -1.
          /// </summary>
          private static int GetLongFromChildNode(XmlNode node, string child)
          {
              int returnInt = -1;

              if (node != null)
              {
                  XmlNode theNode = node.SelectSingleNode(child);
                  if (theNode != null)
                  {
                      int tmpInt;
                      if (Int32.TryParse(theNode.InnerText, out tmpInt))
                      {
                          returnInt = tmpInt;
                      }
                  }
              }

              return returnInt;
          }

          /// <summary>
          /// Returns the parsed value only when it lies within minVal and maxVal inclusive, and -1
          /// otherwise. For example, with range 0 to 10, "12" gives -1 and "7" gives 7.
          /// CheckIfObjectIsDisposed runs first.
          /// </summary>
          public int GetLongFromChildNode(XmlNode node, string child, int minVal, int maxVal)
          {
              CheckIfObjectIsDisposed();

              int returnInt = -1;

              int testInt = GetLongFromChildNode(node, child);
              if ((testInt >= minVal) && (testInt <= maxVal))
              {
                  returnInt = testInt;
              }

              return returnInt;
          }

          /// <summary>
          /// Returns DateTime.MinValue when the node or child is missing. Otherwise it returns
          /// whatever XmlUtils.GetDateFromString makes of the text.
          /// </summary>
          private static DateTime GetDateFromChildNode(XmlNode node, string child)
          {
              DateTime returnDateTime = DateTime.MinValue;

              if (node != null)
              {
                  XmlNode theNode = node.SelectSingleNode(child);
                  if (theNode != null)
                  {
                      returnDateTime = XmlUtils.GetDateFromString(theNode.InnerText);
                  }
              }

              return returnDateTime;
          }

          /// <summary>
          /// Converts the child's OuterXml (tags included) to bytes with
          /// StringUtil.StringToByteArray. A missing child gives the conversion of "".
          /// </summary>
          private static byte[] GetByteArrayFromNode(XmlNode node, string child)
          {
              String tmpXml = GetInnerXmlFromNode(node, child);
              return StringUtil.StringToByteArray(tmpXml);
          }

          /// <summary>
          /// Same as GetByteArrayFromNode, but converts only the child's InnerXml.
          /// </summary>
          private byte[] GetByteArrayFromChildNode(XmlNode node, string child)
          {
              String tmpXml = GetInnerXmlFromChildNode(node, child);
              return StringUtil.StringToByteArray(tmpXml);
          }

          /// <summary>
          /// Tries to find dataFile below rootPath. On each miss it drops the leading directory up
          /// to the first backslash, for at most 20 tries. For example, "a\b\c.xml" tries
          /// R\a\b\c.xml, then R\b\c.xml, then R\c.xml. On success dataFile becomes the full
          /// combined path. Otherwise dataFile is left at its last shortened form.
          /// </summary>
          private static void SearchFileInPathRecursively(String rootPath, ref string dataFile)
          {
              // An empty root or file name returns at once with dataFile unchanged.
              if (String.IsNullOrEmpty(rootPath) || String.IsNullOrEmpty(dataFile))
                  return;

              String newDir = "";
              const int maxRetries = 20;
              for (int i = 0; i < maxRetries; i++)
              {
                  newDir = Path.Combine(rootPath, dataFile);
                  if (File.Exists(newDir))
                      break;

                  int firstChar = dataFile.IndexOf("\\", StringComparison.Ordinal);
                  // The search ends when no backslash is left (-1) or the path starts with one
                  // (0).
                  if (firstChar <= 0)
                      break;

                  // Skips past the backslash, so "a\b" becomes "b".
                  firstChar++;
                  dataFile = dataFile.Substring(firstChar, dataFile.Length - firstChar);
              }

              // The existence check is repeated because the loop can end by finding the file, by
              // running out of segments, or after 20 tries.
              if (File.Exists(newDir))
                  dataFile = newDir;
          }

          /// <summary>
          /// Creates an element with no namespace and empty text. The node is not inserted, so the
          /// caller must append it. xmlDoc is passed by ref but never reassigned.
          /// </summary>
          private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name)
          {
              XmlNode xmlChildNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
              xmlChildNode.InnerText = "";
              return xmlChildNode;
          }

          /// <summary>
          /// Same as the overload above, but sets the given value as text content. Markup
          /// characters in value are escaped as text, not parsed as XML.
          /// </summary>
          private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, string value)
          {
              XmlNode xmlChildNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
              xmlChildNode.InnerText = value;
              return xmlChildNode;
          }
      }
  }
