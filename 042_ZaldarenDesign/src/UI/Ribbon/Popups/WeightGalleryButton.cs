/*
 * Gallery button that represents one line weight. It draws the weight as a right-aligned label,
 * followed by a horizontal sample line whose pen width is the weight rounded up. Its width follows
 * the parent gallery's viewport, and its height is fixed. Selecting it reports the weight to the
 * owning ShapeOutlineRibbonPopup, when there is one, before the base selection runs.
 * WeightEventArgs carries a single float weight.
 */
using System.Drawing.Drawing2D;

using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class WeightEventArgs(float weight) : EventArgs()
{
    public float Weight { get; } = weight;
}

public class WeightGalleryButton : RibbonGalleryButton
{
    /// <summary>
    /// Used only when the button does not sit inside a Gallery; otherwise the gallery's viewport
    /// width is used.
    /// </summary>
    private const int DefaultWidth = 148;
    public const int DefaultHeight = 22;

    public float Weight { get; }
    protected override bool SupportsLivePreview => true;

    public ShapeOutlineRibbonPopup? Popup { get; }

    protected virtual Color PenColor => Color.Black;

    public WeightGalleryButton(float weight) : this(null, weight)
    {

    }

    /// <summary>
    /// Width of the label column, in pixels. The sample line starts 14 px to the right of it.
    /// </summary>
    protected virtual int TextBoundsWidth { get; } = 36;

    public WeightGalleryButton(ShapeOutlineRibbonPopup? popup, float weight)
    {
        ShowText = false;
        Popup = popup;
        Weight = weight;

        // The label shows the weight as given, so 0.75 shows as 0.75 and 2.25 as 2.25, while the
        // sample line uses the ceiling.
        var v = weight;
        var text = string.Format(Properties.Resources.XPx, v);
        Text = text;
    }

    protected override Size MeasureContent() => MeasureCore(null);

    /// <summary>
    /// The context is ignored, which is why MeasureContent can pass null. Padding is subtracted
    /// from both the width and the fixed 22 px height.
    /// </summary>
    protected override Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context)
        => new(GetWidth() - Padding.Horizontal, DefaultHeight - Padding.Vertical);

    /// <summary>
    /// The highlight skips the label area. For a 148×22 Bounds at the origin with
    /// ContentBounds.Right of 148, it becomes X 46, Y 2, width 100, height 18.
    /// </summary>
    protected override void DrawCurrentHighlight(Zaldaren.Ribbon.Rendering.RenderingContext context)
    {
        var rectForHighlight = Bounds;
        rectForHighlight.X += 46;
        rectForHighlight.Y += 2;
        rectForHighlight.Width = ContentBounds.Right - 2 - rectForHighlight.X;
        rectForHighlight.Height = Bounds.Height - 4;
        DrawHighlight(context, rectForHighlight, 0.6, 0.6);
    }

    private int GetWidth()
    {
        if (ParentItem is not Zaldaren.Ribbon.Items.Containers.Gallery gallery)
            return DefaultWidth;

        return gallery.ViewportSize.Width;
    }

    /// <summary>
    /// For bounds at X 0 and width 148, the label fills 0–36 and the line runs from 50 to 142 at
    /// the vertical middle. The pen width is the ceiling of the weight, so 0.75 draws 1 px and 2.25
    /// draws 3 px, and center alignment spreads that width evenly around y.
    /// </summary>
    public override void DrawContent(Zaldaren.Ribbon.Rendering.RenderingContext context, Zaldaren.Ribbon.Rendering.DrawState state, System.Drawing.Rectangle bounds)
    {
        var rect = bounds;
        rect.Width = TextBoundsWidth;

        using (var format = new StringFormat(StringFormatFlags.NoWrap))
        {
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Center;
            Zaldaren.Runtime.InteropServices.gdi32.DrawText(context.Graphics, Text, Font, context.DefaultTextColor, rect, format);
        }

        using var pen = new Pen(PenColor, (float)Math.Ceiling(Weight))
        {
            Alignment = PenAlignment.Center
        };

        var y = bounds.Top + bounds.Height / 2f;
        context.Graphics.DrawLine(pen, rect.Right + 14, y, bounds.Right - 6, y);
    }

    protected override void DrawContent(Zaldaren.Ribbon.Rendering.RenderingContext context, Zaldaren.Ribbon.Rendering.DrawState state)
        => DrawContent(context, state, ContentBounds);

    /// <summary>
    /// Popup is null when the weight-only constructor was used, and then only the base selection
    /// runs.
    /// </summary>
    protected override bool OnSelected(Zaldaren.Ribbon.ActivateEventArgs e)
    {
        Popup?.NotifyWeightSelected(Weight);

        return base.OnSelected(e);
    }
}
