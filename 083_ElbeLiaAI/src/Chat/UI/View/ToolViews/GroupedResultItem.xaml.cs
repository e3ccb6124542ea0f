/*
 * Code-behind that only loads the item's XAML-defined layout.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class GroupedResultItem : UserControl
{
    public GroupedResultItem()
    {
        this.InitializeComponent();
    }
}
