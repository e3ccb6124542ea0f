/*
 * Mirrors the entrance adapter for exit animations: each IAnimationProperties member forwards to
 * the matching exit field of the static AnimationContext, so instances carry no state of their
 * own. Sequencing support and whether the no-direction choice applies are worked out from all
 * shapes queued in FormatterContext, using each shape's exit settings.
 */
using System.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups;

internal class ExitAnimationProperties : IAnimationProperties
{
    /// <summary>
    /// Null is passed through both ways, as it is for every nullable option below.
    /// </summary>
    public Direction? Direction
    {
        get => AnimationContext.ShapeExitDirection;
        set => AnimationContext.ShapeExitDirection = value;
    }

    /// <summary>
    /// Every queued shape must support exit animation by first level; an empty collection gives
    /// true.
    /// </summary>
    public bool SupportsSequence => FormatterContext.ShapesToAnimate.All(shape => shape.SupportsExitAnimationByFirstLevel);
    
    public bool SupportsNoDirection => 
        FormatterContext.ShapesToAnimate.All(shape => shape.Animations.ExitShapeAnimation != Zaldaren.Design.Animations.ShapeAnimation.Fly);
    
    public AnimateByLevel? Level
    {
        get => AnimationContext.ShapeExitLevel;
        set => AnimationContext.ShapeExitLevel = value;
    }

    /// <summary>
    /// Only a getter: this adapter reads the exit animation kind but cannot change it.
    /// </summary>
    public ShapeAnimation? ShapeAnimation => AnimationContext.ShapeExitAnimation;
    
    public FloatDirection? FloatDirection
    {
        get => AnimationContext.ShapeExitFloatDirection;
        set => AnimationContext.ShapeExitFloatDirection = value;
    }
    
    public SplitDirection? SplitDirection
    {
        get => AnimationContext.ShapeExitSplitDirection;
        set => AnimationContext.ShapeExitSplitDirection = value;
    }
    
    public WipeDirection? WipeDirection
    {
        get => AnimationContext.ShapeExitWipeDirection;
        set => AnimationContext.ShapeExitWipeDirection = value;
    }
    
    public ShapeMaskDirection? ShapeMaskDirection
    {
        get => AnimationContext.ShapeExitShapeMaskDirection;
        set => AnimationContext.ShapeExitShapeMaskDirection = value;
    }
    
    public ShapeMask? ShapeMask
    {
        get => AnimationContext.ShapeExitShapeMask;
        set => AnimationContext.ShapeExitShapeMask = value;
    }
    
    public VanishingPoint? VanishingPoint
    {
        get => AnimationContext.ShapeExitVanishingPoint;
        set => AnimationContext.ShapeExitVanishingPoint = value;
    }

    public SpinDirection? SpinDirection
    {
        get => AnimationContext.ShapeExitSpinDirection;
        set => AnimationContext.ShapeExitSpinDirection = value;
    }
    
    public SpinAmount? SpinAmount
    {
        get => AnimationContext.ShapeExitSpinAmount;
        set => AnimationContext.ShapeExitSpinAmount = value;
    }
    
    public SpokeCount? SpokeCount
    {
        get => AnimationContext.ShapeExitSpokeCount;
        set => AnimationContext.ShapeExitSpokeCount = value;
    }
    
    public RandomBarsDirection? RandomBarsDirection
    {
        get => AnimationContext.ShapeExitRandomBarsDirection;
        set => AnimationContext.ShapeExitRandomBarsDirection = value;
    }
}
