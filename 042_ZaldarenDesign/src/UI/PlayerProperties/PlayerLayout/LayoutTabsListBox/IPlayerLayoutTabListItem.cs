/*
 * Describes one row of the layout tab list box: its image, display text, checked and enabled
 * state, a group-header flag, its PlayerFrameLink, and an optional renderer of its own.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;
using System.Drawing;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox
{
    public interface IPlayerLayoutTabListItem
    {
        Image Image { get; }
        string DisplayText { get; }
        bool Checked { get; set; }
        bool Enabled { get; }
        bool IsGroupHeader { get; }
        PlayerFrameLink Link { get; }
        IPlayerLayoutTabListItemRenderer OverriddenRenderer { get; }
    }
}
