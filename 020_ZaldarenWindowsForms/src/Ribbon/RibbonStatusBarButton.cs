/*
 * Status bar button that paints its highlight as a flat fill derived from the theme's status bar
 * background colour.
 */
using System.Drawing;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public class RibbonStatusBarButton : RibbonButton
    {
        protected override void DrawHighlight(RenderingContext context, Rectangle bounds, double highlightOpacity, double pushOpacity)
        {
            // Hover takes precedence over pressed, so a checked button under the mouse uses the
            // hover shade. With neither state, the plain background colour is filled.
            var highlight = highlightOpacity > 0d;
            // A checked button counts as pressed even when it is not being clicked.
            var push = pushOpacity > 0d || Checked;

            using (SolidBrush brush = new SolidBrush(highlight
                                                      ? MetroTheme.ColorTable.StatusBarBackgroundColor.Hover()
                                                      : push
                                                      ? MetroTheme.ColorTable.StatusBarBackgroundColor.Down(0.2f)
                                                      : MetroTheme.ColorTable.StatusBarBackgroundColor))
            {
                context.Graphics.FillRectangle(brush, bounds);
            }
        }
    }
}
