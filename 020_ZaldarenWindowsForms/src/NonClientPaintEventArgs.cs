using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The frame of a <see cref="CustomNonClientFormBase"/> to be painted: the graphics of the whole
    /// window and its bounds in window coordinates.
    /// </summary>
    public sealed class NonClientPaintEventArgs(Graphics graphics, Rectangle bounds) : EventArgs
    {
        public Graphics Graphics { get; } = graphics;

        public Rectangle Bounds { get; } = bounds;
    }
}
