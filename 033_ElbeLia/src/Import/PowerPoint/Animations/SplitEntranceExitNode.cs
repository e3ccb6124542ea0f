/*
 * Builds the import node for a split entrance or exit effect from a PowerPoint timing node, then
 * turns it into a split shape animation that carries a direction. Create takes the first
 * AnimateEffect child and the CommonTimeNode of its behavior, and throws an Exception if either is
 * missing. The private constructor reads the direction from the outer node's preset subtype.
 * CreateStorylineAnimation asks the EntranceExitNode base for a Split animation and copies that
 * direction onto it.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations
{
    internal sealed class SplitEntranceExitNode : EntranceExitNode
    {
        public static SplitEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
        {
            var animateEffect = commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateEffect>() ?? throw new Exception("Cannot get AnimateEffect");
            var animationCommonTimeNode = animateEffect.CommonBehavior?.CommonTimeNode ?? throw new Exception("Cannot get animation CommonTimeNode");
            // The one-element list holds the CommonBehavior that the throw on the previous
            // statement has already proven non-null.
            var commonBehaviors = new List<CommonBehavior>
            {
                animateEffect.CommonBehavior,
            };
            return new SplitEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
        }

        /// <summary>
        /// A subtype of 26 gives VerticalIn and 37 gives HorizontalOut. Any unlisted value goes to
        /// AssertFailWithValue, with HorizontalIn supplied as the fallback.
        /// </summary>
        private static SplitDirection SplitDirectionFromCommonTimeNode(CommonTimeNode commonTimeNode) => commonTimeNode.PresetSubtype.Nullable() switch
        {
            26 => SplitDirection.VerticalIn,
            42 => SplitDirection.VerticalOut,
            21 => SplitDirection.HorizontalIn,
            37 => SplitDirection.HorizontalOut,
            _ => PowerPointImportLog.AssertFailWithValue(SplitDirection.HorizontalIn, "Unexpected split direction preset"),
        };

        private SplitDirection SplitDirection { get; }

        private SplitEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
            : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
        {
            this.SplitDirection = SplitDirectionFromCommonTimeNode(commonTimeNode);
        }

        protected override IShapeAnimation CreateStorylineAnimation()
        {
            var ret = this.CreateBaseStorylineAnimation(ShapeAnimation.Split);
            // The direction is set only when the base result implements IShapeSplitAnimation. Any
            // other result is returned without it.
            if (ret is IShapeSplitAnimation animation)
            {
                animation.SplitDirection = this.SplitDirection;
            }
            return ret;
        }
    }
}
