/*
 * Maps a FehlerInfo XML element onto a cause, a remedy, further information and a flag for showing
 * the original error text. The flag defaults to true.
 */
namespace Lannetra.Components.ElsterService
{
   using System.Xml;
   using System.Xml.Serialization;

   [XmlType(TypeName = "FehlerInfo")]
   public class ErrorInfo
   {
      [XmlIgnore]
      public const string Ident = "FehlerInfo";

      public ErrorInfo()
      {
         this.ShowEricError = true;
      }

      [XmlAttribute("id")]
      public string Id { get; set; }

      [XmlElement(ElementName = "Ursache")]
      public string Explanation { get; set; }

      [XmlElement(ElementName = "Abhilfe")]
      public string Workaround { get; set; }

      [XmlIgnore]
      public bool ShowEricError { get; set; }

      [XmlElement(ElementName = "Fehlertextanzeige")]
      public string ShowEricErrorSerialize
      {
         get { return this.ShowEricError ? @"1" : @"0"; }
         // A missing or empty element keeps the flag true. XmlConvert accepts "1", "0", "true" and
         // "false" and throws a FormatException for anything else.
         set { this.ShowEricError = string.IsNullOrEmpty(value) ? true : XmlConvert.ToBoolean(value); }
      }

      [XmlElement(ElementName = "Weitere_Infos")]
      public string AdditionalInfo { get; set; }
   }
}
