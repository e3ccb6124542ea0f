/*
 * Brightens an object by replacing the main color tween and extending the base color-tween list
 * with separate frame and text tweens. All three use quintic ease-in-out and an empty base color,
 * with only the adjustment values set.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Animations.Internal
{
    internal sealed class LightenAnimator : Animator 
    {
        #region Constructors
 
        public LightenAnimator(IAnimation animation) : base (animation) { }

 
        #endregion 

        #region Constants

        /// <summary>
        /// Brightness target for the main and text tweens; the frame tween uses FrameAdjustment for
        /// all three adjustment values instead.
        /// </summary>
        private const int EndBrightness = 50;
        private const int FrameAdjustment = 30;
        private const int Saturation = 10;

        #endregion 

        #region Overriden Methods

        protected override List<bwTweenColor> AddTweenColors()
        {
            // Appends to whatever list the base builds, so the frame and text tweens come after
            // the base entries.
            var _return = base.AddTweenColors();
            _return.Add(AddTweenColorFrame());
            _return.Add(AddTweenColorText());
            return _return;
        }

        protected override bwTweenColor AddTweenColor()
        {
            // The three boolean flags hold one true value in a different position in each of the
            // three tweens: the second here, the first in the frame tween and the third in the
            // text tween.
            return new bwTweenColor(Duration, eEasingType.quintic, eEasingDirection.easeinout, false, true, false) { Segments = { new bwColorSegment(Color.Empty, 0, 0, 0, EndBrightness, Saturation, Saturation) } };
        }

        private bwTweenColor AddTweenColorFrame()
        {
            return new bwTweenColor(Duration, eEasingType.quintic, eEasingDirection.easeinout, true, false, false) { Segments = { new bwColorSegment(Color.Empty, 0, 0, 0, FrameAdjustment, FrameAdjustment, FrameAdjustment) } };
        }

        private bwTweenColor AddTweenColorText()
        {
            // Text gets the brightness change with both saturation values left at 0.
            return new bwTweenColor(Duration, eEasingType.quintic, eEasingDirection.easeinout, false, false, true) { Segments = { new bwColorSegment(Color.Empty, 0, 0, 0, EndBrightness, 0, 0) } };
        }
        protected override bool ShouldFade
        {
            get { return false; }
        }

        #endregion
    }
}
