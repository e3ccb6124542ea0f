/*
 * Holds an animation type fixed at construction and exposes it read-only through IAnimation.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class AnimationWrapper : IAnimation
    {
        public AnimationType AnimationType { get; }

        public AnimationWrapper(AnimationType animationType)
        {
            AnimationType = animationType;
        }
    }
}
