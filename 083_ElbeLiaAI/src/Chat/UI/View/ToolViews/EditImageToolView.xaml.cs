/*
 * Code-behind that only initializes the components declared in XAML.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class EditImageToolView : UserControl
{
    public EditImageToolView()
    {
        this.InitializeComponent();
    }
}
