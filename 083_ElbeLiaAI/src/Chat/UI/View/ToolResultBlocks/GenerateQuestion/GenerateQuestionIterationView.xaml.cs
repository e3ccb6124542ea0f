/*
 * Loads a WPF user control's XAML layout and, when a menu item is clicked, unchecks the
 * modify-question toggle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks.GenerateQuestion;

public partial class GenerateQuestionIterationView : UserControl
{
    public GenerateQuestionIterationView()
    {
        InitializeComponent();

    }

    /// <summary>
    /// Click handler wired up in the XAML; it sets the toggle's IsChecked to false.
    /// </summary>
    private void MenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        ModifyQuestionButton.IsChecked = false;
    }
}
