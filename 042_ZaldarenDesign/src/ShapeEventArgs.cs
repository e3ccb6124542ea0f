/*
 * Event data that carries a read-only list of affected shapes, and lets two such events be merged.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public class ShapeEventArgs : EventArgs
{
    public IReadOnlyList<IShape> Shapes { get; private set; }

    /// <summary>
    /// The left operand is changed in place and returned. Shapes from b that a already holds,
    /// compared with Contains, are skipped, so the order of a is kept.
    /// </summary>
    public static ShapeEventArgs operator +(ShapeEventArgs a, ShapeEventArgs b)
    {
        var combined = new List<IShape>(a.Shapes);
        foreach (IShape shape in b.Shapes)
        {
            if (!combined.Contains(shape))
            {
                combined.Add(shape);
            }
        }

        a.Shapes = combined.AsReadOnly();
        return a;
    }

    /// <summary>
    /// The read-only wrapper still reflects later changes to the list passed in.
    /// </summary>
    public ShapeEventArgs(List<IShape> shapes) : this(shapes.AsReadOnly())
    {
    }

    public ShapeEventArgs(IReadOnlyList<IShape> shapes)
    {
        Shapes = shapes;
    }

    public ShapeEventArgs(IShape shape)
    {
        Shapes = new List<IShape> { shape };
    }
}
