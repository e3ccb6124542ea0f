using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Interface that action animations means to process themself.
    /// </summary>
    public interface bwIActAnimation
    {

        /// <summary>
        /// The reference to the object being animated.
        /// </summary>
        bwValueRef ObjectRef { get; }
        string AnimationId { get; }
    }
}
