/*
 * Declares a directional shape animation that adds a RandomBarsDirection.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Animations
{
    public interface IShapeRandomBarsAnimation : IShapeDirectionAnimation
    {
        RandomBarsDirection RandomBarsDirection { get; set; }
    }
}
