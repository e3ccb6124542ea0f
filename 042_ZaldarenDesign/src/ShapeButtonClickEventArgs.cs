/*
 * Carries a shape button click to handlers: the shape, the button, the click count and the mouse
 * buttons, all fixed at construction.
 */
using System;
namespace Zaldaren.Design;

using System.Windows.Forms;

public sealed class ShapeButtonClickEventArgs : EventArgs
{
    public IShape Shape { get; }
    public ShapeButton Button { get; }
    public int Clicks { get; }
    public MouseButtons MouseButtons { get; }

    public ShapeButtonClickEventArgs(IShape shape, ShapeButton button, int clicks, MouseButtons mouseButtons)
    {
        Shape = shape;
        Button = button;
        Clicks = clicks;
        MouseButtons = mouseButtons;
    }
}
