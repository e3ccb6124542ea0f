/*
 * Event source with a start/stop pair, ids 1 and 2, for shape selection in the triggers view.
 * Public Guid overloads are marked NonEvent and convert the id to a string before calling the
 * private event methods that write it.
 */
namespace Zaldaren.Diagnostics;

using System;
using System.Diagnostics.Tracing;

[EventSource(Name = "Zaldaren-360-Triggers")]
sealed class TriggersEventSource : EventSource, ITriggersEventSource
{
    [NonEvent]
    public void ShapeSelectedStart(Guid shapeId) => ShapeSelectedStart(shapeId.ToString("D"));

    [NonEvent]
    public void ShapeSelectedStop(Guid shapeId) => ShapeSelectedStop(shapeId.ToString("D"));

    const int TriggersShapeSelectedStartId = 1;
    [Event(TriggersShapeSelectedStartId, Level = EventLevel.Informational)]
    void ShapeSelectedStart(string shapeId)
    {
        // Private event methods take the string form, which is the payload type recorded for ids 1
        // and 2.
        WriteEvent(TriggersShapeSelectedStartId, shapeId);
    }

    const int TriggersShapeSelectedStopId = 2;
    [Event(TriggersShapeSelectedStopId, Level = EventLevel.Informational)]
    void ShapeSelectedStop(string shapeId)
    {
        WriteEvent(TriggersShapeSelectedStopId, shapeId);
    }
}
