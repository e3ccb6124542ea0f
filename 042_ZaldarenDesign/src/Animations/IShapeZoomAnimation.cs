/*
 * Declares a shape animation, without Direction, that adds a VanishingPoint.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeZoomAnimation : IShapeAnimation
    {
        VanishingPoint VanishingPoint { get; set; }
    }
}
