/*
 * Code-behind that only builds this control from its XAML.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class GenerateImageToolView : UserControl
{
    public GenerateImageToolView()
    {
        this.InitializeComponent();
    }
}
