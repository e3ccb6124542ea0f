using System;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// Scene, slide, and optional layer context for grouping project references and sorting
/// <see cref="ProjectReference"/> rows.
/// </summary>
internal sealed class ProjectReferenceLocation
{
    /// <summary>
    /// Sorted before the scene index, so it decides which top-level block a location falls into.
    /// </summary>
    public ProjectReferenceGroupKind GroupKind
    {
        get;
        init;
    }

    public Guid SceneId
    {
        get;
        init;
    }

    public string? SceneName
    {
        get;
        init;
    }

    /// <summary>
    /// Used for sorting; for master groups it holds the master slide's index.
    /// </summary>
    public int SceneSortIndex
    {
        get;
        init;
    }

    public Guid SlideId
    {
        get;
        init;
    }

    public string? SlideName
    {
        get;
        init;
    }

    /// <summary>
    /// -1 marks a scene-level location with no slide, so it sorts ahead of real slides.
    /// </summary>
    public int SlideSortIndex
    {
        get;
        init;
    }

    /// <summary>
    /// <see cref="Guid.Empty"/> means on-slide (not on a layer); a non-empty value identifies
    /// the layer containing the reference.
    /// </summary>
    public Guid LayerId
    {
        get;
        init;
    }

    public string? LayerName
    {
        get;
        init;
    }

    public int LayerSortIndex
    {
        get;
        init;
    }

    public bool IsOnLayer => LayerId != Guid.Empty;
}
