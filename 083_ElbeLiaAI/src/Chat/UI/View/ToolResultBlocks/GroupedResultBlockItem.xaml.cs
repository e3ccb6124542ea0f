/*
 * Code-behind for a WPF user control whose constructor does no work.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks;

public partial class GroupedResultBlockItem : UserControl
{
    public GroupedResultBlockItem()
    {
    }
}
