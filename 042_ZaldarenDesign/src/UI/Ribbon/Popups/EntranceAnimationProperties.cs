/*
 * Adapts the entrance side of the shared animation state to IAnimationProperties, so popup code
 * can edit options without knowing whether they are entrance or exit settings. Each property
 * forwards to a matching entrance field of the static AnimationContext. Instances therefore hold
 * no state, and any two of them see the same values. The two Supports checks are instead worked
 * out from the shapes queued in FormatterContext.
 */
using System.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups;

internal class EntranceAnimationProperties : IAnimationProperties
{
    public Direction? Direction
    {
        get => AnimationContext.ShapeEntranceDirection;
        set => AnimationContext.ShapeEntranceDirection = value;
    }

    public bool SupportsSequence =>
        FormatterContext.ShapesToAnimate.All(shape => shape.SupportsEntranceAnimationByFirstLevel);
    
    public bool SupportsNoDirection =>
        FormatterContext.ShapesToAnimate.All(shape => shape.Animations.EntranceShapeAnimation != Zaldaren.Design.Animations.ShapeAnimation.Fly);
    
    public AnimateByLevel? Level
    {
        get => AnimationContext.ShapeEntranceLevel;
        set => AnimationContext.ShapeEntranceLevel = value;
    }

    /// <summary>
    /// No setter is exposed, unlike the option properties around it.
    /// </summary>
    public ShapeAnimation? ShapeAnimation => AnimationContext.ShapeEntranceAnimation;
    
    public FloatDirection? FloatDirection
    {
        get => AnimationContext.ShapeEntranceFloatDirection;
        set => AnimationContext.ShapeEntranceFloatDirection = value;
    }
    
    public SplitDirection? SplitDirection
    {
        get => AnimationContext.ShapeEntranceSplitDirection;
        set => AnimationContext.ShapeEntranceSplitDirection = value;
    }
    
    public WipeDirection? WipeDirection
    {
        get => AnimationContext.ShapeEntranceWipeDirection;
        set => AnimationContext.ShapeEntranceWipeDirection = value;
    }
    
    public ShapeMaskDirection? ShapeMaskDirection
    {
        get => AnimationContext.ShapeEntranceShapeMaskDirection;
        set => AnimationContext.ShapeEntranceShapeMaskDirection = value;
    }
    
    public ShapeMask? ShapeMask
    {
        get => AnimationContext.ShapeEntranceShapeMask;
        set => AnimationContext.ShapeEntranceShapeMask = value;
    }

    public VanishingPoint? VanishingPoint
    {
        get => AnimationContext.ShapeEntranceVanishingPoint;
        set => AnimationContext.ShapeEntranceVanishingPoint = value;
    }

    public SpinDirection? SpinDirection
    {
        get => AnimationContext.ShapeEntranceSpinDirection;
        set => AnimationContext.ShapeEntranceSpinDirection = value;
    }
    
    public SpinAmount? SpinAmount
    {
        get => AnimationContext.ShapeEntranceSpinAmount;
        set => AnimationContext.ShapeEntranceSpinAmount = value;
    }
    
    public SpokeCount? SpokeCount
    {
        get => AnimationContext.ShapeEntranceSpokeCount;
        set => AnimationContext.ShapeEntranceSpokeCount = value;
    }
    
    public RandomBarsDirection? RandomBarsDirection
    {
        get => AnimationContext.ShapeEntranceRandomBarsDirection;
        set => AnimationContext.ShapeEntranceRandomBarsDirection = value;
    }
}
