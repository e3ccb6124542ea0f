/*
 * Bindable data for one item of a grouped tool result: a title with optional prefix and suffix, a
 * shape name, a description and a failure flag. Each setter stores its value through the inherited
 * SetField, so bindings are notified of changes.
 */
namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

internal sealed class GroupedResultBlockItemViewModel : NotifyPropertyChangedSource, IToolResultBlock
{
    private string? title;
    private string? description;
    private bool isFailure;
    private string? titlePrefix;
    private string? shapeName;
    private string? titleSuffix;

    public string? Title
    {
        get => title;
        set => SetField(ref title, value);
    }

    public string? Description
    {
        get => description;
        set => SetField(ref description, value);
    }

    public bool IsFailure
    {
        get => isFailure;
        set => SetField(ref isFailure, value);
    }

    public string? TitlePrefix
    {
        get => titlePrefix;
        set => SetField(ref titlePrefix, value);
    }

    public string? ShapeName
    {
        get => shapeName;
        set => SetField(ref shapeName, value);
    }

    public string? TitleSuffix
    {
        get => titleSuffix;
        set => SetField(ref titleSuffix, value);
    }
}
