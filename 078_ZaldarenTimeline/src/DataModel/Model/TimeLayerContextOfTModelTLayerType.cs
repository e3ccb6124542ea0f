/*
 * Ties a layer context to one layer type: LayerType reports the generic TLayerType, while each
 * constructor hands the model, context collection, timing values or serialization data unchanged
 * to TimeLayerContext<TModel>.
 */
using System;
using System.Runtime.Serialization;

using Zaldaren.DataModel.Timeline;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public abstract class TimeLayerContext<TModel, TLayerType> : TimeLayerContext<TModel>
        where TModel : TimeLayerContextModel, new()
        where TLayerType : TimeLayer
    {
        protected TimeLayerContext(TModel model, ITimeLayerContextCollection contexts) : base(model, contexts)
        {
        }

        protected TimeLayerContext(TModel model, ITimeLayerContextCollection contexts, int startTime, int duration) : base(model, contexts, startTime, duration)
        {
        }

        protected TimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Derived contexts get this value without overriding it, and the constraint limits it to
        /// TimeLayer or its subclasses.
        /// </summary>
        public override Type LayerType => typeof(TLayerType);
    }
}
