using System.Collections.Generic;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

/// <summary>
/// The shapes that moved and what moved them (mouse, keyboard or a reset).
/// </summary>
public class ShapeMoveEventArgs : ShapeEventArgs
{
    public ShapeMoveEventArgs(IReadOnlyList<IShape> shapes, MoveReason moveReason) : base(shapes)
    {
        MoveReason = moveReason;
    }

    public MoveReason MoveReason { get; }
}
