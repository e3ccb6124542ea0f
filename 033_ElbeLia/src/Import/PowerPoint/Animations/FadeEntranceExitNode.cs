/*
 * Builds fade entrance/exit nodes from a PowerPoint timing node, using either of two source
 * shapes: a fade whose child list holds an AnimateEffect, or an appear/disappear whose child list
 * holds a SetBehavior. Each factory takes the first matching child, its CommonBehavior and that
 * behavior's inner CommonTimeNode, and passes them with the outer node to the base constructor.
 * Both paths give the same storyline kind, Fade, so an appear/disappear is imported as a fade.
 */
using Zaldaren.Design.Animations;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

using System.Collections.Generic;
using System;
using Import.PowerPoint.OpenXml;

internal sealed class FadeEntranceExitNode : EntranceExitNode
{
    private FadeEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
        : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
    }
    
    /// <summary>
    /// Only the first AnimateEffect child is read. A missing child list or a missing effect throws
    /// instead of producing a node with no behavior.
    /// </summary>
    public static FadeEntranceExitNode CreateFromFade(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        var childTimeNodeList = commonTimeNode.ChildTimeNodeList;
        var animateEffect = childTimeNodeList?.GetFirstChild<AnimateEffect>();
        if (animateEffect is null)
        {
            throw new Exception("Cannot get AnimateEffect");
        }

        var animationCommonTimeNode = animateEffect.CommonBehavior?.CommonTimeNode;
        if (animationCommonTimeNode is null)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }

        var commonBehaviors = new List<CommonBehavior>
        {
            animateEffect.CommonBehavior!,
        };

        return new FadeEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
    }
    
    public static FadeEntranceExitNode CreateFromAppearDisappear(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        var childTimeNodeList = commonTimeNode.ChildTimeNodeList;
        // SetBehavior takes the place that AnimateEffect has in CreateFromFade. Any children after
        // the first are ignored.
        var setBehavior = childTimeNodeList?.GetFirstChild<SetBehavior>();
        if (setBehavior is null)
        {
            throw new Exception("Cannot get SetBehavior");
        }

        var animationCommonTimeNode = setBehavior.CommonBehavior?.CommonTimeNode;
        if (animationCommonTimeNode is null)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }

        var commonBehaviors = new List<CommonBehavior>
        {
            setBehavior.CommonBehavior!,
        };

        return new FadeEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
    }
    
    /// <summary>
    /// Both factories map to ShapeAnimation.Fade because the node keeps no record of which factory
    /// built it.
    /// </summary>
    protected override IShapeAnimation CreateStorylineAnimation()
    {
        return CreateBaseStorylineAnimation(ShapeAnimation.Fade);
    }
}
