/*
 * An owner-drawn list box for the suggestion popup. Each row shows a term on the left, trimmed
 * with an ellipsis, and its hit count in parentheses on the right. The owner sets HitsMaxWidth to
 * reserve room for the widest count. When a selected row is drawn, the list records whether its
 * term was cut, and the mouse-move handler then shows the full term as a tooltip.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tallatix.Common.UI.PortalWindow
{
    public class SuggestPopupList : ListBox
    {
        private StringFormat _drawStringFormat;
        private System.Windows.Forms.ToolTip _toolTip;
        private IContainer components;
        private float _hitsMaxWidth;

        public SuggestPopupList()
        {
            InitializeComponent();
            _drawStringFormat = new StringFormat();
            _drawStringFormat.Trimming = StringTrimming.EllipsisCharacter;
        }

        /// <summary>
        /// Uses the selected item rather than the one under the mouse; that item's flag is set only
        /// when it is drawn selected.
        /// </summary>
        private void SuggestPopupList_MouseMove(object sender, MouseEventArgs e)
        {
            SuggestItemPair item = (SuggestItemPair) SelectedItem;
            if(item != null && item.IsToolTipNeeded)
            {
                _toolTip.SetToolTip(this, item.Term);
                _toolTip.ShowAlways = true;
            }
            else
            {
                _toolTip.ShowAlways = false;
            }
        }

        public float HitsMaxWidth
        {
            get { return _hitsMaxWidth; }
            set { _hitsMaxWidth = value; }
        }

        /// <summary>
        /// Runs because InitializeComponent sets DrawMode to OwnerDrawFixed.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (Disposing)
                return;
            // Ignores indices outside Items, such as -1.
            if (e.Index < 0 || e.Index >= this.Items.Count)
                return;

            SuggestItemPair item = (SuggestItemPair)Items[e.Index];
            string hits = "(" + item.Hits + ")";
            string term = item.Term;
            // The term gets the row width minus HitsMaxWidth, so a 150-pixel row with HitsMaxWidth
            // 30 leaves 120 pixels for the term.
            RectangleF termRect = new RectangleF(e.Bounds.Location, 
                new SizeF(e.Bounds.Width - HitsMaxWidth, e.Bounds.Size.Height));
                                               
            // if selected: highlight background
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.LightGray), e.Bounds);
                // The tooltip flag is updated only here, when the term's measured width exceeds
                // its rectangle.
                item.IsToolTipNeeded = termRect.Width < e.Graphics.MeasureString(term, e.Font).Width;
            }
            else
                e.DrawBackground();
            
            // draw the term
            e.Graphics.DrawString(term, e.Font, new SolidBrush(ForeColor), termRect, _drawStringFormat);
            
            // draw the hits-string
            SizeF hitsSize = e.Graphics.MeasureString(hits, e.Font);
            // The hits text is right-aligned using its own measured width, taken from the row's
            // width.
            RectangleF hitsRect = new RectangleF(
                new PointF(e.Bounds.Width - hitsSize.Width, e.Bounds.Location.Y), 
                new SizeF(hitsSize.Width, e.Bounds.Height));
            e.Graphics.DrawString(hits, e.Font, new SolidBrush(ForeColor),
                                            hitsRect, StringFormat.GenericDefault);                      
        }

        // ReSharper disable InconsistentNaming
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SuggestPopupList
            //             
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.MouseMove += this.SuggestPopupList_MouseMove;
            this.ResumeLayout(false);        
        }
        // ReSharper restore InconsistentNaming

    }
}
