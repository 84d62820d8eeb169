/*
 * Event data pairing the search term with its suggestions. The list is kept by reference, so a
 * change to it made after construction shows through SuggestItems.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Tallatix.Common.UI.PortalWindow
{
	class SuggestItemsEventArgs : EventArgs
	{
		
		private List<SuggestItemPair> _suggestItems;
		private string _searchTerm;
		
		public SuggestItemsEventArgs(string searchTerm, List<SuggestItemPair> suggestItems)
		{
			_searchTerm = searchTerm;
			_suggestItems = suggestItems;
		}
		public string SearchTerm
		{
			get { return _searchTerm; }
		}
		public List<SuggestItemPair> SuggestItems
		{
			get { return _suggestItems; }
		}
	}
}
