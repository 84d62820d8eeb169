/*
 * Holds the dialog's style and script text and converts it to and from XML rooted at a
 * TransmissionDialog element, so that it can be passed to the HTML generator or rebuilt from
 * stored markup.
 */
namespace Lannetra.Components.Elster.Transmission.Dialog.Model
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using VALVAVEL.Core.Diagnostics.LoggingV4;

    [XmlRoot("TransmissionDialog")]
    public class TransmissionDialogModel
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        [XmlElement]
        public string Style { get; set; }

        [XmlElement]
        public string Script { get; set; }

        public string ToXml()
        {
            return this.ToXml(false);
        }

        public string ToXml(bool ignoreNamespaces)
        {
            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(),
                Indent = true,
                OmitXmlDeclaration = true
            };

            // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding its
            // default xsi and xsd namespace declarations to the root.
            var xmlNamespaces = new XmlSerializerNamespaces();
            if (ignoreNamespaces)
            {
                xmlNamespaces.Add(string.Empty, string.Empty);
            }

            var serializer = new XmlSerializer(typeof(TransmissionDialogModel));
            var result = string.Empty;
            try
            {
                var stringBuilder = new StringBuilder();
                // The writer is disposed before the builder is read, so all buffered output is
                // flushed into it.
                using (var writer = XmlWriter.Create(stringBuilder, settings))
                {
                    serializer.Serialize(writer, this, xmlNamespaces);
                }

                result = stringBuilder.ToString();
            }
            catch (OutOfMemoryException)
            {
                // When memory runs out, the method logs a trace cut to at most 30 characters and
                // returns the empty string instead of throwing.
                var taskDescription = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                Log.Trace(taskDescription.Substring(0, Math.Min(30, taskDescription.Length)));
            }

            return result;
        }

        public static TransmissionDialogModel CreateFromXml(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                var serializer = new XmlSerializer(typeof(TransmissionDialogModel));
                // Markup that is not well-formed, or whose root is not TransmissionDialog, makes
                // Deserialize throw rather than return null.
                return serializer.Deserialize(reader) as TransmissionDialogModel;
            }
        }
    }
}
