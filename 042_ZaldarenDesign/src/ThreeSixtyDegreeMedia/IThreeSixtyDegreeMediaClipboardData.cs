/*
 * Clipboard data for a 360-degree media marker: the marker shape plus a list of child shapes.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

public interface IThreeSixtyDegreeMediaClipboardData : IClipboardDataBase
{
    IThreeSixtyDegreeMediaMarker MarkerShape { get; }

    public List<IShape> ChildShapes { get; }
}
