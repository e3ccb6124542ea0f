/*
 * Event data that carries one ShapeAnimation, set once in the constructor and exposed read-only.
 */
using System;
using Zaldaren.Design.Animations;
namespace Zaldaren.Design.UI.Ribbon.Popups
{

    public sealed class AnimationSelectedEventArgs : EventArgs
    {
        public ShapeAnimation Animation { get; }
        public AnimationSelectedEventArgs(ShapeAnimation animation)
        {
            Animation = animation;

        }
    }
}
