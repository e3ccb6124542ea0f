/*
 * Code-behind whose only work is loading the XAML-defined layout.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class ChooseContentTypeToolView : UserControl
{
    public ChooseContentTypeToolView()
    {
        this.InitializeComponent();
    }
}
