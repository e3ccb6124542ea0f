/*
 * Base for floating animators; it holds the shared FloatPixels distance of 60 that subclasses
 * write into their position points.
 */
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal abstract class BaseFloatAnimator : Animator
    {
        #region fields

        public static readonly int FloatPixels = 60;

        #endregion
        #region ctor

        protected BaseFloatAnimator(IAnimation animation) : base(animation)
        {
        }

        #endregion
    }
}
