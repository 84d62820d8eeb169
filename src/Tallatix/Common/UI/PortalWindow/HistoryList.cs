/*
 * Keeps a browser-style back/forward history of visited URLs, with the window mode, browser and
 * navigation outcome of each visit. HistoryList holds the entries and a current index, which is -1
 * when the list is empty. Adding an entry discards everything after the current one, appends the
 * new entry and makes it current, while MoveBack and MoveForward only shift the index. Every
 * change, and every read of CurrentItem, writes a trace through the owning PortalWindowForm's
 * DebugOut.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Tallatix.Common.UI.PortalWindow
{
	public class HistoryItem
	{
		private System.Uri _url;
		private PortalWindowMode _windowMode;

		private Browser _browser;

		private bool _navigationSucceeded;
		private bool _noConnectionEntry;

		public HistoryItem(Uri url, PortalWindowMode mode, Browser browser, bool navigationSucceeded, bool noConnectionEntry)
		{
			Url = url;
			WindowMode = mode;
			Browser = browser;
			NavigationSucceeded = navigationSucceeded;
			NoConnectionEntry = noConnectionEntry;
		}

		public Uri Url
		{
			get { return _url; }
			set { _url = value; }
		}

		public PortalWindowMode WindowMode
		{
			get { return _windowMode; }
			set { _windowMode = value; }
		}

		internal Browser Browser
		{
			get { return _browser; }
			set { _browser = value; }
		}

		public bool NavigationSucceeded
		{
			get { return _navigationSucceeded; }
			set { _navigationSucceeded = value; }
		}

		public bool NoConnectionEntry
		{
			get { return _noConnectionEntry; }
			set { _noConnectionEntry = value; }
		}

		/// <summary>
		/// NoConnectionEntry is not part of this dump; base.ToString() contributes the type name.
		/// </summary>
		public override string ToString()
		{
			var debug =
				string.Format(CultureInfo.InvariantCulture, "{0}\nUrl: {1}\nMode: {2}\nBrowser: {3}\nNavigation: {4}",
					base.ToString(), Url, WindowMode, Browser, NavigationSucceeded);
			return debug;
		}
	}

	public class HistoryList
	{
		private int _currentIndex;
		private readonly List<HistoryItem> _collection;
		private readonly PortalWindowForm _portalwindow;

		public HistoryList(PortalWindowForm portalwindow)
		{
			_portalwindow = portalwindow;
			// -1 marks an empty list; otherwise the index points into _collection.
			_currentIndex = -1;
			_collection = new List<HistoryItem>();
		}

		public void Add(HistoryItem item)
		{
			// Truncation happens before the duplicate check, so even a suppressed no-connection
			// entry drops the forward entries. Example: with A, B, C and current 0, adding D
			// leaves A, D with current 1.
			RemoveFollowingCurrent();

			// prevent multiple connection error entries
			if (item.NoConnectionEntry)
			{
				// Only one no-connection entry may exist; if one is already present, the new item
				// is dropped and the current index stays where it was.
				foreach (var listItem in _collection)
				{
					if (listItem.NoConnectionEntry)
					{
						_portalwindow.DebugOut(OutputType.History,string.Format(CultureInfo.InvariantCulture, "Add History Item supressed because NoConnectionEntry already present: \n{0}", DumpHistory()));
						return;
					}
				}
			}

			_collection.Add(item);
			_portalwindow.DebugOut(OutputType.History, string.Format(CultureInfo.InvariantCulture, "Add History Item: \n{0}", DumpHistory()));

			_currentIndex = _collection.Count - 1;
		}

		public void RemoveFollowingCurrent()
		{
			if (_currentIndex < 0)
			{
				return;
			}

			// Example: with 3 entries and current 0 this gives 2, removing indexes 1 and 2; at the
			// last entry it gives 0 and nothing is removed.
			var removeRangeCount = _collection.Count - 1 - _currentIndex;
			if (removeRangeCount > 0)
			{
				_collection.RemoveRange(_currentIndex + 1, removeRangeCount);
			}
		}

		public void Clear()
		{
			_collection.Clear();
			_portalwindow.DebugOut(OutputType.History, string.Format(CultureInfo.InvariantCulture, "Clear History List: \n{0}", DumpHistory()));
			_currentIndex = -1;
		}

		public int Count
		{
			get { return _collection.Count; }
		}

		public HistoryItem InitialItem
		{
			get
			{
				if (_collection.Count == 0)
				{
					return null;
				}

				return _collection[0];
			}
		}

		public string DumpHistory()
		{
			var dump = new StringBuilder();
			var index = 1;
			foreach (var item in _collection)
			{
				dump.Append(string.Format(CultureInfo.InvariantCulture, "{0}: {1}\n", index++, item.Url));
			}
			
			return dump.ToString();
		}

		/// <summary>
		/// Null when the list is empty. Each successful read logs the item, including the reads
		/// done by MoveBack and MoveForward.
		/// </summary>
		public HistoryItem CurrentItem
		{
			get
			{
				if (_currentIndex < 0)
				{
					return null;
				}

				if (_currentIndex >= _collection.Count)
				{
					return null;
				}

				_portalwindow.DebugOut(OutputType.History, string.Format(CultureInfo.InvariantCulture, "CurrentItem: {0}", _collection[_currentIndex].ToString()));
				return _collection[_currentIndex];
			}
		}

		public bool CanMoveBack
		{
			get
			{
				if (_collection.Count == 0)
				{
					return false;
				}

				if (_currentIndex <= 0)
				{
					return false;
				}

				return true;
			}
		}

		public bool CanMoveForward
		{
			get
			{
				if (_collection.Count == 0)
				{
					return false;
				}

				if (_currentIndex < (_collection.Count - 1))
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Throws InvalidOperationException when CanMoveBack is false, so callers check it first;
		/// otherwise returns the new current item.
		/// </summary>
		public HistoryItem MoveBack()
		{
			if (CanMoveBack != true)
			{
				throw new InvalidOperationException("Impossible to move back");
			}

			_currentIndex--;

			return CurrentItem;
		}

		public HistoryItem MoveForward()
		{
			if (CanMoveForward != true)
			{
				throw new InvalidOperationException("Impossible to move forward");
			}

			_currentIndex++;

			return CurrentItem;
		}
	}
}
