/*
 * Code-behind for a user control that only loads its XAML content when constructed.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class SlideGroup : UserControl
{
    public SlideGroup()
    {
        InitializeComponent();
    }
}
