using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;

/// <summary>
/// <see cref="IPlayerLayoutTabListItemRenderer"/> that applies indentation.
/// </summary>
/// <seealso cref="WrappingPlayerLayoutTabListItemRenderer" />
internal sealed class IndentingRenderer : WrappingPlayerLayoutTabListItemRenderer
{
    private readonly int indentationAmount;

    /// <summary>
    /// Initializes a new instance of the <see cref="IndentingRenderer"/> class.
    /// </summary>
    /// <param name="wrapped">The wrapped.</param>
    /// <param name="indentationAmount">The indentation amount.</param>
    public IndentingRenderer(IPlayerLayoutTabListItemRenderer wrapped, int indentationAmount) : base(wrapped)
    {
        this.indentationAmount = indentationAmount;
    }

    /// <inheritdoc cref="IPlayerLayoutTabListItemRenderer.OnDrawItem"/>
    public override void OnDrawItem(IPlayerLayoutTabListItem item, DrawItemEventArgs e)
    {
        // Shrinks the row from the left and forwards it. Drawing and hit testing use the same
        // rectangle, so the box stays where clicks land.
        var drawingRect = e.Bounds;
        var modifiedRect = GetDrawRect(drawingRect);

        // State is copied, but fore and back colours fall back to the defaults of this
        // constructor.
        var modifiedArgs = new DrawItemEventArgs(e.Graphics, e.Font, modifiedRect, e.Index, e.State);

        wrapped.OnDrawItem(item, modifiedArgs);
    }

    /// <inheritdoc cref="IPlayerLayoutTabListItemRenderer.OnMouseDown"/>
    public override void OnMouseDown(MouseEventArgs e, IPlayerLayoutTabListItem item, Rectangle itemBounds, Graphics g)
    {
        var actualBounds = GetDrawRect(itemBounds);
        wrapped.OnMouseDown(e, item, actualBounds, g);
    }

    /// <summary>
    /// Applies the modification for indentation.
    /// </summary>
    /// <param name="itemBounds">The draw rect.</param>
    private Rectangle GetDrawRect(Rectangle itemBounds)
    {
        // A row narrower than the indent gets a negative width.
        return new Rectangle(itemBounds.Left + indentationAmount, itemBounds.Top, itemBounds.Width - indentationAmount, itemBounds.Height);
    }
}
