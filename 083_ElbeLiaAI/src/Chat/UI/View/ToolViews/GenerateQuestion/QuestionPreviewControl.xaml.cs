/*
 * Code-behind whose constructor only builds the control from its XAML markup.
 */
using System.Windows;
namespace ElbeLia.AI.Chat.UI.View.ToolViews.GenerateQuestion;
public partial class QuestionPreviewControl
{
    public QuestionPreviewControl()
    {
        InitializeComponent();
    }
}
