/*
 * Draws one layout tab list item, and handles a mouse press on it given the mouse event, the item,
 * its bounds rectangle and a Graphics object.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering
{
    public interface IPlayerLayoutTabListItemRenderer
    {
        void OnDrawItem(IPlayerLayoutTabListItem item, DrawItemEventArgs e);
        void OnMouseDown(MouseEventArgs e, IPlayerLayoutTabListItem item, Rectangle itemBounds, Graphics g);
    }
}
