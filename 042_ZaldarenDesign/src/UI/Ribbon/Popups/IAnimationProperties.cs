/*
 * Animation option state for a ribbon popup. It holds settable options for direction and its
 * float, split, wipe, shape-mask, spin and random-bars variants, plus the mask shape, vanishing
 * point, spin amount, spoke count and level. Read-only flags report whether sequencing and a
 * no-direction choice are supported. Every option is nullable, so an implementation can leave any
 * of them without a value; ShapeAnimation can only be read.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    internal interface IAnimationProperties
    {
        Direction? Direction { get; set; }

        bool SupportsSequence { get; }
        bool SupportsNoDirection { get; }
        AnimateByLevel? Level { get; set; }
        ShapeAnimation? ShapeAnimation { get; }
        FloatDirection? FloatDirection { get; set; }
        SplitDirection? SplitDirection { get; set; }
        WipeDirection? WipeDirection { get; set; }

        ShapeMaskDirection? ShapeMaskDirection { get; set; }
        ShapeMask? ShapeMask { get; set; }

        VanishingPoint? VanishingPoint { get; set; }
        SpinDirection? SpinDirection { get; set; }
        SpinAmount? SpinAmount { get; set; }
        SpokeCount? SpokeCount { get; set; }
        RandomBarsDirection? RandomBarsDirection { get; set; }
    }
}
