/*
 * Bindable row for a question preview. Answer rows use the icon, brush, number and body. Feedback
 * rows use the number, title and body.
 */
using Zaldaren.Wpf.Icons;
using System.Windows.Media;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

internal sealed class QuestionPreviewLineItemViewModel : NotifyPropertyChangedSource
{
    private IconType? iconType;
    private Brush? iconBrush;
    private string? number;
    private string? title;
    private string? body;

    public IconType? IconType
    {
        get => iconType;
        set => SetField(ref iconType, value);
    }

    public Brush? IconBrush
    {
        get => iconBrush;
        set => SetField(ref iconBrush, value);
    }

    public string? Number
    {
        get => number;
        set => SetField(ref number, value);
    }

    public string? Title
    {
        get => title;
        set => SetField(ref title, value);
    }

    public string? Body
    {
        get => body;
        set => SetField(ref body, value);
    }
}
