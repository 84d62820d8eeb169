/*
 * Static helpers around an Elster data server. They collect company GUIDs from two tax-type lists,
 * check whether the configured certificate type can be used, and read or write tax data for one
 * company. GetKnownCompanyGuids and GetElsterTaxDataXmlString use a server the caller supplies and
 * still owns. The single-field methods open their own server from a path and app id and dispose it
 * before returning.
 */
using System;
using System.Collections.Generic;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.TransmissionInterfaces;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace Lannetra.Components.ElsterDataServerUtilities
{
    public class DataServerTools
    {
        /// <summary>
        /// The names come in pairs, one pair per tax type: LstA uses the Lg pair and UstVa the Bh
        /// pair, each passed to GetAndCheckCompanyGuidListWithTaxType.
        /// </summary>
        private const string ElsterInfoLgFlag = "ElsterInfoFlag.txt";
        private const string ElsterInfoLg = "ElsterInfo.xml";
        private const string ElsterInfoBhFlag = "ElsterInfoBhFlag.txt";
        private const string ElsterInfoBh = "ElsterInfoBh.xml";

        /// <summary>
        /// Merges the comma-separated lists of both tax types. Entries that fail Guid.TryParse are
        /// skipped, and duplicates across the two lists are kept: for example "a,b" plus "b" yields
        /// three entries, with b twice.
        /// </summary>
        public static ICollection<Guid> GetKnownCompanyGuids(IDataServer dataServer)
        {
            ICollection<Guid> guidList = new List<Guid>();
            string lgInfo = null, bhInfo = null;
            // The second call overwrites this value, and nothing reads it.
            int guidListAmount = 0;
            bool lgFileUptodate = false;

            // LG / SB
            dataServer.GetAndCheckCompanyGuidListWithTaxType(ElsterDbDeclarations.TaxType.LstA, ElsterInfoLg, ElsterInfoLgFlag, out lgFileUptodate
                , out lgInfo, out guidListAmount);

            bool bhFileUptodate = false;

            if (!String.IsNullOrEmpty(lgInfo))
            {
                var lgGuids = lgInfo.Split(',');
                foreach (var lgGuid in lgGuids)
                {
                    if (Guid.TryParse(lgGuid, out var guid))
                        guidList.Add(guid);
                }
            }

            // BH / DF
            dataServer.GetAndCheckCompanyGuidListWithTaxType(ElsterDbDeclarations.TaxType.UstVa, ElsterInfoBh, ElsterInfoBhFlag, out bhFileUptodate, out bhInfo, out guidListAmount);

            if (!String.IsNullOrEmpty(bhInfo))
            {
                var bhGuids = bhInfo.Split(',');
                foreach (var bhGuid in bhGuids)
                {
                    if (Guid.TryParse(bhGuid, out var guid))
                        guidList.Add(guid);
                }
            }

            // Null comes back only when neither list reports up to date. If one flag is set, the
            // merged list is returned, including entries from the other list.
            if (!lgFileUptodate && !bhFileUptodate)
                return null;

            return guidList;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, Test passes on its own, while Productive also
        /// needs FirstSoftwareCertificate to be non-null. Any other type gives false.
        /// </summary>
        public static bool CertificateTypeIsValid(IConfigDataProvider config)
        {
            // Wir brauchen Echtzertifikate, wenn wir auf produktiv BW stehen (das ist der Fall, wenn das Zertifikat auf geliefert steht, ansonsten sind wir immer auf Test und somit ist das Echtzertifikat egal)
            if (config.ActiveCertificateType == CertificateType.Productive && config.FirstSoftwareCertificate != null ||
                config.ActiveCertificateType == CertificateType.Test)
            {
                return true;
            }
            
            return false;
        }
        
        public static string GetElsterTaxDataXmlString(IDataServer dataServer, Guid guid)
        {
            string xmlString = null;
            string xmlStringWithDeclaration = null;
            
            // The request is a GuidList XML with one GUID. Only the final out value is parsed, not
            // the variant with a declaration.
            dataServer.GetData(DataProviderActionType.ActionGetDataFromTaxData, "<GuidList><GUID>" + guid + "</GUID></GuidList>", out xmlStringWithDeclaration, "", out xmlString);

            var doc = new System.Xml.XmlDocument();
            // Throws if the returned string is null or not well-formed XML.
            doc.LoadXml(xmlString);
            // Takes the first RealData element anywhere in the document. If there is none, the
            // result is an empty string.
            var node = doc.SelectSingleNode("//RealData");

            return node?.InnerXml ?? string.Empty;
        }

        /// <summary>
        /// An empty field or value, or a null server, means nothing is written. The error code and
        /// message are not passed back, so the caller cannot see a failure.
        /// </summary>
        public static void SetSingleFieldToElsterDatabase(Guid guid, string field, string value, string path, string appId)
        {
            if (string.IsNullOrEmpty(field) || string.IsNullOrEmpty(value))
                return;

            ElsterDbDeclarations.ErrorCode errorCode = default;
            string errorMessage = null;
            
            using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(path, appId))
            {
                if (dataServer != null)
                    dataServer.SetSingleTaxDataField(guid.ToString(), field, value, out errorCode, out errorMessage);
            }
        }         
        
        /// <summary>
        /// An empty field or a null server gives an empty string. Otherwise the result is whatever
        /// GetField placed in value, which may be null.
        /// </summary>
        public static string GetSingleFieldFromElsterDatabase(Guid guid, string field, string path, string appId)
        {
            if (string.IsNullOrEmpty(field))
                return string.Empty;

            string value = null;

            using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(path, appId))
            {
                if (dataServer == null)
                    return string.Empty;

                dataServer.GetField(guid.ToString(), field, out value);
                return value;            
            }
        }    
        
    }
    
}
