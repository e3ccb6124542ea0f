namespace Zaldaren.Windows.Forms.Metro
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Zaldaren.Resources;

    /// <summary>
    /// <see cref="MetroButton"/> with an optional dark, flat "credits" style. The icon and the label
    /// are centered together as one group, with a fixed gap between them.
    /// </summary>
    public class NovaMetroButton : MetroButton
    {
        private const int IconGap = 8;
        /// <summary>
        /// The hover and pressed variants reuse the base color's digits with a leading alpha byte.
        /// </summary>
        private static readonly Color NovaBackground = ColorTranslator.FromHtml("#080808");
        private static readonly Color NovaBackgroundHover = ColorTranslator.FromHtml("#CC080808");
        private static readonly Color NovaBackgroundPressed = ColorTranslator.FromHtml("#80080808");
        private bool showsNovaCredits;
        private int? labelWidth;

        /// <summary>
        /// When set, the button is filled with the dark Nova colors, shows the shared Nova icon in its
        /// <see cref="MetroButton.Image"/> and grows to the left to make room for that icon.
        /// Default false.
        /// </summary>
        public bool ShowsNovaCredits
        {
            get { return showsNovaCredits; }
            set
            {
                if (showsNovaCredits == value)
                    return;
                showsNovaCredits = value;
                // GetTextRectangle and ReserveRoomForIcon both test Image to decide whether the
                // icon is present.
                Image = value ? StockResources.GetSharedImage(StockImages.Nova14x14) : null;
                ReserveRoomForIcon();
                Invalidate();
            }
        }

        protected override Color FillColor
        {
            get
            {
                if (!ShowsNovaCredits || !Enabled)
                    return base.FillColor;
                // Pressed wins over hover. A disabled button keeps the base colors.
                return (Down || MouseIsPressed) ? NovaBackgroundPressed
                    : (MouseIsOver ? NovaBackgroundHover : NovaBackground);
            }
        }

        protected override Rectangle GetImageRectangle(Graphics g, Rectangle bounds, int imageWidth, int imageHeight)
        {
            if (imageWidth <= 0 && imageHeight <= 0)
                return Rectangle.Empty;
            return new Rectangle(GroupLeft(g, imageWidth), centerY(imageHeight), imageWidth, imageHeight);
        }

        // The text is positioned immediately after the icon.
        protected override Rectangle GetTextRectangle(Graphics g, Rectangle defaultBounds)
        {
            if (Image == null)
                return base.GetTextRectangle(g, defaultBounds);
            var left = GroupLeft(g, Image.Width) + Image.Width + IconGap;
            var width = TextWidth(g);
            return new Rectangle(left, defaultBounds.Y, width, defaultBounds.Height);
        }

        /// <summary>
        /// Sets the width to the original width plus the icon and its gap, keeping the right edge in place.
        /// </summary>
        private void ReserveRoomForIcon()
        {
            // The width before the first toggle is remembered once, so turning the credits off
            // restores it exactly.
            if (!labelWidth.HasValue)
                labelWidth = Width;
            var requiredWidth = labelWidth.Value + (Image == null ? 0 : Image.Width + IconGap);
            // The button grows leftward. A 100-pixel button with a 16-pixel icon becomes 124 wide,
            // and its right edge does not move.
            SetBounds(Right - requiredWidth, Top, requiredWidth, Height);
        }

        private int GroupLeft(Graphics g, int imageWidth)
        {
            var groupWidth = imageWidth + IconGap + TextWidth(g);
            // Centres icon, gap and text as one group, and a group wider than the client area
            // starts at the left edge. Example: width 120 and a 16 + 8 + 60 group give 18.
            return Math.Max(ClientRectangle.Left, ClientRectangle.Left + (ClientRectangle.Width - groupWidth) / 2);
        }

        private int TextWidth(Graphics g)
            => (int)Math.Ceiling(MeasureText(g, ClientRectangle).Width);
    }
}
