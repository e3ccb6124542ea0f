using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Design;

/// <summary>
/// The given shapes and, depth first after each, the shapes they hold (the children of groups and
/// other containers); only those of type T are yielded.
/// </summary>
public sealed class ShapeEnumerable<T> : IEnumerable<T> where T : IShape
{
    private readonly IEnumerable<IShape> shapes;

    public ShapeEnumerable(IEnumerable<IShape> shapes)
    {
        this.shapes = shapes ?? new IShape[0];
    }

    public IEnumerator<T> GetEnumerator() => Enumerate(shapes).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private static IEnumerable<T> Enumerate(IEnumerable<IShape> shapes)
    {
        foreach (var shape in shapes)
        {
            if (shape is T match)
            {
                yield return match;
            }

            if (shape != null && shape.HasChildren && shape.Children != null)
            {
                foreach (var child in Enumerate(shape.Children))
                {
                    yield return child;
                }
            }
        }
    }
}
