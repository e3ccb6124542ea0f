/*
 * Builds a bounce entrance or exit animation node from a preset time node. Create pulls the first
 * AnimateEffect from the node's child list and reads that effect's own time node. It throws if
 * either one is absent. It then works out a run length, and the base class turns that into a
 * bounce animation with that duration.
 */
using Zaldaren.Design.Animations;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Animations;

internal sealed class BounceEntranceExitNode : EntranceExitNode
{
    public static BounceEntranceExitNode Create(
        ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        var animateEffect = commonTimeNode.ChildTimeNodeList
            ?.GetFirstChild<AnimateEffect>();
        if (animateEffect == null)
        {
            throw new Exception("Cannot get AnimateEffect");
        }
        var animationCommonTimeNode = animateEffect.CommonBehavior?.CommonTimeNode;
        if (animationCommonTimeNode == null)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }
        var commonBehaviors = new List<CommonBehavior>() { animateEffect.CommonBehavior };

        // Entrance presets default to 290 and every other preset class to 90. This default goes to
        // RunLengthFromSelectedCommonBehavior together with the effect's behavior.
        var defaultRunLength = commonTimeNode.PresetClass.Nullable() == TimeNodePresetClassValues.Entrance ? 290u : 90u;
        var runLength = RunLengthFromSelectedCommonBehavior(animateEffect.CommonBehavior, defaultRunLength);
        return new BounceEntranceExitNode(
            parentNode, startTime, commonTimeNode, animationCommonTimeNode,
            commonBehaviors, runLength);
    }

    private BounceEntranceExitNode(
        ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors,
        uint runLength) : base(
            parentNode, startTime, commonTimeNode, animationCommonTimeNode,
            commonBehaviors, runLength)
    {
    }

    /// <summary>
    /// Returns the bounce animation from the base helper, which already carries the exit flag and
    /// the duration taken from RunLength.
    /// </summary>
    protected override IShapeAnimation CreateStorylineAnimation() => CreateBaseStorylineAnimation(
        ShapeAnimation.Bounce);
}
