/*
 * Builds the activity for selecting a shape in the triggers view, keyed by the shape's Guid.
 */
namespace Zaldaren.Diagnostics;

using System;

sealed class TriggersActivities : Activities<ITriggersEventSource>, ITriggersActivities
{
    // constructors
    public TriggersActivities(ITriggersEventSource triggersEventSource) : base(triggersEventSource)
    {
    }

    // methods
    public IActivity SelectShape(Guid shapeGuid)
    {
        EventSource.ShapeSelectedStart(shapeGuid);
        // The lambda returns the captured Guid, so start and stop both identify the same shape.
        return Create(ActivityType.TriggersShapeSelected, EventSource.ShapeSelectedStop, () => shapeGuid);
    }
}
