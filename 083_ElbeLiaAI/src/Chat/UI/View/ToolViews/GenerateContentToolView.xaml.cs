/*
 * Code-behind that only loads this tool view's XAML layout.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class GenerateContentToolView : UserControl
{
    public GenerateContentToolView()
    {
        this.InitializeComponent();
    }
}
