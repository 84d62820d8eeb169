/*
 * Builds XML text from tax-data records and application settings held in a SQLite entity context.
 * ReadTaxData loads every TaxDataEntity, or only those whose Guid is in a comma-separated list,
 * inside one transaction. For each record it calls ReadSingleTaxDataCaseFromDb and concatenates
 * the inner XML of each record's tree. ReadConfigData serializes the first GeneralEntity, together
 * with all certificates and send cases, into one element whose outer XML is returned. The
 * GetNewChildNode helpers turn nullable values into element text with fixed placeholders: booleans
 * become 1/0 or tokens, missing ints become -1 and missing dates become empty text.
 * ExecGetGuidList returns the record guids joined by pipes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.SqlQuery;
using Lannetra.Components.ElsterUtilities;

namespace Tallatix.Elster.DataServer
{
    public partial class DataTools
    {
        #region Normale, private Methoden

        /// <summary>
        /// ChildNode für XmlDocument erstellen
        /// </summary>
        /// <param name="xmlDoc">out xml doc</param>
        /// <param name="name">name of new node</param>
        /// <param name="value">value</param>
        /// <param name="trueToken">true token string</param>
        /// <param name="falseToken">false token string</param>
        /// <returns>node</returns>
        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, 
                                               string name, 
                                               bool? value, 
                                               string trueToken, 
                                               string falseToken)
        {
            // The element belongs to xmlDoc but is not attached to anything, so the caller must
            // append it; an empty namespace URI keeps it unqualified.
            XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
            // Comparing a nullable bool with true folds null and false together, so a missing
            // value writes falseToken; for example, a null Preview becomes "N".
            if (value == true)
                childNode.InnerText = trueToken;
            else
                childNode.InnerText = falseToken;
            return childNode;
        }
        /// <summary>
        /// ChildNode für XmlDocument erstellen
        /// </summary>
        /// <param name="xmlDoc">out xml doc</param>
        /// <param name="name">name of new node</param>
        /// <param name="value">"-1" value</param>
        /// <returns>node</returns>
        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, bool? value)
        {
            XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
            // Null counts as false here as well, so the element text is always exactly "1" or "0"
            // and never empty.
            if (value == true)
                childNode.InnerText = "1";
            else
                childNode.InnerText = "0";
            return childNode;
        }
        /// <summary>
        /// ChildNode für XmlDocument erstellen
        /// </summary>
        /// <param name="xmlDoc">out xml doc</param>
        /// <param name="name">name of new node</param>
        /// <param name="value">value</param>
        /// <returns>node</returns>
        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, int? value)
        {
            XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
            // -1 is the placeholder for a missing value, so a null input produces the text "-1"
            // rather than an empty element.
            int iValue = -1;
            if (value.HasValue) iValue = value.Value;
            // The "d" specifier writes the integer in plain decimal without grouping, for example
            // 42 becomes "42" and the placeholder becomes "-1".
            childNode.InnerText = String.Format("{0:d}", iValue);
            return childNode;
        }
        /// <summary>
        /// ChildNode für XmlDocument erstellen
        /// </summary>
        /// <param name="xmlDoc">out xml doc</param>
        /// <param name="name">name of new node</param>
        /// <param name="value">value</param>
        /// <param name="leadingFillChar" >left char to fill</param>
        /// <param name="length" >length of node text</param>
        /// <returns>node</returns>
        private XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, int? value, char leadingFillChar, int length)
        {
            XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
            int iValue = -1;
            if (value.HasValue) iValue = value.Value;
            // The same -1 placeholder rule applies as in the int? overload; padding is then
            // applied to the formatted text.
            string strValue = String.Format("{0:d}", iValue);
            // Padding only lengthens the text and never truncates it; for example, 1234 with '0'
            // and length 8 gives "00001234", while a nine-digit value stays as it is.
            FillWithLeadingChars(ref strValue, leadingFillChar, length);
            childNode.InnerText = strValue;
            return childNode;
        }
        /// <summary>
        /// String mit gewünschter Länge und Char am Anfang - sofern gewünscht - ausfüllen
        /// </summary>
        /// <param name="value">string to fill up</param>
        /// <param name="leadingFillChar" >left char to fill</param>
        /// <param name="length" >length of node text</param>
        private static void FillWithLeadingChars(ref string value, char leadingFillChar, int length)
        {
            if (leadingFillChar.ToString().Length != 1)
                return;

            // The loop prepends one fill character per pass until the length is reached; text
            // already at or beyond the length is returned untouched, and because the string is
            // passed by ref the caller's variable receives the padded copy.
            while (value.Length < length)
            {
                value = leadingFillChar + value;
            }
        }
        /// <summary>
        /// ChildNode für XmlDocument erstellen
        /// </summary>
        /// <param name="xmlDoc">out xml doc</param>
        /// <param name="name">name of new node</param>
        /// <param name="value">value</param>
        /// <param name="dtForm">dateformat</param>
        /// <returns>node</returns>
        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, DateTime? value, DateTimeFormat dtForm)
        {
            XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
            // Text starts empty, so a null value, DateTime.MinValue or an unhandled format all
            // produce an empty element rather than a missing one.
            childNode.InnerText = "";
            // DateTime.MinValue is treated the same as null, so an unset date column still
            // serializes as empty text.
            if (value.HasValue && value.Value != DateTime.MinValue)
            {
                switch (dtForm)
                {
                    case DateTimeFormat.YyyyMmDd:
                        // Gives eight digits: year, month and day with no separators.
                        childNode.InnerText = String.Format("{0:yyyyMMdd}", value.Value);
                        break;
                    case DateTimeFormat.YyyyMmDdHhmmss:
                        // HH is the 24-hour clock, so afternoon times keep their full hour and the
                        // fixed width stays 14 digits.
                        childNode.InnerText = String.Format("{0:yyyyMMddHHmmss}", value.Value);
                        break;
                    case DateTimeFormat.YyyyMmDdHhmmssfff:
                        // Adds milliseconds as three more digits, for 17 digits in total.
                        childNode.InnerText = String.Format("{0:yyyyMMddHHmmssfff}", value.Value);
                        break;
                    // Any other enum value leaves the text empty.
                    default:
                        break;
                }
            }
            return childNode;
        }
        /// <summary>
        /// XmlNode für XmlDocument erstellen
        /// </summary>
        /// <param name="xmlDoc">out xml doc</param>
        /// <param name="value">value</param>
        /// <returns>node</returns>
        private static XmlNode GetNewNode(ref XmlDocument xmlDoc, byte[] value)
        {
            XmlNode node;
            // A throwaway wrapper element is needed because InnerXml can only be set on an
            // existing node; assigning it parses the string as XML markup and throws XmlException
            // if the text is not well formed.
            node = xmlDoc.CreateNode(XmlNodeType.Element, "Dummy", "");
            node.InnerXml = (StringUtil.ByteArrayToString(value));
            // Only the first top-level node of the parsed fragment is returned and any siblings
            // are dropped with the wrapper; an empty fragment yields null, which the caller
            // checks.
            return node.FirstChild;
        }
        /// <summary>
        /// ChildNode für XmlDocument erstellen - CDATA only
        /// </summary>
        /// <param name="xmlDoc">out xml doc</param>
        /// <param name="name">name of new node</param>
        /// <param name="value">value</param>
        /// <returns>node</returns>
        private static XmlNode GetNewChildNode(ref XmlDocument xmlDoc, string name, byte[] value)
        {
            XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, name, "");
            // Setting InnerXml means the converted string is parsed as child markup instead of
            // being escaped as text, so it must be a well-formed fragment or XmlException is
            // thrown.
            childNode.InnerXml = StringUtil.ByteArrayToString(value);
            return childNode;
        }
        /// <summary>
        /// read elster data sets from sqlite-db
        /// </summary>
        /// <param name="guidList">guid list of single data to read or * for all</param>
        /// <param name="xmlDataOut">out - xml stream read from database</param>
        private void ReadTaxData(string guidList, ref string xmlDataOut)
        {
            // The output is reset first, so the early return and the OutOfMemoryException path
            // both leave the caller with an empty string.
            xmlDataOut = "";
            // A null or empty list returns before any database access.
            if (string.IsNullOrEmpty(guidList)) return;
            // Only the whole string is trimmed, so " * " still selects all records, but the
            // individual ids split below keep their spaces and "a, b" looks up " b".
            guidList = guidList.Trim();
            // Setting the SQLite context for this block is what lets the parameterless
            // EntityAccessor and transaction scope below use that database.
            using (new EntityContextScope(SqLiteEntityContext))
            {
                EntityAccessor<TaxDataEntity> tdea = new EntityAccessor<TaxDataEntity>();
                try
                {
                    StringBuilder xmlData = new StringBuilder();
                    // All lookups share one transaction, so the records read belong to a single
                    // view of the data.
                    using (EntityTransactionScope es = new EntityTransactionScope())
                    {
                        if (guidList == "*")
                        {
                            // Records are emitted in the order LoadEntities returns them, each
                            // serialized on its own XmlDocument.
                            foreach (var tde in tdea.LoadEntities())
                            {
                                string xmlDataMail = "";
                                ReadSingleTaxDataCaseFromDb(tde, ref xmlDataMail);
                                xmlData.Append(xmlDataMail);
                            }
                        }
                        else
                        {
                            // Each comma-separated entry is looked up on its own: an unknown id is
                            // skipped silently because TryLoadEntity returns false, and a repeated
                            // id such as "A,B,A" emits record A twice.
                            string[] listOfElsterIDs = guidList.Split(',');
                            foreach (var sId in listOfElsterIDs)
                            {
                                EntityQuery eqFieldGuid = new EntityQuery();
                                eqFieldGuid.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, sId);
                                TaxDataEntity tdeSingleData;
                                if (tdea.TryLoadEntity(eqFieldGuid, out tdeSingleData))
                                {
                                    string xmlDataSingle = "";
                                    ReadSingleTaxDataCaseFromDb(tdeSingleData, ref xmlDataSingle);
                                    xmlData.Append(xmlDataSingle);
                                }
                            }
                        }
                        // Complete is reached only if every record serialized without an
                        // exception, so a failure leaves the transaction scope uncompleted on
                        // dispose.
                        es.Complete();
                    }
                    // Each record contributes the children of its root element but not the root
                    // itself, so two records produce Guid, Verwaltung, Realdata, Guid, Verwaltung,
                    // Realdata as siblings with no common parent.
                    xmlDataOut = xmlData.ToString();

                }
                catch (OutOfMemoryException)
                {
                    // The message is cut to 30 characters and "OutOfMem: " takes ten of them, so
                    // method names longer than 20 characters are truncated; "ReadTaxData" gives 21
                    // characters and is logged whole.
                    string str = String.Format("OutOfMem: {0}", MethodInfo.GetCurrentMethod().Name.ToString());
                    Log.Trace(str.Substring(0, Math.Min(30, str.Length)));
                }
            }
        }

        /// <summary>
        /// read single elster dataset from sqlite-db
        /// </summary>
        /// <param name="taxDataEntity">element data</param>
        /// <param name="xmlDataOut">out - xml stream read from database</param>
        private void ReadSingleTaxDataCaseFromDb(TaxDataEntity taxDataEntity, ref string xmlDataOut)
        {
            // Each record gets its own document, and mainNode is never appended to it; the result
            // is read from mainNode.InnerXml, so the ElsdatSteuerdaten element name never appears
            // in the output.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode mainNode = xmlDoc.CreateNode(XmlNodeType.Element, ElsdatSteuerdaten, "");
            mainNode.AppendChild(GetNewChildNode(ref xmlDoc, ElsdatGuid, taxDataEntity.Guid));
            // Verwaltung
            XmlNode changesNode = GetNewChildNode(ref xmlDoc, ElsdatVerwaltung);
            //Add attribute: 'creator'
            XmlAttribute attrCreatorVal = xmlDoc.CreateAttribute("", "creator", null);
            // SetNamedItem replaces any existing attribute of the same name, so a node can carry
            // at most one creator value.
            attrCreatorVal.InnerText = taxDataEntity.Creator;
            // Attributes is null for nodes that are not elements, so this check only skips
            // attribute setup and the node is still appended below.
            if (null != changesNode.Attributes)
            {
                changesNode.Attributes.SetNamedItem(attrCreatorVal);
                if (!string.IsNullOrEmpty(taxDataEntity.NameSpace1))
                {
                    // The ns1 prefix declaration is added only when NameSpace1 has text, so the
                    // Verwaltung element has either one or two attributes.
                    XmlAttribute attrNameSpaceVal = xmlDoc.CreateAttribute("xmlns:ns1", W3OrgNameSpace);
                    attrNameSpaceVal.Value = taxDataEntity.NameSpace1;
                    changesNode.Attributes.Append(attrNameSpaceVal);
                }
            }
            mainNode.AppendChild(changesNode);
            //Config
            XmlNode computerNode = GetNewChildNode(ref xmlDoc, ElsdatKonfiguration);
            // The configuration group, like every group up to SendungsLieferant, is nested under
            // Verwaltung rather than directly under the record root.
            changesNode.AppendChild(computerNode);
            XmlNode tmpNode = GetNewChildNode(ref xmlDoc, "PgmName", taxDataEntity.PgmName);
            computerNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "PgmID", taxDataEntity.PgmId);
            computerNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "AppTitle", taxDataEntity.AppTitle);
            computerNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "RegPath", taxDataEntity.RegPath);
            computerNode.AppendChild(tmpNode);
            // 0. Gruppe
            XmlNode tzconfigNode = GetNewChildNode(ref xmlDoc, "Parameter");
            changesNode.AppendChild(tzconfigNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Testmerker", taxDataEntity.Testmerker);
            tzconfigNode.AppendChild(tmpNode);
            // Preview is the only flag written with Y/N tokens; all the other booleans use 1/0,
            // and a null Preview writes "N".
            tmpNode = GetNewChildNode(ref xmlDoc, "Preview", taxDataEntity.Preview, "Y", "N");
            tzconfigNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "TransferTicket", taxDataEntity.TransferTicket);
            tzconfigNode.AppendChild(tmpNode);
            // 1. Gruppe
            XmlNode lxelsaNode = GetNewChildNode(ref xmlDoc, ElsdatLxElsa);
            changesNode.AppendChild(lxelsaNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "FirmaId", taxDataEntity.FirmaId);
            lxelsaNode.AppendChild(tmpNode);
            // FirmaGuid is emitted only when ReserveText1 holds non-whitespace text, so readers of
            // this XML must tolerate the element being absent.
            if (!string.IsNullOrWhiteSpace(taxDataEntity.ReserveText1))
            {
                tmpNode = GetNewChildNode(ref xmlDoc, "FirmaGuid", taxDataEntity.ReserveText1);
                lxelsaNode.AppendChild(tmpNode);
            }
            tmpNode = GetNewChildNode(ref xmlDoc, "Firma1", taxDataEntity.Firma1);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Firma2", taxDataEntity.Firma2);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Strasse", taxDataEntity.Strasse);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Plz", taxDataEntity.Plz);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Ort", taxDataEntity.Ort);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Tel", taxDataEntity.Tel);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Email", taxDataEntity.Email);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Web", taxDataEntity.Web);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "FaName", taxDataEntity.FaName);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "FaStrasse", taxDataEntity.FaStrasse);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "FaPlz", taxDataEntity.FaPlz);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "FaOrt", taxDataEntity.FaOrt);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "SteuerNr", taxDataEntity.SteuerNr);
            lxelsaNode.AppendChild(tmpNode);
            // The explicit int cast produces a non-null value, so the int? overload never writes
            // the -1 placeholder for this field; the same holds for VonMonat, BisMonat, Year and
            // Code.
            tmpNode = GetNewChildNode(ref xmlDoc, "BundesLand", (int)taxDataEntity.BundesLand);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "DatWVonJahr", taxDataEntity.DatWVonJahr, DateTimeFormat.YyyyMmDd);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "DatWBisJahr", taxDataEntity.DatWBisJahr, DateTimeFormat.YyyyMmDd);
            lxelsaNode.AppendChild(tmpNode);
            // The element is named DatEndElsA although its value comes from DatEndElsSend;
            // consumers read it under the element name.
            tmpNode = GetNewChildNode(ref xmlDoc, "DatEndElsA", taxDataEntity.DatEndElsSend, DateTimeFormat.YyyyMmDd);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "VonMonat", (int)taxDataEntity.VonMonat);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "BisMonat", (int)taxDataEntity.BisMonat);
            lxelsaNode.AppendChild(tmpNode);
            // DateAbrech is copied from a text column as it is, without the date formatting used
            // for the neighbouring date fields.
            tmpNode = GetNewChildNode(ref xmlDoc, "DateAbrech", taxDataEntity.ReserveText2);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IsKorrektur", taxDataEntity.IsKorrektur);
            lxelsaNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "GetKz39", taxDataEntity.IsKennz39ToSend);
            lxelsaNode.AppendChild(tmpNode);

            //2. Gruppe IF_Vars
            XmlNode ifVarsNode = GetNewChildNode(ref xmlDoc, "IF_Vars");
            changesNode.AppendChild(ifVarsNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "DatenLiefTH", taxDataEntity.DatLiefTransfHead);
            ifVarsNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "DatenLiefNDH", taxDataEntity.DatLiefNuDaHead);
            ifVarsNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IFSenderName", taxDataEntity.DatLiefName);
            ifVarsNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IFSenderStrasse", taxDataEntity.DatLiefStrasse);
            ifVarsNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IFSenderPlz", taxDataEntity.DatLiefPlz);
            ifVarsNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IFSenderOrt", taxDataEntity.DatLiefOrt);
            ifVarsNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IFSenderTel", taxDataEntity.DatLiefTel);
            ifVarsNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IFSenderEmail", taxDataEntity.DatLiefEmail);
            ifVarsNode.AppendChild(tmpNode);
            // Both values stay at -1 when Zeitraum is null, so the two elements always exist and
            // -1 marks an unset period.
            int iZeitraumArt = -1;
            int iZeitraum = -1;
            if (taxDataEntity.Zeitraum.HasValue)
            {
                iZeitraum = (int)taxDataEntity.Zeitraum;
                // The three ranges do not overlap, so at most one assignment applies: for example,
                // 3 gives type 0, 42 gives type 1, 19 gives type 2, and 13 keeps -1.
                if (1 <= iZeitraum && iZeitraum <= 12) iZeitraumArt = 0;
                if (41 <= iZeitraum && iZeitraum <= 44) iZeitraumArt = 1;
                // Zero maps to type 2 only when TaxType equals ElsdatUstdv; a zero with any other
                // tax type keeps the -1 type while IFZeitraumWahl still writes 0.
                if (iZeitraum == 19 || (iZeitraum == 0 && taxDataEntity.TaxType == ElsdatUstdv)) iZeitraumArt = 2; // 19:Korrekturdaten oder UStDv:0
            }
            // Both values are plain ints routed to the int? overload, so the placeholder is
            // written as the literal text "-1".
            XmlNode izArtNode = GetNewChildNode(ref xmlDoc, "IFZeitraumArt", iZeitraumArt);
            ifVarsNode.AppendChild(izArtNode);
            XmlNode izWNode = GetNewChildNode(ref xmlDoc, "IFZeitraumWahl", iZeitraum);
            ifVarsNode.AppendChild(izWNode);

            //3. Gruppe
            XmlNode fileDescNode = GetNewChildNode(ref xmlDoc, "KorbInfo");
            changesNode.AppendChild(fileDescNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Ident", taxDataEntity.Ident);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Status", taxDataEntity.Status);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "SendAfter", taxDataEntity.SendAfterGuid);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "DateSupplied", taxDataEntity.DateSupplied, DateTimeFormat.YyyyMmDdHhmmss);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "DateDelivered", taxDataEntity.DateDelivered, DateTimeFormat.YyyyMmDdHhmmss);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "UserIDAuthor", taxDataEntity.UserIdAuthor);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "UserIDSender", taxDataEntity.UserIdSender);
            fileDescNode.AppendChild(tmpNode);
            // Materialnummer is appended to computerNode, so it appears in the configuration group
            // after RegPath and not inside KorbInfo, even though it is created among the KorbInfo
            // fields.
            tmpNode = GetNewChildNode(ref xmlDoc, "Materialnummer", taxDataEntity.Printform);
            computerNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "ProducerTest", taxDataEntity.IsProducerTest);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Test", taxDataEntity.IsTest);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Repetition", taxDataEntity.IsRepetition);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Correction", taxDataEntity.IsCorrection);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "IndicateAsSended", taxDataEntity.IsToAssignAsSended);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "TransferRefund", taxDataEntity.IsTransferRefund);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "RecallDirectoryDebitAuth", taxDataEntity.IsRecallDebtOrder);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "TaxType", taxDataEntity.TaxType);
            fileDescNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Year", (int)taxDataEntity.Year);
            fileDescNode.AppendChild(tmpNode);
            // This uses the padding overload: Code is written as at least eight digits with
            // leading zeros, for example 1234 gives "00001234".
            tmpNode = GetNewChildNode(ref xmlDoc, "Code", (int)taxDataEntity.Code, '0', 8);
            fileDescNode.AppendChild(tmpNode);
            //4. Gruppe
            XmlNode suppNode = GetNewChildNode(ref xmlDoc, ElsdatSendungsLieferant);
            changesNode.AppendChild(suppNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Name", taxDataEntity.DatSendName);
            suppNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Strasse", taxDataEntity.DatSendStrasse);
            suppNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Plz", taxDataEntity.DatSendPlz);
            suppNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Ort", taxDataEntity.DatSendOrt);
            suppNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Tel", taxDataEntity.DatSendTel);
            suppNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Email", taxDataEntity.DatSendEmail);
            suppNode.AppendChild(tmpNode);
            tmpNode = GetNewChildNode(ref xmlDoc, "Web", taxDataEntity.DatSendWeb);
            suppNode.AppendChild(tmpNode);
            //5. Gruppe RealDaten
            XmlNode dataNode;
            // Data is converted to a string and parsed as markup inside the Realdata element,
            // which sits directly under the record root beside Verwaltung.
            dataNode = GetNewChildNode(ref xmlDoc, ElsdatRealdata, taxDataEntity.Data);
            mainNode.AppendChild(dataNode);
            // Bereitstellungsergebnisse
            XmlNode bereiNode = GetNewNode(ref xmlDoc, taxDataEntity.Result);
            if (bereiNode != null)
                mainNode.AppendChild(bereiNode);
            // InnerXml serializes the root's children, including any parsed Realdata and Result
            // markup, as one string for the caller to concatenate.
            xmlDataOut = mainNode.InnerXml;
        }

        /// <summary>
        /// Read App-Settings from database
        /// </summary>
        /// <param name="xmlDataOut">out - config settings</param>
        private void ReadConfigData(ref string xmlDataOut)
        {
            // The SQLite context scope must wrap the accessors and the transaction so they resolve
            // against that database.
            using (new EntityContextScope(SqLiteEntityContext))
            {
                EntityAccessor<GeneralEntity> generalEntityAccessor = new EntityAccessor<GeneralEntity>();    
                // The general settings are loaded before the transaction opens, while certificates
                // and send cases are loaded inside it by ReadConfigDataFromDb.
                IList<GeneralEntity> generalEntities = generalEntityAccessor.LoadEntities();    
                EntityAccessor<SendCasesEntity> entityAccessorSendCases = new EntityAccessor<SendCasesEntity>();
                EntityAccessor<CertificatesEntity> entityAccessorCertificates = new EntityAccessor<CertificatesEntity>();
                using (EntityTransactionScope es = new EntityTransactionScope())
                {
                    // Only the first GeneralEntity is serialized; when the table is empty a new
                    // entity from the accessor is used instead, so the XML is always produced and
                    // has the same element structure.
                    if (generalEntities.Count >= 1)
                        ReadConfigDataFromDb(generalEntities[0], entityAccessorSendCases, entityAccessorCertificates, ref xmlDataOut);
                    else
                        ReadConfigDataFromDb(generalEntityAccessor.New(), entityAccessorSendCases, entityAccessorCertificates, ref xmlDataOut);
                    es.Complete();
                }
                // The list is emptied once serialization is done; nothing reads it afterwards.
                generalEntities.Clear();
            }
        }

        /// <summary>
        /// Read App-Settings from database
        /// </summary>
        /// <param name="generalEntity">general entity</param>
        /// <param name="entityAccessorSendCases">send case entity</param>
        /// <param name="entityAccessorCertificates">certificate entity</param>
        /// <param name="xmlDataOut">out - xml stream data from db</param>
        private static void ReadConfigDataFromDb(GeneralEntity generalEntity, 
                                                 EntityAccessor<SendCasesEntity> entityAccessorSendCases, 
                                                 EntityAccessor<CertificatesEntity> entityAccessorCertificates, 
                                                 ref string xmlDataOut)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Unlike the tax-data path, the result is taken with OuterXml, so the ElsdatZentrale
            // root element is included in the output.
            XmlNode mainNode = xmlDoc.CreateNode(XmlNodeType.Element, ElsdatZentrale, "");
            // Konfig-Knoten
            XmlNode centralAppConfigNode = GetNewChildNode(ref xmlDoc, ElsdatKonfiguration);
            mainNode.AppendChild(centralAppConfigNode);
            // Scale Options
            XmlNode scaleOption = GetNewChildNode(ref xmlDoc, ElsdatScaleOption, generalEntity.ScaleOption);
            centralAppConfigNode.AppendChild(scaleOption);
            XmlNode verNode = GetNewChildNode(ref xmlDoc, "Version", generalEntity.Version);
            centralAppConfigNode.AppendChild(verNode);
            // Daten Bereitsteller
            XmlNode dBereitNode = GetNewChildNode(ref xmlDoc, "DatenBereitsteller");
            mainNode.AppendChild(dBereitNode);
            // SlEmail holds pipe-separated fields: indexes 0 and 1 feed the supplier Email and Web
            // further down, and indexes 2 to 9 feed this provider group. For example,
            // "e|w|N|S|P|O|T|M|W" has nine parts, so Name is "N", Web is "W" and ProviderIsCompany
            // falls back to "1".
            if (!string.IsNullOrEmpty(generalEntity.SlEmail))
            {
                string[] dbData = generalEntity.SlEmail.Split('|');
                // Each field uses the same length check, so a short string gives empty text for
                // every missing position instead of throwing.
                string strName = dbData.Length > 2 ? dbData[2] : "";
                XmlNode dbName = GetNewChildNode(ref xmlDoc, "Name", strName);
                dBereitNode.AppendChild(dbName);
                strName = dbData.Length > 3 ? dbData[3] : "";
                XmlNode dbStrasse = GetNewChildNode(ref xmlDoc, "Strasse", strName);
                dBereitNode.AppendChild(dbStrasse);
                strName = dbData.Length > 4 ? dbData[4] : "";
                XmlNode dbPlz = GetNewChildNode(ref xmlDoc, "Plz", strName);
                dBereitNode.AppendChild(dbPlz);
                strName = dbData.Length > 5 ? dbData[5] : "";
                XmlNode dbOrt = GetNewChildNode(ref xmlDoc, "Ort", strName);
                dBereitNode.AppendChild(dbOrt);
                strName = dbData.Length > 6 ? dbData[6] : "";
                XmlNode dbTel = GetNewChildNode(ref xmlDoc, "Tel", strName);
                dBereitNode.AppendChild(dbTel);
                strName = dbData.Length > 7 ? dbData[7] : "";
                XmlNode dbEmail = GetNewChildNode(ref xmlDoc, "Email", strName);
                dBereitNode.AppendChild(dbEmail);
                strName = dbData.Length > 8 ? dbData[8] : "";
                XmlNode dbWeb = GetNewChildNode(ref xmlDoc, "Web", strName);
                dBereitNode.AppendChild(dbWeb);
                // ProviderIsCompany defaults to "1", unlike the other fields, which default to
                // empty text.
                strName = dbData.Length > 9 ? dbData[9] : "1";
                XmlNode dbIsCompany = GetNewChildNode(ref xmlDoc, "ProviderIsCompany", strName);
                dBereitNode.AppendChild(dbIsCompany);
            }
            else
            {
                // With no SlEmail the same eight elements are still written, with empty text and
                // "1" for ProviderIsCompany, so consumers see a fixed structure.
                XmlNode dbName = GetNewChildNode(ref xmlDoc, "Name", "");
                dBereitNode.AppendChild(dbName);
                XmlNode dbStrasse = GetNewChildNode(ref xmlDoc, "Strasse", "");
                dBereitNode.AppendChild(dbStrasse);
                XmlNode dbPlz = GetNewChildNode(ref xmlDoc, "Plz", "");
                dBereitNode.AppendChild(dbPlz);
                XmlNode dbOrt = GetNewChildNode(ref xmlDoc, "Ort", "");
                dBereitNode.AppendChild(dbOrt);
                XmlNode dbTel = GetNewChildNode(ref xmlDoc, "Tel", "");
                dBereitNode.AppendChild(dbTel);
                XmlNode dbEmail = GetNewChildNode(ref xmlDoc, "Email", "");
                dBereitNode.AppendChild(dbEmail);
                XmlNode dbWeb = GetNewChildNode(ref xmlDoc, "Web", "");
                dBereitNode.AppendChild(dbWeb);
                XmlNode dbIsCompany = GetNewChildNode(ref xmlDoc, "ProviderIsCompany", "1");
                dBereitNode.AppendChild(dbIsCompany);
            }
            // Sendungs Lieferant
            XmlNode dLieferNode = GetNewChildNode(ref xmlDoc, ElsdatSendungsLieferant);
            mainNode.AppendChild(dLieferNode);
            XmlNode dlName = GetNewChildNode(ref xmlDoc, "Name", generalEntity.SlName);
            dLieferNode.AppendChild(dlName);
            XmlNode dlStrasse = GetNewChildNode(ref xmlDoc, "Strasse", generalEntity.SlStrasse);
            dLieferNode.AppendChild(dlStrasse);
            XmlNode dlPlz = GetNewChildNode(ref xmlDoc, "Plz", generalEntity.SlPlz);
            dLieferNode.AppendChild(dlPlz);
            XmlNode dlOrt = GetNewChildNode(ref xmlDoc, "Ort", generalEntity.SlOrt);
            dLieferNode.AppendChild(dlOrt);
            // SlTel packs two values: index 0 is the supplier telephone and index 1 is the
            // certificate characteristics, which goes into the configuration group and not into
            // the supplier group.
            if (!string.IsNullOrEmpty(generalEntity.SlTel))
            {
                string[] tels = generalEntity.SlTel.Split('|');
                string xmlDataInTel = tels.Length > 0 ? tels[0] : "";
                XmlNode dlTel = GetNewChildNode(ref xmlDoc, "Tel", xmlDataInTel);
                dLieferNode.AppendChild(dlTel);
                xmlDataInTel = tels.Length > 1 ? tels[1] : "";
                XmlNode centCertChara = GetNewChildNode(ref xmlDoc, ElsdatCertCharacteristics, xmlDataInTel);
                // The characteristics element is appended after ScaleOption and Version, because
                // it is added only once the supplier fields have been read.
                centralAppConfigNode.AppendChild(centCertChara);
            }
            else
            {
                XmlNode dlTel = GetNewChildNode(ref xmlDoc, "Tel", "");
                dLieferNode.AppendChild(dlTel);
                XmlNode centCertChara = GetNewChildNode(ref xmlDoc, ElsdatCertCharacteristics, "");
                centralAppConfigNode.AppendChild(centCertChara);
            }
            if (!string.IsNullOrEmpty(generalEntity.SlEmail))
            {
                // The same SlEmail string is split again; here only the first two fields are used,
                // for the supplier's Email and Web.
                string[] emails = generalEntity.SlEmail.Split('|');
                string xmlDataInEml = emails.Length > 0 ? emails[0] : "";
                XmlNode dlEmail = GetNewChildNode(ref xmlDoc, "Email", xmlDataInEml);
                dLieferNode.AppendChild(dlEmail);
                xmlDataInEml = emails.Length > 1 ? emails[1] : "";
                XmlNode dlWeb = GetNewChildNode(ref xmlDoc, "Web", xmlDataInEml);
                dLieferNode.AppendChild(dlWeb);
            }
            else
            {
                XmlNode dlEmail = GetNewChildNode(ref xmlDoc, "Email", "");
                dLieferNode.AppendChild(dlEmail);
                XmlNode dlWeb = GetNewChildNode(ref xmlDoc, "Web", "");
                dLieferNode.AppendChild(dlWeb);
            }
            XmlNode dlStickname = GetNewChildNode(ref xmlDoc, "StickName", generalEntity.SlStickName);
            dLieferNode.AppendChild(dlStickname);
            if (!string.IsNullOrEmpty(generalEntity.SlCardName))
            {
                // SlCardName packs card name, signature PIN and the PIN-saving value in that
                // order; missing positions become empty text.
                string[] cardNames = generalEntity.SlCardName.Split('|');
                string xmlDataInCName = cardNames.Length > 0 ? cardNames[0] : "";
                XmlNode dlCardname = GetNewChildNode(ref xmlDoc, "CardName", xmlDataInCName);
                dLieferNode.AppendChild(dlCardname);
                xmlDataInCName = cardNames.Length > 1 ? cardNames[1] : "";
                XmlNode dlSignaturPin = GetNewChildNode(ref xmlDoc, "SignaturPin", xmlDataInCName);
                dLieferNode.AppendChild(dlSignaturPin);
                xmlDataInCName = cardNames.Length > 2 ? cardNames[2] : "";
                XmlNode dlSignaturSavePin = GetNewChildNode(ref xmlDoc, "SignaturSavePin", xmlDataInCName);
                dLieferNode.AppendChild(dlSignaturSavePin);
            }
            else
            {
                XmlNode dlCardname = GetNewChildNode(ref xmlDoc, "CardName", "");
                dLieferNode.AppendChild(dlCardname);
                XmlNode dlSignaturPin = GetNewChildNode(ref xmlDoc, "SignaturPin", "");
                dLieferNode.AppendChild(dlSignaturPin);
                XmlNode dlSignaturSavePin = GetNewChildNode(ref xmlDoc, "SignaturSavePin", "");
                dLieferNode.AppendChild(dlSignaturSavePin);
            }
            XmlNode dlSignatur = GetNewChildNode(ref xmlDoc, "Signatur", generalEntity.SlSignatur);
            dLieferNode.AppendChild(dlSignatur);
            // Zertifikate
            int zertIdx;
            // A null signature type is written as 0, not as the -1 placeholder used elsewhere for
            // missing ints.
            if (generalEntity.SlSignaturType.HasValue) zertIdx = (int)generalEntity.SlSignaturType.Value; else zertIdx = 0;
            XmlNode dlSignaturTypeNode = GetNewChildNode(ref xmlDoc, "SignaturType", zertIdx);
            dLieferNode.AppendChild(dlSignaturTypeNode);
            // HistoryItemList is always emitted, even when there are no certificates.
            XmlNode dlHistoryItemListNode = GetNewChildNode(ref xmlDoc, "HistoryItemList");
            dLieferNode.AppendChild(dlHistoryItemListNode);
            var certificates = entityAccessorCertificates.LoadEntities();
            if (certificates.Count > 0)
            {
                // Element names depend on position: with three certificates they are Certificate,
                // Certificate0 and Certificate1, because the suffix is i-1 and starts at the
                // second entry.
                for (int i = 0; i < certificates.Count; i++)
                {
                    // Split always returns at least one element, so certData[0] is the part before
                    // the first pipe, or the whole name when there is no pipe.
                    string[] certData = certificates[i].CertificateName.Split('|');
                    XmlNode dlSignaturListItemNode;
                    if (i > 0)
                        dlSignaturListItemNode = GetNewChildNode(ref xmlDoc, Certificate + (i-1).ToString("d1"), certData[0]);
                    else 
                        dlSignaturListItemNode = GetNewChildNode(ref xmlDoc, Certificate, certData[0]);
                    // Any fields after the first are rejoined with pipes into an info attribute,
                    // so "n|a|b" produces element text "n" with info "a|b".
                    if (certData.Count() > 1)
                    {
                        XmlAttribute attr = xmlDoc.CreateAttribute("info");
                        attr.Value = String.Join("|", certData, 1, certData.Count() - 1);
                        if (dlSignaturListItemNode.Attributes != null)
                            dlSignaturListItemNode.Attributes.Append(attr);
                    }
                    dlHistoryItemListNode.AppendChild(dlSignaturListItemNode);
                }
            }
            // Online-Versandvorgang
            XmlNode versendNode = GetNewChildNode(ref xmlDoc, ElsdatSendcase);
            mainNode.AppendChild(versendNode);
            // Each send case contributes one Guid element in load order; with no send cases the
            // Sendcase element stays empty.
            foreach (var sendCasesEntity in entityAccessorSendCases.LoadEntities())
            {
                XmlNode vRealGuidNode = GetNewChildNode(ref xmlDoc, ElsdatGuid, sendCasesEntity.Guid);
                versendNode.AppendChild(vRealGuidNode);
            }
            // https
            XmlNode centralAppHttpsNode = GetNewChildNode(ref xmlDoc, "ProxyHttps");
            mainNode.AppendChild(centralAppHttpsNode);
            // The proxy settings are written one element per GeneralEntity property, each through
            // the overload that matches its type.
            XmlNode hUseProxyNode = GetNewChildNode(ref xmlDoc, "UseProxy", generalEntity.HttpsUseProxy);
            centralAppHttpsNode.AppendChild(hUseProxyNode);
            XmlNode hUseUrlNode = GetNewChildNode(ref xmlDoc, "UseURL", generalEntity.HttpsUseUrl);
            centralAppHttpsNode.AppendChild(hUseUrlNode);
            XmlNode hAuthentProxyNode = GetNewChildNode(ref xmlDoc, "AuthentifyProxy", generalEntity.HttpsAuthentifyProxy);
            centralAppHttpsNode.AppendChild(hAuthentProxyNode);
            XmlNode hIpNode = GetNewChildNode(ref xmlDoc, "IP", generalEntity.HttpsIp);
            centralAppHttpsNode.AppendChild(hIpNode);
            XmlNode hIpPortNode = GetNewChildNode(ref xmlDoc, "Port", generalEntity.HttpsIpPort);
            centralAppHttpsNode.AppendChild(hIpPortNode);
            XmlNode hUrlNode = GetNewChildNode(ref xmlDoc, "Url", generalEntity.HttpsUrl);
            centralAppHttpsNode.AppendChild(hUrlNode);
            XmlNode hUrlPortNode = GetNewChildNode(ref xmlDoc, "UrlPort", generalEntity.HttpsUrlPort);
            centralAppHttpsNode.AppendChild(hUrlPortNode);
            // The whole tree, including the root, becomes the output string, replacing whatever
            // the caller passed in.
            xmlDataOut = mainNode.OuterXml;
        }

        #endregion

        #region InternalCalls

        /// <summary>
        /// Gets called internally and not from outside.
        /// </summary>
        /// <param name="guidListOut">guid list for config</param>
        public void ExecGetGuidList(ref string guidListOut)
        {
            // This runs before any database work, so a disposed instance is checked before a
            // context scope is opened.
            CheckIfObjectIsDisposed();
            try
            {
                StringBuilder guidListSb = new StringBuilder();
                using (new EntityContextScope(SqLiteEntityContext))
                {
                    IList<ProminentTaxDataFieldsQueryEntity> resListProminentTaxDataEntities = 
                        ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFields();
                    foreach (var resProminentTaxDataEntity in resListProminentTaxDataEntities)
                    {
                        string strGuid = resProminentTaxDataEntity.Guid;
                        guidListSb.Append(strGuid);
                        // Each guid is followed by a pipe, so "A" and "B" build "A|B|", and the
                        // trailing pipe is removed below.
                        guidListSb.Append("|");
                    }
                    resListProminentTaxDataEntities.Clear();
                }

                // Dropping the last character turns "A|B|" into "A|B", and no rows give an empty
                // string. The separator is a pipe, while ReadTaxData splits on commas, so this
                // list does not match those ids without converting the separators.
                guidListOut = guidListSb.Length > 0 ? guidListSb.ToString(0, guidListSb.Length - 1) : "";
            }
            catch (OutOfMemoryException)
            {
                // guidListOut is never reset in this method, so after an OutOfMemoryException the
                // caller keeps whatever value it passed in; the logged text is truncated to 30
                // characters as in ReadTaxData.
                string str = String.Format("OutOfMem: {0}", MethodInfo.GetCurrentMethod().Name.ToString());
                Log.Trace(str.Substring(0, Math.Min(30, str.Length)));
            }
        }
        #endregion
    }
}
