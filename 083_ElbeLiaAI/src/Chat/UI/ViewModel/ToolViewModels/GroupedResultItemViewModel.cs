using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// One row of a grouped tool result card: its title (as plain parts around a shape's name, or as
/// markdown), its description, and whether the row failed or only warns.
/// </summary>
internal sealed class GroupedResultItemViewModel : NotifyPropertyChangedSource
{
    public string Title { get; init; }

    public string TitlePrefix { get; init; }

    public string ShapeName { get; init; }

    public string TitleSuffix { get; init; }

    public string TitleMarkdown { get; init; }

    /// <summary>
    /// When set, the row shows <see cref="TitleMarkdown"/> instead of the plain title parts.
    /// </summary>
    public bool UseMarkdownTitle { get; init; }

    public string Description { get; init; }

    public bool IsFailure { get; init; }

    public bool IsWarning { get; init; }
}
