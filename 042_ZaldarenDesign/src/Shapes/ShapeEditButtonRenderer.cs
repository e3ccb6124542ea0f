using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Zaldaren.Design.Shapes;

/// <summary>
/// Shared drawing and bounds for shape edit buttons so each renderer only supplies geometry and
/// the owner performs its existing edit action.
/// </summary>
internal static class ShapeEditButtonRenderer
{
    /// <summary>
    /// Button size and padding are in screen pixels and are divided by the zoom when converted to
    /// world coordinates.
    /// </summary>
    internal const float ButtonSize = 26;
    internal const float Padding = 8;

    private const float IconSize = 15;

    /// <summary>
    /// Each tinted icon is built once on first use and then shared by every button.
    /// </summary>
    private static readonly Lazy<Image> IconLazy = new(() => CreateTintedIcon(ColorTranslator.FromHtml("#54676E")));
    private static readonly Lazy<Image> HighlightedIconLazy = new(() => CreateTintedIcon(ColorTranslator.FromHtml("#2A8DD4")));

    private static Image Icon => IconLazy.Value;

    private static Image HighlightedIcon => HighlightedIconLazy.Value;

    /// <summary>
    /// Gets the button bounds located just outside the shape's top-right corner, scaled back into
    /// world coordinates while keeping a constant size on screen.
    /// </summary>
    /// <param name="drawBounds">The shape's draw bounds in world coordinates.</param>
    /// <param name="scale">The current world-to-screen zoom factor.</param>
    /// <returns>The button rectangle in world coordinates.</returns>
    internal static RectangleF GetBounds(RectangleF drawBounds, float scale = 1f)
    {
        // A zero or negative zoom would divide by zero or flip the rectangle, so it is treated as
        // 100%.
        if (scale <= 0)
        {
            scale = 1f;
        }

        var size = ButtonSize / scale;
        // The button overlaps the corner by its size minus the padding. At scale 2 the size is 13
        // and the offset 4 world units, so on screen it stays 26 pixels with 8 pixels of padding.
        return new RectangleF(drawBounds.Right + Padding / scale - size,
                              drawBounds.Top - Padding / scale - size,
                              size,
                              size);
    }

    /// <summary>
    /// Paints the button using the shared caption pill styling and the Zaldaren preferences
    /// gear icon, highlighted when hovered.
    /// </summary>
    /// <param name="graphics">The graphics surface to draw on.</param>
    /// <param name="bounds">The button bounds in world coordinates.</param>
    /// <param name="highlighted">Whether the button is currently hovered.</param>
    internal static void Paint(Graphics graphics, RectangleF bounds, bool highlighted)
    {
        // An empty rectangle, such as one from a shape with no bounds, draws nothing.
        if (bounds.IsEmpty)
        {
            return;
        }

        var previousSmoothingMode = graphics.SmoothingMode;
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        Zaldaren.Design.Shapes.AiAvatars.AiAvatarFeedbackPillRenderer.PaintBackground(graphics, bounds);

        // The icon keeps its 15:26 ratio to the button. For example, a 13-unit button gets a
        // 7.5-unit icon centred in it.
        var iconSize = IconSize * Math.Min(bounds.Width, bounds.Height) / ButtonSize;
        var iconBounds = new RectangleF(bounds.Left + (bounds.Width - iconSize) / 2,
                                        bounds.Top + (bounds.Height - iconSize) / 2,
                                        iconSize,
                                        iconSize);
        graphics.DrawImage(highlighted ? HighlightedIcon : Icon, iconBounds);
        // Restores the caller's smoothing mode so later drawing on the same Graphics is not
        // affected.
        graphics.SmoothingMode = previousSmoothingMode;
    }

    /// <summary>
    /// Creates a grey preferences gear icon that can be tinted to indicate hover.
    /// </summary>
    private static Image CreateTintedIcon(Color color)
    {
        // The shared stock image is copied into a new bitmap, which is disposed after tinting;
        // only the tinted result is kept.
        using var source = new Bitmap(StockResources.GetSharedImage(StockImages.PreferencesActionButton));
        return ImagingHelper.TintBitmap(source, color);
    }
}
