/*
 * Builds the import node for a swivel entrance or exit effect. Create takes the first
 * AnimateEffect child of the timing node and the CommonTimeNode of its behavior, throws an
 * Exception when either is missing, and passes that single behavior to the EntranceExitNode base.
 * The node stores no extra setting, so CreateStorylineAnimation only asks the base for a Swivel
 * animation.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Animations;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Animations
{
    internal sealed class SwivelEntranceExitNode : EntranceExitNode
    {
        public static SwivelEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
        {
            // Only the first AnimateEffect child is read. Any further effect children of the same
            // node are ignored.
            var animateEffect = commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateEffect>() ?? throw new Exception("Cannot get AnimateEffect");
            var animationCommonTimeNode = animateEffect.CommonBehavior?.CommonTimeNode ?? throw new Exception("Cannot get animation CommonTimeNode");
            var commonBehaviors = new List<CommonBehavior>
            {
                animateEffect.CommonBehavior,
            };
            return new SwivelEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
        }

        private SwivelEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
            : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
        {

        }

        protected override IShapeAnimation CreateStorylineAnimation()
        {
            var ret = this.CreateBaseStorylineAnimation(ShapeAnimation.Swivel);
            return ret;
        }
    }
}
