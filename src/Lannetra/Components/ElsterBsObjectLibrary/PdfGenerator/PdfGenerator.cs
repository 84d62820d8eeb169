using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator
{
	/// <summary>
	/// Writes the print of a tax case as PDF: a plain text print of the case's tax data (one line per data
	/// field, "Feld: Wert", indented by level), paged on A4.
	/// </summary>
	public class PdfGenerator
	{
		private const int LinesPerPage = 60;

		/// <summary>Writes the print of the stored case to fileName; false when the case has no data.</summary>
		public bool ExportPdf(string guid, string fileName, ElsterDbDeclarations.TaxType taxType, ElsterDbDeclarations.PrintActionType actionType, IDataServer dataServer)
		{
			string guidListOut, xml;
			dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData, "<GuidList><GUID>" + guid + "</GUID></GuidList>", out guidListOut, string.Empty, out xml);
			if (string.IsNullOrEmpty(xml))
			{
				return false;
			}
			File.WriteAllBytes(fileName, CreatePdf(taxType.ToString(), xml));
			return true;
		}

		/// <summary>A new file name for a temporary PDF.</summary>
		public static string GetTempPdfFilename()
		{
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
		}

		/// <summary>
		/// The print engine's form for a tax type: {TaxType}.vmb in the ELSTER forms folder (HKLM
		/// ...\Verzeichnisse\Formulare); one form serves every year, period and action.
		/// </summary>
		public static string GetPrintForm(ElsterDbDeclarations.TaxType taxType, int year, int code, ElsterDbDeclarations.PrintActionType actionType)
		{
			string forms = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Formulare");
			return Path.Combine(forms, taxType + ".vmb");
		}

		/// <summary>The PDF of a text print: the title, then the lines of the XML data (or the text as it is).</summary>
		public static byte[] CreatePdf(string title, string data)
		{
			var lines = new List<string> { title, string.Empty };
			try
			{
				var document = new XmlDocument();
				document.LoadXml(data);
				AddLines(document.DocumentElement, 0, lines);
			}
			catch (XmlException)
			{
				lines.AddRange((data ?? string.Empty).Replace("\r", string.Empty).Split('\n'));
			}
			return WritePdf(lines);
		}

		private static void AddLines(XmlNode node, int level, List<string> lines)
		{
			string indent = new string(' ', level * 2);
			bool leaf = node.ChildNodes.Count > 0 && node.ChildNodes.Cast<XmlNode>().All(c => c.NodeType == XmlNodeType.Text || c.NodeType == XmlNodeType.CDATA);
			if (leaf)
			{
				lines.Add(indent + node.LocalName + ": " + node.InnerText.Trim());
				return;
			}
			lines.Add(indent + node.LocalName);
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					AddLines(child, level + 1, lines);
				}
			}
		}

		private static byte[] WritePdf(List<string> lines)
		{
			Encoding ansi = Encoding.GetEncoding(1252);
			var pages = new List<List<string>>();
			for (int i = 0; i < lines.Count; i += LinesPerPage)
			{
				pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());
			}
			if (pages.Count == 0)
			{
				pages.Add(new List<string>());
			}

			// Objects: 1 catalog, 2 pages, 3 font, then per page its page object and its content stream.
			var objects = new List<byte[]>();
			objects.Add(ansi.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
			string kids = string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R"));
			objects.Add(ansi.GetBytes("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>"));
			objects.Add(ansi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"));
			for (int i = 0; i < pages.Count; i++)
			{
				objects.Add(ansi.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>"));
				var content = new StringBuilder("BT /F1 9 Tf 11 TL 40 800 Td\n");
				foreach (string line in pages[i])
				{
					content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
				}
				content.Append("ET");
				byte[] stream = ansi.GetBytes(content.ToString());
				var streamObject = new MemoryStream();
				byte[] head = ansi.GetBytes("<< /Length " + stream.Length + " >>\nstream\n");
				streamObject.Write(head, 0, head.Length);
				streamObject.Write(stream, 0, stream.Length);
				byte[] tail = ansi.GetBytes("\nendstream");
				streamObject.Write(tail, 0, tail.Length);
				objects.Add(streamObject.ToArray());
			}

			var pdf = new MemoryStream();
			var offsets = new List<long>();
			Write(pdf, ansi, "%PDF-1.4\n");
			for (int i = 0; i < objects.Count; i++)
			{
				offsets.Add(pdf.Position);
				Write(pdf, ansi, (i + 1) + " 0 obj\n");
				pdf.Write(objects[i], 0, objects[i].Length);
				Write(pdf, ansi, "\nendobj\n");
			}
			long xref = pdf.Position;
			var table = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
			foreach (long offset in offsets)
			{
				table.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
			}
			table.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
			Write(pdf, ansi, table.ToString());
			return pdf.ToArray();
		}

		private static void Write(Stream stream, Encoding encoding, string text)
		{
			byte[] bytes = encoding.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
