/*
 * Builds a random bars entrance or exit node from a time node whose child list holds an
 * AnimateEffect. The factory validates the effect and its nested time node, and the constructor
 * fixes the bar direction from the outer node's preset subtype. CreateStorylineAnimation asks the
 * base for a RandomBars animation and sets the direction on it.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Animations;

using OpenXml;

internal sealed class RandomBarsEntranceExitNode : EntranceExitNode
{
    /// <summary>
    /// Throws when the AnimateEffect or its nested time node is missing. The single behavior in the
    /// list is the effect's own behavior.
    /// </summary>
    public static RandomBarsEntranceExitNode Create(ContainerNode parentNode, uint? startTime,
        CommonTimeNode commonTimeNode)
    {
        if (commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateEffect>() is not { } animateEffect)
        {
            throw new Exception("Cannot get AnimateEffect");
        }
        if (animateEffect.CommonBehavior?.CommonTimeNode is not { } animationCommonTimeNode)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }
        var commonBehaviors = new List<CommonBehavior> { animateEffect.CommonBehavior! };
        return new RandomBarsEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode,
            commonBehaviors);
    }

    /// <summary>
    /// Subtype 5 gives Horizontal and 10 gives Vertical. Any other value, including a missing one,
    /// is reported through AssertFailWithValue and falls back to Vertical.
    /// </summary>
    private static RandomBarsDirection RandomBarsDirectionFromCommonTimeNode(CommonTimeNode commonTimeNode)
    {
        // Reads the subtype from the outer time node, not from the nested animation node.
        return commonTimeNode.PresetSubtype.Nullable() switch
        {
            5 => RandomBarsDirection.Horizontal,
            10 => RandomBarsDirection.Vertical,
            _ => PowerPointImportLog.AssertFailWithValue(RandomBarsDirection.Vertical, "Unexpected random bars direction preset")
        };
    }

    private RandomBarsDirection RandomBarsDirection { get; }

    private RandomBarsEntranceExitNode(ContainerNode parentNode, uint? startTime,
        CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode,
        IReadOnlyList<CommonBehavior> commonBehaviors) :
        base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
        RandomBarsDirection = RandomBarsDirectionFromCommonTimeNode(commonTimeNode);
    }

    protected override IShapeAnimation CreateStorylineAnimation()
    {
        var animation = CreateBaseStorylineAnimation(ShapeAnimation.RandomBars);
        // When the base result is not an IShapeRandomBarsAnimation, it is returned without a
        // direction.
        if (animation is IShapeRandomBarsAnimation randomBars)
        {
            randomBars.RandomBarsDirection = RandomBarsDirection;
        }
        return animation;
    }
}
