/*
 * Converts a PowerPoint float-in/float-out timing node into an entrance/exit node whose storyline
 * animation is a Float with a direction. Create requires the first AnimateEffect child and its
 * inner CommonTimeNode, and turns the preset into Ascend or Descend. CreateStorylineAnimation
 * later applies that stored direction to the animation built by the base class.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

using System.Collections.Generic;
using System;
using Import.PowerPoint.OpenXml;

internal sealed class FloatEntranceExitNode : EntranceExitNode
{    
    /// <summary>
    /// This is fixed at construction and is read only when the storyline animation is created.
    /// </summary>
    private FloatDirection FloatDirection { get; }
    
    private FloatEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors, FloatDirection floatDirection)
        : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
        FloatDirection = floatDirection;
    }
    
    public static FloatEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, EntranceExitPreset entranceExitPreset)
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

        // Only FloatInOutUp gives Ascend. Every other preset passed in gives Descend, including
        // presets that are not float presets.
        var floatDirection = entranceExitPreset == EntranceExitPreset.FloatInOutUp ? FloatDirection.Ascend : FloatDirection.Descend;
        
        return new FloatEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors, floatDirection);
    }

    protected override IShapeAnimation CreateStorylineAnimation()
    {
        var animation = CreateBaseStorylineAnimation(ShapeAnimation.Float);
        // The direction is set only when the base result implements IShapeFloatAnimation.
        // Otherwise the animation is returned unchanged.
        if (animation is IShapeFloatAnimation floatAnimation)
        {
            floatAnimation.FloatDirection = FloatDirection;
        }
        return animation;
    }
}
