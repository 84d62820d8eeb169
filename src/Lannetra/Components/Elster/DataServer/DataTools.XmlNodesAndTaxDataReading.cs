/*
 * Moves tax data between the stored entities and XML for the Elster data server. A set of small
 * readers take text, an info attribute, inner or outer XML, flags, numbers, dates or byte arrays
 * from a named child of a node. When the node or child is missing they fall back to "", null,
 * false, -1 or DateTime.MinValue. Matching GetNewChildNode writers create unattached elements in a
 * given XmlDocument, which the caller then appends. ReadTaxData opens the instance's
 * SqLiteEntityContext and a transaction, loads tax data rows with their blob rows, and has
 * ReadSingleTaxDataCaseFromDb turn each pair into XML, joining the results. ReadConfigData picks
 * the first general settings row, or a new entity, and hands it with send-case and certificate
 * accessors to ReadConfigDataFromDb.
 */
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.SqlQuery;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.Elster.DataServer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Security;
    using System.Text;
    using System.Xml;

    using Lannetra.Components.Elster.DbDeclarations;
    using VALVAVEL.Core.Diagnostics.LoggingV4;

    public partial class DataTools
    {
        /// <summary>
        ///    Datum und Uhrzeit in den gewünschten Elsa-Format umwandeln
        /// </summary>
        public string GetFormattedDateTimeString(DateTime? dateTime)
        {
            // A null value and DateTime.MinValue both yield an empty string, so MinValue counts as
            // "no date" here, the same rule the DateTime writer below keeps. Any other value
            // becomes 14 digits in year, month, day, hour, minute, second order with a 24-hour
            // clock.
            string retVal = string.Empty;
            if (dateTime.HasValue)
            {
                if (dateTime.Value != DateTime.MinValue)
                {
                    retVal = string.Format("{0:yyyyMMddHHmmss}", dateTime.Value);
                }
            }

            return retVal;
        }

        /// <summary>
        ///    den String eines Knotens lesen, aber nur, wenn Wert vorhanden
        ///    (also im schlechtesten Fall "" zurückgeben).
        /// </summary>
        [Obsolete("use EntityContext.ExecuteXPathScalar instead")]
        public string GetStringFromChildNode(XmlNode node, string child)
        {
            // Runs the instance's disposal check before touching the node; the static readers in
            // this class do not call it.
            CheckIfObjectIsDisposed();
            string retVal = string.Empty;

            if (node != null)
            {
                // child is an XPath expression evaluated relative to node, so it may be a plain
                // element name or a deeper path. Only the first match is used, and an invalid
                // expression throws instead of returning the empty default.
                XmlNode childNode = node.SelectSingleNode(child);
                if (childNode != null)
                {
                    // InnerText joins the text of all descendants, so a child with nested elements
                    // returns their text run together without markup.
                    retVal = childNode.InnerText;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Liest aus einem XmlNode eine Kommentar, der im info Attribut gespeichert ist.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="child"></param>
        /// <returns></returns>
        private string GetAttributeFromChildNode(XmlNode node, string child)
        {
            CheckIfObjectIsDisposed();
            // Unlike the string reader above, every miss here returns null rather than an empty
            // string: a null node, no matching child, a child without an attribute collection, or
            // a child without an info attribute.
            if (node == null)
            {
                return null;
            }

            XmlNode childNode = node.SelectSingleNode(child);
            if (childNode == null || childNode.Attributes == null)
            {
                return null;
            }

            // The lookup is by exact, case-sensitive name and without a namespace, so an attribute
            // named Info or ns:info is not found.
            XmlAttribute attribute = childNode.Attributes["info"];
            if (attribute != null)
            {
                return attribute.Value;
            }

            return null;
        }

        /// <summary>
        ///    von einem Stelle-Knoten das outerXml lesen, aber nur, wenn Wert vorhanden
        ///    (also im schlechtesten Fall "" zurückgeben).
        /// </summary>
        private static string GetInnerXmlFromNode(XmlNode node, string child)
        {
            // The result is the child's OuterXml, so the child's own start and end tags are part
            // of it, not only its content. GetByteArrayFromNode relies on this, and GetNewNode
            // rebuilds exactly such a whole element from bytes.
            string retVal = string.Empty;

            if (node != null)
            {
                XmlNode childNode = node.SelectSingleNode(child);
                if (childNode != null)
                {
                    retVal = childNode.OuterXml;
                }
            }

            return retVal;
        }

        /// <summary>
        ///    von einem Stelle-Knoten das innerXml lesen, aber nur, wenn Wert vorhanden
        ///    (also im schlechtesten Fall "" zurückgeben).
        /// </summary>
        private string GetInnerXmlFromChildNode(XmlNode node, string child)
        {
            // Only the content between the child's tags is returned, markup kept. For a child
            // written as <RealData><a/>x</RealData> the result is "<a/>x". This pairs with the
            // byte[] GetNewChildNode overload, which writes such content back under a named
            // element.
            string retVal = string.Empty;

            if (node != null)
            {
                XmlNode childNode = node.SelectSingleNode(child);
                if (childNode != null)
                {
                    retVal = childNode.InnerXml;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Handelt es sich um einen bool (Y/N) Wert - Knoten, dann ermittle den bool-Wert daraus
        /// dabei gilt alles außer als false und x als true
        /// falseToken = Literal, das für false benutzt wurde (wie zum Beispiel X oder N)
        /// </summary>
        /// <param name="node">XmlNode, aus dem der Knoten gelesen werden soll</param>
        /// <param name="child">Knotenname, der gelesen werden soll</param>
        /// <param name="falseToken">das erwartete false Literal (zum Beispiel x oder n)</param>
        private static bool GetBoolFromChildNode(XmlNode node, string child, string falseToken)
        {
            // A missing node, a missing child and empty text all give false. Any other text starts
            // as true and is turned false only by an exact, case-sensitive match with one of the
            // candidates.
            bool retVal = false;

            if (node != null)
            {
                XmlNode childNode = node.SelectSingleNode(child);
                if (childNode != null && !string.IsNullOrEmpty(childNode.InnerText))
                {
                    // Each candidate is trimmed before comparing, but the node text is not, and
                    // falseToken must not be null. With falseToken "X", the texts "0", "N" and "X"
                    // give false, while "n", "x", " N" or "Y" give true.
                    string[] falseStrings = { "0", "N", " ", falseToken };
                    retVal = true;
                    foreach (string falseItem in falseStrings)
                    {
                        if (childNode.InnerText == falseItem.Trim())
                        {
                            retVal = false;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Liest eine bis zu acht Stellige Zahl. Bei negativen Zahlen bzw solchen, die aus anderem
        /// Grund ungültig sind, wird die -1 zurückgegeben.
        /// </summary>
        /// <param name="node">XmlNode, aus dem der Knoten gelesen werden soll</param>
        /// <param name="child">Knotenname, der gelesen werden soll</param>
        private static int GetLongFromChildNode(XmlNode node, string child)
        {
            // -1 is the shared result for a missing node, a missing child and text that
            // int.TryParse rejects, so a child that really holds -1 cannot be told apart from
            // those cases. Parsing uses the current culture, allows surrounding whitespace and a
            // leading sign, and gives -1 for values beyond the Int32 range.
            int retVal = -1;

            if (node != null)
            {
                XmlNode childNode = node.SelectSingleNode(child);
                if (childNode != null)
                {
                    int val = -1;
                    if (int.TryParse(childNode.InnerText, out val))
                    {
                        retVal = val;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Narrows the static reader to an inclusive range, and anything outside minVal to maxVal
        /// becomes -1. With minVal 1 and maxVal 12, "7" gives 7 and "13" gives -1. If the range
        /// itself contains -1, a missing or unparsable child passes through as -1 as well.
        /// </summary>
        public int GetLongFromChildNode(XmlNode node, string child, int minVal, int maxVal)
        {
            CheckIfObjectIsDisposed();
            int retVal = -1;

            int val = GetLongFromChildNode(node, child);
            if (val >= minVal && val <= maxVal)
            {
                retVal = val;
            }

            return retVal;
        }

        /// <summary>
        /// Liest ein Datum aus einem Knoten
        /// </summary>
        /// <param name="node">XmlNode, aus dem der Knoten gelesen werden soll</param>
        /// <param name="child">Knotenname, der gelesen werden soll</param>
        private static DateTime GetDateFromChildNode(XmlNode node, string child)
        {
            // DateTime.MinValue marks a missing node or child. What a present child's text turns
            // into, including empty or malformed text, is decided entirely by the
            // GetDateFromString extension.
            DateTime retVal = DateTime.MinValue;

            if (node != null)
            {
                XmlNode childNode = node.SelectSingleNode(child);
                if (childNode != null)
                {
                    retVal = childNode.InnerText.GetDateFromString();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Liest ein Byte-Array aus einem Knoten
        /// </summary>
        /// <param name="node">XmlNode, aus dem der Knoten gelesen werden soll</param>
        /// <param name="child">Knotenname, der gelesen werden soll</param>
        private static byte[] GetByteArrayFromNode(XmlNode node, string child)
        {
            // Works on the child's OuterXml, so the bytes include the child element's own tags. An
            // absent child hands an empty string to StringToByteArray.
            return GetInnerXmlFromNode(node, child).StringToByteArray();
        }

        /// <summary>
        /// Liest ein Byte-Array aus einem Knoten
        /// </summary>
        /// <param name="node">XmlNode, aus dem der Knoten gelesen werden soll</param>
        /// <param name="child">Knotenname, der gelesen werden soll</param>
        private byte[] GetByteArrayFromChildNode(XmlNode node, string child)
        {
            // Uses InnerXml instead, so only the content between the child's tags is converted.
            // This is the reading side of the byte[] GetNewChildNode overload used for RealData.
            return GetInnerXmlFromChildNode(node, child).StringToByteArray();
        }

        /// <summary>
        ///    den abzusendenen Dateinamen finden (eventuell im ElsterPath);
        /// </summary>
        private static void SearchFileInPathRecursively(string rootPath, ref string dataFile)
        {
            // dataFile is left unchanged when either argument is null or empty.
            if (string.IsNullOrEmpty(rootPath) || string.IsNullOrEmpty(dataFile))
            {
                return;
            }

            string fileFullName = string.Empty;
            // Each pass tests rootPath combined with the current relative path. When that file is
            // absent, the pass drops the leading folder up to and including the first backslash.
            // For rootPath R and dataFile a\b\c.xml, the tries are R\a\b\c.xml, R\b\c.xml and then
            // R\c.xml. The loop ends on a hit, when no usable backslash is left, or after 20
            // passes.
            for (int i = 0; i < 20; i++)
            {
                // zuerst nach exaktem Datenpfad in dataFile suchen
                fileFullName = Path.Combine(rootPath, dataFile);
                // Path.Combine returns dataFile alone when it is already rooted, so an absolute
                // path is tested as it stands.
                if (File.Exists(fileFullName))
                {
                    // gefunden --> break
                    break;
                }

                // bis Backslash alles abschneiden
                int index = dataFile.IndexOf("\\");
                // Only a backslash after the first character trims; a backslash at position 0, or
                // none at all, ends the search.
                if (index > 0)
                {
                    // Steps past the backslash itself, so the remainder starts with the next
                    // folder or the file name.
                    index++;
                    dataFile = dataFile.Substring(index, dataFile.Length - index);
                }
                else
                {
                    break;
                }
            }

            // gefunden --> wir können Daten auslesen
            if (File.Exists(fileFullName))
            {
                // Only a found file replaces dataFile with the full path. Otherwise the caller
                // gets back the relative path as far as the loop trimmed it, for example c.xml
                // instead of a\b\c.xml, because dataFile is a ref parameter changed inside the
                // loop.
                dataFile = fileFullName;
            }
        }

        /// <summary>
        /// Every GetNewChildNode overload only creates an element owned by xmlDoc, with no
        /// namespace URI, and none of them attaches it. The caller must append it, and only to
        /// nodes of that same document. The ref xmlDoc is never reassigned.
        /// </summary>
        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);
            node.InnerText = string.Empty;
            return node;
        }

        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, string value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);

            node.InnerText = value;

            return node;
        }

        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, bool? value, string trueToken, string falseToken)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);

            // Null and false are treated alike, so a three-state value collapses to trueToken or
            // falseToken. Preview, for instance, is written as "Y" or "N".
            if (value == true)
            {
                node.InnerText = trueToken;
            }
            else
            {
                node.InnerText = falseToken;
            }

            return node;
        }

        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, bool? value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);

            // The same collapse with fixed tokens: true gives "1", while false and null give "0".
            if (value == true)
            {
                node.InnerText = "1";
            }
            else
            {
                node.InnerText = "0";
            }

            return node;
        }

        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, int? value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);
            int val = -1;
            // A null value is written as -1, matching the -1 the readers above use for a missing
            // number. A null gives "-1" and 5 gives "5".
            if (value.HasValue)
            {
                val = value.Value;
            }

            node.InnerText = string.Format("{0:d}", val);

            return node;
        }

        private XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, int? value, char leadingFillChar, int length)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);
            int val = -1;
            if (value.HasValue)
            {
                val = value.Value;
            }

            string valueString = string.Format("{0:d}", val);
            // The number is padded on the left to length characters with the fill char, and longer
            // values are kept whole. The Code node uses '0' and 8, so 123 becomes "00000123". A
            // null is padded as -1, giving "000000-1".
            FillWithLeadingChars(ref valueString, leadingFillChar, length);

            node.InnerText = valueString;

            return node;
        }

        private static void FillWithLeadingChars(ref string value, char leadingFillChar, int length)
        {
            if (leadingFillChar.ToString().Length != 1)
            {
                return;
            }

            // Prepends one char per pass until the length is reached, so a length at or below the
            // current length changes nothing.
            while (value.Length < length)
            {
                value = leadingFillChar + value;
            }
        }

        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, DateTime? value, ElsterDbDeclarations.DateTimeFormat dtForm)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);
            // The text stays empty for null, for DateTime.MinValue and for any format value the
            // switch does not handle.
            node.InnerText = string.Empty;

            if (value.HasValue)
            {
                if (value.Value != DateTime.MinValue)
                {
                    switch (dtForm)
                    {
                        // The three formats give 8, 14 and 17 digits, the last adding
                        // milliseconds. ReadSingleTaxDataCaseFromDb uses the 8-digit form for the
                        // period dates and the 14-digit form for DateAbrech, DateSupplied and
                        // DateDelivered.
                        case ElsterDbDeclarations.DateTimeFormat.YyyyMmDd:
                            node.InnerText = string.Format("{0:yyyyMMdd}", value.Value);
                            break;
                        case ElsterDbDeclarations.DateTimeFormat.YyyyMmDdHhmmss:
                            node.InnerText = string.Format("{0:yyyyMMddHHmmss}", value.Value);
                            break;
                        case ElsterDbDeclarations.DateTimeFormat.YyyyMmDdHhmmssfff:
                            node.InnerText = string.Format("{0:yyyyMMddHHmmssfff}", value.Value);
                            break;
                    }
                }
            }

            return node;
        }

        private static XmlNode GetNewNode(ref XmlDocument xmlDoc, byte[] value)
        {
            // The bytes' string is parsed as an XML fragment under a throwaway element named
            // Dummy, so it must be well-formed markup or setting InnerXml throws. Only the first
            // parsed node is returned, and it is null when the string yields no nodes. Further
            // sibling nodes are dropped, and the returned node stays under Dummy until AppendChild
            // moves it.
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "Dummy", string.Empty);

            node.InnerXml = value.ByteArrayToString();
            return node.FirstChild;
        }

        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, byte[] value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);
            // Unlike GetNewNode, the parsed content is kept whole under an element with the given
            // name, which is how RealData is rebuilt. GetByteArrayFromChildNode reads it back
            // through InnerXml.
            node.InnerXml = value.ByteArrayToString();

            return node;
        }

        /// <summary>
        /// read Data Items based on the stored guid List
        /// </summary>
        private void ReadTaxData(string guidList, ref string xmlDataOut)
        {
            // The output is cleared first, so an empty list, no matching rows or a caught
            // out-of-memory error all leave it empty.
            xmlDataOut = string.Empty;
            if (string.IsNullOrEmpty(guidList))
            {
                return;
            }

            // Only the list as a whole is trimmed, and the comma-separated items keep their
            // spaces. "a, b" therefore queries for "a" and " b".
            guidList = guidList.Trim();

            // Every accessor created inside this scope works on this instance's
            // SqLiteEntityContext.
            using (EntityContextScope entityContextScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                EntityAccessor<TaxDataEntity> taxDataAccessor = new EntityAccessor<TaxDataEntity>();
                EntityAccessor<BlobDataEntity> blobDataAccessor = new EntityAccessor<BlobDataEntity>();
                TaxDataEntity taxDataEntity = null;
                BlobDataEntity blobDataEntity = null;
                EntityQuery query;
                EntityQuery query2;

                try
                {
                    StringBuilder sb = new StringBuilder();

                    // Complete is called only after every case has been read, so an exception in
                    // the loop leaves the transaction scope without it.
                    using (EntityTransactionScope inner = new EntityTransactionScope())
                    {
                        // "*" selects every tax data row. A row is kept only if a blob row with a
                        // matching TaxDataGuid exists, and rows without one are skipped without
                        // notice.
                        if (guidList == "*")
                        {
                            IList<TaxDataEntity> taxDataEntities = taxDataAccessor.LoadEntities();
                            foreach (TaxDataEntity taxDataEntityLoop in taxDataEntities)
                            {
                                query = new EntityQuery();
                                query.WherePhrase.Terms.AddCompare(BlobDataEntity.Fields.TaxDataGuid, CompareOperator.Equal, taxDataEntityLoop.Guid);
                                if (blobDataAccessor.TryLoadEntity(query, out blobDataEntity))
                                {
                                    string xml = string.Empty;
                                    this.ReadSingleTaxDataCaseFromDb(taxDataEntityLoop, blobDataEntity, ref xml);
                                    // Each case adds the inner XML of its Steuerdaten element. The
                                    // joined string is a run of sibling elements (GUID,
                                    // Verwaltung, RealData and an optional result node) for each
                                    // case, with no element wrapping a case or the whole.
                                    sb.Append(xml);
                                }
                            }
                        }
                        else
                        {
                            // jedes Guid auslesen
                            string[] items = guidList.Split(',');
                            foreach (string item in items)
                            {
                                query = new EntityQuery();
                                // An item produces output only when both its tax data row and its
                                // blob row are found. Unknown GUIDs are not reported, and a GUID
                                // listed twice is emitted twice.
                                query.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, item);
                                query2 = new EntityQuery();
                                query2.WherePhrase.Terms.AddCompare(BlobDataEntity.Fields.TaxDataGuid, CompareOperator.Equal, item);
                                if (taxDataAccessor.TryLoadEntity(query, out taxDataEntity) && blobDataAccessor.TryLoadEntity(query2, out blobDataEntity))
                                {
                                    string xml = string.Empty;
                                    this.ReadSingleTaxDataCaseFromDb(taxDataEntity, blobDataEntity, ref xml);
                                    sb.Append(xml);
                                }
                            }
                        }

                        inner.Complete();
                    }

                    xmlDataOut = sb.ToString();
                }
                catch (OutOfMemoryException)
                {
                    // Only OutOfMemoryException is caught, and it is logged as a trace message cut
                    // to at most 30 characters. Every other exception reaches the caller.
                    string oomMessage = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                    Log.Trace(oomMessage.Substring(0, Math.Min(30, oomMessage.Length)));
                }
            }
        }

        /// <summary>
        /// Builds one case as a tree of elements from the entity's fields, using the
        /// GetNewChildNode overloads, then returns the tree's content through xmlDataOut.
        /// </summary>
        private void ReadSingleTaxDataCaseFromDb(TaxDataEntity taxDataEntity, BlobDataEntity blobDataEntity, ref string xmlDataOut)
        {
            // für den Stelle-Teil ein neues XmlDocument einlesen 
            XmlDocument taxDataXmlDoc = new XmlDocument();
            XmlNode taxDataNode;
            XmlNode taxDataRootNode;
            // The root is never added to taxDataXmlDoc. It only collects the children, and only
            // its InnerXml is returned at the end, so the Steuerdaten tag itself never reaches the
            // caller.
            taxDataRootNode = taxDataXmlDoc.CreateNode(XmlNodeType.Element, "Steuerdaten", string.Empty);
            taxDataRootNode.AppendChild(GetNewChildNode(ref taxDataXmlDoc, "GUID", taxDataEntity.Guid));
            // Knoten Verwaltung
            taxDataNode = GetNewChildNode(ref taxDataXmlDoc, "Verwaltung");
            // creator is set on Verwaltung as a plain attribute. When NameSpace1 has a value, an
            // xmlns:ns1 declaration in the standard xmlns namespace is added too, binding the ns1
            // prefix within Verwaltung.
            XmlAttribute creatorAttr = taxDataXmlDoc.CreateAttribute(string.Empty, "creator", null);
            creatorAttr.InnerText = taxDataEntity.Creator;
            if (taxDataNode.Attributes != null)
            {
                taxDataNode.Attributes.SetNamedItem(creatorAttr);
                if (!string.IsNullOrEmpty(taxDataEntity.NameSpace1))
                {
                    XmlAttribute nsAttr = taxDataXmlDoc.CreateAttribute("xmlns:ns1", "http://www.w3.org/2000/xmlns/");
                    nsAttr.Value = taxDataEntity.NameSpace1;
                    taxDataNode.Attributes.Append(nsAttr);
                }
            }

            taxDataRootNode.AppendChild(taxDataNode);

            // Knoten Konfiguration
            XmlNode konfigurationNode = GetNewChildNode(ref taxDataXmlDoc, "Konfiguration");
            // Verwaltung gets its children in this order: Konfiguration, Parameter, LX_Elsa,
            // IF_Vars, KorbInfo and SendungsLieferant. Element order in the output follows the
            // order of the AppendChild calls.
            taxDataNode.AppendChild(konfigurationNode);

            // Programmname
            XmlNode configurationChildNode = GetNewChildNode(ref taxDataXmlDoc, "PgmName", taxDataEntity.PgmName);
            konfigurationNode.AppendChild(configurationChildNode);

            // ElsterProgrammId
            configurationChildNode = GetNewChildNode(ref taxDataXmlDoc, "PgmID", taxDataEntity.PgmId);
            konfigurationNode.AppendChild(configurationChildNode);

            // Anwendungstitel
            configurationChildNode = GetNewChildNode(ref taxDataXmlDoc, "AppTitle", taxDataEntity.AppTitle);
            konfigurationNode.AppendChild(configurationChildNode);

            // Registry Path
            configurationChildNode = GetNewChildNode(ref taxDataXmlDoc, "RegPath", taxDataEntity.RegPath);
            konfigurationNode.AppendChild(configurationChildNode);

            // Knoten Parameter
            XmlNode getvarsNode = GetNewChildNode(ref taxDataXmlDoc, "Parameter");
            taxDataNode.AppendChild(getvarsNode);

            // Testmerker
            XmlNode getvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "Testmerker", taxDataEntity.Testmerker);
            getvarsNode.AppendChild(getvarsChildNode);

            // Vorschau
            getvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "Preview", taxDataEntity.Preview, "Y", "N");
            getvarsNode.AppendChild(getvarsChildNode);

            // Kommunikations-Referenz
            getvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "TransferTicket", taxDataEntity.TransferTicket);
            getvarsNode.AppendChild(getvarsChildNode);

            // Knoten LX_Elsa
            XmlNode lxElsaNode = GetNewChildNode(ref taxDataXmlDoc, "LX_Elsa");
            taxDataNode.AppendChild(lxElsaNode);

            // Firmaid
            XmlNode lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "FirmaId", taxDataEntity.FirmaId);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // FirmaGuid
            if (!string.IsNullOrWhiteSpace(taxDataEntity.CompanyGuid))
            {
                // FirmaGuid is the only optional element in LX_Elsa. It is left out when
                // CompanyGuid is null, empty or whitespace, while the other fields are written
                // even when empty.
                XmlNode companyGuidNode = GetNewChildNode(ref taxDataXmlDoc, "FirmaGuid", taxDataEntity.CompanyGuid);
                lxElsaNode.AppendChild(companyGuidNode);
            }

            //Firma 1
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Firma1", taxDataEntity.Firma1);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Firma 2
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Firma2", taxDataEntity.Firma2);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Strasse
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Strasse", taxDataEntity.Strasse);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // PLZ
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Plz", taxDataEntity.Plz);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Ort
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Ort", taxDataEntity.Ort);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Telefon
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Tel", taxDataEntity.Tel);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Email
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Email", taxDataEntity.Email);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Webadresse
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "Web", taxDataEntity.Web);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // FA-Name
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "FaName", taxDataEntity.FaName);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // FA-Strasse
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "FaStrasse", taxDataEntity.FaStrasse);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // FaPlz
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "FaPlz", taxDataEntity.FaPlz);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // FaOrt
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "FaOrt", taxDataEntity.FaOrt);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Steuer-Nr
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "SteuerNr", taxDataEntity.SteuerNr);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // BundesLand
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "BundesLand", (int)taxDataEntity.BundesLand);   //bundeslandnr
            lxElsaNode.AppendChild(lxElsaChildNode);

            // DatWVonJahr
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "DatWVonJahr", taxDataEntity.DatWVonJahr, ElsterDbDeclarations.DateTimeFormat.YyyyMmDd);
            // The three period dates use the 8-digit date form, and a null or MinValue date leaves
            // the element empty.
            lxElsaNode.AppendChild(lxElsaChildNode);

            // DatWBisJahr
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "DatWBisJahr", taxDataEntity.DatWBisJahr, ElsterDbDeclarations.DateTimeFormat.YyyyMmDd);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // DatEndElsA
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "DatEndElsA", taxDataEntity.DatEndElsSend, ElsterDbDeclarations.DateTimeFormat.YyyyMmDd);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // VonMonat
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "VonMonat", (int)taxDataEntity.VonMonat);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // BisMonat
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "BisMonat", (int)taxDataEntity.BisMonat);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // DateAbrech
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "DateAbrech", taxDataEntity.DateAbrech, ElsterDbDeclarations.DateTimeFormat.YyyyMmDdHhmmss);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // isKorrektur
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "IsKorrektur", taxDataEntity.IsKorrektur);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Kennziffer 39
            lxElsaChildNode = GetNewChildNode(ref taxDataXmlDoc, "GetKz39", taxDataEntity.IsKennz39ToSend);
            lxElsaNode.AppendChild(lxElsaChildNode);

            // Knoten IF_Vars
            XmlNode ifvarsNode = GetNewChildNode(ref taxDataXmlDoc, "IF_Vars");
            taxDataNode.AppendChild(ifvarsNode);

            // DatLiefTransfHead
            XmlNode ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "DatenLiefTH", taxDataEntity.DatLiefTransfHead);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // DatLiefNuDaHead
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "DatenLiefNDH", taxDataEntity.DatLiefNuDaHead);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // DatLiefName
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFSenderName", taxDataEntity.DatLiefName);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // DatLiefStrasse
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFSenderStrasse", taxDataEntity.DatLiefStrasse);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // DatLiefPlz
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFSenderPlz", taxDataEntity.DatLiefPlz);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // DatLiefOrt
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFSenderOrt", taxDataEntity.DatLiefOrt);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // DatLiefTel
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFSenderTel", taxDataEntity.DatLiefTel);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // DatLiefEmail
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFSenderEmail", taxDataEntity.DatLiefEmail);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // EntityZeitraum --> IFZeitraumArt/Wahl
            int intZeitraumArt = -1;
            int intZeitraumWahl = -1;

            #region EntityZeitraum --> IFZeitraumArt/Wahl
            if (taxDataEntity.Zeitraum.HasValue)
            {
                // The period choice is mapped to a kind: 1 to 12 gives 0, 41 to 44 gives 1, and 19
                // gives 2, as does 0 when TaxType is exactly "UStDV". So 3 gives Art 0 and Wahl 3,
                // and 42 gives Art 1. 0 with another TaxType gives Art -1 and Wahl 0. The three
                // tests are separate ifs, but their ranges do not overlap.
                intZeitraumWahl = (int)taxDataEntity.Zeitraum.Value;
                if (1 <= intZeitraumWahl && intZeitraumWahl <= 12)
                {
                    intZeitraumArt = 0; // Monat
                }

                if (41 <= intZeitraumWahl && intZeitraumWahl <= 44)
                {
                    intZeitraumArt = 1; // Quartal
                }

                if (intZeitraumWahl == 19 || (intZeitraumWahl == 0 && taxDataEntity.TaxType == "UStDV"))
                {
                    intZeitraumArt = 2; // Jahr
                }
            }
            #endregion

            // Zeitraumart
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFZeitraumArt", intZeitraumArt);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // Zeitraumwahl
            ifvarsChildNode = GetNewChildNode(ref taxDataXmlDoc, "IFZeitraumWahl", intZeitraumWahl);
            ifvarsNode.AppendChild(ifvarsChildNode);

            // Knoten KorbInfo
            XmlNode korbInfoNode = GetNewChildNode(ref taxDataXmlDoc, "KorbInfo");
            taxDataNode.AppendChild(korbInfoNode);

            // Ident
            XmlNode korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "Ident", taxDataEntity.Ident);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // Status
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "Status", taxDataEntity.Status);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // SendAfter
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "SendAfter", taxDataEntity.SendAfterGuid);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // DateSupplied
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "DateSupplied", taxDataEntity.DateSupplied, ElsterDbDeclarations.DateTimeFormat.YyyyMmDdHhmmss);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // DateDelivered
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "DateDelivered", taxDataEntity.DateDelivered, ElsterDbDeclarations.DateTimeFormat.YyyyMmDdHhmmss);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // UserIdAuthor
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "UserIDAuthor", taxDataEntity.UserIdAuthor);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // UserIdSender
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "UserIDSender", taxDataEntity.UserIdSender);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // Materialnummer
            XmlNode configChildNode = GetNewChildNode(ref taxDataXmlDoc, "Materialnummer", taxDataEntity.Materialnummer);
            // Materialnummer goes into Konfiguration, not KorbInfo. Because it is appended after
            // RegPath, it comes last in Konfiguration.
            konfigurationNode.AppendChild(configChildNode);

            // IsProducerTest
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "ProducerTest", taxDataEntity.IsProducerTest);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // IsTest
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "Test", taxDataEntity.IsTest);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // IsRepetition
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "Repetition", taxDataEntity.IsRepetition);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // IsCorrection
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "Correction", taxDataEntity.IsCorrection);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // IsToAssignAsSended
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "IndicateAsSended", taxDataEntity.IsToAssignAsSended);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // IsTransferRefund
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "TransferRefund", taxDataEntity.IsTransferRefund);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // IsRecallDebtOrder
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "RecallDirectoryDebitAuth", taxDataEntity.IsRecallDebtOrder);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // TaxType
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "TaxType", taxDataEntity.TaxType);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // Year
            korbInfoChildNode = GetNewChildNode(ref taxDataXmlDoc, "Year", (int)taxDataEntity.Year);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // Code
            korbInfoChildNode = this.GetNewChildNode(ref taxDataXmlDoc, "Code", (int)taxDataEntity.Code, '0', 8);
            korbInfoNode.AppendChild(korbInfoChildNode);

            // Knoten Lieferant
            XmlNode lieferantNode = GetNewChildNode(ref taxDataXmlDoc, "SendungsLieferant");
            taxDataNode.AppendChild(lieferantNode);

            // Lieferant-Name
            XmlNode lieferantChildNode = GetNewChildNode(ref taxDataXmlDoc, "Name", taxDataEntity.DatSendName);
            lieferantNode.AppendChild(lieferantChildNode);

            // Lieferant-Strasse
            lieferantChildNode = GetNewChildNode(ref taxDataXmlDoc, "Strasse", taxDataEntity.DatSendStrasse);
            lieferantNode.AppendChild(lieferantChildNode);

            // Lieferant-Plz
            lieferantChildNode = GetNewChildNode(ref taxDataXmlDoc, "Plz", taxDataEntity.DatSendPlz);
            lieferantNode.AppendChild(lieferantChildNode);

            // Lieferant-Ort
            lieferantChildNode = GetNewChildNode(ref taxDataXmlDoc, "Ort", taxDataEntity.DatSendOrt);
            lieferantNode.AppendChild(lieferantChildNode);

            // Lieferant-Tel
            lieferantChildNode = GetNewChildNode(ref taxDataXmlDoc, "Tel", taxDataEntity.DatSendTel);
            lieferantNode.AppendChild(lieferantChildNode);

            // Lieferant-Email
            lieferantChildNode = GetNewChildNode(ref taxDataXmlDoc, "Email", taxDataEntity.DatSendEmail);
            lieferantNode.AppendChild(lieferantChildNode);

            // Lieferant-Web
            lieferantChildNode = GetNewChildNode(ref taxDataXmlDoc, "Web", taxDataEntity.DatSendWeb);
            lieferantNode.AppendChild(lieferantChildNode);

            // laden der eigentlichen Datensätze
            XmlNode realDataChildNode = GetNewChildNode(ref taxDataXmlDoc, "RealData", blobDataEntity.Data);
            taxDataRootNode.AppendChild(realDataChildNode);

            // The blob's Result is parsed and only its first node is kept. It is appended after
            // RealData when present, and an empty result adds nothing.
            XmlNode resultDataChildNode = GetNewNode(ref taxDataXmlDoc, blobDataEntity.Result);
            if (resultDataChildNode != null)
            {
                taxDataRootNode.AppendChild(resultDataChildNode);
            }

            // InnerXml serializes all of the root's children in the order they were appended.
            xmlDataOut = taxDataRootNode.InnerXml;
        }

        /// <summary>
        ///    Elsa Account oder Firmendaten aus der Datenbank holen
        /// </summary>
        private void ReadConfigData(ref string xmlDataOut)
        {
            // The general settings table is loaded before the transaction scope opens, and only
            // its first row is used.
            using (new EntityContextScope(this.SqLiteEntityContext))
            {
                EntityAccessor<GeneralEntity> generalAccessor = new EntityAccessor<GeneralEntity>();
                IList<GeneralEntity> generalEntities = generalAccessor.LoadEntities();
                EntityAccessor<SendCasesEntity> sendCasesAccessor = new EntityAccessor<SendCasesEntity>();
                EntityAccessor<CertificatesEntity> certificatesAccessor = new EntityAccessor<CertificatesEntity>();

                using (EntityTransactionScope inner = new EntityTransactionScope())
                {
                    if (generalEntities.Count >= 1)
                    {
                        ReadConfigDataFromDb(generalEntities[0], sendCasesAccessor, certificatesAccessor, ref xmlDataOut);
                    }
                    else
                    {
                        // With no row, a new entity from generalAccessor.New() is passed instead,
                        // so ReadConfigDataFromDb receives an entity in both branches.
                        ReadConfigDataFromDb(generalAccessor.New(), sendCasesAccessor, certificatesAccessor, ref xmlDataOut);
                    }

                    // Complete is reached only when ReadConfigDataFromDb returns without throwing.
                    inner.Complete();
                }

                generalEntities.Clear();
            }
        }
    }
}
