/*
 * Draws a flat dark button with an optional icon and text at fixed, DPI-scaled offsets instead of
 * the stock button look. Setting Image keeps the given bitmap plus a half-transparent copy, and
 * Enabled swaps between the two and between white and silver text. A hover background is assembled
 * from left, middle and right resource pieces on resize and kept in _mouseOverBackgroundImage.
 * Mouse enter, mouse leave and Selected only put that bitmap into base.BackgroundImage or clear
 * it, and OnPaint uses that as a flag to decide whether to draw it. Relocate moves the button to a
 * per-mode point taken from an optional map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Tallatix.Common.HighDPI;
using Tallatix.Common.UI.PortalWindow.Properties;

namespace Tallatix.Common.UI.PortalWindow
{
    class PortalWindowButton : Button
    {
        #region Private constants and enums
        /// <summary>
        /// Scaled once per instance at construction; painting and the hover bitmap use this height
        /// rather than the control's current Height.
        /// </summary>
        private readonly int _buttonHeight = HighDPIHelper.GetInstance().ScaleY(32);
        private readonly int _textTop = HighDPIHelper.GetInstance().ScaleY(13);
        /// <summary>
        /// The (ScaleX(20) - 20) / 2 term is half the growth of a 20-unit slot: if ScaleX(20)
        /// returns 30 it is 5, and if ScaleX(34) returns 51 the text then starts at 51 - 5 = 46.
        /// Icons are drawn at their own pixel size, so the icon offsets add this amount and the
        /// text start subtracts it. When the scale functions return their input, the term is 0.
        /// </summary>
        private readonly int _textLeftWithImage = HighDPIHelper.GetInstance().ScaleX(34) - (HighDPIHelper.GetInstance().ScaleX(20) - 20) / 2;
        private readonly int _textLeftWithoutImage = HighDPIHelper.GetInstance().ScaleX(5);
        /// <summary>
        /// The same centring term, applied vertically against a 30-unit slot.
        /// </summary>
        private readonly int _imageTop = HighDPIHelper.GetInstance().ScaleY(4) + (HighDPIHelper.GetInstance().ScaleY(30) - 30) / 2;
        private readonly int _imageLeftWithText = HighDPIHelper.GetInstance().ScaleX(8) + (HighDPIHelper.GetInstance().ScaleX(20) - 20) / 2;
        private readonly int _imageLeftWithoutText = HighDPIHelper.GetInstance().ScaleX(5) + (HighDPIHelper.GetInstance().ScaleX(20) - 20) / 2;
        #endregion

        #region Public constructors
        public PortalWindowButton() : this(null) { }

        /// <summary>
        /// locations may be null, in which case Relocate leaves the button where it is.
        /// </summary>
        public PortalWindowButton(Dictionary<PortalWindowMode, Point> locations)
        {
            SuspendLayout();
            ForeColor = Color.White;
            Size = new Size(HighDPIHelper.GetInstance().ScaleX(40), _buttonHeight);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
            ResumeLayout(false);

            _locations = locations;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The setter drops every value, so outside code cannot set a background; the class itself
        /// writes base.BackgroundImage to mark the hover or selected state.
        /// </summary>
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { }
        }

        /// <summary>
        /// Hides Button.Image. The value is cast to Bitmap, and a 50% opacity copy is made here so
        /// Enabled can switch images without rebuilding them. Setting null makes both stored
        /// bitmaps null.
        /// </summary>
        public new Image Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
                _enabledIconImage = (Bitmap)value;
                _disabledIconImage = GetImageWithOpacity(_enabledIconImage, 50);
            }
        }

        /// <summary>
        /// Hides Button.Enabled and keeps its own copy in _isEnabled, which starts true. Setting it
        /// also enables or disables the base control, picks the text colour, and puts the matching
        /// bitmap into base.Image; setting Image afterwards puts the full-opacity bitmap back
        /// whatever the state.
        /// </summary>
        public new bool Enabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                base.Enabled = value;
                if (_isEnabled)
                {
                    ForeColor = Color.White;
                    base.Image = _enabledIconImage;
                }
                else
                {
                    ForeColor = Color.Silver;
                    base.Image = _disabledIconImage;
                }
            }
        }
        #endregion

        #region Protected methods
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // A selected button already shows the background, and a disabled one does not get it
            // on hover.
            if (!Selected && Enabled)
                base.BackgroundImage = _mouseOverBackgroundImage;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears the background even on a disabled button, but keeps it while selected so the
            // selection stays visible.
            if (!Selected)
                base.BackgroundImage = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            // The hover bitmap is sized from the current Width, so it is rebuilt whenever the size
            // changes.
            base.OnResize(e);
            UpdateBackgroundImage();
        }

        /// <summary>
        /// Replaces the base painting entirely; the order matters because each layer is drawn over
        /// the previous one: fill and hover background, then icon, then text.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            DrawBackground(pevent.Graphics);
            DrawImage(pevent.Graphics);
            DrawText(pevent.Graphics);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The flag is stored even while disabled, but the background only changes when enabled;
        /// enabling the button later does not reapply it.
        /// </summary>
        public bool Selected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                if (!Enabled) return;

                if (value)
                    base.BackgroundImage = _mouseOverBackgroundImage;
                else
                    base.BackgroundImage = null;
            }
        }

        public Dictionary<PortalWindowMode, Point> Locations
        {
            set { _locations = value; }
        }

        public bool ShowBackgroundOnHover
        {
            get { return _showBackgroundOnHover; }
            set { _showBackgroundOnHover = value; }
        }

        /// <summary>
        /// Does nothing for a null map or for a mode with no entry.
        /// </summary>
        public void Relocate(PortalWindowMode mode)
        {
            if (_locations != null && _locations.ContainsKey(mode))
                Location = _locations[mode];
        }
        #endregion

        #region Private methods

        private void DrawText(Graphics graphics)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                // The left edge depends on whether an icon is set; the top is fixed and not
                // centred on the control height.
                if (Image != null)
                    graphics.DrawString(Text, Font, new SolidBrush(ForeColor), new Point(_textLeftWithImage, _textTop));
                else
                    graphics.DrawString(Text, Font, new SolidBrush(ForeColor), new Point(_textLeftWithoutImage, _textTop));
            }
        }

        private void DrawImage(Graphics graphics)
        {
            if (Image != null)
            {
                Rectangle imageRectangle;
                // The rectangle takes its size from the bitmap matching the state, while the
                // bitmap drawn is whatever base.Image currently holds.
                if (Enabled)
                    imageRectangle = GetImageRectangle(_enabledIconImage);
                else
                    imageRectangle = GetImageRectangle(_disabledIconImage);

                graphics.DrawImage(Image, imageRectangle);
            }
        }

        private void DrawBackground(Graphics graphics)
        {
            // Fills a fixed dark grey only down to _buttonHeight, not the full control height.
            graphics.FillRectangle(new SolidBrush(Color.FromArgb(64, 65, 70)),
                0,
                0,
                Size.Width,
                _buttonHeight);

            // base.BackgroundImage serves only as an on/off flag; the stored hover bitmap is drawn
            // unscaled at the origin. With ShowBackgroundOnHover false it is hidden for both hover
            // and selection.
            if (base.BackgroundImage != null && ShowBackgroundOnHover)
            {
                graphics.DrawImageUnscaled(_mouseOverBackgroundImage, 0, 0);
            }
        }

        /// <summary>
        /// Width and height come from the bitmap, so the icon is drawn at its pixel size; only the
        /// left edge depends on whether Text is empty.
        /// </summary>
        private Rectangle GetImageRectangle(Bitmap image)
        {
            Rectangle imageRectangle;
            if (!string.IsNullOrEmpty(Text))
            {
                imageRectangle = new Rectangle(
                                        _imageLeftWithText,
                                        _imageTop,
                                        image.Width,
                                        image.Height);
            }
            else
            {
                imageRectangle = new Rectangle(
                                        _imageLeftWithoutText,
                                        _imageTop,
                                        image.Width,
                                        image.Height);
            }
            return imageRectangle;
        }

        private void UpdateBackgroundImage()
        {
            // Each call creates a new bitmap and replaces the stored one.
            _mouseOverBackgroundImage = new Bitmap(Size.Width, _buttonHeight);
            Bitmap backgroundPartLeft = Resources.PortalButtonBackgroundLeft;
            Bitmap backgroundPartRight = Resources.PortalButtonBackgroundRight;
            Bitmap backgroundPartMiddle = Resources.PortalButtonBackgroundCenter;

            Graphics graphicsBackgroundImage = Graphics.FromImage(_mouseOverBackgroundImage);

            // Left and right:
            graphicsBackgroundImage.DrawImage(backgroundPartLeft, 0, 0, backgroundPartLeft.Width, _buttonHeight);
            // The right piece sits flush with the right edge; its width is kept and only its
            // height is stretched to _buttonHeight.
            graphicsBackgroundImage.DrawImage(
                backgroundPartRight,
                Size.Width - backgroundPartRight.Width, 0,
                backgroundPartRight.Width, _buttonHeight);

            // Middle
            Rectangle imageToRepeat = new Rectangle(backgroundPartLeft.Width, 0, Size.Width - backgroundPartLeft.Width - backgroundPartRight.Width, _buttonHeight);
            // The middle piece is first stretched to the button height in middleSource, then tiled
            // across the gap between the two ends. For example, with a 60-pixel width and 6-pixel
            // end pieces, a 48-pixel gap is filled with repeated copies.
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetWrapMode(WrapMode.Tile);
                using (var middleSource = new Bitmap(backgroundPartMiddle.Width, _buttonHeight))
                {
                    using (var tempGraphics = Graphics.FromImage(middleSource))
                    {
                        tempGraphics.DrawImage(backgroundPartMiddle, 0, 0, middleSource.Width, middleSource.Height);
                        using (var brush = new TextureBrush(
                            middleSource,
                            new Rectangle(0, 0, middleSource.Width, middleSource.Height),
                            attributes))
                        {
                            // Moves the tile origin to the gap's left edge so the first tile
                            // starts whole there instead of at the bitmap origin.
                            brush.TranslateTransform(imageToRepeat.Left, imageToRepeat.Top);
                            graphicsBackgroundImage.FillRectangle(brush, imageToRepeat);
                        }
                    }
                }
            }
        }

        private static Bitmap GetImageWithOpacity(Bitmap image, int opacity)
        {
            // A null input gives null, so clearing Image also clears the disabled copy.
            if (image == null) return null;

            Bitmap bitmapWithOpacity = new Bitmap(image.Width, image.Height);
            Graphics graphics = Graphics.FromImage(bitmapWithOpacity);
            ColorMatrix colorMatrix = new ColorMatrix();
            // Matrix33 scales the alpha channel: 50 gives 0.5, halving each pixel's opacity while
            // the colours stay the same.
            colorMatrix.Matrix33 = opacity / 100f;
            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            graphics.DrawImage(
                image,
                new Rectangle(0, 0, bitmapWithOpacity.Width, bitmapWithOpacity.Height),
                0, 0,
                image.Width, image.Height,
                GraphicsUnit.Pixel,
                attributes);

            graphics.Dispose();
            return bitmapWithOpacity;
        }
        #endregion

        #region Private fields and others
        private IContainer components;

        private Bitmap _mouseOverBackgroundImage;
        private Bitmap _enabledIconImage;
        private Bitmap _disabledIconImage;
        private bool _isSelected;
        private bool _isEnabled = true;
        private Dictionary<PortalWindowMode, Point> _locations;
        private bool _showBackgroundOnHover = true;
        #endregion
    }
}
