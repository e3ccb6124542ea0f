/*
 * Menu item built with empty text whose DrawText moves the text to a fixed horizontal position
 * before passing it to the renderer.
 */
using System.Drawing;
using System.Drawing.Text;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups;

internal class RibbonHotSpotMenuItem(ICommand command) : RibbonMenuItem(command, "", false)
{
    protected override void DrawText(RenderingContext context,
            Rectangle bounds,
            string text,
            System.Drawing.Font font, 
            TextFormattingInformation textFormat, 
            DrawState state,
            System.Drawing.Color color)
    {
        // The incoming X is replaced with 45 whatever bounds are passed in; Y, width and height
        // stay as given.
        bounds.X = 45;
        context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
    }
}
