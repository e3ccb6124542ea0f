/*
 * Heading row of a ribbon color-picker popup, drawn as a menu item with empty text. It fills its
 * bounds with the renderer's popup-heading color, adds a dock glyph at the right, and draws text
 * from a fixed left offset.
 */
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

internal sealed class ModernColorPickerRibbonPopupHeading : RibbonMenuItem
{
    internal ModernColorPickerContainer ColorPicker { get; }

    public ModernColorPickerRibbonPopupHeading(ModernColorPickerContainer colorPicker) : base((ICommand)Zaldaren.Design.Commands.Command.GetCommand<Zaldaren.Design.Commands.Ribbon.ModernColorPickerRibbonPopupHeadingCommand>(), "", false)
    {
        ColorPicker = colorPicker;
        base.Font = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, MetroTheme.RibbonFontSize, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true);
    }

    protected override void DrawBackground(RenderingContext context)
    {
        base.DrawBackground(context);
        using (SolidBrush brush = new SolidBrush(context.Renderer.ColorTable.PopupHeading))
        {
            context.Graphics.FillRectangle((System.Drawing.Brush)brush, base.Bounds);
            // The glyph box is 16×16, set 6 px in from the right edge and 5 px down. For example,
            // bounds with Right 200 and Top 30 give a box at x 178, y 35. The theme's hover color
            // applies while Hot.
            MetroRenderer.DrawDockIcon(context.Graphics, new System.Drawing.Rectangle(base.Bounds.Right - 6 - 16, base.Bounds.Top + 5, 16, 16), base.Hot ? ((ICaptionColors)MetroTheme.ColorTable).CaptionGlyphHoverColor : ColorTranslator.FromHtml("#9F9F9F"));
        }
    }

    protected override void DrawText(RenderingContext context, System.Drawing.Rectangle bounds, string text, System.Drawing.Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        // The text always starts at x 10 whatever bounds.X is. Only the Y, width and height are
        // taken from bounds.
        gdi32.DrawText(context.Graphics, text, font, color, new System.Drawing.Rectangle(10, bounds.Y, bounds.Width, bounds.Height), textFormat.StringFormat);
    }
}
