/*
 * Scales an object between 100 percent and the ScaleX and ScaleY values stored on its grow/shrink
 * animation, with fade and text return both switched off through overridden flags.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    internal sealed class GrowShrinkAnimator : DirectionAnimator
    {
       #region Private Properties

       /// <summary>
       /// The constructor accepts only IGrowShrinkAnimation and hands it to the base, so this cast
       /// relies on Animation being that same object.
       /// </summary>
       private IGrowShrinkAnimation GrowShrinkAnimation
       {
           get { return (IGrowShrinkAnimation)Animation; }
       }

       #endregion

       #region Constructors

       public GrowShrinkAnimator(IGrowShrinkAnimation animation) : base (animation) { }
       
       #endregion

       #region Overriden Methods

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
             // The inner Exit checks repeat the outer one, so the exit branch always eases out and
             // the entrance branch always eases in; the trailing 0 is passed in both.
             return Animation.Exit
                ? CreateTweenScale(Duration, 100, 100, GrowShrinkAnimation.ScaleX, GrowShrinkAnimation.ScaleY, eEasingType.quintic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein,0)
                : CreateTweenScale(Duration, GrowShrinkAnimation.ScaleX, GrowShrinkAnimation.ScaleY, 100, 100, eEasingType.quintic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein, 0);
        }

        /// <summary>
        /// Returns false, overriding the inherited fade setting for this animator.
        /// </summary>
        protected override bool ShouldFade
        {
            get
            {
                return false;
            }
        }

        protected override bool ReturnTextAtEnd
        {
            get { return false; }
        }

        #endregion
    }

}
