/*
 * A borderless, topmost popup listing suggestions for the SuggestBox40 it was created with.
 * Arrow-key methods move the list selection, and UseCurrentItem copies the chosen term into the
 * box. Mouse handlers convert event points to screen coordinates and compare them with the popup's
 * and the box's screen bounds. Inside the popup they select the item under the pointer; over the
 * box they set an I-beam cursor; a press anywhere else hides the popup. Losing activation also
 * hides it, unless the box, the popup or the list has focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tallatix.Common.UI.PortalWindow;

namespace Tallatix.Common.UI.PortalWindow
{
    /// <summary>
    /// Zusammenfassung für SuggestPopup.
    /// </summary>
    internal class SuggestPopup : System.Windows.Forms.Form
    {
        private SuggestBox40 _suggestSearchBox = null;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The mouse handlers hooked in the constructor read positions through the search box or the list, so
		/// the popup depends on the box it was created for.
		/// </summary>
		public SuggestPopupList list;
		private System.Windows.Forms.Panel _contentPanel;

        private SuggestBox40 SuggestSearchBox
        {
            get { return _suggestSearchBox; }
        }

        public SuggestPopup(SuggestBox40 suggestBox)
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung.
            //
            InitializeComponent();

            // Set before the handlers are hooked, because both handlers dereference the search
            // box.
            _suggestSearchBox = suggestBox;

            // Both handlers check whether the sender is the list; for any other sender they
            // convert coordinates through the search box instead.
            list.MouseDown += new MouseEventHandler(List_MouseDown);
            list.MouseMove += new MouseEventHandler(List_MouseMove);
        }

        public void SelectItemAbove()
        {
            // -1 means no selection. Pressing up at index 0 moves to -1 and clears the selection;
            // the next press hides the popup.
            if (list.SelectedIndex > -1)
            {
                list.SelectedIndex -= 1;
            }
            else
            {
                // beim Hochdrücken unterhalb des ersten Items
                // die Liste schließen
                this.Hide();
            }
        }

        public void SelectItemBelow()
        {
            // Stops at the last item. With an empty list the bound is -1, so nothing changes.
            if (list.SelectedIndex < (list.Items.Count - 1))
            {
                list.SelectedIndex += 1;
            }
        }

        public void UseCurrentItem()
        {
            UseCurrentItem(true);
        }

        /// <summary>
        /// The box is focused before its text is set. The caret then goes to the end of the term
        /// with no text selected. With no selection, only the optional hide happens.
        /// </summary>
        public void UseCurrentItem(bool hideList)
        {
            // das ausgewählte Element
            if (list.SelectedIndex >= 0)
            {
                SuggestSearchBox.Focus();
                SuggestSearchBox.Text = ((SuggestItemPair)list.SelectedItem).Term;
                SuggestSearchBox.SelectionStart = SuggestSearchBox.Text.Length;
            }

            if (hideList)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// The screen point is converted to popup client coordinates and tested against each item
        /// rectangle in order. The first match is selected; no match leaves the selection
        /// unchanged.
        /// </summary>
        private void SelectListItem(Point mousePos)
        {
            mousePos = PointToClient(mousePos);
            for (int i = 0; i < list.Items.Count; i++)
            {
                if (list.GetItemRectangle(i).Contains(mousePos.X, mousePos.Y))
                {
                    list.SelectedIndex = i;

                    break;
                }
            }
        }

        #region Events

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            // The popup stays open while the box, the form or the list has focus, so clicking back
            // into the box does not close it.
            if (!SuggestSearchBox.Focused && !Focused && !list.Focused)
            {
                this.Hide();
            }
        }

        #region MouseEvents

        internal void List_MouseDown(object sender, MouseEventArgs e)
        {
            // Event coordinates are converted through the list when it raised the event, otherwise through the search box. A press inside
            // the popup selects the item there and starts a search. A press on the search box
            // leaves the popup open, and anywhere else hides it.
            Rectangle clientRect = new Rectangle(PointToScreen(new Point(0, 0)), this.Size);
            Point mousePosition = (sender == list ? (Control)list : SuggestSearchBox).PointToScreen(new Point(e.X, e.Y));

            if (clientRect.Contains(mousePosition))
            {
                // The item under the pointer is selected before StartSearch is called.
                SelectListItem(mousePosition);
                SuggestSearchBox.StartSearch();
                return;
            }

            clientRect = new Rectangle(SuggestSearchBox.PointToScreen(new Point(0, 0)), SuggestSearchBox.Size);

            if (!clientRect.Contains(mousePosition))
            {
                this.Hide();
            }
        }

        internal void List_MouseMove(object sender, MouseEventArgs e)
        {
            // Same bounds tests as the mouse-down handler, used here only for hover selection and
            // the cursor shape.
            Rectangle clientRect = new Rectangle(PointToScreen(new Point(0, 0)), this.Size);
            Point mousePosition = (sender == list ? (Control)list : SuggestSearchBox).PointToScreen(new Point(e.X, e.Y));

            if (clientRect.Contains(mousePosition))
            {
                SuggestSearchBox.Cursor = Cursors.Default;
                SelectListItem(mousePosition);
                return;
            }

            clientRect = new Rectangle(SuggestSearchBox.PointToScreen(new Point(0, 0)), SuggestSearchBox.Size);

            if (clientRect.Contains(mousePosition))
            {
                // The I-beam shows text entry over the box. Positions outside both the popup and
                // the box fall through to the default cursor below.
                SuggestSearchBox.Cursor = Cursors.IBeam; 
                return;
            }

            SuggestSearchBox.Cursor = Cursors.Default;
        }
        #endregion
        #endregion
        #region Dispose
        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
		{
			this._contentPanel = new System.Windows.Forms.Panel();
			this.list = new Tallatix.Common.UI.PortalWindow.SuggestPopupList();
			this._contentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _contentPanel
			// 
			this._contentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._contentPanel.Controls.Add(this.list);
			this._contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._contentPanel.Location = new System.Drawing.Point(0, 0);
			this._contentPanel.Margin = new System.Windows.Forms.Padding(0);
			this._contentPanel.Name = "_contentPanel";
			this._contentPanel.Size = new System.Drawing.Size(211, 197);
			this._contentPanel.TabIndex = 2;
			// 
			// list
			// 
			this.list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.list.Dock = System.Windows.Forms.DockStyle.Fill;
			this.list.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.list.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.list.ForeColor = System.Drawing.Color.MediumBlue;
			this.list.FormattingEnabled = true;
			this.list.HitsMaxWidth = 0F;
			this.list.ItemHeight = 20;
			this.list.Location = new System.Drawing.Point(0, 0);
			this.list.Margin = new System.Windows.Forms.Padding(0);
			this.list.Name = "list";
			this.list.Size = new System.Drawing.Size(209, 195);
			this.list.TabIndex = 0;
			// 
			// SuggestPopup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(211, 197);
			this.Controls.Add(this._contentPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SuggestPopup";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "SuggestPopup";
			this.TopMost = true;
			this._contentPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion
    }
}
