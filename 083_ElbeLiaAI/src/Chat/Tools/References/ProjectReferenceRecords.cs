/*
 * Plain data carriers for reference search: located slide text, a matched snippet with a
 * relatedness flag, and a per-slide group holding its layers and entries.
 */
using System;
using System.Collections.Generic;
using ElbeLia.AI.Chat.Tools.References.Args;

namespace ElbeLia.AI.Chat.Tools.References;

internal sealed record ProjectReferenceSlideText(ProjectReferenceLocation Location, string Text);

internal sealed record ReferenceTextMatch(string Snippet, bool IsRelated);

internal sealed class ProjectReferenceSlideGroup
{
    public required Guid SlideId { get; init; }

    public required string SlideName { get; init; }

    public required int SlideSortIndex { get; init; }

    public IReadOnlyList<ProjectReferenceLayerGroup> Layers { get; init; } = Array.Empty<ProjectReferenceLayerGroup>();

    public required IReadOnlyList<ProjectReference> Entries { get; init; }

    public bool HasLayers => Layers.Count > 0;

    /// <summary>
    /// An empty slide id marks a group that holds scene-level entries rather than a real slide.
    /// </summary>
    public bool IsSceneLevel => SlideId == Guid.Empty;
}
