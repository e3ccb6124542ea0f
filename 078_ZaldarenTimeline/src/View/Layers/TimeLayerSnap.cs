using System;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Timeline.View.Layers
{
    /// <summary>
    /// One snap target on the timeline: a location plus the threshold and origin data used when
    /// choosing between candidates.
    /// </summary>
    public sealed class TimeLayerSnap
    {
        // stores the type of threshold used
        public ThresholdType ThresholdType;

        //used by the custom threshold
        public int CustomSnapThreshold;
        public int Location;

        // the origin of this snap
        public TimelineCuePointType Type;
        public Guid Owner;

        // this is used to prioritize the results
        public int Priority = 1;
    }
}
