/*
 * Immutable event data carrying one Color, fixed at construction.
 */
using System;
using System.Drawing;
namespace Zaldaren.Windows.Forms;

public sealed class ColorPickerColorEventArgs : EventArgs
{
    public Color Color { get; }
    public ColorPickerColorEventArgs(Color color)
    {
        Color = color;
    }
}
