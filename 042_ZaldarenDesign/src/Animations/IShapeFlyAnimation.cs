using Zaldaren.Model.Animations;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// A shape's fly-in or fly-out; the player plays it by its direction.
    /// </summary>
    public interface IShapeFlyAnimation : IShapeDirectionAnimation, IFlyAnimation
    {
    }
}
