/*
 * Turns a PowerPoint fly-in/fly-out timing node into an entrance/exit node whose storyline
 * animation is Fly with a direction. Create requires the first Animate child and its inner
 * CommonTimeNode. The constructor reads the direction from the outer node's preset subtype, and
 * CreateStorylineAnimation copies that direction onto the animation made by the base class.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

using System.Collections.Generic;
using System;
using Import.PowerPoint.OpenXml;

internal sealed class FlyEntranceExitNode : EntranceExitNode
{
    /// <summary>
    /// Maps the preset subtype number to a direction: for example, 8 gives FromLeft and 12 gives
    /// FromBottomLeft. An absent subtype or any value not listed falls to the default arm, which
    /// goes through AssertFailWithValue with FromBottom as the value used.
    /// </summary>
    private static Direction DirectionFromCommonTimeNode(CommonTimeNode commonTimeNode)
    {
        return commonTimeNode.PresetSubtype.Nullable() switch
        {
            4 => Direction.FromBottom,
            12 => Direction.FromBottomLeft,
            8 => Direction.FromLeft,
            9 => Direction.FromTopLeft,
            1 => Direction.FromTop,
            3 => Direction.FromTopRight,
            2 => Direction.FromRight,
            6 => Direction.FromBottomRight,
            _ => PowerPointImportLog.AssertFailWithValue(Direction.FromBottom, "Unexpected direction preset"),
        };
    }

    private Direction Direction { get; }
    
    private FlyEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
        : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
        // The direction comes from the outer commonTimeNode passed in, not from the Animate
        // child's time node.
        Direction = DirectionFromCommonTimeNode(commonTimeNode);
    }

    public static FlyEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        var childTimeNodeList = commonTimeNode.ChildTimeNodeList;
        // Fly reads an Animate element rather than an AnimateEffect, and only the first one is
        // used.
        var animate = childTimeNodeList?.GetFirstChild<Animate>();
        if (animate is null)
        {
            throw new Exception("Cannot get Animate");
        }

        var animationCommonTimeNode = animate.CommonBehavior?.CommonTimeNode;
        if (animationCommonTimeNode is null)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }

        var commonBehaviors = new List<CommonBehavior>
        {
            animate.CommonBehavior!,
        };

        return new FlyEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
    }
    
    protected override IShapeAnimation CreateStorylineAnimation()
    {
        var animation = CreateBaseStorylineAnimation(ShapeAnimation.Fly);
        // The direction is applied only when the base result implements IShapeFlyAnimation.
        if (animation is IShapeFlyAnimation flyAnimation)
        {
            flyAnimation.Direction = Direction;
        }
        return animation;
    }
}
