namespace Zaldaren.Windows.Forms.Ribbon;

using System.Drawing;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A subclass of <see cref="ApplicationMenu"/> with custom defaults for <see cref="CustomRibbon"/>.
/// </summary>
public sealed class RibbonApplicationMenu : ApplicationMenu
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonApplicationMenu"/> class.
    /// </summary>
    /// <param name="metroColorTable">Color theme.</param>
    public RibbonApplicationMenu(IMetroColorTable? metroColorTable = null)
    {
        // Without a color table the background is white.
        this.BackColor = metroColorTable != null ? metroColorTable.RibbonApplicationMenuBackground : Color.White;
    }

    /// <inheritdoc />
    protected override void DrawBackground(RenderingContext context)
    {
        // In a floating popup the window region is reset to the full client rectangle before each
        // paint.
        if (this.HostControl is FloatingHostControl host)
        {
            var popup = host.PopupWindow;

            using var region = new Region(popup.ClientRectangle);
            user32.SetWindowRgn(popup.Handle, region.GetHrgn(context.Graphics), false);
        }

        var renderer = context.Renderer as CustomRibbonRenderer;
        // The cast assumes the renderer is a CustomRibbonRenderer; any other renderer throws here.
        var pen = renderer.HighlightPenColor;

        // The highlight pen is light gray only while the base paints, then restored, so other
        // widgets keep the renderer's color.
        renderer.HighlightPenColor = Color.LightGray;

        base.DrawBackground(context);

        renderer.HighlightPenColor = pen;
    }

    /// <inheritdoc />
    protected override WidgetEdges DefaultPadding => new WidgetEdges(1, 1, 1, 10);
}
