/*
 * One row of a question preview, used for both answer rows and feedback rows: an optional icon and
 * brush, a number label, a title and a body. Rows leave unused fields null, and each setter goes
 * through SetField so bound views refresh.
 */
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal sealed class QuestionPreviewLineItemViewModel : NotifyPropertyChangedSource
{
    private IconType? iconType;
    private System.Windows.Media.Brush? iconBrush;
    private string? number;
    private string? title;
    private string? body;

    public IconType? IconType
    {
        get => this.iconType;
        set => this.SetField(ref this.iconType, value);
    }

    public System.Windows.Media.Brush? IconBrush
    {
        get => this.iconBrush;
        set => this.SetField(ref this.iconBrush, value);
    }

    public string? Number
    {
        get => this.number;
        set => this.SetField(ref this.number, value);
    }

    public string? Title
    {
        get => this.title;
        set => this.SetField(ref this.title, value);
    }

    public string? Body
    {
        get => this.body;
        set => this.SetField(ref this.body, value);
    }
}
