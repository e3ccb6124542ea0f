/*
 * A slide as animation code sees it: a read-only Id, Width and Height, a call that adds an
 * animation and returns a bwAnimation, and settable AnimationId, eTransType transition and wipe
 * flag.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Animations;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public interface IAnimatableSlide
    {
        string Id { get; }

        int Width { get; }

        int Height { get; }

        bwAnimation AddAnimation(bwAnimation animation);
        string AnimationId { get; set; }
        eTransType TransitionType { get; set; }

        bool WipeTransition { get; set; }
    }
}
