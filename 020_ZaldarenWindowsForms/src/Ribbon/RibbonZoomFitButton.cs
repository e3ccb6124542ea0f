/*
 * A ribbon button that shows a fixed zoom image when disabled, and whose highlight is a flat fill
 * in the status bar background color regardless of the highlight and push opacities.
 */
using System.Drawing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Ribbon;

public class RibbonZoomFitButton : RibbonButton
{
    protected override Image? GetImage(DrawState drawState)
    {
        if ((drawState & DrawState.Disabled) > 0)
        {
            return Properties.Resources.ZoomWindow16x16;
        }
        return base.GetImage(drawState);
    }

    protected override void DrawHighlight(RenderingContext context, Rectangle bounds, double highlightOpacity, double pushOpacity)
    {
        using (var brush = new SolidBrush(MetroTheme.ColorTable.StatusBarBackgroundColor))
        {
            context.Graphics.FillRectangle(brush, bounds);
        }
    }
}
