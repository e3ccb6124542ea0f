/*
 * Adapts a ParagraphTimeLayerContextModel into a serializable timeline layer context and reports
 * ParagraphTimeLayer as the layer it belongs to. Every constructor passes its arguments straight
 * to the generic base, which holds the model, the owning context collection and any start time and
 * duration.
 */
using System;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Design.Shapes;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using Zaldaren.DataModel;

namespace Zaldaren.Design.DataModel.Timeline
{
    [Serializable]
    public sealed class ParagraphTimeLayerContext : TimeLayerContext<ParagraphTimeLayerContextModel>
    {
        public ParagraphTimeLayerContext(ParagraphTimeLayerContextModel model, ITimeLayerContextCollection contexts) : base(model, contexts)
        {
        }
        public ParagraphTimeLayerContext(ParagraphTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration) : base(model, contexts, startTime, duration)
        {
        }
        /// <summary>
        /// Private, so it is reached only through reflection-based deserialization, which calls it
        /// with the stored data that the base then reads back.
        /// </summary>
        private ParagraphTimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// The layer kind is fixed by this class, whatever the model holds.
        /// </summary>
        public override Type LayerType => typeof(ParagraphTimeLayer);
    }
}
