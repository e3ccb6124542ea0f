/*
 * Immutable event data carrying the MarkerAnimation chosen in the marker-animation combo box.
 */
using System;
using Zaldaren.Design.Shapes;
namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MarkerAnimationSelectedEventArgs : EventArgs
    {
        public Zaldaren.Enums.MarkerAnimation Animation { get; }

        public MarkerAnimationSelectedEventArgs(Zaldaren.Enums.MarkerAnimation animation)
        {
            this.Animation = animation;
        }
    }
}
