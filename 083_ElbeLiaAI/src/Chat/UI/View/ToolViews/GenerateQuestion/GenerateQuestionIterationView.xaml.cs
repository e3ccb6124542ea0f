/*
 * Code-behind that loads its XAML and unchecks ModifyQuestionButton whenever MenuItem_OnClick
 * handles a menu item click.
 */
using System.Windows;
namespace ElbeLia.AI.Chat.UI.View.ToolViews.GenerateQuestion;
public partial class GenerateQuestionIterationView
{
    public GenerateQuestionIterationView()
    {
        InitializeComponent();
    }
    private void MenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        ModifyQuestionButton.IsChecked = false;
    }
}
