/*
 * Declares a directional shape animation that adds a WipeDirection.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeWipeAnimation : IShapeDirectionAnimation
    {
        WipeDirection WipeDirection { get; set; }
    }
}
