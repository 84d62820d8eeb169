using System;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.ElsterBsObjectLibrary
{
	/// <summary>
	/// One document of the document view: a PDF (Content: its bytes or a file path), an NT print (Content:
	/// the print data XML, PrintForm: the form), a protocol (ProtocolXml) or an error list (FehlerXml, HTML).
	/// </summary>
	public class ElsterTaxView
	{
		/// <summary>Names the document's cache file in the ElsterPrint folder.</summary>
		public Guid Id { get; set; } = Guid.NewGuid();

		/// <summary>The tax case the document belongs to.</summary>
		public Guid SendingId { get; set; }

		public TaxViewType ViewType { get; set; }
		public string DisplayName { get; set; }
		public object Content { get; set; }
		public string FehlerXml { get; set; }
		public string ProtocolXml { get; set; }
		public string PrintForm { get; set; }
		public ElsterDbDeclarations.PrintActionType ActionType { get; set; }

		/// <summary>Save path: folder\CompanyName\SubdirectoryName\SaveName.pdf.</summary>
		public string CompanyName { get; set; } = "";
		public string SubdirectoryName { get; set; } = "";
		public string SaveName { get; set; }
	}
}
