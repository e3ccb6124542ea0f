/*
 * Event data that carries one shape state, fixed when constructed.
 */
using System;

namespace Zaldaren.Design;

public sealed class ShapeStateEventArgs : EventArgs
{
    public IShapeState ShapeState { get; }

    public ShapeStateEventArgs(IShapeState shapeState)
    {
        ShapeState = shapeState;
    }
}
