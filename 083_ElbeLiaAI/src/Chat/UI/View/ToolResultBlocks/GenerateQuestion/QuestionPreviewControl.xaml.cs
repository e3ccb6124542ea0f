/*
 * Initializes a WPF user control from its XAML markup with no extra logic.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks.GenerateQuestion;

public partial class QuestionPreviewControl : UserControl
{
    public QuestionPreviewControl()
    {
        InitializeComponent();
    }
}
