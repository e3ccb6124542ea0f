/*
 * Builds the import node for a wipe entrance or exit effect together with its direction. Create
 * takes the first AnimateEffect child and the CommonTimeNode of its behavior, and throws an
 * Exception when either is missing. The constructor reads the direction from the outer node's
 * preset subtype. CreateStorylineAnimation asks the EntranceExitNode base for a Wipe animation and
 * copies the direction onto it.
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
    internal sealed class WipeEntranceExitNode : EntranceExitNode
    {
        public static WipeEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
        {
            var animateEffect = commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateEffect>() ?? throw new Exception("Cannot get AnimateEffect");
            var animationCommonTimeNode = animateEffect.CommonBehavior?.CommonTimeNode ?? throw new Exception("Cannot get animation CommonTimeNode");
            var commonBehaviors = new List<CommonBehavior>
            {
                animateEffect.CommonBehavior,
            };
            return new WipeEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
        }

        /// <summary>
        /// A subtype of 4 gives Right and 1 gives Top. Any unlisted value, such as 3, goes to
        /// AssertFailWithValue with Right supplied as the fallback.
        /// </summary>
        private static WipeDirection WipeDirectionFromCommonTimeNode(CommonTimeNode commonTimeNode) => commonTimeNode.PresetSubtype.Nullable() switch
        {
          4 => WipeDirection.Right,
          8 => WipeDirection.Left,
          2 => WipeDirection.Bottom,
          1 => WipeDirection.Top,
          _ => PowerPointImportLog.AssertFailWithValue(WipeDirection.Right, "Unexpected wipe direction preset"),
        };

        /// <summary>
        /// Set once in the constructor and only read when the storyline animation is built.
        /// </summary>
        private WipeDirection WipeDirection { get; }

        private WipeEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
            : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
        {
            this.WipeDirection = WipeDirectionFromCommonTimeNode(commonTimeNode);
        }

        protected override IShapeAnimation CreateStorylineAnimation()
        {
            var ret = this.CreateBaseStorylineAnimation(ShapeAnimation.Wipe);
            // The direction is applied only when the base result implements IShapeWipeAnimation.
            // Otherwise the result is returned as it is.
            if (ret is IShapeWipeAnimation animation)
            {
                animation.WipeDirection = this.WipeDirection;
            }
            return ret;
        }
    }
}
