using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Text;
using System.ComponentModel.Design;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// One row in the grouped variable-usage tree.
/// </summary>
internal sealed class VariableUsageEntryViewModel : NotifyPropertyChangedSource
{
    /// <summary>
    /// Markdown title of the row.
    /// </summary>
    public string? TitleMarkdown { get; init; }
    /// <summary>
    /// Plain-text title of the row, used when <see cref="UsePlainTitle"/> is set.
    /// </summary>
    public string? PlainTitle { get; init; }
    /// <summary>
    /// Chooses which title the row shows. Both titles are init-only and fixed once the row is
    /// built.
    /// </summary>
    public bool UsePlainTitle { get; init; }
    public string? DetailText { get; init; }
    /// <summary>
    /// Null, empty or whitespace-only detail text counts as no detail, so no detail area is shown
    /// for it.
    /// </summary>
    public bool HasDetail => !string.IsNullOrWhiteSpace(DetailText);
    public bool ShowBullet { get; init; }

}
