/*
 * Turns the dialog model into HTML by serialising it to XML and running it through an XSLT
 * stylesheet read from the ViewModel.main.xsl resource. The stylesheet is compiled once per
 * instance, in the constructor.
 */
namespace Lannetra.Components.Elster.Transmission.Dialog.ViewModel
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Xml;
    using System.Xml.Xsl;
    using Lannetra.Components.Elster.Transmission.Dialog.Model;

    internal class HtmlGenerator
    {
        private readonly XslCompiledTransform _xslTransformer;

        public HtmlGenerator()
        {
            this._xslTransformer = GetXmlToHtmlTransformer();
        }

        public string Generate(TransmissionDialogModel model)
        {
            // Namespaces are not suppressed, so the input root carries the serializer's default
            // declarations.
            return this.Generate(model.ToXml());
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2202:Do not dispose objects multiple times",
            Justification = "Does not hapenn")]
        public string Generate(string xmlInput)
        {
            using (var sr = new StringReader(xmlInput))
            using (var xr = XmlReader.Create(sr))
            using (var sw = new StringWriter())
            using (var xw = XmlWriter.Create(sw, this._xslTransformer.OutputSettings))
            {
                this._xslTransformer.Transform(xr, xw);
                return sw.ToString();
            }
        }

        private static XslCompiledTransform GetXmlToHtmlTransformer()
        {
            using (var sr = new StringReader(GetXsl()))
            using (var xr = XmlReader.Create(sr))
            {
                var xslt = new XslCompiledTransform();
                // Default XsltSettings leave the document function and embedded script off, while
                // the XmlUrlResolver lets the stylesheet resolve imports and includes.
                xslt.Load(xr, new XsltSettings(), new XmlUrlResolver());
                return xslt;
            }
        }

        private static string GetXsl()
        {
            return Helper.ReadResource("ViewModel.main.xsl");
        }
    }
}
