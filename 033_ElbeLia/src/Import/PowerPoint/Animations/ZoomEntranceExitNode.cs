/*
 * Builds the import node for a zoom entrance or exit effect together with its vanishing point.
 * Create takes the first AnimateEffect child and the CommonTimeNode of its behavior, and throws an
 * Exception when either is missing. The constructor reads the vanishing point from the outer
 * node's preset subtype. CreateStorylineAnimation asks the EntranceExitNode base for a Zoom
 * animation and copies the vanishing point onto it.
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
    internal sealed class ZoomEntranceExitNode : EntranceExitNode
    {
        public static ZoomEntranceExitNode Create(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode)
        {
            var animateEffect = commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateEffect>() ?? throw new Exception("Cannot get AnimateEffect");
            var animationCommonTimeNode = animateEffect.CommonBehavior?.CommonTimeNode ?? throw new Exception("Cannot get animation CommonTimeNode");
            var commonBehaviors = new List<CommonBehavior>
            {
                animateEffect.CommonBehavior,
            };
            return new ZoomEntranceExitNode(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors);
        }

        /// <summary>
        /// Several subtypes share one result: 0, 16 and 32 give Shape, and 528 and 544 give Slide.
        /// Anything else goes to AssertFailWithValue with Shape supplied as the fallback.
        /// </summary>
        private static VanishingPoint VanishingPointFromCommonTimeNode(CommonTimeNode commonTimeNode) => commonTimeNode.PresetSubtype.Nullable() switch
        {
          0 or 16 or 32 => VanishingPoint.Shape,
          528 or 544 => VanishingPoint.Slide,
          _ => PowerPointImportLog.AssertFailWithValue(VanishingPoint.Shape, "Unexpected vanishing point preset"),
        };

        private VanishingPoint VanishingPoint { get; }

        private ZoomEntranceExitNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode, CommonTimeNode animationCommonTimeNode, IReadOnlyList<CommonBehavior> commonBehaviors)
            : base(parentNode, startTime, commonTimeNode, animationCommonTimeNode, commonBehaviors)
        {
            this.VanishingPoint = VanishingPointFromCommonTimeNode(commonTimeNode);
        }

        protected override IShapeAnimation CreateStorylineAnimation()
        {
            var ret = this.CreateBaseStorylineAnimation(ShapeAnimation.Zoom);
            // Only a result implementing IShapeZoomAnimation gets the vanishing point. Any other
            // result is returned unchanged.
            if (ret is IShapeZoomAnimation animation)
            {
                animation.VanishingPoint = this.VanishingPoint;
            }
            return ret;
        }
    }
}
