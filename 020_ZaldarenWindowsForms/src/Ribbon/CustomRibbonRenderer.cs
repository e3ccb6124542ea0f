using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Windows.Forms.Ribbon
{
    /// <summary>
    /// The ribbon renderer of the authoring programs: the highlight border takes a colour the
    /// callers can change (HighlightPenColor), and the contextual tab guidelines and titles are
    /// drawn by static methods that the ribbon also calls over its title bar.
    /// </summary>
    public class CustomRibbonRenderer : RibbonRenderer
    {
        public CustomRibbonRenderer()
        {
            HighlightPenColor = ColorTable.HighlightBorderColor;
            DefaultRibbonTabStripSelectedTabEdgeColor = ColorTable.RibbonTabStripSelectedTabEdge;
        }

        public RibbonManager Manager { get; set; }

        public Color HighlightPenColor { get; set; }

        /// <summary>
        /// The colour table's selected tab edge as it was before a collapsed ribbon cleared it.
        /// </summary>
        public Color DefaultRibbonTabStripSelectedTabEdgeColor { get; }

        public override Pen CreateHighlightPen() => new Pen(HighlightPenColor);

        public override void DrawContextualTabGuidelines(Graphics graphics, Rectangle bounds, Color color, bool full)
        {
            DrawContextualTabGuidelinesStatic(graphics, bounds, color, full);
        }

        /// <summary>
        /// A fading wash of the context colour (when full) between two lines of it at the sides.
        /// </summary>
        public static void DrawContextualTabGuidelinesStatic(Graphics graphics, Rectangle bounds, Color color, bool full)
        {
            if (full && bounds.Width > 0 && bounds.Height > 0)
            {
                using (var brush = new LinearGradientBrush(bounds, Color.FromArgb(153, color), Color.FromArgb(51, color), LinearGradientMode.Vertical))
                    graphics.FillRectangle(brush, bounds);
            }

            using (var pen = new Pen(color))
            {
                graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// The context's title centred in the bounds, in the colour table's title bar text colour.
        /// </summary>
        public static void DrawContextualTabTitleStatic(Graphics graphics, Rectangle bounds, Color color, string text, Font font, Office2007ColorTable colorTable)
        {
            using (var format = TextFormattingInformation.CreateFormattingInformation(false, false, StringAlignment.Center, false))
                IndependentText.DrawText(graphics, text, font, bounds, format, colorTable.TitleBarText);
        }
    }
}
