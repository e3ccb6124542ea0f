/*
 * A pictogram-alignment menu entry with a fixed 100-by-24 measured size, whose text is drawn from
 * a fixed horizontal position.
 */
using System.Drawing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PictogramAlignMenuItem : RibbonMenuItem
{
    protected override Size MeasureCore(RenderingContext context)
    {
        return new(100, 24);
    }

    protected override void
        DrawText(RenderingContext context,
        Rectangle bounds,
        string text,
        Font font,
        TextFormattingInformation textFormat,
        DrawState state,
        Color color)
    {
        // Overwrites X with the absolute value 40 instead of offsetting it, so the text starts at
        // the same x position whatever bounds arrive; Width is left unchanged.
        bounds.X = 40;
        context.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
    }

    public PictogramAlignMenuItem(Zaldaren.Windows.Forms.ICommand command, string groupName)
        : base(command, groupName, false)
    {
    }
}
