/*
 * Code-behind that only initializes this view from its XAML.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class GroupedResultToolView : UserControl
{
    public GroupedResultToolView()
    {
        this.InitializeComponent();
    }
}
