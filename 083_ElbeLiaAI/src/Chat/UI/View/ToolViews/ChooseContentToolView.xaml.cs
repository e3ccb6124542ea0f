/*
 * Code-behind that only builds the control's layout from its XAML.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class ChooseContentToolView : UserControl
{
    public ChooseContentToolView()
    {
        this.InitializeComponent();
    }
}
