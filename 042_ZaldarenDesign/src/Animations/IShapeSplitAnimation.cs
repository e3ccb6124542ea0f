/*
 * Declares a directional shape animation that adds a SplitDirection.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeSplitAnimation : IShapeDirectionAnimation
    {
        SplitDirection SplitDirection { get; set; }
    }
}
