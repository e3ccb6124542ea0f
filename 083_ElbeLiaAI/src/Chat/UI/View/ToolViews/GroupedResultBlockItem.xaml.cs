using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews
{
    /// <summary>
    /// Interaction logic for GroupedResultBlockItem.xaml
    /// </summary>
    public partial class GroupedResultBlockItem : UserControl
    {
    }
}
