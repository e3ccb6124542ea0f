/*
 * Turns a PowerPoint scale animation into a grow or shrink emphasis node with a low or high
 * amount. Create reads the first AnimateScale child, sorts its by-position into grow or shrink and
 * an amount, and requires the behavior's CommonTimeNode. CreateStorylineAnimation chooses Grow or
 * Shrink and sets the stored amount on the animation returned by the base class.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

using System.Collections.Generic;
using System;
using Import.PowerPoint.OpenXml;

internal sealed class GrowShrinkEmphasisNode : EmphasisNode
{
    private bool IsGrow { get; }
    private EmphasisAmount EmphasisAmount { get; }

    private GrowShrinkEmphasisNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors, bool isGrow, EmphasisAmount emphasisAmount)
        : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
        IsGrow = isGrow;
        EmphasisAmount = emphasisAmount;
    }
    
    public static GrowShrinkEmphasisNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        var childTimeNodeList = commonTimeNode.ChildTimeNodeList;
        var animateScale = childTimeNodeList?.GetFirstChild<AnimateScale>();
        if (animateScale is null)
        {
            throw new Exception("Cannot get AnimateScale");
        }

        var byPosition = animateScale.ByPosition;
        // A missing by-position or missing axis defaults to 100000, which is the boundary between
        // the shrink and grow arms below.
        var x = byPosition?.X.Nullable() ?? 100000;
        var y = byPosition?.Y.Nullable() ?? 100000;
        // X is used unless it equals 100000, in which case Y is used. For example, X=100000 and
        // Y=150000 gives 150000.
        var direction = x == 100000 ? y : x;

        // Worked values: 50000 is below 100000 and at least 37500, so it gives shrink Low. 25000
        // gives shrink High. 100000 and 150000 give grow Low. 275000 and above give grow High.
        var (isGrow, emphasisAmount) = direction switch
        {
            < 100000 => direction is >= 37500 ? (false, EmphasisAmount.Low) : (false, EmphasisAmount.High),
            < 275000 => (true, EmphasisAmount.Low),
            _ =>  (true, EmphasisAmount.High),
        };

        // The classification runs before this check, but a missing time node still throws, so no
        // node is returned.
        var animationCommonTimeNode = animateScale.CommonBehavior?.CommonTimeNode;
        if (animationCommonTimeNode is null)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }

        var commonBehaviors = new List<CommonBehavior>
        {
            animateScale.CommonBehavior!,
        };

        return new GrowShrinkEmphasisNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors, isGrow, emphasisAmount);
    }

    protected override IShapeEmphasisAnimation CreateStorylineAnimation()
    {
        var shapeAnimation = IsGrow ? ShapeEmphasisAnimation.Grow : ShapeEmphasisAnimation.Shrink;
        var animation = CreateBaseStorylineAnimation(shapeAnimation);
        // The amount is set on the animation after the base class creates it.
        animation.EmphasisAmount = EmphasisAmount;
        return animation;
    }
}
