/*
 * Concrete, serializable time layer context for the standard TimeLayerContextModel; its
 * constructors pass their arguments to the generic base unchanged.
 */
using System;
using Zaldaren.Collections;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.DataModel.Model.Collections;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using ZaldarenModel = Zaldaren.DataModel.Timeline;
using Zaldaren.Diagnostics;
using Zaldaren.Model;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public class TimeLayerContext : TimeLayerContext<ZaldarenModel.TimeLayerContextModel>
    {
        public TimeLayerContext(ZaldarenModel.TimeLayerContextModel model,ITimeLayerContextCollection contexts) : base(model,contexts)
        {

        }

        /// <summary>
        /// Overload that also passes an initial start time and duration to the base.
        /// </summary>
        public TimeLayerContext(ZaldarenModel.TimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration) : base(model,contexts, startTime,duration)
        {

        }

        /// <summary>
        /// Serialization constructor used when a context is restored from stored data.
        /// </summary>
        protected TimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
