/*
 * A menu item for a text-direction command with a fixed size of 120 by 60. Its label is drawn from
 * x = 70 using ClearType grid-fit text.
 */
using System.Drawing.Text;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class TextDirectionMenuItem : RibbonMenuItem
{
    protected override System.Drawing.Size MeasureCore(RenderingContext context)
    {
        return new System.Drawing.Size(120, 60);
    }

    protected override void DrawText(RenderingContext context, System.Drawing.Rectangle bounds, string text, System.Drawing.Font font, TextFormattingInformation textFormat, Zaldaren.Ribbon.Rendering.DrawState state,
        System.Drawing.Color color)
    {
        // The incoming left edge is ignored; the label always begins at x = 70, whatever bounds
        // were passed.
        bounds.X = 70;
        context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
    }

    public TextDirectionMenuItem(ICommand command) : base(command, "", false)
    {
    }
}
