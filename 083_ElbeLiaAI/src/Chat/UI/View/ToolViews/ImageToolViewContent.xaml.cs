/*
 * Code-behind that only loads this content control's XAML layout.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class ImageToolViewContent : UserControl
{
    public ImageToolViewContent()
    {
        this.InitializeComponent();
    }
}
