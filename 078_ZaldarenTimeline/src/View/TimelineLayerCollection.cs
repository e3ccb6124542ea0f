using Zaldaren.Timeline.View.Layers;
using System.Collections.Generic;

namespace Zaldaren.Timeline.View
{
    /// <summary>
    /// Represents the underlying layer collection of a time table.
    /// </summary>
    public sealed class TimelineLayerCollection : List<TimeLayer>
    {
    }
}
