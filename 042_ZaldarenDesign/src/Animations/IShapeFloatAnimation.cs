/*
 * Declares a shape animation that adds a settable FloatDirection.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeFloatAnimation : IShapeAnimation
    {
        FloatDirection FloatDirection { get; set; }
    }
}
