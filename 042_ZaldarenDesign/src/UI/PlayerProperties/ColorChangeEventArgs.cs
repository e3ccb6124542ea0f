/*
 * Event data carrying the colour chosen in a colour-change event.
 */
using System;
using System.Drawing;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public sealed class ColorChangeEventArgs : EventArgs
    {
        public Color Color { get; }
        public ColorChangeEventArgs(Color color)
        {
            Color = color;
        }
    }
}
