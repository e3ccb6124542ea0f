using System;
using Zaldaren.Design.Shapes;
namespace ElbeLia.Ribbon.Widgets
{
    /// <summary>
    /// Carries the marker animation chosen in the combo box.
    /// </summary>
    public sealed class MarkerAnimationSelectedEventArgs : EventArgs
    {
        public Enums.MarkerAnimation Animation { get; }

        public MarkerAnimationSelectedEventArgs(Enums.MarkerAnimation animation)
        {
            this.Animation = animation;
        }
    }
}
