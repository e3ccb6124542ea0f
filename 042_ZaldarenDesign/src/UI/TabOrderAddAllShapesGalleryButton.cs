/*
 * Ribbon gallery button that shows only the add-all-shapes-to-tab-order text. It sizes itself by
 * measuring that text in an 11-point theme font and draws it inside its content bounds through
 * TabOrderShapePickerButton.DrawText.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

public sealed class TabOrderAddAllShapesGalleryButton : Zaldaren.Windows.Forms.Ribbon.RibbonGalleryButton
{
    protected override Size MeasureContent() => 
        TextRenderer.MeasureText(Zaldaren.Design.Properties.Resources.AddAllShapesToTabOrder, Font);

    /// <summary>
    /// The layout size equals the measured text, with no padding added here.
    /// </summary>
    protected override Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context) => MeasureContent();
    protected override void DrawContent(Zaldaren.Ribbon.Rendering.RenderingContext context, Zaldaren.Ribbon.Rendering.DrawState state)
    {
        TabOrderShapePickerButton.DrawText(context!.Graphics, Zaldaren.Design.Properties.Resources.AddAllShapesToTabOrder, Font, ContentBounds);
    }

    public TabOrderAddAllShapesGalleryButton()
    {
        Font = new Zaldaren.Drawing.DeviceIndependentFont(Zaldaren.Windows.Forms.Metro.MetroTheme.Fontname, 11F);
    }
}
