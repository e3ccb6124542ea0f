/*
 * Declares a directional shape animation that adds a mask shape and a mask direction.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeMaskAnimation : IShapeDirectionAnimation
    {
        ShapeMask Mask { get; set; }
        ShapeMaskDirection MaskDirection { get; set; }
    }
}
