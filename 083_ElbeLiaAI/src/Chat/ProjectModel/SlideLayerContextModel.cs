/*
 * Pairs a sublayer id with its display name, so user wording matched to the name can be turned
 * into the id that layer show and hide targets take.
 */
using System.ComponentModel;
using Zaldaren.Collections;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel;

internal sealed class SlideLayerContextModel {
    [Description( "Named sublayer id. Use as showSubSlide/hideSubSlide targetId." )]
    public string Id { get; init; } = null!;

    [Description( "Layer panel display name (e.g. Untitled Layer 1). Match user language to this, then use id in jq output." )]
    public string DisplayName { get; init; } = null!;
}
