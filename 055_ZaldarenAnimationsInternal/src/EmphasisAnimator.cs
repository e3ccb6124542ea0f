using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;


namespace Zaldaren.Animations.Internal
{
    internal class EmphasisAnimator : Animator
    {

        /// <summary>
        /// Changes border, fill or text colour to the animation's colour according to the three
        /// flags.
        /// </summary>
        protected override bwTweenColor AddTweenColor()
        {
            return new bwTweenColor(Duration, eEasingType.circular, eEasingDirection.easeout, EmphasisAnimation.ChangeBorderColor, EmphasisAnimation.ChangeFillColor, EmphasisAnimation.ChangeTextColor)
            {
                // This is the TEXT Color
                Text = EmphasisAnimation.ChangeTextColor,
                // Set the color of the fill here ALWAYS. Even if we are not updating the fill
                // being emphasized. This means we can use a single tween rather than 2. 
                Segments = {
                    new bwColorSegment(EmphasisAnimation.Color, 10, 100, 0, 0, 0, 0) 
                }

            };
        }

        protected IEmphasisAnimation EmphasisAnimation => (IEmphasisAnimation)Animation;

        protected override bool ShouldFade => false;

        public EmphasisAnimator(IEmphasisAnimation animation) : base(animation)
        {
        }

    }
}
