using System;
using System.Drawing;
using Zaldaren.Design.TabOrder;
using Zaldaren.Drawing;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI;

/// <summary>
/// Represents an item in the <see cref="TabOrderShapePickerButton"/> gallery.
/// </summary>
public sealed class TabOrderShapeGalleryButton : RibbonGalleryButton
{
    private readonly TabOrderShape shape;
    private readonly Func<Size> sizeLookup;

    /// <summary>
    /// Initializes a new instance of the <see cref="TabOrderShapeGalleryButton"/> class.
    /// </summary>
    public TabOrderShapeGalleryButton(TabOrderShape shape, Func<Size> sizeLookup)
    {
        this.shape = shape;
        this.sizeLookup = sizeLookup;
        this.Font = new DeviceIndependentFont(MetroTheme.Fontname, 11F);
    }

    public TabOrderShape Shape => this.shape;

    /// <summary>
    /// The gallery button is sized from the shared largest-name size the picker holds, so every
    /// shape button has the same width.
    /// </summary>
    protected override Size MeasureContent()
    {
        return this.sizeLookup.Invoke();
    }

    /// <summary>
    /// Calls this class's content measure, so the shared size lookup
    /// is used here.
    /// </summary>
    protected override Size MeasureCore(RenderingContext context)
    {
        return this.MeasureContent();
    }

    /// <summary>
    /// Unclipped name width; the picker caps it at 600 when computing the shared size.
    /// </summary>
    internal Size ShapeNameTextSize => System.Windows.Forms.TextRenderer.MeasureText(this.GetDisplayName(), this.Font);

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        TabOrderShapePickerButton.DrawText(context.Graphics, this.GetDisplayName(), this.Font, this.ContentBounds);
    }

    private string GetDisplayName()
    {
        return this.shape.GetDisplayName();
    }
}
