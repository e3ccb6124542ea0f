/*
 * Declares one entry point that animates an object through its IAnimatable contract.
 */
namespace Zaldaren.Animations;

public interface IAnimator
{
    void Animate(IAnimatable animatable);
}
