/*
 * A localization menu item that draws its text as usual. When the LocalizationPlg feature is
 * available, it also paints a feature badge at the right of the item.
 */
using System.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

using Zaldaren.Ribbon.Rendering;
namespace ElbeLia.Commands.Localization;

internal class RibbonTranslateLocalizationMenuItem : RibbonLocalizationMenuItem
{
    public RibbonTranslateLocalizationMenuItem(ICommand command, string? groupName = null) : base(command, groupName)
    {
    }

     protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        base.DrawText(context, bounds, text, font, textFormat, state, color);

        if (Features.LocalizationPlg.IsAvailable())
        {
            var size = Zaldaren.Windows.Forms.FeatureBadge.SizeForFontSize(context.Graphics, 10);
            // The badge is right-aligned with a 4-pixel inset and centred vertically. For bounds
            // at 0,0 of 200 by 24 and a 30 by 14 badge, x is 166 and y is 5.
            var x = bounds.X + bounds.Width - size.Width - 4;
            var y = bounds.Y + (bounds.Height - size.Height) / 2;
            Zaldaren.Windows.Forms.FeatureBadge.PaintAtFontSize(context.Graphics, new Point(x, y), 10);
        }
    }
}
