/*
 * Event data that carries one mutable color, which is set at construction and can be replaced
 * later through the property.
 */
using System;
using System.Drawing;

namespace Zaldaren.Design
{
    public sealed class SetTransparentColorEventArgs : EventArgs
    {
        public Color Color { get; set; }

        public SetTransparentColorEventArgs(Color color)
        {
            Color = color;
        }
    }
}
