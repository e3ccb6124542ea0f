/*
 * Builds the import node for a teeter emphasis effect, driven only by the rotation part of the
 * timing node. Create takes the first AnimateRotation child and the CommonTimeNode of its
 * behavior, and throws when either is missing. It then computes a run length from that behavior
 * and hands everything to the EmphasisNode base. CreateStorylineAnimation asks the base for a
 * Teeter emphasis animation.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Animations;
using DocumentFormat.OpenXml.Presentation;
using ElbeLia.Import.PowerPoint.OpenXml;

namespace ElbeLia.Import.PowerPoint.Animations
{
    internal sealed class TeeterEmphasisNode : EmphasisNode
    {
        public static TeeterEmphasisNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
        {
            var animateRotation = commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateRotation>() ?? throw new Exception("Cannot get AnimateRotation");
            var animationCommonTimeNode = animateRotation.CommonBehavior?.CommonTimeNode ?? throw new Exception("Cannot get animation CommonTimeNode");
            var commonBehaviors = new List<CommonBehavior>
            {
                // Only the rotation is enough for the Teeter animation
                animateRotation.CommonBehavior
            };
            // The null-forgiving operator holds because the throw above has already proven
            // CommonBehavior non-null. The run length computed here is passed on to the base
            // constructor.
            var runLength = AnimationNode.RunLengthFromSelectedCommonBehavior(animateRotation.CommonBehavior!, 100U);
            return new TeeterEmphasisNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors, runLength);
        }

        private TeeterEmphasisNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors, uint? runLength)
            : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors, runLength)
        {

        }

        protected override IShapeEmphasisAnimation CreateStorylineAnimation()
        {
            var ret = this.CreateBaseStorylineAnimation(ShapeEmphasisAnimation.Teeter);
            return ret;
        }
    }
}
