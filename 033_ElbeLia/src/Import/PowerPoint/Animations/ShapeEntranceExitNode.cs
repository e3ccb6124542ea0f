/*
 * Builds a shape-mask entrance or exit node from a time node whose child list holds an
 * AnimateEffect. The factory validates the effect and its nested time node. The constructor
 * derives the mask from the outer node's preset id and the mask direction from its preset subtype.
 * CreateStorylineAnimation asks the base for a Shape animation and copies both values onto it.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Animations;

using OpenXml;

internal sealed class ShapeEntranceExitNode : EntranceExitNode
{
    public static ShapeEntranceExitNode Create(ContainerNode parentNode, uint? startTime,
        CommonTimeNode commonTimeNode)
    {
        // Throws when the AnimateEffect or its nested time node is missing. The behavior list
        // holds only that effect's behavior.
        if (commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateEffect>() is not { } animateEffect)
        {
            throw new Exception("Cannot get AnimateEffect");
        }
        if (animateEffect.CommonBehavior?.CommonTimeNode is not { } animationCommonTimeNode)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }
        var commonBehaviors = new List<CommonBehavior> { animateEffect.CommonBehavior! };
        return new ShapeEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode,
            commonBehaviors);
    }

    /// <summary>
    /// Reads the preset id from the outer time node passed to the constructor, not from the nested
    /// animation node.
    /// </summary>
    private static ShapeMask MaskFromCommonTimeNode(CommonTimeNode commonTimeNode)
    {
        // Preset ids 4, 6, 8 and 13 map to box, circle, diamond and plus; any other id is logged
        // and becomes diamond.
        return commonTimeNode.PresetId.Nullable() switch
        {
            4 => ShapeMask.Box,
            6 => ShapeMask.Circle,
            8 => ShapeMask.Diamond,
            13 => ShapeMask.Plus,
            _ => PowerPointImportLog.AssertFailWithValue(ShapeMask.Diamond, "Unexpected shape mask preset")
        };
    }

    /// <summary>
    /// Subtype 16 gives Out and 32 gives In. Any other or missing value is reported and falls back
    /// to Out.
    /// </summary>
    private static ShapeMaskDirection MaskDirectionFromCommonTimeNode(CommonTimeNode commonTimeNode)
    {
        return commonTimeNode.PresetSubtype.Nullable() switch
        {
            16 => ShapeMaskDirection.Out,
            32 => ShapeMaskDirection.In,
            _ => PowerPointImportLog.AssertFailWithValue(ShapeMaskDirection.Out, "Unexpected shape mask direction preset")
        };
    }

    private ShapeMask Mask { get; }

    private ShapeMaskDirection MaskDirection { get; }

    private ShapeEntranceExitNode(ContainerNode parentNode, uint? startTime,
        CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode,
        IReadOnlyList<CommonBehavior> commonBehaviors) :
        base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
        // Both values are fixed once at construction, so unexpected presets are reported when the
        // node is built rather than when its animation is created.
        Mask = MaskFromCommonTimeNode(commonTimeNode);
        MaskDirection = MaskDirectionFromCommonTimeNode(commonTimeNode);
    }

    protected override IShapeAnimation CreateStorylineAnimation()
    {
        var animation = CreateBaseStorylineAnimation(ShapeAnimation.Shape);
        // When the base result is not an IShapeMaskAnimation, it is returned with neither the mask
        // nor the direction set.
        if (animation is IShapeMaskAnimation mask)
        {
            mask.Mask = Mask;
            mask.MaskDirection = MaskDirection;
        }
        return animation;
    }
}
