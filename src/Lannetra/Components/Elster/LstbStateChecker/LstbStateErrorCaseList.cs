/*
 * Persists a list of tax case GUIDs with XmlSerializer as "lstb_guids.xml" in a given directory: a
 * "Guids" root with one "Guid" element per entry. Init decides between loading the file and
 * starting empty. Both Init and FromXml delete the file whenever the resulting list is empty.
 * ToXml rewrites the whole file, and write and delete failures of the listed I/O kinds are
 * swallowed. CaseListFilepath is private and not serialized, so it is assigned after each load.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;

namespace Lannetra.Components.Elster.LstbStateChecker
{
    [XmlRoot("Guids", IsNullable = false)]
    public class LstbStateErrorCaseList
    {
        private Collection<Guid> _guids;

        private LstbStateErrorCaseList()
        {
        }

        public static LstbStateErrorCaseList Init(string dataPath, bool loadFromFile)
        {
            var filename = Path.Combine(dataPath, "lstb_guids.xml");
            LstbStateErrorCaseList lstbStateErrorCaseList;
            if (loadFromFile && File.Exists(filename))
            {
                // An IOException while reading gives null and falls back to an empty list. The
                // path is set here in both cases, so the empty-list cleanup below can find the
                // file.
                lstbStateErrorCaseList = FromXml(filename) ?? new LstbStateErrorCaseList();
                lstbStateErrorCaseList.CaseListFilepath = filename;
                if (lstbStateErrorCaseList.Guids.Count == 0)
                    lstbStateErrorCaseList.RemoveDataFile();
            }
            else
            {
                lstbStateErrorCaseList = new LstbStateErrorCaseList
                                             {
                                                 CaseListFilepath = filename
                                             };
                // When not loading, a stale file from an earlier run is removed.
                lstbStateErrorCaseList.RemoveDataFile();
            }

            return lstbStateErrorCaseList;
        }

        public static LstbStateErrorCaseList FromXml(string filepath)
        {
            LstbStateErrorCaseList deserializedEntity;

            try
            {
                using (var myFileReader = new StreamReader(filepath))
                {
                    var myXmlSerializer = new XmlSerializer(typeof(LstbStateErrorCaseList));
                    deserializedEntity = myXmlSerializer.Deserialize(myFileReader) as LstbStateErrorCaseList;
                }
            }
            catch (Exception ex)
            {
                // Only IOException is absorbed; other failures, such as InvalidOperationException
                // from malformed XML, propagate.
                if (ex is IOException)
                {
                    return null;
                }

                throw;
            }

            if (deserializedEntity != null && deserializedEntity.Guids.Count == 0)
            {
                // The path must be set before RemoveDataFile, because deserialization never fills
                // it.
                deserializedEntity.CaseListFilepath = filepath;
                deserializedEntity.RemoveDataFile();
            }

            return deserializedEntity;
        }


        public void ToXml()
        {
            try
            {
                // delete existing file first
                if (File.Exists(CaseListFilepath))
                    File.Delete(CaseListFilepath);

                var mySerializer = new XmlSerializer(typeof(LstbStateErrorCaseList));

                var ns = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace stops the serializer from adding
                // xsi and xsd declarations to the root.
                ns.Add("", "");

                using (var myWriter = new StreamWriter(CaseListFilepath, false))
                {
                    using (var xmlWriter = XmlWriter.Create(myWriter))
                    {
                        mySerializer.Serialize(xmlWriter, this, ns);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures leave the earlier delete in effect, so the file may then be missing,
                // and the caller is not told.
                if (ex is UnauthorizedAccessException ||
                    ex is IOException ||
                    ex is SecurityException)
                {
                    return;
                }

                throw;
            }
        }

        private string CaseListFilepath { get; set; }

        [XmlElement("Guid", IsNullable = false)]
        public Collection<Guid> Guids
        {
            // Created on first access, so Guids is never null, even after a null assignment or a
            // file without Guid elements.
            get { return _guids ?? (_guids = new Collection<Guid>()); }
            set { _guids = value; }
        }

        public void RemoveDataFile()
        {
            try
            {
                // A missing file is not an error for File.Delete; a missing directory raises an
                // IOException subclass and is absorbed.
                File.Delete(CaseListFilepath);
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException ||
                    ex is IOException)
                {
                    return;
                }

                throw;
            }
        }
    }
}
