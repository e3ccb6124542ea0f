using System;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// A standard display contract for a piece of project content a chat tool references. Carries
/// the short title rendered into navigate markup, the remaining details that title
/// does not already cover, and an optional navigation target that keeps the title linkable.
/// </summary>
/// <remarks>
/// Producers of project references convert their own data into this contract so markdown and
/// other consumers never need to special-case source types. <see cref="IsOther"/> marks a
/// virtual "Other" entry that groups content with no real navigation target.
/// </remarks>
internal sealed record ProjectReference
{
    /// <summary>
    /// The brief identifying title. The markdown builder wraps it in a navigate link when a
    /// navigation target is present.
    /// </summary>
    public string? ShortTitle { get; init; }

    /// <summary>
    /// Alternative title used when layer scoping is active.
    /// </summary>
    public string? LayerScopedShortTitle { get; init; }

    /// <summary>
    /// Additional details about where the referenced element sits, pre-rendered as markdown.
    /// Null when nothing is known.
    /// </summary>
    public string? DetailLine { get; init; }

    /// <summary>
    /// What kind of entry is being referenced, deciding how a consumer renders and sorts it.
    /// </summary>
    public ProjectReferenceEntryKind EntryKind { get; init; }

    /// <summary>
    /// When true, this entry is the virtual "Other" group: content that matched but carries no
    /// real navigation target.
    /// </summary>
    public bool IsOther { get; init; }

    /// <summary>
    /// Scene, slide and layer context used for grouping; null for entries without such a position.
    /// </summary>
    public ProjectReferenceLocation? Location { get; init; }

    /// <summary>
    /// Decides which GUID fields are meaningful and which extra attributes the link gets; None
    /// renders the title as plain text.
    /// </summary>
    public ProjectReferenceNavigationTargetKind NavigationKind { get; init; }

    /// <summary>
    /// Target entity GUID for navigation links, depending on <see cref="NavigationKind"/>.
    /// </summary>
    public Guid NavigationTargetId { get; init; }

    /// <summary>
    /// Only used for Triggers. The specific trigger GUID.
    /// </summary>
    public Guid NavigationContextId { get; init; }
}
