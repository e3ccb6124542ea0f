/*
 * Builds a rotate emphasis node from a time node whose child list holds an AnimateRotation. The
 * factory derives a left or right direction from the rotation's By value and validates the nested
 * time node. CreateStorylineAnimation asks the base for a Rotate emphasis and sets that direction
 * on it.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Animations;

using OpenXml;

internal sealed class RotateEmphasisNode : EmphasisNode
{
    public static RotateEmphasisNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
    {
        if (commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateRotation>() is not { } animateRotation)
        {
            throw new Exception("Cannot get AnimateRotation");
        }
        // A missing By counts as 1 and gives Right. Any positive value gives Right, while zero or
        // a negative value gives Left.
        var direction = animateRotation.By.Nullable().GetValueOrDefault(1) > 0 ? EmphasisDirection.Right : EmphasisDirection.Left;
        // The direction is computed before this check, but a missing nested time node still throws
        // and no node is created.
        if (animateRotation.CommonBehavior?.CommonTimeNode is not { } animationCommonTimeNode)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }
        var commonBehaviors = new List<CommonBehavior> { animateRotation.CommonBehavior! };
        return new RotateEmphasisNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode,
            commonBehaviors, direction);
    }

    private EmphasisDirection Direction { get; }

    private RotateEmphasisNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors,
        EmphasisDirection direction) :
        base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
    {
        Direction = direction;
    }

    protected override IShapeEmphasisAnimation CreateStorylineAnimation()
    {
        var animation = CreateBaseStorylineAnimation(ShapeEmphasisAnimation.Rotate);
        // When the base result is not directional, it is returned without the direction.
        if (animation is IDirectionalEmphasisAnimation directionalEmphasis)
        {
            directionalEmphasis.Direction = Direction;
        }
        return animation;
    }
}
