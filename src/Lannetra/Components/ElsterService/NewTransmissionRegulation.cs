namespace Lannetra.Components.ElsterService
{
   using System.Collections.ObjectModel;
   using System.IO;
   using System.Xml.Serialization;

   /// <summary>
   /// Names the XML type when read on its own. Inside elsterservice the element name comes from the
   /// Service property instead.
   /// </summary>
   [XmlType(TypeName = "Nutze_Neue_Technologie")]
   public class NewTransmissionRegulation
   {
      [XmlIgnore]
      public const string Ident = "Nutze_Neue_Technologie";

      /// <summary>
      /// Items are repeated Materialnummer elements with an id attribute, directly under this
      /// element. Typ "black" excludes them, "white" includes only them, and a missing typ gives
      /// Undefined.
      /// </summary>
      [XmlElement("Materialnummer_Liste")]
      public MaterialNumberList MaterialNumberList { get; set; }

      /// <summary>
      /// Same layout as the material list, with Steuerart elements.
      /// </summary>
      [XmlElement("Steuerart_Liste")]
      public TaxTypeList TaxTypeList { get; set; }

      /// <summary>
      /// Returns null when the file is missing or empty. Whitespace-only content still reaches
      /// FromXml and throws there.
      /// </summary>
      public static NewTransmissionRegulation FromFile(string filePath)
      {
         if (!File.Exists(filePath))
         {
            return null;
         }
         var objectXml = File.ReadAllText(filePath);

         if (!string.IsNullOrEmpty(objectXml))
         {
            return FromXml(objectXml);
         }
         return null;
      }

      /// <summary>
      /// Throws InvalidOperationException when the text is not well-formed or its root does not
      /// match this type.
      /// </summary>
      public static NewTransmissionRegulation FromXml(string objectXml)
      {
         using (StringReader stringReader = new StringReader(objectXml))
         {
            var serializer = new XmlSerializer(typeof(NewTransmissionRegulation));
            return serializer.Deserialize(stringReader) as NewTransmissionRegulation;
         }
      }
   }

   /// <summary>Definiert eine Liste von Werten und einen Operator</summary>
   public class MaterialNumberList
   {
      /// <summary>
      /// Gibt an, dass die Werte zu der Regelung zugeordnet sind
      /// </summary>
      [XmlAttribute("typ")]
      public RegulationOperator Operator { get; set; }

      /// <summary>
      /// Für welche Werte die Regelung zutreffen soll
      /// </summary>
      [XmlElement("Materialnummer")]
      public Collection<RegulationItem> Items { get; set; }
   }

   /// <summary>Definiert eine Liste von Werten und einen Operator</summary>
   public class TaxTypeList
   {
      /// <summary>
      /// Gibt an, dass die Werte zu der Regelung zugeordnet sind
      /// </summary>
      [XmlAttribute("typ")]
      public RegulationOperator Operator { get; set; }

      /// <summary>
      /// Für welche Werte die Regelung zutreffen soll
      /// </summary>
      [XmlElement("Steuerart")]
      public Collection<RegulationItem> Items { get; set; }
   }

   /// <summary>Ein Element einer Liste für eine Regelung</summary>
   public class RegulationItem
   {
      /// <summary>
      /// Read from the id attribute, e.g. &lt;Steuerart id="X"/&gt; gives "X".
      /// </summary>
      [XmlAttribute("id")]
      public string Value { get; set; }
   }

   /// <summary>Definiert die Beziehung zu den Ressourcen einer Regelung</summary>
   public enum RegulationOperator
   {
      /// <summary>
      /// Es ist keine Beziehung definiert
      /// </summary>
      Undefined,
      /// <summary>
      /// Schließe die Ressourcen für diese Regelung von der Prüfung explizit aus
      /// </summary>
      [XmlEnum("black")]
      Exclude,
      /// <summary>
      /// Schließe alle Ressourcen von der Prüfung aus, außer diese, welche für diese Regelung definiert wurden
      /// </summary>
      [XmlEnum("white")]
      Include
   }
}
