/*
 * Timeline context for text box layers that adds nothing to the generic TimeLayerContext beyond
 * its model type and the layer type it reports. Construction, serialization and timing all come
 * from the base class.
 */
namespace Zaldaren.Design.DataModel.Timeline {
    using Zaldaren.Design.Shapes;
    using Zaldaren.DataModel.Timeline;
    using Zaldaren.Timeline.DataModel.Model;
    using Zaldaren.Timeline.Interfaces.Model;
    using Zaldaren.Timeline.Model.Collections;

    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public sealed class TextBoxTimeLayerContext : TimeLayerContext<TextBoxTimeLayerContextModel> {
        public TextBoxTimeLayerContext(TextBoxTimeLayerContextModel model, ITimeLayerContextCollection contexts)
            : base(model, contexts) {
        }

        public TextBoxTimeLayerContext(TextBoxTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration)
            : base(model, contexts, startTime, duration) {
        }

        private TextBoxTimeLayerContext(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        /// <summary>
        /// Identifies TextBoxTimeLayer as the layer type for this context.
        /// </summary>
        public override Type LayerType => typeof(TextBoxTimeLayer);
    }
}
