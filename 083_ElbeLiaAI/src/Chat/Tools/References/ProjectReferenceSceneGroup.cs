/*
 * One scene-level group built by ProjectReferenceGrouper.GroupBySceneThenSlide. For master content
 * the scene fields hold the master slide, and GroupKind tells the two master kinds apart from
 * scenes.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.References;

internal sealed class ProjectReferenceSceneGroup
{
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

    public int SceneSortIndex
    {
        get;
        init;
    }

    public IReadOnlyList<ProjectReferenceSlideGroup>? Slides
    {
        get;
        init;
    }
}
