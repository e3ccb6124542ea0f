/*
 * Cue point collection that creates every cue point as a SlideTimelineCuePoint, both when reading
 * child XML elements and when a new point is requested by time, id and name. This gives each point
 * in the collection per-language time and paint time.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using TimelineCuePoints = Zaldaren.Timeline.Model.TimelineCuePoints;

// ReSharper disable CheckNamespace

namespace Zaldaren.Design;

[Serializable]
internal sealed class SlideTimelineCuePoints : TimelineCuePoints
{
    public SlideTimelineCuePoints() {}

    public SlideTimelineCuePoints(SlideTimelineCuePoints other, CopyOptions copyOptions)
        : base(other, copyOptions) {}

    /// <summary>
    /// Marked obsolete with error set to true, so any call from C# source fails to compile.
    /// </summary>
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private SlideTimelineCuePoints(SerializationInfo info, StreamingContext context) : base(info, context) {}
    
    public SlideTimelineCuePoints(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override ITimelineCuePoint CreateChildItem(XElement xelement, IXContext context)
        => new SlideTimelineCuePoint(xelement, context);

    public override ITimelineCuePoint CreateTimelineCuePoint(int time, int id, string name)
        => new SlideTimelineCuePoint(time, id, name);
}
