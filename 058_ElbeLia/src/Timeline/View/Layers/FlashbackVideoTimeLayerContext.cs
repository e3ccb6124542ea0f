using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;

namespace ElbeLia.Timeline.View.Layers;

/// <summary>
/// Timeline context for a recorded video segment, drawn like a sound layer; unlike the action
/// video, its length can be stretched on the timeline.
/// </summary>
[Serializable]
public sealed class FlashbackVideoTimeLayerContext : ShapeTimeLayerContext
{
    private SoundTimeLayerRenderer renderer;

    public FlashbackVideoTimeLayerContext(ITimeLayerContextCollection contexts) : base(contexts)
    {
    }

    public FlashbackVideoTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration)
        : base(contexts, startTime, duration)
    {
    }

    public FlashbackVideoTimeLayerContext(FlashbackVideoTimeLayerContext other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public FlashbackVideoTimeLayerContext(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private FlashbackVideoTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Always true; no state hides this layer.
    /// </summary>
    public bool ReadyToShowInTimeline => true;

    public override TimeLayerRenderer Renderer => renderer ??= new SoundTimeLayerRenderer(this);

    public override bool CanResize => true;

    public override Type LayerType => typeof(FlashbackVideoTimeLayer);

    protected override XName XName => "flashVidTmCtx";
}
