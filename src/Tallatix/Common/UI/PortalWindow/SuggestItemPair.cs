/*
 * Holds one suggestion term with its hit count and a settable tooltip flag. ToString renders "term
 * (hits)": for example, "tax" with 12 hits gives "tax (12)", and the default constructor gives "
 * (0)".
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Tallatix.Common.UI.PortalWindow
{
	class SuggestItemPair
	{
		private string _term;
		private int _hits;

		public SuggestItemPair()
			: this(null, 0)
		{
		}
		public SuggestItemPair(string term, int hits)
		{
			_term = term;
			_hits = hits;
		}
		public string Term
		{
			get { return _term; }	
		}
		public int Hits
		{
			get { return _hits; }
		}

		/// <summary>
		/// False unless a caller sets it; nothing in this class reads it.
		/// </summary>
		private bool _IsToolTipNeeded = false;
		public bool IsToolTipNeeded
		{
			get { return _IsToolTipNeeded; }
			set { _IsToolTipNeeded = value; }
		}
		public override string ToString()
		{
			return String.Format("{0} ({1})", Term, Hits);
		}
	}
}
