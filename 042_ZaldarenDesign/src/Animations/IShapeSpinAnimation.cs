/*
 * Declares a directional shape animation that is also an ISpinAnimation and adds spin amount and
 * direction.
 */
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeSpinAnimation : IShapeDirectionAnimation, ISpinAnimation
    {
        SpinAmount SpinAmount { get; set; }
        SpinDirection SpinDirection { get; set; }
    }
}
