using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Tallatix.WizardFramework
{
	/// <summary>
	/// A wizard dialog: shows one page at a time with the buttons Zurück, Weiter, Fertig stellen, Abbrechen and
	/// Hilfe below it. Weiter and Zurück move between the added pages; Fertig stellen is offered on the last
	/// page and closes the form with OK, Abbrechen closes it with Cancel.
	/// </summary>
	public class WizardFormDPI : Form
	{
		private readonly List<HeaderWizardPage> _pages = new List<HeaderWizardPage>();

		private readonly Panel _pagePanel;

		private readonly Dictionary<Buttons, Button> _buttons = new Dictionary<Buttons, Button>();

		private int _selectedIndex = -1;

		public WizardFormDPI()
		{
			_pagePanel = new Panel { Dock = DockStyle.Fill, Name = "panelPages" };
			var buttonPanel = new FlowLayoutPanel
			{
				Dock = DockStyle.Bottom,
				FlowDirection = FlowDirection.RightToLeft,
				Height = 48,
				Padding = new Padding(8),
				Name = "panelButtons"
			};
			// Right to left: Hilfe is the rightmost button, Zurück the leftmost.
			AddButton(buttonPanel, Buttons.BtnHelp, "Hilfe", "btnHelp");
			AddButton(buttonPanel, Buttons.BtnCancel, "Abbrechen", "btnCancel");
			AddButton(buttonPanel, Buttons.BtnFinish, "Fertig stellen", "btnFinish");
			AddButton(buttonPanel, Buttons.BtnNext, "Weiter >", "btnNext");
			AddButton(buttonPanel, Buttons.BtnBack, "< Zurück", "btnBack");
			_buttons[Buttons.BtnBack].Click += (s, e) => Select(_selectedIndex - 1);
			_buttons[Buttons.BtnNext].Click += (s, e) => Select(_selectedIndex + 1);
			_buttons[Buttons.BtnFinish].Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
			_buttons[Buttons.BtnCancel].Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
			Controls.Add(_pagePanel);
			Controls.Add(buttonPanel);
			StartPosition = FormStartPosition.CenterParent;
		}

		private void AddButton(Control parent, Buttons id, string text, string name)
		{
			var button = new Button { Text = text, Name = name, AutoSize = true, MinimumSize = new Size(110, 30) };
			_buttons[id] = button;
			parent.Controls.Add(button);
		}

		/// <summary>
		/// The layout of the pages.
		/// </summary>
		public Mode Mode { get; set; }

		/// <summary>
		/// The added pages, in their order.
		/// </summary>
		public IList<HeaderWizardPage> Pages
		{
			get { return _pages.AsReadOnly(); }
		}

		/// <summary>
		/// The index of the page shown, -1 before the first Select.
		/// </summary>
		public int SelectedIndex
		{
			get { return _selectedIndex; }
		}

		public void SetButtonVisibility(Buttons buttons, bool isVisible)
		{
			foreach (KeyValuePair<Buttons, Button> button in _buttons)
			{
				if ((buttons & button.Key) != 0)
				{
					button.Value.Visible = isVisible;
				}
			}
		}

		public void SetButtonState(Buttons buttons, bool disabled)
		{
			foreach (KeyValuePair<Buttons, Button> button in _buttons)
			{
				if ((buttons & button.Key) != 0)
				{
					button.Value.Enabled = !disabled;
				}
			}
		}

		/// <summary>
		/// Adds a page at the end.
		/// </summary>
		public void Add(string title, HeaderWizardPage page)
		{
			page.Title = title;
			page.Wizard = this;
			page.Visible = false;
			page.Dock = DockStyle.Fill;
			_pages.Add(page);
			_pagePanel.Controls.Add(page);
		}

		/// <summary>
		/// Shows the page of the given index. Back is enabled from the second page on, Next up to the last but
		/// one page, Finish on the last page; the page may change that when it is shown.
		/// </summary>
		public void Select(int index)
		{
			if (index < 0 || index >= _pages.Count)
			{
				return;
			}
			if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
			{
				_pages[_selectedIndex].Visible = false;
			}
			_selectedIndex = index;
			bool last = index == _pages.Count - 1;
			SetButtonState(Buttons.BtnBack, disabled: index == 0);
			SetButtonState(Buttons.BtnNext, disabled: last);
			SetButtonState(Buttons.BtnFinish, disabled: !last);
			SetButtonState(Buttons.BtnCancel, disabled: false);
			HeaderWizardPage page = _pages[index];
			page.Visible = true;
			page.OnPageActivated();
		}

		/// <summary>
		/// Scales the form and its pages from their design resolution to the resolution of the screen.
		/// </summary>
		public void PerformDPIAdaption()
		{
			PerformAutoScale();
		}
	}
}
