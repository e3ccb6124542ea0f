/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML content.
 */
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System.Windows;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class VariableUsageListItem : System.Windows.Controls.UserControl
{
    public VariableUsageListItem()
    {
        InitializeComponent();
    }

}
