/*
 * Code-behind for a UserControl; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
namespace ElbeLia.AI.Chat.UI.View.ToolViews;
public partial class UpdateThemeColorsToolView : UserControl
{
    public UpdateThemeColorsToolView()
    {
        InitializeComponent();
    }
}
