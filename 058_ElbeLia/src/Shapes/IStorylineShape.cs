/*
 * Extends a shape with a read-only Story it is tied to.
 */
using Zaldaren.Design;

namespace ElbeLia.Shapes
{
    public interface IStorylineShape : IShape
    {
        Story Story { get; }
    }
}
