/*
 * One layer sub-group under a slide, built by ProjectReferenceGrouper.GroupByLayer. An empty
 * LayerId marks entries placed directly on the slide.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.References;

internal sealed class ProjectReferenceLayerGroup
{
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

    public bool IsBaseLayer => LayerId == Guid.Empty;

    public IReadOnlyList<ProjectReference>? Entries
    {
        get;
        init;
    }
}
