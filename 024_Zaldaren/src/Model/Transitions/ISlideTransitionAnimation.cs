/*
 * An animation that also reports its TransitionType.
 */
using Zaldaren.Model.Animations;

namespace Zaldaren.Model.Transitions;

public interface ISlideTransitionAnimation : IAnimation
{
    TransitionType TransitionType { get; }
}
