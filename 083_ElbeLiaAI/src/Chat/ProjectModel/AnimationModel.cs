/*
 * Describes one shape's entrance or exit animation as a flat record whose Description attributes
 * explain each field. The parameterless constructor leaves every field unset, so callers fill it
 * in with an object initializer. The other constructor copies from an IShapeAnimations source,
 * choosing the entrance or exit half by a flag, and then passes the chosen animation to
 * SetAnimationProperties. That helper fills only the option fields whose interface the animation
 * implements and leaves the rest null. One model can therefore hold whichever options apply to its
 * type.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class AnimationModel
    {
        [Description("The animation type")]
        public ShapeAnimation Type { get; init; }

        [Description("The animation duration in milliseconds. Higher values for slower animations. The default duration is 750ms")]
        public double? DurationMs { get; init; }

        [Description("Direction the shape itself will enter or exit. Applies to Fly, GrowShrink, Fade, GrowAndTurn, Swivel, Split, Wipe, Shape, Spin, Wheel, and RandomBars animation types. Sets the start location for entrance, and the end location for exit.")]
        public AnimationDirection? Direction { get; set; }

        [Description("Direction of Float animation. Only applies to Float type.")]
        public FloatDirection? FloatDirection { get; set; }

        [Description("Vanishing point of Zoom animation. Only applies to Zoom type.")]
        public VanishingPoint? ZoomVanishingPoint { get; set; }

        [Description("Spin direction for Spin animation. Only applies to Spin type.")]
        public SpinDirection? SpinDirection { get; set; }

        [Description("Spin amount for Spin animation. Only applies to Spin type.")]
        public SpinAmount? SpinAmount { get; set; }

        [Description("Split direction for Split animation. Only applies to Split type.")]
        public SplitDirection? SplitDirection { get; set; }

        [Description("Wipe direction for Wipe animation. Only applies to Wipe type.")]
        public WipeDirection? WipeDirection { get; set; }

        [Description("Shape mask direction for Shape animation. Only applies to Shape type.")]
        public ShapeMaskDirection? ShapeMaskDirection { get; set; }

        [Description("Shape mask type for Shape animation. Only applies to Shape type.")]
        public ShapeMask? ShapeMask { get; set; }

        [Description("Wheel spoke count for Wheel animation. Only applies to Wheel type.")]
        public SpokeCount? WheelSpokeCount { get; set; }

        [Description("Random bars direction for RandomBars animation. Only applies to RandomBars type.")]
        public RandomBarsDirection? RandomBarsDirection { get; set; }

        /// <summary>
        /// Neither constructor sets ByParagraph, so it stays null unless an initializer supplies
        /// it.
        /// </summary>
        [Description("Set to true to apply the entrance animation to each paragraph of text separately. This defaults to false or whole shape.")]
        public bool? ByParagraph { get; init; }

        public AnimationModel()
        {

        }

        /// <summary>
        /// When isEntrance is true, only the Entrance members are read; when false, only the Exit
        /// members, so the two halves are never mixed. DurationMs is null when the source duration
        /// is null; otherwise it is the TimeSpan in milliseconds, so a 0.75 second duration gives
        /// 750.
        /// </summary>
        public AnimationModel(IShapeAnimations shapeAnimations, bool isEntrance)
        {
            if (isEntrance)
            {
                Type = shapeAnimations.EntranceShapeAnimation;
                DurationMs = shapeAnimations.EntranceDuration?.TotalMilliseconds;
                SetAnimationProperties(shapeAnimations.Entrance);
            }
            else
            {
                Type = shapeAnimations.ExitShapeAnimation;
                DurationMs = shapeAnimations.ExitDuration?.TotalMilliseconds;
                SetAnimationProperties(shapeAnimations.Exit);
            }
        }

        /// <summary>
        /// These checks are separate ifs, not else-ifs, so an animation that implements several of
        /// these interfaces fills every matching group. A field whose interface is not implemented
        /// keeps its current value, which is null on a newly built instance.
        /// </summary>
        private void SetAnimationProperties(IShapeAnimation shapeAnimation)
        {
            if (shapeAnimation is IShapeDirectionAnimation shapeDirectionAnimation)
            {
                // Direction is the only option that is converted on copy, through
                // ToAnimationDirection; every other option is assigned as read.
                Direction = shapeDirectionAnimation.Direction.ToAnimationDirection();
            }

            if (shapeAnimation is IShapeFloatAnimation shapeFloatAnimation)
            {
                FloatDirection = shapeFloatAnimation.FloatDirection;
            }

            if (shapeAnimation is IShapeZoomAnimation shapeZoomAnimation)
            {
                ZoomVanishingPoint = shapeZoomAnimation.VanishingPoint;
            }

            // Spin and shape-mask animations each fill two fields from the same cast.
            if (shapeAnimation is IShapeSpinAnimation shapeSpinAnimation)
            {
                SpinDirection = shapeSpinAnimation.SpinDirection;
                SpinAmount = shapeSpinAnimation.SpinAmount;
            }

            if (shapeAnimation is IShapeSplitAnimation shapeSplitAnimation)
            {
                SplitDirection = shapeSplitAnimation.SplitDirection;
            }

            if (shapeAnimation is IShapeWipeAnimation shapeWipeAnimation)
            {
                WipeDirection = shapeWipeAnimation.WipeDirection;
            }

            if (shapeAnimation is IShapeMaskAnimation shapeMaskAnimation)
            {
                ShapeMaskDirection = shapeMaskAnimation.MaskDirection;
                ShapeMask = shapeMaskAnimation.Mask;
            }

            if (shapeAnimation is IShapeWheelAnimation shapeWheelAnimation)
            {
                WheelSpokeCount = shapeWheelAnimation.SpokeCount;
            }

            if (shapeAnimation is IShapeRandomBarsAnimation shapeRandomBarsAnimation)
            {
                RandomBarsDirection = shapeRandomBarsAnimation.RandomBarsDirection;
            }
        }
    }
}
