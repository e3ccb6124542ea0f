/*
 * Builds the import node for a wheel entrance or exit effect together with its spoke count. Create
 * takes the first AnimateEffect child and the CommonTimeNode of its behavior, and throws an
 * Exception when either is missing. The constructor reads the spoke count from the outer node's
 * preset subtype. CreateStorylineAnimation asks the EntranceExitNode base for a Wheel animation
 * and copies the count onto it.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations
{
    internal sealed class WheelEntranceExitNode : EntranceExitNode
    {
        public static WheelEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
        {
            var animateEffect = commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateEffect>() ?? throw new Exception("Cannot get AnimateEffect");
            var animationCommonTimeNode = animateEffect.CommonBehavior?.CommonTimeNode ?? throw new Exception("Cannot get animation CommonTimeNode");
            var commonBehaviors = new List<CommonBehavior>
            {
                animateEffect.CommonBehavior,
            };
            return new WheelEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
        }

        // Unsupported spoke counts fall back to eight spokes
        private static SpokeCount SpokeCountFromCommonTimeNode(CommonTimeNode commonTimeNode) => commonTimeNode.PresetSubtype.Nullable() switch
        {
          1 => SpokeCount.One,
          2 => SpokeCount.Two,
          3 => SpokeCount.Three,
          4 => SpokeCount.Four,
          8 => SpokeCount.Eight,
          _ => PowerPointImportLog.AssertFailWithValue(SpokeCount.Eight, "Unexpected spoke count preset"),
        };

        /// <summary>
        /// Set once in the constructor and read only when the storyline animation is built.
        /// </summary>
        private SpokeCount SpokeCount { get; }

        private WheelEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
            : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
        {
            // The subtype is read from the outer preset node, not from the behavior's time node.
            // For example, a subtype of 4 gives SpokeCount.Four, while 5 or 6 give Eight.
            this.SpokeCount = SpokeCountFromCommonTimeNode(commonTimeNode);
        }

        protected override IShapeAnimation CreateStorylineAnimation()
        {
            var ret = this.CreateBaseStorylineAnimation(ShapeAnimation.Wheel);
            // Only a result implementing IShapeWheelAnimation receives the spoke count. Any other
            // result is returned unchanged.
            if (ret is IShapeWheelAnimation animation)
            {
                animation.SpokeCount = this.SpokeCount;
            }
            return ret;
        }
    }
}
