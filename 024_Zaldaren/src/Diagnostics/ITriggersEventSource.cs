/*
 * Start and stop events for selecting a shape in triggers; both events carry the shape's Guid.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public partial interface ITriggersEventSource : IDisposable, IEventSource
    {
        void ShapeSelectedStart(Guid shapeId);
        void ShapeSelectedStop(Guid shapeId);
    }
}
