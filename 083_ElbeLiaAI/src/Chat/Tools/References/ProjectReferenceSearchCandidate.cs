using ElbeLia.AI.Chat.Tools.References.Args;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// One reference search hit, with what is needed to judge and dedupe it.
/// </summary>
internal sealed class ProjectReferenceSearchCandidate
{
    /// <summary>
    /// Which field of the content matched the search.
    /// </summary>
    public FindReferencesField Field
    {
        get;
        init;
    }

    public string? Text
    {
        get;
        init;
    }

    /// <summary>
    /// Readable label used while judging candidates.
    /// </summary>
    public string? DetailLabel
    {
        get;
        init;
    }

    /// <summary>
    /// Display contract for this hit; null when the hit cannot be shown as a reference.
    /// </summary>
    public ProjectReference? Reference
    {
        get;
        init;
    }
}
