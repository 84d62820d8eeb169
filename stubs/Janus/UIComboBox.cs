// Stand-in for Janus Systems' WinForms edit controls (Janus.Windows.EditControls), which can't be had here: built on WinForms' ComboBox.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
	/// <summary>A combo box of items with a text and a value; SelectedValue selects by value.</summary>
	public class UIComboBox : ComboBox
	{
		public UIComboBox()
		{
			Items = new UIComboBoxItemCollection(this);
		}

		public new UIComboBoxItemCollection Items { get; }

		public ComboStyle ComboStyle
		{
			get { return DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; }
			set { DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
		}

		/// <summary>
		/// The value of the selected item; set, it selects the first item with an equal value. A value without its item
		/// selects none and is kept: the item is selected when it is added (until another item is selected).
		/// </summary>
		public new object SelectedValue
		{
			get { return (SelectedItem as UIComboBoxItem)?.Value; }
			set
			{
				int index = base.Items.Cast<UIComboBoxItem>().ToList().FindIndex(i => Equals(i.Value, value));
				Pending = index < 0 ? value : null;
				SelectedIndex = index;
			}
		}

		internal object Pending { get; private set; }

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndex >= 0)
				Pending = null;
			base.OnSelectedIndexChanged(e);
			OnSelectedValueChanged(e);
		}
	}
}
