/*
 * A menu item base class that draws its text shifted right past an icon column, plus an optional
 * image, a group separator, a submenu arrow and a rounded badge holding BadgeText at the right
 * edge. DrawForeground paints in this order: separator, text, image, then arrow and divider. The
 * text goes through the overridable DrawText, which also paints the badge. Subclasses change the
 * badge colours through two virtual properties and reuse the protected size constants. A hot item
 * paints its badge white with black text instead of those colours.
 */
using Zaldaren.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon
{
    using Zaldaren.Ribbon.Items.Containers;
    using Zaldaren.Ribbon.Items.Menuing;
    using Zaldaren.Ribbon.Rendering;
    using Zaldaren.Ribbon;

    public class RibbonLocalizationMenuItem : RibbonMenuItem
    {
        public string BadgeText { get; set; }

        protected virtual Color BadgeBackgroundColor => BadgeBlue;

        protected virtual Color BadgeTextColor => Blue800;

        public RibbonLocalizationMenuItem(ICommand command, string groupName = null)
            : base(command, groupName, false)
        {
        }

        public RibbonLocalizationMenuItem()
        {
        }

        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // The text area starts LeftMargin + GapBetweenIconAndText = 22 pixels in and is 22
            // pixels narrower. The textFormat argument is ignored in favour of
            // StandardNearsideText.
            Rectangle r = new(
                bounds.X + LeftMargin + GapBetweenIconAndText, // move right for the icon
                bounds.Y,
                bounds.Width - LeftMargin - GapBetweenIconAndText, // shorten by the icon size
                bounds.Height);

            context.Renderer.DrawText(context, r, text, font, context.StandardNearsideText, state, color);

            // draw the pending changes indicator on the right
            if (!string.IsNullOrEmpty(BadgeText))
            {
                context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                // The 24x20 badge is right-aligned and vertically centred; for bounds at (0, 0) of
                // size 200x34, it starts at (176, 7).
                Point point = new(bounds.X + bounds.Width - PendingChangesIconSize.Width, bounds.Y + (bounds.Height - PendingChangesIconSize.Height) / 2);
                PaintPendingChangesIcon(context.Graphics, point, font, BadgeText, hot, BadgeBackgroundColor, BadgeTextColor);
            }
        }

        protected override void DrawForeground(RenderingContext context)
        {
            var drawState = DrawState.None;

            // Mark this item as disabled if necessary
            if (!this.Enabled)
                drawState |= DrawState.Disabled;

            // Paint the "new group" separator
            if (this.NewGroup)
            {
                Rectangle groupRect = this.Bounds;
                // The separator is a 3-pixel strip just above the item, clear of its top margin.
                // It starts after the icon column, 10 + 37 = 47 pixels in.
                groupRect.Y = this.Bounds.Y - this.Margin.Top - 3;
                groupRect.Height = 3;
                groupRect.X = this.Bounds.X + LeftMargin + IconSize.Width;
                groupRect.Width = this.Bounds.Width - LeftMargin - IconSize.Width;
                DrawSeparator(context, groupRect);
            }

            // Draw the text
            Color color = (this.UseForeColor) ? this.ForeColor : context.Renderer.ColorTable.PopupText;
            // Text is drawn inside BoundsWithoutPadding, while the image and arrow below use the
            // full Bounds.
            DrawText(context, this.BoundsWithoutPadding, this.Text, this.Font, context.StandardNearsideText, drawState, color);

            // Draw the image
            Image image = this.Image;

            if (image != null)
            {
                // The image sits LeftMargin pixels in and is vertically centred. Right-to-left
                // mirrors it so its right edge sits LeftMargin pixels from Bounds.Right.
                Rectangle imageRect = new Rectangle(
                    this.Bounds.X + LeftMargin,
                    this.Bounds.Y + this.Bounds.Height / 2 - image.Height / 2,
                    image.Width,
                    image.Height);

                if (RightToLeft)
                {
                    imageRect.X = this.Bounds.Right - (image.Width + LeftMargin);
                }

                // Grow the image rect by 2 pixels on each side for the highlight
                if (this.Checked)
                {
                    // The rectangle is grown by 2 pixels per side for the highlight, then shrunk
                    // back so the image itself is drawn at its normal size.
                    imageRect.Inflate(2, 2);
                    context.Renderer.DrawStandaloneHighlight(
                        context, imageRect, 0.5, 0d, drawState);
                    imageRect.Inflate(-2, -2);
                }
                context.Renderer.DrawImage(context, imageRect, image, drawState);
            }

            // Draw the submenu indicator
            if (this.ShowSubMenuIndicator)
            {
                // draw arrow
                Point[] arrow = new Point[3];
                Rectangle arrowRect = this.Bounds;
                // The arrow's top is 5 pixels above the vertical middle; its three points span 8
                // pixels down and 4 pixels across.
                arrowRect.Y += arrowRect.Height / 2;
                arrowRect.Y -= 5;

                if (RightToLeft)
                {
                    // Right-to-left, the arrow sits 12 pixels in from the left and points left;
                    // otherwise it sits 12 pixels in from the right and points right.
                    arrowRect.X = arrowRect.X + RibbonLocalizationMenuItem.GapBetweenIconAndText;
                    arrow[0] = new Point(arrowRect.X, arrowRect.Y);
                    arrow[1] = new Point(arrowRect.X, arrowRect.Y + 8);
                    arrow[2] = new Point(arrowRect.X - 4, arrowRect.Y + 4);
                }
                else
                {
                    arrowRect.X = arrowRect.Right - RibbonLocalizationMenuItem.GapBetweenIconAndText;
                    arrow[0] = new Point(arrowRect.X, arrowRect.Y);
                    arrow[1] = new Point(arrowRect.X + 4, arrowRect.Y + 4);
                    arrow[2] = new Point(arrowRect.X, arrowRect.Y + 8);
                }

                // Disabled items draw the arrow with ControlDark.
                Brush arrowBrush = (Enabled) ? SystemBrushes.ControlText : SystemBrushes.ControlDark;
                context.Graphics.FillPolygon(arrowBrush, arrow);

                // draw double line for enableparentactivation items on hover
                if (this.EnableParentActivation && Hot)
                {
                    // The divider runs along the left edge of DropDownArrowBounds, or its right
                    // edge when right-to-left. It is drawn as a highlight line with a shadow line
                    // one pixel beside it.
                    int dividerX = (RightToLeft) ? this.DropDownArrowBounds.Right : this.DropDownArrowBounds.X;

                    using (Pen p = context.Renderer.CreateHighlightPen())
                    {
                        context.Graphics.DrawLine(p, dividerX, this.Bounds.Y, dividerX, this.Bounds.Bottom - 1);
                    }

                    using (Pen p = context.Renderer.CreateShadowPen())
                    {
                        context.Graphics.DrawLine(p, dividerX + 1, this.Bounds.Y, dividerX + 1, this.Bounds.Bottom - 1);
                    }
                }
            }
        }

        protected override void DrawSeparator(RenderingContext context, Rectangle bounds)
        {
            // Draws one horizontal line through the middle of the strip, ending at Right - 1 so it
            // stays inside the rectangle.
            int middle = bounds.Y + bounds.Height / 2;
            Point start = new(bounds.Left, middle);
            Point end = new(bounds.Right - 1, middle);
            context.Renderer.DrawMenuSeparator(context, start, end);
        }

        private static readonly Color Blue800 = ColorTranslator.FromHtml("#005492");
        private static readonly Color BadgeBlue = ColorTranslator.FromHtml("#F3F9FD");
        private static readonly Size PendingChangesIconSize = new(24, 20);
        /// <summary>
        /// Protected so that subclasses can size and place their own icon in the same column and
        /// include it in measurement.
        /// </summary>
        protected static readonly Size IconSize = new(37, 32);

        protected const int IconMargin = 1;
        protected const int IconCornerRadius = 4;
        protected const int GapBetweenIconAndText = 12;
        protected const int LeftMargin = 10;

        private static void PaintPendingChangesIcon(Graphics graphics, Point point, Font font, string cultureCode, bool isHot, Color badgeBackgroundColor, Color badgeTextColor)
        {
            var rect = new Rectangle(point, PendingChangesIconSize);
            // The hot state overrides the supplied colours with a white background and black text.
            var backColor = isHot ? Color.White : badgeBackgroundColor;
            var foreColor = isHot ? Color.Black : badgeTextColor;

            using var brush = new SolidBrush(backColor);
            using var pen = new Pen(backColor);

            // The same colour fills and outlines the rounded rectangle, so no separate border line
            // shows.
            BorderPanel.PaintBorderedBackground(graphics, rect, IconCornerRadius, brush, pen);

            var size = gdi32.CalcTextSize(graphics, cultureCode, font);

            // Centres the text in the badge with integer division; for example, text measuring
            // 12x13 in the 24x20 badge starts 6 pixels right and 3 pixels down.
            point.Offset((rect.Width - size.Width) / 2, (rect.Height - size.Height) / 2);
            gdi32.DrawText(graphics, cultureCode, font, point, foreColor, TextFormatFlags.Default);
        }
    }
}
