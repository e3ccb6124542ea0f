/*
 * Builds a pulse emphasis node from a time node whose child list holds an AnimateEffect. The
 * factory validates the effect and its nested time node and passes both to EmphasisNode through
 * the private constructor. CreateStorylineAnimation then asks the base for a Pulse emphasis.
 */
using Zaldaren.Design.Animations;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Animations;

using OpenXml;

internal sealed class PulseEmphasisNode : EmphasisNode
{
    /// <summary>
    /// Throws when the AnimateEffect or its nested time node is missing. The behavior list holds
    /// only that effect's behavior, which the second check has already shown to be non-null.
    /// </summary>
    public static PulseEmphasisNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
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
        return new PulseEmphasisNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode,
            commonBehaviors);
    }

    private PulseEmphasisNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors) :
        base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors) { }

    protected override IShapeEmphasisAnimation CreateStorylineAnimation()
    {
        return CreateBaseStorylineAnimation(ShapeEmphasisAnimation.Pulse);
    }
}
