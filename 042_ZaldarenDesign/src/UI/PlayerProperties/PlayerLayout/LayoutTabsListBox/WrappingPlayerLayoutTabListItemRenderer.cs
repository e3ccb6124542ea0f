using Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox;

/// <summary>
/// Base class for renderers that will wrap other renderers.
/// </summary>
internal class WrappingPlayerLayoutTabListItemRenderer : IPlayerLayoutTabListItemRenderer
{
    /// <summary>
    /// The renderer we are wrapping.
    /// </summary>
    protected readonly IPlayerLayoutTabListItemRenderer wrapped;

    /// <summary>
    /// Initializes a new instance of the <see cref="WrappingPlayerLayoutTabListItemRenderer"/> class.
    /// </summary>
    /// <param name="wrapped">The wrapped.</param>
    public WrappingPlayerLayoutTabListItemRenderer(IPlayerLayoutTabListItemRenderer wrapped)
    {
        // Both members delegate here unchanged, so a subclass overrides only the step it alters
        // and can adjust bounds or paint before or after passing the call on.
        this.wrapped = wrapped;
    }

    /// <inheritdoc />
    public virtual void OnDrawItem(IPlayerLayoutTabListItem item, DrawItemEventArgs e)
    {
        wrapped.OnDrawItem(item, e);
    }

    /// <inheritdoc />
    public virtual void OnMouseDown(MouseEventArgs e, IPlayerLayoutTabListItem item, Rectangle itemBounds, Graphics g)
    {
        wrapped.OnMouseDown(e, item, itemBounds, g);
    }
}
