/*
 * Describes one emphasis animation on a shape, built either by an initializer or by copying an
 * existing IShapeEmphasisAnimation. A copied model carries in Id the unique key made from the
 * animation's Guid, which lets it point back to that existing animation. A model built by an
 * initializer has no id unless one is given. Direction is filled only for animations that
 * implement IDirectionalEmphasisAnimation.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class EmphasisAnimationModel
    {
        [Description("The emphasis animation type. When  updating an existing animation, reuse the existing EmphasisType unless asked to change.")]
        public ShapeEmphasisAnimation EmphasisType { get; init; }

        [Description("The animation duration in milliseconds. Higher values for slower animations.")]
        public double? DurationMs { get; init; }

        [Description("The easing type for the animation. Only applies to Grow, Shrink, TiltAndGrow, and Rotate types.")]
        public EmphasisEasing? Easing { get; set; }

        [Description("The amount of emphasis. Applies to every type except Rotate and Flash. The Restore value only applies to Grow and Shrink types.")]
        public EmphasisAmount? EmphasisAmount { get; set; }

        [Description("Direction of animation. Only applies to Teeter, Tilt, TiltAndGrow, and Rotate types.")]
        public EmphasisDirection? Direction { get; set; }

        [Description("The id of the emphasis animation, if it already exists. Otherwise null")]
        public string? Id { get; set; }

        public EmphasisAnimationModel()
        {

        }

        public EmphasisAnimationModel(IShapeEmphasisAnimation emphasisAnimation)
        {
            EmphasisType = emphasisAnimation.EmphasisType;
            // Duration is copied on every path as milliseconds, so a copied model always has
            // DurationMs; a 1.5 second duration gives 1500.
            DurationMs = emphasisAnimation.Duration.TotalMilliseconds;
            Easing = emphasisAnimation.Easing;
            EmphasisAmount = emphasisAnimation.EmphasisAmount;
            Id = CommonUtils.GetUniqueKey(emphasisAnimation.Guid);

            if (emphasisAnimation is IDirectionalEmphasisAnimation directionalEmphasisAnimation)
            {
                Direction = directionalEmphasisAnimation.Direction;
            }
        }
    }
}
