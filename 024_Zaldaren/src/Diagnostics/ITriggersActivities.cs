/*
 * Creates an activity scope around selecting a shape in triggers, identified by its Guid.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public interface ITriggersActivities
    {
        IActivity SelectShape(Guid shapeGuid);
    }
}
