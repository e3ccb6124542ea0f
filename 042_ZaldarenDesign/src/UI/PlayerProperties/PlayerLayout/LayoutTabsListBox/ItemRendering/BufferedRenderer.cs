using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;

/// <summary>
/// <see cref="IPlayerLayoutTabListItemRenderer"/> that uses back buffering.
/// </summary>
internal sealed class BufferedRenderer : IPlayerLayoutTabListItemRenderer
{
    private readonly IPlayerLayoutTabListItemRenderer subRenderer;

    /// <summary>
    /// Initializes a new instance of the <see cref="BufferedRenderer"/> class.
    /// </summary>
    /// <param name="subRenderer">The sub renderer.</param>
    public BufferedRenderer(IPlayerLayoutTabListItemRenderer subRenderer)
    {
        this.subRenderer = subRenderer;
    }

    /// <inheritdoc />
    public void OnDrawItem(IPlayerLayoutTabListItem item, DrawItemEventArgs e)
    {
        // The wrapped renderer paints into an off-screen buffer, so the row appears in one step
        // without flicker.
        Painter.BufferedPaintItemControlItem(e.Graphics, e.Bounds, Point.Empty, (graphics, paintBounds) =>
        {
            // New args carry the buffer's graphics and bounds. The wrapped renderer must use
            // these, not the originals, or it would draw straight to the screen.
            var paintArgs = new DrawItemEventArgs(graphics, e.Font, paintBounds, e.Index, e.State, e.ForeColor, e.BackColor);
            subRenderer.OnDrawItem(item, paintArgs);
        }, null);
    }

    /// <inheritdoc />
    public void OnMouseDown(MouseEventArgs e, IPlayerLayoutTabListItem item, Rectangle itemBounds, Graphics g) => subRenderer.OnMouseDown(e, item, itemBounds, g);
}
