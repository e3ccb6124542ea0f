/*
 * Carries the motion animation chosen in a ribbon popup to its event handlers; the value is fixed
 * when the args are built.
 */
using Zaldaren.Design.Animations;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class MotionPathSelectedEventArgs : EventArgs
{
    public MotionPathSelectedEventArgs(ShapeMotionAnimation animation)
    {
        Animation = animation;
    }

    public ShapeMotionAnimation Animation { get; }
}
