/*
 * Declares a directional shape animation that is also an IWheelAnimation and adds a SpokeCount.
 */
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeWheelAnimation : IShapeDirectionAnimation, IWheelAnimation
    {
        SpokeCount SpokeCount { get; set; }
    }
}
