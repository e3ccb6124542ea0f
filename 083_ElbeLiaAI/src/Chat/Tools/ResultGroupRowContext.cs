using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Captures the identity and navigation context for one result group row.
/// </summary>
internal sealed class ResultGroupRowContext
{
    /// <summary>The identity key unique to this group (e.g. slide ID).</summary>
    public string GroupKey { get; init; }

    /// <summary>Helper wrapper for the active search-results project/storyline, used by cross-file links.</summary>
    public ProjectModelHelper? ProjectModelHelper { get; init; }

    /// <summary>The storyline context captured with this result payload.</summary>
    public IStorylineContext? StorylineContext { get; init; }

    /// <summary>True if the group row navigation link is allowed to be rendered.</summary>
    public bool IncludeRowNavigationLink { get; init; }
}
