/*
 * Holds the GUIDs of reset LStB cases and persists them with XmlSerializer as "lstb_guids.xml" in
 * the ELSTER data path, using a "Guids" root and one "Guid" element per entry. Instances come only
 * from Init or FromXml, and both delete the file when the list is empty, so an empty list is never
 * kept on disk. Writing and deleting ignore access and I/O errors, so a failed save leaves the
 * GUIDs only in memory.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;

namespace Tallatix.Elster.DataServer.LstbStateError
{
  [XmlRoot("Guids", IsNullable = false)]
  public class LstbStateErrorCaseList
  {
    private const string LSTB_CASE_LIST_FILE = "lstb_guids.xml";

    public static LstbStateErrorCaseList Init(string dataPath, bool loadFromFile)
    { 
      var filepath = Path.Combine(dataPath, LSTB_CASE_LIST_FILE);
  
      LstbStateErrorCaseList theInstance;
      if (loadFromFile && File.Exists(filepath))
      {
        // A null result, caused by an IOException in FromXml, falls back to an empty list. The
        // path is set here because the private CaseListFilepath is not serialized.
        theInstance = FromXml(filepath) ?? new LstbStateErrorCaseList();
        theInstance.CaseListFilepath = filepath;
        if (theInstance.Guids.Count == 0)
        {
          theInstance.RemoveDataFile();
        }
      } 
      else
      {
        theInstance = new LstbStateErrorCaseList()
                        {
                          CaseListFilepath = filepath
                        };

        theInstance.RemoveDataFile();
      }
      return theInstance;
    }

    public static LstbStateErrorCaseList FromXml(string filepath) 
    {
      LstbStateErrorCaseList cases;
      try 
      {
        using (var reader = new StreamReader(filepath))
        {
          var serializer = new XmlSerializer(typeof (LstbStateErrorCaseList));
          cases = serializer.Deserialize(reader) as LstbStateErrorCaseList;
        }
      }
      catch (Exception e)
      {
        // An IOException yields null, while every other exception, such as a deserialization error
        // from bad XML, propagates to the caller.
        if (e is IOException) { return null; }
        throw;
      }

      if (cases != null && cases.Guids.Count == 0)
      {
        cases.CaseListFilepath = filepath;
        cases.RemoveDataFile();
      }
      return cases;
    }

    public void ToXml()
    {
      try 
      {
        // The old file is deleted before the new one is written. If that write then fails, no file
        // is left.
        if (File.Exists(CaseListFilepath))
        {
          File.Delete(CaseListFilepath);
        }

        var serializer = new XmlSerializer(typeof (LstbStateErrorCaseList));
        var namespaces = new XmlSerializerNamespaces();
        // An empty prefix-to-namespace mapping keeps the serializer from adding its default xsi
        // and xsd namespace declarations to the root.
        namespaces.Add("", "");

        using (var writer = new StreamWriter(CaseListFilepath, false))
        using (var xmlWriter = XmlWriter.Create(writer)) 
        {
          serializer.Serialize(xmlWriter, this, namespaces);
        }
      }
      catch (Exception e)
      {
        if (e is UnauthorizedAccessException || e is IOException || e is SecurityException)
        {
          return;
        }
        throw;
      }
    }

    [XmlElement("Guid", IsNullable = false)]
    public Collection<Guid> Guids
    {
      // The collection is created lazily, so Guids is never null even when the deserializer
      // supplied none.
      get { return _guids ?? (_guids = new Collection<Guid>()); }
      set { _guids = value; }
    }
    private Collection<Guid> _guids;

    private string CaseListFilepath { get; set; }

    public void RemoveDataFile()
    {
      try
      {
        // File.Delete does not throw for a file that does not exist, so calling this method
        // repeatedly is harmless.
        File.Delete(CaseListFilepath);
      }
      catch (Exception e)
      {
        if (e is UnauthorizedAccessException || e is IOException) 
        {
          return;
        }
        throw;
      } 
    }

    private LstbStateErrorCaseList()
    {
    }
  }
}
