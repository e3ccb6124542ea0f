/*
 * Ribbon menu item with a fixed width, VariablesGallery.GalleryWidth minus a 60-pixel offset. Text
 * that would not fit is cut off with an ellipsis, and the full text is put in a tooltip.
 */
using System.Drawing;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public class GalleryMenuItem : RibbonMenuItem
{
    private const int offset = 60;
    private readonly int width = VariablesGallery.GalleryWidth - offset;

    public GalleryMenuItem(ICommand command, string groupName = "")
        : base(command, groupName)
    {
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        var size = base.MeasureCore(context);
        // A tooltip holding the full text is set only when the natural width is greater than the
        // fixed width.
        PushLongTextToToolTip(size);

        // The height is kept from the base measurement, but the width is always the fixed value.
        return new Size(width, size.Height);

        void PushLongTextToToolTip(Size size)
        {
            if (size.Width > width)
            {
                ToolTip = new SuperToolTip(Text);
            }
        }
    }

    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        textFormat.StringFormat.Trimming = StringTrimming.EllipsisCharacter;

        // Bounds are clamped so that drawing matches the width measured above and the trimming has
        // an edge to cut at.
        bounds.Width = System.Math.Min(width, bounds.Width);
        base.DrawText(context, bounds, text, font, textFormat, state, color);
    }
}
