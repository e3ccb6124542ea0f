/*
 * Immutable event data holding the slide transition that was chosen.
 */
using System;
using Zaldaren.Design.Transitions;
namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class TransitionSelectedEventArgs : EventArgs
{
    public SlideTransition Transition { get; }

    public TransitionSelectedEventArgs(SlideTransition transition) {
        Transition = transition;
    }
}
