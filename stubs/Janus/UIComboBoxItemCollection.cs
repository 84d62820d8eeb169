// Stand-in for Janus Systems' WinForms edit controls (Janus.Windows.EditControls), which can't be had here: built on WinForms' ComboBox.
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
	public class UIComboBoxItemCollection
	{
		private readonly ComboBox _box;

		internal UIComboBoxItemCollection(ComboBox box)
		{
			_box = box;
		}

		public int Count => _box.Items.Count;

		public UIComboBoxItem this[int index] => (UIComboBoxItem)_box.Items[index];

		public UIComboBoxItem Add(string text, object value)
		{
			var item = new UIComboBoxItem(text, value);
			_box.Items.Add(item);
			// a value set before its item existed selects it now
			if (_box is UIComboBox combo && combo.Pending != null && Equals(combo.Pending, value))
				combo.SelectedValue = value;
			return item;
		}

		/// <summary>Whether an item has this text.</summary>
		public bool Contains(string text) => _box.Items.Cast<UIComboBoxItem>().Any(i => i.Text == text);

		public void Clear() => _box.Items.Clear();
	}
}
