/*
 * Builds the diagnostics list from the HTML comment nodes under the element with id "diagnostics".
 * It reads the given document first and then each nested service frame document, and exposes flags
 * for whether any item was found.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Tallatix.Common.UI.PortalWindow
{
	internal class DiagnosticsWindowViewModel
	{
		public ObservableCollection<DiagnosticsLogItem> LogItems { get; set; }

		public bool HasData => LogItems.Any();

		public bool IsEmpty => !HasData;

		public DiagnosticsWindowViewModel(mshtml.HTMLDocument document)
		{
			var logItems = GetDiagnosticsLogItems(document);

			// Copying into the collection enumerates the iterator at once, so the page is read
			// only during construction.
			LogItems = new ObservableCollection<DiagnosticsLogItem>(logItems);
		}

		private IEnumerable<DiagnosticsLogItem> GetDiagnosticsLogItems(mshtml.HTMLDocument document)
		{
			if (document == null)
			{
				yield break;
			}

			var diagnostics = document?.getElementById("diagnostics");
			if (diagnostics?.children is System.Collections.IEnumerable children)
			{
				foreach (var child in children)
				{
					if (child is mshtml.HTMLCommentElement comment)
					{
						var comData = comment.data;
						var diagnosticsItem = DiagnosticsLogItem.ExtractDiagnosticsItem(comData);
						yield return diagnosticsItem;
					}
				}
			}

			// Recursion continues while GetServiceIFrameDocument returns a document; items from
			// the outer document come before nested ones.
			var serviceDocument = ServiceCenterModifier.GetServiceIFrameDocument(document);
			if (serviceDocument != null)
			{
				foreach (var item in GetDiagnosticsLogItems(serviceDocument))
				{
					yield return item;
				}
			}
		}
	}
}
