/*
 * Defines a serializable time-layer context whose layer type is FixedDurationTimeLayer and which
 * reports that it cannot be resized. Every constructor passes its arguments straight to the
 * TimeLayerContext base, so start time, duration, the context collection and deserialization are
 * all handled there.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public sealed class FixedDurationTimeLayerContext : TimeLayerContext<FixedDurationTimeLayerContextModel>
    {
        public FixedDurationTimeLayerContext(FixedDurationTimeLayerContextModel model, ITimeLayerContextCollection contexts) : base(model, contexts)
        {
        }

        public FixedDurationTimeLayerContext(FixedDurationTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration) : base(model, contexts, startTime, duration)
        {
        }

        /// <summary>
        /// Deserialization constructor that only forwards the serialization info to the base.
        /// </summary>
        FixedDurationTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override Type LayerType => typeof(FixedDurationTimeLayer);
        public override bool CanResize => false;
    }
}
