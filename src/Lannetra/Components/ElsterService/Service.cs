/*
 * Represents the elsterservice root document, which holds a list of FehlerInfo entries and an
 * optional transmission regulation. XmlSerializer writes it to a file and reads it back.
 * ToXml(filePath) writes compact output, and FromXml returns null when the file is absent.
 */
namespace Lannetra.Components.ElsterService
{
   using System.Collections.ObjectModel;
   using System.Diagnostics.CodeAnalysis;
   using System.IO;
   using System.Text;
   using System.Xml;
   using System.Xml.Serialization;

   [XmlRoot("elsterservice")]
   public class Service
   {
      private Collection<ErrorInfo> _errorInfoList;

      [XmlArray(ElementName = "FehlerInfoList", IsNullable = true)]
      [XmlArrayItem(ElementName = "FehlerInfo")]
      public Collection<ErrorInfo> ErrorInfoList
      {
         // Never null, because an empty collection is created on first read. Since the setter is
         // private, the serializer fills this collection instead of replacing it.
         get { return this._errorInfoList ?? (this._errorInfoList = new Collection<ErrorInfo>()); }
         private set { _errorInfoList = value; }
      }

      public NewTransmissionRegulation NewTransmissionRegulation { get; set; }

      public void ToXml(string filePath)
      {
         this.ToXml(filePath, false);
      }

      [SuppressMessage(
         "Microsoft.Usage",
         "CA2202:Do not dispose objects multiple times",
         Justification = "StreamWriter is not disposed as a member of the XmlWriter object")]
      public void ToXml(string filePath, bool readable)
      {
         XmlWriterSettings settings;

         if (readable)
         {
            // Readable output is indented and has no XML declaration; otherwise the default writer
            // settings apply.
            settings = new XmlWriterSettings { Encoding = new UnicodeEncoding(), Indent = true, OmitXmlDeclaration = true };
         }
         else
         {
            settings = new XmlWriterSettings();
         }

         XmlSerializer serializer = new XmlSerializer(this.GetType());

         // The false argument makes the writer overwrite any existing file instead of appending to
         // it.
         using (StreamWriter streamWriter = new StreamWriter(filePath, false))
         {
            using (XmlWriter xmlWriter = XmlWriter.Create(streamWriter, settings))
            {
               serializer.Serialize(xmlWriter, this);
            }
         }
      }

      public static Service FromXml(string filePath)
      {
         if (!File.Exists(filePath))
         {
            return null;
         }

         using (var streamReader = new StreamReader(filePath))
         {
            var serializer = new XmlSerializer(typeof(Service));
            // Malformed XML makes the serializer throw an InvalidOperationException, which is not
            // caught here.
            return serializer.Deserialize(streamReader) as Service;
         }
      }
   }
}
