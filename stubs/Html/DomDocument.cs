// Part of the stand-ins for Internet Explorer's HTML controls (outside code): a loaded page, parsed with
// HtmlAgilityPack; Document is the object model the browser hands out (DomObject). Frames are not loaded.
using System.Linq;
using HtmlAgilityPack;

namespace Stubs.Html
{
	public class DomDocument
	{
		private readonly HtmlDocument _document = new HtmlDocument();

		public DomDocument(string url, string html)
		{
			Url = url;
			_document.LoadHtml(html ?? string.Empty);
			Document = DomObject.ForDocument(_document, url);
		}

		public string Url { get; }

		public object Document { get; }

		public string Title => _document.DocumentNode.SelectSingleNode("//title")?.InnerText.Trim() ?? string.Empty;

		/// <summary>The text of the body (or the whole page), white space folded.</summary>
		public string Text => HtmlEntity.DeEntitize(string.Join(" ", (_document.DocumentNode.SelectSingleNode("//body") ?? _document.DocumentNode).DescendantsAndSelf()
			.Where(n => n.NodeType == HtmlNodeType.Text && n.ParentNode.Name != "title").SelectMany(n => n.InnerText.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries))));
	}
}
