/*
 * Declares a shape animation that also carries a settable Direction.
 */
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeDirectionAnimation : IShapeAnimation, IDirectionAnimation
    {
        Direction Direction { get; set; }
    }
}
