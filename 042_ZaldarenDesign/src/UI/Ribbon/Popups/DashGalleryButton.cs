/*
 * Shows one line-dash style in a gallery by drawing a black sample line, and tells its owning
 * outline popup which dash type was picked. The constructor looks up the dash pattern once.
 * DrawContent either hand-draws a square-dot row with a 1-pixel pen or strokes one line with the
 * PenWidth pen and that pattern. The button's size follows the parent gallery's viewport width.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Represents a button that displays a dash in a gallery.
/// </summary>
public class DashGalleryButton : RibbonGalleryButton
{
    /// <summary>
    /// Width used when the button is not hosted in a Gallery; see GetWidth.
    /// </summary>
    private const int DefaultWidth = 104;
    protected override bool SupportsLivePreview => true;

    public virtual int DefaultHeight { get; } = 16;
    protected virtual float PenWidth { get; } = 3f;

    public float[] DashPattern { get; }
    public DashType DashType { get; }

    public ShapeOutlineRibbonPopup Popup { get; }

    public override SuperToolTip ToolTip
    {
        // Built lazily from the dash type's description and cached in the base property, so
        // assigning null makes the next read rebuild it.
        get => base.ToolTip ??= new SuperToolTip(DashTypeAttribute.GetDashTypeDescription(DashType));
        set => base.ToolTip = value;
    }

    public DashGalleryButton(DashType dashType) : this(null, dashType) { }

    public DashGalleryButton(ShapeOutlineRibbonPopup popup, DashType dashType)
    {
        DashPattern = DashTypeAttribute.GetDashTypePattern(dashType);
        DashType = dashType;
        Popup = popup;
        ShowText = false;
    }

    protected override Size MeasureContent() => MeasureCore(null);

    /// <summary>
    /// Padding is taken off the outer size: in a 300-pixel viewport with 4 pixels of horizontal
    /// padding the content is 296 wide, and the height is 16 minus the vertical padding.
    /// </summary>
    protected override Size MeasureCore(RenderingContext context) => 
        new(GetWidth() - Padding.Horizontal, DefaultHeight - Padding.Vertical);

    public override void DrawContent(RenderingContext context, DrawState state, Rectangle bounds)
    {
        // Integer division picks the middle row: a 16-high box at Top 0 draws on row 8.
        var y = bounds.Top + (bounds.Height / 2);
        if (DashType == DashType.SquareDot)
        {
            using (var pen = new Pen(Color.Black, 1f))
            {
                // Each 6-pixel step draws a short dash plus a 3-pixel vertical tick at its second
                // pixel; with Left 0 and Width 20 the dashes start at x 2, 8 and 14.
                for (var i = bounds.Left + 2; i < bounds.Left + bounds.Width; i += 6)
                {
                    // Clamps the last dash so it stops at the right edge of the bounds.
                    var endX = Math.Min(bounds.Left + bounds.Width, i + 2);
                    context.Graphics.DrawLine(pen, i, y, endX, y);
                    context.Graphics.DrawLine(pen, i + 1, y - 1, i + 1, y + 1);
                }
            }
        }
        else
        {
            using (var pen = new Pen(Color.Black, PenWidth))
            {
                // A null or empty pattern cannot serve as a custom dash pattern, so a solid line
                // is drawn instead.
                if (DashPattern is not { Length: > 0 })
                {
                    context.Graphics.DrawLine(pen, bounds.Left + 2, y, bounds.Right - 2, y);
                    return;
                }
                
                pen.DashStyle = DashStyle.Custom;
                pen.DashPattern = DashPattern;
                pen.DashCap = DashType == DashType.SquareDot ? 
                    DashCap.Round : DashCap.Flat;
                context.Graphics.DrawLine(
                    pen, bounds.Left + 2, y, bounds.Right - 2, y);
            }
        }
    }

    protected override void DrawContent(RenderingContext context, DrawState state) => 
        DrawContent(context, state, ContentBounds);

    protected override bool OnSelected(ActivateEventArgs e)
    {
        // Popup is null after the single-argument constructor, and then only the base selection
        // runs.
        Popup?.NotifyDashSelected(DashType);
        return base.OnSelected(e);
    }

    private int GetWidth() => ParentItem is not Gallery gallery
        ? DefaultWidth 
        : gallery.ViewportSize.Width;
}
