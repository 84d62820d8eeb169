/*
 * Builds an XML snapshot of stored configuration, certificates and send cases, and answers queries
 * that return lists of tax-case GUIDs. ReadConfigDataFromDb fills one element tree from a
 * GeneralEntity and two entity accessors, and hands back its markup through a ref string. Each
 * public and internal Exec method first calls CheckIfObjectIsDisposed and normalises its filter
 * arguments. It then either queries directly or hands off to a private ExecGetAll helper.
 * ExecGetAllGuidsWithTaxType and the sibling helpers below it each open an EntityContextScope on
 * SqLiteEntityContext and run one parameterised GuidQueryEntity select. They join the GUIDs with
 * commas and report the row count through out parameters.
 */
namespace Lannetra.Components.Elster.DataServer
{
    #region using

    using System;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using Lannetra.Components.Elster.DbDeclarations;
    using Lannetra.Components.ElsterInternals;
    using Valvavel.Core.Persistence;

    #endregion

    ///<summary>AlleDatenklasse</summary>
    public partial class DataTools
    {
        /// <summary>
        /// Serialises the configuration into an element tree rooted at Zentrale, with children in
        /// this order: Konfiguration, DatenBereitsteller, SendungsLieferant (which holds
        /// HistoryItemList), SendCase and ProxyHttps. Scalar values come from generalEntity.
        /// Certificates and send cases are loaded through the two accessors while the tree is
        /// built. The finished markup replaces whatever xmlDataOut held before.
        /// </summary>
        private static void ReadConfigDataFromDb(
            GeneralEntity generalEntity,
            EntityAccessor<SendCasesEntity> entityAccessorSendCases,
            EntityAccessor<CertificatesEntity> entityAccessorCertificates,
            ref string xmlDataOut
        )
        {
            // The XmlDocument only serves as the factory for nodes; every element must be created
            // by this same doc before it can be appended to another of its nodes.
            var doc = new XmlDocument();
            // The root is created by doc but never added to it, so it stays a detached node, and
            // the result at the end is read from its OuterXml rather than from the document.
            var xmlElementRoot = doc.CreateNode(XmlNodeType.Element, "Zentrale", "");

            // Configuration Data
            var xmlElementConfigurationData = GetNewChildNode(ref doc, "Konfiguration");
            // The order of the AppendChild calls on the root fixes the section order in the
            // output, so moving a block changes the XML that readers receive.
            xmlElementRoot.AppendChild(xmlElementConfigurationData);

            // The GetNewChildNode overload that takes a value creates the element together with
            // that value; the overload without a value, used for section elements, creates an
            // empty container.
            var xmlElementScaleOption = GetNewChildNode(ref doc, "ScaleOption", generalEntity.ScaleOption);
            xmlElementConfigurationData.AppendChild(xmlElementScaleOption);

            var xmlElementVersion = GetNewChildNode(ref doc, "Version", generalEntity.Version);
            xmlElementConfigurationData.AppendChild(xmlElementVersion);

            var xmlElementActiveCharacteristics = GetNewChildNode(
                ref doc,
                "CertificateCharacteristics",
                generalEntity.ActiveCertificateCharacteristics
            );
            xmlElementConfigurationData.AppendChild(xmlElementActiveCharacteristics);

            // DatenBereitsteller
            var xmlElementDatenBereitsteller = GetNewChildNode(ref doc, "DatenBereitsteller");
            xmlElementRoot.AppendChild(xmlElementDatenBereitsteller);

            // The element names Name, Strasse, Plz, Ort, Tel, Email and Web appear again under
            // SendungsLieferant, so a reader must tell the two address blocks apart by their
            // parent element.
            var xmlElementDatBerName = GetNewChildNode(ref doc, "Name", generalEntity.DatBerName);
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerName);

            var xmlElementDatBerStrasse = GetNewChildNode(ref doc, "Strasse", generalEntity.DatBerStrasse);
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerStrasse);

            var xmlElementDatBerPlz = GetNewChildNode(ref doc, "Plz", generalEntity.DatBerPlz);
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerPlz);

            var xmlElementDatBerOrt = GetNewChildNode(ref doc, "Ort", generalEntity.DatBerOrt);
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerOrt);

            var xmlElementDatBerTel = GetNewChildNode(ref doc, "Tel", generalEntity.DatBerTel);
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerTel);

            var xmlElementDatBerEmail = GetNewChildNode(ref doc, "Email", generalEntity.DatBerEmail);
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerEmail);

            var xmlElementDatBerWeb = GetNewChildNode(ref doc, "Web", generalEntity.DatBerWeb);
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerWeb);

            var xmlElementDatBerProviderIsCompany = GetNewChildNode(
                ref doc,
                "ProviderIsCompany",
                generalEntity.DatBerProviderIsCompany
            );
            xmlElementDatenBereitsteller.AppendChild(xmlElementDatBerProviderIsCompany);

            // SendungsLieferant
            var xmlElementSendungsLieferant = GetNewChildNode(ref doc, "SendungsLieferant");
            xmlElementRoot.AppendChild(xmlElementSendungsLieferant);

            var xmlElementSlName = GetNewChildNode(ref doc, "Name", generalEntity.SlName);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlName);

            var xmlElementSlStrasse = GetNewChildNode(ref doc, "Strasse", generalEntity.SlStrasse);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlStrasse);

            var xmlElementSlPlz = GetNewChildNode(ref doc, "Plz", generalEntity.SlPlz);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlPlz);

            var xmlElementSlOrt = GetNewChildNode(ref doc, "Ort", generalEntity.SlOrt);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlOrt);

            var xmlElementSlTel = GetNewChildNode(ref doc, "Tel", generalEntity.SlTel);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlTel);

            var xmlElementSlEmail = GetNewChildNode(ref doc, "Email", generalEntity.SlEmail);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlEmail);

            var xmlElementSlWeb = GetNewChildNode(ref doc, "Web", generalEntity.SlWeb);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlWeb);

            // StickName and CardName exist only in the SendungsLieferant block and have no
            // counterpart under DatenBereitsteller.
            var xmlElementSlStickName = GetNewChildNode(ref doc, "StickName", generalEntity.SlStickName);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlStickName);

            var xmlElementSlCardName = GetNewChildNode(ref doc, "CardName", generalEntity.SlCardName);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlCardName);

            // The signature PIN, its save flag and the signature itself are written into the XML
            // in the form they have in generalEntity.
            var xmlElementSlSignaturePin = GetNewChildNode(ref doc, "SignaturPin", generalEntity.SlSignaturePin);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlSignaturePin);

            var xmlElementSlSignatureSavePin = GetNewChildNode(
                ref doc,
                "SignaturSavePin",
                generalEntity.SlSignatureSavePin
            );
            xmlElementSendungsLieferant.AppendChild(xmlElementSlSignatureSavePin);

            var xmlElementSlSignatur = GetNewChildNode(ref doc, "Signatur", generalEntity.SlSignatur);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlSignatur);

            // A missing SlSignaturType is written as 0 and a present one as its integer value; for
            // example, an enum member with value 2 yields SignaturType 2.
            int helperSignaturType;
            if (generalEntity.SlSignaturType.HasValue)
            {
                helperSignaturType = (int)generalEntity.SlSignaturType.Value;
            }
            else
            {
                helperSignaturType = 0;
            }

            // The helper value is passed as int?, the same nullable shape as the entity property,
            // although it always holds a value at this point.
            var xmlElementSlSignaturType = GetNewChildNode(ref doc, "SignaturType", (int?)helperSignaturType);
            xmlElementSendungsLieferant.AppendChild(xmlElementSlSignaturType);

            // Zertifikate
            var xmlElementHistoryItemList = GetNewChildNode(ref doc, "HistoryItemList");
            xmlElementSendungsLieferant.AppendChild(xmlElementHistoryItemList);
            var listCertificates = entityAccessorCertificates.LoadEntities();
            // When there are no certificates, HistoryItemList stays an empty element but is still
            // present in the output.
            if (listCertificates.Count > 0)
            {
                for (int index = 0; index < listCertificates.Count; index++)
                {
                    XmlNode xmlCertificate;
#pragma warning disable ASAP1006 // SHOULD disable the analysis rule ASAP1006 for a portion of the code
                    // Builds the certificate path by joining the directory and the file name with
                    // a single backslash, e.g. "dir" and "a.pfx" give "dir\a.pfx". No separator is
                    // trimmed, so a directory that already ends in a backslash produces a doubled
                    // one.
                    var pathToCertFile = string.Join(
                        "\\", new[] {listCertificates[index].PathToCertificate, listCertificates[index].Filename});
#pragma warning restore ASAP1006 // SHOULD disable the analysis rule ASAP1006 for a portion of the code
                    // The element names are offset by one from the list index. Index 0 becomes
                    // HistoryItem, index 1 becomes HistoryItem0, index 2 becomes HistoryItem1, and
                    // so on. The format "d1" only sets a minimum of one digit, so index 11 gives
                    // HistoryItem10.
                    if (index > 0)
                    {
                        xmlCertificate = GetNewChildNode(
                            ref doc, "HistoryItem" + (index - 1).ToString("d1"), pathToCertFile
                        );
                    }
                    else
                    {
                        xmlCertificate = GetNewChildNode(ref doc, "HistoryItem", pathToCertFile);
                    }
                    // info
                    if (!string.IsNullOrEmpty(listCertificates[index].Value))
                    {
#pragma warning disable ASAP1006 // SHOULD disable the analysis rule ASAP1006 for a portion of the code
                        // Joining a one-element array returns that element unchanged, so the
                        // attribute holds exactly the stored Value with no "|" added.
                        var serializeAttribute = string.Join(
                            "|", new[] {listCertificates[index].Value});
#pragma warning restore ASAP1006 // SHOULD disable the analysis rule ASAP1006 for a portion of the code
                        var attributeInfo = doc.CreateAttribute("info");
                        attributeInfo.Value = serializeAttribute;
                        // Attributes is null only for node types that cannot carry attributes; for
                        // the elements created here it is set, so the attribute is attached.
                        if (xmlCertificate.Attributes != null)
                        {
                            xmlCertificate.Attributes.Append(attributeInfo);
                        }
                    }
                    // Items are appended in the order LoadEntities returned them, and that order
                    // decides which certificate gets the unnumbered HistoryItem name.
                    xmlElementHistoryItemList.AppendChild(xmlCertificate);
                }
            }

            // SendCases
            var xmlElementSendCase = GetNewChildNode(ref doc, "SendCase");
            xmlElementRoot.AppendChild(xmlElementSendCase);
            var listSendCases = entityAccessorSendCases.LoadEntities();
            foreach (var sendCasesEntity in listSendCases)
            {
                var xmlElementGuid = GetNewChildNode(ref doc, "GUID", sendCasesEntity.Guid);
                xmlElementSendCase.AppendChild(xmlElementGuid);
            }

            // The proxy block is a direct child of the root and comes last, after SendCase; its
            // seven children follow the append order below.
            var xmlElementProxyHttps = GetNewChildNode(ref doc, "ProxyHttps");
            xmlElementRoot.AppendChild(xmlElementProxyHttps);
            var xmlElementHttpsUseProxy = GetNewChildNode(
                ref doc,
                "UseProxy",
                generalEntity.HttpsUseProxy
            );
            xmlElementProxyHttps.AppendChild(xmlElementHttpsUseProxy);
            var xmlElementHttpsUseUrl = GetNewChildNode(
                ref doc,
                "UseURL",
                generalEntity.HttpsUseUrl
            );
            xmlElementProxyHttps.AppendChild(xmlElementHttpsUseUrl);
            var xmlElementHttpsAuthentifyProxy = GetNewChildNode(
                ref doc,
                "AuthentifyProxy",
                generalEntity.HttpsAuthentifyProxy
            );
            xmlElementProxyHttps.AppendChild(xmlElementHttpsAuthentifyProxy);
            var xmlElementHttpsIp = GetNewChildNode(
                ref doc,
                "IP",
                generalEntity.HttpsIp
            );
            xmlElementProxyHttps.AppendChild(xmlElementHttpsIp);
            var xmlElementHttpsIpPort = GetNewChildNode(
                ref doc,
                "Port",
                generalEntity.HttpsIpPort
            );
            xmlElementProxyHttps.AppendChild(xmlElementHttpsIpPort);
            var xmlElementHttpsUrl = GetNewChildNode(
                ref doc,
                "Url",
                generalEntity.HttpsUrl
            );
            xmlElementProxyHttps.AppendChild(xmlElementHttpsUrl);
            var xmlElementHttpsUrlPort = GetNewChildNode(
                ref doc,
                "UrlPort",
                generalEntity.HttpsUrlPort
            );
            xmlElementProxyHttps.AppendChild(xmlElementHttpsUrlPort);
            // Because the root is detached, OuterXml returns only the element markup from the
            // Zentrale tag down, with no XML declaration.
            xmlDataOut = xmlElementRoot.OuterXml;
        }

        ///<summary>LeseAlleAnmeldungen</summary>
        public void ExecGetGuidList(ref string guidListOut)
        {
            // Collects the GUIDs of all tax cases returned by
            // LoadEntitiesSelectProminentTaxDataFields and joins them with "|". This differs from
            // the comma used by the other list methods. When no rows come back, the ref output
            // keeps the value the caller passed in.
            CheckIfObjectIsDisposed();
            try
            {
                var stringBuilderGuidList = new StringBuilder();
                // The query runs inside an EntityContextScope on SqLiteEntityContext, and the
                // scope is disposed before the string is trimmed.
                using (var scope = new EntityContextScope(SqLiteEntityContext))
                {
                    var listTaxCaseData = ProminentTaxDataFieldsQueryEntity.LoadEntitiesSelectProminentTaxDataFields();
                    foreach (var taxCaseData in listTaxCaseData)
                    {
                        // Every GUID is followed by a separator, so two rows "a" and "b" build
                        // "a|b|"; the trailing bar is removed below.
                        stringBuilderGuidList.Append(taxCaseData.Guid);
                        stringBuilderGuidList.Append("|");
                    }
                    // The loaded list is cleared while still inside the scope, once its GUIDs have
                    // been copied into the builder.
                    listTaxCaseData.Clear();
                }
                // ToString(0, Length - 1) drops only the final separator, turning "a|b|" into
                // "a|b". The length check keeps that call from receiving a negative length when
                // nothing was appended.
                if (stringBuilderGuidList.Length != 0)
                {
                    guidListOut = stringBuilderGuidList.ToString(0, (stringBuilderGuidList.Length - 1));
                }
            }
            catch (OutOfMemoryException)
            {
                // An OutOfMemoryException from the query or from building the string is caught
                // here rather than passed to the caller. guidListOut then keeps its incoming
                // value.
                var msg = string.Format(
                    "OutOfMem: {0}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name
#pragma warning disable ASAP1006 // SHOULD disable the analysis rule ASAP1006 for this code location
                );
#pragma warning restore ASAP1006 // SHOULD disable the analysis rule ASAP1006 for this code location
                Log.Trace(msg.Substring(0, 30));
            }
        }

        /// <summary>LeseAlleGuidsMitStatus</summary>
        public void ExecGetGuidListWithStatus(
            ElsterDbDeclarations.StatusIDs status,
            ref string guidListOut,
            ref int nrOfItems
        )
        {
            // Both outputs are reset first, so a status with no matching cases returns an empty
            // string and 0 rather than the caller's old values.
            CheckIfObjectIsDisposed();
            guidListOut = string.Empty;
            nrOfItems = 0;
            // The status enum is turned into the stored status text by GetStatusText before it is
            // bound as the STATUS parameter.
            var statusText = GetStatusText(status);
            using (new EntityContextScope(this.SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection
                {
                    new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText)
                };
                var listGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithStatus
                );
                // With no rows the method returns here, leaving the empty string and 0 set above.
                if (listGuids.Count <= 0)
                {
                    return;
                }
                // The count is set before the string is built, so if an OutOfMemoryException
                // occurs below, nrOfItems holds the row count while guidListOut is still empty.
                nrOfItems = listGuids.Count;
                try
                {
                    var stringBuilderGuidList = new StringBuilder();
                    for (var index = 0; index < listGuids.Count; index++)
                    {
                        stringBuilderGuidList.Append(listGuids[index].Guid);
                        // Each GUID is followed by a comma, e.g. rows "a", "b" and "c" give
                        // "a,b,c," and then "a,b,c" after the last character is cut off.
                        stringBuilderGuidList.Append(",");
                    }
                    if (stringBuilderGuidList.Length != 0)
                    {
                        guidListOut = stringBuilderGuidList.ToString(0, (stringBuilderGuidList.Length - 1));
                    }
                }
                catch (OutOfMemoryException)
                {
                    var msg = string.Format(
                        "OutOfMem: {0}",
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }

        /// <summary>LeseAlleGuidsMitSteuerart</summary>
        public void ExecGetGuidListWithTaxType(
            ElsterDbDeclarations.TaxType taxType,
            string companyId,
            ref string guidListOut,
            ref int nrOfItems
        )
        {
            // companyId must not be null because Trim is called on it. After trimming, an empty
            // value or "*" means all companies; for example, " * " becomes "*" and selects the
            // unfiltered query.
            CheckIfObjectIsDisposed();
            companyId = companyId.Trim();
            var taxTypeText = GetTaxTypeAsString(taxType);
            if (string.IsNullOrEmpty(companyId) || companyId.Equals("*"))
            {
                ExecGetAllGuidsWithTaxType(taxTypeText, out guidListOut, out nrOfItems);
                return;
            }

            // Any other trimmed value is bound as FIRMAID, so only cases of that company and tax
            // type are listed.
            ExecGetAllGuidsWithTaxTypeAndCompany(taxTypeText, companyId, out guidListOut, out nrOfItems);
        }

        /// <summary>
        /// LeseAlleGuidsMitSteuerart
        /// </summary>
        internal void ExecGetGuidListWithTaxTypeAndCompanyGuid(
            ElsterDbDeclarations.TaxType taxType, Guid companyGuid, out string guidListOut, out int nrOfItems)
        {
            // Guid.Empty stands for no company filter and falls back to the query on tax type
            // alone.
            CheckIfObjectIsDisposed();
            var taxTypeText = GetTaxTypeAsString(taxType);
            if (companyGuid.Equals(Guid.Empty))
            {
                ExecGetAllGuidsWithTaxType(taxTypeText, out guidListOut, out nrOfItems);
                return;
            }
            // A non-empty companyGuid is bound as a string through Guid.ToString, which uses the
            // lower-case hyphenated form.
            ExecGetAllGuidsWithTaxTypeAndCompanyGuid(taxTypeText, companyGuid, out guidListOut, out nrOfItems);
        }

        /// <summary>
        /// ExecGetGuidListWithStatusAndCompanyGuid
        /// </summary>
        internal void ExecGetGuidListWithStatusAndCompanyGuid(
            ElsterDbDeclarations.StatusIDs status, Guid companyGuid, out string guidListOut, out int nrOfItems)
        {
            // Only the dispose check is done here. Status conversion and the query happen in
            // ExecGetAllGuidsWithStatusAndCompanyGuid, which resets both outputs before it
            // queries.
            CheckIfObjectIsDisposed();
            ExecGetAllGuidsWithStatusAndCompanyGuid(status, companyGuid, out guidListOut, out nrOfItems);
        }

        /// <summary>
        /// ExecGetLatestSendTaxCaseGuidOfTaxType
        /// </summary>
        internal Guid ExecGetGuidOfLatestSendedTaxCaseWithTaxType(ElsterDbDeclarations.TaxType taxType)
        {
            // Returns the GUID from the first row of the
            // SelectGuidWithWithTaxTypeOrderedByDateDelivered query, or Guid.Empty when there are
            // no rows. Which case counts as the latest depends entirely on the ordering in that
            // select.
            CheckIfObjectIsDisposed();
            var taxTypeText = GetTaxTypeAsString(taxType);
            Guid latestGuid;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection()
                {
                    new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText)
                };
                var listOfGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithWithTaxTypeOrderedByDateDelivered
                );
                // An empty result is reported as Guid.Empty, so callers cannot tell "no cases"
                // from a stored empty GUID.
                if (listOfGuids.Count <= 0)
                {
                    latestGuid = Guid.Empty;
                    return latestGuid;
                }
                // new Guid(string) throws a FormatException if the stored text is not a valid
                // GUID; the exception is not caught here.
                latestGuid = new Guid(listOfGuids.First().Guid);
            }
            return latestGuid;
        }

        /// <summary>
        /// ExecGetLatestSendedTaxCaseWithTaxTypeAndCompanyGuid
        /// </summary>
        internal Guid ExecGetGuidOfLatestSendedTaxCaseWithTaxTypeAndCompanyGuid(
            ElsterDbDeclarations.TaxType taxType, Guid company
        )
        {
            // Works like ExecGetGuidOfLatestSendedTaxCaseWithTaxType but also binds the company
            // GUID, so only that company's cases are considered; Guid.Empty is not treated as a
            // wildcard here and is bound as its string form.
            CheckIfObjectIsDisposed();
            var taxTypeText = GetTaxTypeAsString(taxType);
            Guid latestGuid;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection()
                {
                    new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                    new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, company.ToString())
                };
                var listOfGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithWithTaxTypeAndCompanyGuidOrderedByDateDelivered
                );
                if (listOfGuids.Count <= 0)
                {
                    latestGuid = Guid.Empty;
                    return latestGuid;
                }
                latestGuid = new Guid(listOfGuids.First().Guid);
            }
            return latestGuid;
        }

        /// <summary>LeseAlleGuidsMitStatusUndSteuerart</summary>
        public void ExecGetGuidListWithStatusAndTaxType(
            ElsterDbDeclarations.StatusIDs status,
            ElsterDbDeclarations.TaxType taxType,
            string companyId,
            ref string guidListOut,
            ref int nrOfItems
        )
        {
            // companyId must be non-null; after trimming, an empty value or "*" drops the company
            // filter. The status is passed as status.ToString(), the enum member name, whereas
            // ExecGetGuidListWithStatus converts its status with GetStatusText.
            CheckIfObjectIsDisposed();
            companyId = companyId.Trim();
            var taxTypeString = GetTaxTypeAsString(taxType);
            if (string.IsNullOrEmpty(companyId) || companyId.Equals("*"))
            {
                ExecGetAllGuidsWithStatusAndTaxType(status.ToString(), taxTypeString, out guidListOut, out nrOfItems);
                return;
            }
            // A specific company ID adds a third filter on top of status and tax type.
            ExecGetAllGuidsWithStatusAndTaxTypeAndCompany(
                status.ToString(),
                taxTypeString,
                companyId,
                out guidListOut,
                out nrOfItems
            );
        }

        /// <summary>LeseAlleGuidsMitSteuerartUndAeltererOderUndGleichesJahr</summary>
        public void ExecGetGuidListWithTaxTypeElderOrEqualYear(
            ElsterDbDeclarations.TaxType taxType, int year, out string guidListOut, out int nrOfItems
        )
        {
            CheckIfObjectIsDisposed();
            var taxTypeText = GetTaxTypeAsString(taxType);
            // The year is passed on unchanged, and the comparison with stored years happens in the
            // helper's query.
            ExecGetAllGuidsWithTaxTypeElderOrEqualYear(taxTypeText, year, out guidListOut, out nrOfItems);
        }

        /// <summary>LeseAlleGuidsMitFirmaUndSteuerartUndJahrUndKennzahl</summary>
        public void ExecGetGuidListWithCompanyAndTaxTypeAndYearAndCode(
            string companyGuid, ElsterDbDeclarations.TaxType taxType, int year, int code, ref string guidListOut
        )
        {
            // companyGuid must be non-null because it is trimmed. There is no empty or "*" check,
            // so the trimmed text is passed to the query as it is.
            CheckIfObjectIsDisposed();
            companyGuid = companyGuid.Trim();
            var taxTypeText = GetTaxTypeAsString(taxType);
            ExecGetAllGuidsWithCompanyAndTaxTypeAndYearAndCode(
                companyGuid, taxTypeText, year, code, out guidListOut
            );
        }

        /// <summary>LeseAlleGuidsMitSteuerartUndFinanzamtNrUndKeinerFirmaGuid</summary>
        public void ExecGetGuidListWithTaxTypeAndFedTaxNrAndNoCmpnyGuid(
            ElsterDbDeclarations.TaxType taxType, string fedTaxNumber, ref string guidListOut, ref int nrOfItems
        )
        {
            // fedTaxNumber must be non-null. An empty value or "*" after trimming falls back to
            // listing every case of the tax type, which does not filter on a missing company GUID.
            CheckIfObjectIsDisposed();
            fedTaxNumber = fedTaxNumber.Trim();
            var taxTypeText = GetTaxTypeAsString(taxType);
            if (string.IsNullOrEmpty(fedTaxNumber) || fedTaxNumber.Equals("*"))
            {
                ExecGetAllGuidsWithTaxType(taxTypeText, out guidListOut, out nrOfItems);
                return;
            }
            ExecGetAllGuidsWithTaxTypeAndFedTaxNrAndNoCmpnyGuid(
                taxTypeText,
                fedTaxNumber,
                out guidListOut,
                out nrOfItems
            );
        }

        /// <summary>
        /// LeseAlleGuidsMitSteuerartUndFirmaNameUndFirmaIdUndKeinerFirmaGuid
        /// </summary>
        public void ExecGetGuidListWithTaxTypeAndCmpnyNameAndCmpnyIdAndNoCmpnyGuid(
            ElsterDbDeclarations.TaxType taxType,
            string companyName,
            string companyId,
            ref string guidListOut,
            ref int nrOfItems
        )
        {
            // Both name and ID must be given. If either is empty or "*" after trimming, the method
            // returns without a query and the ref outputs keep the values the caller passed in.
            CheckIfObjectIsDisposed();
            companyName = companyName.Trim();
            companyId = companyId.Trim();
            var taxTypeText = GetTaxTypeAsString(taxType);
            if (string.IsNullOrEmpty(companyName) || companyName.Equals("*")
                || string.IsNullOrEmpty(companyId) || companyId.Equals("*"))
            {
                return;
            }
            else
            {
                ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndCmpnyIdAndNoCmpnyGuid(
                    taxTypeText,
                    companyName,
                    companyId,
                    out guidListOut,
                    out nrOfItems
                );
            }
        }

        /// <summary>LeseAlleGuidsMitSteuerartUndFirmaNameUndKeinerFirmaGuid</summary>
        public void ExecGetGuidListWithTaxTypeAndCmpnyNameAndNoCmpnyGuid(
            ElsterDbDeclarations.TaxType taxType, string companyName, ref string guidListOut, ref int nrOfItems
        )
        {
            // An empty or "*" company name after trimming lists every case of the tax type, the
            // same fallback used by the fed tax number variant.
            CheckIfObjectIsDisposed();
            companyName = companyName.Trim();
            var taxTypeText = GetTaxTypeAsString(taxType);
            if (string.IsNullOrEmpty(companyName) || companyName.Equals("*"))
            {
                ExecGetAllGuidsWithTaxType(taxTypeText, out guidListOut, out nrOfItems);
                return;
            }
            ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndNoCmpnyGuid(
                taxTypeText,
                companyName,
                out guidListOut,
                out nrOfItems
            );
        }

        /// <summary>LeseAlleGuidsMitSteuerartUndKeinerFirmaGuid</summary>
        public void ExecGetGuidListWithTaxTypeAndNoCmpnyGuid(
            ElsterDbDeclarations.TaxType taxType, ref string guidListOut, ref int countOfTaxCaseOrphans
        )
        {
            // The count of cases without a company GUID returned by the helper is also handed to
            // SetRegKeyIfEmpty, so the registry write happens on every call, including when the
            // count is 0.
            CheckIfObjectIsDisposed();
            var taxTypeText = GetTaxTypeAsString(taxType);
            ExecGetAllGuidsWithTaxTypeAndNoCmpnyGuid(taxTypeText, out guidListOut, out countOfTaxCaseOrphans);
            // The key path is the HKEY_CURRENT_USER hive name, a fixed subpath ending in "cln",
            // and the tax type text appended directly with no separator, so each tax type gets its
            // own key.
            var stringSubKey = string.Format(
                "{0}{1}{2}", "HKEY_CURRENT_USER", @"\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Optionen\cln",
                taxTypeText
            );
            SetRegKeyIfEmpty(stringSubKey, countOfTaxCaseOrphans);
        }

        /// <summary>LeseAlleGuidsMitSteuerartUndKeinerFirmaGuid</summary>
        public void ExecGetGuidListWithNoCmpnyGuid(
            ref string guidListOut, ref int countOfTaxCaseOrphans
        )
        {
            // Same as the tax-type variant but without a tax type filter and without the registry
            // write.
            CheckIfObjectIsDisposed();
            ExecGetAllGuidsWithNoCmpnyGuid(out guidListOut, out countOfTaxCaseOrphans);
        }

        /// <summary>
        /// Lists every case of one tax type as a comma-separated GUID string and reports the count.
        /// Both outputs are always assigned, because they are out parameters, and start as an empty
        /// string and 0.
        /// </summary>
        private void ExecGetAllGuidsWithTaxType(string taxTypeText, out string guidListOut, out int nrOfItems)
        {
            guidListOut = string.Empty;
            nrOfItems = 0;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection()
                {
                    new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText)
                };
                var listOfGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithTaxType
                );
                // With no rows the method returns with the empty string and 0 already set.
                if (listOfGuids.Count <= 0)
                {
                    return;
                }
                // nrOfItems is set before the string is built, so after a caught
                // OutOfMemoryException it can be non-zero while guidListOut is empty.
                nrOfItems = listOfGuids.Count;
                try
                {
                    var stringBuilderGuidList = new StringBuilder();
                    foreach (var guid in listOfGuids)
                    {
                        stringBuilderGuidList.Append(guid.Guid);
                        stringBuilderGuidList.Append(",");
                    }
                    if (stringBuilderGuidList.Length != 0)
                    {
                        // Cuts off the trailing comma, e.g. "x,y," becomes "x,y"; the length check
                        // keeps a negative length from reaching ToString.
                        guidListOut = stringBuilderGuidList.ToString(0, (stringBuilderGuidList.Length - 1));
                    }
                }
                catch (OutOfMemoryException)
                {
                    var msg = string.Format(
                        "OutOfMem: {0}",
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Same shape as ExecGetAllGuidsWithTaxType, with the company GUID bound in its lower-case
        /// hyphenated string form as a second filter.
        /// </summary>
        private void ExecGetAllGuidsWithTaxTypeAndCompanyGuid(
            string taxTypeText, Guid companyGuid, out string guidListOut, out int nrOfItems
        )
        {
            guidListOut = string.Empty;
            nrOfItems = 0;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection()
                {
                    new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                    new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid.ToString())
                };
                var listOfGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndCompanyGuid
                );
                if (listOfGuids.Count <= 0)
                {
                    return;
                }
                nrOfItems = listOfGuids.Count;
                try
                {
                    var stringBuilderGuidList = new StringBuilder();
                    foreach (var guid in listOfGuids)
                    {
                        stringBuilderGuidList.Append(guid.Guid);
                        stringBuilderGuidList.Append(",");
                    }
                    if (stringBuilderGuidList.Length != 0)
                    {
                        guidListOut = stringBuilderGuidList.ToString(0, (stringBuilderGuidList.Length - 1));
                    }
                }
                catch (OutOfMemoryException)
                {
                    var msg = string.Format(
                        "OutOfMem: {0}",
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Converts the status with GetStatusText, the same conversion ExecGetGuidListWithStatus
        /// uses, then filters by that text and the company GUID string.
        /// </summary>
        private void ExecGetAllGuidsWithStatusAndCompanyGuid(
            ElsterDbDeclarations.StatusIDs status, Guid companyGuid, out string guidListOut, out int nrOfItems
        )
        {
            guidListOut = string.Empty;
            nrOfItems = 0;
            var statusText = GetStatusText(status);
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection()
                {
                    new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText),
                    new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid.ToString())
                };
                var listOfGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithStatusAndCompanyGuid
                );
                if (listOfGuids.Count <= 0)
                {
                    return;
                }
                nrOfItems = listOfGuids.Count;
                try
                {
                    var stringBuilderGuidList = new StringBuilder();
                    foreach (var guid in listOfGuids)
                    {
                        stringBuilderGuidList.Append(guid.Guid);
                        stringBuilderGuidList.Append(",");
                    }
                    if (stringBuilderGuidList.Length != 0)
                    {
                        guidListOut = stringBuilderGuidList.ToString(0, (stringBuilderGuidList.Length - 1));
                    }
                }
                catch (OutOfMemoryException)
                {
                    var msg = string.Format(
                        "OutOfMem: {0}",
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Binds the trimmed company ID string as FIRMAID alongside the tax type; output format and
        /// reset rules match the other helpers.
        /// </summary>
        private void ExecGetAllGuidsWithTaxTypeAndCompany(
            string taxTypeText, string companyId, out string guidListOut, out int nrOfItems
        )
        {
            guidListOut = string.Empty;
            nrOfItems = 0;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection()
                {
                    new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                    new SqlParameter(GuidQueryEntity.Parameters.FIRMAID, companyId)
                };
                var listOfGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndCompany
                );
                if (listOfGuids.Count <= 0)
                {
                    return;
                }
                nrOfItems = listOfGuids.Count;
                try
                {
                    var stringBuilderGuidList = new StringBuilder();
                    foreach (var guid in listOfGuids)
                    {
                        stringBuilderGuidList.Append(guid.Guid);
                        stringBuilderGuidList.Append(",");
                    }
                    if (stringBuilderGuidList.Length != 0)
                    {
                        guidListOut = stringBuilderGuidList.ToString(0, (stringBuilderGuidList.Length - 1));
                    }
                }
                catch (OutOfMemoryException)
                {
                    var msg = string.Format(
                        "OutOfMem: {0}",
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Receives the status already as text and binds it unchanged as STATUS. When called from
        /// ExecGetGuidListWithStatusAndTaxType, that text is the enum member name.
        /// </summary>
        private void ExecGetAllGuidsWithStatusAndTaxType(
            string statusText, string taxTypeText, out string guidListOut, out int nrOfItems
        )
        {
            guidListOut = string.Empty;
            nrOfItems = 0;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var queryEntityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                var listOfSqlParameter = new SqlParameterCollection()
                {
                    new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText),
                    new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText)
                };
                var listOfGuids = queryEntityAccessor.LoadEntities(
                    listOfSqlParameter,
                    GuidQueryEntity.Selects.SelectGuidWithStatusAndTaxType
                );
                if (listOfGuids.Count <= 0)
                {
                    return;
                }
                nrOfItems = listOfGuids.Count;
                try
                {
                    var stringBuilderGuidList = new StringBuilder();
                    foreach (var guid in listOfGuids)
                    {
                        stringBuilderGuidList.Append(guid.Guid);
                        stringBuilderGuidList.Append(",");
                    }
                    if (stringBuilderGuidList.Length != 0)
                    {
                        guidListOut = stringBuilderGuidList.ToString(0, (stringBuilderGuidList.Length - 1));
                    }
                }
                catch (OutOfMemoryException)
                {
                    var msg = string.Format(
                        "OutOfMem: {0}",
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }
    }
}
