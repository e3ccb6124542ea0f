/*
 * Builds a grow-and-turn entrance/exit node from a PowerPoint timing node. Create requires the
 * first AnimateEffect child and the CommonTimeNode inside its CommonBehavior, and passes both with
 * the outer node to the base class. CreateStorylineAnimation asks the base class for a GrowAndTurn
 * animation with no further settings.
 */
using Zaldaren.Design.Animations;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations;

using System.Collections.Generic;
using System;
using Import.PowerPoint.OpenXml;

internal sealed class GrowAndTurnEntranceExitNode : EntranceExitNode
{
    private GrowAndTurnEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
        : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
    }
    
    public static GrowAndTurnEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        // A missing child list, effect or behavior time node throws, so a node is never created
        // with an empty behavior list.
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

        // The list holds exactly one behavior, the effect's own.
        var commonBehaviors = new List<CommonBehavior>
        {
            animateEffect.CommonBehavior!,
        };

        return new GrowAndTurnEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
    }
    
    protected override IShapeAnimation CreateStorylineAnimation()
    {
        return CreateBaseStorylineAnimation(ShapeAnimation.GrowAndTurn);
    }
}
