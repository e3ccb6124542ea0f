/*
 * Decorator that paints the item's background and then delegates to the wrapped renderer, which
 * draws on top. Selected items get the trigger selection color and all others the window color.
 */
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;

/// <summary>
/// <see cref="IPlayerLayoutTabListItemRenderer"/> that adds background item drawing.
/// </summary>
internal sealed class BackgroundDrawingRenderer : WrappingPlayerLayoutTabListItemRenderer
{
    internal BackgroundDrawingRenderer(IPlayerLayoutTabListItemRenderer wrapped) : base(wrapped)
    {
    }

    /// <inheritdoc />
    public override void OnDrawItem(IPlayerLayoutTabListItem item, DrawItemEventArgs e)
    {
        // Selected is one bit of a flags enum, so it is tested with a mask rather than equality.
        var selected = (e.State & DrawItemState.Selected) > 0;

        using var backgroundColor = new SolidBrush(selected
            ? MetroTheme.ColorTable.TriggerSelectedColor
            : MetroTheme.ColorTable.WindowColor);
        // The fill has to come before the base call, or it would paint over whatever the wrapped
        // renderer draws.
        e.Graphics.FillRectangle(backgroundColor, e.Bounds);

        base.OnDrawItem(item, e);
    }
}
