/*
 * A ribbon menu item with a fixed 38-pixel height and a caller-chosen width, a shared stock image,
 * and a bold 11-pixel caption drawn at a fixed horizontal position.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Represents a menu item used in a menu strip with specific styling and behavior.
/// </summary>
public sealed class EffectMenuItem : RibbonMenuItem
{
    public const int DefaultMenuWidth = 80;
    private readonly StockImages sharedimage;
    private readonly int defaultMenuWidth;

    protected override Size MeasureCore(RenderingContext context) => 
        new(defaultMenuWidth, 38);

    public override Image Image
    {
        get => StockResources.GetSharedImage(sharedimage);
        // Assignments are ignored; the getter always returns the shared image chosen in the
        // constructor.
        set { }
    }

    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font,
        TextFormattingInformation textFormat, DrawState state, Color color)
    {
        // Replaces the incoming X, so the text starts at 47 whatever the base layout passed; the
        // width is kept.
        bounds.X = 47;
        // The font is created on every draw call and disposed when the method returns.
        using var f = new DeviceIndependentFont(MetroTheme.Fontname, 11f, FontStyle.Bold, GraphicsUnit.Pixel, 1, null, true);
        context.Renderer.DrawText(context, bounds, text, (Font)f, textFormat, state, color);
    }

    public EffectMenuItem(string text, StockImages sharedImage, int defaultMenuWidth = DefaultMenuWidth) : base(text)
    {
        this.sharedimage = sharedImage;
        this.defaultMenuWidth = defaultMenuWidth;
    }
}
